/*
 * Quoting and literal helpers that the generators share for turning designer strings into script
 * string literals and variable names.
 */
using System;

namespace JalleRio.Scripting.Generation
{
    public static class GenHelpers
    {
        public static string EscapeCharacters(string input)
        {
            if (input == null)
            {
                input = "";
            }
            // Only CR, LF and tab are escaped, and null is treated as empty.
            return input
                .Replace("\r", "\\r")
                .Replace("\n", "\\n")
                .Replace("\t", "\\t");
        }

        public static string UnEscapeCharacters(string input)
        {
            if (input == null)
            {
                input = "";
            }
            return input
                .Replace("\\r", "\r")
                .Replace("\\n", "\n")
                .Replace("\\t", "\t");
        }

        public static string AddQuotes(string input, bool triplequotes = false)
        {
            if (String.IsNullOrEmpty(input))
            {
                // Null or empty input yields an empty string literal.
                return "\"\"";
            }

            if (triplequotes)
            {
                // Triple-quote mode keeps the text raw and turns {{{expr}}} into concatenated
                // str(expr). For example, a {{{x}}} b ends as """a """ + str(x) + """ b""" once
                // the outer quotes are added.
                input = input.Replace("{{{", "\"\"\" + str(").Replace("}}}", ") + \"\"\"");
                input = "\"\"" + input + "\"\"";
            }
            else
            {
                // Double quotes become single quotes and backslashes are doubled before the
                // control characters are escaped, so the new escape backslashes are not doubled.
                // For example, C:\a "b" becomes "C:\\a 'b'".
                input = EscapeCharacters(StripDblQuotes(input).Replace("\\", "\\\\"));
            }

            input = "\"" + input + "\"";


            return input;
        }

        public static string StripAllQuotes(string input)
        {
            // Double quotes are first turned into single quotes, and then all single quotes are
            // removed, so every quote is gone.
            return StripSingleQuotes(StripDblQuotes(input));
        }

        public static string StripDblQuotes(string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return "";
            }
            return input.Replace("\"", "'");
        }

        public static string StripSingleQuotes(string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return "";
            }
            return input.Replace("'", "");
        }

        public static string BoolStr(bool val)
        {
            return val ? "True" : "False";
        }
    }
}
