/*
 * Walks the dialog's node tree to gather overrides and holds small nested types.
 * LoadOverridesFromNodes calls loadNodeOverrides on every descendant of the start node, passing
 * one shared OverrideContext by ref.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace JalleRio
{
    public partial class RetrDlg : Form
    {
        /// <summary>
        /// Visits parents before their children; startNode itself is not passed to
        /// loadNodeOverrides.
        /// </summary>
        private static void LoadOverridesFromNodes(TreeNode startNode, ref OverrideContext context)
        {

            foreach (TreeNode node in startNode.Nodes)
            {
                context.dialog.loadNodeOverrides(context.overrides, node);
                if (node.Nodes.Count > 0)
                {
                    LoadOverridesFromNodes(node, ref context);
                }
            }
        }

        private struct OverrideContext
        {
            public Dictionary<string, object> overrides;
            public RetrDlg dialog;
        }


        private enum SearchByColumn
        {
            DESCRIPT = 0,
            STDVAR1 = 1,
            STDVAR2 = 2,
            STDVAR3 = 3,
            STDVAR4 = 4

        }


        private enum TVIcon
        {
            emptybox,
            checkedbox,
            radiotop,
            radioempty,
            radiofull,
            listtop,
            slider
        }

    }
}
