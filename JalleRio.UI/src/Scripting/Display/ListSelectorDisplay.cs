using System.Collections;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// Runtime list of a script form: the field's text as a label above a list box holding the
    /// field's items, with one or several of them selectable.
    /// </summary>
    public class ListSelectorDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        ListSelectorField field;
        string error;

        public ListSelectorDisplay()
        {
            InitializeComponent();
        }

        public ListSelectorDisplay(ListSelectorField lsf)
            : this()
        {
            field = lsf;

            if (field.text != null)
                label.Text = field.text.ToString();

            listBox.SelectionMode = field.multiselect ? SelectionMode.MultiExtended : SelectionMode.One;

            // The items keep their own objects, so the script gets back what it put in; null items
            // are dropped because a list box cannot hold them.
            if (field.items != null)
                listBox.Items.AddRange(field.items.Where(x => x != null).ToArray());

            if (listBox.Items.Count == 0)
                error = "The list selector was given no items.";

            // The value preselects items: a list selects each of its entries, any other value the
            // one entry it matches. Entries match by equality or by equal text.
            if (field.value is IEnumerable && !(field.value is string))
            {
                foreach (object v in (IEnumerable)field.value)
                    SelectMatch(v);
            }
            else if (field.value != null)
            {
                SelectMatch(field.value);
            }
        }

        private void SelectMatch(object v)
        {
            if (v == null)
                return;
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                object item = listBox.Items[i];
                if (item.Equals(v) || item.ToString() == v.ToString())
                {
                    listBox.SetSelected(i, true);
                    return;
                }
            }
        }

        #region IContainerDisplay Members

        /// <summary>
        /// A multi-select list stores a python list of the selected items (empty when none is
        /// selected); a single-select list stores the selected item, or null when none is.
        /// </summary>
        public void UpdateContainer()
        {
            if (field.multiselect)
            {
                IronPython.Runtime.PythonList selected = new IronPython.Runtime.PythonList();
                foreach (object item in listBox.SelectedItems)
                    selected.append(item);
                field.value = selected;
            }
            else
            {
                field.value = listBox.SelectedItem;
            }
        }

        public string GetError()
        {
            return error;
        }

        public BaseContainer DispContainer
        {
            get { return field; }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private ListBox listBox;
        private Label label;
        private Panel panel1;
        private Panel panel2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listBox = new System.Windows.Forms.ListBox();
            this.label = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBox.IntegralHeight = false;
            this.listBox.Location = new System.Drawing.Point(0, 0);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(309, 176);
            this.listBox.TabIndex = 1;
            // 
            // label
            // 
            this.label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(309, 28);
            this.label.TabIndex = 0;
            this.label.Text = "";
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(309, 28);
            this.panel1.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.listBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 28);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(309, 176);
            this.panel2.TabIndex = 3;
            // 
            // ListSelectorDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "ListSelectorDisplay";
            this.Size = new System.Drawing.Size(309, 204);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
