/*
 * Read-only description of the device: screen size, OS, hardware, free space, battery, network,
 * locale and advertising identity, plus logging and an asynchronous readiness check.
 */
namespace ObleNex.Models.DeviceModels;

internal interface IDeviceInfo
{
    long ScreenWidth { get; }
    long ScreenHeight { get; }
    string OsVersion { get; }
    string UserAgent { get; }
    string Model { get; }
    string Manufacturer { get; }
    string OsName { get; }
    string HardwareId { get; }
    ulong FreeSpace { get; }
    string BatteryLevel { get; }
    string BatterySaverEnabledStatus { get; }
    string BatteryState { get; }
    string NetworkOperator { get; }
    string TimeZone { get; }
    string ConnectionType { get; }
    string Language { get; }
    string Locale { get; }
    string AdvertiserId { get; }
    bool AdTrackingEnabled { get; }

    void LogDeviceInfo();

    /// <summary>
    /// Being asynchronous, callers can await this before reading the properties above.
    /// </summary>
    Task<Boolean> IsDeviceInfoReady();
}
