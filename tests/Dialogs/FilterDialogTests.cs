using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>A seeded database behind the licence check with traces Line and Shift and one saved SPC filter.</summary>
    public sealed class FilterSession
    {
        public readonly TestDb Db = new TestDb("df_filters");
        public readonly DRANERELMain Main;

        public FilterSession()
        {
            HSICfg cfg = CfgTables.Create(Db, TableName.Filter, TableName.Dfilter, TableName.Sfilter, TableName.Tracemst,
                TableName.Udl1, TableName.Udl2, TableName.Udl3, TableName.Udl4, TableName.Udl5, TableName.Udl6,
                TableName.Vdata, TableName.Vdat_aux, TableName.Ddata, TableName.Ddat_aux, TableName.Event, TableName.Cause, TableName.Action, TableName.Hsiscripts,
                TableName.Dmdl, TableName.Dproc, TableName.Dprocdl);
            // The trace names come in order, so Line and Shift are the first two; the tests expect
            // them as UDL1 and UDL2.
            cfg.resetTrace("Line|Shift||||");
            // These rows are the value list offered for Line: an empty entry, then A1 and B2.
            Db.Run("INSERT INTO " + cfg.GetTable(TableName.Udl1) + " (TRACEFIELD) VALUES ('A1'), ('B2')", Db.Name);
            var defects = new DMDLManager(Db.Ado, cfg);
            defects.AddDefect(1, "SCRATCH", 1);
            defects.AddDefect(2, "DENT", 2);
            defects.AddDefect(3, "CRACK", 3);
            Db.Run("INSERT INTO " + cfg.GetTable(TableName.Dproc) + " (PROCESS) VALUES ('PAINT')", Db.Name);
            // PAINT is given defects 2 and 1 only, so CRACK is not among its defects.
            DMSProcess.SetProcessDefects(Db.Ado, cfg, "PAINT", new[] { 2, 1 });
            Main = BehindLicence.Main(Db, cfg);
            JalleRio.Main.SetMain(Main);
            // The field sets are read once a process; read them again from this database.
            typeof(FilterSets).GetMethod("Reset", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
            // The filter is stored as SPC and tests Shift (UDL2) = 1. FilterEditDlg later shows it
            // as Shift, Equal, 1.
            Main.filter.Upsert("SHIFT ONE", FilterType.SPC, new[] { new OldFilter(null, null, new List<string>(), null, null, true).FileText(new List<string> { "UDL2", "=", "1", "", "" }) });
        }
    }

    /// <summary>Filters: picking a filter, quick filters, building and storing one in the editor, and the rules the editor checks.</summary>
    public class FilterDialogTests : IClassFixture<FilterSession>
    {
        readonly FilterSession session;

        public FilterDialogTests(FilterSession session)
        {
            this.session = session;
            // Main is process-wide and other test classes point it at their own database, so each
            // test points it back here.
            JalleRio.Main.SetMain(session.Main);
        }

        FilterDlg Open(string selected)
        {
            DRANERELMain m = session.Main;
            return new FilterDlg(m.ado, m.cfg, m.hil, m.filter, FilterType.Program, "", "", selected);
        }

        [Fact]
        public void FilterDlgListsTheSavedFiltersAndGivesBackTheChosenOne()
        {
            using (FilterDlg dlg = Open("SHIFT ONE"))
            {
                ListBox list = Field<ListBox>(dlg, "lstX");
                // The all-data entry always comes first, ahead of the saved filters.
                Assert.Equal(JalleRio.Properties.Resources.AllData, list.Items[0]);
                Assert.Contains("SHIFT ONE", list.Items.Cast<object>());
                Assert.Equal("SHIFT ONE", list.SelectedItem);
                dlg.Show();
                Field<Button>(dlg, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal("SHIFT ONE", dlg.Selected());
            }
        }

        [Fact]
        public void QuickFilterIsBuiltFromTheTraceTestAndValueAndReadBack()
        {
            string text;
            using (FilterDlg dlg = Open(""))
            {
                Field<CheckBox>(dlg, "chkQuick").Checked = true;
                ComboBox trace = Field<ComboBox>(dlg, "cboTrace");
                Assert.Equal(new[] { "Line", "Shift" }, trace.Items.Cast<object>().Select(x => x.ToString()).Take(2));
                trace.SelectedIndex = 0;
                ComboBox value = Field<ComboBox>(dlg, "cboValue");
                Assert.Equal(new[] { "", "A1", "B2" }, value.Items.Cast<object>().Select(x => x.ToString()));
                // Test index 2 is Like, as the reopened dialog shows below.
                Field<ComboBox>(dlg, "cboTest").SelectedIndex = 2;
                value.Text = "o'k";
                // Typed values are upper-cased as they are entered.
                Assert.Equal("O'K", value.Text);
                text = (string)dlg.Selected();
            }
            // For Like the value is wrapped in % and its quote is doubled. The braces mark
            // quick-filter text, which the dialog below turns back into the trace, test and value.
            Assert.Equal("{UDL1 Like '%O''K%'}", text);

            using (FilterDlg dlg = Open(text))
            {
                Assert.True(Field<CheckBox>(dlg, "chkQuick").Checked);
                Assert.Equal("Line", Field<ComboBox>(dlg, "cboTrace").Text);
                Assert.Equal("Like", ((ListItem)Field<ComboBox>(dlg, "cboTest").SelectedItem).Data());
                Assert.Equal("O'K", Field<ComboBox>(dlg, "cboValue").Text);
            }
        }

        [Fact]
        public void NewFilterIsBuiltInTheEditorStoredAndListed()
        {
            using (FilterDlg dlg = Open(""))
            {
                dlg.Show();
                // Answering returns one entry per form that appeared: the name prompt and the
                // editor. Anything else is closed.
                List<string> seen = Answering(() => Field<Button>(dlg, "btnNew").PerformClick(), f =>
                {
                    if (f is InputBoxDlg)
                    {
                        Field<TextBox>(f, "txtInput").Text = "LINE A1";
                        Field<Button>(f, "btnOK").PerformClick();
                    }
                    else if (f is FilterEditDlg)
                    {
                        // FilterStatus is static and holds the rows of the editor that is open.
                        FilterRow row = FilterStatus.FilterRows[0];
                        row.fields.SelectedItem = "Line";
                        row.tests.SelectedIndex = 0;
                        row.values.Text = "a1";
                        // Setting Text moves no focus, so the handler that rebuilds the SQL is
                        // raised by hand.
                        Raise(row, "lost_Focus", row.values, EventArgs.Empty);
                        // The value is upper-cased and quoted: "a1" becomes 'A1'.
                        Assert.Equal("UDL1 = 'A1'", FilterStatus.CurrentSQL);
                        Field<Button>(f, "btnOk").PerformClick();
                    }
                    else
                        f.Close();
                });
                Assert.Equal(2, seen.Count);
                Assert.Equal("LINE A1", Field<ListBox>(dlg, "lstX").SelectedItem);
            }
            MultFilter stored = session.Main.filter.GetContent(session.Main.ado, session.Main.cfg, "LINE A1", true);
            // Stored SQL is wrapped in parentheses and qualified with the VDATA table.
            Assert.Equal("(VDATA.UDL1 = 'A1')", stored.Sql);
        }
    
        [Fact]
        public void EditorOpensAStoredFilterAndStoresTheChange()
        {
            session.Main.filter.Upsert("SHIFT EDIT", FilterType.SPC, new[] { new OldFilter(null, null, new List<string>(), null, null, true).FileText(new List<string> { "UDL2", "=", "1", "", "" }) });
            // The third argument opens an existing filter. The fourth, used in the tests below,
            // names a new one.
            using (var dlg = new FilterEditDlg(session.Main.filter, FilterType.Program, "SHIFT EDIT", ""))
            {
                FilterRow row = FilterStatus.FilterRows.Single();
                // UDL2 is shown under its trace name Shift.
                Assert.Equal(new[] { "Shift", JalleRio.Properties.Resources.SQLTestEqual, "1" }, new[] { row.fields.Text, row.tests.Text, row.values.Text });
                Assert.Equal("UDL2 = '1'", Field<TextBox>(dlg, "txtSQL").Text);
                row.values.Text = "2";
                Raise(row, "lost_Focus", row.values, EventArgs.Empty);
                dlg.Show();
                Field<Button>(dlg, "btnOk").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            Assert.Equal("(VDATA.UDL2 = '2')", session.Main.filter.GetContent(session.Main.ado, session.Main.cfg, "SHIFT EDIT", true).Sql);
        }

        [Fact]
        public void DmsFilterIsStoredWhereDmsRetrievalReadsIt()
        {
            // A new Printer filter is stored as a DMS filter, qualified with DDATA, and not listed
            // among SPC filters.
            using (var dlg = new FilterEditDlg(session.Main.filter, FilterType.Printer, "", "DMS LINE"))
            {
                FilterRow row = FilterStatus.FilterRows[0];
                row.fields.SelectedItem = "Line";
                // Test index 1 is <>, while index 0 is =.
                row.tests.SelectedIndex = 1;
                row.values.Text = "B2";
                Raise(row, "lost_Focus", row.values, EventArgs.Empty);
                dlg.Show();
                Field<Button>(dlg, "btnOk").PerformClick();
            }
            Assert.Contains("DMS LINE", session.Main.filter.AllNames(FilterType.DMS));
            Assert.DoesNotContain("DMS LINE", session.Main.filter.AllNames(FilterType.SPC));
            Assert.Equal("(DDATA.UDL1 <> 'B2')", session.Main.filter.GetContent(session.Main.ado, session.Main.cfg, "DMS LINE", false).Sql);
        }

        [Fact]
        public void DmsDateFilterIsStoredUnderDatetimeAndReadBack()
        {
            string date = JalleRio.Properties.Resources.DateTime;
            using (var dlg = new FilterEditDlg(session.Main.filter, FilterType.Printer, "", "DMS DATE"))
            {
                FilterRow row = FilterStatus.FilterRows[0];
                row.fields.SelectedItem = date;
                row.tests.SelectedIndex = 0;
                // The stored form is 16 digits: year, month, day, hour and minute, then zeros.
                // "2021-05-13 10:30" gives 2021051310300000.
                row.values.Text = "2021-05-13 10:30";
                Raise(row, "lost_Focus", row.values, EventArgs.Empty);
                dlg.Show();
                Field<Button>(dlg, "btnOk").PerformClick();
            }
            Assert.Equal("(DDATA.DATETIME = '2021051310300000')", session.Main.filter.GetContent(session.Main.ado, session.Main.cfg, "DMS DATE", false).Sql);
            using (new FilterEditDlg(session.Main.filter, FilterType.Printer, "DMS DATE", ""))
                Assert.Equal(date, FilterStatus.FilterRows.Single().fields.Text);
        }

        [Fact]
        public void FilterDlgAsksToCombineSeveralFiltersWhenEditingASetting()
        {
            DRANERELMain m = session.Main;
            var chosen = new List<string> { "SHIFT ONE", JalleRio.Properties.Resources.NotSet };
            // NotSet is among the chosen filters. With several filters the first OK shows one
            // message and leaves the dialog open until combining is checked.
            using (var dlg = new FilterDlg(m.ado, m.cfg, m.hil, m.filter, FilterType.Program, "", "", chosen, MultFilterMode.Union, true))
            {
                dlg.Show();
                List<string> seen = Answering(() => Field<Button>(dlg, "btnOK").PerformClick(), f => Click(f, "OK"));
                Assert.Single(seen);
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
                Field<CheckBox>(dlg, "chkCombineFilters").Checked = true;
                Field<Button>(dlg, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                // Checking combine turns the Union passed in into Intersection.
                Assert.Equal(MultFilterMode.Intersection, dlg.MultipleFilterMode());
                // The NotSet entry comes back as the all-data entry.
                Assert.Equal(new[] { JalleRio.Properties.Resources.AllData, "SHIFT ONE" }, ((ListBox.SelectedObjectCollection)dlg.Selected()).Cast<object>().Select(x => x.ToString()));
            }
        }

        [Fact]
        public void FilterDlgDeletesTheChosenFilterAfterAsking()
        {
            // The filter is stored directly in its file-text form, without the editor.
            session.Main.filter.Upsert("TO DELETE", FilterType.SPC, "1001|-|EQ|-|A1|-|NONE|-|");
            using (FilterDlg dlg = Open("TO DELETE"))
            {
                dlg.Show();
                // Delete asks once. Yes removes the filter from the list and from the store.
                List<string> seen = Answering(() => Field<Button>(dlg, "btnDelete").PerformClick(), f => Click(f, "Yes"));
                Assert.Single(seen);
                Assert.DoesNotContain("TO DELETE", Field<ListBox>(dlg, "lstX").Items.Cast<object>());
            }
            Assert.DoesNotContain("TO DELETE", session.Main.filter.AllNames(FilterType.SPC));
        }

        static string Status(FilterEditDlg dlg)
        {
            // The first item of the status strip carries the editor's verdict on the current rows.
            return Field<StatusStrip>(dlg, "statusStrip").Items[0].Text;
        }

        [Fact]
        public void EditorRefusesIncompleteRowsWithItsMessages()
        {
            using (var dlg = new FilterEditDlg(session.Main.filter, FilterType.Program, "", "NEW"))
            {
                Button ok = Field<Button>(dlg, "btnOk");
                // A blank editor reports no information and keeps OK disabled. Every refused state
                // below also keeps it disabled.
                Assert.Equal(Filter.NoInformation, Status(dlg));
                Assert.False(ok.Enabled);

                FilterRow row = FilterStatus.FilterRows[0];
                row.fields.SelectedItem = JalleRio.Properties.Resources.Event;
                // A value with no test selected is refused as a missing test.
                row.tests.SelectedIndex = -1;
                row.values.Text = "3";
                Raise(row, "lost_Focus", row.values, EventArgs.Empty);
                Assert.Equal(Filter.MissingTest, Status(dlg));

                row.tests.SelectedIndex = 0;
                // The Event field takes numbers only, so a word is a value mismatch.
                row.values.Text = "three";
                Raise(row, "lost_Focus", row.values, EventArgs.Empty);
                Assert.Equal(Filter.ValueMismatch, Status(dlg));
                Assert.False(ok.Enabled);

                row.values.Text = "3";
                Raise(row, "lost_Focus", row.values, EventArgs.Empty);
                Assert.Equal(Filter.ValidStatement, Status(dlg));
                // Numeric values go into the SQL unquoted, unlike trace values.
                Assert.Equal("EVENT = 3", FilterStatus.CurrentSQL);
                Assert.True(ok.Enabled);

                // Left and right parentheses must balance, so one open parenthesis alone is
                // refused.
                row.parenL.Value = 1;
                Assert.Equal(Filter.MismatchParen, Status(dlg));
                row.parenR.Value = 1;
                Assert.Equal("( EVENT = 3 )", FilterStatus.CurrentSQL);

                SortRow sort = FilterStatus.SortRows[0];
                sort.fields.SelectedItem = "Line";
                // A sort field without a direction is refused.
                Assert.Equal(Filter.MissingSortDirection, Status(dlg));
                sort.values.SelectedIndex = 1;
                // Sort index 1 is Desc. The Order By clause follows the condition on a new line.
                Assert.Equal("( EVENT = 3 )\r\nOrder By UDL1 Desc", FilterStatus.CurrentSQL);
                Assert.True(ok.Enabled);
            }
        }

        static string DateValue(string typed, bool contains)
        {
            // DateValue is private static in FilterStatus and is reached by reflection.
            return (string)typeof(FilterStatus).GetMethod("DateValue", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { typed, contains });
        }

        [Fact]
        public void TypedDatesBecomeTheStoredTimestamp()
        {
            // Missing parts are filled with zeros up to 16 digits: "2021" gives 2021000000000000.
            Assert.Equal("2021000000000000", DateValue("2021", false));
            // With contains set the padding is left off. Day/month/year input "13/5/2021" gives
            // 20210513.
            Assert.Equal("20210513", DateValue("13/5/2021", true));
            Assert.Equal("2021051310300000", DateValue("2021-05-13 10:30", false));
        }
    
        [Fact]
        public void SelectDefectDlgOffersTheProcessDefectsNotYetChosen()
        {
            var chosen = new List<string> { "DENT" };
            using (var dlg = new SelectDefectDlg("PAINT", chosen))
            {
                ListBox list = Field<ListBox>(dlg, "lstD");
                // PAINT has SCRATCH and DENT, and DENT is already chosen, so only SCRATCH is
                // offered.
                Assert.Equal(new[] { "SCRATCH" }, list.Items.Cast<object>().Select(x => x.ToString()));
                list.SelectedIndex = 0;
                dlg.Show();
                Raise(dlg, "lstD_DoubleClick", list, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                // The ID is the defect's number as added in the session: SCRATCH is 1.
                Assert.Equal(1, dlg.ID());
                Assert.Equal("SCRATCH", dlg.Description());
            }
            using (var dlg = new SelectDefectDlg("NO SUCH", new List<string>()))
                Assert.Equal(3, Field<ListBox>(dlg, "lstD").Items.Count);
        }

        [Fact]
        public void SelectedDefectsDlgGivesBackTheChosenIdsOrTheProcess()
        {
            using (var dlg = new SelectedDefectsDlg("3"))
            {
                ComboBox combo = Field<ComboBox>(dlg, "cboDefects");
                Assert.Equal(3, combo.Items.Count);
                // A plain id list is given back as the ids themselves.
                Assert.Equal("3", dlg.ComboSelection());
                dlg.Show();
                ListBox avail = Field<ListBox>(dlg, "listBoxAvailable");
                avail.SelectedIndex = avail.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf("DENT");
                Field<Button>(dlg, "btnAdd").PerformClick();
                // Added defects are appended to the ids, comma-separated: 3 then DENT's 2.
                Assert.Equal("3,2", dlg.ComboSelection());
                combo.SelectedIndex = 2;
                // The third combo entry is the process, given back in brackets. Its defect names
                // follow the order given to the process, 2 then 1.
                Assert.Equal("[PAINT]", dlg.ComboSelection());
                Assert.Equal(new[] { "DENT", "SCRATCH" }, dlg.ComboSelectionDefectNames());
            }
            using (var dlg = new SelectedDefectsDlg("[PAINT]"))
                Assert.Equal("[PAINT]", dlg.ComboSelection());
        }

        [Fact]
        public void ListSelectFromTwoAvailDlgMovesItemsFromBothLists()
        {
            using (var dlg = new ListSelectFromTwoAvailDlg(new List<string> { "U1", "U2" }, new List<string> { "A1" }, new List<string> { "U2" }, "item", "title", "caption"))
            {
                // Only the preselected U2 is in the selection at first.
                Assert.Equal(new[] { "U2" }, dlg.getSelection());
                dlg.Show();
                Field<Button>(dlg, "btnAddUnassigned").PerformClick();
                Field<Button>(dlg, "btnAddAssigned").PerformClick();
                // Each add button moves the first item left in its own list: U1, then A1.
                Assert.Equal(new[] { "U2", "U1", "A1" }, dlg.getSelection());
                ListBox sel = Field<ListBox>(dlg, "lstSel");
                sel.SelectedIndex = 0;
                Field<Button>(dlg, "btnRemove").PerformClick();
                Assert.Equal(new[] { "U1", "A1" }, dlg.getSelection());
                // A removed item goes back to the unassigned list.
                Assert.Contains("U2", Field<ListBox>(dlg, "lstUnassign").Items.Cast<object>().Select(x => x.ToString()));
            }
        }
    }
}
