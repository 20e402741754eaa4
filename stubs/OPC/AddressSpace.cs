// Stands in for OPC Labs QuickOPC (OpcLabs.EasyOpc, .DataAccess.AddressSpace, .UA.AddressSpace):
// the server and node descriptors and the browse results of the OPC address space. This build
// reaches no OPC server, so no browse ever yields an element; the types only carry what the
// callers read from them.
using System.Collections.ObjectModel;
using OpcLabs.EasyOpc.DataAccess.AddressSpace;

namespace OpcLabs.EasyOpc
{
    /// <summary>
    /// An OPC Classic server: the machine it runs on and its ProgID.
    /// </summary>
    public class ServerDescriptor
    {
        public ServerDescriptor(string machineName, string serverClass)
        {
            MachineName = machineName;
            ServerClass = serverClass;
        }

        public string MachineName { get; }
        public string ServerClass { get; }
    }
}

namespace OpcLabs.EasyOpc.DataAccess
{
    /// <summary>
    /// Names a node of an OPC Classic server's address space.
    /// </summary>
    public class DANodeDescriptor
    {
        private readonly DANodeElement nodeElement;

        public DANodeDescriptor(DANodeElement nodeElement)
        {
            this.nodeElement = nodeElement;
        }

        /// <summary>
        /// The OPC item id of the node, the name a read asks for.
        /// </summary>
        public string ItemId
        {
            get { return nodeElement.ItemId; }
        }
    }
}

namespace OpcLabs.EasyOpc.DataAccess.AddressSpace
{
    /// <summary>
    /// A branch or leaf found by browsing an OPC Classic server.
    /// </summary>
    public class DANodeElement
    {
        public string Name { get; set; }
        public string ItemId { get; set; }
        public bool IsItem { get; set; }
    }

    public class DANodeElementCollection : Collection<DANodeElement>
    {
    }
}

namespace OpcLabs.EasyOpc.UA
{
    /// <summary>
    /// The chain of browse names from a starting node to a node.
    /// </summary>
    public class UABrowsePath
    {
    }
}

namespace OpcLabs.EasyOpc.UA.AddressSpace
{
    public enum UANodeClass
    {
        Object = 1,
        Variable = 2
    }

    /// <summary>
    /// A node found by browsing an OPC UA server.
    /// </summary>
    public class UANodeElement
    {
        public string DisplayName { get; set; }
        public UANodeId NodeId { get; set; }
        public UABrowsePath BrowsePath { get; set; }
        public UANodeClass NodeClass { get; set; }
    }

    public class UANodeElementCollection : Collection<UANodeElement>
    {
    }
}
