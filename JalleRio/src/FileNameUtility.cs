using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace JalleRio
{

    public static class FileNameUtility
    {
        /// <summary>
        /// Width is the longest decimal code among these characters, so every code gets the same
        /// width; if 124 is the widest, '%' becomes "%037".
        /// </summary>
        private static Dictionary<string, string> GetIllegalReplacements()
        {
            // '%' goes first so it is encoded before any "%" from later codes is added, which
            // keeps those codes from being encoded again.
            var illegalCharacters = new List<char> { '%' };
            illegalCharacters.AddRange(Path.GetInvalidFileNameChars());

            var maxLength = illegalCharacters.Select(x => ((int)x).ToString().Length).Max();
            
            return illegalCharacters.ToDictionary(
                x => x.ToString(),//key
                x => "%" + ((int)x).ToString("D" + maxLength).ToString() // value
                );
        }

        public static string Encode(string filename)
        {
            foreach (var replacement in GetIllegalReplacements())
            {
                filename = filename.Replace(replacement.Key, replacement.Value);
            }
            return filename;
        }
        public static string Decode(string filename)
        {
            // Reads exactly as many digits as Encode writes, in one pass, so a literal digit after a
            // code, or a '%' just decoded, is never read as part of another code.
            int width = GetIllegalReplacements()["%"].Length - 1;
            return Regex.Replace(filename, @"%(\d{" + width + "})", m => ((char)Int32.Parse(m.Groups[1].Value)).ToString());
        }
        /// <summary>
        /// Removes illegal characters, with no way to restore them, unlike Encode.
        /// </summary>
        public static string Clean(string filename)
        {
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                filename = filename.Replace(c.ToString(), "");
            }
            return filename;
        }
    }
}
