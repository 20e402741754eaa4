/*
 * Shows audit trail records in a grid and lets the user filter, restyle, export, view and delete
 * them. The constructor restores the saved options and nine filter strings, then calls Fillgrid,
 * which asks buildWhere for a WHERE clause, loads and cleans the rows, renames the columns and
 * applies row shading and column visibility. The filter and settings dialogs change the shared
 * fields (filter1 to filter9, dispcolls, altgridrows) and then reapply them, and FormClosing saves
 * every one of those fields for the next session. Grid columns are reached by position 0 to 8 in
 * most places, so the table's column order must match the order used in Fillgrid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using JalleRio;

namespace RaldaZo
{
    /// <summary>
    /// Displays Current Audit Trail Data
    /// </summary>
    public partial class AuditData : Form
    {
        /// <summary>
        /// Controls built and wired by InitializeComponent in the designer part of this class; they
        /// exist only after the constructor has called it.
        /// </summary>
        private DataGridView dbgView;
        private Button btnSelect;
        private Button btnColumns;
        private Button btnFilter;
        private Button btnSend;
        private Button btnDelete;
        private Button btnClose;
        private Label lblSet;
        private Label lblNumber;
        private HelpProvider helpProvider;

        /// <summary>
        /// Bit mask of visible grid columns, one bit per column; 511 is 1+2+4+...+256, so by
        /// default all nine columns show.
        /// </summary>
        private int dispcolls = 511;
        private bool altgridrows = true;

        /// <summary>
        /// Each filter is "operator|value", with an optional third part "1" for case-sensitive
        /// matching on AUDIT_KEY and CHANGES; an empty or blank string means no condition for that
        /// column.
        /// </summary>
        private string filter1 = string.Empty;
        private string filter2 = string.Empty;
        private string filter3 = string.Empty;
        private string filter4 = string.Empty;
        private string filter5 = string.Empty;
        private string filter6 = string.Empty;
        private string filter7 = string.Empty;
        private string filter8 = string.Empty;
        private string filter9 = string.Empty;

        /// <summary>
        /// Constructor for form Audit Data
        /// </summary>
        public AuditData()
        {
            // Must come first: Fillgrid below reads and writes the grid and labels created here.
            InitializeComponent();

            // Set the options to the last saved values by the user
            bool.TryParse(Main.User().UserValue(UserItem.AuditAltUI), out altgridrows);

            // Unlike the bool above, whose TryParse sets altgridrows to false when the saved value
            // is missing or unreadable, this keeps the default of 511 unless the saved text
            // parses.
            int savedcols;
            if (int.TryParse(Main.User().UserValue(UserItem.AuditColsUI), out savedcols)) { dispcolls = savedcols; }

            //set the filters back to last saved values by the user
            filter1 = Main.User().UserValue(UserItem.AuditFilter1);
            // Whatever the user store returns becomes the filter string that buildWhere splits on
            // '|'.
            filter2 = Main.User().UserValue(UserItem.AuditFilter2);
            filter3 = Main.User().UserValue(UserItem.AuditFilter3);
            filter4 = Main.User().UserValue(UserItem.AuditFilter4);
            filter5 = Main.User().UserValue(UserItem.AuditFilter5);
            filter6 = Main.User().UserValue(UserItem.AuditFilter6);
            filter7 = Main.User().UserValue(UserItem.AuditFilter7);
            filter8 = Main.User().UserValue(UserItem.AuditFilter8);
            filter9 = Main.User().UserValue(UserItem.AuditFilter9);

            // Build and display the grid with the select and filter as applied by the user
            Fillgrid();
        }

        /// <summary>
        /// Rebuilds the whole grid from the database; the constructor runs it, and so does the
        /// filter dialog after OK.
        /// </summary>
        private void Fillgrid()
        {
            // Get the audit table
            string qry = "Select * from " + Main.DB.AuditTableName;
            // buildWhere returns either an empty string or a clause starting with " WHERE ", so it
            // can be appended directly.
            qry += buildWhere();
            // Newest records first, since IDX is ordered descending.
            qry += " ORDER BY IDX DESC";

            DataTable dt = Main.ADO().GetDataTable(qry);

            // The count is of rows returned after filtering, not of the whole table.
            lblNumber.Text = DRANERELStrings.GetResourceString(JalleRio.Properties.Resources.RowsSelected, dt.Rows.Count.ToString());

            // Time zone setting handed to StrToDateI so the stored DATE_TIME text is shown
            // adjusted.
            int tzadj = Main.Config().GetInt(CfgItem.TimeZone);

            foreach (DataRow dr in dt.Rows)
            {
                // Values are cleaned in the DataTable before binding, so the grid, the export and
                // the detail dialog all see trimmed text.
                dr["USER_NAME"] = dr["USER_NAME"].ToString().Trim();
                string tmp = dr["DATE_TIME"].ToString();
                dr["DATE_TIME"] = DRANERELStrings.StrToDateI(tmp, tzadj);
                dr["TABLE_NAME"] = dr["TABLE_NAME"].ToString().Trim();
                dr["AUDIT_KEY"] = dr["AUDIT_KEY"].ToString().Trim();
                // Stored change text uses the literal marker "[CR]" for line breaks; it is turned
                // back into CR LF for display.
                dr["CHANGES"] = dr["CHANGES"].ToString().Trim().Replace("[CR]", "\r\n");
            }

            // stuff the grid with the data
            dbgView.DataSource = dt;
            // Renamed after binding, so every later lookup by column name (btnSend_Click,
            // dbgView_CellMouseDoubleClick) must use these resource names, not the database names.
            dt.Columns["IDX"].ColumnName = JalleRio.Properties.Resources.AUDIT_IDX;
            dt.Columns["USER_NAME"].ColumnName = JalleRio.Properties.Resources.AUDIT_USER_NAME;
            dt.Columns["DATE_TIME"].ColumnName = JalleRio.Properties.Resources.AUDIT_DATE_TIME;
            dt.Columns["AUDIT_TYPE"].ColumnName = JalleRio.Properties.Resources.AUDIT_AUDIT_TYPE;
            dt.Columns["CONFIG_NO"].ColumnName = JalleRio.Properties.Resources.AUDIT_CONFIG_NO;
            dt.Columns["TABLE_NAME"].ColumnName = JalleRio.Properties.Resources.AUDIT_TABLE_NAME;
            dt.Columns["AUDIT_KEY"].ColumnName = JalleRio.Properties.Resources.AUDIT_AUDIT_KEY;
            dt.Columns["EVENT"].ColumnName = JalleRio.Properties.Resources.AUDIT_EVENT;
            dt.Columns["CHANGES"].ColumnName = JalleRio.Properties.Resources.AUDIT_CHANGES;

            //set column widths
            dbgView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // Programmatic sort mode means clicking the date header does not sort that column
            // automatically.
            dbgView.Columns[2].SortMode = DataGridViewColumnSortMode.Programmatic;
            dbgView.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[7].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[8].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            // The changes column gets a fixed 350 pixel width instead of sizing to its possibly
            // long multi-line text.
            dbgView.Columns[8].Width = 350;
            //commit the column widths as fixed
            for (int cix = 0; cix < dbgView.Columns.Count; ++cix)
            {
                // Reads the width the auto-size mode just produced and writes it back after
                // changing the mode, so the measured size is kept.
                int w = dbgView.Columns[cix].Width;
                dbgView.Columns[cix].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                dbgView.Columns[cix].Width = w;
            }

            // Shading and visibility are reapplied on every fill because a new DataSource creates
            // new grid rows and columns.
            altgrid(altgridrows); //alt grid
            SetColumns(dispcolls); //rows displayed
        }

        /// <summary>
        /// Turns the nine filter strings into one SQL condition list, joined with AND, and updates
        /// lblSet to show whether any filter is active.
        /// </summary>
        private string buildWhere()
        {
            string where = string.Empty;
            // Array position fixes the column: 0 IDX, 1 USER_NAME, 2 DATE_TIME, 3 AUDIT_TYPE, 4
            // CONFIG_NO, 5 TABLE_NAME, 6 AUDIT_KEY, 7 EVENT, 8 CHANGES.
            string[] filters = new string[] { filter1, filter2, filter3, filter4, filter5, filter6, filter7, filter8, filter9 };

            for (int ix = 0; ix < filters.Length; ix++)
            {
                if (filters[ix].Trim().Length > 0)
                {
                    // fbits[0] is the operator text and fbits[1] the value; a filter with no '|'
                    // is skipped entirely.
                    string[] fbits = filters[ix].Split(new char[] { '|' });
                    if (fbits.Length < 2)
                    { continue; }
                    // IDX is compared as text, so non-zero values are padded to ten digits to
                    // match how they are stored, e.g. "42" becomes "0000000042"; "0" is left as
                    // is, as in btnDelete_Click.
                    if (ix == 0 && fbits[1] != "0")
                    {
                        fbits[1] = fbits[1].PadLeft(10, '0');
                    }

                    // The separator is added before the column name, only when an earlier filter
                    // has already written a condition.
                    if (where.Length > 0)
                    {
                        where += " AND ";
                    }

                    switch (ix)
                    {
                        case 0:
                            where += "IDX ";
                            break;
                        case 1:
                            where += "USER_NAME ";
                            break;
                        case 2:
                            where += "DATE_TIME ";
                            // A value that parses as a date is rewritten through DateToStr and cut
                            // to its first 12 characters; if it does not parse, the exception is
                            // swallowed and the typed text is used unchanged.
                            try
                            {
                                DateTime dt = Convert.ToDateTime(fbits[1]);
                                fbits[1] = DRANERELStrings.DateToStr(dt).Substring(0, 12);
                            }
                            catch (Exception) { }
                            break;
                        case 3:
                            where += "AUDIT_TYPE ";
                            break;
                        case 4:
                            where += "CONFIG_NO ";
                            break;
                        case 5:
                            where += "UPPER(TABLE_NAME) ";
                            fbits[1] = fbits[1].ToUpper();
                            break;
                        case 6:
                            // A third part of "1" keeps the compare case-sensitive; anything else,
                            // or no third part, upper-cases both the column and the value.
                            if (fbits.Length > 2 && fbits[2] == "1")
                            { where += "AUDIT_KEY "; }
                            else
                            {
                                where += "UPPER(AUDIT_KEY) ";
                                fbits[1] = fbits[1].ToUpper();
                            }
                            break;
                        case 7:
                            where += "EVENT ";
                            break;
                        case 8:
                            if (fbits.Length > 2 && fbits[2] == "1")
                            { where += "CHANGES "; }
                            else
                            {
                                where += "UPPER(CHANGES) ";
                                fbits[1] = fbits[1].ToUpper();
                            }
                            break;
                    }

                    // Make a new search string with quotes doubled (where needed)
                    fbits[1] = Main.ADO().FixQuotes(fbits[1]);

                    // A config number is only written unquoted when it is a whole number
                    long confignum;
                    // numcol equals ix only for a CONFIG_NO value that parses as a long, e.g. "12"
                    // gives CONFIG_NO = 12, while "A1" gives CONFIG_NO = 'A1'; every other column
                    // is always quoted.
                    int numcol = (ix == 4 && long.TryParse(fbits[1], out confignum)) ? 4 : -1;

                    //Equals
                    if (fbits[0] == JalleRio.Properties.Resources.Equal)
                    {
                        // The operator branches compare fbits[0] with resource strings, so the
                        // operator text stored in a filter must match those resources exactly.
                        if (ix == numcol)
                        { where += @"= " + fbits[1]; }
                        else
                        { where += @"= '" + fbits[1] + @"'"; }
                    }
                    //Doesnt Equal
                    else if (fbits[0] == JalleRio.Properties.Resources.DoesntEqual)
                    {
                        if (ix == numcol)
                        { where += @"<> " + fbits[1]; }
                        else
                        { where += @"<> '" + fbits[1] + @"'"; }
                    }
                    //Greater Than
                    else if (fbits[0] == JalleRio.Properties.Resources.GreaterThan)
                    {
                        if (ix == numcol)
                        { where += @"> " + fbits[1]; }
                        else
                        { where += @"> '" + fbits[1] + @"'"; }
                    }
                    //Less Than
                    else if (fbits[0] == JalleRio.Properties.Resources.LessThan)
                    {
                        if (ix == numcol)
                        { where += @"< " + fbits[1]; }
                        else
                        { where += @"< '" + fbits[1] + @"'"; }
                    }
                    //Contains
                    else if (fbits[0] == JalleRio.Properties.Resources.Contains)
                    {
                        where += @"LIKE '%" + fbits[1] + @"%'";
                    }
                    //Doesnt Contain
                    else if (fbits[0] == JalleRio.Properties.Resources.DoesntContain)
                    {
                        where += @"NOT LIKE '%" + fbits[1] + @"%'";
                    }
                    //Use the passed value as is
                    else
                    {
                        // An operator that matches none of the resources is copied into the SQL as
                        // written, followed by the value.
                        if (ix == numcol)
                        { where += fbits[0] + @" " + fbits[1]; }
                        else
                        { where += fbits[0] + @" '" + fbits[1] + @"'"; }
                    }
                }
            }
            // The prefix is added only once, after all filters, so an empty result means no WHERE
            // at all.
            if (where.Length > 0)
            {
                where = " WHERE " + where;
                // lblSet is updated here as a side effect, so every Fillgrid refreshes the filter
                // status label.
                lblSet.Text = CfgStr.@set;
            }
            else
            {
                lblSet.Text = CfgStr.notset;
            }
            return where;
        }

        /// <summary>
        /// White rows alternating with light gray when true; all rows white when false.
        /// </summary>
        private void altgrid(bool dogrid)
        {
            if (dogrid)
            {
                //alt grid
                dbgView.RowsDefaultCellStyle.BackColor = Color.White;
                dbgView.AlternatingRowsDefaultCellStyle.BackColor = Color.LightGray;
            }
            else
            {
                //no alt grid
                dbgView.RowsDefaultCellStyle.BackColor = Color.White;
                dbgView.AlternatingRowsDefaultCellStyle.BackColor = Color.White;
            }
        }

        /// <summary>
        /// The filter dialog receives all nine current strings and, on OK, returns all nine; Cancel
        /// leaves the filters and grid untouched.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            //pass the values back as a string
            AuditFilter filterdlg = new AuditFilter(filter1, filter2, filter3, filter4, filter5, filter6, filter7, filter8, filter9, false);
            // Only OK triggers a new database query via Fillgrid.
            if (filterdlg.ShowDialog() == DialogResult.OK)
            {
                //get the values back as a string
                filter1 = filterdlg.Filter1();
                filter2 = filterdlg.Filter2();
                filter3 = filterdlg.Filter3();
                filter4 = filterdlg.Filter4();
                filter5 = filterdlg.Filter5();
                filter6 = filterdlg.Filter6();
                filter7 = filterdlg.Filter7();
                filter8 = filterdlg.Filter8();
                filter9 = filterdlg.Filter9();
                //fill the grid with the new filter
                Fillgrid();
            }
        }

        /// <summary>
        /// Changes only shading and column visibility; the data is not reloaded.
        /// </summary>
        private void btnColumns_Click(object sender, EventArgs e)
        {
            AuditSettings settingsdlg = new AuditSettings(dispcolls, altgridrows);
            if (settingsdlg.ShowDialog() == DialogResult.OK)
            {
                altgridrows = settingsdlg.AltGrid();
                altgrid(altgridrows);
                dispcolls = settingsdlg.DispColls();
                SetColumns(dispcolls);
            }
        }

        /// <summary>
        /// The dispcolls parameter hides the field of the same name, so setting it to 1 here does
        /// not change the saved value.
        /// </summary>
        private void SetColumns(int dispcolls)
        {
            //Set columns to display in datagrid
            if (dispcolls == 0) { dispcolls = 1; }
            // A mask of 0 is treated as 1 by the line above, so at least the IDX column stays
            // visible; each mask passed to BitIsSet maps to one column, e.g. 5 (1+4) shows columns
            // 0 and 2 only.
            if (DRANERELMath.BitIsSet(dispcolls, 1)) { dbgView.Columns[0].Visible = true; } else { dbgView.Columns[0].Visible = false; }
            if (DRANERELMath.BitIsSet(dispcolls, 2)) { dbgView.Columns[1].Visible = true; } else { dbgView.Columns[1].Visible = false; }
            if (DRANERELMath.BitIsSet(dispcolls, 4)) { dbgView.Columns[2].Visible = true; } else { dbgView.Columns[2].Visible = false; }
            if (DRANERELMath.BitIsSet(dispcolls, 8)) { dbgView.Columns[3].Visible = true; } else { dbgView.Columns[3].Visible = false; }
            if (DRANERELMath.BitIsSet(dispcolls, 16)) { dbgView.Columns[4].Visible = true; } else { dbgView.Columns[4].Visible = false; }
            if (DRANERELMath.BitIsSet(dispcolls, 32)) { dbgView.Columns[5].Visible = true; } else { dbgView.Columns[5].Visible = false; }
            if (DRANERELMath.BitIsSet(dispcolls, 64)) { dbgView.Columns[6].Visible = true; } else { dbgView.Columns[6].Visible = false; }
            if (DRANERELMath.BitIsSet(dispcolls, 128)) { dbgView.Columns[7].Visible = true; } else { dbgView.Columns[7].Visible = false; }
            if (DRANERELMath.BitIsSet(dispcolls, 256)) { dbgView.Columns[8].Visible = true; } else { dbgView.Columns[8].Visible = false; }
        }

        //note most lines did not use save userparam method, because saving the stuff only after the close, was not working.

        private void AuditData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each setting is passed to PortalMethod with the user object, user id, item name and
            // value, then also written into the in-memory user values; the same pair repeats for
            // all eleven settings.
            Object[] parms = { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditFilter1.ToString(), filter1 };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditFilter1, filter1);

            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditFilter2.ToString(), filter2 };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditFilter2, filter2);

            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditFilter3.ToString(), filter3 };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditFilter3, filter3);

            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditFilter4.ToString(), filter4 };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditFilter4, filter4);

            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditFilter5.ToString(), filter5 };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditFilter5, filter5);

            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditFilter6.ToString(), filter6 };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditFilter6, filter6);

            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditFilter7.ToString(), filter7 };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditFilter7, filter7);

            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditFilter8.ToString(), filter8 };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditFilter8, filter8);

            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditFilter9.ToString(), filter9 };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditFilter9, filter9);

            // The bool and the mask are saved as text, matching the TryParse calls in the
            // constructor that read them back.
            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditAltUI.ToString(), 
                                   altgridrows.ToString() };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditAltUI, altgridrows.ToString());

            parms = new Object[] { Main.User(), Main.User().UserValue(UserItem.UserID), UserItem.AuditColsUI.ToString(), 
                                   dispcolls.ToString() };
            Portal.PortalMethod(PortalType.User, "ttuol", parms);
            Main.User().SetUserValue(UserItem.AuditColsUI, dispcolls.ToString());
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Selects every row so Send to Editor or Delete can act on the whole filtered set.
            dbgView.SelectAll();
        }

        /// <summary>
        /// Writes the selected records as labelled, tab-aligned text to a temporary .txt file and
        /// opens it with Process.Start, which uses the program associated with that file type.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection selRows = dbgView.SelectedRows;
            string text = string.Empty;

            foreach (DataGridViewRow row in selRows)
            {
                DataGridViewCellCollection Dc = row.Cells;
                // Rows with no IDX value are skipped.
                if (Dc[0].Value == null)
                { continue; }
                text += JalleRio.Properties.Resources.AUDIT_IDX + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_IDX].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_USER_NAME + "\t" + Dc[JalleRio.Properties.Resources.AUDIT_USER_NAME].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_DATE_TIME + "\t" + Dc[JalleRio.Properties.Resources.AUDIT_DATE_TIME].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_AUDIT_TYPE + "\t" + Dc[JalleRio.Properties.Resources.AUDIT_AUDIT_TYPE].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_CONFIG_NO + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_CONFIG_NO].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_TABLE_NAME + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_TABLE_NAME].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_AUDIT_KEY + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_AUDIT_KEY].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_EVENT + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_EVENT].Value + "\r\n\r\n";
                // Any text from "Reason: " on is split off and shown last; e.g. "Size changed
                // Reason: typo" gives changes "Size changed" and the reason block "Reason"
                // followed by "typo" on the next line.
                string tmp = Dc[JalleRio.Properties.Resources.AUDIT_CHANGES].Value.ToString();
                string rsn = string.Empty;
                if (tmp.Contains("Reason: "))
                {
                    int px = tmp.IndexOf("Reason: ");
                    rsn = tmp.Substring(px);
                    // px - 1 also drops the character just before "Reason: "; when the text starts
                    // with the reason, there are no changes left to show.
                    if (px > 0)
                    { tmp = tmp.Substring(0, px - 1).Trim(); }
                    else { tmp = string.Empty; }
                    px = rsn.IndexOf(": ");
                    rsn = rsn.Substring(0, px) + "\r\n" + rsn.Substring(px + 2);
                }
                text += JalleRio.Properties.Resources.AUDIT_CHANGES + "\r\n" + tmp;
                if (rsn.Length > 0)
                {
                    text += "\r\n\r\n" + rsn;
                }
                // Three line breaks separate one record from the next in the exported file.
                text += "\r\n\r\n\r\n";
            }
            string txt = DRANERELStrings.GetTempFileName("adt", "txt");
            System.IO.File.WriteAllText(txt, text);
            Process.Start(txt);
        }

        /// <summary>
        /// Delete is reported as handled so the key never reaches the grid; deletion only happens
        /// through the Delete button and its confirmation.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete)
            {
                return true;
            }
            // Every other key returns false, so this override handles no other command keys.
            return false;

        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // A result of 1 is required to delete; the second button is the default, so pressing
            // Enter does not confirm.
            if (DRANERELMsg.ShowTwoButton(SysAdmin.AuditTrlDeleteOkay, JalleRio.Properties.Resources.OK,
                JalleRio.Properties.Resources.Cancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == 1)
            {
                //loop through the selected rows
                foreach (DataGridViewRow dbrow in dbgView.SelectedRows)
                {
                    //do a hard delete
                    string idx = dbrow.Cells[0].Value.ToString();
                    string table = Main.DB.AuditTableName;
                    string qry = string.Empty;
                    //IDX = 0 special case, otherwise must insure 10 chars to include padded leading zero
                    if (idx == @"0")
                    { qry = @"Delete from " + table + @" where IDX = '0'"; }
                    else
                    {
                        idx = Convert.ToInt64(idx).ToString("0000000000");
                        qry = @"Delete from " + table + @" where IDX = '" + idx + @"'";
                    }
                    Object[] parms = { Main.ADO(), qry };
                    // The delete statement goes through PortalMethod with the data access object;
                    // the grid row is then removed locally without reloading.
                    Object rv = Portal.PortalMethod(PortalType.Sql, "resit", parms);
                    // Remove the row 
                    dbgView.Rows.RemoveAt(dbrow.Index);
                }
            }
        }

        /// <summary>
        /// Opens one modal text dialog for each selected row, one after another, with the same
        /// layout as the exported text but no trailing record gap.
        /// </summary>
        private void dbgView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            //display the selected row
            DataGridViewSelectedRowCollection selRows = ((DataGridView)sender).SelectedRows;

            foreach (DataGridViewRow row in selRows)
            {
                DataGridViewCellCollection Dc = row.Cells;
                if (Dc[0].Value == null)
                { continue; }
                string text = JalleRio.Properties.Resources.AUDIT_IDX + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_IDX].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_USER_NAME + "\t" + Dc[JalleRio.Properties.Resources.AUDIT_USER_NAME].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_DATE_TIME + "\t" + Dc[JalleRio.Properties.Resources.AUDIT_DATE_TIME].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_AUDIT_TYPE + "\t" + Dc[JalleRio.Properties.Resources.AUDIT_AUDIT_TYPE].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_CONFIG_NO + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_CONFIG_NO].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_TABLE_NAME + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_TABLE_NAME].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_AUDIT_KEY + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_AUDIT_KEY].Value + "\r\n";
                text += JalleRio.Properties.Resources.AUDIT_EVENT + "\t\t" + Dc[JalleRio.Properties.Resources.AUDIT_EVENT].Value + "\r\n\r\n";
                // Same split at "Reason: " as in btnSend_Click, so both views show the reason on
                // its own lines.
                string tmp = Dc[JalleRio.Properties.Resources.AUDIT_CHANGES].Value.ToString();
                string rsn = string.Empty;
                if (tmp.Contains("Reason: "))
                {
                    int px = tmp.IndexOf("Reason: ");
                    rsn = tmp.Substring(px);
                    if (px > 0)
                    { tmp = tmp.Substring(0, px - 1).Trim(); }
                    else { tmp = string.Empty; }
                    px = rsn.IndexOf(": ");
                    rsn = rsn.Substring(0, px) + "\r\n" + rsn.Substring(px + 2);
                }
                text += JalleRio.Properties.Resources.AUDIT_CHANGES + "\r\n" + tmp;
                if (rsn.Length > 0)
                {
                    text += "\r\n\r\n" + rsn;
                }
                ViewTextDlg sdsd = new ViewTextDlg(text, "Audit Trail Record", true);
                DialogResult dr = sdsd.ShowDialog();
            }
        }

        /// <summary>
        /// Runs after the constructor's Fillgrid, when the form is loading, and sizes the columns
        /// again before they are fixed.
        /// </summary>
        private void AuditData_Load(object sender, EventArgs e)
        {
            //Set column widths
            dbgView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[7].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[8].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dbgView.Columns[8].Width = 350; //change column width from what it was for all cells, after all columns were painted.
            //Commit the column widths as fixed
            for (int cix = 0; cix < dbgView.Columns.Count; ++cix)
            {
                int w = dbgView.Columns[cix].Width;
                // Setting the mode to None after restoring each width fixes the sizes, so they no
                // longer change with the displayed cells.
                dbgView.Columns[cix].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dbgView.Columns[cix].Width = w;
            }
        }
    }
}
