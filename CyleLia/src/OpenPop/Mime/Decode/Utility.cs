using System;
using System.Collections.Generic;

namespace OpenPop.Mime.Decode
{
    /// <summary>
    ///   Utilities methods for decoding
    /// </summary>
    internal static class Utility
    {
        /// <summary>
        ///   Removes quotes around a text if any
        /// </summary>
        /// <param name="text">Text to remove quotes from</param>
        /// <returns>A string that has no quotes around it</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="text" /> is <c>null</c></exception>
        public static string RemoveQuotesIfAny(string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            if (text.Length > 1 && text[0] == '\"' && text[text.Length - 1] == '\"')
                return text.Substring(1, text.Length - 2);
            return text;
        }

        /// <summary>
        ///   Splits the given string containing a number of elements seperated by <paramref name="toSplitAt" /> into a List
        ///   containing those tokens.
        /// </summary>
        /// <param name="input">The string to split</param>
        /// <param name="toSplitAt">The character to split on</param>
        /// <returns>A list of strings containing the splitted elements of input</returns>
        public static List<string> SplitStringWithCharNotInsideQuotes(string input, char toSplitAt)
        {
            var output = new List<string>();

            int lastFromIndex = 0;

            bool currentlyInQuotes = false;
            char[] chars = input.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];

                if (c == '\"')
                {
                    currentlyInQuotes = !currentlyInQuotes;
                }

                if (c == toSplitAt && !currentlyInQuotes)
                {
                    int toIndex = i - lastFromIndex;
                    string found = input.Substring(lastFromIndex, toIndex);
                    output.Add(found);
                    lastFromIndex = i + 1;
                }
            }
            // And the remaining
            output.Add(input.Substring(lastFromIndex, input.Length - lastFromIndex));

            return output;
        }
    }
}
