using System;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    ///    Dialog for user to specify multiplier for data conversion and
    ///    for alternate units to show.
    /// </summary>
    public partial class ConvertDlg : Form
    {
        /// <summary>
        ///    Create dialog box to specify a data conversion multiplier.
        /// </summary>
        /// 
        /// <param name="mult">
        ///    Multiplier to use for conversion.
        /// </param>
        /// 
        /// <param name="unit">
        ///    Unit to display or empty if none specified.
        /// </param>
        /// 
        public ConvertDlg(double mult, string unit)
        {
            InitializeComponent();
            // Written with the current culture, the same one TryParse reads back.
            txtMult.Text = mult.ToString();
            txtUnit.Text = unit;
        }

        /// <summary>
        ///    Return the selected multiplier.
        /// </summary>
        /// 
        /// <returns>
        ///    The multiplier to use.
        /// </returns>
        /// 
        public double Multiplier()
        {
            double dMult;
            // Unparsable text returns 1.0, which leaves values unchanged.
            if (double.TryParse(txtMult.Text, out dMult))
            {
                return dMult;
            }
            else
                return 1.0;
        }

        /// <summary>
        ///    Return the selected unit of measure to display.
        /// </summary>
        /// 
        /// <returns>
        ///    Trimmed text of unit of measure to display.
        /// </returns>
        /// 
        public string Unit()
        {
            return txtUnit.Text.Trim();
        }

        private void txtMult_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double dMult;
            // Rejects text that is not a number, and zero; cancelling keeps focus in the box.
            if (!(double.TryParse(txtMult.Text, out dMult)) || dMult == 0)
            {
                lblErr.Visible = true;
                e.Cancel = true;
            }
        }

        private void txtMult_TextChanged(object sender, EventArgs e)
        {
            // Any edit hides the error until the next validation.
            if (lblErr.Visible)
            {
                lblErr.Visible = false;
            }
        }

        private void btnEx_Click(object sender, EventArgs e)
        {
            ConvertExamplesDlg converter = new ConvertExamplesDlg();
            if (converter.ShowDialog() == DialogResult.OK)
            {
                // The examples dialog supplies the multiplier as text. An empty unit from it keeps
                // the current one.
                txtMult.Text = converter.Multiplier();
                if (converter.Unit().Length > 0)
                {
                    txtUnit.Text = converter.Unit();
                }
            }
        }
    }
}
