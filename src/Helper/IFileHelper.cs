namespace bellato.Helper
{
    /// <summary>
    /// Interface to return file path
    /// </summary>
    public interface IFileHelper
    {
        /// <summary>
        /// Maps a bare file name to a full path on the device.
        /// </summary>
        string GetLocalFilePath(string filename);
    }
}
