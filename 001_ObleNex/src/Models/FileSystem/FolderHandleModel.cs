/*
 * Wraps a folder path with helpers to create subfolders and to empty the folder.
 */
namespace ObleNex.Models.FileSystem
{
    internal class FolderHandleModel
    {
        internal string DesktopFolderPath { get; private set; }

        public FolderHandleModel(string path)
        {
            DesktopFolderPath = path;
        }

        public string Name => Path.GetFileName(DesktopFolderPath);

        internal FolderHandleModel CreateSubFolder(string path)
        {
            var returnValue = Path.Combine(DesktopFolderPath, path);
            // Creates the folder on disk before returning its handle.
            CreateFolderIfItDoesntExist(returnValue);
            return new FolderHandleModel(returnValue);
        }

        internal static void CreateFolderIfItDoesntExist(string mainFolder)
        {
            if (!Directory.Exists(mainFolder))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(mainFolder);
            }
        }

        internal bool DeleteAllItemsInFolder()
        {
            // Deletes top-level files, then each subfolder recursively, and keeps the folder
            // itself. An absent folder or a locked file throws to the caller, so the method
            // returns true whenever it returns at all.
            var dirInfo = new DirectoryInfo(DesktopFolderPath);
            foreach (var file in dirInfo.GetFiles())
            {
                file.Delete();
            }

            foreach (var subdDirInfo in dirInfo.GetDirectories())
            {
                subdDirInfo.Delete(true);
            }

            return true;
        }
    }
}
