/*
 * Provides string helpers for the syntax parser: whitespace collapsing, case-insensitive
 * replacement, bracket matching, and a case-insensitive lookup in a fixed list of VB keywords.
 * Each method works on a copy and returns the result; none keeps state between calls.
 */
using System;

namespace Syntax
{
    internal static class ParserUtil
    {
        /// <summary>
        /// Turns tabs into spaces and collapses runs of spaces to one, then trims. Replace works on
        /// pairs that do not overlap, so "a   b" becomes "a  b" on one pass and "a b" on the next.
        /// The loop stops once the length no longer changes.
        /// </summary>
        public static string StripWhiteSpace(string str)
        {
            string text = str.Replace('\t', ' ');
            int length = text.Length;
            while (true)
            {
                text = text.Replace("  ", " ");
                if (text.Length == length)
                {
                    break;
                }

                length = text.Length;
            }
            text = text.Trim();
            return text;
        }

        /// <summary>
        /// Removes only spaces and tabs; line breaks and other whitespace stay.
        /// </summary>
        public static string StripAllWhiteSpace(string str)
        {
            return str.Replace('\t', ' ').Replace(" ", "");
        }

        /// <summary>
        /// Searching resumes just past the inserted text, so a replacement that contains find is
        /// not matched again. For example, ("aXbx", "x", "yy") gives "ayybyy". A null or empty find
        /// returns the input unchanged.
        /// </summary>
        public static string ReplaceIgnoreCase(string str, string find, string replace)
        {
            if (string.IsNullOrEmpty(find))
            {
                return str;
            }
            int startIndex = 0;
            int index;
            while ((index = str.IndexOf(find, startIndex, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                startIndex = index + (replace == null ? 0 : replace.Length);
                str = str.Substring(0, index) + replace + str.Substring(index + find.Length);
            }
            return str;
        }

        public static string ReplaceIgnoreCase(string str, string find)
        {
            return ReplaceIgnoreCase(str, find, "");
        }

        public static int FindMatchingBracket(string str)
        {
            return FindMatchingBracket(str, 0);
        }

        /// <summary>
        /// Returns the index of the ')' that brings the depth count from index back to zero, or -1.
        /// For "f(a(b))" from 0, this is 6. A ')' met before any '(' drives the depth below zero,
        /// so the pairs that follow no longer reach zero.
        /// </summary>
        public static int FindMatchingBracket(string str, int index)
        {
            int depth = 0;
            char[] chars = str.ToCharArray();
            for (int i = index; i <= (chars.Length - 1); i++)
            {
                if (chars[i] == '(')
                {
                    depth++;
                }
                else if (chars[i] == ')')
                {
                    depth--;
                    if (depth == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public static bool IsDotNETKeyword(string str)
        {
            // Matching is case-insensitive; a null str matches nothing and returns false.
            string[] keywords = new string[] { "EXIT", "IF", "THEN", "DO", "LOOP", "WHILE", "TO", "IN", "FOR", "NEXT", "ELSE", "ELSEIF", "END", "SELECT", "CASE", "SUB", "CLASS", "FUNCTION", "NOTHING", "IS", "ISNOT", "AS", "OF" };
            foreach (string keyword in keywords)
            {
                if (keyword.Equals(str, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
