/*
 * Turns a command line into a case-insensitive lookup of named arguments. A single string is first
 * split into words by SplitArguments. Each word is then split at its first '=' into a key and a
 * value and stored in argDict, and keys matching a CmdLineArg name are rewritten to the enum's own
 * spelling. A password argument whose decrypted value starts with -@ or -~ is not stored; instead
 * it sets the skipUser and skipExe names that SkipPassword and SkipExePassword test. After
 * construction the dictionary can still be edited through AddCommandArg and RemoveCommandArg.
 */
using JalleRio.Settings;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;


namespace JalleRio
{
    public class CommandArgParser : ICommandArgParser
    {
        protected static Logger log = LogManager.GetLogger("startup");

        /// <summary>
        /// Kept exactly as passed in, so GetArgString shows the original words and ignores later
        /// Add or Remove calls.
        /// </summary>
        string[] args;

        /// <summary>
        /// The dictionary itself is case-sensitive. The string lookups below scan it ignoring case,
        /// while the CmdLineArg overloads of CommandArgExists and RemoveCommandArg depend on keys
        /// having been normalized to the enum spelling.
        /// </summary>
        readonly Dictionary<string, string> argDict = new Dictionary<string, string>();

        public CommandArgParser(string argStr) : this(SplitArguments(argStr)) { }

        /// <summary>
        /// Splits on spaces outside double quotes and drops the quote characters, so a "b c" d
        /// gives a, b c and d. A quote right after a backslash is kept literally, together with the
        /// backslash. Every space outside quotes ends a word, so two spaces in a row produce an
        /// empty word.
        /// </summary>
        protected static string[] SplitArguments(string argStr)
        {
            bool inQuotes = false;
            string str = string.Empty;
            List<string> arrList = new List<string>();
            foreach (char ch in argStr)
            {
                if (ch == '"' && (str.Length <= 0 || !str.EndsWith("\\")))
                    inQuotes = !inQuotes;
                else if (ch == ' ' && !inQuotes)
                {
                    arrList.Add(str);
                    str = string.Empty;
                }
                else
                    str += ch.ToString();
            }
            // Adds the last word if one is pending; a trailing space therefore adds no empty word
            // at the end.
            if (str.Length > 0)
                arrList.Add(str);
            string[] array = new string[arrList.Count];
            for (int index = 0; index < arrList.Count; ++index)
                array[index] = arrList[index];
            return array;
        }

        readonly LocalGSSettings userLocalSettings = new LocalGSSettings();
        public LocalGSSettings UserLocalSettings { get { return this.userLocalSettings; } }

        /// <summary>
        /// For each word, the text before the first '=' is the key and the rest is the value, so
        /// Redirect=C:\x gives key Redirect and value C:\x. A word without '=' gets an empty value.
        /// When a key repeats, its first occurrence wins, and a key left empty is never stored.
        /// </summary>
        public CommandArgParser(string[] args)
        {
            this.args = args;

            foreach (string word in args)
            {
                string key;
                string value;
                int pos = word.IndexOf("=");
                if (pos == -1)
                {
                    key = word;
                    value = string.Empty;
                }
                else
                {
                    key = word.Substring(0, pos);
                    value = word.Substring(pos + 1);
                }
                // pwd is an alias renamed to the Password spelling. Its value is stored as given,
                // without the decryption and skip-name handling below.
                if (key.ToLower() == "pwd")
                {
                    key = CmdLineArg.Password.ToString();
                }
                else
                {
                    // Any exception in this block, for example from Decrypt, is swallowed. The
                    // word is still stored with whatever key and value had been reached.
                    try
                    {
                        // The match against the enum names ignores case, and the key is then
                        // rewritten to the enum's spelling. For example, redirect becomes the
                        // CmdLineArg.Redirect name, so the exact lookup in
                        // CommandArgExists(CmdLineArg) finds it.
                        if (Enum.GetNames(typeof(CmdLineArg)).Any(x => x.ToLower() == key.ToLower()))
                        {
                            var keyEnum = (CmdLineArg)Enum.Parse(typeof(CmdLineArg), key, true);
                            key = keyEnum.ToString();

                            if (keyEnum == CmdLineArg.Password)
                            {
                                value = DRANERELStrings.Decrypt(value);
                                // Example: a decrypted value of -@bob sets both skip names to bob,
                                // while -~bob sets only skipUser. In both cases the blanked key
                                // keeps the password out of argDict, and only the first such
                                // argument sets each name.
                                if ((value.StartsWith("-@") || value.StartsWith("-~")) && value.Length > 2)
                                {
                                    if (skipUser.Length == 0)
                                    {
                                        skipUser = value.Substring(2);
                                    }
                                    if (skipExe.Length == 0 && value.StartsWith("-@"))
                                    {
                                        skipExe = skipUser;
                                    }
                                    key = string.Empty;
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
                if (key.Length > 0 && !this.argDict.ContainsKey(key))
                {
                    this.argDict.Add(key, value);
                }
            }
        }

        public void RemoveCommandArg(CmdLineArg arg)
        {
            RemoveCommandArg(arg.ToString());
        }

        public void RemoveCommandArg(string arg)
        {
            if (this.argDict.ContainsKey(arg))
            {
                this.argDict.Remove(arg);
            }
        }

        public void AddCommandArg(CmdLineArg arg, string value)
        {
            AddCommandArg(arg.ToString(), value);
        }

        /// <summary>
        /// Overwrites an existing key of the same case. A key that differs only in case is added as
        /// a separate entry.
        /// </summary>
        public void AddCommandArg(string arg, string value)
        {
            if (this.argDict.ContainsKey(arg))
            {
                this.argDict[arg] = value;
            }
            else
            {
                this.argDict.Add(arg, value);
            }
        }

        public string CommandArg(CmdLineArg arg)
        {
            string key = arg.ToString();
            return CommandArg(key);
        }

        /// <summary>
        /// Returns the value of the first key that is equal ignoring case, or an empty string, so a
        /// missing argument and an empty value look the same.
        /// </summary>
        public string CommandArg(string key)
        {
            if (argDict.Count > 0)
            {
                foreach (string test in argDict.Keys)
                {
                    if (test.ToLower() == key.ToLower())
                    {
                        return argDict[test];
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// This is an exact-case lookup, unlike the string overload below.
        /// </summary>
        public bool CommandArgExists(CmdLineArg arg)
        {
            return this.argDict.ContainsKey(arg.ToString());
        }

        public bool CommandArgExists(string key)
        {
            foreach (string test in argDict.Keys)
            {
                if (test.ToLower() == key.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the matching key itself, not its value, taken from whichever matching key the
        /// dictionary enumerates first.
        /// </summary>
        public string CommandArgStartsWith(string key)
        {
            foreach (string test in argDict.Keys)
            {
                if (test.ToLower().StartsWith(key.ToLower()))
                {
                    return test;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Rejoins the original words with single spaces; quotes removed by SplitArguments are not
        /// put back.
        /// </summary>
        public string GetArgString()
        {
            if (args.Length == 0)
                return "";
            else
                return args.Aggregate((i, j) => i + " " + j);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these are already empty strings
        /// when the password handling reads them.
        /// </summary>
        string skipUser = string.Empty;
        string skipExe = string.Empty;

        /// <summary>
        /// The comparison ignores case and surrounding whitespace on both sides.
        /// </summary>
        public bool SkipPassword(string user)
        {
            return user.ToLower().Trim() == skipUser.ToLower().Trim();
        }
        public bool SkipExePassword(string user)
        {
            return user.ToLower().Trim() == skipExe.ToLower().Trim();
        }
    }
}
