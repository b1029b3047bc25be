/*
 * Collects properties from one platform DeviceInfo instance and turns them into server form
 * fields, plus the user agent and screen size. The async methods await the device info's readiness
 * task before reading anything. The synchronous ones read the current values directly. Advertiser
 * and hardware identifiers always pass through InstanceController.PrivacyController, which returns
 * what may be sent in place of the raw value.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.DeviceModels;
using ObleNex.Models.ServerModels.Requests;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Globalization;

namespace ObleNex.Controllers
{
    /* This sequencing of initializing Device Info, and then treating it as Ready everywhere, seems
     * really awkward.  Maybe that has to do with this being developed before device info...? */
    internal class DeviceInfoController : ControllerInterfaces.IDeviceInfoController
    {
        /// <summary>
        /// The only source of device values; set once in the constructor and never replaced, so
        /// every method reads the same instance.
        /// </summary>
        private IDeviceInfo m_deviceInfo;

        public DeviceInfoController()
        {
            // Create our Platform Specific instance
            m_deviceInfo = new DeviceInfo();
        }

        /// <summary>
        /// Waits until device info is ready before reading any property. The keys are bracketed
        /// form-field names that the server nests, for example
        /// device[ext][zenteza][windows][locale].
        /// </summary>
        async public Task<IDictionary<string, string>> GetDataAsDictionary()
        {
            // Properties are read only after this task completes, so the values below are
            // populated. If the readiness task faults, awaiting it throws out of this method.
            await m_deviceInfo.IsDeviceInfoReady();

            // Built with a collection initializer, which calls Add, so a repeated key would throw
            // ArgumentException. device[lmt] inverts the tracking flag: AdTrackingEnabled false
            // gives "1", true gives "0". device[ifa] and the msaid field carry the same
            // privacy-filtered advertiser id.
            Dictionary<string, string> dict = new Dictionary<string, string>() 
            {
                { "device[osv]", m_deviceInfo.OsVersion },
                { "device[os]", "windows" },
                { "device[h]", m_deviceInfo.ScreenHeight.ToString() },
                { "device[w]", m_deviceInfo.ScreenWidth.ToString() },
                { "device[ua]", m_deviceInfo.UserAgent },
                { "device[model]", m_deviceInfo.Model },
                { "device[ifa]", InstanceController.PrivacyController.GetAdvertiserIdIfWeShould(m_deviceInfo.AdvertiserId) },
                { "device[lmt]", !m_deviceInfo.AdTrackingEnabled ? "1" : "0" },
                { "device[make]", m_deviceInfo.Manufacturer },

                // Not Platform Specific
                { "device[ext][zenteza][windows][locale]", m_deviceInfo.Locale },
                { "device[ext][zenteza][windows][msaid]", InstanceController.PrivacyController.GetAdvertiserIdIfWeShould(m_deviceInfo.AdvertiserId) },
                { "device[ext][zenteza][windows][s(ashwid)]", InstanceController.PrivacyController.GetAshwidIfWeShould(m_deviceInfo.HardwareId) },
                { "device[ext][zenteza][windows][language]", m_deviceInfo.Language },
                { "device[ext][zenteza][windows][connection_type]", m_deviceInfo.ConnectionType },

                // Battery Info
                { "device[ext][zenteza][windows][battery_state]", m_deviceInfo.BatteryState },
                { "device[ext][zenteza][windows][battery_saver_enabled]", m_deviceInfo.BatterySaverEnabledStatus },
                { "device[ext][zenteza][windows][battery_level]", m_deviceInfo.BatteryLevel },

                // Storage Info
                { "device[ext][zenteza][windows][storage_bytes_available]", m_deviceInfo.FreeSpace.ToString() },
                { "device[ext][zenteza][windows][time_zone]", m_deviceInfo.TimeZone },
                { "device[ext][zenteza][windows][os_name]", m_deviceInfo.OsName },
            };

            return dict;
        }

        /// <summary>
        /// Awaits readiness like GetDataAsDictionary, then returns only the user agent.
        /// </summary>
        async public Task<string> GetUserAgent()
        {
            await m_deviceInfo.IsDeviceInfoReady();

            return m_deviceInfo.UserAgent;
        }

        /// <summary>
        /// Delegates to the device info without waiting for readiness.
        /// </summary>
        public void LogDeviceInfo()
        {
            m_deviceInfo.LogDeviceInfo();
        }

        /// <summary>
        /// Returns the stored width directly, without awaiting readiness.
        /// </summary>
        public long GetAppWidth()
        {
            return m_deviceInfo.ScreenWidth;
        }

        public long GetAppHeight()
        {
            return m_deviceInfo.ScreenHeight;
        }

        /// <summary>
        /// Exists so callers can await readiness; the result is true whenever the await completes
        /// without throwing.
        /// </summary>
        public async Task<bool> WaitUntilReady()
        {
            await m_deviceInfo.IsDeviceInfoReady();

            return true;
        }

        /// <summary>
        /// Synchronous and does not await readiness, so it reads whatever the device info holds at
        /// call time. Compared with GetDataAsDictionary, the hardware id key is ashwid, language
        /// comes from CultureInfo.CurrentCulture.Name, battery_state is a fixed literal, and the
        /// storage field is absent.
        /// </summary>
        public Dictionary<string, string> AsRealtimeAdUrlPost()
        {
            Dictionary<string, string> devDict = new Dictionary<string, string>
            {
                { "device[ext][zenteza][windows][ashwid]", InstanceController.PrivacyController.GetAshwidIfWeShould(m_deviceInfo.HardwareId) },
                { "device[ext][zenteza][windows][battery_level]", m_deviceInfo.BatteryLevel },
                { "device[ext][zenteza][windows][battery_saver_enabled]", m_deviceInfo.BatterySaverEnabledStatus },
                { "device[ext][zenteza][windows][battery_state]", "BATTERY_PLUGGED_AC" },
                { "device[ext][zenteza][windows][connection_type]", m_deviceInfo.ConnectionType },
                { "device[ext][zenteza][windows][language]", CultureInfo.CurrentCulture.Name },
                { "device[ext][zenteza][windows][locale]", m_deviceInfo.Locale },
                { "device[ext][zenteza][windows][msaid]", InstanceController.PrivacyController.GetAdvertiserIdIfWeShould(m_deviceInfo.AdvertiserId) },
                { "device[ext][zenteza][windows][os_name]", m_deviceInfo.OsName },
                { "device[ext][zenteza][windows][time_zone]", m_deviceInfo.TimeZone },
                { "device[h]", m_deviceInfo.ScreenHeight.ToString() },
                { "device[ifa]", InstanceController.PrivacyController.GetAdvertiserIdIfWeShould(m_deviceInfo.AdvertiserId) },
                { "device[lmt]", !m_deviceInfo.AdTrackingEnabled ? "1" : "0" },
                { "device[make]", m_deviceInfo.Manufacturer },
                { "device[model]", m_deviceInfo.Model },
                { "device[os]", "windows" },
                { "device[osv]", m_deviceInfo.OsVersion },
                { "device[ua]", m_deviceInfo.UserAgent },
                { "device[w]", m_deviceInfo.ScreenWidth.ToString() },
            };

            return devDict;
        }
    }
}
