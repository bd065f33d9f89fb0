// Stand-in for the phone platform's services (what Xamarin.Forms' platform heads supply): one main thread
// that runs a queue of work, timers, a ticker, named sizes, and opening addresses (printed, never fetched).
using System;
using System.Collections.Concurrent;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>The main thread's queue of work, and the SynchronizationContext that posts to it.</summary>
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        public Thread Thread { get; set; }
        public Action<string> Output { get; set; } = Console.WriteLine;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public void Enqueue(Action action) => queue.Add(action);

        /// <summary>Runs the queued work until none has come for quietMs, the thread pool has none waiting and no HTTP
        /// reply is still on its way to the app (at most maxMs in all).</summary>
        public void Settle(int quietMs = 250, int maxMs = 30000, Action whenIdle = null)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            Thread = Thread.CurrentThread;
            var until = DateTime.UtcNow.AddMilliseconds(maxMs);
            try
            {
                while (DateTime.UtcNow < until)
                {
                    if (!queue.TryTake(out var action, quietMs))
                    {
                        whenIdle?.Invoke();
                        // A reply leaves the count only after its continuation is queued, so the count is read first.
                        if (HttpRequests.InFlight == 0 && queue.Count == 0 && ThreadPool.PendingWorkItemCount == 0) break;
                        continue;
                    }
                    try { action(); }
                    catch (Exception ex) { Output("error: " + ex.GetBaseException().Message); }
                }
            }
            finally { SetSynchronizationContext(previous); }
        }
    }

    /// <summary>Counts the HttpClient requests whose reply the app has not been handed yet, through .NET's HTTP events.
    /// A request counts from RequestStart until the thread that finished it (RequestStop, after the body is read) leaves
    /// that piece of work, so only after it completed the app's task: posted the continuation to the queue, or woke the
    /// caller that waits on the result.</summary>
    class HttpRequests : EventListener
    {
        static int inFlight;
        // Set on the finishing thread; its value changes back only when that thread's context changes.
        static readonly AsyncLocal<Reply> reply = new AsyncLocal<Reply>(change =>
        {
            if (change.ThreadContextChanged) change.PreviousValue?.Hand();
        });
        public static int InFlight => Volatile.Read(ref inFlight);
        public static void Watch() => new HttpRequests();

        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Net.Http") EnableEvents(source, EventLevel.Informational);
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "RequestStart") Interlocked.Increment(ref inFlight);
            else if (e.EventName == "RequestStop") reply.Value = new Reply { Earlier = reply.Value };
        }

        class Reply
        {
            int handed;
            public Reply Earlier;
            public void Hand()
            {
                if (Interlocked.Exchange(ref handed, 1) == 0) Interlocked.Decrement(ref inFlight);
                Earlier?.Hand();
            }
        }
    }

    public class PlatformServices : IPlatformServices
    {
        readonly MainLoop loop;
        public PlatformServices(MainLoop loop) { this.loop = loop; }

        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => "Host";

        public void BeginInvokeOnMainThread(Action action) => loop.Enqueue(action);
        public Ticker CreateTicker() => new HostTicker(loop);

        public Assembly[] GetAssemblies() =>
            AppDomain.CurrentDomain.GetAssemblies().Union(new[] { typeof(bellato.App).Assembly }).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 28;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        // Remote images are never fetched: nothing here renders them.
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

        public void OpenUriAction(Uri uri) => loop.Output("opened: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Enqueue(() =>
            {
                if (!callback()) timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 40));
    }

    class HostTicker : Ticker
    {
        readonly MainLoop loop;
        Timer timer;
        public HostTicker(MainLoop loop) { this.loop = loop; }
        protected override void EnableTimer() =>
            timer = new Timer(_ => loop.Enqueue(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() => timer?.Dispose();
    }

    /// <summary>The app's private store (Xamarin.Forms keeps its image cache there), a folder under the temp folder.</summary>
    class FolderStore : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "bellato-host-store");
        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
