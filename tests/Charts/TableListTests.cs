using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using SelroVo;
using Xunit;

namespace Tests.Charts
{
    /// <summary>
    /// The tables and lists the chart window shows, filled by BelsavelSupport from stored subgroups: the data
    /// table, the statistics list and table, the multi-retrieval table, the no-data chart and list, the desktop
    /// note, and the rows of the table drawn above a control chart. Hand values: subgroups (1,2,3,4), (2,4,4,6),
    /// (3,3,5,5): mean 3.5, R-bar 3, UCL X 3.5 + 0.729 * 3 = 5.687.
    /// </summary>
    public class TableListTests
    {
        static readonly ControlChartHost host = Make();

        static ControlChartHost Make()
        {
            var h = new ControlChartHost("cc_tables");
            h.StoreSubgroups("SHAFT", 0, new[] { 1.0, 2, 3, 4 }, new[] { 2.0, 4, 4, 6 }, new[] { 3.0, 3, 5, 5 });
            Tests.Support.CfgTables.Create(h.Db, TableName.Hsirpt);
            return h;
        }

        /// <summary>The statistics report picker answering "Default", as a user would.</summary>
        sealed class PickDefault : IStatReportDlg
        {
            public bool ShowDialogOK(string title, bool allowSetAll) { return true; }
            public object Selected() { return JalleRio.Properties.Resources.Default; }
            public bool OkForAll() { return false; }
        }

        static BelsavelSupport Fill(object control, string key, StatisticsList list = null, IStatReportDlg dialog = null, ChartOptions options = null)
        {
            var bs = new BelsavelSupport(host.Main, dialog == null, dialog);
            bs.InitializeChart(new Form(), control, ChartType.SpcControlChart, host.Family(true, ChartType.SpcControlChart, key), options ?? host.Options(true),
                list ?? new StatisticsList(), new DataGridView(), false, new Size(800, 600), false);
            return bs;
        }

        static Dictionary<string, string> Lines(StatisticsList list)
        {
            return list.StatsListView.Items.Cast<ListViewItem>().ToDictionary(i => i.SubItems[0].Text, i => i.SubItems[1].Text);
        }

        static HSIDataTable Table(DataColumnType type) { return new HSIDataTable(type, host.Cfg, 2, 2, 4, 0, host.Main.sys); }

        [Fact]
        public void DataTableListsEveryStoredSubgroupAndSelectsTheLast()
        {
            HSIDataTable t = Table(DataColumnType.Data);
            Fill(t, "SHAFT");

            DataGridView g = t.DataGrid();
            Assert.Equal(3, g.Rows.Count);
            Assert.Equal(new[] { "2", "4", "4", "6", "4", "4", "SHAFT" },
                new[] { "DATA1", "DATA2", "DATA3", "DATA4", "XBar", "Range", "PARTNO" }.Select(c => Convert.ToString(g.Rows[1].Cells[c].Value).Trim()));
            Assert.Equal("X-Bar", g.Columns["XBar"].HeaderText);
            // X-bar and range to one decimal more than the standard's 2.
            Assert.Equal(new[] { "4.000", "4.000" }, new[] { "XBar", "Range" }.Select(c => g.Rows[1].Cells[c].FormattedValue.ToString()));
            // The data values to the standard's 2 decimals.
            Assert.Equal(new[] { "2.00", "4.00", "4.00", "6.00" }, new[] { "DATA1", "DATA2", "DATA3", "DATA4" }.Select(c => g.Rows[1].Cells[c].FormattedValue.ToString()));
            Assert.Equal(2, t.CurrentRowIndex());
        }

        [Fact]
        public void VariablesTableShowsMeansAndRangesToOneDecimalMoreThanTheData()
        {
            HSIDataTable t = Table(DataColumnType.Variables);
            var dt = new System.Data.DataTable();
            dt.Columns.Add("XBar", typeof(double));
            dt.Columns.Add("Range", typeof(double));
            dt.Rows.Add(5.0180000000001, 0.06999999999999);
            t.FillGrid(dt, String.Empty);

            DataGridViewRow row = t.DataGrid().Rows[0];
            Assert.Equal(new[] { "5.018", "0.070" }, new[] { "XBar", "Range" }.Select(c => row.Cells[c].FormattedValue.ToString()));
        }

        /// <summary>A page of the given width with room for the given number of lines of the font, drawn on a bitmap.</summary>
        static System.Drawing.Printing.PrintPageEventArgs Page(int width, int lines, Font font)
        {
            Graphics g = Graphics.FromImage(new Bitmap(100, 100));
            var bounds = new Rectangle(0, 0, width, (int)(lines * font.GetHeight(g)));
            return new System.Drawing.Printing.PrintPageEventArgs(g, bounds, bounds, null);
        }

