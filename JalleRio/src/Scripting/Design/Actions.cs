using JalleRio.Scripting.Display;
using Newtonsoft.Json;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Holds the SQL Query action to be sent database
    /// </summary>
    public class SQLQuery : ScriptAction
    {
        /// <summary>
        /// Chooses which connection fields apply: Default uses neither, Saved uses SavedConnName,
        /// Temp uses ProviderString and ConnectionString.
        /// </summary>
        public enum SQLConnectionType
        {
            Default,
            Main = Default,
            Saved,
            Temp,
            /// <summary>
            /// Used by the other parts (SelroVo charts, JalleRio.UI dialogs, programs); own values.
            /// </summary>
            URL
        }

        public SQLQuery() : base(ActionTypes.SqlQuery) 
        {
            // New actions start on the default connection, so SavedConnName and the temporary
            // connection strings stay null until set.
            ConnectionMode = SQLConnectionType.Default;
        }

        /// <summary>
        /// Gets and sets the type of database connection (default, Saved, or Temp)
        /// </summary>
        public SQLConnectionType ConnectionMode { get; set; }

        /// <summary>
        /// Gets and sets the name of the saved connection
        /// </summary>
        public string SavedConnName { get; set; }

        /// <summary>
        /// Gets and sets the provider string for a temporary connection
        /// </summary>
        public string ProviderString { get; set; }

        /// <summary>
        /// Gets and sets the connection string for a temporary connection
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Gets and sets the SQL query of this action
        /// </summary>
        public string Query {get; set;}

        /// <summary>
        /// Gets and sets the name of the variable to assign the results to 
        /// </summary>
        public string VariableName { get; set; }

        /// <summary>
        /// Gets the generic description
        /// </summary>
        [JsonIgnore]
        public override string ShortDescription
        {
            // Marked JsonIgnore: descriptions come from resource strings and are not stored with
            // the design.
            get { return ScriptStr.SQLQueryShortDesc; }
        }

        /// <summary>
        /// Gets the long description
        /// </summary>
        [JsonIgnore]
        public override string LongDescription
        {
            get { return ScriptStr.SQLQueryLongDesc; }
        }
    }

    /// <summary>
    /// Holds custom python code
    /// </summary>
    public class CustomCode : ScriptAction
    {
        public string Code { get; set; }

        public CustomCode() : base(ActionTypes.CustomCode) 
        {
            // Starts as an empty string rather than null so code generation and editors can read
            // Code without a null check.
            Code = "";
        }

        /// <summary>
        /// Gets the generic description
        /// </summary>
        [JsonIgnore]
        public override string ShortDescription
        {
            // Resource text, not serialized, so it follows the current resource strings.
            get { return ScriptStr.CustomCodeShortDesc; }
        }

        /// <summary>
        /// Gets the long description
        /// </summary>
        [JsonIgnore]
        public override string LongDescription
        {
            get { return ScriptStr.CustomCodeLongDesc; }
        }
    }
}
