/*
 * Edits a DisplayForm's layout. It hosts a MasterDisplayEditor in the left table column and keeps
 * the side panel's column, row and button boxes in step with the current pane and the form's first
 * button. MasterDisplayEditor and PaneEditor override factory methods, so panes and containers are
 * built as editors, and empty cells offer a way to add containers. The setup flag keeps the change
 * handlers from writing back while the constructor loads the initial values.
 */
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Display;
using System;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design {
    public partial class FormEditor : UserControl {

        private DisplayForm form;
        private MasterDisplayEditor editor;
        /// <summary>
        /// True only while the form-taking constructor runs; the handlers return early then, so
        /// filling the boxes does not change the descriptor.
        /// </summary>
        private bool setup = false;

        /// <summary>
        /// Builds only the child controls; form and editor stay null.
        /// </summary>
        public FormEditor() {
            InitializeComponent();
        }

        public FormEditor(DisplayForm form)
            : this() {
            
            setup = true;
            this.form = form;
            editor = new MasterDisplayEditor(form.Descriptor);
            table.Controls.Add(editor, 0, 0);
            if (editor.CurrentPane != null) {
                // NumericUpDown throws if Value falls outside its range, and the designer sets the
                // minimum to 1 for both boxes.
                columnBox.Value = (decimal)editor.CurrentPane.ColumnCount;
                rowBox.Value = (decimal)editor.CurrentPane.RowCount;
            }

            if (Descriptor.Buttons.Count > 0) {
                // Only the first button is shown and edited here.
                btn1Box.Text = Descriptor.Buttons[0].text;
            }

            setup = false;
        }

        private void columnBox_ValueChanged(object sender, EventArgs e) {
            if (setup || editor.CurrentPane == null)
                return;
            editor.CurrentPane.ColumnCount = (int)columnBox.Value;
        }

        private void rowBox_ValueChanged(object sender, EventArgs e) {
            if (setup || editor.CurrentPane == null)
                return;
            editor.CurrentPane.RowCount = (int)rowBox.Value;
        }

        private void btn1Box_TextChanged(object sender, EventArgs e) {
            if (setup)
                return;
            // Rebuilds the button list on each text change. It is cleared, then one DEButton with
            // index 0 is added unless the text is blank after trimming; for example, "  " leaves
            // no buttons. The untrimmed text is stored.
            Descriptor.Buttons.Clear();
            if (btn1Box.Text.Trim().Length > 0) {
                Descriptor.Buttons.Add(new DEButton(0, btn1Box.Text));
            }
        }
        
        private FormDescriptor Descriptor {
            get { return form.Descriptor; }
        }
    }

    public class MasterDisplayEditor : MasterDisplay {
        public MasterDisplayEditor(FormDescriptor descriptor) : base(descriptor, null) {
        }

        public override bool InDesign {
            get { return true; }
        }

        /// <summary>
        /// Each pane is built as a PaneEditor, so its containers get editors.
        /// </summary>
        protected override PaneDisplay NewPaneDisplay(FormPane pane) {
            return new PaneEditor(pane);
        }
    }

    public class PaneEditor : PaneDisplay {
        public PaneEditor(FormPane pane)
            : base(pane, null) {
        }

        /// <summary>
        /// Only Field and Browser containers have editors; any other type throws
        /// NotImplementedException.
        /// </summary>
        protected override System.Windows.Forms.Control GetContainer(BaseContainer container) {
            switch (container.Type) {
                case ContainerType.Field:
                    return new FieldEditor((FieldContainer)container);
                case ContainerType.Browser:
                    return new BrowserEditor((BrowserContainer)container);
                default:
                    throw new NotImplementedException("This container type has no editor implemented.");
            }
        }

        public override bool InDesign {
            get { return true; }
        }

        /// <summary>
        /// Each empty cell becomes an EmptyControl filling the cell, and its Add_Clicked event
        /// passes the new container to cntrl_ControlAdded.
        /// </summary>
        protected override System.Windows.Forms.Control GetEmptyCntrl(int row, int column) {
            EmptyControl control = new EmptyControl(row, column);
            control.Add_Clicked += new EmptyControl.AddedControlHandler(cntrl_ControlAdded);
            control.Dock = DockStyle.Fill;
            return control;
        }

        private void cntrl_ControlAdded(BaseContainer container) {
            // Appends the container to the pane's list, then calls Redraw.
            pane.Containers.Add(container);
            Redraw();
        }
    }
}
