using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public static class TreeNodeExtensions
    {
        /// <summary>
        /// Every node below this one, depth first, with the node itself first when includeSelf is
        /// set. A node whose image is one of stopIcons is returned, but the nodes below it are not.
        /// </summary>
        public static List<TreeNode> AllDecendents<T>(this TreeNode node, bool includeSelf, IEnumerable<T> stopIcons) where T : Enum
        {
            List<int> stops = stopIcons.Select(x => Convert.ToInt32(x)).ToList();
            List<TreeNode> nodes = new List<TreeNode>();
            if (includeSelf)
            {
                nodes.Add(node);
            }
            addDecendents(node, stops, nodes);
            return nodes;
        }

        private static void addDecendents(TreeNode node, List<int> stops, List<TreeNode> nodes)
        {
            foreach (TreeNode child in node.Nodes)
            {
                nodes.Add(child);
                if (!stops.Contains(child.ImageIndex))
                {
                    addDecendents(child, stops, nodes);
                }
            }
        }
    }
}
