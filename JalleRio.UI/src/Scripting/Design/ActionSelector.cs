/*
 * Builds modal dialogs for picking one entry from a list, and the one used to choose the type of a
 * new script action. SelectorForm lays out a large-icon list, a description area and Select/Cancel
 * buttons. It keeps Select enabled only while an item is selected, and asks its subclass for the
 * long description of the selected item's Tag. SelectorForm<T> treats each Tag as a T, returns it
 * from GetResult and passes it to the typed GetLongDesc. ActionSelector fills the list with the
 * action types, leaving out custom code and conditional when asked, and builds each description
 * from a new action instance.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace JalleRio.Scripting.Design
{
    // Abstract base class to make it easier to create selectors
    public abstract class SelectorForm : Form
    {
        private IContainer components = null;
        private Label descLbl;
        private Button selectBtn;
        private Button cancelBtn;
        protected Label instructLbl;
        protected ListView actionView;

        // Constructor must call this
        public SelectorForm()
        {
            InitializeComponent();
            // The list is still empty while this base constructor runs, because subclass
            // constructors add items afterwards, so Select starts disabled.
            selectBtn.Enabled = (actionView.SelectedItems.Count == 0) ? false : true;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void selectBtn_Click(object sender, EventArgs e)
        {
            // An OK result is what callers check before they call GetResult.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void actionView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Adjust selection button
            selectBtn.Enabled = (actionView.SelectedItems.Count == 0) ? false : true;

            // Update description
            if (actionView.SelectedItems.Count > 0)
            {
                // Only the first selected item is used, because MultiSelect is off. When the
                // selection is cleared, the previous description stays on screen.
                descLbl.Text = GetLongDescInternal(actionView.SelectedItems[0].Tag);
            }
        }

        // Helper for child classes
        protected abstract string GetLongDescInternal(object tag);

        // Double click is the same as selecting
        private void actionView_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking closes with OK without checking the selection, unlike the Select
            // button, which is disabled when nothing is selected.
            selectBtn_Click(sender, e);
        }

        #region Designer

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
            this.actionView = new System.Windows.Forms.ListView();
            this.instructLbl = new System.Windows.Forms.Label();
            this.descLbl = new System.Windows.Forms.Label();
            this.selectBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // actionView
            // 
            this.actionView.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.actionView.Location = new System.Drawing.Point(14, 36);
            this.actionView.Margin = new System.Windows.Forms.Padding(5);
            this.actionView.MultiSelect = false;
            this.actionView.Name = "actionView";
            this.actionView.Size = new System.Drawing.Size(348, 340);
            this.actionView.TabIndex = 0;
            this.actionView.UseCompatibleStateImageBehavior = false;
            this.actionView.SelectedIndexChanged += new System.EventHandler(this.actionView_SelectedIndexChanged);
            this.actionView.DoubleClick += new System.EventHandler(this.actionView_DoubleClick);
            // 
            // instructLbl
            // 
            this.instructLbl.AutoSize = true;
            this.instructLbl.Location = new System.Drawing.Point(14, 9);
            this.instructLbl.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.instructLbl.Name = "instructLbl";
            this.instructLbl.Size = new System.Drawing.Size(235, 22);
            this.instructLbl.TabIndex = 1;
            this.instructLbl.Text = "Select an action from the list";
            // 
            // descLbl
            // 
            this.descLbl.Location = new System.Drawing.Point(370, 36);
            this.descLbl.Name = "descLbl";
            this.descLbl.Size = new System.Drawing.Size(254, 201);
            this.descLbl.TabIndex = 2;
            this.descLbl.Text = "Description...";
            // 
            // selectBtn
            // 
            this.selectBtn.Location = new System.Drawing.Point(97, 384);
            this.selectBtn.Name = "selectBtn";
            this.selectBtn.Size = new System.Drawing.Size(93, 45);
            this.selectBtn.TabIndex = 3;
            this.selectBtn.Text = "Select";
            this.selectBtn.UseVisualStyleBackColor = true;
            this.selectBtn.Click += new System.EventHandler(this.selectBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(374, 384);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(93, 45);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // SelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(628, 437);
            this.ControlBox = false;
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.selectBtn);
            this.Controls.Add(this.descLbl);
            this.Controls.Add(this.instructLbl);
            this.Controls.Add(this.actionView);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "SelectorForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Action Selector";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

    // Typed selector built on the base selector
    public abstract class SelectorForm<T> : SelectorForm
    {
        // Get the result
        public T GetResult()
        {
            // Make sure we have an action
            if (actionView.SelectedItems.Count == 0)
            {
                // Reached when the dialog closed with nothing selected, so GetResult should only
                // be called after an OK result.
                throw new Exception("No action has been selected.");
            }

            // Return the selected action
            return (T) actionView.SelectedItems[0].Tag;
        }

        // Override with your own function
        protected abstract string GetLongDesc(T tag);

        /// <summary>
        /// The base form passes the untyped Tag, which is cast to T here. Every item's Tag must
        /// therefore be a T, or the cast throws.
        /// </summary>
        protected sealed override string GetLongDescInternal(object tag)
        {
            return GetLongDesc((T)tag);
        }
    }

    // Specialization of selector for action types
    public class ActionSelector : SelectorForm<ActionTypes>
    {
        /// <summary>
        /// The base constructor has already built the list control, so items can be added here.
        /// </summary>
        public ActionSelector(bool includeCustomCode)
        {
            AddItems(includeCustomCode);
        }
        // Add items to list
        protected void AddItems(bool includeCustomCode)
        {
            // Create the image list
            ImageList il = new ImageList();
            // Image order must match the index given to each item below. With custom code included
            // the images are 0 form, 1 retrieval, 2 custom code, 3 database, 4 serial, 5
            // conditional, 6 MTConnect, 7 OPC. Without it, database becomes 2 and OPC becomes 5.
            il.ImageSize = new Size(64, 64);
            il.Images.Add(Properties.Resources.NewForm);
            il.Images.Add(Properties.Resources.Retrieval);       // SPC
            if (includeCustomCode)
            {
                il.Images.Add(Properties.Resources.CustomCode);
            }
            il.Images.Add(Properties.Resources.DBPic);
            il.Images.Add(Properties.Resources.Serial);
            if (includeCustomCode)
            {
                il.Images.Add(Properties.Resources.Conditional);
            }
            il.Images.Add(Properties.Resources.mtconnect);
            il.Images.Add(Properties.Resources.OPC);

            actionView.LargeImageList = il;

            // Fill list
            int i = 0;
            ListViewItem lvi;

            // i tracks the image index and is advanced only when the next item uses a new image.
            lvi = new ListViewItem(new DisplayForm().ShortDescription, i);
            lvi.Tag = ActionTypes.Display;
            actionView.Items.Add(lvi);
            i++;

            // DMS and SPC retrieval both use image 1, because i is not advanced between them.
            lvi = new ListViewItem(new SetRetrievalDMS().ShortDescription, i);
            lvi.Tag = ActionTypes.SetRetrievalDMS;
            actionView.Items.Add(lvi);

            lvi = new ListViewItem(new SetRetrievalSPC().ShortDescription, i);
            lvi.Tag = ActionTypes.SetRetrievalSPC;
            actionView.Items.Add(lvi);

            i++;

            // Custom code and conditional are added only when their images were added, so the
            // image indexes stay aligned. Without them, SQL gets 2, serial 3, MTConnect 4 and OPC
            // 5.
            if (includeCustomCode)
            {
                lvi = new ListViewItem(new CustomCode().ShortDescription, i);
                lvi.Tag = ActionTypes.CustomCode;
                actionView.Items.Add(lvi);

                i++;
            }

            lvi = new ListViewItem(new SQLQuery().ShortDescription, i);
            lvi.Tag = ActionTypes.SQLQuery;
            actionView.Items.Add(lvi);

            i++;
            lvi = new ListViewItem(new SerialSetup().ShortDescription, i);
            lvi.Tag = ActionTypes.SerialSetup;
            actionView.Items.Add(lvi);
            i++;

            if (includeCustomCode)
            {
                lvi = new ListViewItem(new Conditional(Conditional.CondType.Conditional).ShortDescription, i);
                lvi.Tag = ActionTypes.Conditional;
                actionView.Items.Add(lvi);

                i++;
            }

            lvi = new ListViewItem(new MTConnect().ShortDescription, i);
            lvi.Tag = ActionTypes.MTConnect;
            actionView.Items.Add(lvi);

            i++;

            lvi = new ListViewItem(new OPC().ShortDescription, i);
            lvi.Tag = ActionTypes.OPCConnect;
            actionView.Items.Add(lvi);
        }

        // Retrieve desription base on tag
        protected override string GetLongDesc(ActionTypes tag)
        {
            switch (tag)
            {
                case ActionTypes.Display:
                    return new DisplayForm().LongDescription;

                case ActionTypes.SetRetrievalDMS:
                case ActionTypes.SetRetrievalSPC:
                    // Both retrieval types show the long description taken from SetRetrievalDMS.
                    return new SetRetrievalDMS().LongDescription;

                case ActionTypes.CustomCode:
                    return new CustomCode().LongDescription;

                case ActionTypes.SQLQuery:
                    return new SQLQuery().LongDescription;

                case ActionTypes.Conditional:
                    return new Conditional(Conditional.CondType.Conditional).LongDescription;

                case ActionTypes.SerialSetup:
                    return new SerialSetup().LongDescription;

                case ActionTypes.MTConnect:
                    return new MTConnect().LongDescription;

                case ActionTypes.OPCConnect:
                    return new OPC().LongDescription;

                default:
                    // Any tag not listed here throws when it is selected, so each type added to
                    // the list needs a case.
                    throw new NotImplementedException("The description for this action type is not implemented.");
            }
        }
    }
}
