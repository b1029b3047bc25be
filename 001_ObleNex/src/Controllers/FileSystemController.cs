using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.FileSystem;
using System;
using System.Threading.Tasks;

namespace ObleNex.Controllers
{
    /// <summary>
    /// Owns the on-disk folders for one namespace; the constructor runs setup immediately, and
    /// callers learn the outcome through WaitUntilReady.
    /// </summary>
    internal class FileSystemController : ControllerInterfaces.IFileSystemController
    {
        private FileSystemModel m_fileSystemModel;

        private string m_nameSpace = string.Empty;
        /// <summary>
        /// Completed only when setup succeeds; if Initialize throws, this task is never completed
        /// and WaitUntilReady keeps waiting.
        /// </summary>
        private TaskCompletionSource<bool> m_ready = new TaskCompletionSource<bool>();

        public FileSystemController(string nameSpace)
        {
            m_nameSpace = nameSpace;
            m_fileSystemModel = new FileSystemModel(nameSpace);
            Initialize();
        }

        /// <summary>
        /// Returns false only if the ready task faults; a setup failure leaves the task pending
        /// rather than faulted.
        /// </summary>
        public async Task<bool> WaitUntilReady()
        {
            try
            {
                await m_ready.Task;
                return true;
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
                return false;
            }
        }

        public FolderHandleModel CreativesFolder
        {
            get { return m_fileSystemModel.m_creativesFolder; }
            set { m_fileSystemModel.m_creativesFolder = value; }
        }

        private void Initialize()
        {
            try
            {
                m_fileSystemModel.Initialize(m_nameSpace);
                // Set after the model initializes so waiters never see a half-built folder layout.
                m_ready.SetResult(true);
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
            }
        }
    }
}
