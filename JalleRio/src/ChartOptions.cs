/*
 * Holds every display setting for one chart and fills it either from the configuration store or by
 * copying another ChartOptions instance. The first constructor reads values through cfg getters in
 * setDefaults and the default* builders. The second copies them from an existing instance through
 * setExisting and the existing* builders. In both paths spc, cfg, ado and user are assigned before
 * anything else, because the builders branch on spc and read cfg. spc decides which keys go into
 * the limits and labels dictionaries and, when copying, which groups of scalar fields are copied.
 * PSAC and Report objects are built last, after every option field has been filled.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalleRio
{
    /// <summary>
    /// Everything about a chart that can be changed
    /// This class is essentially a database
    /// </summary>
    public partial class ChartOptions
    {
        /// <summary>
        /// Configuration source read by setDefaults and every default* builder through typed
        /// getters such as GetBool, GetInt, GetDbl and GetColor. It is also handed to the PSAC and
        /// Report constructors.
        /// </summary>
        private DRANERELCfg cfg;
        /// <summary>
        /// Stored from the constructor argument and passed to the PSAC and Report constructors.
        /// </summary>
        private HSIADO ado;
        /// <summary>
        /// Stored from the constructor argument and passed to the Report constructor.
        /// </summary>
        private DRANERELUser user;
        /// <summary>
        /// Chart overrides keyed by string. A chart built from configuration starts with a new
        /// empty dictionary. A copied chart holds whatever the source's ChartOverrides() returns.
        /// </summary>
        private Dictionary<string, object> chtOvr;
        
        #region Settings

        /// <summary>
        /// The property has the value True if SPC Charts are displayed
        /// False if DMS charts are displayed
        /// </summary>
        private bool spc = true;

        #region Pareto

        /// <summary>
        /// Read from the displayparetovalues config item for a fresh chart and copied through
        /// DisplayParetoValues for a copied chart, in both SPC and DMS modes.
        /// </summary>
        private bool displayParetoValues = true;

        #endregion

        #region CSSGraph settings

        /// <summary>
        /// True: Graph with vertical lines
        /// False: Graph w/o vertical lines
        /// </summary>
        private bool xGrid = false;

        /// <summary>
        /// True: Graph with horizontal lines
        /// False: Graph w/o horizontal lines
        /// </summary>
        private bool yGrid = false;
        /// <summary>
        /// Read from config in setDefaults whatever spc is, but setExisting copies it from a source
        /// only in its DMS branch; an SPC copy keeps the initializer false.
        /// </summary>
        private bool logDPUAxis = false;
        /// <summary>
        /// True: Show markers on graph
        /// False: Do not show markers on graph
        /// </summary>
        private bool showMarkers = true;

        /// <summary>
        /// Assigned in both modes. setExisting reads the source's private field directly, which C#
        /// allows between instances of the same class.
        /// </summary>
        private bool skipNoData = false;

        /// <summary>
        /// Companion flag to skipNoData for multiple-chart displays, taken from its own config item
        /// skipnodatamultcharts and copied the same way.
        /// </summary>
        private bool skipNoDataMultCharts = false;
        /// <summary>
        /// Should Department Delimiter be included in the label?
        /// True: Yes
        /// False: No
        /// </summary>
        private bool dispDelims = true;
        /// <summary>
        /// Anchor and part line flags are read from config, or copied, only when spc is true; a DMS
        /// chart keeps false.
        /// </summary>
        private bool doAnchorLines = false;
        private bool doPartLines = false;

        //Max categories to graph
        private int maxCats = 0;
        /// <summary>
        /// Integer code from the xlab config item, copied through the XLabel property.
        /// </summary>
        private int xLab = 0;

        /// <summary>
        /// What date segments should be displayed
        /// </summary>
        private string dispSegments = "yyyy/MM/dd";

        //How should the trace be displayed
        private int traceLabel = 1;
        /// <summary>
        /// The initializer 30 is replaced in both constructors: setDefaults reads tracelen and
        /// setExisting copies TraceLen.
        /// </summary>
        private int traceLen = 30;

        /// <summary>
        /// Read with GetInt in setDefaults and copied through YAxisLabel; smartLimits, labelAngle,
        /// labelFrequency and scrollQuantity below follow the same pattern with like-named config
        /// items and properties.
        /// </summary>
        private int yLab = 0;
        private int smartLimits = 0;
        private int labelAngle = 0;
        private int labelFrequency = 0;
        private int scrollQuantity = 10;
        /// <summary>
        /// Assigned in both modes from the showstats config item or the ShowStats property.
        /// </summary>
        private bool showStats = false;
        /// <summary>
        /// Like logDPUAxis, read from config for every mode but copied from a source only when the
        /// copy is a DMS chart.
        /// </summary>
        private bool tenX = false;

        #endregion

        #region Combined charts

        //Combine X and R for Chart Icon
        private int combinedChart = 1;

        //X chart in Combined Chart is
        private int combinedX = 0;

        //R chart in Combined Chart is
        private int combinedR = 0;
        /// <summary>
        /// SPC-only: assigned from config or the source only when spc is true, together with
        /// combinedChart, combinedX and combinedR above.
        /// </summary>
        private bool combinedMean = false;

        #endregion

        /// <summary>
        /// Percent90 holds only until setDefaults reads the datapattern item with GetHatchStyle, or
        /// setExisting copies DataPattern.
        /// </summary>
        private HatchStyle dataPattern = HatchStyle.Percent90;
        /// <summary>
        /// Integer style codes read in both modes from tracestyle and tickstyle; the initializers 0
        /// and 1 do not survive either constructor.
        /// </summary>
        private int traceStyle = 0;
        private int tickStyle = 1;
        /// <summary>
        /// True: Use bars for DPU, False: Use Lines for DPU
        /// </summary>
        private bool dpubar = false;

        //Use costs for DPU numbers (bar only)
        private bool dpucostbar = true;
        /// <summary>
        /// Display Values on Multiple and Performance DPU charts
        /// </summary>
        private bool dpudispvals = false;

        ///<summary>
        /// Show Multiple capability just showed Multiple on the graph
        /// </summary>
        private bool showmultcapdata = false;

        //Graph to use with multiple cap
        private int multcapgraph = 0;
        //Value for multiple cap
        private int multcapvalue = 121;
        //Display multipke capability box values
        private bool multcapboxvalues = false;
        //Show all data for multiple capability
        private bool multcapshowall = false;

        //chart based on what?
        private int multchart = 0;

        //marker details
        private string markerPri = string.Empty;

        /// <summary>
        /// controlDrawBarChart, controlDrawIndData and controlDrawRangeChart are SPC-only and
        /// copied only for SPC charts. controlShowDataTable, controlScrollData and bar3D are
        /// assigned in both modes.
        /// </summary>
        private bool controlDrawBarChart = false;
        private bool controlDrawIndData = false;
        private bool controlScrollData = false;
        private bool controlDrawRangeChart = true;
        private bool controlShowDataTable = false;
        private bool bar3D = true;
        /// <summary>
        /// SPC-only flag read from the cusumc1c2 config item and copied through the CusumC1C2Bar
        /// property.
        /// </summary>
        private bool cusumC1C2 = true;

        #region Sigma Stripes

        /// <summary>
        /// SPC-only integer read from sigmastripesbasedon; a DMS chart keeps 0.
        /// </summary>
        private int sigmaStripesBasedOn = 0;

        /// <summary>
        /// Per chart type stripe flag. A chart built from configuration gets the eight SPC keys
        /// plus ten DMS OEE keys from defaultSigmaStripes. A copy gets only the eight SPC keys or
        /// only the ten DMS keys, depending on spc.
        /// </summary>
        private Dictionary<ChartType, bool> sigmaStripes = null;

        #endregion
        
        #region pics

        /// <summary>
        /// Read with GetStr from the chtbackgroundpic config item in both modes, and copied from
        /// the source's private field.
        /// </summary>
        private string chartbackgroundpic = string.Empty;

        #endregion

        #region OEE

        /// <summary>
        /// Integer code from config. When it equals 1, setExisting turns on stripes for all ten DMS
        /// OEE chart types in sigmaStripes; any other value turns them off.
        /// </summary>
        private int oeecoloroptions = 0;
        /// <summary>
        /// The three OEE colors keep these initializers only until setDefaults reads them with
        /// GetColor; a DMS copy takes the source's private fields.
        /// </summary>
        private Color oeecolorabove = Color.Green;
        private Color oeecolorbetween = Color.NavajoWhite;
        private Color oeecolorbelow = Color.Coral;

        /// <summary>
        /// Display OEE as a dotplot
        /// </summary>
        private bool oeedispbars = true;

        /// <summary>
        /// Display Text values over dot
        /// </summary>
        private bool oeedispvals = true;

        /// <summary>
        /// Upper and lower bounds of the OEE scale, read with GetDbl from oeescaleupper and
        /// oeescalelower; the initializers 100 and 0 are replaced in both constructors for DMS
        /// charts.
        /// </summary>
        private double oeescaleupper = 100;

        private double oeescalelower = 0;

        /// <summary>
        /// Which details to show on Availability Charts
        /// </summary>
        private int oeechartlimits = 3;

        /// <summary>
        /// Eight OEE targets, four accept values and four goal values, built by defaultOEETargets
        /// or existingOEETargets.
        /// </summary>
        private Dictionary<OEETarget, double> oeetargets = null;

        #endregion

        #region DPU

        private int dpudata = 1; //Display DPU only, DPU and number of samples, number of samples
        /// <summary>
        /// Read with GetInt from paretobarorientation and copied through ParetoBarOrientation, so
        /// it holds an integer code rather than a bool.
        /// </summary>
        private int paretobarorientation = 0; //True: Vertical, False: Horizontal
        private bool paretohideother = false; //False: Show category on breakdowns chart, True: Don't show category
        /// <summary>
        /// Assigned in both modes from paretocumulativelineon.
        /// </summary>
        private bool paretocumulativelineon = true;

        #endregion

        #region MultiDataTable

        /// <summary>
        /// Multiple data table settings, read from the mdt* config items (mdtmatch with GetLong)
        /// and copied through the MultDataTable* properties.
        /// </summary>
        private int mdtcolumns = 1;
        private int mdtdatespan = 10;
        private long mdtmatch = 1;
        private bool mdtrow = true;

        #endregion

        #region PerformanceChart

        /// <summary>
        /// Performance chart settings are SPC-only: setDefaults and setExisting assign perfcht*
        /// fields only when spc is true, so a DMS chart keeps these initializers.
        /// </summary>
        private bool perfchtshowdata = false;

        private int perfchtgraph = 3;
        private int perfchtvalue = 23;
        private bool perfchtboxvalues = false;
        private bool perfchtshowall = true;

        /// <summary>
        /// True to lock min and max axis values to upper and lower specs
        /// </summary>
        private bool perfchtdisplayspecvalues = false;

        #endregion

        /// <summary>
        /// Each of these dictionaries stays null until a constructor replaces it with the result of
        /// the matching default* or existing* builder.
        /// </summary>
        private Dictionary<ChartColors, Color> chartColors = null;
        private Dictionary<ChartFonts, Font> chartFonts = null;
        private Dictionary<ChartFonts, Color> chartFontColors = null;
        private Dictionary<TableFonts, Font> tableFonts = null;
        private Dictionary<TableFonts, Color> tableForeColors = null;
        private Dictionary<TableFonts, Color> tableBackColors = null;
        private Dictionary<TableFonts, bool> tableColorAlt = null;
        private Dictionary<Lines, DashStyle> lineTypes = null;
        private Dictionary<Lines, int> lineWidths = null;
        private Dictionary<Lines, Color> lineColors = null;
        private Dictionary<Markers, int> markerTypes = null;
        private Dictionary<Markers, int> markerWidths = null;
        private Dictionary<Markers, Color> markerColors = null;
        /// <summary>
        /// Built last in both constructors, from cfg and ado; a copy also passes the source options
        /// to the PSAC constructor.
        /// </summary>
        private PSAC psac = null;
        /// <summary>
        /// Built like psac, with user added; a copy passes the source options first.
        /// </summary>
        private Report report = null;
        /// <summary>
        /// Read from the dmscost config item in every mode, but copied from a source only in the
        /// DMS branch of setExisting.
        /// </summary>
        private int dmsCost = 0;
        /// <summary>
        /// Color the data with the RTF color
        /// </summary>
        private bool colordatawithrtf = false;
        private bool changeDefaultColor = false;

        private bool changeDefaultSort = false;

        /// <summary>
        /// SPC-only integers read from monitortablemode and monitormaxcountstd and copied through
        /// like-named properties.
        /// </summary>
        private int monitortablemode = 0;

        private int monitormaxcountstd = 0;

        /// <summary>
        /// Sampling Trace number that should be charted for a paired sample chart
        /// This should be collected and charted along side of the primary trace of the chart
        /// </summary>
        private long pairedSampleTrace = 0;

        #endregion Settings

        #region Constructors
        /// <summary>
        /// cfg, ado, user and spc must be assigned before setAllDefaults. setDefaults,
        /// defaultLimits, defaultLabels and defaultSigmaStripes branch on spc and read cfg, and
        /// PSAC and Report receive cfg, ado and user.
        /// </summary>
        public ChartOptions(DRANERELCfg dranerelCfg, HSIADO dranerelAdo, DRANERELUser dranerelUser, bool spcCharts)
        {
            spc = spcCharts;
            cfg = dranerelCfg;
            ado = dranerelAdo;
            user = dranerelUser;
            // A fresh chart starts with no overrides.
            chtOvr = new Dictionary<string, object>();
            setAllDefaults();
        }

        /// <summary>
        /// Runs setDefaults first for the scalar fields, then replaces each null dictionary with a
        /// newly built one, then creates psac and report.
        /// </summary>
        private void setAllDefaults()
        {
            setDefaults();
            // labels and limits are declared further down in this class, but as instance fields
            // they already exist, so assignment order here does not depend on declaration order.
            labels = defaultLabels();
            chartColors = defaultChartColors();
            chartFonts = defaultChartFonts();
            chartFontColors = defaultChartFontColors();
            tableFonts = defaultTableFonts();
            tableForeColors = defaultTableForeColors();
            tableBackColors = defaultTableBackColors();
            tableColorAlt = defaultTableColorAlt();
            lineTypes = defaultLineTypes();
            lineWidths = defaultLineWidths();
            lineColors = defaultLineColors();
            markerTypes = defaultMarkerTypes();
            markerWidths = defaultMarkerWidths();
            markerColors = defaultMarkerColors();
            oeetargets = defaultOEETargets();
            limits = defaultLimits();
            // Created only after every option field above has a value.
            psac = new PSAC(cfg, ado);
            report = new Report(cfg, ado, user);
        }

        /// <summary>
        /// Reads the eight OEE accept and goal targets with GetDbl. Each OEETarget key is added
        /// exactly once, so Add does not hit a duplicate key.
        /// </summary>
        private Dictionary<OEETarget, double> defaultOEETargets()
        {
            Dictionary<OEETarget, double> oeeTargets = new Dictionary<OEETarget, double>();
            oeeTargets.Add(OEETarget.OEEAccept, cfg.GetDbl(CfgItem.oeeaccept));
            oeeTargets.Add(OEETarget.OEEAcceptA, cfg.GetDbl(CfgItem.oeeaccepta));
            oeeTargets.Add(OEETarget.OEEAcceptP, cfg.GetDbl(CfgItem.oeeacceptp));
            oeeTargets.Add(OEETarget.OEEAcceptQ, cfg.GetDbl(CfgItem.oeeacceptq));
            oeeTargets.Add(OEETarget.OEEGoal, cfg.GetDbl(CfgItem.oeegoal));
            oeeTargets.Add(OEETarget.OEEGoalA, cfg.GetDbl(CfgItem.oeegoala));
            oeeTargets.Add(OEETarget.OEEGoalP, cfg.GetDbl(CfgItem.oeegoalp));
            oeeTargets.Add(OEETarget.OEEGoalQ, cfg.GetDbl(CfgItem.oeegoalq));
            return oeeTargets;
        }

        /// <summary>
        /// Fills a new dictionary with the same eight keys, reading each value through the source's
        /// GetOEETarget. Because the values are doubles, changing this instance's targets
        /// afterwards does not alter the source's dictionary.
        /// </summary>
        private Dictionary<OEETarget, double> existingOEETargets(ChartOptions chartOpt)
        {
            Dictionary<OEETarget, double> oeeTargets = new Dictionary<OEETarget, double>();
            oeeTargets.Add(OEETarget.OEEAccept, chartOpt.GetOEETarget(OEETarget.OEEAccept));
            oeeTargets.Add(OEETarget.OEEAcceptA, chartOpt.GetOEETarget(OEETarget.OEEAcceptA));
            oeeTargets.Add(OEETarget.OEEAcceptP, chartOpt.GetOEETarget(OEETarget.OEEAcceptP));
            oeeTargets.Add(OEETarget.OEEAcceptQ, chartOpt.GetOEETarget(OEETarget.OEEAcceptQ));
            oeeTargets.Add(OEETarget.OEEGoal, chartOpt.GetOEETarget(OEETarget.OEEGoal));
            oeeTargets.Add(OEETarget.OEEGoalA, chartOpt.GetOEETarget(OEETarget.OEEGoalA));
            oeeTargets.Add(OEETarget.OEEGoalP, chartOpt.GetOEETarget(OEETarget.OEEGoalP));
            oeeTargets.Add(OEETarget.OEEGoalQ, chartOpt.GetOEETarget(OEETarget.OEEGoalQ));
            return oeeTargets;
        }

        //existing chart: generally used to create a new chart with most of the same settings. Some settings will be changed.
        public ChartOptions(ChartOptions chartOpt, DRANERELCfg dranerelCfg, HSIADO dranerelAdo, DRANERELUser dranerelUser)
        {
            //Minimize calls to the config table
            spc = chartOpt.SPC;
            cfg = dranerelCfg;
            ado = dranerelAdo;
            user = dranerelUser;
            // The copy takes whatever the source's ChartOverrides() returns instead of starting
            // empty.
            chtOvr = chartOpt.ChartOverrides();
            // spc was taken from the source just before this, so setExisting and existingLimits
            // pick the same SPC or DMS branch the source was built with.
            setExisting(chartOpt);
            // Each existing* builder reads the source through its getters and returns a dictionary
            // for this instance; none of them read cfg.
            labels = existingLabels(chartOpt);
            chartColors = existingChartColors(chartOpt);
            chartFonts = existingChartFonts(chartOpt);
            chartFontColors = existingChartFontColors(chartOpt);
            tableFonts = existingTableFonts(chartOpt);
            tableForeColors = existingTableForeColors(chartOpt);
            tableBackColors = existingTableBackColors(chartOpt);
            tableColorAlt = existingTableColorAlt(chartOpt);
            lineTypes = existingLineTypes(chartOpt);
            lineWidths = existingLineWidths(chartOpt);
            lineColors = existingLineColors(chartOpt);
            markerTypes = existingMarkerTypes(chartOpt);
            markerWidths = existingMarkerWidths(chartOpt);
            markerColors = existingMarkerColors(chartOpt);
            oeetargets = existingOEETargets(chartOpt);
            limits = existingLimits(chartOpt);
            // Unlike the fresh path, PSAC and Report also receive the source options so they can
            // start from its settings.
            psac = new PSAC(chartOpt, cfg, ado);
            report = new Report(chartOpt, cfg, ado, user);
        }

        /// <summary>
        /// Set up data based on the settings here
        /// </summary>
        private void setDefaults()
        {
            // The SPC group is read only for SPC charts. A DMS chart keeps the field initializers
            // for these fields, for example combinedChart 1 and perfchtvalue 23.
            if (spc)
            {
                // Reads the stripe flags for all eight SPC chart types and all ten DMS OEE chart
                // types.
                sigmaStripes = defaultSigmaStripes();
                #region SPC

                showmultcapdata = cfg.GetBool(CfgItem.showmultcapdata);
                doAnchorLines = cfg.GetBool(CfgItem.anchorline);
                doPartLines = cfg.GetBool(CfgItem.partline);
                cusumC1C2 = cfg.GetBool(CfgItem.cusumc1c2);
                controlDrawBarChart = cfg.GetBool(CfgItem.controldrawbarchart);
                controlDrawIndData = cfg.GetBool(CfgItem.controldrawinddata);
                controlDrawRangeChart = cfg.GetBool(CfgItem.controldrawrangechart);
                combinedMean = cfg.GetBool(CfgItem.combinedmean);
                sigmaStripesBasedOn = cfg.GetInt(CfgItem.sigmastripesbasedon);
                combinedChart = cfg.GetInt(CfgItem.combinedchart);
                combinedX = cfg.GetInt(CfgItem.combinedx);
                combinedR = cfg.GetInt(CfgItem.combinedr);
                multcapgraph = cfg.GetInt(CfgItem.multcapgraph);
                multcapvalue = cfg.GetInt(CfgItem.multcapvalue);
                multcapboxvalues = cfg.GetBool(CfgItem.multcapboxvalues);
                multcapshowall = cfg.GetBool(CfgItem.multcapshowall);
                multchart = cfg.GetInt(CfgItem.multchart);
                perfchtshowdata = cfg.GetBool(CfgItem.perfchtshowdata);
                perfchtgraph = cfg.GetInt(CfgItem.perfchtgraph);
                perfchtvalue = cfg.GetInt(CfgItem.perfchtvalue);
                perfchtboxvalues = cfg.GetBool(CfgItem.perfchtboxvalues);
                perfchtshowall = cfg.GetBool(CfgItem.perfchtshowall);
                perfchtdisplayspecvalues = cfg.GetBool(CfgItem.perfchtdispspecvalues);
                colordatawithrtf = cfg.GetBool(CfgItem.colordatawithrtf);
                monitortablemode = cfg.GetInt(CfgItem.monitortablemode);
                monitormaxcountstd = cfg.GetInt(CfgItem.monitormaxcountstd);
                pairedSampleTrace = cfg.GetLong(CfgItem.pairedsampletrace);
                #region rtf border
                // The stored integer is cast to ChartRTFBorderMode without a range check, so a
                // number with no matching member still becomes an enum value.
                RTFBorderMode = (ChartRTFBorderMode)cfg.GetInt(CfgItem.rtfbordermode);
                RTFBorderRecordsToInclude = cfg.GetInt(CfgItem.rtfborderrecordcount);
                RTFBorderWidth = cfg.GetInt(CfgItem.rtfborderwidth);
                #endregion
                #endregion
            }
            // DPU, ten-x and cost settings are read for every chart, SPC or DMS.
            dpubar = cfg.GetBool(CfgItem.dpubar);
            dpucostbar = cfg.GetBool(CfgItem.dpucostbar);
            dpudispvals = cfg.GetBool(CfgItem.dpudispvals);
            logDPUAxis = cfg.GetBool(CfgItem.logdpuaxis);
            tenX = cfg.GetBool(CfgItem.tenx);
            dmsCost = cfg.GetInt(CfgItem.dmscost);

            #region OEE
            // OEE settings are likewise read for every chart; OEETopN is a property assigned here
            // rather than a field declared above.
            oeecoloroptions = cfg.GetInt(CfgItem.oeecoloroptions);
            oeedispbars = cfg.GetBool(CfgItem.oeedispbars);
            oeedispvals = cfg.GetBool(CfgItem.oeedispvals);
            OEETopN = cfg.GetInt(CfgItem.oeetopn);
            oeecolorabove = cfg.GetColor(CfgItem.oeecolorabove);
            oeecolorbelow = cfg.GetColor(CfgItem.oeecolorbelow);
            oeecolorbetween = cfg.GetColor(CfgItem.oeecolorbetween);
            oeescalelower = cfg.GetDbl(CfgItem.oeescalelower);
            oeescaleupper = cfg.GetDbl(CfgItem.oeescaleupper);
            oeechartlimits = cfg.GetInt(CfgItem.oeechartlimits);
            // Assigned for both modes, so every chart built from configuration ends with stripe
            // flags for all eighteen chart types.
            sigmaStripes = defaultSigmaStripes();

            #endregion

            skipNoData = cfg.GetBool(CfgItem.skipnodata);
            skipNoDataMultCharts = cfg.GetBool(CfgItem.skipnodatamultcharts);
            displayParetoValues = cfg.GetBool(CfgItem.displayparetovalues);
            xGrid = cfg.GetBool(CfgItem.xgrid);
            yGrid = cfg.GetBool(CfgItem.ygrid);
            showMarkers = cfg.GetBool(CfgItem.showmarkers);
            controlShowDataTable = cfg.GetBool(CfgItem.controlshowdatatable);
            controlScrollData = cfg.GetBool(CfgItem.controlscrolldata);
            bar3D = cfg.GetBool(CfgItem.bar3d);
            showStats = cfg.GetBool(CfgItem.showstats);
            maxCats = cfg.GetInt(CfgItem.maxcats);
            xLab = cfg.GetInt(CfgItem.xlab);
            // The date format string from the dateformat config item becomes dispSegments,
            // replacing the initializer yyyy/MM/dd.
            dispSegments = cfg.GetStr(CfgItem.dateformat);
            traceLabel = cfg.GetInt(CfgItem.tracelabel);
            traceLen = cfg.GetInt(CfgItem.tracelen);
            yLab = cfg.GetInt(CfgItem.ylab);
            smartLimits = cfg.GetInt(CfgItem.smartlimits);
            traceStyle = cfg.GetInt(CfgItem.tracestyle);
            tickStyle = cfg.GetInt(CfgItem.tickstyle);
            labelAngle = cfg.GetInt(CfgItem.labelangle);
            labelFrequency = cfg.GetInt(CfgItem.labelfrequency);
            scrollQuantity = cfg.GetInt(CfgItem.scrollquantity);
            dpudata = cfg.GetInt(CfgItem.dpudata);
            paretobarorientation = cfg.GetInt(CfgItem.paretobarorientation);
            paretohideother = cfg.GetBool(CfgItem.paretohideother);
            // Uses GetCfgStr, not the GetStr used for the other string items.
            markerPri = cfg.GetCfgStr(CfgItem.markerpri);
            dataPattern = cfg.GetHatchStyle(CfgItem.datapattern);
            mdtcolumns = cfg.GetInt(CfgItem.mdtcolumns);
            mdtdatespan = cfg.GetInt(CfgItem.mdtdatespan);
            mdtmatch = cfg.GetLong(CfgItem.mdtmatch);
            mdtrow = cfg.GetBool(CfgItem.mdtrow);
            chartbackgroundpic = cfg.GetStr(CfgItem.chtbackgroundpic);
            paretocumulativelineon = cfg.GetBool(CfgItem.paretocumulativelineon);

        }
        /// <summary>
        /// Copies scalar settings from chtOpt. An SPC copy takes the SPC group and a DMS copy takes
        /// the DPU, cost, ten-x and OEE group. Both take the shared block after the branch. Some
        /// values are read from chtOpt's private fields rather than properties, which C# permits
        /// within the same class.
        /// </summary>
        private void setExisting(ChartOptions chtOpt)
        {
            if (spc)
            {
                #region Sigma Stripes

                // Rebuilt with the eight SPC keys, each value read from the source through
                // GetSigmaStripes; the source's DMS OEE keys are not carried over.
                sigmaStripes = new Dictionary<ChartType, bool>();
                sigmaStripes.Add(ChartType.SpcControlChart, chtOpt.GetSigmaStripes(ChartType.SpcControlChart));
                sigmaStripes.Add(ChartType.SpcScatterChart, chtOpt.GetSigmaStripes(ChartType.SpcScatterChart));
                sigmaStripes.Add(ChartType.SpcTimeAxisChart, chtOpt.GetSigmaStripes(ChartType.SpcTimeAxisChart));
                sigmaStripes.Add(ChartType.SpcCombinationChart, chtOpt.GetSigmaStripes(ChartType.SpcCombinationChart));
                sigmaStripes.Add(ChartType.SpcXBarMRRange, chtOpt.GetSigmaStripes(ChartType.SpcXBarMRRange));
                sigmaStripes.Add(ChartType.SpcCusumChart, chtOpt.GetSigmaStripes(ChartType.SpcCusumChart));
                sigmaStripes.Add(ChartType.SpcEwmaChart, chtOpt.GetSigmaStripes(ChartType.SpcEwmaChart));
                sigmaStripes.Add(ChartType.SpcMovingAverageChart, chtOpt.GetSigmaStripes(ChartType.SpcMovingAverageChart));

                #endregion
                showmultcapdata = chtOpt.ShowMultCapData;
                doAnchorLines = chtOpt.AnchorLines;
                doPartLines = chtOpt.PartLines;
                cusumC1C2 = chtOpt.CusumC1C2Bar;
                controlDrawBarChart = chtOpt.ControlDrawBarChart;
                controlDrawIndData = chtOpt.ControlDrawIndData;
                controlDrawRangeChart = chtOpt.ControlDrawRangeChart;
                combinedMean = chtOpt.CombinedMean;
                sigmaStripesBasedOn = chtOpt.SigmaStripesBasedOn;
                combinedChart = chtOpt.CombinedChart;
                combinedX = chtOpt.CombinedX;
                combinedR = chtOpt.CombinedR;
                multcapgraph = chtOpt.MultCapGraph;
                multcapvalue = chtOpt.MultCapValue;
                multcapboxvalues = chtOpt.MultCapBoxValues;
                multcapshowall = chtOpt.MultCapShowAll;
                multchart = chtOpt.MultChart;
                perfchtshowdata = chtOpt.PerfChtShowData;
                perfchtgraph = chtOpt.PerfChtGraph;
                perfchtvalue = chtOpt.PerfChtValue;
                perfchtboxvalues = chtOpt.PerfChtBoxValues;
                perfchtshowall = chtOpt.PerfChtShowAll;
                perfchtdisplayspecvalues = chtOpt.PerfChtDispSpecValues;
                colordatawithrtf = chtOpt.colordatawithrtf;
                monitortablemode = chtOpt.MonitorTableMode;
                monitormaxcountstd = chtOpt.MonitorMaxCountStd;
                pairedSampleTrace = chtOpt.PairedSampleTrace;
                #region rtf border
                RTFBorderMode = chtOpt.RTFBorderMode;
                RTFBorderRecordsToInclude = chtOpt.RTFBorderRecordsToInclude;
                RTFBorderWidth = chtOpt.RTFBorderWidth;
                #endregion
            }
            else
            {
                dmsCost = chtOpt.DMSCost;
                dpubar = chtOpt.DPUBar;
                dpucostbar = chtOpt.DPUCostBar;
                dpudispvals = chtOpt.DPUDisplayValues;
                logDPUAxis = chtOpt.LogDPUAxis;
                tenX = chtOpt.TenX;
                oeecoloroptions = chtOpt.oeecoloroptions;
                oeecolorabove = chtOpt.oeecolorabove;
                oeecolorbetween = chtOpt.oeecolorbetween;
                oeecolorbelow = chtOpt.oeecolorbelow;
                oeedispbars = chtOpt.oeedispbars;
                OEETopN = chtOpt.OEETopN;
                oeedispvals = chtOpt.oeedispvals;
                oeescaleupper = chtOpt.oeescaleupper;
                oeescalelower = chtOpt.oeescalelower;
                oeechartlimits = chtOpt.oeechartlimits;
                // The DMS stripe flag is derived from the copied oeecoloroptions, not read from
                // the source's sigmaStripes. For example, oeecoloroptions 1 gives true for all ten
                // OEE chart types, and 0 or 2 gives false for all ten.
                bool oeestripes = false;
                if (oeecoloroptions == 1)
                {
                    oeestripes = true;
                }
                // A new dictionary holding only the ten DMS OEE keys.
                sigmaStripes = new Dictionary<ChartType, bool>();
                sigmaStripes.Add(ChartType.DmsOEE, oeestripes);
                sigmaStripes.Add(ChartType.DmsOEEAvail, oeestripes);
                sigmaStripes.Add(ChartType.DmsOEEPerf, oeestripes);
                sigmaStripes.Add(ChartType.DmsOEEQual, oeestripes);
                sigmaStripes.Add(ChartType.DmsOEECombined, oeestripes);
                sigmaStripes.Add(ChartType.DmsMultOEE, oeestripes);
                sigmaStripes.Add(ChartType.DmsMultOEEAvail, oeestripes);
                sigmaStripes.Add(ChartType.DmsMultOEEPerf, oeestripes);
                sigmaStripes.Add(ChartType.DmsMultOEEQual, oeestripes);
                sigmaStripes.Add(ChartType.DmsMultOEECombined, oeestripes);                
            }
            // Settings assigned in both modes, from properties or the source's private fields.
            skipNoData = chtOpt.skipNoData;
            skipNoDataMultCharts = chtOpt.skipNoDataMultCharts;
            displayParetoValues = chtOpt.DisplayParetoValues;
            xGrid = chtOpt.XGrid;
            yGrid = chtOpt.YGrid;
            showMarkers = chtOpt.ShowMarkers;
            // dispDelims is copied here, while setDefaults never assigns it, so a fresh chart
            // keeps its initializer true.
            dispDelims = chtOpt.DispDelims;
            controlShowDataTable = chtOpt.ControlShowDataTable;
            controlScrollData = chtOpt.ControlScrollData;
            bar3D = chtOpt.Bar3D;
            showStats = chtOpt.ShowStats;
            maxCats = chtOpt.MaxCats;
            xLab = chtOpt.XLabel;
            dispSegments = chtOpt.DispSegments;
            traceLabel = chtOpt.TraceLabel;
            traceLen = chtOpt.TraceLen;
            yLab = chtOpt.YAxisLabel;
            smartLimits = chtOpt.SmartLimits;
            traceStyle = chtOpt.TraceStyle;
            tickStyle = chtOpt.TickStyle;
            labelAngle = chtOpt.LabelAngle;
            labelFrequency = chtOpt.LabelFrequency;
            scrollQuantity = chtOpt.ScrollQuantity;
            dpudata = chtOpt.DPUData;
            paretobarorientation = chtOpt.ParetoBarOrientation;
            paretohideother = chtOpt.ParetoHideOther;
            paretocumulativelineon = chtOpt.ParetoCumulativeLineOn;
            markerPri = chtOpt.MarkerPri;
            dataPattern = chtOpt.DataPattern;
            mdtcolumns = chtOpt.MultDataTableColumns;
            mdtdatespan = chtOpt.MultDataTableDateSpan;
            mdtmatch = chtOpt.MultDataTableMatch;
            mdtrow = chtOpt.MultDataTableRow;
            chartbackgroundpic = chtOpt.chartbackgroundpic;
        }
        #endregion

        #region Defaults

        /// <summary>
        /// Display choice per Limits key. An SPC chart holds eleven keys and a DMS chart holds two:
        /// AtrLim and DPULim.
        /// </summary>
        private Dictionary<Limits, LimitsToDisplay> limits = null;
        /*	0	None
            1   Show Spec Limits Only
            2   Show Suggested Limits Only
            3   Show Control Limits Only
            4   Show Spec Limits and Suggested Limits
            5   Show Spec Limits and Control Limits
            6   Show Suggested Limits and Control Limits
            7   Show All Limits
         */
        private Dictionary<Limits, LimitsToDisplay> defaultLimits()
        {
            // Each config integer is cast straight to LimitsToDisplay. A stored 5 becomes
            // (LimitsToDisplay)5, which the table above lists as spec and control limits.
            Dictionary<Limits,LimitsToDisplay> lims = new Dictionary<Limits,LimitsToDisplay>();
            if (spc)
            {
                lims.Add(Limits.CtrlLimX, (LimitsToDisplay)cfg.GetInt(CfgItem.ctrllimx));
                lims.Add(Limits.CtrlLimR, (LimitsToDisplay)cfg.GetInt(CfgItem.ctrllimr));
                lims.Add(Limits.HistoLim, (LimitsToDisplay)cfg.GetInt(CfgItem.histolim));
                lims.Add(Limits.TrendLim, (LimitsToDisplay)cfg.GetInt(CfgItem.trendlim));
                lims.Add(Limits.CUSUMLimX, (LimitsToDisplay)cfg.GetInt(CfgItem.cusumlimx));
                lims.Add(Limits.CUSUMLimR, (LimitsToDisplay)cfg.GetInt(CfgItem.cusumlimr));
                lims.Add(Limits.EWMALim, (LimitsToDisplay)cfg.GetInt(CfgItem.ewmalim));
                lims.Add(Limits.MALimX, (LimitsToDisplay)cfg.GetInt(CfgItem.malimx));
                lims.Add(Limits.MALimR, (LimitsToDisplay)cfg.GetInt(CfgItem.malimr));
                lims.Add(Limits.PerfLim, (LimitsToDisplay)cfg.GetInt(CfgItem.perfchtlim));
                lims.Add(Limits.PairedSample, (LimitsToDisplay)cfg.GetInt(CfgItem.pairedsamplelim));
            }
            else
            {
                lims.Add(Limits.AtrLim, (LimitsToDisplay)cfg.GetInt(CfgItem.atrlimits));
                lims.Add(Limits.DPULim, (LimitsToDisplay)cfg.GetInt(CfgItem.dpulimits));
            }
            return lims;
        }

        /// <summary>
        /// Create a new limits from an existing limits list
        /// </summary>
        /// <param name="chartOpt"></param>
        /// <returns></returns>
        private Dictionary<Limits, LimitsToDisplay> existingLimits(ChartOptions chartOpt)
        {
            Dictionary<Limits, LimitsToDisplay> lims = new Dictionary<Limits, LimitsToDisplay>();
            // Branches on this instance's spc, which the copy constructor has already taken from
            // chartOpt, so the keys requested through GetLimits match the keys the source was
            // built with.
            if (spc)
            {
                lims.Add(Limits.CtrlLimX, chartOpt.GetLimits(Limits.CtrlLimX));
                lims.Add(Limits.CtrlLimR, chartOpt.GetLimits(Limits.CtrlLimR));
                lims.Add(Limits.HistoLim, chartOpt.GetLimits(Limits.HistoLim));
                lims.Add(Limits.TrendLim, chartOpt.GetLimits(Limits.TrendLim));
                lims.Add(Limits.CUSUMLimX, chartOpt.GetLimits(Limits.CUSUMLimX));
                lims.Add(Limits.CUSUMLimR, chartOpt.GetLimits(Limits.CUSUMLimR));
                lims.Add(Limits.EWMALim, chartOpt.GetLimits(Limits.EWMALim));
                lims.Add(Limits.MALimX, chartOpt.GetLimits(Limits.MALimX));
                lims.Add(Limits.MALimR, chartOpt.GetLimits(Limits.MALimR));
                lims.Add(Limits.PerfLim, chartOpt.GetLimits(Limits.PerfLim));
                lims.Add(Limits.PairedSample, chartOpt.GetLimits(Limits.PairedSample));
            }
            else
            {
                lims.Add(Limits.AtrLim, chartOpt.GetLimits(Limits.AtrLim));
                lims.Add(Limits.DPULim, chartOpt.GetLimits(Limits.DPULim));
            }
            return lims;
        }

        /// <summary>
        /// The five basic SPC chart types share the ctrllimstripes flag, while CUSUM, EWMA and
        /// moving average charts each read their own item.
        /// </summary>
        private Dictionary<ChartType, bool> defaultSigmaStripes()
        {
            Dictionary<ChartType, bool> ss = new Dictionary<ChartType, bool>();
            bool ctrlss = cfg.GetBool(CfgItem.ctrllimstripes);
            ss.Add(ChartType.SpcControlChart, ctrlss);
            ss.Add(ChartType.SpcScatterChart, ctrlss);
            ss.Add(ChartType.SpcTimeAxisChart, ctrlss);
            ss.Add(ChartType.SpcCombinationChart, ctrlss);
            ss.Add(ChartType.SpcXBarMRRange, ctrlss);
            ss.Add(ChartType.SpcCusumChart, cfg.GetBool(CfgItem.cusumlimstripes));
            ss.Add(ChartType.SpcEwmaChart, cfg.GetBool(CfgItem.ewmastripes));
            ss.Add(ChartType.SpcMovingAverageChart, cfg.GetBool(CfgItem.malimstripes));

            // Reads oeecoloroptions from cfg directly rather than from the field. All ten DMS OEE
            // keys get true only when that value is 1.
            int coloroptions = cfg.GetInt(CfgItem.oeecoloroptions);
            bool oeestripes = false;
            if (coloroptions == 1)
            {
                oeestripes = true;
            }
            ss.Add(ChartType.DmsOEE, oeestripes);
            ss.Add(ChartType.DmsOEEAvail, oeestripes);
            ss.Add(ChartType.DmsOEEPerf, oeestripes);
            ss.Add(ChartType.DmsOEEQual, oeestripes);
            ss.Add(ChartType.DmsOEECombined, oeestripes);
            ss.Add(ChartType.DmsMultOEE, oeestripes);
            ss.Add(ChartType.DmsMultOEEAvail, oeestripes);
            ss.Add(ChartType.DmsMultOEEPerf, oeestripes);
            ss.Add(ChartType.DmsMultOEEQual, oeestripes);
            ss.Add(ChartType.DmsMultOEECombined, oeestripes);

            // Always returns eighteen keys, whatever spc is.
            return ss;
        }

        #endregion

        #region Labels

        /// <summary>
        /// Label text per Labels key. An SPC chart holds twenty entries and a DMS chart thirteen.
        /// </summary>
        private Dictionary<Labels, string> labels = null;

        /// <summary>
        /// Title1 comes from printtitle for every chart. Title2 and Title3 come from the spc or dms
        /// variants of their config items. Only SPC charts get the spec, LI/UI/MI and anchor
        /// labels.
        /// </summary>
        private Dictionary<Labels, string> defaultLabels()
        {
            Dictionary<Labels, string> lbls = new Dictionary<Labels, string>();
            lbls.Add(Labels.Title1, cfg.GetStr(CfgItem.printtitle));
            if (spc)
            {
                lbls.Add(Labels.Title2, cfg.GetStr(CfgItem.title2spc));
                lbls.Add(Labels.Title3, cfg.GetStr(CfgItem.title3spc));
                lbls.Add(Labels.LSLabel, cfg.GetStr(CfgItem.lslabel));
                lbls.Add(Labels.USLabel, cfg.GetStr(CfgItem.uslabel));
                lbls.Add(Labels.MSLabel, cfg.GetStr(CfgItem.mslabel));

                lbls.Add(Labels.LILabel, cfg.GetStr(CfgItem.lilabel));
                lbls.Add(Labels.UILabel, cfg.GetStr(CfgItem.uilabel));
                lbls.Add(Labels.MILabel, cfg.GetStr(CfgItem.milabel));

                lbls.Add(Labels.Anchor, cfg.GetStr(CfgItem.anchorlabel));
            }
            else
            {
                lbls.Add(Labels.Title2, cfg.GetStr(CfgItem.title2dms));
                lbls.Add(Labels.Title3, cfg.GetStr(CfgItem.title3dms));
            }
            // The control, goal, defect, NCU and OEE labels are added for both modes after the
            // branch, each key once.
            lbls.Add(Labels.LCLabel, cfg.GetStr(CfgItem.lclabel));
            lbls.Add(Labels.UCLabel, cfg.GetStr(CfgItem.uclabel));
            lbls.Add(Labels.MCLabel, cfg.GetStr(CfgItem.mclabel));

            lbls.Add(Labels.LGLabel, cfg.GetStr(CfgItem.lglabel));
            lbls.Add(Labels.UGLabel, cfg.GetStr(CfgItem.uglabel));
            lbls.Add(Labels.MGLabel, cfg.GetStr(CfgItem.mglabel));

            // DefectsLabel is read from the dfctlabel_p config item.
            lbls.Add(Labels.DefectsLabel, cfg.GetStr(CfgItem.dfctlabel_p));
            lbls.Add(Labels.NCULabelAbv, cfg.GetStr(CfgItem.nculabel_abv));

            lbls.Add(Labels.OEEAccept, cfg.GetStr(CfgItem.oeelabelaccept));
            lbls.Add(Labels.OEEGoal, cfg.GetStr(CfgItem.oeelabelgoal));
            return lbls;
        }
        #endregion

    }
}
