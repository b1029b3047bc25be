using ObleNex.CrossCuttingConcerns;
using System.Reflection;

namespace ObleNex.Models;

/// <summary>
/// The publisher's app: the id it was given and the running program's name and version.
/// </summary>
internal class PublisherAppInfo : IPublisherAppInfo
{
    public string AppId { get; set; } = string.Empty;

    public string AppPackageName => Assembly.GetEntryAssembly()?.GetName().Name ?? AppDomain.CurrentDomain.FriendlyName;

    public string AppVersion => Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? string.Empty;

    public void LogPublisherAppInfo()
    {
        Instrumentation.LogMessage($"App Id : {AppId}", nameof(LogPublisherAppInfo));
        Instrumentation.LogMessage($"App Package Name : {AppPackageName}", nameof(LogPublisherAppInfo));
        Instrumentation.LogMessage($"App Version : {AppVersion}", nameof(LogPublisherAppInfo));
    }
}
