/*
 * Lets the user choose a date period and encodes the choice as a pipe-separated string of period
 * code, specific code, start date and end date. The constructor decodes an incoming period string
 * into SavedValues, which holds the chosen type and constraint. SavedValues also remembers a list
 * position per constraint and a specific entry per period length, so the combo boxes can be
 * restored when the user switches between them. The selection handlers update those saved indices
 * where relevant, and each ends by calling updateTextHeader. updateTextHeader re-encodes the
 * controls through setValues and refreshes the example label from Period(). Callers preset the
 * dialog through the public setters and read the result through Period().
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using JalleRio.Statistics;

namespace JalleRio
{
    using System;
    using System.ComponentModel;
    using System.Drawing;

    public class PeriodDlg : Form
    {
        /// <summary>
        /// Period-length lists offered for each constraint: current for 0, previous or previousHide
        /// for 1, endingToday for 2, endingNow for 3 and specific for 4. Positions in these arrays
        /// are what the period combo box indices refer to.
        /// </summary>
        private string[] current;
        private string[] previous;
        /// <summary>
        /// Same as previous but without DayWithData. It is used when hideWithData is set, which
        /// moves every later entry one position earlier.
        /// </summary>
        private string[] previousHide;
        private string[] endingToday;
        private string[] endingNow;
        private string[] specific;
        /// <summary>
        /// Localized day names appended after the Previous list, so they occupy positions 10 to 16
        /// with the full list or 9 to 15 with the hidden one.
        /// </summary>
        private string[] previousDaysOfWeek;
        /// <summary>
        /// Encoded choice. Bits 12 and up hold the type: 0 default low to today, 4096 user select,
        /// 8192 all dates, 12288 fixed range. The constraint is shifted left by 6, and the stored
        /// period index sits in the low bits.
        /// </summary>
        private int period;
        /// <summary>
        /// For the Specific constraint, the chosen specific entry index is shifted left by 23 and
        /// ORed with the chosen year, or with 0 for the current year.
        /// </summary>
        private int spec;
        private PeriodDlg.SavedValues savedIndices;
        /// <summary>
        /// When set, DayWithData is left out of the Previous list, which changes how list positions
        /// map to stored indices.
        /// </summary>
        private bool hideWithData;
        private DateTime defaultLow;
        private DateTime startDate;
        private DateTime endDate;
        /// <summary>
        /// Today at 23:59:59.999, shown as the end of the default range.
        /// </summary>
        private DateTime endToday;
        private HSICfg cfg;
        private CalendarHelper calendarHelper;
        private RadioButton optDL2Today;
        private RadioButton optUser;
        private GroupBox grp1;
        private GroupBox grp2;
        private Label lblFrom;
        private ComboBox cboYear;
        private ComboBox cboSpecific;
        private ComboBox cboPeriod;
        private ComboBox cboConstraint;
        private Label lblConstraint;
        private Label lblPeriod;
        private RadioButton optRange;
        private RadioButton optAll;
        private Label lblFiscalWarning;
        private Button btnOK;
        private Button btnCancel;
        private Label lblFixed;
        private Button btnDateRangeSet;
        private Label lblDef;
        private System.Windows.Forms.Timer timer;
        private System.ComponentModel.IContainer components;
        private HelpProvider helpProvider;
        private Button btnMult;
        private Label lblExample;

        /// <summary>
        /// Chained constructor that also decides whether the Multiple button is shown; that button
        /// closes the dialog with DialogResult.Retry.
        /// </summary>
        public PeriodDlg(HSICfg config, string periodStr, bool dataEntry, bool showMultButton, int hideData = 0)
            : this(config, periodStr, dataEntry, hideData)
        {
            this.btnMult.Visible = showMultButton;
        }

            /// <summary>
            /// hideData nonzero hides DayWithData. dataEntry drops the Previous and Specific
            /// constraints and disables the fixed range option and its Set button.
            /// </summary>
            public PeriodDlg(HSICfg config, string periodStr, bool dataEntry, int hideData = 0)
        {
            current = new string[5]
            {
                DateStr.Day,
                DateStr.Week,
                DateStr.Month,
                DateStr.Quarter,
                DateStr.Year
            };
            previous = new string[10]
            {
                DateStr.Day,
                DateStr.DayWithData,
                DateStr.TwoDays,
                DateStr.SevenDays,
                DateStr.Week,
                DateStr.Month,
                DateStr.Quarter,
                DateStr.ThreeMonths,
                DateStr.SixMonths,
                DateStr.Year
            };
            previousHide = new string[9]
            {
                DateStr.Day,
                DateStr.TwoDays,
                DateStr.SevenDays,
                DateStr.Week,
                DateStr.Month,
                DateStr.Quarter,
                DateStr.ThreeMonths,
                DateStr.SixMonths,
                DateStr.Year
            };
            endingToday = new string[5]
            {
                DateStr.Week,
                DateStr.Month,
                DateStr.Quarter,
                DateStr.SixMonths,
                DateStr.Year
            };
            specific = new string[4]
            {
                DateStr.Week,
                DateStr.Month,
                DateStr.Quarter,
                DateStr.Year
            };
            previousDaysOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            period = 0;
            spec = 0;
            hideWithData = false;
            components = null;
            this.InitializeComponent();
            // Set after InitializeComponent and before any list is built, since updatePeriod,
            // getRealIndex and setValues all read it.
            hideWithData = hideData != 0;
            calendarHelper = new CalendarHelper(CalendarConfig.LoadDefaults(config));
            // Each item carries its constraint number as data, so constraintIndex reads that
            // number rather than the list position; the two differ when Previous is omitted.
            this.cboConstraint.Items.Add((object)new ListItem((object)DateStr.Current, (object)0));
            if (!dataEntry)
                this.cboConstraint.Items.Add((object)new ListItem((object)DateStr.Previous, (object)1));
            this.cboConstraint.Items.Add((object)new ListItem((object)DateStr.EndingToday, (object)2));
            this.cboConstraint.Items.Add((object)new ListItem((object)DateStr.EndingNow, (object)3));
            if (dataEntry)
            {
                this.optRange.Enabled = false;
                this.btnDateRangeSet.Enabled = false;
            }
            else
                this.cboConstraint.Items.Add((object)new ListItem((object)DateStr.Specific, (object)4));
            this.cfg = config;
            this.defaultLow = this.cfg.GetDate(CfgItem.defaultlowdate);
            this.endToday = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 23, 59, 59, 999);
            HSIStrings.ParsePeriodStr(periodStr, out period, out spec, out startDate, out endDate, this.defaultLow);
            // Strings that do not start with the fixed-range type 12288 have both dates shifted by
            // the configured offset in minutes. An offset of 720 or more also moves them back a
            // day, so an offset of 720 gives a net shift of 12 hours earlier.
            if (periodStr.IndexOf("12288|") != 0)
            {
                int int32 = this.cfg.GetInt(CfgItem.periodoffset);
                this.startDate = this.startDate.AddMinutes((double)int32);
                this.endDate = this.endDate.AddMinutes((double)int32);
                if (int32 >= 720)
                {
                    this.startDate = this.startDate.AddDays(-1.0);
                    this.endDate = this.endDate.AddDays(-1.0);
                }
            }
            // Built here rather than with the other lists because its first entry needs the
            // configured hour count from cfg.
            this.endingNow = new string[2]
            {
                HSIStrings.GetResourceString(DateStr.LastNHours, cfg.GetCfgStr(CfgItem.lasthr)),
                DateStr.Last24Hours
            };
            this.savedIndices = new PeriodDlg.SavedValues(period, spec);
            this.cboYear.Items.Add((object)DateStr.CurrYear);
            // Item 0 stands for the current year, followed by the current year and the ten before
            // it, 11 years in all.
            for (int year = DateTime.Now.Year; year >= DateTime.Now.Year - 10; --year)
                this.cboYear.Items.Add((object)year.ToString());
            // Type 0 (default low to today) checks no radio button here.
            switch (savedIndices.TypeIndex)
            {
                case 1:
                    this.optUser.Checked = true;
                    break;
                case 2:
                    this.optAll.Checked = true;
                    break;
                case 3:
                    this.optRange.Checked = true;
                    break;
            }
            // Selects the constraint by its data value, not by its position.
            foreach (object obj in this.cboConstraint.Items)
            {
                ListItem listItem = (ListItem)obj;
                if (Convert.ToInt32(listItem.Data()) == this.savedIndices.ConstraintIndex)
                {
                    this.cboConstraint.SelectedItem = obj;
                    break;
                }
            }
            // The saved constraint is absent when it is not in the list, such as Previous or
            // Specific under dataEntry. In that case the code falls back to the first item and the
            // first period.
            if (this.constraintIndex() == -1)
            {
                this.cboConstraint.SelectedIndex = 0;
                this.savedIndices.PeriodIndex = 0;
            }
            // Builds the period list for the selected constraint before the saved period index is
            // applied on the next line. The handler selects the position remembered for that
            // constraint, which is still 0 at this point.
            this.cboConstraint_SelectedIndexChanged((object)this.cboConstraint, new EventArgs());
            // getRealIndex turns the stored index into a list position; for example, stored 1
            // under Previous becomes position 4 (Week) in the full list.
            this.cboPeriod.SelectedIndex = this.getRealIndex(this.savedIndices.PeriodIndex);
            this.setYearIndex(this.savedIndices.ConstraintIndex);
            // lowdatemode 1 shows a rolling range ending now, which timer_Tick keeps current.
            // Otherwise the label shows a fixed range from defaultLow to the end of today.
            if (this.cfg.GetInt(CfgItem.lowdatemode) == 1)
                this.lblDef.Text = HSIStrings.GetResourceString(Properties.Resources.To, this.calendarHelper.SubtractedDate(DateTime.Now).ToShortDateString(), DateTime.Now.ToShortDateString());
            else
                this.lblDef.Text = HSIStrings.GetResourceString(Properties.Resources.To, this.defaultLow.ToShortDateString(), this.endToday.ToShortDateString());
            this.lblFixed.Text = HSIStrings.GetResourceString(Properties.Resources.To, this.startDate.ToShortDateString(), this.endDate.ToShortDateString());
            this.btnDateRangeSet.Text = DateStr.Set;
            // The fiscal note appears only for a positive FiscalPeriodType. Type 3 names the
            // fiscal end month; other types show the full fiscal end date.
            if (this.cfg.GetInt(CfgItem.FiscalPeriodType) <= 0)
                return;
            this.lblFiscalWarning.Visible = true;
            if (this.cfg.GetInt(CfgItem.FiscalPeriodType) == 3)
            {
                int month = this.cfg.GetDate(CfgItem.FiscalEnd).Month;
                this.lblFiscalWarning.Text = HSIStrings.GetResourceString(DateStr.FiscalMonth, this.getMonths()[month - 1]);
            }
            else
                this.lblFiscalWarning.Text = HSIStrings.GetResourceString(DateStr.FiscalYear, this.cfg.GetDate(CfgItem.FiscalEnd).ToString("d"));
        }

        /// <summary>
        /// Converts a stored period index into a position in the period combo box by reversing the
        /// remapping setValues applies. Only TypeIndex 1 with constraint 1 or 2 remaps; every other
        /// case returns the index unchanged.
        /// </summary>
        private int getRealIndex(int periodIndex)
        {
            if (this.savedIndices.TypeIndex == 1 && this.savedIndices.ConstraintIndex == 1)
            {
                // With the hidden list, stored 1 to 13 sit two places later (stored 1 becomes
                // position 3, Week), and stored 15 and 16 become positions 1 and 2.
                if (this.hideWithData)
                {
                    if (periodIndex > 0 && periodIndex < 14)
                        return periodIndex + 2;
                    if (periodIndex > 14 && periodIndex < 17)
                        return periodIndex - 14;
                    return periodIndex;
                }
                else
                {
                    // With the full list, stored 1 to 13 move three places later, and stored 14 to
                    // 16 become positions 1 to 3 (DayWithData, TwoDays, SevenDays).
                    if (periodIndex > 0 && periodIndex < 14)
                        return periodIndex + 3;
                    if (periodIndex > 13 && periodIndex < 17)
                        return periodIndex - 13;
                    return periodIndex;
                }
            }
            else if (this.savedIndices.TypeIndex == 1 && this.savedIndices.ConstraintIndex == 2)
            {
                // The endingToday list has SixMonths at position 3 and Year at 4, while the stored
                // indices are the other way round, so 3 and 4 swap.
                switch (periodIndex)
                {
                    case 3:
                        return 4;
                    case 4:
                        return 3;
                    default:
                        return periodIndex;
                }
            }
            else
                return periodIndex;
        }

        /// <summary>
        /// Acts only when given constraint 4. A saved year of 0 selects the current-year item; any
        /// other year selects the item whose text matches it exactly.
        /// </summary>
        private void setYearIndex(int contsraint)
        {
            if (contsraint != 4)
                return;
            if (this.savedIndices.SpecificYear == 0)
                this.cboYear.SelectedIndex = 0;
            else
                this.cboYear.SelectedIndex = WinFunctions.FindStringExactCaseSensitive(this.cboYear, this.savedIndices.SpecificYear.ToString());
        }

        /// <summary>
        /// Enables the type and length controls only while user select is checked, and the default
        /// label, fixed label and Set button only with their own options. The specific and year
        /// boxes are re-enabled only when the constraint is Specific.
        /// </summary>
        private void radio_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optUser.Checked)
            {
                if (this.constraintIndex() == 4)
                    this.updateSpecificSection(true);
            }
            else
            {
                this.cboSpecific.Enabled = false;
                this.cboYear.Enabled = false;
            }
            this.cboConstraint.Enabled = this.optUser.Checked;
            this.cboPeriod.Enabled = this.optUser.Checked;
            this.lblConstraint.Enabled = this.optUser.Checked;
            this.lblPeriod.Enabled = this.optUser.Checked;
            this.lblFiscalWarning.Enabled = this.optUser.Checked;
            this.lblDef.Enabled = this.optDL2Today.Checked;
            this.lblFixed.Enabled = this.optRange.Checked;
            this.btnDateRangeSet.Enabled = this.optRange.Checked;
            this.updateTextHeader();
        }

        /// <summary>
        /// Opens the date picker on the current range. On cancel the dates are kept, but the label
        /// and example are refreshed either way.
        /// </summary>
        private void btnDateRangeSet_Click(object sender, EventArgs e)
        {
            DatesDlg datesDlg = new DatesDlg(this.startDate, this.endDate, true, this.cfg.GetInt(CfgItem.SixDays));
            if (datesDlg.ShowDialog() == DialogResult.OK)
            {
                this.startDate = datesDlg.StartDate();
                this.endDate = datesDlg.EndDate();
            }
            this.lblFixed.Text = HSIStrings.GetResourceString(Properties.Resources.To, this.startDate.ToShortDateString(), this.endDate.ToShortDateString());
            this.updateTextHeader();
        }

        /// <summary>
        /// Rebuilds the period list for the new constraint and restores the position remembered for
        /// it, so switching to another constraint and back returns to the earlier choice.
        /// </summary>
        private void cboConstraint_SelectedIndexChanged(object sender, EventArgs e)
        {
            int num = this.constraintIndex();
            this.savedIndices.ConstraintIndex = num;
            this.updatePeriod();
            this.cboPeriod.SelectedIndex = this.savedIndices.PeriodIndices[num];
            this.updateTextHeader();
        }

        /// <summary>
        /// Remembers the position for the current constraint. Under Specific it rebuilds the
        /// specific list for the new length and restores its remembered entry, except for Year,
        /// which has no specific entry.
        /// </summary>
        private void cboPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.savedIndices.PeriodIndices[this.savedIndices.ConstraintIndex] = this.cboPeriod.SelectedIndex;
            if (this.cboPeriod.SelectedIndex >= 0 && string.Compare(this.cboConstraint.Text, DateStr.Specific) == 0)
            {
                this.updateSpecificEntries();
                if (string.Compare(this.cboConstraint.Text, DateStr.Specific) != 0 || string.Compare(this.cboPeriod.Text, DateStr.Year) != 0)
                    this.cboSpecific.SelectedIndex = this.savedIndices.SpecificNumberIndex[this.cboPeriod.SelectedIndex];
                this.setYearIndex(this.cboSpecific.SelectedIndex);
            }
            this.updateTextHeader();
        }

        /// <summary>
        /// Remembers the specific entry per period-length position, which updateSpecificEntries
        /// uses again later.
        /// </summary>
        private void cboSpecific_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.savedIndices.SpecificNumberIndex[this.cboPeriod.SelectedIndex] = this.cboSpecific.SelectedIndex;
            this.updateTextHeader();
        }

        /// <summary>
        /// Item 0 is the current year and is stored as 0; any other item is parsed as the year
        /// number.
        /// </summary>
        private void cboYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.constraintIndex() == 4)
            {
                if (this.cboYear.SelectedIndex == 0)
                    this.savedIndices.SpecificYear = 0;
                else
                    this.savedIndices.SpecificYear = Convert.ToInt32(this.cboYear.Text);
            }
            this.updateTextHeader();
        }

        /// <summary>
        /// Re-encodes the controls first so the example label reflects the current selection. For
        /// all dates the label shows the option text without its mnemonic ampersand.
        /// </summary>
        private void updateTextHeader()
        {
            this.setValues();
            if (this.optAll.Checked)
                this.lblExample.Text = this.optAll.Text.Replace("&", "");
            else
                UpdateExampleText();
        }

        /// <summary>
        /// Clearing the items drops the selection, so the old text is kept first. After the list
        /// for the constraint is filled, that entry is selected again if it exists at position 1 or
        /// later; position 0 is not reselected here.
        /// </summary>
        private void updatePeriod()
        {
            string text = this.cboPeriod.Text;
            this.cboPeriod.Items.Clear();
            switch (this.constraintIndex())
            {
                case 0:
                    this.updateSpecificSection(false);
                    this.cboPeriod.Items.AddRange((object[])this.current);
                    break;
                case 1:
                    this.updateSpecificSection(false);
                    if (this.hideWithData)
                        this.cboPeriod.Items.AddRange((object[])this.previousHide);
                    else
                        this.cboPeriod.Items.AddRange((object[])this.previous);
                    // Day names follow the period lengths, so they come after Year in the list.
                    this.cboPeriod.Items.AddRange((object[])this.previousDaysOfWeek);
                    int int32 = this.cfg.GetInt(CfgItem.FiscalPeriodType);
                    if (int32 == 1 || int32 == 2)
                    {
                        // For fiscal period types 1 and 2, the Month entry is relabelled
                        // with the fiscal month text.
                        this.cboPeriod.Items[this.cboPeriod.Items.IndexOf(DateStr.Month)] = DateStr.MonthFiscal;
                        break;
                    }
                    break;
                case 2:
                    this.updateSpecificSection(false);
                    this.cboPeriod.Items.AddRange((object[])this.endingToday);
                    break;
                case 3:
                    this.updateSpecificSection(false);
                    this.cboPeriod.Items.AddRange((object[])this.endingNow);
                    break;
                // Specific is the only constraint that keeps the specific section enabled. It
                // selects the remembered length before filling the specific entries, because
                // updateSpecificEntries branches on that selection.
                case 4:
                    this.cboPeriod.Items.AddRange((object[])this.specific);
                    this.cboPeriod.SelectedIndex = this.savedIndices.PeriodIndices[this.constraintIndex()];
                    this.updateSpecificSection(true);
                    break;
            }
            if (string.IsNullOrEmpty(text))
                return;
            int exact = this.cboPeriod.FindStringExact(text);
            if (exact <= 0)
                return;
            this.cboPeriod.SelectedIndex = exact;
        }

        private void updateSpecificSection(bool specific)
        {
            if (specific)
            {
                this.cboSpecific.Enabled = true;
                this.cboYear.Enabled = true;
                this.updateSpecificEntries();
            }
            else
            {
                this.cboYear.Enabled = false;
                this.cboSpecific.Enabled = false;
                this.lblFrom.Enabled = false;
            }
        }

        /// <summary>
        /// Fills the specific list for the selected length: weeks 1 to 52, months as names or
        /// numbers, and quarters 1 to 4. Year leaves the list empty and disables the box. It then
        /// restores the remembered entry and the year.
        /// </summary>
        private void updateSpecificEntries()
        {
            this.cboSpecific.Items.Clear();
            this.lblFrom.Enabled = true;
            this.cboSpecific.Enabled = true;
            switch (this.cboPeriod.SelectedIndex)
            {
                case 0:
                    for (int index = 1; index <= 52; ++index)
                        this.cboSpecific.Items.Add((object)index.ToString());
                    break;
                case 1:
                    // Month names are used only under user select with fiscal type 0 or 3; other
                    // fiscal types get month numbers 1 to 12.
                    int type = this.cfg.GetInt(CfgItem.FiscalPeriodType);
                    if (this.optUser.Checked && (type == 0 || type == 3))
                    {
                        this.cboSpecific.Items.AddRange((object[])this.getMonths());
                        break;
                    }
                    object[] objArray = new object[12];
                    for (int index = 1; index <= 12; ++index)
                        objArray[index - 1] = (object)index;
                    this.cboSpecific.Items.AddRange(objArray);
                    break;
                case 2:
                    this.cboSpecific.Items.AddRange((object[])new string[4]
                    {
                        "1",
                        "2",
                        "3",
                        "4"
                    });
                    break;
                case 3:
                    this.lblFrom.Enabled = false;
                    this.cboSpecific.Enabled = false;
                    break;
            }
            if (!(this.cboPeriod.Text == DateStr.Year))
                this.cboSpecific.SelectedIndex = this.savedIndices.SpecificNumberIndex[this.cboPeriod.SelectedIndex];
            this.setYearIndex(this.constraintIndex());
        }

        /// <summary>
        /// Encodes the controls into period and spec. For example, user select with Ending today
        /// and Year at position 4 gives 4096 | (2 &lt;&lt; 6) | 3 = 4227.
        /// </summary>
        private void setValues()
        {
            this.spec = 0;
            if (this.optDL2Today.Checked)
            {
                this.period = 0;
            }
            else
            {
                if (this.optUser.Checked)
                {
                    this.period = 4096;
                    this.period |= this.constraintIndex() << 6;
                    int index = this.cboPeriod.SelectedIndex;
                    if (this.constraintIndex() == 4)
                    {
                        // The Year length disables cboSpecific, which leaves the upper spec bits
                        // at zero. Year item 0 (current year) leaves the low bits at zero.
                        if (this.cboSpecific.Enabled)
                            this.spec = this.cboSpecific.SelectedIndex << 23;
                        if (this.cboYear.SelectedIndex > 0)
                            this.spec |= Convert.ToInt32(this.cboYear.Text);
                    }
                    else if (this.constraintIndex() == 1)
                    {
                        // Inverse of getRealIndex. In the hidden list, positions 1 and 2 become 15
                        // and 16 and positions 3 to 15 become 1 to 13. In the full list, positions
                        // 1 to 3 become 14 to 16 and 4 to 16 become 1 to 13. Position 0 stays 0.
                        int selected = this.cboPeriod.SelectedIndex;
                        if (this.hideWithData)
                        {
                            if (selected > 0 && selected < 3)
                                index = selected + 14;
                            else if (selected > 2 && selected < 16)
                                index = selected - 2;
                        }
                        else
                        {
                            if (selected > 0 && selected < 4)
                                index = selected + 13;
                            else if (selected > 3 && selected < 17)
                                index = selected - 3;
                        }
                    }
                    else if (this.constraintIndex() == 2)
                    {
                        if (this.cboPeriod.SelectedIndex == 4)
                            index = 3;
                        else if (this.cboPeriod.SelectedIndex == 3)
                            index = 4;
                    }
                    this.period |= index;
                }
                else if (this.optAll.Checked)
                    this.period = 8192;
                else if (this.optRange.Checked)
                    this.period = 12288;
            }
        }

        /// <summary>
        /// Month names in the current culture; year 1 only serves as a base for building each
        /// month's date.
        /// </summary>
        private string[] getMonths()
        {
            List<string> stringList = new List<string>();
            for (int month = 1; month <= 12; ++month)
                stringList.Add(new DateTime(1, month, 1).ToString("MMMM"));
            return stringList.ToArray();
        }

        public DateTime StartDate
        {
            set { this.startDate = value; }
        }

        public DateTime EndDate
        {
            set { this.endDate = value; }
        }

        /// <summary>
        /// The order here is 0 default, 1 fixed range, 2 all dates, 3 user select. This differs
        /// from the type bits in period, where 1 is user select and 3 is fixed range.
        /// </summary>
        public int PeriodRadioBtn
        {
            set
            {
                switch (value)
                {
                    case 0:
                        this.optDL2Today.Checked = true;
                        break;
                    case 1:
                        this.optRange.Checked = true;
                        break;
                    case 2:
                        this.optAll.Checked = true;
                        break;
                    case 3:
                        this.optUser.Checked = true;
                        break;
                }
                this.setValues();
            }
        }

        /// <summary>
        /// The setter takes a list position, not a constraint data value, and accepts only 0 to 3;
        /// any other value selects the first item.
        /// </summary>
        public int PeriodTimeConstraint
        {
            get { return this.savedIndices.ConstraintIndex; }
            set
            {
                if (value > -1 && value < 4)
                    this.cboConstraint.SelectedIndex = value;
                else
                    this.cboConstraint.SelectedIndex = 0;
                this.updatePeriod();
                this.setValues();
            }
        }

        /// <summary>
        /// The setter maps a shared division code to a list position for the current constraint.
        /// Under Previous with the full list, 1 to 4 give Week, Month, Quarter and Year, and 5 and
        /// 6 give ThreeMonths and SixMonths. Codes 9 to 15 give the day names, 16 to 18 give
        /// DayWithData, TwoDays and SevenDays, and 7 and 8 fall back to Day. Under Ending now, 7
        /// and 8 give positions 0 and 1.
        /// </summary>
        public int PeriodDivision
        {
            get { return this.cboPeriod.SelectedIndex; }
            set
            {
                if (value < 0 || value > 18)
                    this.cboPeriod.SelectedIndex = 0;
                else if (this.PeriodTimeConstraint == 0 && value <= 4)
                    this.cboPeriod.SelectedIndex = value;
                else if (this.PeriodTimeConstraint == 1 && value <= 18)
                {
                    int num = 0;
                    switch (value)
                    {
                        case 0:
                            num = 0;
                            break;
                        case 1:
                            num = 4;
                            break;
                        case 2:
                            num = 5;
                            break;
                        case 3:
                            num = 6;
                            break;
                        case 4:
                            num = 9;
                            break;
                        case 5:
                            num = 7;
                            break;
                        case 6:
                            num = 8;
                            break;
                        case 7:
                            num = 0;
                            break;
                        case 8:
                            num = 0;
                            break;
                        case 16:
                            num = 1;
                            break;
                        case 17:
                            num = 2;
                            break;
                        case 18:
                            num = 3;
                            break;
                        default:
                            if (value >= 9 && value <= 15)
                            {
                                num = value + 1;
                                break;
                            }
                            break;
                    }
                    this.cboPeriod.SelectedIndex = num;
                }
                else if (this.PeriodTimeConstraint == 2 && value >= 1 && value <= 6)
                {
                    // Under Ending today, 1 to 3 give Week, Month and Quarter, 6 gives SixMonths,
                    // and 4 or 5 give Year.
                    if (value <= 3)
                        this.cboPeriod.SelectedIndex = value - 1;
                    else if (value == 6)
                        this.cboPeriod.SelectedIndex = 3;
                    else
                        this.cboPeriod.SelectedIndex = 4;
                }
                else if (this.PeriodTimeConstraint == 3 && value >= 7 && value <= 8)
                    this.cboPeriod.SelectedIndex = value - 7;
                else
                    this.cboPeriod.SelectedIndex = 0;
                this.setValues();
            }
        }

        /// <summary>
        /// Returns period|spec|start|end, with the dates converted by HSIStrings.DateToLong.
        /// Default and all dates with spec 0 carry 0 for both dates. Code 4174 is 4096 + (1
        /// &lt;&lt; 6) + 14, the stored index of DayWithData under Previous; its range runs from
        /// two days before endDate to one day before.
        /// </summary>
        public string Period()
        {
            if ((this.period == 0 || this.period == 8192) && this.spec == 0)
                return this.period.ToString() + "|" + this.spec.ToString() + "|0|0";
            if (this.period == 4174)
                return this.period.ToString() + "|" + this.spec.ToString() + "|" + HSIStrings.DateToLong(this.endDate.AddDays(-2.0)).ToString() + "|" + HSIStrings.DateToLong(this.endDate.AddDays(-1.0)).ToString();
            return this.period.ToString() + "|" + this.spec.ToString() + "|" + HSIStrings.DateToLong(this.startDate).ToString() + "|" + HSIStrings.DateToLong(this.endDate).ToString();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The button's DialogResult closes the dialog; this handler only makes sure period and
        /// spec match the controls before the caller reads Period().
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.setValues();
        }

        /// <summary>
        /// Returns the selected item's constraint number, or -1 when nothing is selected.
        /// </summary>
        private int constraintIndex()
        {
            if (this.cboConstraint.SelectedItem == null)
                return -1;
            return Convert.ToInt32(((ListItem)this.cboConstraint.SelectedItem).Data());
        }

        /// <summary>
        /// Runs every 10 seconds (interval 10000 ms) so a rolling default range and the example
        /// stay current while the dialog is open.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (this.cfg.GetInt(CfgItem.lowdatemode) == 1)
                this.lblDef.Text = HSIStrings.GetResourceString(Properties.Resources.To, this.calendarHelper.SubtractedDate(DateTime.Now).ToShortDateString(), DateTime.Now.ToShortDateString());
            UpdateExampleText();
        }

        /// <summary>
        /// Builds an HSIPeriod from the string Period() currently returns and shows its display
        /// text.
        /// </summary>
        private void UpdateExampleText()
        {
            var hsiPeriod = new HSIPeriod(this.cfg, this.Period());
            this.lblExample.Text = hsiPeriod.DisplayString();
        }

            protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer starts enabled. OK and Cancel set the dialog result and act as the accept and
        /// cancel buttons. Multiple returns DialogResult.Retry and starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = (IContainer)new Container();
            this.optDL2Today = new RadioButton();
            this.optUser = new RadioButton();
            this.grp1 = new GroupBox();
            this.cboYear = new ComboBox();
            this.lblFrom = new Label();
            this.cboSpecific = new ComboBox();
            this.grp2 = new GroupBox();
            this.lblFiscalWarning = new Label();
            this.lblConstraint = new Label();
            this.lblPeriod = new Label();
            this.cboPeriod = new ComboBox();
            this.cboConstraint = new ComboBox();
            this.optRange = new RadioButton();
            this.optAll = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblFixed = new Label();
            this.btnDateRangeSet = new Button();
            this.lblDef = new Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.helpProvider = new HelpProvider();
            this.btnMult = new Button();
            this.lblExample = new Label();
            this.grp1.SuspendLayout();
            this.grp2.SuspendLayout();
            this.SuspendLayout();
            this.optDL2Today.AutoSize = true;
            this.optDL2Today.Location = new Point(28, 22);
            this.optDL2Today.Name = "optDL2Today";
            this.optDL2Today.Size = new Size(139, 17);
            this.optDL2Today.TabIndex = 0;
            this.optDL2Today.TabStop = true;
            this.optDL2Today.Text = "&Default low to today";
            this.optDL2Today.UseVisualStyleBackColor = true;
            this.optDL2Today.CheckedChanged += new EventHandler(this.radio_CheckedChanged);
            this.optUser.AutoSize = true;
            this.optUser.Location = new Point(28, 124);
            this.optUser.Name = "optUser";
            this.optUser.Size = new Size(89, 17);
            this.optUser.TabIndex = 6;
            this.optUser.TabStop = true;
            this.optUser.Text = "&User select";
            this.optUser.UseVisualStyleBackColor = true;
            this.optUser.CheckedChanged += new EventHandler(this.radio_CheckedChanged);
            this.grp1.Controls.Add((Control)this.cboYear);
            this.grp1.Controls.Add((Control)this.lblFrom);
            this.grp1.Controls.Add((Control)this.cboSpecific);
            this.grp1.ForeColor = SystemColors.ControlText;
            this.grp1.Location = new Point(47, 76);
            this.grp1.Name = "grp1";
            this.grp1.Size = new Size(321, 37);
            this.grp1.TabIndex = 4;
            this.grp1.TabStop = false;
            this.cboYear.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboYear.Enabled = false;
            this.cboYear.FormattingEnabled = true;
            this.cboYear.Location = new Point(197, 9);
            this.cboYear.Name = "cboYear";
            this.cboYear.Size = new Size(114, 21);
            this.cboYear.TabIndex = 2;
            this.cboYear.SelectedIndexChanged += new EventHandler(this.cboYear_SelectedIndexChanged);
            this.lblFrom.AutoSize = true;
            this.lblFrom.Enabled = false;
            this.lblFrom.Location = new Point(155, 12);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new Size(31, 13);
            this.lblFrom.TabIndex = 1;
            this.lblFrom.Text = "from";
            this.cboSpecific.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSpecific.Enabled = false;
            this.cboSpecific.FormattingEnabled = true;
            this.cboSpecific.Location = new Point(19, 9);
            this.cboSpecific.Name = "cboSpecific";
            this.cboSpecific.Size = new Size(121, 21);
            this.cboSpecific.TabIndex = 0;
            this.cboSpecific.SelectedIndexChanged += new EventHandler(this.cboSpecific_SelectedIndexChanged);
            this.grp2.Controls.Add((Control)this.lblFiscalWarning);
            this.grp2.Controls.Add((Control)this.lblConstraint);
            this.grp2.Controls.Add((Control)this.lblPeriod);
            this.grp2.Controls.Add((Control)this.cboPeriod);
            this.grp2.Controls.Add((Control)this.grp1);
            this.grp2.Controls.Add((Control)this.cboConstraint);
            this.grp2.ForeColor = SystemColors.ControlText;
            this.grp2.Location = new Point(23, 124);
            this.grp2.Name = "grp2";
            this.grp2.Size = new Size(412, 146);
            this.grp2.TabIndex = 5;
            this.grp2.TabStop = false;
            this.lblFiscalWarning.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblFiscalWarning.AutoSize = true;
            this.lblFiscalWarning.ForeColor = Color.Blue;
            this.lblFiscalWarning.Location = new Point(76, 125);
            this.lblFiscalWarning.Name = "lblFiscalWarning";
            this.lblFiscalWarning.Size = new Size(13, 13);
            this.lblFiscalWarning.TabIndex = 5;
            this.lblFiscalWarning.Text = "x";
            this.lblFiscalWarning.TextAlign = ContentAlignment.MiddleCenter;
            this.lblFiscalWarning.Visible = false;
            this.lblConstraint.AutoSize = true;
            this.lblConstraint.Location = new Point(43, 33);
            this.lblConstraint.Name = "lblConstraint";
            this.lblConstraint.Size = new Size(89, 13);
            this.lblConstraint.TabIndex = 0;
            this.lblConstraint.Text = "&Type of period";
            this.lblPeriod.AutoSize = true;
            this.lblPeriod.Location = new Point(213, 33);
            this.lblPeriod.Name = "lblPeriod";
            this.lblPeriod.Size = new Size(46, 13);
            this.lblPeriod.TabIndex = 2;
            this.lblPeriod.Text = "&Length";
            this.cboPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboPeriod.FormattingEnabled = true;
            this.cboPeriod.Location = new Point(218, 49);
            this.cboPeriod.Name = "cboPeriod";
            this.cboPeriod.Size = new Size(140, 21);
            this.cboPeriod.TabIndex = 3;
            this.cboPeriod.SelectedIndexChanged += new EventHandler(this.cboPeriod_SelectedIndexChanged);
            this.cboConstraint.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboConstraint.FormattingEnabled = true;
            this.cboConstraint.Location = new Point(47, 49);
            this.cboConstraint.Name = "cboConstraint";
            this.cboConstraint.Size = new Size(140, 21);
            this.cboConstraint.TabIndex = 1;
            this.cboConstraint.SelectedIndexChanged += new EventHandler(this.cboConstraint_SelectedIndexChanged);
            this.optRange.AutoSize = true;
            this.optRange.Location = new Point(28, 56);
            this.optRange.Name = "optRange";
            this.optRange.Size = new Size(91, 17);
            this.optRange.TabIndex = 2;
            this.optRange.TabStop = true;
            this.optRange.Text = "&Fixed range";
            this.optRange.UseVisualStyleBackColor = true;
            this.optRange.CheckedChanged += new EventHandler(this.radio_CheckedChanged);
            this.optAll.AutoSize = true;
            this.optAll.Location = new Point(28, 90);
            this.optAll.Name = "optAll";
            this.optAll.Size = new Size(74, 17);
            this.optAll.TabIndex = 5;
            this.optAll.TabStop = true;
            this.optAll.Text = "&All dates";
            this.optAll.UseVisualStyleBackColor = true;
            this.optAll.CheckedChanged += new EventHandler(this.radio_CheckedChanged);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(50, 305);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(326, 305);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.lblFixed.AutoSize = true;
            this.lblFixed.Location = new Point(280, 58);
            this.lblFixed.Name = "lblFixed";
            this.lblFixed.Size = new Size(106, 13);
            this.lblFixed.TabIndex = 4;
            this.lblFixed.Text = "Date1  -->  Date2";
            this.btnDateRangeSet.Location = new Point(160, 50);
            this.btnDateRangeSet.Name = "btnDateRangeSet";
            this.btnDateRangeSet.Size = new Size(87, 28);
            this.btnDateRangeSet.TabIndex = 3;
            this.btnDateRangeSet.Text = "&Set...";
            this.btnDateRangeSet.UseVisualStyleBackColor = true;
            this.btnDateRangeSet.Click += new EventHandler(this.btnDateRangeSet_Click);
            this.lblDef.AutoSize = true;
            this.lblDef.Location = new Point(280, 24);
            this.lblDef.Name = "lblDef";
            this.lblDef.Size = new Size(106, 13);
            this.lblDef.TabIndex = 1;
            this.lblDef.Text = "Date1  -->  Date2";
            this.timer.Enabled = true;
            this.timer.Interval = 10000;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            this.btnMult.DialogResult = DialogResult.Retry;
            this.btnMult.Location = new Point(188, 305);
            this.btnMult.Name = "btnMult";
            this.btnMult.Size = new Size(87, 28);
            this.btnMult.TabIndex = 9;
            this.btnMult.Text = "&Multiple";
            this.btnMult.UseVisualStyleBackColor = true;
            this.btnMult.Visible = false;
            this.lblExample.Location = new Point(28, 273);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new Size(407, 13);
            this.lblExample.TabIndex = 11;
            this.lblExample.Text = "label1";
            this.lblExample.TextAlign = ContentAlignment.MiddleCenter;
            this.AcceptButton = (IButtonControl)this.btnOK;
            this.AutoScaleDimensions = new SizeF(7f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = (IButtonControl)this.btnCancel;
            this.ClientSize = new Size(462, 349);
            this.Controls.Add((Control)this.lblExample);
            this.Controls.Add((Control)this.btnMult);
            this.Controls.Add((Control)this.lblDef);
            this.Controls.Add((Control)this.btnDateRangeSet);
            this.Controls.Add((Control)this.lblFixed);
            this.Controls.Add((Control)this.btnCancel);
            this.Controls.Add((Control)this.btnOK);
            this.Controls.Add((Control)this.optAll);
            this.Controls.Add((Control)this.optUser);
            this.Controls.Add((Control)this.optDL2Today);
            this.Controls.Add((Control)this.optRange);
            this.Controls.Add((Control)this.grp2);
            this.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = nameof(PeriodDlg);
            this.ShowInTaskbar = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Date Period";
            this.grp1.ResumeLayout(false);
            this.grp1.PerformLayout();
            this.grp2.ResumeLayout(false);
            this.grp2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Decoded form of period and spec, plus the positions remembered per constraint and per
        /// specific length while the dialog is open.
        /// </summary>
        private class SavedValues
        {
            public int TypeIndex;
            public int ConstraintIndex;
            public int PeriodIndex;
            /// <summary>
            /// One remembered list position for each constraint 0 to 4.
            /// </summary>
            public int[] PeriodIndices;
            /// <summary>
            /// One remembered specific entry for each specific length position: Week, Month,
            /// Quarter and Year.
            /// </summary>
            public int[] SpecificNumberIndex;
            public int SpecificYear;

            public SavedValues(int period, int spec)
            {
                // For example, period 4174 gives TypeIndex 4174 >> 12 = 1, ConstraintIndex 65 - 64
                // = 1 and PeriodIndex 4174 - 4096 - 64 = 14.
                this.TypeIndex = period >> 12;
                this.ConstraintIndex = (period >> 6) - (this.TypeIndex << 6);
                this.PeriodIndex = period - (this.TypeIndex << 12) - (this.ConstraintIndex << 6);
                this.PeriodIndices = new int[5]
                {
          0,
          0,
          0,
          0,
          0
                };
                this.SpecificYear = 0;
                int num1;
                int num2;
                // A spec with upper bits set splits into the specific entry (spec >> 23) and the
                // year below it; otherwise the whole spec is the year and the entry is 0.
                if (spec >> 23 > 0)
                {
                    num1 = spec >> 23;
                    num2 = spec - (num1 << 23);
                }
                else
                {
                    num1 = 0;
                    num2 = spec;
                }
                this.SpecificNumberIndex = new int[4]
                {
          0,
          0,
          0,
          0
                };
                // Only the Specific constraint uses spec; for the others the entries and the year
                // stay 0.
                if (this.ConstraintIndex != 4)
                    return;
                this.SpecificNumberIndex[this.PeriodIndex] = num1;
                this.SpecificYear = num2;
            }
        }
    }
}
