using System.IO;
using System.Linq;

namespace ObleNex.CrossCuttingConcerns.Utilities
{
    internal static class FilePathUtilities
    {
        /// <summary>
        /// Replaces each character a folder name can't hold with an underscore.
        /// </summary>
        internal static string ConvertToValidFolderName(string name)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            return new string(name.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }
    }
}
