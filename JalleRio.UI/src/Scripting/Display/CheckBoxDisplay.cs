/*
 * Edits a boolean field with a single check box: the constructor reads the field's value and
 * caption, and UpdateContainer writes the checked state back as a bool.
 */
using System.Windows.Forms;

namespace JalleRio.Scripting.Display
{
    public partial class CheckBoxDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        FieldContainer fc;

        public CheckBoxDisplay(FieldContainer fc)
        {
            InitializeComponent();
            
            this.fc = fc;

            // Only a boxed true checks the box; null, false or a value that is not a bool leaves
            // it unchecked.
            if ((fc.value as bool?) == true)
                checkBox.Checked = true;
            if (fc.text != null)
                checkBox.Text = fc.text.ToString();
        }

        #region IContainerDisplay Members

        public void UpdateContainer()
        {
            fc.value = checkBox.Checked;
        }

        public string GetError()
        {
            return null;
        }

        public BaseContainer DispContainer
        {
            get { return fc; }
        }

        #endregion
    }
}
