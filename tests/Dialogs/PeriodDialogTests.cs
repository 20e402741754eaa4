using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.RetrievalUi;

namespace Tests.Dialogs
{
    /// <summary>
    /// Periods and groups: PeriodDlg (with DatesDlg for a fixed range), MultPeriodDlg and GroupDlg,
    /// giving back the period strings and groupings their callers store; configuration 1.
    /// </summary>
    public class PeriodDialogTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own database,
        /// configuration and main object, and no stored period carries over.
        /// </summary>
        private readonly HSICfg cfg;

        public PeriodDialogTests()
        {
            var db = new TestDb("dr_period");
            cfg = CfgTables.Create(db);
            // The main object is set before any dialog in the test is constructed.
            JalleRio.Main.SetMain(BehindLicence.Main(db, cfg));
        }

        [Fact]
        public void PeriodDialogGivesTheDateRangeSetInDatesDlg()
        {
            var dlg = new PeriodDlg(cfg, "0|0|0|0", false, true, 0);
            string shown = null;
            Next<PeriodDlg>(d =>
            {
                Field<RadioButton>(d, "optRange").Checked = true;
                // The DatesDlg script is registered before btnDateRangeSet is clicked, because
                // that click shows DatesDlg modally and returns only after its btnOK.
                Next<DatesDlg>(x =>
                {
                    Field<DateTimePicker>(x, "dateTimePickerStart").Value = new DateTime(2024, 5, 1, 6, 0, 0);
                    Field<DateTimePicker>(x, "dateTimePickerEnd").Value = new DateTime(2024, 5, 31, 18, 0, 0);
                    Field<Button>(x, "btnOK").PerformClick();
                });
                Field<Button>(d, "btnDateRangeSet").PerformClick();
                // The label is read while the dialog is still open, before btnOK closes it.
                shown = Field<Label>(d, "lblExample").Text;
                Field<Button>(d, "btnOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, Show(dlg));
            // Range ends are written from year to millisecond: 1 May 2024 06:00 gives
            // 20240501060000000.
            Assert.Equal("12288|0|20240501060000000|20240531180000000", dlg.Period());
            // The label shows the same text that DRANERELPeriod gives for the returned period
            // string.
            Assert.Equal(new DRANERELPeriod(cfg, dlg.Period()).DisplayString(), shown);
        }

        [Theory]
        [InlineData("optDL2Today", -1, -1, "0|0|0|0")]
        [InlineData("optAll", -1, -1, "8192|0|0|0")]
        [InlineData("optUser", 0, 2, "4098|0|")]  // current month
        [InlineData("optUser", 1, 4, "4161|0|")]  // previous week: list position 4 is stored as 1
        [InlineData("optUser", 1, 1, "4174|0|")]  // previous day with data: stored as 14
        public void PeriodCodesFollowTheChoice(string option, int constraint, int period, string start)
        {
            var dlg = new PeriodDlg(cfg, "0|0|0|0", false, true, 0);
            Next<PeriodDlg>(d =>
            {
                Field<RadioButton>(d, option).Checked = true;
                // Choices without a relative period pass -1 and leave both combos as the dialog
                // set them.
                if (constraint >= 0)
                {
                    Field<ComboBox>(d, "cboConstraint").SelectedIndex = constraint;
                    Field<ComboBox>(d, "cboPeriod").SelectedIndex = period;
                }
                Field<Button>(d, "btnOK").PerformClick();
            });
            Show(dlg);
            // Only the leading fields are compared. The expected strings for relative choices stop
            // after the second field.
            Assert.StartsWith(start, dlg.Period());
        }

        [Fact]
        public void DataEntryOpensASavedPreviousPeriodOnCurrent()
        {
            // 4165 is Previous (constraint 1), stored period 5; data entry offers no Previous.
            var dlg = new PeriodDlg(cfg, "4165|0|0|0", true, 0);
            string constraint = null;
            Next<PeriodDlg>(d =>
            {
                constraint = Field<ComboBox>(d, "cboConstraint").Text;
                Field<Button>(d, "btnOK").PerformClick();
            });
            Show(dlg);
            Assert.Equal(DateStr.Current, constraint);
            // The Current constraint gives a code starting 4096, not the saved 4165.
            Assert.StartsWith("4096|0|", dlg.Period());
        }

        [Fact]
        public void MultiplePeriodsReadAndGiveTheSetupString()
        {
            var dlg = new MultPeriodDlg(cfg, "w:3:1:f:1:0:0", true);
            string opened = null, message = null;
            Next<MultPeriodDlg>(d =>
            {
                // The opening state is read before the combo and the count are changed.
                opened = Field<ComboBox>(d, "cboPeriod").Text + " " + Field<NumericUpDown>(d, "udNum").Value;
                Field<ComboBox>(d, "cboPeriod").SelectedIndex = 3;
                Field<NumericUpDown>(d, "udNum").Value = 6;
                // The message already follows the edited period and count before OK is pressed.
                message = Field<TextBox>(d, "txtMsg").Text;
                Field<Button>(d, "btnOK").PerformClick();
            });
            Show(dlg);
            Assert.Equal(DateStr.Weekly + " 3", opened);
            Assert.Contains("6 reports of 1 month", message);
            // Only the first two fields change, "w:3" becoming "m:6". The rest of the opening
            // string is kept.
            Assert.Equal("m:6:1:f:1:0:0", dlg.Period());

            // A selection past the end of the backward list leaves nothing selected; the dialog
            // still opens.
            var unselected = new MultPeriodDlg(cfg, "m:1:1:f:5:0:0", true);
            bool none = false;
            Next<MultPeriodDlg>(d =>
            {
                none = Field<ComboBox>(d, "cboSel").SelectedItem == null;
                Field<Button>(d, "btnCancel").PerformClick();
            });
            Assert.Equal(DialogResult.Cancel, Show(unselected));
            Assert.True(none);

            // The single-period dialog hands over to it with Retry.
            var single = new PeriodDlg(cfg, "0|0|0|0", false, true, 0);
            Next<PeriodDlg>(d => Field<Button>(d, "btnMult").PerformClick());
            // Retry is the result here, not OK or Cancel.
            Assert.Equal(DialogResult.Retry, Show(single));
        }

        [Fact]
        public void ManualGroupsStayContiguousAndGiveTheirStarts()
        {
            // Start points 11 and 21 of 30 rows are the rows 1-10, 11-20 and 21-30.
            var dlg = new GroupDlg(new[] { 11, 21 }, true, 30, cfg);
            string rows = null, edited = null;
            Next<GroupDlg>(d =>
            {
                // The two lists run in parallel: starts[i] and ends[i] make up row i.
                List<TextBox> starts = Field<List<TextBox>>(d, "start"), ends = Field<List<TextBox>>(d, "end");
                Func<string> text = () => string.Join(" ", starts.Select((s, i) => s.Text + "-" + ends[i].Text));
                rows = text();
                // Ending row 1 at 5 moves row 2's start to 6. Row 3 keeps its start of 21.
                ends[0].Text = "5";
                edited = text();
                Field<Button>(d, "btnOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, Show(dlg));
            Assert.Equal("1-10 11-20 21-30", rows);
            Assert.Equal("1-5 6-20 21-30", edited);
            // Value leaves out the first row's start of 1, so three rows give two starts.
            Assert.Equal(new[] { 6, 21 }, (int[])dlg.Value());
        }

        [Fact]
        public void ManualGroupsMergeTheRowThatAnEndEmpties()
        {
            // Raising row 1's end to 25 empties row 2 (11-20): row 1 keeps the typed end.
            var dlg = new GroupDlg(new[] { 11, 21 }, true, 30, cfg);
            string edited = null;
            Next<GroupDlg>(d =>
            {
                List<TextBox> starts = Field<List<TextBox>>(d, "start"), ends = Field<List<TextBox>>(d, "end");
                ends[0].Text = "25";
                edited = string.Join(" ", starts.Select((s, i) => s.Text + "-" + ends[i].Text));
                Field<Button>(d, "btnOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, Show(dlg));
            Assert.Equal("1-25 26-30", edited);
            // Only the start of the remaining second row, 26, is left.
            Assert.Equal(new[] { 26 }, (int[])dlg.Value());
        }

        [Fact]
        public void ManualGroupsWithoutANumberAreRefused()
        {
            var dlg = new GroupDlg(new[] { 11 }, true, 30, cfg);
            string refusal = null;
            bool stayedOpen = false;
            Next<GroupDlg>(d =>
            {
                // A row start that is not a number: the dialog says so and stays open.
                Field<List<TextBox>>(d, "start")[1].Text = "x";
                // The message handler is set up before the click that raises the message. The
                // refusal text is kept from the box.
                NextMessage("OK", m => refusal = m);
                Field<Button>(d, "btnOK").PerformClick();
                // Visible is read before btnCancel closes the dialog.
                stayedOpen = d.Visible;
                Field<Button>(d, "btnCancel").PerformClick();
            });
            Show(dlg);
            Assert.Equal(JalleRio.Properties.Resources.GroupErase, refusal);
            Assert.True(stayedOpen);
        }

        [Fact]
        public void DateAndTraceGroupsGiveTheirCodes()
        {
            var date = new GroupDlg(null, true, 30, cfg);
            Next<GroupDlg>(d =>
            {
                Field<RadioButton>(d, "optDate").Checked = true;
                Field<ListBox>(d, "lstDate").SelectedIndex = 2;  // month
                Field<Button>(d, "btnOK").PerformClick();
            });
            Show(date);
            // The date grouping comes back as a number and the trace grouping as a string, so
            // Value is compared untyped.
            Assert.Equal(12, date.Value());

            // A trace with sorting checked comes back in lower case.
            var trace = new GroupDlg(null, true, 30, cfg);
            Next<GroupDlg>(d =>
            {
                Field<RadioButton>(d, "optTrace").Checked = true;
                Field<Button>(d, "btnOK").PerformClick();
            });
            Show(trace);
            Assert.Equal("udl1", trace.Value());
        }
    }
}
