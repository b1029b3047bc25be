/*
 * Holds ad bundle controllers in two queues: bundles not yet shown and bundles reported as shown.
 * SaveCreativeInfo creates a controller in a freshly numbered folder and enqueues it as unseen.
 * GetReadyBundleCount and GetNextPlayableBundleController work on that queue, and the latter
 * deletes unready bundles it passes over. The controller it hands out leaves the unseen queue, and
 * only RememberBundleWasSeen puts it into the seen queue. CheckForStaleOrBadBundles and
 * DeleteAllBundles drain both queues and call DeleteBundle on each entry.
 */
using ObleNex.CrossCuttingConcerns;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Controllers;
using ObleNex.Controllers.CreativeBundles;
using ObleNex.Controllers.ControllerInterfaces.Creatives;
using ObleNex.CrossCuttingConcerns.Utilities;

namespace ObleNex.Models.CreativeBundles
{
    internal class CreativeBundleList
    {
        /// <summary>
        /// Shared counter for folder names, changed only through Interlocked.Increment.
        /// </summary>
        int m_bundleNumber = 0;

        ConcurrentQueue<ICreativeBundleController> m_creativeBundleUnseenControllers = new ConcurrentQueue<ICreativeBundleController>();
        ConcurrentQueue<ICreativeBundleController> m_creativeBundleSeenControllers = new ConcurrentQueue<ICreativeBundleController>();

        internal async Task<ICreativeBundleController?> GetNextPlayableBundleController()
        {
            try
            {
                // Checked only in debug builds; in release an empty queue simply yields null.
                Debug.Assert(GetReadyBundleCount() > 0);

                var remove_list = new List<ICreativeBundleController>();

                ICreativeBundleController? nextBundleController = null;

                bool readyToPlay = false;

                // Each pass dequeues one bundle. A ready one ends the loop and is returned; an
                // unready one is kept for deletion. Example: queue [A unready, B ready, C] returns
                // B, deletes A and leaves C queued.
                do
                {
                    readyToPlay = false;

                    if (!m_creativeBundleUnseenControllers.TryDequeue(out nextBundleController))
                    {
                        // The queue ran out, for example on a stale ready count: null is returned
                        // after the unready bundles below are deleted.
                        break;
                    }

                    readyToPlay = nextBundleController.BundleIsReadyToPlay();
                    if (!readyToPlay)
                    {
                        remove_list.Add(nextBundleController);
                    }
                }
                while ((nextBundleController != null) && (!readyToPlay));

                // If any deletion throws, the catch returns null even though a ready bundle was
                // already dequeued.
                foreach (var controller in remove_list)
                {
                    // these all turn out to be garbage bundles so delete 'em
                    await controller.DeleteBundle();
                }

                return nextBundleController;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, MethodBase.GetCurrentMethod()!.Name);
                return null;
            }
        }

        internal CreativeBundleController SaveCreativeInfo(AdResponse adResponse, string placementName)
        {
            // The folder number is taken before the null check, so a rejected call still uses up a
            // number.
            var bundleFolder = GetFolderNameForCreativeBundle(placementName);

            if (adResponse == null)
            {
                throw (new Exception("Can't save creative if we don't have an ads response!"));
            }

            var bundleController = new CreativeBundleController(adResponse, placementName, bundleFolder);

            // New bundles join the back of the unseen queue, so GetNextPlayableBundleController
            // tries them in the order they were saved.
            m_creativeBundleUnseenControllers.Enqueue(bundleController);

            return bundleController;
        }

        internal int GetReadyBundleCount()
        {
            // Counts over a snapshot. Bundles can change readiness or be dequeued before the
            // caller acts on the number.
            var bundleArray = m_creativeBundleUnseenControllers.ToArray();
            int ready_count = 0;
            foreach (var creativeBundle in bundleArray)
            {
                if (creativeBundle.BundleIsReadyToPlay())
                {
                    ready_count++;
                }
            }

            return ready_count;
        }

