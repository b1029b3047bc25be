/*
 * Gathers a Windows device profile and writes it to the log through Instrumentation. The
 * constructor reads the network operator once, then starts GetDefaultUserAgentString, which loads
 * a hidden WebView2 control, reads navigator.userAgent and completes a shared
 * TaskCompletionSource. A background task awaits IsDeviceInfoReady on that source and then calls
 * LogDeviceInfo, which reads every property at that moment. Most properties query the system on
 * each read, while Model, Manufacturer and HardwareId cache non-blank results.
 * SystemManagementInfo supplies registry values, and TZMap turns Windows time zone Ids into IANA
 * names.
 */
using Microsoft.Win32;
using Microsoft.Web.WebView2.WinForms;
using ObleNex.CrossCuttingConcerns;
using Microsoft.Web.WebView2.Core;

using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace ObleNex.Models.DeviceModels
{
    /// <summary>
    /// Implements IDeviceInfo. The user agent and network operator are settled once per instance,
    /// while the other values come from the OS, registry, culture and network stack whenever they
    /// are read.
    /// </summary>
    internal class DeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Completed from the NavigationCompleted handler, or from GetDefaultUserAgentString when
        /// WebView2 initialization fails, so IsDeviceInfoReady finishes with or without a user agent.
        /// </summary>
        TaskCompletionSource<bool> m_doneGettingUserAgentString = new TaskCompletionSource<bool>();
        /// <summary>
        /// OsVersion returns this when it holds non-blank text; otherwise it falls back to
        /// Environment.OSVersion.
        /// </summary>
        string m_version = string.Empty;

        /// <summary>
        /// Stays empty until the NavigationCompleted handler assigns it, and stays empty if
        /// WebView2 fails, so a read before IsDeviceInfoReady completes may return an empty string.
        /// </summary>
        public string UserAgent { get; private set; } = string.Empty;
        /// <summary>
        /// Model, Manufacturer and HardwareId use these fields as caches. An empty or whitespace
        /// value counts as not yet fetched, so a failed lookup is retried on the next read.
        /// </summary>
        string m_model = string.Empty;
        string m_make = string.Empty;
        string m_hardwareId = string.Empty;
        /// <summary>
        /// Set once by the constructor from GetNetworkInfo, so later network changes are not
        /// reflected.
        /// </summary>
        public string NetworkOperator { get; private set; } = string.Empty;

        /// <summary>
        /// Replaced by GetDefaultUserAgentString, then set to null after the user agent is read.
        /// </summary>
        WebView2 webViewForUserAgent = new WebView2();
        public DeviceInfo()
        {
            // GetNetworkInfo runs synchronously here, so constructing the object enumerates
            // network interfaces on the caller's thread.
            NetworkOperator = GetNetworkInfo();
            // Runs synchronously until its first await, so the WebView2 control is created and its
            // handlers are attached on the constructing thread. Because the method is async void,
            // the constructor continues without waiting for the user agent.
            GetDefaultUserAgentString();
            /*  start async thread to log device info once complete  */
            _ = Task.Run(async () =>
            {
                // Logging waits only on the user-agent completion source; if that source is never
                // completed, LogDeviceInfo is never called.
                await IsDeviceInfoReady();
                LogDeviceInfo();
            });
        }

        #region Screen Info
        /// <summary>
        /// The size of the primary monitor, readable from any thread and with no form open.
        /// </summary>
        public long ScreenWidth { get => Screen.PrimaryScreen.Bounds.Width; }
        public long ScreenHeight { get => Screen.PrimaryScreen.Bounds.Height; }
        #endregion

        #region OS Info
        public string OsVersion
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(m_version)) { return m_version; }
                // Version formats as major.minor.build.revision, for example 10.0.19045.0.
                return Environment.OSVersion.Version.ToString();
            }
        }

        public string Model
        {
            get
            {
                if (string.IsNullOrWhiteSpace(m_model))
                {
                    // SystemProductName here and SystemManufacturer below are value names under
                    // the key that SystemManagementInfo reads. An empty result leaves the cache
                    // blank, so the next read tries again.
                    m_model = SystemManagementInfo.GetSystemManagementInfo("SystemProductName");
                }
                return m_model;
            }
        }

        public string Manufacturer
        {
            get
            {
                if (string.IsNullOrWhiteSpace(m_make))
                {
                    m_make = SystemManagementInfo.GetSystemManagementInfo("SystemManufacturer");
                }
                return m_make;
            }
        }

        /// <summary>
        /// A constant lower-case platform name, returned without the runtime OS check that other
        /// properties use.
        /// </summary>
        public string OsName { get => "windows"; }
        #endregion

        #region HID
        //return the Hardware GUID based on the registry key value 
        //https://learn.microsoft.com/en-us/dotnet/api/system.guid
        public string HardwareId
        {
            get
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(m_hardwareId))
                    {
                        return m_hardwareId;
                    }
                    // Off Windows the registry is not consulted and nothing is cached.
                    if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    {
                        return string.Empty;
                    }
                    // Opening the 64-bit view lets a 32-bit process read the same MachineGuid a
                    // 64-bit process sees, instead of the redirected WOW6432Node tree.
                    using var keyOuter = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    using var keyToGetHid = keyOuter.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography");
                    // A missing key or value stores an empty string, which the guard above treats
                    // as not cached, so the registry is read again on the next call.
                    if (keyToGetHid == null)
                    {
                        m_hardwareId = string.Empty;
                        return m_hardwareId;
                    }
                    var hid = keyToGetHid.GetValue("MachineGuid");
                    if (hid == null)
                    {
                        m_hardwareId = string.Empty;
                        return m_hardwareId;
                    }
                    // Dashes are removed, so a GUID-formatted value of 36 characters becomes 32
                    // characters.
                    m_hardwareId = hid.ToString().Replace("-", string.Empty);
                    return m_hardwareId;

                }
                catch (Exception ex)
                {
                    // Exceptions are logged and return an empty string without caching it.
                    Instrumentation.LogException(ex, "HardwareId");
                    return string.Empty;
                }
            }
        }
        #endregion

        #region Free Storage
        public ulong FreeSpace
        {
            get
            {
                // The drive is matched by the root of the executable's path. For example, an app
                // at C:\Apps\x.exe has the root C:\, which equals the Name of the C: drive.
                FileInfo file = new(Application.ExecutablePath);
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    // IsReady is checked first because reading TotalFreeSpace on a drive that is
                    // not ready throws. TotalFreeSpace counts all free space on the volume and
                    // ignores the current user's quota.
                    if (drive.IsReady && drive.Name == file.Directory?.Root.FullName)
                    {
                        return (ulong)drive.TotalFreeSpace;
                    }
                }
                // Zero when no ready drive has a Name equal to the executable's root.
                return 0;
            }
        }
        #endregion

        #region Battery Info - V4 Only
        /// <summary>
        /// BatteryLifePercent is a fraction between 0 and 1, not a percentage, and it is formatted
        /// with the current culture. A three-quarters charge therefore logs as 0.75 or 0,75.
        /// </summary>
        public string BatteryLevel => RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? SystemInformation.PowerStatus.BatteryLifePercent.ToString() : string.Empty;
        public string BatterySaverEnabledStatus
        {
            get
            {
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return string.Empty;
                }
                // BatteryChargeStatus is a flags value compared for equality, so only a status of
                // exactly Critical gives "1". Critical combined with Charging gives "0".
                if (SystemInformation.PowerStatus.BatteryChargeStatus == BatteryChargeStatus.Critical)
                {
                    return "1";
                }
                return "0";
            }
        }
        public string BatteryState
        {
            get
            {
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return string.Empty;
                }
                // The flags enum's ToString joins every set flag, so a charging battery can log as
                // "High, Charging".
                return SystemInformation.PowerStatus.BatteryChargeStatus.ToString();
            }
        }

        #endregion

        #region Time Zone
        public string TimeZone
        {
            get
            {
                try
                {
                    // Errors from the lookup are logged and reported as an empty string instead of
                    // being thrown.
                    return TZMap.GetCurrentCLDRTimeZone();
                }
                catch (Exception ex)
                {
                    Instrumentation.LogException(ex, "TimeZone");
                    return string.Empty;
                }
            }
        }
        #endregion

        #region Connection Type
        /// <summary>
        /// Only interfaces whose status is Up are considered, and the result is "mobile", "wifi" or
        /// "Unknown".
        /// </summary>
        public string ConnectionType
        {
            get
            {
                try
                {
                    // The interfaces are enumerated once and scanned twice, so an up mobile
                    // interface wins over an up Wi-Fi interface whatever order they appear in.
                    var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                    foreach (var ni in networkInterfaces)
                    {
                        if (ni.OperationalStatus == OperationalStatus.Up)
                        {
                            // Wman, a WiMAX interface, counts as mobile here, although
                            // GetNetworkInfo does not consider it.
                            if (ni.NetworkInterfaceType == NetworkInterfaceType.Wman || 
                                ni.NetworkInterfaceType == NetworkInterfaceType.Wwanpp || 
                                ni.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2)
                            {
                                return "mobile";
                            }
                        }
                    }
                    foreach (var ni in networkInterfaces)
                    {
                        if (ni.OperationalStatus == OperationalStatus.Up)
                        {
                            // Only an up wireless LAN interface is reported as "wifi".
                            if (ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                            {
                                return "wifi";
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Instrumentation.LogException(ex, "ConnectionType");
                }
                // Reached on an exception or when no up interface qualifies, as on a wired or
                // offline machine. The capital U differs from the lowercase values above.
                return "Unknown";
            }
        }
        #endregion

        #region Language, Locale
        public string Language                                      // Region and Language options
        {
            get
            {
                // Gives only the language, for example "en" for an en-US culture; under the
                // invariant culture it is "iv".
                return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }
        }

        public string Locale
        {
            get
            {
                try
                {
                    // The full culture name, such as "en-US"; under the invariant culture it is an
                    // empty string.
                    return CultureInfo.CurrentCulture.Name;
                }
                catch (Exception ex)
                {
                    Instrumentation.LogException(ex, "Locale");
                    return string.Empty;
                }
            }
        }
        #endregion

        #region AdvertiserId
        public string AdvertiserId
        {
            get
            {
                // Open the registry key
                string _advertisingInfoKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\AdvertisingInfo";
                string _advertisingId = @"Id";

                // The value comes from the current user's hive, so it reflects the user running
                // the process. Unlike HardwareId there is no try/catch, so a registry exception
                // reaches the caller, including LogDeviceInfo and AdTrackingEnabled.
                using var keyOuter = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                using var keyToGetAdvIdInfo = keyOuter.OpenSubKey(_advertisingInfoKeyPath);
                // A missing key or a missing Id value yields an empty string.
                if (keyToGetAdvIdInfo == null) return string.Empty;
                var advertisingIdValue = keyToGetAdvIdInfo.GetValue(_advertisingId);
                if (advertisingIdValue != null)
                {
                    if (advertisingIdValue.ToString() is string advId) { return advId; }
                }
                return string.Empty;

            }
        }
        public bool AdTrackingEnabled
        {
            get
            {
                // Tracking counts as enabled whenever a non-blank Id value is present, and each
                // read repeats the registry lookup. LogDeviceInfo logs the negation as lmt.
                return !string.IsNullOrWhiteSpace(AdvertiserId);
            }
        }
        #endregion

        #region Network
        string GetNetworkInfo()
        {
            // Returns the Name of the first up WWAN interface that has a non-blank name. This is
            // the interface name the OS reports, and Wman interfaces are not considered.
            foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                string networkOperator = ni.Name;
                if (ni.OperationalStatus == OperationalStatus.Up &&
                    (ni.NetworkInterfaceType == NetworkInterfaceType.Wwanpp ||
                    ni.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2)
                    && !string.IsNullOrWhiteSpace(networkOperator))
                {
                    return networkOperator;
                }
            }
            // Logged at most once per instance, since only the constructor calls this method.
            Instrumentation.LogWarning("Couldn't find Network Operator.", "GetNetworkInfo");
            return string.Empty;
        }
        #endregion

        #region Log Device Info
        public void LogDeviceInfo()
        {
            // Each line is logged as a "key : value" message. Every property is evaluated here, so
            // registry, network and power state reflect the moment of logging, while ua holds
            // whatever the WebView2 step produced.
            Instrumentation.LogMessage($"aswhid : {HardwareId}", "LogDeviceInfo");
            Instrumentation.LogMessage($"battery_level : {BatteryLevel}", "LogDeviceInfo");
            Instrumentation.LogMessage($"battery_saver_enabled : {BatterySaverEnabledStatus}", "LogDeviceInfo");
            Instrumentation.LogMessage($"battery_state : {BatteryState}", "LogDeviceInfo");
            Instrumentation.LogMessage($"connection_state : {ConnectionType}", "LogDeviceInfo");
            Instrumentation.LogMessage($"language : {Language}", "LogDeviceInfo");
            Instrumentation.LogMessage($"locale : {Locale}", "LogDeviceInfo");
            Instrumentation.LogMessage($"msaid : {AdvertiserId}", "LogDeviceInfo");
            Instrumentation.LogMessage($"storage_bytes : {FreeSpace}", "LogDeviceInfo");
            Instrumentation.LogMessage($"time_zone : {TimeZone}", "LogDeviceInfo");
            // lmt is the negation of AdTrackingEnabled, so it is True when no advertising Id is
            // found.
            Instrumentation.LogMessage($"lmt : {!AdTrackingEnabled}", "LogDeviceInfo");
            Instrumentation.LogMessage($"make : {Manufacturer}", "LogDeviceInfo");
            Instrumentation.LogMessage($"model : {Model}", "LogDeviceInfo");
            Instrumentation.LogMessage($"os : {OsName}", "LogDeviceInfo");
            Instrumentation.LogMessage($"osv : {OsVersion}", "LogDeviceInfo");
            Instrumentation.LogMessage($"ua : {UserAgent}", "LogDeviceInfo");
            Instrumentation.LogMessage($"w : {ScreenWidth}", "LogDeviceInfo");
            Instrumentation.LogMessage($"h : {ScreenHeight}", "LogDeviceInfo");
        }
        #endregion

        #region WebView2
        /// <summary>
        /// Being async void, this method cannot be awaited or caught by its caller. Every failure
        /// path therefore completes m_doneGettingUserAgentString itself; otherwise
        /// IsDeviceInfoReady would wait forever.
        /// </summary>
        internal async void GetDefaultUserAgentString()
        {
            try
            {
                // The control made by the field initializer is replaced here, so it is released.
                webViewForUserAgent.Dispose();
                webViewForUserAgent = new WebView2();
                // Initialization can fail both in this handler and by throwing from
                // EnsureCoreWebView2Async below. Both paths use TrySetResult, which ignores a
                // second completion.
                webViewForUserAgent.CoreWebView2InitializationCompleted += (s, arg) =>
                {
                    try
                    {
                        if (arg.InitializationException != null)
                        {
                            Instrumentation.LogError("WebView2 initialization failed.", "GetDefaultUserAgentString");
                            Instrumentation.LogException(arg.InitializationException, "GetDefaultUserAgentString");
                            m_doneGettingUserAgentString.TrySetResult(true);
                            return;
                        }
                        // A minimal document is loaded only so that NavigationCompleted fires and
                        // a script can run in a live page.
                        webViewForUserAgent.NavigateToString("<html></html>");
                    }
                    catch (Exception ex)
                    {
                        Instrumentation.LogException(ex, "GetDefaultUserAgentString");
                        m_doneGettingUserAgentString.TrySetResult(true);
                    }
                };
                // This handler is async void too. It awaits the script result and then completes
                // the source in finally, so the wait ends whether or not the read succeeds.
                webViewForUserAgent.NavigationCompleted += async (s, arg) =>
                {
                    try
                    {
                        // ExecuteScriptAsync returns the script result JSON-encoded, so the quotes
                        // and escapes are decoded away; a null result reads as empty.
                        UserAgent = System.Text.Json.JsonSerializer.Deserialize<string>(await webViewForUserAgent.ExecuteScriptAsync("eval('navigator.userAgent');")) ?? string.Empty;
                    }
                    catch (Exception ex)
                    {
                        Instrumentation.LogException(ex, "GetDefaultUserAgentString");
                    }
                    finally
                    {
                        // The control and its browser process are released once the user agent is
                        // read, so no second NavigationCompleted arrives.
                        webViewForUserAgent.Dispose();
                        webViewForUserAgent = null;
                        m_doneGettingUserAgentString.SetResult(true);
                    }
                };
                // The await ends once initialization completes; navigation and the script run
                // later through the handlers attached above.
                await webViewForUserAgent.EnsureCoreWebView2Async();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, "GetDefaultUserAgentString");
                m_doneGettingUserAgentString.TrySetResult(true);
            }
        }
        #endregion

        /// <summary>
        /// Awaited by the constructor's background task, and any caller can await it to wait until
        /// the user agent is known or has failed.
        /// </summary>
        public async Task<bool> IsDeviceInfoReady()
        {
            // Task.WhenAll over this single entry completes when the user-agent source does.
            List<Task> tasks = new List<Task>()
            {
                m_doneGettingUserAgentString.Task,
            };
            await Task.WhenAll(tasks);
            // Always true once the wait ends, because failures to get the user agent still
            // complete the source, so this never reports false.
            return true;
        }
    }

    class SystemManagementInfo
    {
        /// <summary>
        /// Reads a named value from a fixed HKLM key path and converts it to text. A missing key, a
        /// missing value or an exception each give an empty string, which Model and Manufacturer
        /// treat as not yet cached.
        /// </summary>
        internal static string GetSystemManagementInfo(string key)
        {
            try
            {
                using var keyOuter = Registry.LocalMachine.OpenSubKey("SYSTEM\\\\CurrentControlSet\\\\Control\\\\SystemInformation");
                if (keyOuter != null)
                {
                    var value = keyOuter.GetValue(key);
                    if (value != null)
                    {
                        return value.ToString()!;
                    }
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, "GetSystemManagementInfo");
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// One row of WindowsIanaMap: a Windows time zone Id, its IANA name, and UTC offset text that
    /// the lookup never reads.
    /// </summary>
    internal class map
    {
        public string Windows;
        public string Olson;
        public string UtcOffset;

        /// <summary>
        /// Fields start empty, so a row built with an object initializer never holds null for a
        /// field it omits.
        /// </summary>
        public map()
        {
            Windows = string.Empty;
            Olson = string.Empty;
            UtcOffset = string.Empty;
        }
    }
    /// <summary>
    /// Maps Windows time zone Ids to IANA names through a static table that is built when the class
    /// is first used.
    /// </summary>
    internal static class TZMap
    {
        /// <summary>
        /// Looks up the local zone Id in WindowsIanaMap and returns the IANA name of the first
        /// matching row; for example, "Tokyo Standard Time" becomes "Asia/Tokyo".
        /// </summary>
        public static string GetCurrentCLDRTimeZone()
        {
            // Return time zone as specified by CLDR: http://cldr.unicode.org/
            string? tzName = TimeZoneInfo.Local.Id;
            // A linear scan using exact, case-sensitive string equality on the Windows column.
            var match = WindowsIanaMap
              .Where(e => e.Windows == tzName)
              .FirstOrDefault();
            // When no row matches, a non-empty Id is returned unchanged, so an Id already in IANA
            // form, as on non-Windows systems, passes through. An empty Id gives "Etc/GMT".
            if (match == null)
            {
                if (tzName != "")
                {
                    return tzName;
                }
                else
                {
                    return "Etc/GMT";
                }
            }
            return match.Olson;
        }

        /// <summary>
        /// Windows to Iana Time Zone Map <br/>
        /// listed at https://github.com/unicode-org/cldr/blob/main/common/supplemental/windowsZones.xml
        /// </summary>
        public static List<map> WindowsIanaMap = new List<map>() {
            /*  Windows | Olson                   | UTC Offset |   */
            new map{Windows="Dateline Standard Time", Olson="Etc/GMT+12"            , UtcOffset="-12:00"},
            new map{Windows="UTC-11"                , Olson="Etc/GMT+11"            , UtcOffset="-11:00"},
            new map{Windows="Hawaiian Standard Time", Olson="Pacific/Honolulu"      , UtcOffset="-10:00"},
            new map{Windows="Alaskan Standard Time" , Olson="America/Anchorage"     , UtcOffset="-09:00"},
            new map{Windows="Pacific Standard Time" , Olson="America/Los_Angeles"   , UtcOffset="-08:00"},
            new map{Windows="Pacific Standard Time (Mexico)" , Olson="America/Santa_Isabel"    , UtcOffset="-08:00"},
            new map{Windows="US Mountain Standard Time" , Olson="America/Phoenix"        , UtcOffset="-07:00"},
            new map{Windows="Mountain Standard Time (Mexico)" , Olson="America/Chihuahua"      , UtcOffset="-07:00"},
            new map{Windows="Mountain Standard Time" , Olson="America/Denver"         , UtcOffset="-07:00"},
            new map{Windows="Central America Standard Time" , Olson="America/Guatemala"      , UtcOffset="-06:00"},
            new map{Windows="Central Standard Time" , Olson="America/Chicago"       , UtcOffset="-06:00"},
            new map{Windows="Central Standard Time (Mexico)" , Olson="America/Mexico_City"   , UtcOffset="-06:00"},
            new map{Windows="Canada Central Standard Time" , Olson="America/Regina"         , UtcOffset="-06:00"},
            new map{Windows="SA Pacific Standard Time" , Olson="America/Bogota"         , UtcOffset="-05:00"},
            new map{Windows="Eastern Standard Time (Mexico)" , Olson="America/Cancun"         , UtcOffset="-05:00"},
            new map{Windows="Eastern Standard Time" , Olson="America/New_York"      , UtcOffset="-05:00"},
            new map{Windows="US Eastern Standard Time" , Olson="America/Indianapolis"   , UtcOffset="-05:00"},
            new map{Windows="Venezuela Standard Time" , Olson="America/Caracas"        , UtcOffset="-04:30"},
            new map{Windows="Paraguay Standard Time" , Olson="America/Asuncion"        , UtcOffset="-04:00"},
            new map{Windows="Atlantic Standard Time" , Olson="America/Halifax"          , UtcOffset="-04:00"},
            new map{Windows="Central Brazilian Standard Time" , Olson="America/Cuiaba"          , UtcOffset="-04:00"},
            new map{Windows="SA Western Standard Time" , Olson="America/La_Paz"          , UtcOffset="-04:00"},
            new map{Windows="Newfoundland Standard Time" , Olson="America/St_Johns"        , UtcOffset="-03:30"},
            new map{Windows="E. South America Standard Time" , Olson="America/Sao_Paulo"        , UtcOffset="-03:00"},
            new map{Windows="SA Eastern Standard Time" , Olson="America/Cayenne"          , UtcOffset="-03:00"},
            new map{Windows="Argentina Standard Time" , Olson="America/Buenos_Aires"     , UtcOffset="-03:00"},
            new map{Windows="Greenland Standard Time" , Olson="America/Godthab"          , UtcOffset="-03:00"},
            new map{Windows="Montevideo Standard Time" , Olson="America/Montevideo"       , UtcOffset="-03:00"},
            new map{Windows="Bahia Standard Time" , Olson="America/Bahia"            , UtcOffset="-03:00"},
            new map{Windows="Pacific SA Standard Time" , Olson="America/Santiago"         , UtcOffset="-03:00"},
            new map{Windows="UTC-02"                , Olson="Etc/GMT+2"             , UtcOffset="-02:00"},
            new map{Windows="Azores Standard Time" , Olson="Atlantic/Azores"         , UtcOffset="-01:00"},
            new map{Windows="Cape Verde Standard Time" , Olson="Atlantic/Cape_Verde"    , UtcOffset="-01:00"},
            new map{Windows="Morocco Standard Time" , Olson="Africa/Casablanca"      , UtcOffset="00:00"},
            new map{Windows="UTC"                   , Olson="Etc/GMT"               , UtcOffset="00:00"},
            new map{Windows="GMT Standard Time"     , Olson="Europe/London"         , UtcOffset="00:00"},
            new map{Windows="Greenwich Standard Time" , Olson="Atlantic/Reykjavik"     , UtcOffset="00:00"},
            new map{Windows="W. Europe Standard Time" , Olson="Europe/Berlin"           , UtcOffset="+01:00"},
            new map{Windows="Central Europe Standard Time" , Olson="Europe/Budapest"        , UtcOffset="+01:00"},
            new map{Windows="Romance Standard Time" , Olson="Europe/Paris"             , UtcOffset="+01:00"},
            new map{Windows="Central European Standard Time" , Olson="Europe/Warsaw"        , UtcOffset="+01:00"},
            new map{Windows="W. Central Africa Standard Time" , Olson="Africa/Lagos"           , UtcOffset="+01:00"},
            new map{Windows="Namibia Standard Time" , Olson="Africa/Windhoek"        , UtcOffset="+01:00"},
            new map{Windows="Jordan Standard Time"  , Olson="Asia/Amman"                , UtcOffset="+02:00"},
            new map{Windows="GTB Standard Time"     , Olson="Europe/Bucharest"          , UtcOffset="+02:00"},
            new map{Windows="Middle East Standard Time" , Olson="Asia/Beirut"            , UtcOffset="+02:00"},
            new map{Windows="Egypt Standard Time"   , Olson="Africa/Cairo"              , UtcOffset="+02:00"},
            new map{Windows="Syria Standard Time"   , Olson="Asia/Damascus"             , UtcOffset="+02:00"},
            new map{Windows="South Africa Standard Time" , Olson="Africa/Johannesburg"        , UtcOffset="+02:00"},
            new map{Windows="FLE Standard Time"     , Olson="Europe/Kiev"               , UtcOffset="+02:00"},
            new map{Windows="Turkey Standard Time" , Olson="Europe/Istanbul"           , UtcOffset="+02:00"},
            new map{Windows="Israel Standard Time"  , Olson="Asia/Jerusalem"            , UtcOffset="+02:00"},
            new map{Windows="Kaliningrad Standard Time" , Olson="Europe/Kaliningrad"    , UtcOffset="+02:00"},
            new map{Windows="Libya Standard Time" , Olson="Africa/Tripoli"           , UtcOffset="+02:00"},
            new map{Windows="Russian Standard Time" , Olson="Europe/Moscow"             , UtcOffset="+03:00"},
            new map{Windows="Arabic Standard Time"  , Olson="Asia/Baghdad"              , UtcOffset="+03:00"},
            new map{Windows="Arab Standard Time"    , Olson="Asia/Riyadh"               , UtcOffset="+03:00"},
            new map{Windows="Belarus Standard Time" , Olson="Europe/Minsk"              , UtcOffset="+03:00"},
            new map{Windows="E. Africa Standard Time" , Olson="Africa/Nairobi"           , UtcOffset="+03:00"},
            new map{Windows="Iran Standard Time"    , Olson="Asia/Tehran"             , UtcOffset="+03:30"},
            new map{Windows="Arabian Standard Time" , Olson="Asia/Dubai"                , UtcOffset="+04:00"},
            new map{Windows="Azerbaijan Standard Time" , Olson="Asia/Baku"                , UtcOffset="+04:00"},
            new map{Windows="Russia Time Zone 3"    , Olson="Europe/Samara"             , UtcOffset="+04:00"},
            new map{Windows="Mauritius Standard Time" , Olson="Indian/Mauritius"         , UtcOffset="+04:00"},
            new map{Windows="Georgian Standard Time" , Olson="Asia/Tbilisi"              , UtcOffset="+04:00"},
            new map{Windows="Caucasus Standard Time" , Olson="Asia/Yerevan"             , UtcOffset="+04:00"},
            new map{Windows="Afghanistan Standard Time" , Olson="Asia/Kabul"               , UtcOffset="+04:30"},
            new map{Windows="West Asia Standard Time" , Olson="Asia/Tashkent"            , UtcOffset="+05:00"},
            new map{Windows="Ekaterinburg Standard Time" , Olson="Asia/Yekaterinburg"     , UtcOffset="+05:00"},
            new map{Windows="Pakistan Standard Time" , Olson="Asia/Karachi"             , UtcOffset="+05:00"},
            new map{Windows="India Standard Time"   , Olson="Asia/Calcutta"             , UtcOffset="+05:30"},
            new map{Windows="Sri Lanka Standard Time" , Olson="Asia/Colombo"              , UtcOffset="+05:30"},
            new map{Windows="Nepal Standard Time"   , Olson="Asia/Katmandu"             , UtcOffset="+05:45"},
            new map{Windows="Central Asia Standard Time" , Olson="Asia/Almaty"                , UtcOffset="+06:00"},
            new map{Windows="Bangladesh Standard Time" , Olson="Asia/Dhaka"                , UtcOffset="+06:00"},
            new map{Windows="N. Central Asia Standard Time" , Olson="Asia/Novosibirsk"       , UtcOffset="+06:00"},
            new map{Windows="Myanmar Standard Time" , Olson="Asia/Rangoon"              , UtcOffset="+06:30"},
            new map{Windows="SE Asia Standard Time" , Olson="Asia/Bangkok"              , UtcOffset="+07:00"},
            new map{Windows="North Asia Standard Time" , Olson="Asia/Krasnoyarsk"         , UtcOffset="+07:00"},
            new map{Windows="China Standard Time"   , Olson="Asia/Shanghai"             , UtcOffset="+08:00"},
            new map{Windows="North Asia East Standard Time" , Olson="Asia/Irkutsk"           , UtcOffset="+08:00"},
            new map{Windows="Singapore Standard Time" , Olson="Asia/Singapore"           , UtcOffset="+08:00"},
            new map{Windows="W. Australia Standard Time" , Olson="Australia/Perth"         , UtcOffset="+08:00"},
            new map{Windows="Taipei Standard Time"  , Olson="Asia/Taipei"               , UtcOffset="+08:00"},
            new map{Windows="Ulaanbaatar Standard Time" , Olson="Asia/Ulaanbaatar"       , UtcOffset="+08:00"},
            new map{Windows="Tokyo Standard Time"   , Olson="Asia/Tokyo"                , UtcOffset="+09:00"},
            new map{Windows="Korea Standard Time"   , Olson="Asia/Seoul"                , UtcOffset="+09:00"},
            new map{Windows="Yakutsk Standard Time" , Olson="Asia/Yakutsk"              , UtcOffset="+09:00"},
            new map{Windows="Cen. Australia Standard Time" , Olson="Australia/Adelaide"       , UtcOffset="+09:30"},
            new map{Windows="AUS Central Standard Time" , Olson="Australia/Darwin"           , UtcOffset="+09:30"},
            new map{Windows="E. Australia Standard Time" , Olson="Australia/Brisbane"        , UtcOffset="+10:00"},
            new map{Windows="AUS Eastern Standard Time" , Olson="Australia/Sydney"           , UtcOffset="+10:00"},
            new map{Windows="West Pacific Standard Time" , Olson="Pacific/Port_Moresby"    , UtcOffset="+10:00"},
            new map{Windows="Tasmania Standard Time" , Olson="Australia/Hobart"          , UtcOffset="+10:00"},
            new map{Windows="Magadan Standard Time" , Olson="Asia/Magadan"              , UtcOffset="+10:00"},
            new map{Windows="Vladivostok Standard Time" , Olson="Asia/Vladivostok"        , UtcOffset="+10:00"},
            new map{Windows="Russia Time Zone 10"   , Olson="Asia/Srednekolymsk"        , UtcOffset="+11:00"},
            new map{Windows="Central Pacific Standard Time" , Olson="Pacific/Guadalcanal" , UtcOffset="+11:00"},
            new map{Windows="Russia Time Zone 11"   , Olson="Asia/Kamchatka"            , UtcOffset="+12:00"},
            new map{Windows="New Zealand Standard Time" , Olson="Pacific/Auckland"        , UtcOffset="+12:00"},
            new map{Windows="UTC+12"                , Olson="Etc/GMT-12"              , UtcOffset="+12:00"},
            new map{Windows="Fiji Standard Time"    , Olson="Pacific/Fiji"              , UtcOffset="+12:00"},
            new map{Windows="Tonga Standard Time"   , Olson="Pacific/Tongatapu"         , UtcOffset="+13:00"},
            new map{Windows="Samoa Standard Time"   , Olson="Pacific/Apia"              , UtcOffset="+13:00"},
            new map{Windows="Line Islands Standard Time" , Olson="Pacific/Kiritimati"         , UtcOffset="+14:00"}
        };
    }
}
