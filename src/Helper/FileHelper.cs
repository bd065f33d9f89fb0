/*
 * Maps a file name to a path inside a "bellato" folder under local application data, creating that
 * folder if needed; registered as the Xamarin.Forms IFileHelper dependency.
 */
using System;
using System.IO;
using Xamarin.Forms;

[assembly: Dependency(typeof(bellato.Helper.FileHelper))]
namespace bellato.Helper
{
    /// <summary>
    /// Places the app's files in its local data folder.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        public string GetLocalFilePath(string filename)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "bellato");
            // Does nothing when the folder already exists, so every call can return a path whose
            // folder is ready.
            Directory.CreateDirectory(path);
            return Path.Combine(path, filename);
        }
    }
}
