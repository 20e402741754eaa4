/*
 * Splits and rebuilds connection strings that carry an extra HSIProvider=value entry. One pair of
 * methods reads the value, ParseConnectString removes the entry and keeps the rest, and
 * ConnectProviderString appends it again, which EncodedConnectString then passes to
 * DRANERELStrings.Encrypt.
 */
using System;
namespace JalleRio.Settings
{
    public static class ConnectionStringParser
    {
        public static string ParseDRANERELProvider(string connStr)
        {
            //"HSIProvider=0;" The semicolon isn't required at the end, but we wanted to keep consistent.
            int idx = connStr.ToUpper().IndexOf("HSIPROVIDER");
            if (idx < 0)
            {
                return string.Empty;
            }
            int end = connStr.IndexOf(";", idx);
            if (end < 0)
            {
                end = connStr.Length;
            }
            // The offset 12 skips the eleven letters of the key and its "=", so "Data
            // Source=x;HSIProvider=2;" yields "2". The key search ignores case, but the ";" search
            // starts at the key.
            string str = connStr.Substring(idx + 12, end - idx - 12);
            return str;
        }
        /// <summary>Same as ParseDRANERELProvider: the provider named by the HSIProvider entry.</summary>
        public static string ParseHSIProvider(string connStr)
        {
            return ParseDRANERELProvider(connStr);
        }
        public static string ParseConnectString(string connStr)
        {
            int idx = connStr.ToUpper().IndexOf("HSIPROVIDER");
            if (idx < 0)
            {
                return connStr;
            }
            // Keeps the text before the key and adds whatever follows its ";". With no ";" the
            // tail is dropped, so "a=1;HSIProvider=2" becomes "a=1;".
            string str = connStr.Substring(0, idx);
            int end = connStr.IndexOf(";", idx);
            if (end > -1 && end != connStr.Length - 1)
            {
                str += connStr.Substring(end + 1, connStr.Length - end - 1);
            }
            return str;
        }
        public static string EncodedConnectString(string cs, string dp)
        {
            return DRANERELStrings.Encrypt(ConnectProviderString(cs, dp));
        }

        /// <summary>
        /// Appends the entry with no separator, so cs is expected to end in ";" already.
        /// </summary>
        public static string ConnectProviderString(string cs, string dp) { return cs + "HSIProvider=" + dp + ";"; }
    }
}
