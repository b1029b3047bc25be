/*
 * Prepares the storage folders for each run under the local application data folder and keeps
 * handles to the database and creatives subfolders. Initialize must succeed before either handle
 * is usable.
 */
using ObleNex.CrossCuttingConcerns;
using System.Reflection;

namespace ObleNex.Models.FileSystem
{
    internal class FileSystemModel
    {
        /// <summary>
        /// Set by the constructor, but Initialize names the folder from its own nameSpace argument,
        /// not from this field.
        /// </summary>
        string m_nameSpace;

        /// <summary>
        /// Null until Initialize reaches the subfolder step.
        /// </summary>
        internal FolderHandleModel m_creativesFolder;
        internal FolderHandleModel m_databaseFolder;

        public FileSystemModel(string nameSpace)
        {
            m_nameSpace = nameSpace;
        }

        /// <summary>
        /// Every run wipes LocalApplicationData\&lt;exe name&gt; entirely, including all
        /// namespaces, then rebuilds &lt;ns&gt;\ZentezaDB and &lt;ns&gt;\Creatives as empty folders.
        /// </summary>
        internal bool Initialize(string nameSpace)
        {
            try
            {
                // this executable name
                var executionAssemblyName = AppDomain.CurrentDomain.FriendlyName;

                // The base folder is named after the app domain's friendly name, so different
                // executables get separate trees.
                var standardBaseDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var bootstrapDirectory = Path.Combine(standardBaseDirectory, executionAssemblyName);

                FolderHandleModel.CreateFolderIfItDoesntExist(bootstrapDirectory);
                var bootstrapFolder = new FolderHandleModel(bootstrapDirectory);

                bootstrapFolder.DeleteAllItemsInFolder();

                // The clear keeps the base folder itself, so this call normally finds it already
                // present.
                FolderHandleModel.CreateFolderIfItDoesntExist(bootstrapDirectory);

                // now set up the new subdirectory of the main directory
                var projectSpecificDirectory = Path.Combine(bootstrapDirectory, nameSpace);
                FolderHandleModel.CreateFolderIfItDoesntExist(projectSpecificDirectory);

                var projectSpecificFolder = new FolderHandleModel(projectSpecificDirectory);

                m_databaseFolder = projectSpecificFolder.CreateSubFolder("ZentezaDB");
                m_creativesFolder = projectSpecificFolder.CreateSubFolder("Creatives");

                // The subfolders were just created under a cleared parent, so these clears
                // normally find nothing to remove.
                m_databaseFolder.DeleteAllItemsInFolder();
                m_creativesFolder.DeleteAllItemsInFolder();
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e, MethodBase.GetCurrentMethod()!.Name);
                // Any exception, such as an access error, returns false. The folder fields may
                // already be set or may still be null at that point.
                return false;
            }

            // success
            return true;
        }
    }
}
