using System.Collections.Generic;

namespace ObleNex.CrossCuttingConcerns.Utilities
{
    internal static class DictionaryUtilities
    {
        /// <summary>
        /// Copies every pair of source into target; a key already in target takes the source's
        /// value, so of several merges the last one wins. A null source adds nothing.
        /// </summary>
        internal static void MergeDictionaries(IDictionary<string, string> target, IDictionary<string, string>? source)
        {
            if (source == null)
            {
                return;
            }

            foreach (var pair in source)
            {
                target[pair.Key] = pair.Value;
            }
        }
    }
}
