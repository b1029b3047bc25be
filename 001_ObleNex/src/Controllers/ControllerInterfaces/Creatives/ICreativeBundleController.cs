/*
 * Contract for a single creative bundle. It checks whether the bundle is ready to play, gets and
 * sets its status, deletes it from disk, and exposes its folder name, event id and bid token.
 */
using ObleNex.Models.CreativeBundles;
using System.Threading.Tasks;

namespace ObleNex.Controllers.ControllerInterfaces.Creatives
{
    internal interface ICreativeBundleController
    {
        string FolderName { get; }

        bool BundleIsReadyToPlay();

        void SetBundleStatus(CreativeBundleModel.AdBundleState state);

        CreativeBundleModel.AdBundleState GetBundleStatus();

        Task<bool> DeleteBundle();

        string GetCurrentBundleEventId();

        string GetBidToken();
    }
}
