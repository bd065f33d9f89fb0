// Stand-in for the Xam.Plugin.Media package (not served by NuGet here): only the members the app calls.
// The gallery is the file, or the first image of the folder, that the setting BELLATO_GALLERY names;
// with none named, picking answers null, as when a person cancels.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; } = 100;
        public int CustomPhotoSize { get; set; } = 100;
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
    }

    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new GalleryMedia();
    }

    class GalleryMedia : IMedia
    {
        static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var gallery = Environment.GetEnvironmentVariable("BELLATO_GALLERY");
            string path = null;
            if (File.Exists(gallery))
                path = gallery;
            else if (Directory.Exists(gallery))
                path = Directory.GetFiles(gallery).OrderBy(f => f)
                    .FirstOrDefault(f => imageExtensions.Contains(System.IO.Path.GetExtension(f).ToLowerInvariant()));
            return Task.FromResult(path == null ? null : new MediaFile(System.IO.Path.GetFullPath(path)));
        }
    }
}
