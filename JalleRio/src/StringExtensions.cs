using System;

namespace JalleRio
{
    //==============================================================================
    // Add this file to support the lesser versions of the Compact .NET Framework.
    // Contains supportive code for .Net String v 3.5.
    //==============================================================================
    public static class StringExtensions
    {
        /// <summary>
        /// Lets callers use the instance form, as in name.IsNullOrWhiteSpace(); being an extension
        /// method, it also works when name is null.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this String str)
        {
            if (str == null)
            {
                return true;
            }
            for (int i = 0; i < str.Length; i++)
            {
                if (!Char.IsWhiteSpace(str[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Instance form of String.IsNullOrEmpty, as in process.IsNullOrEmpty(); also works when
        /// the string is null.
        /// </summary>
        public static bool IsNullOrEmpty(this String str)
        {
            return String.IsNullOrEmpty(str);
        }
    } // StringExtensions
}
