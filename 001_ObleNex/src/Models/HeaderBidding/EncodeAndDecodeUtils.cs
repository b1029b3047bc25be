/*
 * Converts strings to and from gzip-compressed base64 text, and removes blank lines and mixed line
 * endings from JSON text.
 */
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace ObleNex.Models.HeaderBidding
{
    internal class EncodeAndDecodeUtils
    {
        internal static string UnEncodeAndUnGzipString(string encodedToken)
        {
            // Throws FormatException for invalid base64; non-gzip bytes throw once the stream is
            // read.
            var decoded = Convert.FromBase64String(encodedToken);
            using var gzipStream = new GZipStream(new MemoryStream(decoded), CompressionMode.Decompress);
            var buffer = new byte[4096];
            using var finalStream = new MemoryStream();
            var bytesRead = 0;
            // Reads the decompressed data in 4096-byte chunks until Read returns 0, since the
            // output size is not known in advance.
            do
            {
                bytesRead = gzipStream.Read(buffer, 0, buffer.Length);
                if (bytesRead > 0)
                {
                    finalStream.Write(buffer, 0, bytesRead);
                }
            } while (bytesRead > 0);
            finalStream.Flush();
            return Encoding.UTF8.GetString(finalStream.ToArray());
        }

        internal static string GzipAndBase64EncodeString(string json)
        {
            string returnValue;

            var data = Encoding.UTF8.GetBytes(json);
            using var inStream = new MemoryStream(data);
            using var outStream = new MemoryStream();
            // The gzip stream is disposed before outStream.ToArray so its final block and trailer
            // are written; reading earlier would give a truncated archive.
            using (var gzipOutStream = new GZipStream(outStream, CompressionMode.Compress))
            {
                // copy method is in System.IO
                inStream.CopyTo(gzipOutStream);
            }
            inStream.Flush();

            returnValue = Convert.ToBase64String(outStream.ToArray());

            return returnValue;
        }

        internal static string FixupGzipEolCraziness(string newJsonText)
        {
            //// Line Feed = 0x0A = LF = "\n" = ASCII 10 = '\n'
            //// Carriage Return = 0x0D = CR = "\r" = ASCII 13 = '\r'

            newJsonText = newJsonText.Replace("\r\n", "\n");
            newJsonText = newJsonText.Replace("\r", "\n");

            // After CR and CRLF become LF, a newline followed by any whitespace and another
            // newline collapses into one newline, which removes blank lines. E.g. "a\r\n \r\nb"
            // becomes "a\n \nb" and then "a\nb". A match that takes over 0.5 s throws
            // RegexMatchTimeoutException.
            newJsonText = Regex.Replace(newJsonText, @"\n\s*\n", "\n", RegexOptions.IgnoreCase, TimeSpan.FromSeconds(0.5));
            newJsonText = newJsonText.Replace("\n\n", "\n");
            newJsonText = newJsonText.Replace("\n\n", "\n");
            return newJsonText;
        }
    }
}
