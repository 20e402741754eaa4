using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public partial class RetrDlg : Form
    {
        #region fill node item without help topic
        // Standard overrides that hold text; every other standard override is a number that starts unset.
        private static readonly string[] stdTextItems =
        {
            VStdItem.MEASUNIT.ToString(), VStdItem.PackID.ToString(), VStdItem.ResourceID.ToString(),
            VStdItem.TimeStamp.ToString(), VStdItem.Labels.ToString(), DStdItem.Store.ToString()
        };

        /// <summary>
        /// Adds the settings node of one item, with no help topic of its own. Retrieval ("Retr_") and
        /// standard override ("Std_") items take their type from the value: a bool becomes a check box,
        /// a number can be limited by min/max (errMsg for entries out of range). Without a value a
        /// standard override starts unset (empty for text items) and the retrieval filter starts empty.
        /// Config and statistic items are filled as their own types say.
        /// </summary>
        private TreeNode fillItem(TreeNode node, String key, Object orgVal = null, Object min = null, Object max = null, String errMsg = null)
        {
            bool std = key.StartsWith("Std_");
            if (!std && !key.StartsWith("Retr_"))
            {
                if (min == null && max == null && errMsg == null)
                {
                    return fillItem(node, key, orgVal, string.Empty);
                }
                return fillItem(node, key, orgVal, min, max, errMsg, string.Empty);
            }

            if (orgVal == null && (!std || stdTextItems.Contains(key.Substring(4))))
            {
                orgVal = string.Empty;
            }

            NodeData v;
            string text;
            if (orgVal is bool)
            {
                v = new NodeData(orgVal, key);
                text = displayStringMult(key);
            }
            else
            {
                // An unset number is a nullable double, which takes only numbers or nothing.
                if (orgVal == null || min != null || max != null || errMsg != null)
                {
                    v = new NodeData(orgVal, key, min, max, errMsg ?? (orgVal == null ? Properties.Resources.InvalidEntry : null));
                }
                else
                {
                    v = new NodeData(orgVal, key);
                }
                text = displayString(key, orgVal);
            }

            TreeNode tn = node == null ? tvSettings.Nodes.Add(key, text) : node.Nodes.Add(key, text);
            tn.Tag = v;
            if (orgVal is bool)
            {
                setBoolImage(tn, (bool)orgVal);
            }
            return tn;
        }

        private TreeNode fillItem(TreeNode node, String key, Object orgVal, Boolean multiSelect, String[] options)
        {
            return fillItem(node, key, orgVal, multiSelect, options, string.Empty);
        }

        private TreeNode fillItem(TreeNode node, String key, Object orgVal, Boolean multiSelect, Dictionary<int, string> options)
        {
            return fillItem(node, key, orgVal, multiSelect, options, string.Empty);
        }

        /// <summary>
        /// Adds the node of one chart setting, with no help topic of its own; min/max limit a number.
        /// </summary>
        private TreeNode fillChtItem(TreeNode node, CfgItem item, Object value, Object min = null, Object max = null)
        {
            if (min == null && max == null)
            {
                return fillChtItem(node, item, value, string.Empty);
            }
            return fillChtItem(node, item, value, min, max, null, string.Empty);
        }

        private TreeNode fillChtItem(TreeNode node, CfgItem item, Object value, Boolean multiSelect, String[] options)
        {
            return fillChtItem(node, item, value, multiSelect, options, string.Empty);
        }

        private TreeNode fillChtItem(TreeNode node, CfgItem item, Object value, Boolean multiSelect, Dictionary<int, string> options)
        {
            return fillChtItem(node, item, value, multiSelect, options, string.Empty);
        }
        #endregion
    }
}
