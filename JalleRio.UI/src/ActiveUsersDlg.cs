using System;
using System.Data;
using System.Windows.Forms;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Summary description for ActiveUsersDlg.
    /// </summary>
    public partial class ActiveUsersDlg : Form
    {


        #region constructor

        /// <summary>
        /// Constructor for the Active Users dialog.
        /// </summary>
        /// <param name="hsiuc">The HSIUC short class.</param>
        /// <param name="allmods">True if active on any machine.</param>
        /// <param name="physID">This machine's unique ID.</param>
        /// 
        public ActiveUsersDlg(HSIUC hsiuc, bool allmods, string physID)
        {
            InitializeComponent();

            uc = hsiuc;
            allMods = allmods;

            lblMAC2.Text = physID;

            // A total of 1,000,000 or more counts as unlimited, and both labels then show that
            // text without asking for the reserved count. A total of 25, for example, is shown as
            // the number 25 next to the remaining reserved count.
            int totalLics = uc.TotalLicenses();
            if (totalLics >= 1000000)
            {
                lblTotal2.Text = Resources.UnlimitedLicenses;
                lblReserved2.Text = Resources.UnlimitedLicenses;
            }
            else
            {
                lblTotal2.Text = totalLics.ToString();
                lblReserved2.Text = uc.RemainingReservedLicenses().ToString();
            }
        }

        #endregion


        /// <summary>
        /// Fills the data grid with a list users.
        /// </summary>
        /// 
        private void lsubFillGrid()
        {
            // Clearing first keeps a refresh from adding the same users again.
            dataGrid.Rows.Clear();

            DataTable dt = uc.GetActive(allMods);

            // Assume all records are the same product type.
            if (dt.Rows.Count > 0)
            {
                // ucType comes from the first row only and is later passed when a seat is cleared.
                // An empty result keeps the previous value, which is 0 until a row has been seen.
                ucType = Convert.ToInt32(dt.Rows[0]["HSITYPE"]);
            }

            // Build array to pass to Rows.Add.
            for (var i = 0; i < dt.Rows.Count; ++i)
            {
                // Display the Name of the user followed by an asterisk for any users
                // who have reserved for the product.
                var userName = dt.Rows[i]["HSINAME"].ToString();
                if (Convert.ToBoolean(dt.Rows[i]["RESERVED"]))
                {
                    userName += " *";
                }

                // The order must match the grid columns. Clearing a seat reads Cells[1], so the
                // physical ID must stay second.
                string[] arr = { userName, dt.Rows[i]["PHYSID"].ToString(), dt.Rows[i]["WINNAME"].ToString(), dt.Rows[i]["HSIACTIVITY"].ToString() };
                // The ACTIVE text stored in the row's Tag is read back with Convert.ToBoolean in
                // showBSM, so it must stay convertible, such as "True" or "False".
                dataGrid.Rows.Add(arr);

                // Store the hidden value in the tag for future reference.
                dataGrid.Rows[dataGrid.Rows.Count - 1].Tag = dt.Rows[i]["ACTIVE"].ToString();
            }

            dataGrid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            lblActive2.Text = dt.Rows.Count.ToString();

        }

        /// <summary>
        /// Events event handler. Closes the dialog.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        /// 
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Events event handler. Refreshes the data grid.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        /// 
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            lsubFillGrid();
        }



        /// <summary>
        /// Check for Ctrl key being pressed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void activeUsersDlg_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                // KeyPreview lets the form see keys before the grid does. The flag records Ctrl
                // for the double-click that clears a seat.
                ctrlDown = true;
            }
        }


        /// <summary>
        /// Check for Ctrl key being released and/or F5.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void activeUsersDlg_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release drops the flag, so Ctrl must still be held during the double-click.
            ctrlDown = false;

            if (e.KeyCode == Keys.F5)
            {
                EventArgs arg = new EventArgs();
                btnRefresh_Click(sender, arg);
            }
        }



        /// <summary>
        /// Handles clearing an active user.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void dataGrid_DoubleClick(object sender, EventArgs e)
        {
            // The cast relies on the grid raising DoubleClick with mouse event arguments.
            var mouseE = (System.Windows.Forms.MouseEventArgs)e;

            if (ctrlDown && (mouseE.Button == MouseButtons.Left) && mouseE.Clicks > 1 && dataGrid.CurrentRow != null)
            {
                // Resetting the flag means each clear needs a fresh Ctrl key-down.
                ctrlDown = false;

                // We can't clear our own license.
                if (dataGrid.CurrentRow.Cells[1].Value.ToString() == Main.Workstation.PhysID)
                {
                    DRANERELMsg.Show(Resources.ClearUserNotAllowed);

                }
                else
                {
                    // Ask the user to confirm.
                    if (showBSM())
                    {
                        // Ask for a password if we haven't asked already.
                        if (!pw)
                        {
                            // The password result is kept for the life of the dialog. Once it is
                            // true, later clears skip both the password and the confirmation,
                            // because showBSM returns it at once.
                            pw = WinFunctions.CheckBackDoor();
                        }
                        if (pw)
                        {
                            object[] arr = { uc, ucType, dataGrid.CurrentRow.Cells[1].Value.ToString() };
                            // The arguments are the license object, the product type read from the
                            // grid, then the row's physical ID.
                            Portal.PortalMethod(PortalType.Legacy, "bvczk", arr);

                            // Refresh the data
                            btnRefresh_Click(sender, e);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Checks to see if we need to display the BSM message.
        /// </summary>
        private bool showBSM()
        {
            // Once the password has been accepted, no confirmation is asked.
            var blnRet = pw;

            if (dataGrid.CurrentRow == null)
            {
                return false;
            }

            if (!blnRet)
            {
                // Construct the message - If the user was active on a different version, display
                // the "not latest version" message.
                string msg = string.Empty;

                // The Tag holds the row's ACTIVE text; only when it converts to true is the
                // ClearUserBSM1 paragraph put first.
                if (Convert.ToBoolean(dataGrid.CurrentRow.Tag))
                {
                    msg = Resources.ClearUserBSM1 + "\n\n";
                }
                msg += DRANERELStrings.GetResourceString(Resources.ClearUserBSM2, "\n\n", "\n\n");

                blnRet = (DRANERELMsg.Show(msg, MessageBoxButtons.YesNo) == DialogResult.Yes);
            }

            return blnRet;
        }




    }
}
