namespace ObleNex.Models.ServerModels.Requests;


/// <summary>
/// An enumeration of supported network request content types.
/// </summary>
internal enum NetworkResultContentType
{
    /// <summary>
    /// Any content type.
    /// </summary>
    ANY = 1,

    /// <summary>
    /// A JSON object is expected in response.
    /// </summary>
    JSON = 2
}
