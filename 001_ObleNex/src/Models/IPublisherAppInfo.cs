/*
 * Describes the host app: package name, a settable app id, version, logging.
 */
namespace ObleNex.Models;

internal interface IPublisherAppInfo
{
    string AppPackageName { get; }
    string AppId { get; set; }
    string AppVersion { get; }
    void LogPublisherAppInfo();
}
