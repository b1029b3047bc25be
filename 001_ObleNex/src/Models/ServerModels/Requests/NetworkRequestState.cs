namespace ObleNex.Models.ServerModels.Requests;

/// <summary>
/// An enumeration of request states to track
/// progress as they are processed.
/// </summary>
internal enum NetworkRequestState
{
    /// <summary>
    /// States advance NEW, SENT, DONE; starting at 1 leaves zero as unset.
    /// </summary>
    NEW  = 1,
    SENT = 2,
    DONE = 3
}
