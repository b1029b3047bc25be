/*
 * Builds and reads a token made of the prefix "4:" followed by gzip-compressed, base64-encoded
 * JSON.
 */
namespace ObleNex.Models.HeaderBidding
{
    internal class RealtimeAdsSuperToken
    {
        public static string GetSuperTokenFromJson(string json)
        {
            var returnValue = string.Empty;

            if (string.IsNullOrWhiteSpace(json))
            {
                // Null or blank input is encoded as an empty string, so the result is still a
                // prefixed token.
                json = string.Empty;
            }

            // CR and CRLF become LF before compression, so decoding returns the normalized text,
            // not the exact input.
            json = json.Replace("\r\n", "\n");
            json = json.Replace("\r", "\n");

            returnValue = EncodeAndDecodeUtils.GzipAndBase64EncodeString(json);

            return $"4:{returnValue}";
        }

        internal static string DecodeSuperTokenIntoString(string encodedToken)
        {
            // Input without the prefix throws ArgumentException; the two prefix characters are
            // stripped before decoding.
            if (!encodedToken.StartsWith("4:"))
            {
                throw (new ArgumentException("Encoded Token should start with 4:"));
            }

            encodedToken = encodedToken.Substring(2);
            return EncodeAndDecodeUtils.UnEncodeAndUnGzipString(encodedToken);
        }
    }
}
