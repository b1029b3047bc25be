namespace ObleNex.Models.ServerModels.Requests;

/// <summary>
/// An enumeration of HTTP method types supported by the network request system.
/// </summary>

internal enum NetworkRequestMethod
{
    /// <summary>
    /// Numbering starts at 1, so a default zero value matches no method.
    /// </summary>
    GET = 1,
    POST = 2,
    POSTJSON = 3
}
