/*
 * Wraps a FileSystemModel created for the given namespace and runs its setup synchronously in the
 * constructor. The outcome is recorded in a TaskCompletionSource so callers can await readiness
 * later through WaitUntilReady. The creatives folder handle is read and written straight through
 * to the model's field.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.FileSystem;
using System;
using System.Threading.Tasks;

namespace ObleNex.Controllers
{
    internal class FileSystemController : ControllerInterfaces.IFileSystemController
    {
        private FileSystemModel m_fileSystemModel;

        private string m_nameSpace = string.Empty;
        /// <summary>
        /// Completed with the outcome of setup, or faulted if Initialize throws, so WaitUntilReady
        /// never keeps waiting.
        /// </summary>
        private TaskCompletionSource<bool> m_ready = new TaskCompletionSource<bool>();

        public FileSystemController(string nameSpace)
        {
            m_nameSpace = nameSpace;
            m_fileSystemModel = new FileSystemModel(nameSpace);
            // The completion source is settled here, before the constructor returns. As a result,
            // WaitUntilReady never actually waits; it only reports the stored outcome or turns the
            // stored exception into false.
            Initialize();
        }

        /// <summary>
        /// Returns false when setup failed or threw.
        /// </summary>
        public async Task<bool> WaitUntilReady()
        {
            try
            {
                return await m_ready.Task;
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
                bool initialized = m_fileSystemModel.Initialize(m_nameSpace);
                m_ready.SetResult(initialized);
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
                m_ready.SetException(e);
            }
        }
    }
}
