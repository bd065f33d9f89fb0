// Stand-in for the Plugin.FileUploader package (not served by NuGet here): only the members the app calls.
// It does a real multipart/form-data POST of the file with HttpClient and answers the status code and body.
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.FileUploader.Abstractions;

namespace Plugin.FileUploader.Abstractions
{
    public class FilePathItem
    {
        public FilePathItem(string fieldName, string path)
        {
            FieldName = fieldName;
            Path = path;
        }

        public string FieldName { get; }
        public string Path { get; }
    }

    public class FileUploadResponse
    {
        public FileUploadResponse(string message, int statusCode)
        {
            Message = message;
            StatusCode = statusCode;
        }

        public string Message { get; }
        public int StatusCode { get; }
    }

    public interface IFileUploader
    {
        Task<FileUploadResponse> UploadFileAsync(string url, FilePathItem fileItem);
    }
}

namespace Plugin.FileUploader
{
    public static class CrossFileUploader
    {
        public static IFileUploader Current { get; } = new HttpFileUploader();
    }

    class HttpFileUploader : IFileUploader
    {
        static readonly HttpClient client = new HttpClient();

        public async Task<FileUploadResponse> UploadFileAsync(string url, FilePathItem fileItem)
        {
            using (var content = new MultipartFormDataContent())
            using (var file = File.OpenRead(fileItem.Path))
            {
                content.Add(new StreamContent(file), fileItem.FieldName, Path.GetFileName(fileItem.Path));
                using (var response = await client.PostAsync(url, content))
                {
                    return new FileUploadResponse(await response.Content.ReadAsStringAsync(), (int)response.StatusCode);
                }
            }
        }
    }
}
