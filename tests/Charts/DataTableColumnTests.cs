using System.Linq;
using System.Windows.Forms;
using JalleRio;
using SelroVo;
using Xunit;

namespace Tests.Charts
{
    /// <summary>
    /// The chart window's data tables read the SPC columns the data table carries: the data values (DATA1..n) to the
    /// standard's 2 decimals, and the subgroup mean (XBar) in the multi-retrieval table. Subgroups (1,2,3,4), (2,4,4,6),
    /// (3,3,5,5).
    /// </summary>
    public class DataTableColumnTests
    {
        static readonly ControlChartHost host = Make();

        static ControlChartHost Make()
        {
            var h = new ControlChartHost("cc_datacols");
            h.StoreSubgroups("SHAFT", 0, new[] { 1.0, 2, 3, 4 }, new[] { 2.0, 4, 4, 6 }, new[] { 3.0, 3, 5, 5 });
            Tests.Support.CfgTables.Create(h.Db, TableName.Hsirpt);
            return h;
        }

        static DataGridView Filled(DataColumnType type, ChartOptions options)
        {
            var t = new HSIDataTable(type, host.Cfg, 2, 2, 4, 0, host.Main.sys);
            host.Fill(t, ChartType.SpcControlChart, host.Family(true, ChartType.SpcControlChart, "SHAFT"), options);
            return t.DataGrid();
        }

        [Fact]
        public void DataTableShowsTheDataToTheStandardsDecimals()
        {
            DataGridViewRow row = Filled(DataColumnType.Data, host.Options(true)).Rows[1];
            Assert.Equal(new[] { "2.00", "4.00", "4.00", "6.00" }, new[] { "DATA1", "DATA2", "DATA3", "DATA4" }.Select(c => row.Cells[c].FormattedValue.ToString()));
        }

        [Fact]
        public void MultiRetrievalTableShowsTheSubgroupMeanWhenChosen()
        {
            ChartOptions options = host.Options(true);
            options.MultDataTableColumns = 2;
            DataGridView g = Filled(DataColumnType.MultSPC, options);
            Assert.Equal(new[] { "2.500", "4.000", "4.000" }, g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["R0XBar"].FormattedValue.ToString()));
        }
    }
}
