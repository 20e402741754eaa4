/*
 * Shows an OPC server's address space as a lazily filled tree and lets the caller pick a tag, over
 * either OPC Data Access or OPC UA. ConnectDA or ConnectUA stores the connection settings and the
 * mode flag, then ResetTree fetches the top level. Each expandable node gets a single "filling..."
 * child, and opcTree_BeforeExpand swaps that placeholder for real children on first expand.
 * GetNodesDA and GetNodesUA browse the server and build TreeNodes whose Tag holds the library's
 * node element. GetSelectedDANode and GetSelectedUANode later turn that element back into a
 * descriptor. The isUnifiedArchitecture flag picks the branch at every step, so node tags must
 * match the current mode.
 */
using OpcLabs.EasyOpc.DataAccess;
using OpcLabs.EasyOpc.DataAccess.AddressSpace;
using OpcLabs.EasyOpc.UA;
using OpcLabs.EasyOpc.UA.AddressSpace;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design.Support
{
    /// <summary>
    /// UserControl that displays a list of tags from the OPC server utilizing the OPC server
    /// address browsing capability, and allows selection of a particular tag.
    /// </summary>
    public partial class OPCTagBrowser : UserControl
    {
        /// <summary>
        /// Event fired when a user double clicks on an item in the tree.
        /// The event args are the TreeNodeMouseClickEventArgs.
        /// </summary>
        public event EventHandler ItemDoubleClick;

        /// <summary>
        /// Both clients are created up front and live as long as the control. Only the one matching
        /// the current mode is used.
        /// </summary>
        private readonly EasyDAClient clientDA = new EasyDAClient();
        private readonly EasyUAClient clientUA = new EasyUAClient();

        private string host; // the OPC host (localhost, empty, or a remote host). empty means localhost as well
        private string progid; // the OPC progid
        private int? namespaceindex; // UA namespace index
        private string namespaceuri; // UA namespace URI
        /// <summary>
        /// Written by ConnectDA and ConnectUA. Read by reset, expand and selection to choose the
        /// protocol.
        /// </summary>
        private bool isUnifiedArchitecture = false;

        /// <summary>
        /// Construct and initialize the user control.
        /// </summary>
        public OPCTagBrowser()
        {
            InitializeComponent();  
            opcTree.BeforeExpand += opcTree_BeforeExpand;
            opcTree.NodeMouseDoubleClick += opcTree_NodeMouseDoubleClick;
            // Only the DA client gets these limits, each set to 5000. The UA client keeps its own
            // defaults.
            SetTimeouts();
        }

        private void SetTimeouts()
        {
            clientDA.InstanceParameters.Timeouts.BrowseAccessPaths = 5000;
            clientDA.InstanceParameters.Timeouts.BrowseNodes = 5000;
            clientDA.InstanceParameters.Timeouts.BrowseProperties = 5000;
            clientDA.InstanceParameters.Timeouts.BrowseServers = 5000;
            clientDA.InstanceParameters.Timeouts.GetProperty = 5000;
            clientDA.InstanceParameters.Timeouts.ReadItem = 5000;
            clientDA.InstanceParameters.Timeouts.WriteItem = 5000;
        }

        /// <summary>
        /// Forwards the tree as sender, not this control, along with the original click args.
        /// </summary>
        void opcTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (ItemDoubleClick != null)
            {
                ItemDoubleClick(sender, e);
            }
        }

        /// <summary>
        ///     Gets the descriptor of the selected node in OPC Data Access. Returns null if no suitable
        ///     node is selected in the tree.
        /// </summary>
        public DANodeDescriptor GetSelectedDANode()
        {
            // In UA mode the node tags hold UANodeElement, so no DA descriptor can be built.
            if (isUnifiedArchitecture)
            {
                return null;
            }
            var selectedNode = opcTree.SelectedNode;
            if (selectedNode == null)
            {
                return null;
            }
            // The root "host" node has no Tag, so selecting it gives null here and falls through
            // to return null.
            var node = (DANodeElement)selectedNode.Tag;
            // Only items give a descriptor, so selecting a branch returns null.
            if ((node != null) && node.IsItem)
            {
                return new DANodeDescriptor(node);
            }
            return null;
        }

        /// <summary>
        ///     Gets the descriptor of the selected node in OPC Unified Architecture. Returns null if no suitable
        ///     node is selected in the tree.
        /// </summary>
        public UANodeDescriptor GetSelectedUANode()
        {
            if (!isUnifiedArchitecture)
            {
                return null;
            }
            var selectedNode = opcTree.SelectedNode;
            if (selectedNode == null)
            {
                return null;
            }
            var node = (UANodeElement)selectedNode.Tag;
            // Only Variable nodes give a descriptor. Object nodes, which are the expandable ones,
            // return null.
            if ((node != null) && (node.NodeClass == UANodeClass.Variable))
            {
                return new UANodeDescriptor(node);
            }
            return null;
        }

        void opcTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            var treeNode = e.Node;
            // A node counts as unexpanded only while its sole child is the placeholder. After the
            // first fill this check fails, so collapsing and expanding again does not browse
            // again.
            if (!((treeNode.Nodes.Count == 1) && (treeNode.Nodes[0].Text == "filling...")))
            {
                return;
            }
            // The placeholder is removed before the real children are added, so it never sits
            // beside them.
            treeNode.Nodes.Clear();
            if (isUnifiedArchitecture)
            {
                var uaNode = (UANodeElement)treeNode.Tag;
                treeNode.Nodes.AddRange(GetNodesUA(uaNode).ToArray());
            }
            else
            {
                var daNode = (DANodeElement)treeNode.Tag;
                treeNode.Nodes.AddRange(GetNodesDA(daNode).ToArray());
            }
        }

        /// <summary>
        /// Connect to OPC Data Access.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="progid"></param>
        public void ConnectDA(string host, string progid)
        {
            // Namespace fields from an earlier UA connection stay set but are not read in DA mode.
            isUnifiedArchitecture = false;
            this.host = host;
            this.progid = progid;
            ResetTree();
        }

        /// <summary>
        /// Connect to OPC Unified Architecture.
        /// </summary>
        public void ConnectUA(string host, int? namespaceindex, string namespaceuri)
        {
            isUnifiedArchitecture = true;
            this.host = host;
            this.namespaceindex = namespaceindex;
            this.namespaceuri = namespaceuri;
            // A whitespace-only URI becomes null, so the check in ResetTree treats " " the same as
            // no URI.
            if (String.IsNullOrWhiteSpace(namespaceuri))
            {
                this.namespaceuri = null;
            }
            ResetTree();
        }

        private void ResetTree()
        {
            opcTree.Nodes.Clear();
            // The warning replaces the tree when the host is empty, when DA mode has no progid, or
            // when UA mode has no URI and index 0. For example, ConnectUA("srv", null, "") still
            // builds a tree, because a null index does not equal 0.
            if (string.IsNullOrEmpty(host) || ((!isUnifiedArchitecture) && (string.IsNullOrEmpty(progid))) || ((isUnifiedArchitecture) && (string.IsNullOrEmpty(namespaceuri)) && (namespaceindex == 0)))
            {
                warningLabel.Visible = true;
            }
            else
            {
                warningLabel.Visible = false;
                // The root is labelled with the literal text "host" and has no Tag. Its children
                // are fetched now rather than on expand.
                var rootNode = opcTree.Nodes.Add("host");
                try
                {
                    if (isUnifiedArchitecture)
                    {
                        // Fill with the top level OPC UA nodes
                        rootNode.Nodes.AddRange(GetNodesUA(null).ToArray());
                    }
                    else
                    {
                        // Fill with the top level OPC DA nodes
                        rootNode.Nodes.AddRange(GetNodesDA(null).ToArray());
                    }
                }
                catch (Exception e)
                {
                    // On any browse failure, shows the exception message plus one level of inner
                    // message. It then falls back to an empty tree with the warning showing.
                    var message = "Failed to read value. \r\nError: " + e.Message;
                    if (e.InnerException != null)
                    {
                        message += "\r\n" + e.InnerException.Message;
                    }
                    DRANERELMsg.Show(message);
                    warningLabel.Visible = true;
                    opcTree.Nodes.Clear();
                }
            }
        }

        private List<TreeNode> GetNodesDA(DANodeElement parent)
        {
            // Rebuilt on every call from the stored host and progid, so a later ConnectDA takes
            // effect on the next expand.
            var serverDescriptor = new OpcLabs.EasyOpc.ServerDescriptor(host, progid);
            // Branches get the placeholder child so the tree shows an expand marker. Leaves get
            // none.
            Func<DANodeElement, bool, TreeNode> convert = delegate(DANodeElement element, bool isBranch)
            {
                var treeNode = new TreeNode(element.Name);
                treeNode.Tag = element;
                if (isBranch)
                {
                    treeNode.Nodes.Add("filling...");
                }
                return treeNode;
            };
            DANodeElementCollection branches;
            DANodeElementCollection leaves;
            // A null parent browses the server's top level. Otherwise the parent element is
            // wrapped in a descriptor to browse its children.
            if (parent == null)
            {
                branches = clientDA.BrowseBranches(serverDescriptor);
                leaves = clientDA.BrowseLeaves(serverDescriptor);
            }
            else
            {
                DANodeDescriptor nodeDescriptor = new DANodeDescriptor(parent);
                branches = clientDA.BrowseBranches(serverDescriptor, nodeDescriptor);
                leaves = clientDA.BrowseLeaves(serverDescriptor, nodeDescriptor);
            }
            // Drops branches named _System and _Statistics; leaves are not filtered. Sorted
            // branches come first, then sorted leaves. For example, branches B, _System and A with
            // leaf x give A, B, x.
            var branchTreeNodes = branches.Where(x => (x.Name != "_System") && (x.Name != "_Statistics"))
                                          .OrderBy(x => x.Name)
                                          .Select(x => convert(x, true));
            var leafTreeNodes = leaves.OrderBy(x => x.Name)
                                      .Select(x => convert(x, false));
            return branchTreeNodes.Concat(leafTreeNodes).ToList();
        }

        private List<TreeNode> GetNodesUA(UANodeElement parent)
        {
            // Unlike DA, UA returns one mixed list, and the node class decides which entries can
            // expand.
            Func<UANodeElement, TreeNode> convert = delegate(UANodeElement element)
            {
                var treeNode = new TreeNode(element.DisplayName);
                treeNode.Tag = element;
                // Only Object nodes get a placeholder. Variables and other classes show as leaves.
                if (element.NodeClass == UANodeClass.Object)
                {
                    treeNode.Nodes.Add("filling...");
                }
                return treeNode;
            };
            UANodeElementCollection nodes;
            if (parent == null)
            {
                nodes = clientUA.BrowseDataNodes(host);
            }
            else
            {
                // Children are located by the parent's NodeId and BrowsePath.
                var nodeDescriptor = new UANodeDescriptor(parent.NodeId, parent.BrowsePath);
                nodes = clientUA.BrowseDataNodes(host, nodeDescriptor);
            }
            // Filters out three names, _System, _Statistics and _Hints, and sorts everything by
            // display name, with expandable and leaf nodes mixed in one order.
            return nodes.Where(x => ((x.DisplayName != "_System") && (x.DisplayName != "_Statistics") && (x.DisplayName != "_Hints")))
                        .OrderBy(x => x.DisplayName)
                        .Select(x => convert(x))
                        .ToList();
        }
    }
}
