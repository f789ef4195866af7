/*
 * Shared helpers. A culture lookup returns null instead of throwing for unknown codes. A Contains
 * test ignores case by default and is used by the antiplagiarism parser. SplitSentence cuts text
 * into chunks of roughly a given length that end before a space, reported as TextPosition ranges.
 */
using BusinessLayer.Abstracts;

using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessLayer
{
    public static class Extensions
    {
        /// <summary>
        /// An unknown code gives null; a null code still throws ArgumentNullException from
        /// GetCultureInfo.
        /// </summary>
        public static System.Globalization.CultureInfo TryGetCultureInfo(string cultureCode)
        {
            System.Globalization.CultureInfo result = null;
            try
            {
                result = System.Globalization.CultureInfo.GetCultureInfo(cultureCode);
            }
            catch (System.Globalization.CultureNotFoundException)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// The comparison can be overridden despite the name. An empty value is always found, so it
        /// returns true.
        /// </summary>
        public static bool CaseInsensitiveContains(this string text, string value,
         StringComparison stringComparison = StringComparison.CurrentCultureIgnoreCase)
        {
            return text.IndexOf(value, stringComparison) >= 0;
        }

        /// <summary>
        /// Each chunk reaches length characters past its start, then extends until the character
        /// two past that point is a space. Example: "aaaa bbbb cccc" with length 4 gives 0..8, then
        /// the final range 9..13. The loop may stop before its text.Length / length + 1 limit.
        /// </summary>
        public static TextPosition[] SplitSentence(string text, char splitChar, int length)
        {
            IList<TextPosition> result = new List<TextPosition>();

            var number = text.Length / length + 1;

            var correction = 0;
            for (int i = 0; i < number; i++)
            {
                var start = length * i + correction;

                if (text.Length - 1 < (i + 1) * length + 1 + correction)
                {
                    result.Add(new TextPosition
                    {
                        Start = start,
                        End = text.Length - 1
                    });

                    break;
                }

                //przejdz do slowa
                int addCorrection = 0;
                while (text.Length - 1 >= (i + 1) * length + 1 + correction && text[(i + 1) * length + 1 + correction] != ' ')
                {
                    correction++;

                    addCorrection++;
                }

                result.Add(new TextPosition
                {
                    Start = start,
                    End = start + length + addCorrection
                });

                correction++; //z powodu spacji
            }

            return result.ToArray();
        }
    }

    /// <summary>
    /// Start and End are both inclusive indexes, so the range 0..8 has Length 9.
    /// </summary>
    public class TextPosition
    {
        public int Start { get; set; }

        public int End { get; set; }

        public int Length
        {
            get
            {
                return End - Start + 1;
            }
        }
    }
}
