/*
 * Lets the user type a query and lists matching tree nodes as clickable buttons. Callers fill the
 * search list with LoadFromTreeNode(s); typing, the search button and the Return key all lead to
 * SearchAsync. SearchAsync cancels any running search, waits for it while pumping messages, then
 * hands a copy of the node list to a BackgroundWorker. DoWork matches the text before the first
 * '=' without regard to case and sorts the hits. WorkCompleted runs on the UI thread and adds up
 * to ResultLimit buttons, and clicking a button raises OnResultClick with its node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public partial class NodeSearcher : UserControl
    {
        /// <summary>
        /// Only one search runs at a time, because SearchAsync waits until IsBusy is false before
        /// starting another.
        /// </summary>
        private readonly BackgroundWorker searchWorker = new BackgroundWorker();
        /// <summary>
        /// Holds every button now in Panel2, the limit notice included, so ClearResults can remove
        /// and dispose them.
        /// </summary>
        private List<RadioButton> resultBtns = new List<RadioButton>();
        /// <summary>
        /// Raised on each SearchAsync call, so a call that has been overtaken while waiting can
        /// tell that it is stale.
        /// </summary>
        private int searchGeneration;
        /// <summary>
        /// Grows with each LoadFromTreeNode call until ClearSearchItems; loading the same tree
        /// twice lists its nodes twice.
        /// </summary>
        private List<TreeNode> SearchItems = new List<TreeNode>();
        public delegate void ResultClickDel(TreeNode node);
        public NodeSearcher()
        {
            InitializeComponent();
            ResultLimit = 20;
            searchWorker.DoWork += new DoWorkEventHandler(DoWork);
            searchWorker.WorkerSupportsCancellation = true;
            searchWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkCompleted);
        }
        public bool LargeFont { get; set; }
        public bool CaseSensitive { get; set; }
        public event ResultClickDel OnResultClick;
        public int ResultLimit { get; set; }
        public bool IncludeRootNodes { get; set; }

        #region Functions

        /// <summary>
        /// Each button owns a Font made in CreateResultButton, so that font is freed along with its
        /// button.
        /// </summary>
        public void ClearResults()
        {
            foreach (RadioButton btn in resultBtns)
            {
                splitContainer.Panel2.Controls.Remove(btn);
                // The font is read before Dispose so it can still be freed once the button is
                // gone.
                Font btnFont = btn.Font;
                btn.Dispose();
                btnFont.Dispose();
            }

            resultBtns.Clear();

            // WorkCompleted hides this label again only when at least one node matched.
            noResultLbl.Visible = true;
        }

        /// <summary>
        /// Starts the search again with the current text, for example after the search items were
        /// reloaded; the Return key also calls it.
        /// </summary>
        public void ReSearch()
        {
            SearchAsync(searchBox.Text.Trim());
        }

        public string SearchText
        {
            get
            {
                return searchBox.Text;
            }
            // Null or empty puts the SysAdmin.Search text back, which SearchAsync treats as no
            // query.
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    searchBox.Text = SysAdmin.Search;
                }
                else
                {
                    searchBox.Text = value;
                }
            }
        }

        public void ClearSearchItems()
        {
            SearchItems.Clear();
        }

        public void LoadFromTreeNodes(IEnumerable<TreeNode> nodes)
        {
            foreach(TreeNode cn in nodes)
            {
                LoadFromTreeNode(cn);
            }
        }

        /// <summary>
        /// Descendants are always added, children after their own subtrees; the root itself is
        /// added only when IncludeRootNodes is set.
        /// </summary>
        public void LoadFromTreeNode(TreeNode root)
        {
            SearchItems.AddRange(GetAllSubNodes(root));
            if (IncludeRootNodes)
            {
                SearchItems.Add(root);
            }
        }

        private void SearchAsync(string searchStr)
        {
            int generation = ++searchGeneration;
            // With nothing loaded, fewer than 3 characters after trimming (e.g. "ab"), or the
            // placeholder text, the results are cleared and no worker starts.
            if (SearchItems.Count == 0 || searchStr.Trim().Length < 3 || searchStr.Trim() == SysAdmin.Search)
            {
                ClearResults();
            }
            else
            {
                // cancel any in process action as something has changed
                searchWorker.CancelAsync();
                // DoEvents lets the worker's completion event run so IsBusy can turn false, but it
                // also lets new keystrokes call SearchAsync again.
                while (searchWorker.IsBusy)
                {
                    Application.DoEvents();
                }
                // A newer call made during the wait has raised the counter, and that call starts
                // its own search, so this one stops here.
                if (generation != searchGeneration)
                {
                    return;
                }
                // A run stopped by cancellation leaves a null Result, which WorkCompleted treats
                // as empty, so clearing here leaves only the new run's buttons.
                ClearResults();

                // The worker gets its own copy of the list, so later loads or clears on the UI
                // thread don't change the list it is walking.
                object[] obj = { searchStr, new List<TreeNode>(SearchItems) };
                searchWorker.RunWorkerAsync(obj);
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            object[] obj = e.Argument as object[];
            string searchStr = obj[0] as string;
            // Both the query and each node's text are lowercased, so matching ignores case.
            searchStr = searchStr.ToLower().Trim();
            List<TreeNode> items = obj[1] as List<TreeNode>;

            List<TreeNode> lst = new List<TreeNode>();

            foreach (TreeNode n in items)
            {
                // Check to see if a cancellation was request
                if (e.Cancel)
                {
                    return;
                }

                // Checked before each node so a cancel takes effect between nodes; the null Result
                // makes WorkCompleted add nothing.
                if (((BackgroundWorker)sender).CancellationPending)
                {
                    e.Result = null;
                    return;
                }

                if (!string.IsNullOrEmpty(n.Text))
                {
                    // Only the part before the first '=' counts: for "Speed=42", the query "spe"
                    // matches but "42" does not.
                    string str = n.Text.Split('=')[0];
                    if (str.ToLower().Contains(searchStr))
                    {
                        lst.Add(n);
                    }
                }
            }
            // Sorted by the full node Text, so results come out in the same order every time.
            e.Result = lst.OrderBy(x => x.Text).ToList();
        }

        private void WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<TreeNode> lst = e.Result as List<TreeNode> ?? new List<TreeNode>();
            if (lst.Count > 0)
            {
                noResultLbl.Visible = false;
            }

            // With 25 matches and the default limit of 20, this adds a disabled notice and the
            // loop below adds the first 20 sorted matches.
            if (lst.Count > ResultLimit)
            {
                RadioButton btn = CreateResultButton();
                btn.Text = "Search result limit reached...";
                btn.Enabled = false;
                splitContainer.Panel2.Controls.Add(btn);
                resultBtns.Add(btn);
            }

            int cnt = 0;
            foreach (TreeNode n in lst)
            {
                if (cnt >= ResultLimit)
                {
                    break;
                }
                AddResult(n);
                cnt++;
            }
        }

        private void AddResult(TreeNode node)
        {
            RadioButton btn = CreateResultButton();

            if (node.Parent != null)
            {
                // A child node is shown as "parent text || name" so nodes with the same name under
                // different parents can be told apart.
                btn.Text = node.Parent.Text + " || " + node.Text.Split('=')[0];
            }
            else
            {
                btn.Text = node.Text.Split('=')[0];
            }
            // result_Click reads the node back from Tag.
            btn.Tag = node;
            btn.Click += result_Click;
            splitContainer.Panel2.Controls.Add(btn);

            resultBtns.Add(btn);
        }

        private RadioButton CreateResultButton()
        {
            RadioButton btn = new RadioButton();
            // The button's default size is kept unless LargeFont asks for 16 points.
            float fontSize = btn.Font.Size;
            if (LargeFont)
            {
                fontSize = 16.0f;
            }

            btn.Font = new Font(btn.Font.FontFamily, fontSize);

            btn.Appearance = Appearance.Button;
            btn.Height = 45;
            btn.Dock = DockStyle.Top;
            btn.TabStop = false;
            return btn;
        }

        #endregion Functions

        #region UI Events

        private void searchBox_Enter(object sender, EventArgs e)
        {
            if (searchBox.Text == SysAdmin.Search)
            {
                searchBox.Text = "";
            }
        }

        private void searchBox_Leave(object sender, EventArgs e)
        {
            if (searchBox.Text.Trim() == "")
            {
                searchBox.Text = SysAdmin.Search;
            }
        }

        /// <summary>
        /// Setting the placeholder in Enter or Leave also fires this, and SearchAsync then just
        /// clears the results.
        /// </summary>
        private void searchBox_TextChanged(object sender, EventArgs e)
        {
            SearchAsync(searchBox.Text.Trim());
        }

        private void searchBtn_Click(object sender, EventArgs e)
        {
            SearchAsync(searchBox.Text.Trim());
        }

        private void result_Click(object sender, EventArgs e)
        {
            RadioButton btn = sender as RadioButton;
            TreeNode node = (TreeNode)btn.Tag;
            if (OnResultClick != null)
            {
                OnResultClick.Invoke(node);
            }
        }

        /// <summary>
        /// The key is still passed on to the base class after the search is rerun.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                ReSearch();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Depth first: each child's descendants come before the child, and root itself is never in
        /// the list.
        /// </summary>
        List<TreeNode> GetAllSubNodes(TreeNode root)
        {
            List<TreeNode> tn = new List<TreeNode>();

            if (root != null)
            {
                foreach (TreeNode cn in root.Nodes)
                {
                    tn.AddRange(GetAllSubNodes(cn));
                    tn.Add(cn);
                }
            }
            return tn;
        }
        #endregion UI Events

        private void SearchResults_Resize(object sender, EventArgs e)
        {
            // The box is resized to the control's width less the button's width.
            searchBox.Width = Width - searchBtn.Width - 2;
        }
    }
}
