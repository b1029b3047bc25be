/*
 * Tracks the creative bundle for one ad response. The constructor wraps the response in a
 * CreativeBundleModel and, for the zenteza_mraid ad type, builds an MRAID loader that fills the
 * model's part URLs. DownloadAssets queues each of those URLs through the request controller, zip
 * files first. The loader then records parts as their responses arrive, so BundleIsReadyToPlay
 * becomes true once the model counts every part as downloaded. DeleteBundle removes the bundle's
 * folder under the creatives folder.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using ObleNex.Controllers.ControllerInterfaces.Creatives;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.FileSystem;
using ObleNex.Models.CreativeBundles;

namespace ObleNex.Controllers.CreativeBundles
{
    internal class CreativeBundleController :
        ICreativeBundleController
    {
        public string FolderName { get; private set; }

        private AdResponse m_adResponse;
        /// <summary>
        /// Set only for zenteza_mraid responses; for ad types not listed in the switch it stays
        /// null.
        /// </summary>
        private ControllerInterfaces.Creatives.ICreativeBundleLoaderController m_creativeBundleLoader;
        /// <summary>
        /// Shared with the loader, which writes part URLs, downloaded URLs and a BAD status into
        /// it; readiness and status are read from here.
        /// </summary>
        private CreativeBundleModel m_creativeBundleModel;
        private string m_placementName;

        /// <summary>
        /// Order matters: FolderName and the model must be set before SetupBundleLoader, because
        /// the loader receives the folder name and writes into the model. Listed but unsupported ad
        /// types make this constructor throw.
        /// </summary>
        public CreativeBundleController(AdResponse response, string placementName, string folderName)
        {
            m_adResponse = response;
            m_placementName = placementName;

            FolderName = folderName;

            m_creativeBundleModel = new CreativeBundleModel(m_adResponse);

            SetupBundleLoader();
        }

        /// <summary>
        /// Readiness comes entirely from the model's download bookkeeping, which the loader updates
        /// as asset responses complete.
        /// </summary>
        public bool BundleIsReadyToPlay()
        {
            return m_creativeBundleModel.CheckIfAllPartsHaveBeenDownloaded();
        }

        /// <summary>
        /// Queues a download for every part URL, tagged with the bundle's event id, key and folder,
        /// and then asks the request controller to process its queue. If no request controller
        /// exists, every call is skipped.
        /// </summary>
        internal void DownloadAssets(CreativeBundleController creativeBundleController)
        {
            //
            // It is important we download .zip files first, so that
            // we avoid a race condition and async issue where an
            // html page starts to download before the images are in
            // place.
            //
            foreach (string key in m_creativeBundleModel.PartsUrls.Keys)
            {
                // The extension test ignores case; for example, "assets/Bundle.ZIP" is lowercased
                // to "assets/bundle.zip", matches, and is queued in this first pass.
                if (m_creativeBundleModel.PartsUrls[key].ToLower().EndsWith(".zip"))
                {
                    InstanceController.RequestController?.DownloadAsset(m_placementName, m_creativeBundleModel.PartsUrls[key], m_creativeBundleModel.EventId, key, FolderName);
                }
            }

            foreach (string key in m_creativeBundleModel.PartsUrls.Keys)
            {
                // This condition is the negation of the first pass, so each part is queued by one
                // pass, not both.
                if (!m_creativeBundleModel.PartsUrls[key].ToLower().EndsWith(".zip"))
                {
                    InstanceController.RequestController?.DownloadAsset(m_placementName, m_creativeBundleModel.PartsUrls[key], m_creativeBundleModel.EventId, key, FolderName);
                }
            }

            // The returned task is not awaited, so this method returns before the queue is
            // processed.
            InstanceController.RequestController?.CheckForPendingRequests();
        }

        /// <summary>
        /// Only zenteza_mraid is supported. The other listed types throw, and any unlisted type
        /// leaves the loader null without throwing.
        /// </summary>
        private void SetupBundleLoader()
        {
            // Runs from the constructor, so an exception thrown here stops construction of the
            // controller.
            switch (m_adResponse.AdType)
            {
                case "zenteza_local":
                    {
                        throw new Exception("Not yet Implemented!");
                    }
                case "zenteza_streaming":
                    {
                        throw new Exception("Not yet Implemented!");
                    }

                case "zenteza_mraid":
                    {
                        m_creativeBundleLoader = new CreativeBundleLoaders.MraidBundleLoaderController(m_adResponse, m_creativeBundleModel, m_placementName, FolderName);
                        break;
                    }
                case "third_party_mraid":
                    {
                        throw new Exception("Not yet Implemented!");
                    }
            }
        }

        public string GetCurrentBundleEventId()
        {
            // After logging an error, it returns an empty string rather than null when there is no
            // model.
            if (m_creativeBundleModel != null)
            {
                return m_creativeBundleModel.EventId;
            }
            else
            {
                Instrumentation.LogError("Tried to get event id, but didn't have a bundle!");
                return string.Empty;
            }
        }

        /// <summary>
        /// Status lives on the shared model, so a BAD status set by the loader after a network
        /// error is what GetBundleStatus returns.
        /// </summary>
        public void SetBundleStatus(CreativeBundleModel.AdBundleState state)
        {
            m_creativeBundleModel.Status = state;
        }

        public CreativeBundleModel.AdBundleState GetBundleStatus()
        {
            return m_creativeBundleModel.Status;
        }

        /// <summary>
        /// Returns false without touching the disk when there is no file system controller, and
        /// false after logging when any step throws. True means the folder's items and the folder
        /// itself were removed. It contains no await, so it finishes before returning.
        /// </summary>
        public async Task<bool> DeleteBundle()
        {
            try
            {
                if (InstanceController.FileSystemController == null)
                {
                    return false;
                }

                FolderHandleModel creativesFolder = InstanceController.FileSystemController.CreativesFolder;

                FolderHandleModel bundleFolder = creativesFolder.CreateSubFolder(FolderName);

                // Emptying the folder first is required, because the non-recursive
                // Directory.Delete below throws an IOException on a directory that still has
                // contents.
                bundleFolder.DeleteAllItemsInFolder();

                System.IO.Directory.Delete(bundleFolder.DesktopFolderPath);

                return true;
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
                return false;
            }
        }

        public string GetBidToken()
        {
            // The bid token is read directly from the ad response this bundle was built from.
            return m_adResponse.BidToken;
        }
    }
}
