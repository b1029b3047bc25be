/*
 * Turns every line ending into a single LF and drops blank or whitespace-only lines, through one
 * static method with no shared state.
 */
using System.Text.RegularExpressions;
using System;

namespace DravatorWinTestAppSharedCode.CrossCuttingConcerns
{
    internal class FormattingUtilities
    {
        public FormattingUtilities()
        {
        }

        public static string FixupGzipEolCraziness(string newJsonText)
        {
            // CRLF is replaced before lone CR; the other order would turn each CRLF into two
            // newlines.
            newJsonText = newJsonText.Replace("\r\n", "\n");
            newJsonText = newJsonText.Replace("\r", "\n");
            // Greedy \s* also spans newlines, so "a\n \n\nb" becomes "a\nb"; a match running past
            // 500 ms throws RegexMatchTimeoutException.
            newJsonText =
                Regex.Replace(
                    newJsonText,
                    "\n\\s*\n",
                    "\n",
                    RegexOptions.IgnoreCase,
                    TimeSpan.FromMilliseconds(500));
            newJsonText = newJsonText.Replace("\n\n", "\n");
            newJsonText = newJsonText.Replace("\n\n", "\n");
            return newJsonText;
        }
    }
}
