/*
 * Shows a field's caption above a combo box filled from the field's items, and UpdateContainer
 * writes the box's text back to the field as a string. A list-only field with no items records an
 * error that GetError returns, while the control is still built and shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio.Scripting.Display
{
    public partial class DropDownDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        DropDownField field;
        string error;

        public DropDownDisplay()
        {
            InitializeComponent();
        }

        public DropDownDisplay(DropDownField ddf)
            : this()
        {
            field = ddf;
            
            if (field.text != null)
                label.Text = field.text.ToString(); 

            // Keeps the caption panel at its designer height so the combo box panel below takes
            // the remaining space.
            panel1.Resize += Panel1_Resize;

            if (ddf.items != null && ddf.items.Count > 0)
                cmboBox.Items.AddRange(ddf.items.Where(x => x != null).Select(x => x.ToString()).ToArray());

            if (ddf.Fieldtype == DEFieldType.dropdown_field)
            {
                if (cmboBox.Items.Count > 0)
                {
                    cmboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                }
                else
                {
                    error = "The drop down was set to display only a list, but no items are present.";
                }
            }

            // A null field value leaves the box empty. In list-only mode, text not among the items
            // does not select an entry.
            cmboBox.Text = Convert.ToString(field.value);
        }

        private void Panel1_Resize(object sender, EventArgs e)
        {
            // Setting Height raises Resize again, but the height is then 28, so the handler stops.
            if (panel1.Height != 28)
                panel1.Height = 28;
        }

        #region IContainerDisplay Members

        public void UpdateContainer()
        {
            field.value = cmboBox.Text;
        }

        public BaseContainer DispContainer
        {
            get { return field; }
        }

        public string GetError()
        {
            return error;
        }

        #endregion
    }
}
