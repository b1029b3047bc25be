/*
 * Wraps a path and exposes its final segment, such as the file name, as Name.
 */
namespace ObleNex.Models.FileSystem
{
    internal class FileHandleModel
    {
        internal string DesktopFolderPath { get; private set; }

        public string Name => Path.GetFileName(DesktopFolderPath);

        public FileHandleModel(string path)
        {
            DesktopFolderPath = path;
        }
    }
}
