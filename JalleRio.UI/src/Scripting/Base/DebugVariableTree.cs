/*
 * Shows a snapshot of script variables as a tree in which lists, tuples and dictionaries are
 * filled in only when opened. UpdateTree rebuilds everything under a "Local Variables" root by
 * passing each name and value to createVariableNode, which picks a label by value type and filters
 * names through VariableOk. Container nodes get a placeholder child and an expander object in
 * their Tag. When the user opens such a node, tree_BeforeExpand runs that expander, which rebuilds
 * the children through createVariableNode, so nesting is built one level at a time.
 * Double-clicking a node copies its value text to the clipboard, with lists flattened to one line
 * per element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using JalleRio.Retrieval;
using IronPython.Runtime;
using IronPython.Runtime.Types;

namespace JalleRio.Scripting.Base
{
    public partial class DebugVariableTree : UserControl
    {
        /// <summary>
        /// Stored in a container node's Tag and run by tree_BeforeExpand to fill that node's
        /// children on demand.
        /// </summary>
        private abstract class TreeNodeAutoExpander
        {
            protected readonly TreeNode owner;

            public TreeNodeAutoExpander(TreeNode owner)
            {
                this.owner = owner;
            }

            public abstract void Expand();
        }

        private class ListNodeAutoExpander : TreeNodeAutoExpander
        {
            private IList listObj;

            public ListNodeAutoExpander(TreeNode owner, IList listObj)
                : base(owner)
            {
                this.listObj = listObj;
            }

            public override void Expand()
            {
                // Clearing first drops the placeholder and any earlier children, so each expansion
                // rebuilds from the current list contents.
                this.owner.Nodes.Clear();
                var n = 0;
                foreach (var o in listObj)
                {
                    // n counts every element visited, including ones createVariableNode returns
                    // null for, so at most 1001 elements are walked before the limit message is
                    // added.
                    if (n > 1000)
                    {
                        this.owner.Nodes.Add(new TreeNode("Reached display limit."));
                        break;
                    }
                    var child = DebugVariableTree.createVariableNode("[" + n + "]", o);
                    if (child != null)
                        this.owner.Nodes.Add(child);
                    n++;
                }
            }
        }

        /// <summary>
        /// Fills a dictionary node with one child per entry; with showbrackets each key is wrapped
        /// in brackets and string keys are also quoted.
        /// </summary>
        private class DictNodeAutoExpander : TreeNodeAutoExpander
        {
            private PythonDictionary dictObj;
            private Boolean showbrackets;

            public DictNodeAutoExpander(TreeNode owner, PythonDictionary dict, Boolean showbrackets)
                : base(owner)
            {
                this.dictObj = dict;
                this.showbrackets = showbrackets;
            }

            public override void Expand()
            {
                this.owner.Nodes.Clear();
                var n = 0;
                foreach (var o in dictObj)
                {
                    if (n > 1000)
                    {
                        this.owner.Nodes.Add(new TreeNode("Reached display limit."));
                        break;
                    }
                    String s;
                    if (o.Key is String)
                    {
                        // Hidden string keys are skipped before n is incremented, so they don't
                        // count toward the display limit.
                        if (!DebugVariableTree.VariableOk((String)o.Key))
                            continue;
                        s = showbrackets ? "\"" + o.Key + "\"" : o.Key.ToString();
                    }
                    else if (o.Key == null)
                        s = "None";
                    else
                        s = o.Key.ToString();
                    // Example with showbrackets: key "a" becomes ["a"], key 3 becomes [3] and a
                    // null key becomes [None].
                    if (showbrackets)
                        s = "[" + s + "]";
                    var child = DebugVariableTree.createVariableNode(s, o.Value);
                    if (child != null)
                        this.owner.Nodes.Add(child);
                    n++;
                }
            }
        }

        public DebugVariableTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the whole tree; the root is expanded, but container nodes below it stay
        /// collapsed until the user opens them.
        /// </summary>
        public void UpdateTree(Dictionary<string, object> variables)
        {
            this.ClearTree();
            var local = tree.Nodes.Add("Local Variables");
            // Variables are listed sorted by name; names for which createVariableNode returns null
            // are left out.
            foreach (var x in variables.OrderBy(x => x.Key))
            {
                var node = createVariableNode(x.Key, x.Value);
                if (node != null)
                    local.Nodes.Add(node);
            }
            local.Expand();
        }

        public void ClearTree()
        {
            // Skips the clear when the tree has already been disposed.
            if (!this.tree.IsDisposed)
                this.tree.Nodes.Clear();
        }


        /// <summary>
        /// Returns null for hidden names, modules, enumerators and values whose ToString throws,
        /// and callers drop those. The checks run in order, so the first matching type decides the
        /// label.
        /// </summary>
        private static TreeNode createVariableNode(string key, object value)
        {
            TreeNode node = null;

            if(!VariableOk(key))
                return node;

            if (value == null)
                node = new TreeNode(key + " = None");

            else if (value is IList)
            {
                node = createListNode(key, (IList)value);
            }

            else if (DRANERELMath.isNumericType(value, false))
            {
                if ((value is Int32) || (value is Int16) || (value is Int64)) //integer
                    node = new TreeNode(key + " = " + value.ToString());
                else //floats
                    node = new TreeNode(key + " = " + Convert.ToDouble(value).ToString("0.############"));
            }

            else if (value is bool)
            {
                if ((bool)value)
                    node = new TreeNode(key + " = True");
                else
                    node = new TreeNode(key + " = False");
            }
            
            else if (value is PythonFunction)
            {
                node = new TreeNode(key + " = Function");
            }

            else if (value is PythonEnumerator || value is PythonModule)
                return node;

            else if (value is PythonType)
            {
                node = new TreeNode(key + " = Python Type");
            }

            else if (value is PythonDictionary)
            {
                node = createDictNode(key, (PythonDictionary)value);
            }

            else
            {
                // Any other value shows its ToString text in quotes with control characters made
                // visible; if ToString throws, node stays null and the variable is not shown.
                try
                {
                    StringBuilder s = new StringBuilder();
                    string valstr = value.ToString();
                    for (int c = 0; c < valstr.Length; c++)
                    {
                        // Stops after index 10000, so at most 10001 characters are shown.
                        if (c > 10000)
                            break;
                        if (valstr[c] < 32 && valstr[c] != '\r' && valstr[c] != '\n' && valstr[c] != '\f' && valstr[c] != '\t')
                        {
                            // Control characters other than CR, LF, FF and tab become spaced hex
                            // codes, e.g. character 27 becomes " 0x1B "; those four are written as
                            // \r, \n, \f and \t instead.
                            s.Append(string.Format(" 0x{0:X} ", (int)valstr[c]));
                        }
                        else
                        {
                            if (valstr[c] == '\r')
                                s.Append("\\r");
                            else if (valstr[c] == '\n')
                                s.Append("\\n");
                            else if (valstr[c] == '\f')
                                s.Append("\\f");
                            else if (valstr[c] == '\t')
                                s.Append("\\t");
                            else
                                s.Append(valstr[c]);
                        }
                    }

                    node = new TreeNode(key + " = \"" + s.ToString() + "\"");

                }
                catch (Exception)
                {
                }
            }

            return node;

        }

        /// <summary>
        /// Tuples and other lists get different labels; BuildListText flattens only nodes whose
        /// text after " = " is exactly List.
        /// </summary>
        private static TreeNode createListNode(string key, IList list)
        {
            TreeNode node;

            if (list is PythonTuple)
                node = new TreeNode(key + " = Tuple");
            else
                node = new TreeNode(key + " = List");

            // The placeholder gives the node an expand sign so BeforeExpand fires; the expander
            // clears it before adding the real items.
            node.Nodes.Add(new TreeNode("Invisible text. If you can see this, the tree node expander has failed."));
            node.Tag = new ListNodeAutoExpander(node, list);

            return node;
        }

        private static TreeNode createDictNode(string key, PythonDictionary dict)
        {
            TreeNode node = new TreeNode(key + " = Dictionary");
            node.Nodes.Add(new TreeNode("Invisible text. If you can see this, the tree node expander has failed."));
            // true makes keys show as [key], with string keys quoted.
            node.Tag = new DictNodeAutoExpander(node, dict, true);
            return node;
        }

        /// <summary>
        /// Used for top-level variable names and for string dictionary keys alike; false hides the
        /// entry.
        /// </summary>
        private static bool VariableOk(String name)
        {
            // Hides every variable named after a DRANERELCmdObj value. The list is rebuilt on each
            // call.
            var cmds = Enum.GetValues(typeof(DRANERELCmdObj)).Cast<DRANERELCmdObj>().Select(x => ScriptName.VarName(x));

            if (cmds.Contains(name))
                return false;

            switch (name)
            {
                case "__builtins__":
                case "__file__":
                case "__name__":
                case "__doc__":
                case "__package__": // set by IronPython 3 in every module
                case "__spec__":
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the node's expander, if any, before the node opens, so the children shown are
        /// freshly built; nodes without an expander open unchanged.
        /// </summary>
        private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node != null && e.Node.Tag is TreeNodeAutoExpander)
            {
                TreeNodeAutoExpander expander = (TreeNodeAutoExpander)e.Node.Tag;
                expander.Expand();
            }
        }

        private void tree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only value nodes with " = " in their text are copied, so the Local Variables root
            // and the limit message are ignored.
            if (((TreeView)sender).SelectedNode != null)
            {
                string text = ((TreeView)sender).SelectedNode.Text;
                if (text.Contains(" = "))
                {
                    string outputText = StripNodeText(text);
                    outputText = BuildListText(outputText, ((TreeView)sender).SelectedNode.Nodes);
                    // Clipboard.SetText throws on an empty string, so an empty value, such as an
                    // empty string variable, is not copied.
                    if (!String.IsNullOrEmpty(outputText))
                        Clipboard.SetText(outputText);
                }
            }
        }

        /// <summary>
        /// For a List value, replaces clipText with one CRLF-ended line per child, flattening
        /// nested lists into the same lines. Any other text is returned unchanged, so tuples and
        /// dictionaries copy only their label.
        /// </summary>
        private string BuildListText(string clipText, TreeNodeCollection nodes)
        {
            if (clipText == "List")
            {
                if (nodes.Count > 0)
                {
                    clipText = "";
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        // ExpandAll raises BeforeExpand on this child, so a nested list's children
                        // are built before the recursion reads them.
                        nodes[i].ExpandAll();
                        // StripNodeText keeps only what follows the first " = ", so any prefix
                        // that ToString puts before the node text is dropped.
                        string ntext = StripNodeText(nodes[i].ToString());

                        //Recursion!
                        if (ntext == "List" && nodes[i].GetNodeCount(false) > 0)
                            ntext = BuildListText(ntext, nodes[i].Nodes);

                            string lineext;
                            // A nested list's text already ends in CRLF, so no second break is
                            // added; [1, [2, 3]] gives 1, 2 and 3 on separate lines.
                            if (ntext.EndsWith("\r\n"))
                                lineext = "";
                            else
                                lineext = "\r\n";

                            clipText = clipText + ntext + lineext;
                    }
                }
            }

            return clipText;
        }

        private string StripNodeText(string inText)
        {
            // Takes the text after the first " = " and removes one pair of surrounding quotes,
            // e.g. s = "abc" gives abc and n = 5 gives 5.
            string outText = inText.Substring(inText.IndexOf(" = ") + 3);

            if (outText.IndexOf('"') == 0 && outText.LastIndexOf('"') == outText.Length-1)
                outText = outText.Substring(1, outText.Length - 2);

            return outText;
        }
    }
}
