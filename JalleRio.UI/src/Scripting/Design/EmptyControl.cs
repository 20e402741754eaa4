/*
 * A bordered placeholder cell for one row and column, whose centred "Add Control..." button lets
 * the user create a container for that spot. A click opens DisplaySelector. On OK, the chosen type
 * becomes a new FieldContainer or BrowserContainer, is given this cell's row and column, and is
 * passed to Add_Clicked subscribers, who decide what to do with it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Scripting.Display;

namespace JalleRio.Scripting.Design {
    /// <summary>
    /// This is the click-to-create browser control that is placed in each display box for select panels.
    /// </summary>
    public class EmptyControl : UserControl {
        private IContainer components = null;
        private Button addBtn;
        /// <summary>
        /// Grid position copied onto each container this cell creates.
        /// </summary>
        private int row, column;

        public EmptyControl(int row, int column) {
            InitializeComponent();
            this.row = row;
            this.column = column;
            // Centres the button once at construction, before any Resize event has fired.
            this.EmptyControl_Resize(this, new EventArgs());
        }

        /// <summary>
        /// Handles the event that the display's browser has requested a new control by clicking on this control.
        /// </summary>
        private void addBtn_Click(object sender, EventArgs e) {
            // With no subscriber a click does nothing, not even opening the dialog.
            if (Add_Clicked != null) {
                DisplaySelector selector = new DisplaySelector();
                if (selector.ShowDialog() == DialogResult.OK) {
                    BaseContainer newContainer;
                    switch (selector.GetResult()) {
                        case ContainerType.Field:
                            // A new field container starts with the String field type.
                            newContainer = new FieldContainer(DEFieldType.String);
                            break;
                        case ContainerType.Browser:
                            // A new browser container starts with a minimal html document.
                            newContainer = new BrowserContainer("");
                            ((BrowserContainer)newContainer).html = "<html></html>";
                            break;
                        default:
                            // Any other selector result throws rather than adding a container.
                            throw new NotImplementedException("The generation of this container type is not implemented.");
                    }
                    newContainer.column = this.column;
                    newContainer.row = this.row;
                    Add_Clicked(newContainer);
                }
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Internal window UI code
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Internal window UI code
        /// </summary>
        private void InitializeComponent() {
            this.addBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // addBtn
            // 
            this.addBtn.Location = new System.Drawing.Point(25, 20);
            this.addBtn.Name = "addBtn";
            this.addBtn.Size = new System.Drawing.Size(109, 61);
            this.addBtn.TabIndex = 0;
            this.addBtn.Text = "Add Control...";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // EmptyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.addBtn);
            this.Name = "EmptyControl";
            this.Size = new System.Drawing.Size(155, 103);
            this.Resize += new System.EventHandler(this.EmptyControl_Resize);
            this.ResumeLayout(false);

        }

        private void EmptyControl_Resize(object sender, EventArgs e) {
            // Integer centring: at the default 155 by 103 with a 109 by 61 button, Left = 77 - 54
            // = 23 and Top = 51 - 30 = 21.
            this.addBtn.Left = this.Width / 2 - this.addBtn.Width / 2;
            this.addBtn.Top = this.Height / 2 - this.addBtn.Height / 2;
        }
        #endregion

        public delegate void AddedControlHandler(BaseContainer container);
        /// <summary>
        /// Raised with the new container, already set to this cell's row and column.
        /// </summary>
        public event AddedControlHandler Add_Clicked;
    }
}