        internal async Task<bool> CheckForStaleOrBadBundles()
        {
            try
            {
                var to_delete = new List<ICreativeBundleController>();

                int deleteCount = 0;
                // Only BAD bundles whose DeleteBundle reports success are collected for removal;
                // the log line runs once per bundle with the running count.
                foreach (var bundle in m_creativeBundleUnseenControllers)
                {
                    if (bundle.GetBundleStatus() == CreativeBundleModel.AdBundleState.BAD)
                    {
                        var success = await bundle.DeleteBundle();
                        if (success)
                        {
                            to_delete.Add(bundle);
                            deleteCount++;
                        }
                    }

                    Instrumentation.LogMessage($"Deleted {deleteCount} bad bundles", MethodBase.GetCurrentMethod()!.Name);
                }


                // Removes each deleted bundle by reference: the queue is drained into a temporary
                // one and the rest are re-enqueued in their original order. The cost grows with
                // the number of bundles times the number of deletions.
                foreach (var bundleToDelete in to_delete)
                {
                    var tempQueue = new ConcurrentQueue<ICreativeBundleController>();

                    // Dequeue elements from the queue and store them in the temporary queue
                    while (m_creativeBundleUnseenControllers.TryDequeue(out var removedItem))
                    {
                        if (removedItem != bundleToDelete)
                        {
                            tempQueue.Enqueue(removedItem);
                        }
                    }

                    // Enqueue the remaining items back to the original queue
                    foreach (var removedItem in tempQueue)
                    {
                        m_creativeBundleUnseenControllers.Enqueue(removedItem);
                    }
                }

                ICreativeBundleController? controller;
                // After the BAD pass, every remaining unseen bundle is dequeued and deleted as
                // well, including BAD ones whose deletion failed.
                while (m_creativeBundleUnseenControllers.Count >= 1)
                {
                    m_creativeBundleUnseenControllers.TryDequeue(out controller);
                    if (controller != null)
                    {
                        await controller.DeleteBundle();
                    }
                }

                // The seen queue is emptied too, so a true result leaves both queues empty.
                while (m_creativeBundleSeenControllers.TryDequeue(out controller))
                {
                    await controller.DeleteBundle();
                }

                return true;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, MethodBase.GetCurrentMethod()!.Name);
                // On failure the queues may be partly drained; false is the only signal.
                return false;
            }
        }

        internal void RememberBundleWasSeen(ICreativeBundleController controller)
        {
            m_creativeBundleSeenControllers.Enqueue(controller);
        }

        /// <summary>
        /// Numbers cycle 1..255 and then 0, so a name like "main_3" can repeat after 256 bundles.
        /// Each call wraps its own atomic increment, so two threads never get the same number.
        /// </summary>
        internal string GetFolderNameForCreativeBundle(string placementName)
        {
            int bundleNumber = Interlocked.Increment(ref m_bundleNumber) % 256;

            var newBundleFolderName = FilePathUtilities.ConvertToValidFolderName($"{placementName}_{bundleNumber}");

            return newBundleFolderName;
        }

        /// <summary>
        /// async void: the caller cannot await it or observe errors, and deletion continues after
        /// it returns at the first await. Exceptions are only logged.
        /// </summary>
        internal async void DeleteAllBundles()
        {
            try
            {
                ICreativeBundleController? controller;
                while (m_creativeBundleUnseenControllers.TryDequeue(out controller))
                {
                    await controller.DeleteBundle();
                }

                while (m_creativeBundleSeenControllers.TryDequeue(out controller))
                {
                    await controller.DeleteBundle();
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, MethodBase.GetCurrentMethod()!.Name);
            }
        }

        internal List<string> GetAllBundleBidTokens()
        {
            var returnValue = new List<string>();
            // Reads only unseen bundles and skips any whose bid token is null or empty.
            foreach (var bundle in m_creativeBundleUnseenControllers)
            {
                if (!string.IsNullOrEmpty(bundle.GetBidToken()))
                {
                    returnValue.Add(bundle.GetBidToken());
                }
            }

            return returnValue;
        }
    }
}
