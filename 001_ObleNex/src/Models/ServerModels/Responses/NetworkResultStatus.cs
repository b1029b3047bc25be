namespace ObleNex.Models.ServerModels.Responses;

/// <summary>
/// An enumeration of result states for
/// processed requests.
/// </summary>
internal enum NetworkResultStatus
{
    /// <summary>
    /// Starting at 1 keeps an uninitialized zero distinct from both results.
    /// </summary>
    DONE  = 1,
    ERROR = 2
}
