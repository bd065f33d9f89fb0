using System;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the app in the platform stand-in, with an empty local database of its own.</summary>
    static class AppRun
    {
        static AppRun()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "bellato-tests-" + Guid.NewGuid()));
        }

        public static Phone Start()
        {
            var phone = Phone.Start();
            foreach (var item in bellato.App.Database.GetItemsAsync().Result)
                bellato.App.Database.DeleteItemAsync(item).Wait();
            return phone;
        }

        /// <summary>Runs the lines and answers what they printed.</summary>
        public static string Run(this Phone phone, params string[] lines)
        {
            var output = "";
            foreach (var line in lines) output += phone.Run(line);
            return output;
        }
    }
}