        [Fact]
        public void PrintedStatisticsGoOnToTheNextPageWithTheLastItem()
        {
            HSIDataTable t = Table(DataColumnType.Variables);
            t.StatListPSAC = new StatisticsList();
            foreach (string s in new[] { "Mean", "R-Bar", "Total Subgroups" }) t.StatListPSAC.StatsListView.Items.Add(new ListViewItem(new[] { s, "3" }));

            // One narrow column with room for two of the three items.
            var ev = Page(20, 2, t.StatListPSAC.StatsListView.Font);
            t.drawPSAC(0, ev);
            Assert.True(ev.HasMorePages);
            t.drawPSAC(0, ev);
            Assert.False(ev.HasMorePages);
        }

        [Fact]
        public void PrintedTableGoesOnToTheNextPageWithTheLastRow()
        {
            HSIDataTable t = Table(DataColumnType.Variables);
            var dt = new System.Data.DataTable();
            dt.Columns.Add("XBar", typeof(double));
            foreach (double v in new[] { 1.0, 2, 3 }) dt.Rows.Add(v);
            t.FillGrid(dt, String.Empty);

            // Title, date, a blank line and the header, then room for two of the three rows.
            var ev = Page(1000, 6, t.DataGrid().Font);
            typeof(HSIDataTable).GetMethod("printPage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(t, new object[] { null, ev });
            Assert.True(ev.HasMorePages);
        }

        [Fact]
        public void StatisticsListBesideAControlChartShowsTheControlStatistics()
        {
            var list = new StatisticsList();
            Fill(new SPCTimeVariableControlChart(), "SHAFT", list);

            Dictionary<string, string> lines = Lines(list);
            Assert.Equal("SHAFT", lines["Part"]);
            Assert.Equal("3.500", lines["Mean"]);
            Assert.Equal("3.000", lines["R-Bar"]);
            Assert.Equal("5.687", lines["UCL X"]);
            Assert.Equal("3", lines["Total Subgroups"]);
        }

        [Fact]
        public void StatisticsListTakesTheChartsReportOrAsksForOneUnlessSilent()
        {
            ChartOptions options = host.Options(true);
            options.SetReportName(ReportType.StatisticsListSPC, JalleRio.Properties.Resources.Default);
            var list = new StatisticsList();
            Fill(list, "SHAFT", list, null, options);
            Assert.Equal("3.500", Lines(list)["Mean"]);

            list = new StatisticsList();
            Fill(list, "SHAFT", list, new PickDefault());
            Assert.Equal("3.500", Lines(list)["Mean"]);

            // Silent, with no dialog to ask: only the message.
            list = new StatisticsList();
            Fill(list, "SHAFT", list);
            Assert.Equal(new[] { "No report is set." }, list.StatsListView.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void StatisticsTableHasAColumnPerStatisticAndARowPerRetrieval()
        {
            ChartOptions options = host.Options(true);
            options.SetReportName(ReportType.StatisticsTableSPC, JalleRio.Properties.Resources.Default);
            HSIDataTable t = Table(DataColumnType.SPCStat);
            Fill(t, "SHAFT", null, null, options);

            DataGridView g = t.DataGrid();
            Assert.Equal(1, g.Rows.Count);
            Assert.Equal("3.500", g.Rows[0].Cells["Mean"].Value);
            Assert.Equal("5.687", g.Rows[0].Cells["UCL X"].Value);
        }

        [Fact]
        public void MultiRetrievalTableHeadsTheDataWithTheRetrievalKey()
        {
            HSIDataTable t = Table(DataColumnType.MultSPC);
            Fill(t, "SHAFT");

            string[] lines = t.GetText().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            Assert.Contains("SHAFT", lines[0].Split('\t'));
            Assert.Equal(new[] { "2.00", "4.00", "4.00", "6.00" }, lines[3].Split('\t').Skip(2).Take(4));
        }

        [Fact]
        public void MultiRetrievalTraceColumnsNarrowerThanTheirHeaderShareTheShortfall()
        {
            HSIDataTable t = Table(DataColumnType.MultSPC);
            var hdr = (DataGridView)t.Controls.Find("hdrGrid", true)[0];
            // Mono measures no text: a column's preferred width is its MinimumWidth. These stand for a
            // "Shared Traceability" header 150 wide over trace columns 40, 40 and 5 wide (85 in all).
            hdr.ColumnAdded += (s, e) => { if (e.Column.Name == "trace") e.Column.MinimumWidth = 150; };
            t.DataGrid().ColumnAdded += (s, e) => { if (e.Column.Name == "A" || e.Column.Name == "B") e.Column.MinimumWidth = 40; };
            var dt = new System.Data.DataTable();
            foreach (string c in new[] { "RowIndex", "A", "B", "C", "R0DATA1" }) dt.Columns.Add(c);
            dt.Rows.Add("1", "a", "b", "c", "2");
            t.FillGrid(dt, true, 4, 1, new List<string> { "SHAFT" }, new List<int> { 2 }, new List<int> { 1 }, new List<int> { 0 }, false);

            // The shortfall 65 shared: 21 each, the last also the remainder 2; together the header's 150.
            Assert.Equal(new[] { 61, 61, 28 }, new[] { "A", "B", "C" }.Select(c => t.DataGrid().Columns[c].Width));
            Assert.Equal(150, hdr.Columns[1].Width);
        }

        [Fact]
        public void MultiRetrievalTableShowsTheSubgroupMeanWhenChosen()
        {
            ChartOptions options = host.Options(true);
            options.MultDataTableColumns = 2;
            HSIDataTable t = Table(DataColumnType.MultSPC);
            Fill(t, "SHAFT", options: options);
            Assert.Equal(new[] { "2.500", "4.000", "4.000" }, t.DataGrid().Rows.Cast<DataGridViewRow>().Select(r => r.Cells["R0XBar"].FormattedValue.ToString()));
        }

        [Fact]
        public void NoDataChartSaysSoAndItsListKeepsTheBasicStatistics()
        {
            var chart = new NoDataChart();
            var list = new StatisticsList();
            Fill(chart, "NOPART", list);

            Assert.Equal("No chart is available.", chart.DisplayMessage);
            Assert.Equal("No data found.", list.StatsListView.Items[0].Text);
            Assert.Equal("0", Lines(list)["Total Values"]);
        }

        [Fact]
        public void NoDataListPutsEachNewKeyOnTopWithItsSortedEntries()
        {
            var l = new NoDataList(host.Main.sys);
            BelsavelSupport bs = Fill(l, "SHAFT");
            l.AddToList(new Dictionary<string, List<string>> { { "SHAFT", new List<string> { "b", "a" } } }, null);
            l.AddToList(new Dictionary<string, List<string>> { { "GEAR", new List<string> { "c" } } }, null);

            Assert.Equal("GEAR\r\n  c\r\n\r\nSHAFT\r\n  a\r\n  b\r\n", bs.GetText("caption"));
        }

        [Fact]
        public void DesktopNoteGivesBackItsRichTextAndPlainText()
        {
            var note = new RtfDisplay();
            var bs = new BelsavelSupport(host.Main, true, null);
            bs.InitializeDesktopNote(new Form(), note);
            note.Rtf = @"{\rtf1\ansi Hello {\b world}\par}";

            Assert.StartsWith("Hello world", bs.HtmlBody(null, false));
            string file = Path.Combine(host.Db.Folder, "note.rtf");
            bs.SaveAsFile(file, "RTF", "caption", false);
            Assert.Contains(@"\b world", File.ReadAllText(file));
            bs.SaveAsFile(file, "TXT", "caption", false);
            Assert.StartsWith("caption\r\n\r\nHello world", File.ReadAllText(file));
        }

        [Fact]
        public void ControlChartTableShowsTheStoredGridRowsFilledFromTheStatistics()
        {
            new JalleRio.Retrieval.HSIReport(host.Db.Ado, host.Cfg, "SPC MANAGER").Upsert("Grid", JalleRio.Retrieval.HSIReportType.SPCDataGridTitles, "Part ^^010||n=~~000|||||||||");
            ChartOptions options = host.Options(true);
            options.ControlShowDataTable = true;
            options.SetReportName(ReportType.CtlDataGridStaticSPC, "Grid");
            var chart = new SPCTimeVariableControlChart();
            Fill(chart, "SHAFT", null, null, options);

            string[] texts = chart.chartObjectsArrayList.OfType<StringLabel>().Select(l => l.TextString).ToArray();
            Assert.Equal(new[] { "Part SHAFT", "", "n=Subgroup Size: 4" }, texts.Take(3));
            Assert.Same(chart.ChartTable.GetChartLabel(0), chart.chartObjectsArrayList.OfType<StringLabel>().First());
        }
    }
}
