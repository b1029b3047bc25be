/*
 * Exposes the creatives folder handle, under which each bundle's folder is found and deleted.
 */
using ObleNex.Models.FileSystem;

namespace ObleNex.Controllers.ControllerInterfaces
{
    internal interface IFileSystemController :
        IBaseController
    {
        FolderHandleModel CreativesFolder { get; set; }
    }
}
