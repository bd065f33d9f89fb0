// Stand-in for the phone platform: creates the app, keeps it on one main thread, and does what a person
// does on the screen (read it, tap, type, pick, answer dialogs, go back), one text command at a time.
// It renders nothing and holds no logic of the app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public class Phone
    {
        static readonly MainLoop loop = new MainLoop();
        static Phone current;

        readonly StringBuilder output = new StringBuilder();
        readonly List<object> dialogs = new List<object>();
        public Application App { get; private set; }

        public static Phone Start()
        {
            if (current == null)
            {
                // The app blocks on some calls; enough pool threads keep its background work from queueing.
                ThreadPool.SetMinThreads(32, 32);
                HttpRequests.Watch();
                Device.PlatformServices = new PlatformServices(loop);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                // A Xamarin.Forms platform answers these messages with a native dialog; here each
                // one is only queued and printed, and the awaiting alert or sheet task stays open
                // until an answer command sets its result.
                MessagingCenter.Subscribe<Page, AlertArguments>(loop, Page.AlertSignalName, (p, a) => current.Alert(a));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(loop, Page.ActionSheetSignalName, (p, a) => current.Sheet(a));
            }
            // The popup stack and these subscriptions are static and outlive a Phone, unlike an
            // app started in a fresh process, so leftover popups are closed and current moves to
            // the new phone.
            while (PopupNavigation.PopupStack.Count > 0)
                PopupNavigation.PopAsync();
            var phone = current = new Phone();
            loop.Output = phone.Write;
            phone.Do(() => phone.App = new bellato.App());
            return phone;
        }

        void Write(string line) => output.AppendLine(line.Replace("\r\n", " ").Replace('\n', ' '));

        void Alert(AlertArguments a)
        {
            dialogs.Add(a);
            Write($"alert: {a.Title}: {a.Message} [{string.Join("|", new[] { a.Accept, a.Cancel }.Where(b => b != null))}]");
        }

        void Sheet(ActionSheetArguments a)
        {
            dialogs.Add(a);
            var buttons = new[] { a.Cancel, a.Destruction }.Concat(a.Buttons ?? new string[0]).Where(b => b != null);
            Write($"choose: {a.Title} [{string.Join("|", buttons)}]");
        }

        /// <summary>Runs one command line and answers what it printed.</summary>
        public string Run(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "show": Do(() => Show()); break;
                case "tap": Do(() => Tap(rest)); break;
                case "done": Do(() => Completed(rest)); break;
                // Text is set directly, without checking IsEnabled, where a person cannot type
                // into a disabled entry.
                case "type": Do(() => { var (x, text) = Split(rest); ((InputView)FindAny(x, o => o is InputView)).Text = text; }); break;
                case "pick": Do(() => { var (x, value) = Split(rest); Pick(x, value); }); break;
                case "answer": Do(() => Answer(rest)); break;
                case "back": Do(() => Back()); break;
                default: Write("commands: show | tap X | type X TEXT | done X | pick X VALUE | answer TEXT | back"); break;
            }
            return Take();
        }

        public string Take()
        {
            var text = output.ToString();
            output.Clear();
            return text;
        }

        /// <summary>Runs the action on the main thread, lets the app's work settle, then reports what changed.</summary>
        void Do(Action action)
        {
            var page = TopPage();
            var popup = PopupNavigation.PopupStack.LastOrDefault();
            loop.Enqueue(() =>
            {
                try { action(); }
                catch (CommandException ex) { Write(ex.Message); }
            });
            loop.Settle(whenIdle: EnablePages);
            var top = TopPage();
            if (top != page && top != null)
                Write($"page: {top.GetType().Name} \"{top.Title}\"");
            var topPopup = PopupNavigation.PopupStack.LastOrDefault();
            if (topPopup != popup && topPopup != null)
                Write($"popup: {string.Join(" ", Views(topPopup).OfType<Label>().Select(l => l.Text))}");
        }

        // A platform marks the pages it shows; a page's alerts wait until then.
        void EnablePages()
        {
            if (App?.MainPage == null) return;
            var pages = new List<Page> { App.MainPage };
            pages.AddRange(App.MainPage.Navigation.NavigationStack);
            pages.AddRange(App.MainPage.Navigation.ModalStack);
            pages.AddRange(PopupNavigation.PopupStack);
            foreach (var page in pages.Where(p => p != null && !p.IsPlatformEnabled))
                typeof(VisualElement).GetProperty(nameof(VisualElement.IsPlatformEnabled)).SetValue(page, true);
        }

        public Page TopPage()
        {
            var modals = App?.MainPage?.Navigation.ModalStack;
            Page top = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : App?.MainPage;
            while (top is NavigationPage nav) top = nav.CurrentPage;
            return top;
        }

        Page Screen() => PopupNavigation.PopupStack.Count > 0 ? PopupNavigation.PopupStack.Last() : TopPage();

        static (string, string) Split(string rest)
        {
            if (rest.StartsWith("\""))
            {
                int end = rest.IndexOf('"', 1);
                if (end > 0) return (rest.Substring(1, end - 1), rest.Substring(end + 1).TrimStart());
            }
            int space = rest.IndexOf(' ');
            return space < 0 ? (rest, "") : (rest.Substring(0, space), rest.Substring(space + 1));
        }

        // ---- reading the screen ----

        static List<View> Views(Page page)
        {
            var list = new List<View>();
            Walk(page, list);
            return list;
        }

        static void Walk(Element element, List<View> list)
        {
            // Only IsVisible hides a view: views that are scrolled away, covered, zero-sized or
            // transparent are still listed and can be worked, unlike on a real screen.
            if (element is VisualElement visual && !visual.IsVisible) return;
            if (element is View view) list.Add(view);
            if (element is TableView table)
            {
                // Only ViewCells are walked, so TextCell, EntryCell, SwitchCell and other cells a
                // real table shows are left out.
                foreach (var cell in table.Root.SelectMany(section => section).OfType<ViewCell>())
                    if (cell.View != null) Walk(cell.View, list);
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, list);
        }

        /// <summary>x:Name, else the name of the app's field that holds the view.</summary>
        static Dictionary<Element, string> Names(Page page, List<View> views)
        {
            var names = new Dictionary<Element, string>();
            foreach (var owner in new object[] { page }.Concat(views))
            {
                if (owner.GetType().Assembly != typeof(bellato.App).Assembly) continue;
                for (var type = owner.GetType(); type != null && type.Assembly == typeof(bellato.App).Assembly; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(owner) is Element e && !names.ContainsKey(e))
                            names[e] = field.Name.Replace("<", "").Replace(">k__BackingField", "");
            }
            foreach (var e in views.Where(v => !string.IsNullOrEmpty(v.StyleId)))
                names[e] = e.StyleId;
            return names;
        }

        static bool Tappable(View v) => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        static string Text(View v)
        {
            switch (v)
            {
                case Label l: return l.Text ?? l.FormattedText?.ToString();
                case Button b: return b.Text;
                case InputView i: return i.Text;
                case Picker p: return p.SelectedItem?.ToString() ?? (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : null);
                default: return null;
            }
        }

        static string Describe(View v, string name)
        {
            var s = new StringBuilder(v.GetType().Name);
            if (name != null) s.Append(' ').Append(name);
            switch (v)
            {
                case Label _:
                case Button _:
                    s.Append($" \"{Text(v)}\""); if (!v.IsEnabled) s.Append(" (disabled)"); break;
                case Entry e: s.Append($" text=\"{e.Text}\" placeholder=\"{e.Placeholder}\""); break;
                case Editor e: s.Append($" text=\"{e.Text}\" placeholder=\"{e.Placeholder}\""); break;
                case Picker p:
                    s.Append($" title=\"{p.Title}\" selected=\"{Text(p)}\" items=[{string.Join(", ", p.Items.Take(40))}");
                    s.Append(p.Items.Count > 40 ? $", ... {p.Items.Count} in all]" : "]"); break;
                case Slider sl: s.Append($" value={sl.Value.ToString(CultureInfo.InvariantCulture)} ({sl.Minimum}-{sl.Maximum})"); break;
                case Stepper st: s.Append($" value={st.Value.ToString(CultureInfo.InvariantCulture)}"); break;
                case Switch sw: s.Append(sw.IsToggled ? " on" : " off"); break;
                case DatePicker d: s.Append(" date=" + d.Date.ToString("yyyy-MM-dd")); break;
                case TimePicker t: s.Append(" time=" + t.Time.ToString(@"hh\:mm")); break;
                case Image i when i.Source is UriImageSource u: s.Append(" source=" + u.Uri); break;
                case Image i when i.Source is FileImageSource f: s.Append(" source=" + f.File); break;
                case WebView w when w.Source is UrlWebViewSource u: s.Append(" source=" + u.Url); break;
            }
            if (Tappable(v)) s.Append(" (tap)");
            return s.ToString();
        }

        void Show()
        {
            var screen = Screen();
            if (screen == null) { Write("no page"); return; }
            Write($"{(screen is Rg.Plugins.Popup.Pages.PopupPage ? "popup" : "page")}: {screen.GetType().Name} \"{screen.Title}\"");
            var views = Views(screen);
            var names = Names(screen, views);
            foreach (var v in views)
            {
                names.TryGetValue(v, out var name);
                bool layoutLike = v is Layout || v is ContentView || v is ActivityIndicator || v is BoxView;
                if (layoutLike && !Tappable(v)) continue;
                if (name == null && Text(v) == null && !(v is InputView) && !(v is Picker) && !Tappable(v) && (v as Image)?.Source == null) continue;
                Write("  " + Describe(v, name));
            }
            foreach (var item in ToolbarItems(screen))
                Write($"  ToolbarItem \"{item.Text}\"");
            foreach (var d in dialogs)
                Write(d is AlertArguments a ? $"  (open alert: {a.Message})" : $"  (open choice: {((ActionSheetArguments)d).Title})");
        }

        IEnumerable<ToolbarItem> ToolbarItems(Page screen) =>
            screen is Rg.Plugins.Popup.Pages.PopupPage ? Enumerable.Empty<ToolbarItem>()
            : screen.ToolbarItems.Concat(App.MainPage.ToolbarItems);

        // ---- finding and working the views ----

        /// <summary>The view (or toolbar item) that X names, among those the command can work.</summary>
        object FindAny(string x, Func<object, bool> workable)
        {
            x = x.Trim('"');
            int nth = 1;
            int hash = x.LastIndexOf('#');
            if (hash > 0 && int.TryParse(x.Substring(hash + 1), out var n)) { nth = n; x = x.Substring(0, hash); }
            var screen = Screen() ?? throw new CommandException("no page");
            var views = Views(screen);
            var names = Names(screen, views);
            bool Same(string a) => a != null && string.Equals(a.Trim(), x.Trim(), StringComparison.OrdinalIgnoreCase);
            var found = views.Where(v => (names.TryGetValue(v, out var name) && Same(name)) || Same(Text(v))
                    || (v is Entry e && Same(e.Placeholder)) || (v is Editor ed && Same(ed.Placeholder)) || (v is Picker p && Same(p.Title))
                    || (v is Image i && i.Source is FileImageSource f && Same(f.File)))
                .Cast<object>()
                .Concat(ToolbarItems(screen).Where(t => Same(t.Text)))
                .Where(workable)
                .ToList();
            if (found.Count < nth) throw new CommandException($"not found: {x}" + (nth > 1 ? "#" + nth : ""));
            return found[nth - 1];
        }

        void Tap(string x)
        {
            switch (FindAny(x, o => o is Button || o is ImageButton || o is ToolbarItem || (o is View v && Tappable(v))))
            {
                // A disabled button is reported as an error, where a real screen just ignores the
                // tap.
                case Button b when !b.IsEnabled: throw new CommandException($"{x} is disabled");
                case Button b: b.SendClicked(); break;
                case ImageButton ib: ib.SendClicked(); break;
                case ToolbarItem t: ((IMenuItemController)t).Activate(); break;
                case View v when Tappable(v):
                    foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(v);
                    break;
            }
        }

        void Completed(string x)
        {
            switch (FindAny(x, o => o is Entry || o is Editor))
            {
                case Entry e: e.SendCompleted(); break;
                case Editor e: e.SendCompleted(); break;
            }
        }

        void Pick(string x, string value)
        {
            var inv = CultureInfo.InvariantCulture;
            // As with type, IsEnabled is not checked, so a disabled control still changes.
            switch (FindAny(x, o => o is Picker || o is Slider || o is Stepper || o is Switch || o is DatePicker || o is TimePicker))
            {
                case Picker p:
                    int index = p.Items.ToList().FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) throw new CommandException($"{x} has no item {value}");
                    p.SelectedIndex = index;
                    break;
                case Slider s: s.Value = double.Parse(value, inv); break;
                case Stepper s: s.Value = double.Parse(value, inv); break;
                case Switch s: s.IsToggled = value == "on" || value == "true"; break;
                case DatePicker d: d.Date = DateTime.ParseExact(value, "yyyy-MM-dd", inv); break;
                case TimePicker t: t.Time = TimeSpan.ParseExact(value, @"hh\:mm", inv); break;
            }
        }

        void Answer(string text)
        {
            if (dialogs.Count == 0) throw new CommandException("no open alert");
            var dialog = dialogs[0];
            if (dialog is AlertArguments a)
            {
                bool accept = string.Equals(text, a.Accept, StringComparison.OrdinalIgnoreCase);
                if (!accept && !string.Equals(text, a.Cancel, StringComparison.OrdinalIgnoreCase))
                    throw new CommandException($"the alert has no button {text}");
                dialogs.RemoveAt(0);
                a.SetResult(accept);
            }
            else if (dialog is ActionSheetArguments s)
            {
                dialogs.RemoveAt(0);
                // Any text is passed on as the choice, even one that matches none of the sheet's
                // buttons, while a real sheet only returns the text of a button that was tapped.
                s.SetResult(text);
            }
        }

        async void Back()
        {
            if (PopupNavigation.PopupStack.Count > 0)
            {
                if (!PopupNavigation.PopupStack.Last().SendBackButtonPressed())
                    await PopupNavigation.PopAsync();
                return;
            }
            var nav = App.MainPage.Navigation;
            if (nav.ModalStack.Count > 0)
            {
                if (!nav.ModalStack.Last().SendBackButtonPressed())
                    await nav.PopModalAsync();
                return;
            }
            // Android leaves the app when the last page does not handle back; here the app keeps
            // running, and later commands still act on the same page.
            if (!App.MainPage.SendBackButtonPressed())
                Write("back: nothing to close; a phone would leave the app");
        }
    }

    class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }
}
