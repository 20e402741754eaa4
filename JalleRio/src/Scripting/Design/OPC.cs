using System.Collections.Generic;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Describes an OPC action. Retrieval Scripting feature.
    /// </summary>
    public class OPC : ScriptAction
    {
        /// <summary>
        /// Host to read from
        /// </summary>
        public string Host;

        /// <summary>
        /// ProgID for Classic OPCs
        /// </summary>
        public string ProgID;

        /// <summary>
        /// Namespace for OPC UA servers
        /// </summary>
        public int NamespaceIndex;

        /// <summary>
        /// URI for accessing UA servers
        /// </summary>
        public string NamespaceUri;

        /// <summary>
        /// True for UA; Otherwise Classic.
        /// </summary>
        public bool IsUnifiedArchitecture;

        /// <summary>
        /// Tags to process from this host.
        /// </summary>
        public List<string> Tags = new List<string>();

        /// <summary>
        /// Whether the retrieved tags should be read as a list.
        /// </summary>
        public bool ReadAsList;

        /// <summary>
        /// Constructor
        /// </summary>
        public OPC()
            : base(ActionTypes.OPC)
        {
            // Only Host gets an explicit default. A new action is Classic with NamespaceIndex 0,
            // ProgID and NamespaceUri null, and ReadAsList false. Tags starts empty rather than
            // null.
            Host = "localhost";
        }


        /// <summary>
        /// The long description
        /// </summary>
        public override string LongDescription
        {
            get
            {
                return ScriptStr.OPCLongDesc;
            }
        }

        /// <summary>
        /// The short description
        /// </summary>
        public override string ShortDescription
        {
            get
            {
                return ScriptStr.OPCShortDesc;
            }
        }
    }
}
