using System;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    ///    Dialog for user to select a column of a spreadsheet.
    /// </summary>
    /// 
    /// <remarks>
    ///    A column is a subgroup of size 1.
    /// </remarks>
    /// 
    public partial class ColumnDlg : Form
    {
        /// <summary>
        /// Limit used when the caller passes no positive maxData.
        /// </summary>
        private int maxCol = 72;

        /// <summary>
        ///    Create dialog box to specify which column to hold.
        /// </summary>
        /// 
        /// <param name="value">
        ///    Selected column or -1 if split into columns.
        /// </param>
        /// 
        /// <param name="maxData">
        ///    Maximum number of columns for data collected.
        /// </param>
        /// 
        public ColumnDlg(int value, int maxData)
        {
            InitializeComponent();
            if (maxData > 0)
            {
                maxCol = maxData;
            }
            // Any value below -1 is treated like 0 and selects the grouping as collected. txtCol
            // gets "1" so switching to the column option starts from a valid entry.
            if (value == -1)
            {
                rbSplit.Checked = true;
                txtCol.Text = "1";
            }
            else if (value > 0)
            {
                rbCol.Checked = true;
                txtCol.Text = value.ToString();
            }
            else
            {
                rbNorm.Checked = true;
                txtCol.Text = "1";
            }
        }

        /// <summary>
        ///    Return the selection.
        /// </summary>
        /// 
        /// <returns>
        ///    Specifies as follows:
        ///    
        ///    -1 -- Split each column into its own subgroup
        ///    
        ///     0 -- Unit defined
        ///    
        ///     1 to maxCol -- Column to use as a group of size 1
        /// </returns>
        /// 
        public int Value()
        {
            if (rbSplit.Checked)
            {
                return -1;
            }
            else if (rbCol.Checked)
            {
                int col = 0;
                // Unparsable text returns 0, the same value as the grouping as collected.
                int.TryParse(txtCol.Text, out col);
                return col;
            }
            else
            {
                return 0;
            }
        }

        private void txtCol_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int iCol;
            if (rbCol.Checked)
            {
                // Checked only while the column option is on; accepts 1 to maxCol, e.g. 1 to 72 by
                // default. Cancelling keeps focus in the box.
                if (!(int.TryParse(txtCol.Text, out iCol) && iCol >= 1) || iCol > maxCol)
                {
                    lblErr.Visible = true;
                    e.Cancel = true;
                }
            }
        }

        private void txtCol_TextChanged(object sender, EventArgs e)
        {
            // Any edit hides the error until the next validation.
            if (lblErr.Visible)
            {
                lblErr.Visible = false;
            }
        }
    }
}
