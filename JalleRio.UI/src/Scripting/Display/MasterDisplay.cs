using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JalleRio.Scripting.Base;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// The whole form of a script design: one pane, or a tab per pane when there are several, with
    /// the form's buttons in a row below. A button click writes every field back into the
    /// descriptor, records the button's index in it and raises ButtonClicked.
    /// </summary>
    public class MasterDisplay : UserControl
    {
        #region Instance Data
        private FormDescriptor descriptor;
        private PyConsole console;
        private readonly List<PaneDisplay> panes = new List<PaneDisplay>();
        /// <summary>
        /// Null unless the form has more than one pane.
        /// </summary>
        private TabControl tabs;
        private Panel contentPanel;
        private FlowLayoutPanel buttonPanel;
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Raised after a button click has been written into the descriptor.
        /// </summary>
        public event EventHandler ButtonClicked;

        #region Constructors
        public MasterDisplay()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The console is handed to the panes for their console containers; the design-time
        /// subclass passes null and has none.
        /// </summary>
        public MasterDisplay(FormDescriptor descriptor, PyConsole console)
            : this()
        {
            this.descriptor = descriptor;
            this.console = console;

            foreach (FormPane pane in descriptor.Tabs)
                panes.Add(NewPaneDisplay(pane));

            if (panes.Count == 1)
            {
                contentPanel.Controls.Add(panes[0]);
            }
            else if (panes.Count > 1)
            {
                tabs = new TabControl();
                tabs.Dock = DockStyle.Fill;
                for (int cntr = 0; cntr < panes.Count; cntr++)
                {
                    TabPage page = new TabPage(descriptor.Tabs[cntr].Text ?? "");
                    page.Controls.Add(panes[cntr]);
                    tabs.TabPages.Add(page);
                }
                contentPanel.Controls.Add(tabs);
            }

            // The designer edits the button texts elsewhere, so the row is only built at run time.
            if (!InDesign)
            {
                foreach (DEButton btn in descriptor.Buttons)
                {
                    Button button = new Button();
                    button.AutoSize = true;
                    button.MinimumSize = new System.Drawing.Size(100, 40);
                    button.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    button.Text = btn.text;
                    button.Tag = btn.index;
                    button.UseVisualStyleBackColor = true;
                    button.Click += new EventHandler(Button_Click);
                    buttonPanel.Controls.Add(button);
                }
            }
            buttonPanel.Visible = buttonPanel.Controls.Count > 0;
        }
        #endregion

        /// <summary>
        /// Builds the display of one pane; the design-time subclass builds editors instead.
        /// </summary>
        protected virtual PaneDisplay NewPaneDisplay(FormPane pane)
        {
            return new PaneDisplay(pane, console);
        }

        /// <summary>
        /// Overridden by the design-time subclass.
        /// </summary>
        public virtual bool InDesign
        {
            get { return false; }
        }

        /// <summary>
        /// The pane on the selected tab, the only pane, or null when the form has no pane.
        /// </summary>
        public PaneDisplay CurrentPane
        {
            get
            {
                if (panes.Count == 0)
                    return null;
                if (tabs == null || tabs.SelectedIndex < 0)
                    return panes[0];
                return panes[tabs.SelectedIndex];
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            foreach (PaneDisplay pane in panes)
                pane.UpdateDescriptor();

            descriptor.ButtonClicked = (int)((Button)sender).Tag;

            if (ButtonClicked != null)
                ButtonClicked(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            contentPanel = new Panel();
            buttonPanel = new FlowLayoutPanel();
            SuspendLayout();
            // 
            // contentPanel
            // 
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.Location = new System.Drawing.Point(0, 0);
            contentPanel.Name = "contentPanel";
            contentPanel.Size = new System.Drawing.Size(519, 236);
            contentPanel.TabIndex = 0;
            // 
            // buttonPanel
            // 
            buttonPanel.AutoSize = true;
            buttonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.LeftToRight;
            buttonPanel.Location = new System.Drawing.Point(0, 236);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Padding = new Padding(5);
            buttonPanel.Size = new System.Drawing.Size(519, 50);
            buttonPanel.TabIndex = 1;
            // 
            // MasterDisplay
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(contentPanel);
            Controls.Add(buttonPanel);
            Name = "MasterDisplay";
            Size = new System.Drawing.Size(519, 286);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
