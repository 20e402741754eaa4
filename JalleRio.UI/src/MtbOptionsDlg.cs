/*
 * Builds a dialog that asks how chart data is sent: as a file, or over COM with a chosen list of
 * commands. The constructor stores the chart family, options and type. It then fills the value
 * boxes from chart statistics, loads the command list and fills three identical column drop-downs.
 * btnOK_Click checks each selected command's placeholders and accepts the dialog only if all pass.
 * The caller then reads UseApi and Commands, which swap each placeholder for the user's input. A
 * drop-down's selected position becomes the "C" column number in the command text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelroVo;
using JalleRio.Properties;
using JalleRio.Retrieval;

namespace JalleRio
{
  public class MtbOptionsDlg : Form
  {
    /// <summary>
    /// Source of statistics, the SPC flag and the retrieval rows used to fill the value boxes and
    /// column captions.
    /// </summary>
    private ChartFamily chtFamily;
    /// <summary>
    /// Supplies report names and the bit masks that decide which multi-chart columns appear.
    /// </summary>
    private ChartOptions chtOptions;
    /// <summary>
    /// May be Unspecified; fillCbo and btnCol_Click then resolve it with ChartReport.DataTableType.
    /// </summary>
    private ChartType chtType;

    private Button btnOK;
    private Button btnCancel;
    private HelpProvider helpProvider;
    /// <summary>
    /// Its Checked state is the UseApi result, and checking it enables pnlCom.
    /// </summary>
    private RadioButton optAct;
    private RadioButton optFile;
    private Panel pnlCom;
    private Button btnEdit;
    private Label lblMsg;
    private Label lblK;
    private TextBox txtK;
    private Label lblSS;
    private TextBox txtSS;
    private Label lblLS;
    private TextBox txtLS;
    private Label lblUS;
    private TextBox txtUS;
    private TextBox txtT2;
    private Label lblT2;
    private Label lblT1;
    /// <summary>
    /// cboC1, cboC2 and cboC3 always hold the same items in the same order, because addComboItem is
    /// their only filler.
    /// </summary>
    private ComboBox cboC3;
    private ComboBox cboC2;
    private Label lblC2;
    private Label lblC3;
    private Label lblC1;
    private ComboBox cboC1;
    /// <summary>
    /// Each entry is a description and the command text, separated by a tab.
    /// </summary>
    private ListBox lstCmds;
    private Label lblContent;
    private Label lblCmd;
    private TextBox txtT1;
    private Button btnCol;
    private System.ComponentModel.IContainer components = null;

    #region initialization

    /// <summary>
    /// InitializeComponent must run first because the label edits and the fill methods below use
    /// the controls it creates.
    /// </summary>
    public MtbOptionsDlg(ChartFamily chartFamily, ChartOptions chartOptions, ChartType chartType)
    {
      InitializeComponent();
      chtFamily = chartFamily;
      chtOptions = chartOptions;
      chtType = chartType;

      // The "[spec]" token in the designer label text is replaced by the configured spec name.
      string spec = Main.Config().GetCfgStr(CfgItem.OM_SPEC);
      lblLS.Text = lblLS.Text.Replace("[spec]", spec);
      lblUS.Text = lblUS.Text.Replace("[spec]", spec);
      // Outside SPC there are no spec limits, so those boxes are disabled and left empty. The %E
      // box is relabelled as a sample size.
      if (! chtFamily.SPC)
      {
        lblSS.Text = "Sample size  (%E)";
        txtLS.Enabled = false;
        txtUS.Enabled = false;
        lblLS.Enabled = false;
        lblUS.Enabled = false;
      }
      fillVal();
      fillCmd();
      fillCbo();
    }

    /// <summary>
    /// Fill dialog fields with values that may be useful when executing Minitab commands.
    /// </summary>
    private void fillVal()
    {
      // Each box is filled only when the statistic is boxed as the expected type; otherwise it
      // stays blank for the user to type.
      if (chtFamily.SPC)
      {
        //spec limits from chart
        if (chtFamily.StatValue(VStatItem.Std_INDLS) is double)
          txtLS.Text = chtFamily.StatStr(VStatItem.Std_INDLS);
        if (chtFamily.StatValue(VStatItem.Std_INDUS) is double)
          txtUS.Text = chtFamily.StatStr(VStatItem.Std_INDUS);

        //subgroup size from chart
        if (chtFamily.StatValue(VStatItem.Std_SUBSIZE) is int)
          txtSS.Text = chtFamily.StatStr(VStatItem.Std_SUBSIZE);
      }
      else
      {   //not SPC case
          //sample size for binomial proportion (hopefully)
        if (chtFamily.StatValue(DStatItem.StatPropItem) is bool &&
            (bool)chtFamily.StatValue(DStatItem.StatPropItem))
        {
          // The average sample size is the trial total divided by the sample total, rounded by
          // Convert.ToInt32 to the nearest even integer on ties. For example, 1250 / 100 = 12.5
          // gives "12", and 1350 / 100 = 13.5 gives "14". A zero sample total gives infinity,
          // which Convert.ToInt32 rejects with an OverflowException.
          object trialTotal = chtFamily.StatValue(DStatItem.StatTrialTotalItem);
          object samples = chtFamily.StatValue(DStatItem.StatSampleTotalItem);
          if (trialTotal is double && samples is double)
            txtSS.Text = Convert.ToInt32((double)trialTotal / (double)samples).ToString();
        }
      }
    }

    /// <summary>
    /// Fill lstCmds with available Minitab commands appropriate for this ChartType (SPC or OM).
    /// </summary>
    private void fillCmd()
    {
      List<string> minitabCmds;

      //initialize listbox for use with two columns
      if (lstCmds.Items.Count > 0)
        lstCmds.Items.Clear();
      else
      {   //need to initialize only once
        ListBox.IntegerCollection myTabs = lstCmds.CustomTabOffsets;
        myTabs.Clear();
        // A single tab stop splits each entry into two visible columns: description, then command
        // text.
        myTabs.Add(124);
        lstCmds.UseCustomTabOffsets = true;
      }

      //get list of commands from file
      minitabCmds = ChartReport.MinitabGetCommands(chtFamily.SPC);

      //load list of commands
      foreach (string cmd in minitabCmds)
        lstCmds.Items.Add(cmd);

      //if there are none from file, use a default list
      if (lstCmds.Items.Count == 0)
      {
        // The default list is used only when the file yields no commands at all.
        minitabCmds = ChartReport.MinitabDefaultCommands(chtFamily.SPC);
        foreach (string cmd in minitabCmds)
          lstCmds.Items.Add(cmd);
      }
    }

    /// <summary>
    /// Fill combo boxes with suggested data column names as determined by ChartType.
    /// </summary>
    private void fillCbo()
    {
      // The lists are cleared first so btnCol_Click can call this method again without duplicating
      // captions.
      cboC1.Items.Clear();
      cboC2.Items.Clear();
      cboC3.Items.Clear();

      ChartType myType = chtType;

      //unspecified means it wants what it has
      if (myType == ChartType.Unspecified)
        myType = ChartReport.DataTableType(chtFamily);

      //what data columns are shown in a multiple results chart, and in what order
      if (myType == ChartType.MultiChart)
      {
        string dataName = VDataColumn.DATETIME.ToString();
        List<string> multChartCols = new List<string>();

        //first column: subgroup labels
        multChartCols.Add(VDataColumn.RowIndex.ToString());

        //optionally, date
        long dataValue = chtOptions.MultDataTableMatch;
        // Bit 1 of MultDataTableMatch turns on the date column. Bit 2^n turns on the user
        // data label for trace n, for example trace 3 uses bit 8. A label is added only if its
        // trace is also shown.
        if (DRANERELMath.BitIsSet(dataValue, 1))
          multChartCols.Add(dataName);

        //optionally, user data labels
        for (int traceNum = 1; traceNum <= Main.Config().MaxTrace(false); traceNum++)
          if (DRANERELMath.BitIsSet(dataValue, Convert.ToInt64(Math.Pow(2, traceNum))) && 
              Main.Config().TraceIsShown(traceNum))
            multChartCols.Add("UDL" + traceNum);

        //supply lone default column
        if (multChartCols.Count == 1)
          multChartCols.Add(dataName);
        // addComboItem drops empty headers, so a column whose header is empty takes no position in
        // the drop-downs.
        foreach (string column in multChartCols)
          addComboItem(DRANERELStrings.DataColumnHeader(column, DataColumnType.Unspecified,
                                                  Main.Config()));

        //optionally, xbar/range columns
        string rangeCaption = Resources.Range;
        // The bits of MultDataTableColumns map to Data (1), XBar (2) and Range (4). For example, a
        // mask of 5 selects Data and Range.
        List<string> dataStatTitles = new List<string>();
        int dataStats = chtOptions.MultDataTableColumns;
        if (DRANERELMath.BitIsSet(dataStats, 1))
          dataStatTitles.Add(Resources.Data);
        if (DRANERELMath.BitIsSet(dataStats, 2))
          dataStatTitles.Add(Resources.XBar);
        if (DRANERELMath.BitIsSet(dataStats, 4))
          dataStatTitles.Add(rangeCaption);

        //add the columns
        for (int rptLine = 0; rptLine < chtFamily.RetrievalCount(); rptLine++)
          foreach (string statTitle in dataStatTitles)
          {
            string title = chtFamily.StatStr(rptLine, VStatItem.Std_PARTNO) + " ";
            // A range column takes its caption from that row's R-chart statistic instead of the
            // generic range caption.
            if (statTitle == rangeCaption)
              title += chtFamily.StatStr(rptLine, VStatItem.Std_RCHART);
            else
              title += statTitle;
            addComboItem(title);
          }
      }
      //what data columns are selected for report types that are similar
      else if (myType == ChartType.XBarRChart || myType == ChartType.XBarSChart ||
               myType == ChartType.IRChart)
      {
        //is SPC?
        ReportType rptType = ReportType.DataTableSPC;
        // SPC settings are the defaults; the non-SPC case swaps in the DMS report, the OM run and
        // OM column types.
        DRANERELReportType dranerelRpt = DRANERELReportType.SPCRun1;
        DataColumnType dcType = DataColumnType.SPCData;
        if (! chtFamily.SPC)
        {
          rptType = ReportType.DataTableDMS;
          dranerelRpt = DRANERELReportType.OMRun1;
          dcType = DataColumnType.OM;
        }

        //which columns in which report
        string rptName = chtOptions.GetReportName(rptType);
        DRANERELReport rpt = Main.Report;
        // The returned text is a pipe-separated list of column names. An empty result falls back
        // to the default columns for the column type.
        string deck = rpt.GetText(rptName, dranerelRpt, true);

        //if no list of columns, create reasonable default
        string[] cols;
        if (deck.Length == 0)
          cols = rpt.DefaultColumns(dcType, Main.Config()).ToArray();
        else
          cols = DRANERELStrings.SplitPipes(deck);

        //add columns to drop-down
        foreach (string col in cols)
          if (chtFamily.SPC && col == VDataColumn.DataColumn.ToString())
            addComboItem(Resources.Data);
          else if (! chtFamily.SPC && col == DDataColumn.CountColumn.ToString())
          {
            addComboItem(Main.Config().GetCfgStr(CfgItem.OM_NUMBER));
            addComboItem(ChartStr.Count);
          }
          else
            addComboItem(DRANERELStrings.DataColumnHeader(col, dcType, Main.Config()));
      }
      //what data columns are selected for report types that are one stat per column
      else if (myType == ChartType.BinomialChart || myType == ChartType.SimpleHistogram)
      {
        //which columns in which report
        ReportType rptType = ReportType.StatisticsListSPC;
        if (! chtFamily.SPC)
          rptType = ReportType.StatisticsListDMS;
        string rptName = chtOptions.GetReportName(rptType);

        //nothing to do if there is no report
        if (rptName.Length > 0)
        {
          bool isDB = false;
          List<int> stats = null;

          //get list of statistics (spec for numeric
          //report, or default if not doing numeric report)
          StatsList statLib = new StatsList(Main.Config(), Main.ADO(), chtFamily.SPC);
          // isDB is set by Statistics. Captions are added only when it comes back true and the
          // list is not empty.
          stats = statLib.Statistics(rptName, ref isDB);

          //if selection has values
          if (isDB && stats.Count > 0)
            foreach (int stat in stats)
            {
              string statName;
              int offset = 1;
              //is SPC?
              if (chtFamily.SPC)
              {
                //test the properties file value
                if (VStats.StatIDNumber(stat) != int.MaxValue)
                {
                  //SPC attribute stat name
                  statName = chtFamily.StatLabel(0, VStats.StatIDNumber(stat)).Trim();
                  // Repeated labels get a counter suffix. Three statistics all labelled "Mean"
                  // become "Mean", "Mean (2)" and "Mean (3)". Only cboC1 is checked because the
                  // three lists are identical.
                  while (cboC1.Items.Contains(statName))
                  {
                    offset++;
                    statName = chtFamily.StatLabel(0, VStats.StatIDNumber(stat)).Trim() + " (" +
                               offset + ")";
                  }
                  addComboItem(statName);
                }
              }
              //OM
              else
              {
                statName = chtFamily.StatLabel(0, stat).Trim();
                while (cboC1.Items.Contains(statName))
                {
                  offset++;
                  statName = chtFamily.StatLabel(0, stat).Trim() + " (" + offset + ")";
                }
                addComboItem(statName);
              }
            }
        }
      }
      //else, see if this is an ISOCDF or component report
      else if (myType == ChartType.ISOCDF1)
      {
        ReportType rptType = ReportType.ISOCDF;
        DRANERELReportType dranerelRpt = DRANERELReportType.ISOCDF;
        DataColumnType dcType = DataColumnType.ISO;
        addReportColumns(rptType, dranerelRpt, dcType);
      }
      else if (myType == ChartType.ComponentInUse || myType == ChartType.ScreenComponent)
      {
        ReportType rptType = ReportType.ComponentHist;
        DRANERELReportType dranerelRpt = DRANERELReportType.ComponentHist;
        DataColumnType dcType = DataColumnType.Component;
        addReportColumns(rptType, dranerelRpt, dcType);
      }
      else if (myType == ChartType.HistProbCurve || myType == ChartType.Stability)
      {
        ReportType rptType = ReportType.HistProb;
        DRANERELReportType dranerelRpt = DRANERELReportType.HistProb;
        DataColumnType dcType = DataColumnType.HistProb;
        addReportColumns(rptType, dranerelRpt, dcType);
      }

      //try to pick a default for the columns to be operated on
      //(if unspecified, go by chart type)
      string defaultCol = chtFamily.SPC ? Resources.Data : Main.Config().GetStr(CfgItem.StrCount);

      //try that one, else try generic default; if neither exists, take first one
      if (! cboC1.Items.Contains(defaultCol))
        defaultCol = chtFamily.SPC ? Resources.XBar : ChartStr.Count;
      if (cboC1.Items.Contains(defaultCol))
      {
        // One caption has the same index in all three lists because they are filled together.
        cboC1.SelectedIndex = cboC1.Items.IndexOf(defaultCol);
        cboC2.SelectedIndex = cboC2.Items.IndexOf(defaultCol);
        cboC3.SelectedIndex = cboC3.Items.IndexOf(defaultCol);
      }
      else if (cboC1.Items.Count > 0)
      {
        cboC1.SelectedIndex = 0;
        cboC2.SelectedIndex = 0;
        cboC3.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Adds the report's listed columns, or the defaults when the report has none, using plain
    /// headers with no special captions.
    /// </summary>
    private void addReportColumns(ReportType rptType, DRANERELReportType dranerelRpt,
      DataColumnType dcType)
    {
      //which columns in which report
      string rptName = chtOptions.GetReportName(rptType);
      DRANERELReport rpt = Main.Report;
      string deck = rpt.GetText(rptName, dranerelRpt, true);

      //if no list of columns, create reasonable default
      string[] cols;
      if (deck.Length == 0)
        cols = rpt.DefaultColumns(dcType, Main.Config()).ToArray();
      else
        cols = DRANERELStrings.SplitPipes(deck);

      //add columns to drop-down
      foreach (string col in cols)
        addComboItem(DRANERELStrings.DataColumnHeader(col, dcType, Main.Config()));
    }

    /// <summary>
    /// Adds a non-empty caption to all three drop-downs together, keeping their positions aligned
    /// for the "C" numbering in Commands.
    /// </summary>
    private void addComboItem(string caption)
    {
      if (caption.Length > 0)
      {
        cboC1.Items.Add(caption);
        cboC2.Items.Add(caption);
        cboC3.Items.Add(caption);
      }
    }

    #endregion

    #region event methods

    private void optFile_CheckedChanged(object sender, EventArgs e)
    {
      // The command panel is usable only for the COM option. It starts disabled because the file
      // option is checked by default.
      pnlCom.Enabled = false;
    }

    private void optAct_CheckedChanged(object sender, EventArgs e)
    {
      pnlCom.Enabled = true;
    }

    #endregion

    #region interface to form

    internal bool UseApi
    {
      // True when the user chose to send data over COM rather than as a file.
      get { return optAct.Checked; }
    }

    internal List<string> Commands
    {
      get
      {
        // Commands come back in the list's selected-item order, one output string per selected
        // entry.
        List<string> cmds = new List<string>();

        foreach (string checkedItem in lstCmds.SelectedItems)
        {
          //get the command, ignoring description (skip tab)
          string cmd = checkedItem;
          int pos = cmd.IndexOf('\t');
          // Text after the first tab is kept. If there is no tab, or the tab is the last
          // character, the whole entry is used.
          if (pos > -1 && pos < cmd.Length - 1)
            cmd = cmd.Substring(pos + 1);

          //replace parameters with the user inputs
          cmd = cmd.Replace("%C1", "C" + (cboC1.SelectedIndex + 1));
          // A selected position becomes a column number: index 2 gives "C3". An unselected box
          // (index -1) would give "C0", which btnOK_Click prevents for the column placeholders.
          cmd = cmd.Replace("%C2", "C" + (cboC2.SelectedIndex + 1));
          cmd = cmd.Replace("%C3", "C" + (cboC3.SelectedIndex + 1));
          // Text placeholders are inserted exactly as typed; only btnOK_Click checks their format.
          cmd = cmd.Replace("%US", txtUS.Text);
          cmd = cmd.Replace("%LS", txtLS.Text);
          cmd = cmd.Replace("%E", txtSS.Text);
          cmd = cmd.Replace("%K", txtK.Text);
          cmd = cmd.Replace("%T1", txtT1.Text);
          cmd = cmd.Replace("%T2", txtT2.Text);
          cmds.Add(cmd);
        }
        return cmds;
      }
    }

    #endregion

    private void btnCol_Click(object sender, EventArgs e)
    {
      // The chart type is resolved the same way fillCbo does it, so the column picker and the
      // refilled lists agree.
      ChartType myType = chtType;
      if (myType == ChartType.Unspecified)
        myType = ChartReport.DataTableType(chtFamily);

      //data column selection
      ChartReport.SelectDataColumns(chtFamily, chtOptions, myType);

      //refill the combo boxes with the 'default' names
      string sel1 = cboC1.Text;
      string sel2 = cboC2.Text;
      string sel3 = cboC3.Text;
      fillCbo();

      //try to reselect last selected values
      if (cboC1.Items.Contains(sel1))
        cboC1.SelectedIndex = cboC1.Items.IndexOf(sel1);
      if (cboC2.Items.Contains(sel2))
        cboC2.SelectedIndex = cboC2.Items.IndexOf(sel2);
      if (cboC3.Items.Contains(sel3))
        cboC3.SelectedIndex = cboC3.Items.IndexOf(sel3);
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // Each selected command is checked against its placeholders. The first failure shows a
      // message, focuses the offending control and returns, leaving the dialog open.
      foreach (string cmd in lstCmds.SelectedItems)
      {
        string command = cmd;

        //remove the description
        int pos = command.IndexOf('\t');
        // The description is stripped exactly as in Commands, so only placeholders in the command
        // text are checked.
        if (pos > -1 && pos < command.Length - 1)
          command = command.Substring(pos + 1);

        //verify command contains only valid parameters
        if (command.Contains("%C1") && cboC1.SelectedIndex == -1)
        {
          DRANERELMsg.Show(DRANERELStrings.GetResourceString(Resources.NoSelection, lblC1.Text));
          cboC1.Focus();
          return;
        }
        if (command.Contains("%C2") && cboC2.SelectedIndex == -1)
        {
          DRANERELMsg.Show(DRANERELStrings.GetResourceString(Resources.NoSelection, lblC2.Text));
          cboC2.Focus();
          return;
        }
        if (command.Contains("%C3") && cboC3.SelectedIndex == -1)
        {
          DRANERELMsg.Show(DRANERELStrings.GetResourceString(Resources.NoSelection, lblC3.Text));
          cboC3.Focus();
          return;
        }
        // %US, %LS and %K must parse as doubles and %E as an integer. %T1 and %T2 are free text
        // and are not checked.
        double dblTmp;
        if (command.Contains("%US") && ! Double.TryParse(txtUS.Text, out dblTmp))
        {
          DRANERELMsg.Show(Resources.InvalidEntry);
          txtUS.Focus();
          return;
        }
        if (command.Contains("%LS") && ! Double.TryParse(txtLS.Text, out dblTmp))
        {
          DRANERELMsg.Show(Resources.InvalidEntry);
          txtLS.Focus();
          return;
        }
        int intTmp;
        if (command.Contains("%E") && ! Int32.TryParse(txtSS.Text, out intTmp))
        {
          DRANERELMsg.Show(Resources.InvalidEntry);
          txtSS.Focus();
          return;
        }
        if (command.Contains("%K") && ! Double.TryParse(txtK.Text, out dblTmp))
        {
          DRANERELMsg.Show(Resources.InvalidEntry);
          txtK.Focus();
          return;
        }
      }

      //validated, give response
      this.DialogResult = DialogResult.OK;
      // Setting DialogResult ends the modal loop, and Hide keeps the controls alive so the caller
      // can read UseApi and Commands afterwards.
      this.Hide();
    }

    /// <summary>
    /// Passes the current entries to the command editor. After OK, reloads the list from the source
    /// and restores the earlier selections by exact text. An entry whose text changed loses its
    /// selection.
    /// </summary>
    private void btnEdit_Click(object sender, EventArgs e)
    {
      //get current commands
      List<string> items = new List<string>();
      List<string> sels = new List<string>();

      foreach (string cmd in lstCmds.Items)
        items.Add(cmd);
      foreach (string cmd in lstCmds.SelectedItems)
        sels.Add(cmd);

      //pass to dialog
      MtbCmdsDlg cmdEdit = new MtbCmdsDlg(items, chtFamily.SPC);
      if (cmdEdit.ShowDialog() == DialogResult.OK)
      {
        //re-fill now that file may have changed
        fillCmd();

        //restore selection
        foreach (string cmd in sels)
        {
          int pos = lstCmds.Items.IndexOf(cmd);
          if (pos > -1)
            lstCmds.SetSelected(pos, true);
        }
      }
    }

    #region component designer generated code

    /// <summary>
    /// Designer layout. All command inputs sit inside pnlCom, so disabling the panel disables them
    /// together. Enter triggers btnOK and Escape triggers btnCancel, which returns Cancel without
    /// validation.
    /// </summary>
    private void InitializeComponent()
    {
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.optAct = new System.Windows.Forms.RadioButton();
      this.optFile = new System.Windows.Forms.RadioButton();
      this.pnlCom = new System.Windows.Forms.Panel();
      this.btnEdit = new System.Windows.Forms.Button();
      this.lblMsg = new System.Windows.Forms.Label();
      this.lblK = new System.Windows.Forms.Label();
      this.txtK = new System.Windows.Forms.TextBox();
      this.lblSS = new System.Windows.Forms.Label();
      this.txtSS = new System.Windows.Forms.TextBox();
      this.lblLS = new System.Windows.Forms.Label();
      this.txtLS = new System.Windows.Forms.TextBox();
      this.lblUS = new System.Windows.Forms.Label();
      this.txtUS = new System.Windows.Forms.TextBox();
      this.txtT2 = new System.Windows.Forms.TextBox();
      this.lblT2 = new System.Windows.Forms.Label();
      this.lblT1 = new System.Windows.Forms.Label();
      this.cboC3 = new System.Windows.Forms.ComboBox();
      this.cboC2 = new System.Windows.Forms.ComboBox();
      this.lblC2 = new System.Windows.Forms.Label();
      this.lblC3 = new System.Windows.Forms.Label();
      this.lblC1 = new System.Windows.Forms.Label();
      this.cboC1 = new System.Windows.Forms.ComboBox();
      this.lstCmds = new System.Windows.Forms.ListBox();
      this.lblContent = new System.Windows.Forms.Label();
      this.lblCmd = new System.Windows.Forms.Label();
      this.txtT1 = new System.Windows.Forms.TextBox();
      this.btnCol = new System.Windows.Forms.Button();
      this.pnlCom.SuspendLayout();
      this.SuspendLayout();
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnOK.Location = new System.Drawing.Point(161, 380);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(100, 28);
      this.btnOK.TabIndex = 4;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.CausesValidation = false;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(494, 380);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(100, 28);
      this.btnCancel.TabIndex = 5;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.helpProvider.HelpNamespace = "GainSeek.chm";
      this.optAct.AutoSize = true;
      this.optAct.Location = new System.Drawing.Point(25, 58);
      this.optAct.Name = "optAct";
      this.optAct.Size = new System.Drawing.Size(423, 17);
      this.optAct.TabIndex = 1;
      this.optAct.Text = "Send information to Minitab via COM  (loads slower, command access)";
      this.optAct.UseVisualStyleBackColor = true;
      this.optAct.CheckedChanged += new System.EventHandler(this.optAct_CheckedChanged);
      this.optFile.AutoSize = true;
      this.optFile.Checked = true;
      this.optFile.Location = new System.Drawing.Point(25, 23);
      this.optFile.Name = "optFile";
      this.optFile.Size = new System.Drawing.Size(372, 17);
      this.optFile.TabIndex = 0;
      this.optFile.TabStop = true;
      this.optFile.Text = "Send a file to Minitab  (loads faster, no access to commands)";
      this.optFile.UseVisualStyleBackColor = true;
      this.optFile.CheckedChanged += new System.EventHandler(this.optFile_CheckedChanged);
      this.pnlCom.Controls.Add(this.btnEdit);
      this.pnlCom.Controls.Add(this.lblMsg);
      this.pnlCom.Controls.Add(this.lblK);
      this.pnlCom.Controls.Add(this.txtK);
      this.pnlCom.Controls.Add(this.lblSS);
      this.pnlCom.Controls.Add(this.txtSS);
      this.pnlCom.Controls.Add(this.lblLS);
      this.pnlCom.Controls.Add(this.txtLS);
      this.pnlCom.Controls.Add(this.lblUS);
      this.pnlCom.Controls.Add(this.txtUS);
      this.pnlCom.Controls.Add(this.txtT2);
      this.pnlCom.Controls.Add(this.lblT2);
      this.pnlCom.Controls.Add(this.lblT1);
      this.pnlCom.Controls.Add(this.cboC3);
      this.pnlCom.Controls.Add(this.cboC2);
      this.pnlCom.Controls.Add(this.lblC2);
      this.pnlCom.Controls.Add(this.lblC3);
      this.pnlCom.Controls.Add(this.lblC1);
      this.pnlCom.Controls.Add(this.cboC1);
      this.pnlCom.Controls.Add(this.lstCmds);
      this.pnlCom.Controls.Add(this.lblContent);
      this.pnlCom.Controls.Add(this.lblCmd);
      this.pnlCom.Controls.Add(this.txtT1);
      this.pnlCom.Enabled = false;
      this.pnlCom.Location = new System.Drawing.Point(46, 75);
      this.pnlCom.Name = "pnlCom";
      this.pnlCom.Size = new System.Drawing.Size(696, 293);
      this.pnlCom.TabIndex = 3;
      this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnEdit.CausesValidation = false;
      this.btnEdit.Location = new System.Drawing.Point(549, 113);
      this.btnEdit.Name = "btnEdit";
      this.btnEdit.Size = new System.Drawing.Size(142, 28);
      this.btnEdit.TabIndex = 13;
      this.btnEdit.Text = "&Edit commands...";
      this.btnEdit.UseVisualStyleBackColor = true;
      this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
      this.lblMsg.AutoSize = true;
      this.lblMsg.Location = new System.Drawing.Point(6, 272);
      this.lblMsg.Name = "lblMsg";
      this.lblMsg.Size = new System.Drawing.Size(502, 13);
      this.lblMsg.TabIndex = 22;
      this.lblMsg.Text = "Select commands to execute, if any.  Then set the values for the command paramete" +
          "rs.";
      this.lblK.AutoSize = true;
      this.lblK.Location = new System.Drawing.Point(409, 246);
      this.lblK.Name = "lblK";
      this.lblK.Size = new System.Drawing.Size(90, 13);
      this.lblK.TabIndex = 20;
      this.lblK.Text = "Constant  (%K)";
      this.txtK.Location = new System.Drawing.Point(579, 242);
      this.txtK.Name = "txtK";
      this.txtK.Size = new System.Drawing.Size(112, 20);
      this.txtK.TabIndex = 21;
      this.lblSS.AutoSize = true;
      this.lblSS.Location = new System.Drawing.Point(409, 215);
      this.lblSS.Name = "lblSS";
      this.lblSS.Size = new System.Drawing.Size(120, 13);
      this.lblSS.TabIndex = 18;
      this.lblSS.Text = "Subgroup size  (%E)";
      this.txtSS.Location = new System.Drawing.Point(579, 211);
      this.txtSS.Name = "txtSS";
      this.txtSS.Size = new System.Drawing.Size(112, 20);
      this.txtSS.TabIndex = 19;
      this.lblLS.AutoSize = true;
      this.lblLS.Location = new System.Drawing.Point(409, 184);
      this.lblLS.Name = "lblLS";
      this.lblLS.Size = new System.Drawing.Size(120, 13);
      this.lblLS.TabIndex = 16;
      this.lblLS.Text = "Lower [spec]  (%LS)";
      this.txtLS.Location = new System.Drawing.Point(579, 180);
      this.txtLS.Name = "txtLS";
      this.txtLS.Size = new System.Drawing.Size(112, 20);
      this.txtLS.TabIndex = 17;
      this.lblUS.AutoSize = true;
      this.lblUS.Location = new System.Drawing.Point(409, 154);
      this.lblUS.Name = "lblUS";
      this.lblUS.Size = new System.Drawing.Size(122, 13);
      this.lblUS.TabIndex = 14;
      this.lblUS.Text = "Upper [spec]  (%US)";
      this.txtUS.Location = new System.Drawing.Point(579, 150);
      this.txtUS.Name = "txtUS";
      this.txtUS.Size = new System.Drawing.Size(112, 20);
      this.txtUS.TabIndex = 15;
      this.txtT2.Location = new System.Drawing.Point(115, 241);
      this.txtT2.Name = "txtT2";
      this.txtT2.Size = new System.Drawing.Size(250, 20);
      this.txtT2.TabIndex = 12;
      this.lblT2.AutoSize = true;
      this.lblT2.Location = new System.Drawing.Point(6, 246);
      this.lblT2.Name = "lblT2";
      this.lblT2.Size = new System.Drawing.Size(83, 13);
      this.lblT2.TabIndex = 11;
      this.lblT2.Text = "Text 2  (%T2)";
      this.lblT1.AutoSize = true;
      this.lblT1.Location = new System.Drawing.Point(6, 215);
      this.lblT1.Name = "lblT1";
      this.lblT1.Size = new System.Drawing.Size(83, 13);
      this.lblT1.TabIndex = 9;
      this.lblT1.Text = "Text 1  (%T1)";
      this.cboC3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboC3.FormattingEnabled = true;
      this.cboC3.Location = new System.Drawing.Point(115, 180);
      this.cboC3.Name = "cboC3";
      this.cboC3.Size = new System.Drawing.Size(250, 21);
      this.cboC3.TabIndex = 8;
      this.cboC2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboC2.FormattingEnabled = true;
      this.cboC2.Location = new System.Drawing.Point(115, 149);
      this.cboC2.Name = "cboC2";
      this.cboC2.Size = new System.Drawing.Size(250, 21);
      this.cboC2.TabIndex = 6;
      this.lblC2.AutoSize = true;
      this.lblC2.Location = new System.Drawing.Point(6, 153);
      this.lblC2.Name = "lblC2";
      this.lblC2.Size = new System.Drawing.Size(99, 13);
      this.lblC2.TabIndex = 5;
      this.lblC2.Text = "Column 2  (%C2)";
      this.lblC3.AutoSize = true;
      this.lblC3.Location = new System.Drawing.Point(6, 184);
      this.lblC3.Name = "lblC3";
      this.lblC3.Size = new System.Drawing.Size(99, 13);
      this.lblC3.TabIndex = 7;
      this.lblC3.Text = "Column 3  (%C3)";
      this.lblC1.AutoSize = true;
      this.lblC1.Location = new System.Drawing.Point(6, 122);
      this.lblC1.Name = "lblC1";
      this.lblC1.Size = new System.Drawing.Size(99, 13);
      this.lblC1.TabIndex = 3;
      this.lblC1.Text = "Column 1  (%C1)";
      this.cboC1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboC1.FormattingEnabled = true;
      this.cboC1.Location = new System.Drawing.Point(115, 118);
      this.cboC1.Name = "cboC1";
      this.cboC1.Size = new System.Drawing.Size(250, 21);
      this.cboC1.TabIndex = 4;
      this.lstCmds.FormattingEnabled = true;
      this.lstCmds.Location = new System.Drawing.Point(9, 24);
      this.lstCmds.Name = "lstCmds";
      this.lstCmds.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.lstCmds.Size = new System.Drawing.Size(682, 82);
      this.lstCmds.TabIndex = 2;
      this.lblContent.AutoSize = true;
      this.lblContent.Location = new System.Drawing.Point(225, 8);
      this.lblContent.Name = "lblContent";
      this.lblContent.Size = new System.Drawing.Size(114, 13);
      this.lblContent.TabIndex = 1;
      this.lblContent.Text = "Command contents";
      this.lblCmd.AutoSize = true;
      this.lblCmd.Location = new System.Drawing.Point(9, 8);
      this.lblCmd.Name = "lblCmd";
      this.lblCmd.Size = new System.Drawing.Size(95, 13);
      this.lblCmd.TabIndex = 0;
      this.lblCmd.Text = "Command name";
      this.txtT1.Location = new System.Drawing.Point(115, 211);
      this.txtT1.Name = "txtT1";
      this.txtT1.Size = new System.Drawing.Size(250, 20);
      this.txtT1.TabIndex = 10;
      this.btnCol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCol.CausesValidation = false;
      this.btnCol.Location = new System.Drawing.Point(595, 17);
      this.btnCol.Name = "btnCol";
      this.btnCol.Size = new System.Drawing.Size(142, 28);
      this.btnCol.TabIndex = 2;
      this.btnCol.Text = "&Data columns...";
      this.btnCol.UseVisualStyleBackColor = true;
      this.btnCol.Click += new System.EventHandler(this.btnCol_Click);
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(754, 420);
      this.Controls.Add(this.btnCol);
      this.Controls.Add(this.pnlCom);
      this.Controls.Add(this.optAct);
      this.Controls.Add(this.optFile);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold,
                                  System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.helpProvider.SetHelpKeyword(this, "7029");
      this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MtbOptionsDlg";
      this.helpProvider.SetShowHelp(this, true);
      this.ShowInTaskbar = true;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Minitab Options";
      this.pnlCom.ResumeLayout(false);
      this.pnlCom.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Disposes the designer component container, if one was created, along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    #endregion
  }
}
