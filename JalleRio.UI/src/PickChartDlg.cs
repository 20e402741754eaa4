/*
 * Lets the user pick one or more chart types from a list built from the Charts catalogue. In SPC
 * mode the SPC single-chart list is used. Otherwise the DMS list depends on whether the data holds
 * more than one PLNumber or Stream value. The caller's chart type is preselected when it is in the
 * list, and SelectedCharts returns the choices after OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace JalleRio
{
    public partial class PickChartDlg : Form
    {
        private bool spc = true;

#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
        private HelpProvider helpProvider;
#pragma warning restore CS0108 // Member hides inherited member; missing new keyword

        /// <summary>
        /// With multiSelect false the list allows one choice, which also lets a double-click
        /// accept; data is read only outside SPC mode.
        /// </summary>
        public PickChartDlg(bool spcCharts, ChartType chtType, bool multiSelect, DataTable data)
        {
            InitializeComponent();
            spc = spcCharts;
            if (!multiSelect)
                lstCht.SelectionMode = SelectionMode.One;
            fillCharts(chtType, data);
        }

        private void fillCharts(ChartType chtType, DataTable data)
        {
            List<ChartType> charts;
            if (spc)
                charts = Charts.SPCSingleCharts(false);
            else
            {
                bool noPl = true;
                string sCol = DDataColumn.PLNumber.ToString();
                // A column counts as varying only when its Max and Min differ; an absent column,
                // or an empty table where both aggregates are DBNull, counts as constant.
                if (data.Columns.Contains(sCol))
                    noPl = Equals(data.Compute("Max(" + sCol + ")", ""), data.Compute("Min(" + sCol + ")", ""));

                bool noSt = true;
                sCol = DDataColumn.Stream.ToString();
                if (data.Columns.Contains(sCol))
                    noSt = Equals(data.Compute("Max(" + sCol + ")", ""), data.Compute("Min(" + sCol + ")", ""));

                if (noPl && noSt)
                {
                    charts = Charts.DMSSingleCharts(Main.Config().GetInt(CfgItem.paretoviewavailable), false);
                    // When neither PL number nor stream varies, a CToCItemStream default is
                    // swapped for CToCIndividuals before preselection.
                    if (chtType == ChartType.CToCItemStream)
                        chtType = ChartType.CToCIndividuals;
                }
                else
                    charts = Charts.DMSSingleMultCharts(Main.Config().GetInt(CfgItem.paretoviewavailable), false);
            }
            ListItem defaultItem = null;
            foreach (ChartType cht in charts)
            {
                ListItem li = hsiChart(cht);
                lstCht.Items.Add(li);
                if (cht == chtType)
                    defaultItem = li;
            }
            // When nothing matches, nothing is selected, and OK then asks for a choice.
            if (defaultItem != null)
                lstCht.SelectedItem = defaultItem;

        }

        private ListItem hsiChart(ChartType chtType)
        {
            return new ListItem(HSIStrings.HSIChartDesc(chtType, Main.Config()), chtType);
        }

        public List<ChartType> SelectedCharts()
        {
            List<ChartType> charts = new List<ChartType>();
            // Each item's Data holds the ChartType that hsiChart stored with it.
            foreach (ListItem li in lstCht.SelectedItems)
                charts.Add((ChartType)li.Data());
            return charts;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lstCht.SelectedItems.Count == 0)
                HSIMsg.Show(ChartStr.PleaseSelectChart);
            else
                DialogResult = DialogResult.OK;
        }

        private void lstCht_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click acts as OK only in single-select mode.
            if (lstCht.SelectionMode == SelectionMode.One)
                btnOK_Click(null, null);
        }
    }
}
