/*
 * Offers the chart skins of the type chosen by spc, sorted and preceded by a "none" entry, and
 * preselects selectedSkin if one matches exactly. OK or a double click closes with OK only when an
 * item is selected, and getSelection then returns its text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using JalleRio.Retrieval;
using JalleRio.Properties;

namespace JalleRio
{
    public partial class ChartSkinSelectDlg : Form
    {
        private bool spc;
        public ChartSkinSelectDlg(bool spc, string selectedSkin, HSICfg cfg)
        {
            InitializeComponent();
            this.spc = spc;
            buildSkinList(spc, selectedSkin, cfg);
        }

        /// <summary>
        /// The table name comes from cfg, but the query itself runs through Main.ADO().
        /// </summary>
        private void buildSkinList(bool spc, string selectedSkin, HSICfg cfg)
        {

            string table = cfg.GetTable(TableName.Reports);
            string sql = string.Empty;
            if (spc)
            {
                sql = "Select HSINAME from " + table + " where HSITYPE = " + (int)HSIReportType.PkgChartSkin;
            }
            else
            {
                sql = "Select HSINAME from " + table + " where HSITYPE = " + (int)HSIReportType.ChartSkin;
            }
            System.Data.DataTable data = Main.ADO().GetDataTable(sql);
            List<string> skinslist = new List<string>();
            foreach (System.Data.DataRow row in data.Rows)
            {
                string newSkin = row[0].ToString().Trim();
                skinslist.Add(newSkin);
            }
            // Sorting before the "none" entry is added keeps that entry at the top.
            skinslist.Sort();
            this.skinsList.Items.Add(CfgStr.chtskinnone);
            this.skinsList.Items.AddRange(skinslist.ToArray());
            object sel = null;
            // Uses an exact, case-sensitive match. If nothing matches, sel stays null and no item
            // is selected.
            foreach (var a in skinsList.Items)
            {
                if ((string)a == selectedSkin)
                {
                    sel = a;
                }
            }
            skinsList.SelectedItem = sel;

        }

        private void okayBtn_Click(object sender, EventArgs e)
        {
            if (skinsList.SelectedItem == null)
            {
                HSIMsg.Show(CfgStr.chtskindlgpleaseselect);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        public string getSelection()
        {
            // Call this only after OK. With no selection, SelectedItem is null and ToString
            // throws.
            return skinsList.SelectedItem.ToString();
        }

    }
}
