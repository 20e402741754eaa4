/*
 * Parses connection strings into key/value elements, separates the keys a provider's builder
 * recognizes from everything else (the options), and rebuilds the string from them. The static
 * helper picks a builder by substring of the provider name. It then either sets ConnectionString
 * and reads KnownElements and Options back, or merges known elements and options into an empty
 * builder and reads ConnectionString. Each builder keeps one element dictionary; subclasses supply
 * the known keys and password key, and their typed properties read and write that same dictionary.
 * Every helper call creates a fresh builder, so no state carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.ConnectionString
{
    /// <summary>
    /// Splits a connection string into the keys a provider is known to use plus a free-text options
    /// part, and joins them back together.
    /// </summary>
    public static class ConnectionStringHelper
    {
        /// <summary>
        /// For example, provider "System.Data.SqlClient" and "Server=a;Database=b;Timeout=30" give
        /// KnownElements {Server=a, Database=b} and option "Timeout=30", because Timeout is not
        /// among the SQL Server builder's known keys.
        /// </summary>
        public static Dictionary<string,string> GetKnownElementsFromConnStr(string provider, string connstr, out string option)
        {
            DRANERELConnectionBuilder builder = GetConnectionBuilder(provider);
            // Setting ConnectionString replaces every element, so it must come before Options and
            // KnownElements are read.
            builder.ConnectionString = connstr;
            option = builder.Options;
            return builder.KnownElements;
        }

        /// <summary>
        /// Nothing is parsed here; only the builder's fixed key list and password key are returned.
        /// </summary>
        public static IEnumerable<string> GetKnownProviderKeys(string provider, out string passwordKey)
        {
            DRANERELConnectionBuilder builder = GetConnectionBuilder(provider);
            passwordKey = builder.PasswordKey;
            return builder.KnownKeys;
        }

        /// <summary>
        /// The new builder starts empty, so the known elements go in first and the options are
        /// merged on top. An options key that exactly matches a known key overwrites it. For
        /// example, Server=a with options "Server=b;Timeout=5" gives a string holding Server=b and
        /// Timeout=5. A null options string throws when it is split.
        /// </summary>
        public static string GetConnectionStringForProviderName(string provider, IEnumerable<KeyValuePair<string,string>> knownElements, string options)
        {
            DRANERELConnectionBuilder builder = GetConnectionBuilder(provider);
            // Entries with empty values are stored but left out when the string is rebuilt, so
            // passing Database="" drops Database from the result.
            builder.UpdateConnStrElements(knownElements);
            builder.Options = options;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Matches by substring, in this order, on the lowercased provider name. For example, a
        /// name containing both "mysql" and "odbc" gets the MySQL builder. A null provider throws.
        /// </summary>
        private static DRANERELConnectionBuilder GetConnectionBuilder(string provider)
        {
            // Lowercasing makes the match case-insensitive, so "System.Data.SqlClient" matches
            // "sqlclient".
            provider = provider.ToLower();
            if (provider.Contains("mysql")) //Open source
                return new MySqlConnectionBuilder();
            if (provider.Contains("sqlclient")) //Microsoft
                return new SqlServerConnectionBuilder();
            if (provider.Contains("oracleclient")) //Microsoft
                return new OracleConnectionBuilder();
            if (provider.Contains("pervasive")) //Pervasive
                return new PervasiveConnectionBuilder();
            if (provider.Contains("odbc")) //Microsoft
                return new ODBCConnectionBuilder();
            // Any name matching none of the substrings, including an empty one, gets the generic
            // builder, which treats every element as an option.
            return new GenericConnectionBuilder();
        }
    }

    /// <summary>
    /// Holds the parsed elements of a connection string. Keys are compared case-sensitively inside
    /// the dictionary but case-insensitively when checked against KnownKeys.
    /// </summary>
    public abstract class DRANERELConnectionBuilder
    {
        /// <summary>
        /// Each subclass builds a new array on every read. Callers compare against it with
        /// OrdinalIgnoreCase.
        /// </summary>
        public abstract IEnumerable<string> KnownKeys { get; }
        public abstract string PasswordKey { get; }

        /// <summary>
        /// The single store behind ConnectionString, KnownElements, Options and the typed
        /// properties. Only the ConnectionString setter replaces it; every other write goes through
        /// UpdateConnStrElement.
        /// </summary>
        private Dictionary<string, string> elements = new Dictionary<string, string>();

        public string ConnectionString
        {
            get
            {
                // Known and unknown elements are both included.
                return this.CombineElementsToConnStr(this.elements);
            }
            set
            {
                // Setting a null or empty string clears every element. Anything else replaces them
                // all.
                if (string.IsNullOrEmpty(value))
                    this.elements = new Dictionary<string, string>();
                else
                    this.elements = this.SplitConnStrToElements(value);
            }
        }

        public Dictionary<string,string> KnownElements
        {
            get
            {
                // The match is case-insensitive, but the entry keeps its parsed key. For example,
                // "server=a" counts as known for Server and appears here as "server", while a
                // typed Server getter, which looks up "Server" exactly, returns "".
                return this.elements.Where(x => this.KnownKeys.Contains(x.Key, StringComparer.OrdinalIgnoreCase)).ToDictionary(x => x.Key, y => y.Value);
            }
            set
            {
                // Merges rather than replaces, so elements not named in the value stay. A null
                // value throws in the foreach.
                this.UpdateConnStrElements(value);
            }
        }
        public string Options
        {
            get
            {
                // Returns only the elements whose keys are not known, formatted as their own
                // connection string.
                return this.CombineElementsToConnStr(elements.Where(x => !this.KnownKeys.Contains(x.Key, StringComparer.OrdinalIgnoreCase)));
            }
            set
            {
                // Merges into the existing elements instead of replacing them, so keys not in the
                // new options string are kept.
                this.UpdateConnStrElements(this.SplitConnStrToElements(value));
            }
        }
        public string Provider
        {
            get
            {
                // Exact-case lookup. The result is "" when no HSIProvider element exists.
                return this.GetElementValue("HSIProvider");
            }
        }

        /// <summary>
        /// Pairs are applied in order, so a later pair with the same exact key wins. Nothing is
        /// ever removed.
        /// </summary>
        public void UpdateConnStrElements(IEnumerable<KeyValuePair<string,string>> elements)
        {
            foreach (KeyValuePair<string,string> element in elements)
            {
                this.UpdateConnStrElement(element.Key, element.Value);
            }
        }
        public void UpdateConnStrElement(string key, string value)
        {
            // The indexer adds or overwrites. Keys that differ only by case, such as "server" and
            // "Server", become separate entries and both appear in the rebuilt string.
            this.elements[key] = value;
        }

        protected string GetElementValue(string key)
        {
            string value;
            // An absent key and a stored empty value both read as "".
            if (this.elements.TryGetValue(key, out value))
                return value;
            else
                return "";
        }

        /// <summary>
        /// Pairs with no value, and pairs whose value contains '=', are dropped because such a
        /// split does not give exactly two parts. Keys are trimmed only after that filter. A key
        /// repeated in the string makes ToDictionary throw ArgumentException.
        /// </summary>
        private Dictionary<string, string> SplitConnStrToElements(string connstr)
        {
            // For example, "Server=a; Database=b;Extra;Pwd=x=y;" keeps Server=a and Database=b.
            // "Extra" and the empty segment after the trailing ';' split into one part, and
            // "Pwd=x=y" splits into three. Trimming after the filter means a value of " " passes,
            // is stored as "", and is later left out when the string is rebuilt. "Server=a;
            // Server=b" also throws, because both keys trim to "Server".
            return connstr.Split(';').Select
                (
                    x => x.Split('=')
                ).Where
                (
                    x => x.Length == 2 && !string.IsNullOrEmpty(x[1])
                ).ToDictionary
                (
                    x => x[0].Trim(),
                    y => y[1].Trim()
                );
        }
        /// <summary>
        /// Elements with empty values are left out. For example, Server=a, Database= and Uid=b give
        /// "Server=a;Uid=b".
        /// </summary>
        private string CombineElementsToConnStr(IEnumerable<KeyValuePair<string,string>> elements)
        {
            // With the "" seed, no elements give "". Checking for "" keeps a ';' from leading the
            // first pair.
            return elements.Where
                (
                    x => !string.IsNullOrEmpty(x.Value)
                ).Select
                (
                    x => string.Format(@"{0}={1}", x.Key, x.Value)
                ).Aggregate
                (
                    @"", (x, y) => (x == @"" ? y : string.Format(@"{0};{1}", x, y))
                );
        }
    }

    public class MySqlConnectionBuilder : DRANERELConnectionBuilder
    {
        /// <summary>
        /// The same four keys as the SQL Server builder. The typed properties Uid and Pwd map onto
        /// "User Id" and "Password".
        /// </summary>
        public override IEnumerable<String> KnownKeys { get { return new string[] { "Server", "Database", "User Id", "Password" }; } }

        public string Server
        {
            get
            {
                return this.GetElementValue("Server");
            }
            set
            {
                this.UpdateConnStrElement("Server", value);
            }
        }
        public string Database
        {
            get
            {
                return this.GetElementValue("Database");
            }
            set
            {
                this.UpdateConnStrElement("Database", value);
            }
        }
        public string Uid
        {
            get
            {
                // Exact-case lookup. A parsed "User ID" still counts as a known key, but this
                // getter returns "" for it.
                return this.GetElementValue("User Id");
            }
            set
            {
                this.UpdateConnStrElement("User Id", value);
            }
        }
        public string Pwd
        {
            get
            {
                return this.GetElementValue("Password");
            }
            set
            {
                this.UpdateConnStrElement("Password", value);
            }
        }

        /// <summary>
        /// Names the known key that holds the password.
        /// </summary>
        public override string PasswordKey
        {
            get
            {
                return @"Password";
            }
        }
    }

    public class SqlServerConnectionBuilder : DRANERELConnectionBuilder
    {
        /// <summary>
        /// Identical to the MySQL key list, so both providers split a given string the same way.
        /// </summary>
        public override IEnumerable<String> KnownKeys { get { return new string[] { "Server", "Database", "User Id", "Password" }; } }

        public string Server
        {
            get
            {
                return this.GetElementValue("Server");
            }
            set
            {
                this.UpdateConnStrElement("Server", value);
            }
        }
        public string Database
        {
            get
            {
                return this.GetElementValue("Database");
            }
            set
            {
                this.UpdateConnStrElement("Database", value);
            }
        }
        public string Userid
        {
            get
            {
                return this.GetElementValue("User Id");
            }
            set
            {
                this.UpdateConnStrElement("User Id", value);
            }
        }
        public string Password
        {
            get
            {
                return this.GetElementValue("Password");
            }
            set
            {
                this.UpdateConnStrElement("Password", value);
            }
        }

        public override string PasswordKey
        {
            get
            {
                return @"Password";
            }
        }
    }

    public class OracleConnectionBuilder : DRANERELConnectionBuilder
    {
        /// <summary>
        /// Oracle uses a single "Data Source" key in place of separate server and database keys.
        /// </summary>
        public override IEnumerable<String> KnownKeys { get { return new string[] { "Data Source", "User Id", "Password" }; } }

        public string DataSource
        {
            get
            {
                return this.GetElementValue("Data Source");
            }
            set
            {
                this.UpdateConnStrElement("Data Source", value);
            }
        }
        public string Userid
        {
            get
            {
                return this.GetElementValue("User Id");
            }
            set
            {
                this.UpdateConnStrElement("User Id", value);
            }
        }
        public string Password
        {
            get
            {
                return this.GetElementValue("Password");
            }
            set
            {
                this.UpdateConnStrElement("Password", value);
            }
        }

        public override string PasswordKey
        {
            get
            {
                return @"Password";
            }
        }
    }

    public class PervasiveConnectionBuilder : DRANERELConnectionBuilder
    {
        /// <summary>
        /// Here the user key is "User ID" with a capital D. The typed getters look up these exact
        /// spellings.
        /// </summary>
        public override IEnumerable<String> KnownKeys { get { return new string[] { "Server Name", "Database Name", "User ID", "Password"}; } }

        public string ServerName
        {
            get
            {
                return this.GetElementValue("Server Name");
            }
            set
            {
                this.UpdateConnStrElement("Server Name", value);
            }
        }
        public string DatabaseName
        {
            get
            {
                return this.GetElementValue("Database Name");
            }
            set
            {
                this.UpdateConnStrElement("Database Name", value);
            }
        }
        public string Userid
        {
            get
            {
                return this.GetElementValue("User ID");
            }
            set
            {
                this.UpdateConnStrElement("User ID", value);
            }
        }
        public string Password
        {
            get
            {
                return this.GetElementValue("Password");
            }
            set
            {
                this.UpdateConnStrElement("Password", value);
            }
        }

        public override string PasswordKey
        {
            get
            {
                return @"Password";
            }
        }
    }

    public class ODBCConnectionBuilder : DRANERELConnectionBuilder
    {
        /// <summary>
        /// Only Driver and DSN count as known, so credentials such as UID and PWD end up in
        /// Options.
        /// </summary>
        public override IEnumerable<String> KnownKeys { get { return new string[] { "Driver", "DSN" }; } }

        public string Driver
        {
            get
            {
                return this.GetElementValue("Driver");
            }
            set
            {
                this.UpdateConnStrElement("Driver", value);
            }
        }
        public string DSN
        {
            get
            {
                return this.GetElementValue("DSN");
            }
            set
            {
                this.UpdateConnStrElement("DSN", value);
            }
        }

        /// <summary>
        /// ODBC and generic builders name no password key, so callers receive null here.
        /// </summary>
        public override string PasswordKey
        {
            get
            {
                return null;
            }
        }
    }

    public class GenericConnectionBuilder : DRANERELConnectionBuilder
    {
        /// <summary>
        /// With no known keys, every element goes into Options.
        /// </summary>
        public override IEnumerable<String> KnownKeys { get { return new string[] { }; } }

        /// <summary>
        /// Returns null, as the ODBC builder does.
        /// </summary>
        public override string PasswordKey
        {
            get
            {
                return null;
            }
        }
    }
}
