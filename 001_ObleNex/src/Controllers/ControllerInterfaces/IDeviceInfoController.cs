using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObleNex.Controllers.ControllerInterfaces
{
    /// <summary>
    /// The DeviceInfo Controller is responsible for getting and caching
    /// device-specific information such as the ODIN number, Local IP, or
    /// Bundle identifier that the application is running under.
    /// </summary>
    internal interface IDeviceInfoController :
        IBaseController
    {
        Task<IDictionary<string, string>> GetDataAsDictionary();

        /// <summary>
        /// Prints information about the current device to the logfile
        /// </summary>
        void LogDeviceInfo();

        Task<string> GetUserAgent();

        /// <summary>
        /// Width and height are used as the creative's maximum size and screen size.
        /// </summary>
        long GetAppWidth();

        long GetAppHeight();

        /// <summary>
        /// Returns the device_info portion of the realtime ad post
        /// </summary>
        Dictionary<string, string> AsRealtimeAdUrlPost();
    }
}
