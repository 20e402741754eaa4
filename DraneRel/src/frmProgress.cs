/*
 * Shows a fixed window with a status label and a progress bar that callers update directly.
 */
using System.Windows.Forms;

namespace DraneRel
{
    public partial class frmProgress : Form
    {
        public frmProgress()
        {
            InitializeComponent();
        }
        public void UpdateStatus(string lbl, int val)
        {
            // Values outside 0 to 100 leave the bar unchanged, but the label is still updated and
            // repainted at once.
            if (val >= 0 && val <= 100) {
                pgBar.Value = val;
            }
            lblProgress.Text = lbl;
            this.Invalidate();
            this.Update();
        }
        
        public void IncrementStatus() {
            if (pgBar.Value < 100) {
                pgBar.Value = pgBar.Value + 1;
            }
        }                
    }
}
