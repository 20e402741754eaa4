using System;
using System.Linq;
using System.Xml;
using System.Data;
using System.Drawing;
using System.Collections.Generic;

using JalleRio.Charting.Models;
using JalleRio.Retrieval;
using JalleRio.Statistics;

namespace JalleRio
{
    ///<summary>DRANEREL Chart family: SPC charts, DMS charts</summary>
    public class ChartFamily
    {
        ///<summary>The maximum number of stats the chart family can keep; when one more stat is added, old ones will be removed based upon index</summary>
        private const int StatCountLimit = 20;
        ///<summary>The DRANEREL main instance, to have access to the ado functions as well as the resources</summary>
        private readonly DRANERELMain main;
        ///<summary>Chart Type list, one for each available chart</summary>
        private List<ChartType> charts;
        ///<summary>SPC or DMS boolean for this chart family</summary>
        private bool spc = true;
        ///<summary>True if the charts were saved as multiple charts</summary>
        private bool multCharts = false;
        ///<summary>Short-run decoding for part number data bool</summary>
        private bool process = false;
        ///<summary>external data bool</summary>
        private bool externalData = false;
        ///<summary>brushed data bool</summary>
        private bool brushedData = false;
        ///<summary>sigma change statistic priority</summary>
        private bool priority = false;
        ///<summary>Boolean value that saying whether external data can be exported to Excel</summary>
        private bool allowExternalSave = false;
        ///<summary>Reduced set of variables or not bool for SPC charts</summary>
        private bool reducedVarData = false;
        ///<summary>Dynamic chart starting from the desktop during the SPC/DMS separation bool</summary>
        private bool dynamicDesktop = false;
        ///<summary>SPC chart user defined process index</summary>
        private int procID = 0;
        ///<summary>SPC chart sample size, indexed as a string: (-2 for change to process/WAW), (-1 for TAW), (the 0 index is for the standard size, because the data sample size within a group is always GE the standard size), 1, 2, .....</summary>
        private int count = 0;
        ///<summary>Filter string</summary>
        private string filter = string.Empty;
        ///<summary>Date range period string</summary>
        private string period = string.Empty;
        ///<summary>Keys to use that have been found in the standards tables, not necessary if brushed data</summary>
        private List<string> keys;
        ///<summary>LCL-Mean-UCL overrides for all DPU charts</summary>
        private Dictionary<string, object> chtOverrides = new Dictionary<string, object>();
        ///<summary>Retrieval overrides such as static dates</summary>
        private Dictionary<string, object> retrOverrides = new Dictionary<string, object>();
        ///<summary>Standard overrides such as UDL limits</summary>
        private Dictionary<string, object> stdOverrides = new Dictionary<string, object>();
        ///<summary>Colors for the current charts</summary>
        private List<RTFColors> rtfColors;
        ///<summary>List of queries; after retrieval or V/D.DT there will be a stat object</summary>
        private List<MultQueries> queries = new List<MultQueries>();
        ///<summary>Dictionary of SPC stats based upon index</summary>
        private Dictionary<int, VStats> vstats = new Dictionary<int, VStats>();
        ///<summary>List of ints showing how VStats are added for purging reasons</summary>
        private List<int> vsIdx = new List<int>();
        ///<summary>Dictionary of DMS stats based upon index</summary>
        private Dictionary<int, DStats> dstats = new Dictionary<int, DStats>();
        ///<summary>List of ints showing how DStats are added for purging reasons</summary>
        private List<int> dsIdx = new List<int>();
        ///<summary>Short run Column [or] Transformation Multiplier keys/codes</summary>
        private Dictionary<string, List<string>> srNotUsed = null;
        ///<summary>Chart timer to retrieve the most recent data and update the charts automatically if set to GE 1 second</summary>
        public int TimerInterval;
        /// <summary>The neural network calculation listener</summary>
        public INNCalcListener nnListener = null;
        ///<summary>SPC chart family constructor, mostly used for changes</summary>
        ///<param name="main">The DRANEREL main instance, to have access to the ado functions as well as the resources</param>
        ///<param name="statsObj">IStats object</param>
        ///<param name="nnl">NN Listener - mostly used for the neural network progress bar; will be null in the CommandLineAccess (static/copied) projects</param>
        public ChartFamily(DRANERELMain main, object statsObj, INNCalcListener nnl)
        {
            this.main = main;
            nnListener = nnl;
            CannotEdit = false;
            DataTable dt = null;
            MultRetrieval retr = null;
            if (statsObj is VStats)
            {
                vstats[0] = (VStats)statsObj;
                dt = vstats[0].GetDataTable();
                retr = new MultRetrieval(string.Empty, string.Empty, new MultDate(string.Empty, vstats[0].StatValue(VStatItem.Retr_Period).ToString()), null);
                spc = true;
                if (dt != null)
                {
                    // Only a non-null table adds a query, so a stat with no data has no matching
                    // query.
                    queries.Add(new MultQueries(ado, dt, retr, string.Empty, spc));
                    setQryInfoForSmartLabels(queries[0], vstats[0]);
                }
            }
            else if (statsObj is DStats)
            {
                dstats[0] = (DStats)statsObj;
                dt = dstats[0].GetDataTable();
                retr = new MultRetrieval(string.Empty, string.Empty, new MultDate(string.Empty, dstats[0].StatValue(DStatItem.Retr_Period).ToString()), null);
                spc = false;
                if (dt != null)
                {
                    queries.Add(new MultQueries(ado, dt, retr, string.Empty, spc));
                    setQryInfoForSmartLabels(queries[0], dstats[0]);
                }
            }
            else if (statsObj is List<object> && ((List<object>)statsObj).Count > 0)
            {
                List<object> statsList = (List<object>)statsObj;
                if (statsList[0] is VStats)
                {
                    spc = true;
                    int vs = 0;
                    // The stats index i and the query index vs can drift apart once a stat without
                    // a table is skipped. For example, if stat 1 has no table, stat 2 is paired
                    // with queries[1].
                    for (int i = 0; i < statsList.Count; i++)
                    {
                        VStats vs1 = (VStats)statsList[i];
                        vstats[i] = vs1;
                        dt = vstats[i].GetDataTable();
                        retr = new MultRetrieval(string.Empty, string.Empty, new MultDate(string.Empty, vstats[i].StatValue(VStatItem.Retr_Period).ToString()), null);
                        if (dt != null)
                        {
                            queries.Add(new MultQueries(ado, dt, retr, string.Empty, spc));
                            setQryInfoForSmartLabels(queries[vs], vs1);
                            vs++;
                        }
                    }
                }
                else if (statsList[0] is DStats)
                {
                    spc = false;
                    int ds = 0;
                    for (int i = 0; i < statsList.Count; i++)
                    {
                        DStats ds1 = (DStats)statsList[i];
                        dstats[i] = ds1;
                        dt = dstats[i].GetDataTable();
                        retr = new MultRetrieval(string.Empty, string.Empty, new MultDate(string.Empty, dstats[i].StatValue(DStatItem.Retr_Period).ToString()), null);
                        if (dt != null)
                        {
                            queries.Add(new MultQueries(ado, dt, retr, string.Empty, spc));
                            setQryInfoForSmartLabels(queries[ds], ds1);
                            ds++;
                        }
                    }
                }
            }
        }
        ///<summary>SPC charts constructor for new sets of data based upon filters, dates, or specific limits</summary>
        ///<param name="main">The DRANEREL main instance</param>
        ///<param name="retr">Retrieval choice screen, one vs. many charts</param>
        ///<param name="qry">A list of data queries; one standard query for one-chart, could be many for multiple chart sets; [primarily made for one, during one-chart v. many-chart SPC separation]</param>
        ///<param name="chtType">Chart type, one vs. many</param>
        ///<param name="nnl">NN Listener - mostly used for the neural network progress bar; null in the CommandLineAccess (static/copied) projects</param>
        public ChartFamily(DRANERELMain main, RetrChoices retr, List<MultQueries> qry, ChartListType chtType, INNCalcListener nnl = null)
        {
            this.main = main;
            nnListener = nnl;
            CannotEdit = false;
            initChtFamily(retr, qry, chtType);
        }
        ///<summary>SPC charts constructor for new sets of data based upon filters, dates, or specific limits - extended for peripheral needs (e.g. Excel extension)</summary>
        ///<param name="main">The DRANEREL main instance</param>
        ///<param name="retr">Retrieval choice screen, one vs. many charts</param>
        ///<param name="qry">A list of data queries; one standard query for one-chart, could be many for multiple chart sets; [primarily made for one, during one-chart v. many-chart SPC separation]</param>
        ///<param name="chtType">Chart type, one vs. many</param>
        ///<param name="extData">Bool indicating external data set or not</param>
        ///<param name="brushData">Bool indicating microbrush data set or not</param>
        ///<param name="nnl">NN Listener - mostly used for the neural network progress bar; null in the CommandLineAccess (static/copied) projects</param>
        ///<param name="allowSave">Boolean indicating whether or not a user can write date to Excel from a Crystal Report</param>
        ///<param name="redVarData">Bool indicating a reduced variable subset or not</param>
        public ChartFamily(DRANERELMain main, RetrChoices retr, List<MultQueries> qry, ChartListType chtType, bool extData, bool brushData, INNCalcListener nnl, bool allowSave, bool redVarData)
        {
            this.main = main;
            externalData = extData;
            brushedData = brushData;
            allowExternalSave = allowSave;
            reducedVarData = redVarData;
            nnListener = nnl;
            CannotEdit = false;
            initChtFamily(retr, qry, chtType);
        }
        ///<summary>SPC chart constructor for saved esims from the desktop</summary>
        ///<param name="main">The DRANEREL main instance</param>
        ///<param name="fNode">The "hsifavorite" node from the desktop DRANERELFavSelect instance</param>
        ///<param name="nnl">NN Listener - mostly used for the neural network progress bar; null in the CommandLineAccess (static/copied) projects</param>
        public ChartFamily(DRANERELMain main, XmlNode fNode, INNCalcListener nnl)
        {
            bool extrDS = false;
            bool bval;
            XmlNode fNodeChild;
            this.main = main;
            nnListener = nnl;
            CannotEdit = false;
            //spc first order of business
            spc = false;
            fNodeChild = fNode.SelectSingleNode("spc");
            if (fNodeChild != null && bool.TryParse(fNodeChild.InnerText, out bval))
            {
                this.spc = bval;
            }
            fNodeChild = fNode.SelectSingleNode("multcharts");
            if (fNodeChild != null && bool.TryParse(fNodeChild.InnerText, out bval))
            {
                multCharts = bval;
            }
            fNodeChild = fNode.SelectSingleNode("process");
            if (fNodeChild != null && bool.TryParse(fNodeChild.InnerText, out bval))
            {
                this.process = bval;
            }
            fNodeChild = fNode.SelectSingleNode("external");
            if (fNodeChild != null && bool.TryParse(fNodeChild.InnerText, out bval))
            {
                externalData = bval;
            }
            fNodeChild = fNode.SelectSingleNode("NoEdit");
            if (fNodeChild != null && bool.TryParse(fNodeChild.InnerText, out bval))
            {
                // Any parseable value, even "False", marks the family as not editable; only the
                // presence of a valid bool counts.
                CannotEdit = true;
            }
            fNodeChild = fNode.SelectSingleNode("brushed");
            if (fNodeChild != null && bool.TryParse(fNodeChild.InnerText, out bval))
            {
                brushedData = bval;
            }
            fNodeChild = fNode.SelectSingleNode("priority");
            if (fNodeChild != null && bool.TryParse(fNodeChild.InnerText, out bval))
            {
                priority = bval;
            }
            int ival;
            fNodeChild = fNode.SelectSingleNode("procid");
            if (fNodeChild != null && int.TryParse(fNodeChild.InnerText, out ival))
            {
                procID = ival;
            }
            fNodeChild = fNode.SelectSingleNode("count");
            if (fNodeChild != null && int.TryParse(fNodeChild.InnerText, out ival))
            {
                // Sample count index: -2 is process, -1 is TAW, 0 is the standard size, and 1 up
                // to MaxData are explicit sizes.
                count = ival;
            }//Sample Count Index [1 based & final]: -2 Process, -1 TAW, 0 is standard, [1...MaxData]
            fNodeChild = fNode.SelectSingleNode("filter");
            if (fNodeChild != null)
            {
                filter = fNodeChild.InnerText;
            }
            fNodeChild = fNode.SelectSingleNode("period");
            if (fNodeChild != null)
            {
                period = fNodeChild.InnerText;
            }
            chtOverrides = new Dictionary<string, object>();//SPC custom LCL/Mean/UCL + & con as well
            retrOverrides = new Dictionary<string, object>();//static dates (both), process
            fNodeChild = fNode.SelectSingleNode("retroverrides");
            if (fNodeChild != null)
            {
                foreach (XmlNode child in fNodeChild.ChildNodes)
                {
                    // Retrieval and standard overrides are parsed with the spc flag already known,
                    // because the same node name can mean different things for SPC and DMS.
                    JalleRio.Charts.SetRetrOverride(child.Name, child.InnerText, spc, cfg, ref retrOverrides);
                }
            }
            stdOverrides = new Dictionary<string, object>();//SPC varies greatly more than DMS
            fNodeChild = fNode.SelectSingleNode("stdoverrides");
            if (fNodeChild != null)
            {
                foreach (XmlNode child in fNodeChild.ChildNodes)
                {
                    JalleRio.Charts.SetStdOverride(child.Name, child.InnerText, spc, ref stdOverrides);
                }
            }
            queries = new List<MultQueries>();
            XmlNodeList qNodeList = fNode.SelectNodes("queries/query");
            foreach (XmlNode qNode in qNodeList)
            {
                MultQueries qry = new MultQueries(ado, qNode, cfg, spc);
                queries.Add(qry);
                fNodeChild = qNode.SelectSingleNode("drillexpr");
                if (fNodeChild != null)
                {
                    // The drill is applied to the query's data as it is read, so the stored
                    // expression is replayed on load; extrDS then forces a refresh at the end of
                    // the constructor.
                    drillData(qry, queries.Count - 1, fNodeChild.InnerText);
                    extrDS = true;
                }
            }
            // A ":" in the period means several ranges, one per query, in query order.
            if (period.Contains(":"))//more than a single queried range
            {
                DRANERELPeriod hsiprd = new DRANERELPeriod(cfg);
                List<MultDate> lstDates = hsiprd.MultiplePeriodSQL(period, cfg.GetTable(TableName.Vdata));
                int index = 0;
                foreach (MultQueries qry in queries)
                {
                    // When there are fewer dates than queries, the last date is reused for every
                    // remaining query. For example, 2 dates and 4 queries give the dates 0, 1, 1,
                    // 1.
                    if (index == lstDates.Count)
                    {
                        index--;
                    }
                    qry.RetrInfo.Period = lstDates[index];
                    index++;
                }
            }
            //Charts
            charts = new List<ChartType>();
            XmlNodeList cNodeList = fNode.SelectNodes("chtsel/type");
            foreach (XmlNode cNode in cNodeList)
            {
                if (int.TryParse(cNode.InnerText, out ival))
                {
                    // Stored chart types that Enum.ToObject cannot convert are skipped, so a bad
                    // favorite loses that chart rather than failing to load.
                    try
                    {
                        charts.Add((ChartType)(Enum.ToObject(typeof(ChartType), ival)));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            keys = new List<string>();
            fNodeChild = fNode.SelectSingleNode("keys");
            if (fNodeChild != null)
            {
                foreach (XmlNode kNode in fNodeChild.ChildNodes)
                {
                    keys.Add(kNode.InnerText);
                }
            }
            fNodeChild = fNode.SelectSingleNode("timerinterval");
            if (fNodeChild != null)
            {
                if (int.TryParse(fNodeChild.InnerText, out ival))
                {
                    TimerInterval = ival;
                }
            }
            rtfColors = RTFColors.GetRTFColorList(cfg);
            // The refresh must run after charts, keys and colors are set, because it rebuilds
            // every stat object from these fields.
            if (extrDS)
            {
                RefreshData();
            }
        }
        ///<summary>Chart family constructor helper method</summary>
        ///<param name="retr">Retrieval choice screen, one vs. many charts</param>
        ///<param name="qry">A list of data queries; one standard query for one-chart, could be many for multiple chart sets; [primarily made for one, during one-chart v. many-chart SPC separation]</param>
        ///<param name="chtType">Chart type, one vs. many</param>
        private void initChtFamily(RetrChoices retr, List<MultQueries> qry, ChartListType chtType)
        {
            spc = retr.SPC;
            multCharts = chtType == ChartListType.Multiple;
            switch (chtType)
            {
                case ChartListType.Single:
                    charts = retr.Charts;
                    break;
                case ChartListType.SingleMult:
                    charts = retr.SingleMultCharts;
                    break;
                case ChartListType.Multiple:
                    charts = retr.MultCharts;
                    break;
            }
            // Static modes keep the keys chosen in the standards tab; otherwise each query's own
            // key is used, in query order.
            if (retr.StandardSettings.Mode == RetrievalMode.Static || retr.StandardSettings.Mode == RetrievalMode.StaticMostRecent)
            {
                keys = retr.StandardSettings.Keys;
            }
            else
            {
                keys = qry.Select(x => x.RetrInfo.Key).ToList();
            }
            if (spc)
            {
                count = retr.Count;
            }
            process = retr.Process;
            priority = retr.Priority;
            procID = retr.ProcID;
            // With exactly one query, the filter and period come from that query when it has them.
            // With several queries, the family keeps the summary strings from the retrieval
            // screen.
            if (qry.Count == 1)
            {
                if (qry[0].RetrInfo.Filter == null)
                {
                    filter = retr.Filter;
                }
                else
                {
                    filter = qry[0].RetrInfo.Filter.Name;
                    // A combined multiple-filter name maps back to the full filter string, so it
                    // can be saved and compared later.
                    if (filter == DRANERELStrings.MultipleFilterString(retr.Filter))
                    {
                        filter = retr.Filter;//tools|filters|fields|values or FSV||FSV||FSV
                    }
                }
                if (qry[0].RetrInfo.Period == null)
                {
                    period = retr.Period;
                }
                else
                {
                    period = qry[0].RetrInfo.Period.Period;
                }
            }
            else
            {
                filter = retr.Filter;
                period = retr.Period;
            }
            chtOverrides = retr.ChartOverrides;
            retrOverrides = retr.RetrievalOverrides;
            stdOverrides = retr.StandardOverrides;
            queries.AddRange(qry);
            rtfColors = RTFColors.GetRTFColorList(cfg);
        }
        /// <summary>The ado instance</summary>
        private HSIADO ado { get { return this.main.ado; } }
        /// <summary>The configuration instance</summary>
        private DRANERELCfg cfg { get { return this.main.cfg; } }
        /// <summary>The statistic labels instance</summary>
        private StatLabels statLbls { get { return this.main.statlabels; } }
        ///<summary>Chart family constructor helper method that sets MultQueries.RetrInfo.Key via VRetrItem.Query & adds filter via VRetrItem.FilterName / VRetrItem.FilterContent for smart labels</summary>
        ///<param name="qry">MultQueries caller</param>
        ///<param name="vStats">SPC stats with which to set the date range</param>
        private void setQryInfoForSmartLabels(MultQueries qry, VStats vStats)
        {
            // The part number is wrapped in single quotes, matching the quoted form that
            // setStatObj strips off again.
            qry.RetrInfo.Key = "'" + vStats.StatStr(VStatItem.Std_PARTNO) + "'";//process MUST be captured in the SQL already, so it is not here
            string fName = vStats.StatStr(VStatItem.Retr_FilterName);
            if (fName.Length > 0)
            {
                string the_fc = vStats.StatValue(VStatItem.Retr_FilterContent).ToString();
                MultFilter fltr = new MultFilter(the_fc, fName, string.Empty, false, new List<string>());
                qry.RetrInfo.Filter = fltr;
            }
        }
        ///<summary>Chart family constructor helper method that adds the filter via DRetrItem.FilterName / DRetrItem.FilterContent for smart labels</summary>
        ///<param name="qry">MultQueries caller</param>
        ///<param name="dStats">DMS stats holding the filter</param>
        private void setQryInfoForSmartLabels(MultQueries qry, DStats dStats)
        {
            string fName = dStats.StatStr(DStatItem.Retr_FilterName);
            if (fName.Length > 0)
            {
                string the_fc = dStats.StatValue(DStatItem.Retr_FilterContent).ToString();
                MultFilter fltr = new MultFilter(the_fc, fName, string.Empty, false, new List<string>());
                qry.RetrInfo.Filter = fltr;
            }
        }
        ///<summary>Get the chart RTF border logic wrapped up for you</summary>
        ///<param name="type">Chart type</param>
        ///<param name="options">Chart options</param>
        ///<returns>Chart RTF border (visible only for SPC control charts other than the data table and the statistics list)</returns>
        public ChartRTFBorder GetChartRTFBorder(ChartType type, ChartOptions options)
        {
            if (this.SPC)
            {
                // The border applies only to SPC control-scope charts, excluding the data table
                // and the statistics list.
                bool showRTFBorder = (JalleRio.Charts.ChartScope(type) == ChartListType.Single && type != ChartType.SpcDataTable && type != ChartType.SpcStatisticsList);
                // A record count of zero means "all". The large number only caps Take so it never
                // limits the list in practice.
                int numRTFs = options.RTFBorderRecordsToInclude == 0 ? 1000000000 : options.RTFBorderRecordsToInclude;//Zero means all
                IEnumerable<int> lst = this.VStats.MostRecentRTFs.Take(numRTFs);
                int rtfVal = 0;
                switch (options.RTFBorderMode)
                {
                    case ChartRTFBorderMode.MostRecent://Zero means all - "most recent rtf OR ALL"
                        // Takes the first nonzero RTF among the most recent records, or 0 when all
                        // are zero or the list is empty.
                        rtfVal = lst.FirstOrDefault(x => x > 0);
                        break;
                    case ChartRTFBorderMode.HighestPriority:
                        // OR-ing every value keeps each flag bit seen in the window. For example,
                        // 1, 4 and 4 give 5.
                        rtfVal = lst.Aggregate(0, (total, next) => total | next);//"highest priority because they are bitwise or-ed in order of highest priority from top down in the control chart"
                        break;
                    case ChartRTFBorderMode.Off:
                    default:
                        showRTFBorder = false;
                        break;
                }
                Color borderColor = RTFColors.GetColorForRTFValue(rtfVal, this.cfg);
                return new ChartRTFBorder() { Visible = showRTFBorder, Width = options.RTFBorderWidth, Color = borderColor, };
            }
            return new ChartRTFBorder() { Visible = false, };
        }
        ///<summary>Drill a DMS data table</summary>
        ///<param name="qry">The query to whom we do the drilling</param>
        ///<param name="drillExpr">The drill expression (colNum=val_to_keep)</param>
        ///<param name="index">DataTable not being touched; instead the parameter</param>
        private void drillData(MultQueries qry, int index, string drillExpr)
        {
            // Each "col=value" segment narrows the table left by the previous one, so the order of
            // the segments matters.
            string[] exprs = drillExpr.Split(new char[] { '|' });
            if (exprs.Length != 0)
            {
                DataTable dt = null;
                foreach (string expr in exprs)
                {
                    if (expr.Contains("="))
                    {
                        int first = 0;
                        string[] parts = expr.Split(new char[] { '=' });
                        if (parts.Length == 2 && Int32.TryParse(parts[0], out first))
                        {
                            string keep = parts[1];
                            if (dt == null)
                            {
                                dt = JalleRio.Charts.DrillDmsData(qry.Data, first, keep, this.ado);
                            }
                            else
                            {
                                // Later drills work on a copy, so earlier results are not changed
                                // while being filtered.
                                dt = JalleRio.Charts.DrillDmsData(dt.Copy(), first, keep, this.ado);
                            }
                        }
                    }
                }
                if (dt != null)
                {
                    qry.Data = dt;//if it is false right off the bat, we silently fail and no harm done; AND in fact, we still do not want to add this drillExpr instance
                }
                // The numeric stored form is turned back into label form before it is attached to
                // the stats.
                this.SetDrillDown(index, decodeDrillExpr(drillExpr));
            }
        }

        /// <summary>The chart types of this family</summary>
        public List<ChartType> Charts
        {
            get
            {
                return this.charts;
            }
        }

        /// <summary>Set and/or get the paired sample trace</summary>
        public long PairedSampleTrace
        {
            get
            {
                // A retrieval override takes precedence over the configuration default, and the
                // setter always writes to the override.
                if (this.RetrievalOverrides.ContainsKey(VRetrItem.pairedsampletrace.ToString()))
                {
                    return Convert.ToInt64(this.RetrievalOverrides[VRetrItem.pairedsampletrace.ToString()]);
                }
                else
                {
                    return this.cfg.GetLong(CfgItem.pairedsampletrace);
                }
            }
            set
            {
                this.RetrievalOverrides[VRetrItem.pairedsampletrace.ToString()] = value;
            }
        }

        /// <summary>Get the unordered DataTable holding the SPC or DMS chart data based on where we are</summary>
        public DataTable Data(int index, ChartType chtType, string countCol)
        {
            DataTable dt = Data(index, chtType);
            if (countCol.Length == 0)
            {
                return dt;
            }
            //order by count [Desc], defect [Asc]
            DataView dv = dt.DefaultView;
            dv.Sort = countCol + " DESC, " + DDetailColumn.Category.ToString() + " ASC";
            dt = dv.ToTable();
            return dt;
        }

        /// <summary>Get the unordered DataTable holding the SPC or DMS chart data based on where we are</summary>
        public DataTable Data(int index, ChartType chtType)
        {
            // An index at or beyond the query count returns null instead of creating stats.
            if (this.queries != null && index < this.queries.Count)
            {
                if (this.spc)
                {
                    VStats vStat = (VStats)this.statsObj(index);
                    return vStat.UpdatedDataTable(chtType, this.markerPri());
                }
                else
                {
                    DStats dStat = (DStats)this.statsObj(index);
                    if (chtType == ChartType.DmsControlDetail)
                    {
                        return dStat.ControlDetail();
                    }
                    else if (chtType == ChartType.DmsDPUDetail || chtType == ChartType.DmsMultDPUDetail)
                    {
                        return dStat.DPUDetail(true);
                    }
                    else if (chtType == ChartType.DmsOEEDetail || chtType == ChartType.DmsMultOEEDetail)
                    {
                        return dStat.DPUDetail(false);
                    }
                    else if (chtType == ChartType.DmsParetoDetail || chtType == ChartType.DmsMultParetoDetail)
                    {
                        return dStat.ParetoDetail();
                    }
                    else
                    {
                        return dStat.UpdatedDataTable(chtType, this.markerPri());
                    }
                }
            }
            else return null;
        }

        /// <summary>Returns the current marker priority (set in chart overrides if available or else system default)</summary>
        public string markerPri()
        {
            // A chart override of the marker priority wins over the configuration value.
            if (this.chtOverrides.ContainsKey(CfgItem.markerpri.ToString()))
            {
                return this.chtOverrides[CfgItem.markerpri.ToString()].ToString();
            }
            else
            {
                return this.cfg.GetCfgStr(CfgItem.markerpri);
            }
        }
        /// <summary>This is the chart family workhorse method that determines and sets the SPC or DMS statistics object</summary>
        ///<param name="index">-1 is to clear the stats object; otherwise retrieve it from the database query</param>
        ///<param name="selDef">Only when the Pareto sort is done</param>
        ///<param name="parSort">Only when the Pareto sort is done</param>
        private void setStatObj(int index, int? selDef, int? parSort)
        {//Sample Count Index [1 based & final]: -2 Process, -1 TAW, 0 is standard, [1...MaxData]
            string drillDown = string.Empty;
            bool bbDrillDown = false;
            // The existing DMS drill-down is read before the stats are rebuilt, so it can be
            // reapplied to the new object.
            if (!this.spc && this.dstats.ContainsKey(index) && this.dstats[index] != null)
            {
                drillDown = this.StatStr(index, DStatItem.DrillDown);
                bbDrillDown = drillDown != Properties.Resources.None;
            }
            // Pareto choices are stored only when both are supplied, and they are kept in
            // retrOverrides so that later rebuilds and saved favorites keep them.
            if (selDef != null && parSort != null)
            {
                if (this.retrOverrides.ContainsKey("SelectedDefects"))
                {
                    this.retrOverrides["SelectedDefects"] = selDef.Value;
                }
                else
                {
                    this.retrOverrides.Add("SelectedDefects", selDef.Value);
                }
                if (this.retrOverrides.ContainsKey("ParetoSort"))
                {
                    this.retrOverrides["ParetoSort"] = parSort.Value;
                }
                else
                {
                    this.retrOverrides.Add("ParetoSort", parSort.Value);
                }
            }
            // The copy lets per-query values such as period and filter be added without changing
            // the family-wide overrides.
            Dictionary<string, object> retrInfo = new Dictionary<string, object>(this.retrOverrides);
            if (index < 0 || index >= this.queries.Count)//here is where we clear the object to force a re-retrieval of data
            {
                if (spc)
                {
                    if (vstats.ContainsKey(index))
                    {
                        vstats[index] = null;
                    }
                    else
                    {
                        addVStat(index, null);
                    }
                }
                else
                {
                    if (dstats.ContainsKey(index))
                    {
                        dstats[index] = null;
                    }
                    else
                    {
                        addDStat(index, null);
                    }
                }
            }
            else
            {
                MultQueries qry = queries[index];
                string key = qry.RetrInfo.Key;
                if (spc)
                {
                    NNCalcEventHandler nncalc = null;
                    if (this.nnListener != null)
                    {
                        nncalc = new NNCalcEventHandler(this.nnListener.NNCalcAnnouncer);
                    }
                    // An explicit Count override takes precedence over the query's own count.
                    if (qry.Count > 0 && !retrInfo.ContainsKey(VRetrItem.Count.ToString()))
                    {
                        retrInfo.Add(VRetrItem.Count.ToString(), qry.Count);
                    }
                    string period = null;
                    if (qry.RetrInfo.Period != null)
                    {
                        period = qry.RetrInfo.Period.Period;
                        // The period SQL is regenerated each time, so relative ranges move with
                        // the clock. The query SQL is rewritten only when the range text actually
                        // changed.
                        string sOldSql = qry.RetrInfo.Period.Sql;
                        DRANERELPeriod p = new DRANERELPeriod(cfg, period);
                        string tblName = cfg.GetTable(TableName.Vdata);
                        string sNewSql = p.PeriodSQL(tblName);
                        if (sOldSql != sNewSql)
                        {
                            qry.RetrInfo.Period.Sql = sNewSql;
                            if (!string.IsNullOrEmpty(qry.RetrInfo.Sql))
                            {
                                qry.RetrInfo.Sql = p.UpdateSQL(qry.RetrInfo.Sql, tblName);
                            }
                        }
                    }
                    // A period containing "+" is not passed on, so the stats keep any override
                    // value or their default.
                    updateRetrInfo(retrInfo, VRetrItem.Period.ToString(), period, "+");
                    updateRetrInfo(retrInfo, VRetrItem.Query.ToString(), qry.RetrInfo.Sql, string.Empty);
                    string fName = null, fFilter = null;
                    if (qry.RetrInfo.Filter != null)
                    {
                        fName = qry.RetrInfo.Filter.Name.Replace("&bar;", "|");
                        fFilter = qry.RetrInfo.Filter.Sql + (" " + qry.RetrInfo.Filter.Sort).TrimEnd();
                    }
                    updateRetrInfo(retrInfo, VRetrItem.FilterName.ToString(), fName, "|");
                    updateRetrInfo(retrInfo, VRetrItem.FilterContent.ToString(), fFilter, string.Empty);
                    // Strips the surrounding quotes and undoes SQL quote doubling. For example,
                    // 'AB''C' becomes AB'C.
                    int indx = key.IndexOf(@"'");
                    if (key.EndsWith(@"'") && indx < (key.Length - 1))
                    {
                        key = key.Substring(indx + 1, key.Length - indx - 2).Replace(@"''", @"'");
                    }
                    Dictionary<string, object> stdInfo = null;
                    if (key.Length > 0)
                    {
                        int indexUDL = this.procID;
                        // The standards row is looked up by part number and process index
                        // together; procID 0 selects the base entry.
                        stdInfo = getSPCStdInfo(this.ado, this.cfg, key, indexUDL);
                        if (!stdInfo.ContainsKey(VStdItem.PARTNO.ToString()))
                        {
                            stdInfo.Add(VStdItem.PARTNO.ToString(), key);
                        }
                        if (this.procID > 0 && !stdInfo.ContainsKey(VStdItem.INDEXUDL.ToString()))
                        {
                            stdInfo.Add(VStdItem.INDEXUDL.ToString(), (indexUDL.ToString()));
                        }
                    }
                    else
                    {
                        stdInfo = new Dictionary<string, object>();
                    }
                    // User standard overrides are applied before short-run coding and unit
                    // conversion, so those steps see the overridden CODEM, NUMDEC and limit
                    // values.
                    setOverrides(stdInfo, this.stdOverrides);
                    DataTable dt = qry.Data;
                    // Short-run coding runs only for a process index above 0 and for data that is
                    // not brushed.
                    if (this.procID > 0 && !this.brushedData)
                    {
                        string label = VStdItem.CODEM.ToString();
                        int code = 0;
                        if (stdInfo.ContainsKey(label) && Int32.TryParse(stdInfo[label].ToString(), out code))
                        {
                            // Out-of-range codes fall back to code 1, which subtracts the target
                            // only.
                            if (code < 1 || code > 4)
                            {
                                code = 1;//how did this happen?
                            }
                            dt = codeShortRun(qry.Data, key, code);//null when no row could be coded
                            // When no row can be coded, the original data is used and CODEM
                            // becomes 4, so the stats do not treat the data as coded.
                            if (dt == null)
                            {
                                stdInfo[label] = 4;
                                dt = qry.Data;
                            }
                        }
                    }
                    double convMult = 1f;
                    string convKey = VRetrItem.ConversionMultiplier.ToString();
                    // A multiplier of 1 means no conversion, and brushed data is never converted.
                    if (retrInfo.ContainsKey(convKey))//could be 0 for chart decision, but never 0 to the database because then we know this DidNotSet/CopyForNonSet
                    {
                        convMult = Convert.ToDouble(retrInfo[convKey]);
                    }
                    if (convMult != 1f && !brushedData)
                    {
                        int decChg = 0;//0.78123456 -> +2; 723.45 -> -2 [converted to a positive if not 1]
                        // Decimal places change only for multipliers of 10 or more, or between 0
                        // and 0.1. For example, 1000 gives log10 3, so decChg is -3; 0.01 gives
                        // log10 -2, so decChg is +2; 2.5 leaves the decimals unchanged.
                        if (convMult >= 10 || (convMult > 0 && convMult <= 0.1))
                        {//is 10 to any integer power; thus, use the log
                            decChg = -(int)Math.Truncate(Math.Log10(convMult));
                        }
                        if (decChg != 0)//defaults to 0
                        {
                            //++ to NumDec (already a pos int)
                            string numDec = VStdItem.NUMDEC.ToString();
                            int numDecVal;
                            if (stdInfo.ContainsKey(numDec) && Int32.TryParse(stdInfo[numDec].ToString(), out numDecVal))
                            {
                                // NUMDEC is kept between 0 and 10 after the shift. For example, 2
                                // plus (-3) gives 0.
                                numDecVal += decChg;
                                if (numDecVal < 0) { numDecVal = 0; }
                                if (numDecVal > 10) { numDecVal = 10; }
                                stdInfo[numDec] = numDecVal;
                            }
                        }
                        List<string> lstStd = new List<string>();
                        lstStd.Add(VStdItem.INDLG.ToString());
                        lstStd.Add(VStdItem.INDLS.ToString());
                        lstStd.Add(VStdItem.INDUG.ToString());
                        lstStd.Add(VStdItem.INDUS.ToString());
                        lstStd.Add(VStdItem.REASHI.ToString());
                        lstStd.Add(VStdItem.REASLO.ToString());
                        lstStd.Add(VStdItem.RNGLG.ToString());
                        lstStd.Add(VStdItem.RNGUG.ToString());
                        lstStd.Add(VStdItem.SCALEHI.ToString());
                        lstStd.Add(VStdItem.SCALELO.ToString());
                        lstStd.Add(VStdItem.SCALER.ToString());
                        lstStd.Add(VStdItem.SUBLG.ToString());
                        lstStd.Add(VStdItem.SUBUG.ToString());
                        lstStd.Add(VStdItem.TARGETR.ToString());
                        lstStd.Add(VStdItem.TARGETX.ToString());
                        // Each limit, target and scale standard is scaled by the same multiplier
                        // as the data, so they stay in the same units. Sentinel values are skipped
                        // so they keep meaning "not set".
                        foreach (string label in lstStd)
                        {
                            double dTmp;
                            if (stdInfo.ContainsKey(label) && double.TryParse(stdInfo[label].ToString(), out dTmp) && !DRANERELMath.IsSentinel(dTmp))
                            {
                                stdInfo[label] = dTmp * convMult;
                            }
                        }
                        // Only DATA1 to DATAn columns that exist and hold doubles are scaled in
                        // place; sentinel cells keep their value.
                        for (int i = 1; i <= this.cfg.MaxData(); i++)
                        {
                            string dataLbl = "DATA" + i.ToString();
                            if (dt.Columns.Contains(dataLbl))
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    if (dr[dataLbl] is double)
                                    {
                                        double dTmp = (double)dr[dataLbl];
                                        if (!DRANERELMath.IsSentinel(dTmp))
                                        {
                                            dr[dataLbl] = convMult * dTmp;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    VStatsOptions statsOpt = new VStatsOptions()
                    {
                        Main = this.main,
                        RetrievalInfo = retrInfo,
                        StandardInfo = stdInfo,
                        NNCalcEventHandler = nncalc,
                        IsBrushedData = this.brushedData,
                        IsExternalData = this.externalData,
                    };
                    // The stats are built from the coded and converted table, not from qry.Data.
                    // The query keeps the raw rows.
                    VStats vStat = new VStats(statsOpt, dt);
                    if (vstats.ContainsKey(index))
                    {
                        vstats[index] = vStat;
                    }
                    else
                    {
                        addVStat(index, vStat);
                    }
                }
                else
                {
                    string period = null;
                    if (qry.RetrInfo.Period != null)
                    {
                        period = qry.RetrInfo.Period.Period;
                        string sOldSql = qry.RetrInfo.Period.Sql;
                        DRANERELPeriod p = new DRANERELPeriod(cfg, period);
                        string tblName = cfg.GetTable(TableName.Ddata);
                        string sNewSql = p.PeriodSQL(tblName);
                        if (sOldSql != sNewSql)
                        {
                            qry.RetrInfo.Period.Sql = sNewSql;
                            if (!string.IsNullOrEmpty(qry.RetrInfo.Sql))
                            {
                                // For DMS the old period clause is swapped by a text replace. This
                                // works only when the query still contains the exact old SQL.
                                qry.RetrInfo.Sql = qry.RetrInfo.Sql.Replace(sOldSql, sNewSql);
                            }
                        }
                    }
                    updateRetrInfo(retrInfo, DRetrItem.Period.ToString(), period, "+");
                    string whereClauses = "";
                    if (qry.RetrInfo.Sql.Length > 0)
                    {
                        // Takes the text after the first "where " (6 characters) and cuts off any
                        // ORDER BY, so only the conditions reach MaxDefectColumn.
                        whereClauses = qry.RetrInfo.Sql.Substring(qry.RetrInfo.Sql.ToLower().IndexOf("where ") + 6);
                    }
                    int index2 = whereClauses.ToLower().IndexOf(" order by ");
                    if (index2 > 0)
                    {
                        whereClauses = whereClauses.Substring(0, index2);
                    }
                    bool isAuxFilter = qry.RetrInfo.Filter != null && qry.RetrInfo.Filter.AuxFilter;
                    int dCnt = this.ado.MaxDefectColumn(this.cfg.GetTable(TableName.Ddata), this.cfg.GetTable(TableName.Ddat_aux), isAuxFilter, whereClauses);
                    string sql = qry.RetrInfo.Sql;
                    string dmdlTbl = cfg.GetTable(TableName.Dmdl);
                    // The select list is made to hold exactly dCnt defect columns. Missing ones
                    // are added from 2 upward, because each insert is placed after the column just
                    // before it.
                    if (!containsDefect(sql, dCnt))
                    {
                        for (int i = 2; i <= dCnt; ++i)
                        {
                            if (!(containsDefect(sql, i)))
                            {
                                sql = addDefectColumn(sql, i, dmdlTbl);//this must be called before containsdefect(sql,dcnt+1) to remove problems of MaxDefect {not double the defect1= zero count}
                            }
                        }
                        qry.RetrInfo.Sql = sql;
                    }
                    else if (containsDefect(sql, dCnt + 1))
                    {
                        // Extra defect columns are removed from the top slot (20) down to dCnt+1.
                        for (int i = StatCountLimit; i > dCnt; --i)
                        {
                            if (containsDefect(sql, i))
                            {
                                sql = removeDefectColumn(sql, i, dmdlTbl);
                            }
                        }
                        qry.RetrInfo.Sql = sql;
                    }
                    updateRetrInfo(retrInfo, DRetrItem.Query.ToString(), qry.RetrInfo.Sql, string.Empty);
                    string fName = null, fFilter = null;
                    if (qry.RetrInfo.Filter != null)
                    {
                        fName = qry.RetrInfo.Filter.Name.Replace("&bar;", "|");
                        fFilter = qry.RetrInfo.Filter.Sql + (" " + qry.RetrInfo.Filter.Sort).TrimEnd();
                    }
                    updateRetrInfo(retrInfo, DRetrItem.FilterName.ToString(), fName, "|");
                    updateRetrInfo(retrInfo, DRetrItem.FilterContent.ToString(), fFilter, string.Empty);//NEW INPUT
                    // For dynamic charts, everything after the first quoted group is dropped. A
                    // key with "' Or " means several groups, so there is no single standard.
                    if (key.Contains(@"' And ("))
                    {
                        key = key.Substring(0, key.IndexOf(@"' And (") + 1);//for dynamic charts, we need to remove the user/lininfo @field=value stuff but keep the dproc/ddef info only until the group
                    }
                    if (key.Contains(@"' Or "))
                    {
                        key = string.Empty;
                    }
                    if (key.StartsWith(@"(") && key.EndsWith(@")") && key.Length > 2)
                    {
                        key = key.Substring(1, key.Length - 2);
                    }
                    if (key.Length > 0)
                    {
                        string stdInfoKey = DDataColumn.PROCESS.ToString() + " = '";
                        // Process retrieval keeps the text after "PROCESS = '" up to the closing
                        // quote, with doubled quotes undone.
                        if (this.process)//there must be a shortrun here or our query would not have gotten any data
                        {
                            int indx = key.IndexOf(stdInfoKey);
                            if (indx == -1)
                            {
                                key = string.Empty;//do not look on the very next method because it is for partno last
                            }
                            else
                            {
                                key = key.Substring(indx + stdInfoKey.Length, key.Length - indx - stdInfoKey.Length - 1);
                                key = key.Replace(@"''", @"'");
                            }
                        }
                        else
                        {
                            int indx = key.IndexOf(stdInfoKey);
                            if (indx == -1)
                            {
                                key = string.Empty;//do not look on the very next method because it is for partno last
                            }
                            else
                            {
                                string strtmp = key.Substring(indx + stdInfoKey.Length, key.Length - indx - stdInfoKey.Length - 1);
                                // A PROCESS clause this close to the start leaves no room for a
                                // part-number clause before it, so there is no part key.
                                if (indx < (7))//"where "
                                {
                                    key = string.Empty;
                                }
                                else
                                {
                                    // Cuts the key just before the PROCESS clause, dropping the
                                    // table name and the 6 characters of " where", so the
                                    // part-number clause can be searched in the remaining text.
                                    key = key.Substring(0, indx - this.cfg.GetTable(TableName.Ddata).Length - 6).Trim();//" where"
                                }
                                stdInfoKey = DDataColumn.PARTNO.ToString() + " = '";
                                indx = key.IndexOf(stdInfoKey);
                                if (indx == -1)
                                {
                                    key = string.Empty;//do not look on the very next method because it is for process, not partno
                                }
                                else
                                {
                                    string strtmp2 = key.Substring(indx + stdInfoKey.Length, key.Length - indx - stdInfoKey.Length - 1);
                                    // The combined key is "partno<TAB>process", and the tab is
                                    // what later separates the standards lookups.
                                    key = strtmp2.Trim().Replace(@"''", @"'") + DRANERELStrings.Tab() + strtmp.Trim().Replace(@"''", @"'");
                                }
                            }
                        }
                    }
                    DataTable dt = qry.Data;
                    if (retrInfo.ContainsKey(DRetrItem.SelectedDefects.ToString()) && retrInfo[DRetrItem.SelectedDefects.ToString()].ToString().Length > 0)
                    {
                        this.processSelectedDefects(ref dt);
                    }
                    // Falls back to keys taken from the data itself. A single part/process pair is
                    // tried first, then a single process; several distinct values leave the key
                    // empty.
                    if (key.Length == 0)//this must come after the selected defects are processed, since it is possible to have just one partNo chosen that is only paired with a select # of processes
                    {
                        List<string> dmsKeys = new List<string>();
                        bool bProcKeys = gotKeysFromData(dt, false, ref dmsKeys);
                        if (bProcKeys && dmsKeys.Count == 1)
                        {
                            key = dmsKeys[0];
                        }
                        else
                        {
                            dmsKeys.Clear();
                            bool bPartKeys = gotKeysFromData(dt, true, ref dmsKeys);
                            if (bPartKeys && dmsKeys.Count == 1)
                            {
                                key = dmsKeys[0];
                            }
                        }
                    }
                    Dictionary<string, object> stdInfo = null;
                    if (key.Length > 0)//could still happen if there are too many defect columns
                    {
                        // A tab means part plus process. Process values are loaded first, and
                        // part/process standards only fill in items the process row lacks.
                        int indx = key.IndexOf(DRANERELStrings.Tab());
                        if (indx > -1)
                        {
                            stdInfo = getDMSProcInfo(this.ado, this.cfg, key.Substring(indx + 1));
                            Dictionary<string, object> stdInfo2 = getDMSStdInfo(this.ado, this.cfg, key);
                            foreach (string label in stdInfo2.Keys)//add the ro data to the rest
                            {
                                if (!stdInfo.ContainsKey(label))
                                {
                                    stdInfo.Add(label, stdInfo2[label]);
                                }
                            }
                        }
                        else
                        {
                            stdInfo = getDMSProcInfo(this.ado, this.cfg, key);
                        }
                    }
                    else
                    {
                        stdInfo = new Dictionary<string, object>();
                    }
                    string procDefCols = "PROCESS";
                    string procDefFrom = cfg.GetTable(TableName.Dprocdl);
                    // Builds one aliased join per slot from 1 to 20, so each process row carries
                    // up to 20 defect descriptions in DEFECTn.
                    for (int i = 1; i <= StatCountLimit; i++)
                    {
                        procDefCols += ", " + dmdlTbl + i.ToString() + ".DESCRIPT As DEFECT" + i.ToString();
                        procDefFrom += " LEFT OUTER JOIN " + dmdlTbl + " " + dmdlTbl + i.ToString() + " on DEFECT" + i.ToString() + " = " + dmdlTbl + i.ToString() + ".DEFECTID";
                    }
                    DataTable dmsDPROCDL = this.ado.GetDataTable("Select " + procDefCols + " From " + procDefFrom + " Order By PROCESS, DLPOS");
                    // Cost and the cost trace column come from the configuration unless
                    // overridden, and are always passed to the stats.
                    string dmsCost = cfg.GetInt(CfgItem.dmscost).ToString();
                    if (this.retrOverrides.ContainsKey(CfgItem.dmscost.ToString()))
                    {
                        dmsCost = this.retrOverrides[CfgItem.dmscost.ToString()].ToString();
                    }
                    updateRetrInfo(retrInfo, CfgItem.dmscost.ToString(), dmsCost, string.Empty);
                    string costTrace = cfg.GetInt(CfgItem.costtrace).ToString();
                    if (this.retrOverrides.ContainsKey(CfgItem.costtrace.ToString()))
                    {
                        costTrace = this.retrOverrides[CfgItem.costtrace.ToString()].ToString();
                    }
                    updateRetrInfo(retrInfo, CfgItem.costtrace.ToString(), costTrace, string.Empty);
                    this.setOverrides(stdInfo, this.stdOverrides);
                    Dictionary<string, object> extraInfo = setOtherInfo(this.cfg, this.chtOverrides);
                    // The drill is reapplied after selected defects and standards are set, so it
                    // filters the rows the new stats are built from.
                    if (bbDrillDown && drillDown.Length > 0)
                    {
                        dt = this.DrillData(dt, this.ado, drillDown);
                    }
                    DStatsOptions statsOpt = new DStatsOptions()
                    {
                        Main = this.main,
                        DefectCache = new DMDLManager(this.ado, cfg).GetCache(),
                        RetrievalInfo = retrInfo,
                        StandardInfo = stdInfo,
                        OEEInfo = extraInfo,
                        IsExternalData = this.externalData,
                        IsBrushedData = this.brushedData
                    };
                    statsOpt.LoadProcessDefectsFromDPROCDL(dmsDPROCDL);
                    DStats dStat = new DStats(statsOpt, dt);
                    if (dstats.ContainsKey(index))
                    {
                        dstats[index] = dStat;
                    }
                    else
                    {
                        addDStat(index, dStat);
                    }
                    // The rebuilt stats have no drill-down text of their own, so the previous
                    // expression is stored on them again.
                    if (bbDrillDown)
                    {
                        this.SetDrillDown(index, drillDown);
                    }
                }
            }
        }

        /// <summary>Handles the actual drilling, having turned the expression string into valid values</summary>
        ///<param name="dt">datatable to drill</param>
        ///<param name="ado">the ado instance</param>
        ///<param name="tempDD">drill-down expression</param>
        private DataTable DrillData(DataTable dt, HSIADO ado, string tempDD)
        {
            string[] tempDDs = tempDD.Split(new char[] { '|' });
            foreach (string tmp in tempDDs)
            {
                string[] parts = tmp.Split(new char[] { '=' });
                if (parts.Length == 2)
                {
                    // Each label is mapped to the column index that DrillDmsData expects.
                    int iDrillLbl = getSort(parts[0]);
                    dt = JalleRio.Charts.DrillDmsData(dt, iDrillLbl, parts[1], ado);
                }
            }
            return dt;
        }
        ///<summary>Get the integer value that represents the data column to drill</summary>
        ///<param name="v">string to drill</param>
        ///<returns>integer index</returns>
        private int getSort(string v)
        {
            // Index mapping: process 0, part 1, defect 2, event 3, and visible trace i becomes
            // i+3.
            if (v == DDataColumn.PROCESS.ToString() || v == cfg.GetStr(CfgItem.proclabel))
            {
                return 0;
            }
            else if (v == DDataColumn.PARTNO.ToString() || v == cfg.GetStr(CfgItem.partlabel))
            {
                return 1;
            }
            else if (v == Properties.Resources.Event)
            {
                return 3;
            }
            else
            {
                int iMaxTrace;
                iMaxTrace = cfg.MaxTrace(true);
                for (int i = 1; i <= iMaxTrace; i++)
                {
                    if (cfg.TraceIsShown(i))
                    {
                        if (v == cfg.TraceLabel(i))
                        {
                            return i + 3;
                        }
                    }
                }
                int iDefect = 2;
                // A numeric label is used as its index only when it plus 2 is below the trace
                // maximum; anything else falls back to 2, the defect column.
                if (int.TryParse(v, out iDefect) && iDefect + 2 < iMaxTrace)
                {
                    return iDefect;
                }
                else
                    return 2;
            }
        }

        ///<summary>Get the user controlled limits for LCL UCL Mean for DPU charts</summary>
        ///<param name="cfg">DRANEREL Configuration</param>
        ///<param name="chtOverrides">Chart overrides if applicable</param>
        ///<returns>Dictionary of limits</returns>
        public static Dictionary<string, object> setOtherInfo(DRANERELCfg cfg, Dictionary<string, object> chtOverrides)
        {
            // Starts from the configuration OEE goals and acceptance levels, then replaces each
            // one that has a chart override under its configuration name.
            Dictionary<string, object> lcl_mean_ucl = new Dictionary<string, object>
            {
                { DStatItem.OEEAccept.ToString(), cfg.GetDbl(CfgItem.oeeaccept) },
                { DStatItem.OEEAcceptA.ToString(), cfg.GetDbl(CfgItem.oeeaccepta) },
                { DStatItem.OEEAcceptP.ToString(), cfg.GetDbl(CfgItem.oeeacceptp) },
                { DStatItem.OEEAcceptQ.ToString(), cfg.GetDbl(CfgItem.oeeacceptq) },
                { DStatItem.OEEGoal.ToString(), cfg.GetDbl(CfgItem.oeegoal) },
                { DStatItem.OEEGoalA.ToString(), cfg.GetDbl(CfgItem.oeegoala) },
                { DStatItem.OEEGoalP.ToString(), cfg.GetDbl(CfgItem.oeegoalp) },
                { DStatItem.OEEGoalQ.ToString(), cfg.GetDbl(CfgItem.oeegoalq) }
            };
            string key = CfgItem.oeeaccept.ToString();
            if (chtOverrides.ContainsKey(key)) { lcl_mean_ucl[DStatItem.OEEAccept.ToString()] = chtOverrides[key]; }
            key = CfgItem.oeeaccepta.ToString();
            if (chtOverrides.ContainsKey(key)) { lcl_mean_ucl[DStatItem.OEEAcceptA.ToString()] = chtOverrides[key]; }
            key = CfgItem.oeeacceptp.ToString();
            if (chtOverrides.ContainsKey(key)) { lcl_mean_ucl[DStatItem.OEEAcceptP.ToString()] = chtOverrides[key]; }
            key = CfgItem.oeeacceptq.ToString();
            if (chtOverrides.ContainsKey(key)) { lcl_mean_ucl[DStatItem.OEEAcceptQ.ToString()] = chtOverrides[key]; }
            key = CfgItem.oeegoal.ToString();
            if (chtOverrides.ContainsKey(key)) { lcl_mean_ucl[DStatItem.OEEGoal.ToString()] = chtOverrides[key]; }
            key = CfgItem.oeegoala.ToString();
            if (chtOverrides.ContainsKey(key)) { lcl_mean_ucl[DStatItem.OEEGoalA.ToString()] = chtOverrides[key]; }
            key = CfgItem.oeegoalp.ToString();
            if (chtOverrides.ContainsKey(key)) { lcl_mean_ucl[DStatItem.OEEGoalP.ToString()] = chtOverrides[key]; }
            key = CfgItem.oeegoalq.ToString();
            if (chtOverrides.ContainsKey(key)) { lcl_mean_ucl[DStatItem.OEEGoalQ.ToString()] = chtOverrides[key]; }
            return lcl_mean_ucl;
        }

        ///<summary>Remove defect {dNum}</summary>
        ///<param name="sql">The sql statement whose DESCRIPT AS DEFECT, COUNT AS DEFECTCNT, and LEFT OUTER JOIN clauses we will remove</param>
        ///<param name="dNum">The defect number {e.g. 1 to remove "DL1.DESCRIPT As DEFECT1, DEFECTCNT1,", "LEFT OUTER JOIN DMDL DL1 ON DEFECTID1 = DL1.DEFECTID", etc.}</param>
        ///<param name="dmdlTbl">We don't know if it's DEFECTLIST or DMDL; we pass it to this method</param>
        ///<returns>the sql statement minus the extra stuff</returns>
        private string removeDefectColumn(string sql, int dNum, string dmdlTbl)
        {
            string dNumStr = dNum.ToString();
            // Removes the select item, the count column and the join for one slot by exact text.
            // Spacing that differs from these patterns leaves the SQL unchanged.
            return (sql.Replace("DL" + dNumStr + ".DESCRIPT As DEFECT" + dNumStr + @",", "").Replace(@"DEFECTCNT" + dNumStr + @",", "").Replace(@"LEFT OUTER JOIN " + dmdlTbl + @" DL" + dNumStr + @" on DEFECTID" + dNumStr + @" = DL" + dNumStr + @".DEFECTID", @""));
        }
        ///<summary>Add defect {dNum}</summary>
        ///<param name="sql">The sql statement to which we add the defects</param>
        ///<param name="dNum">The defect number {e.g. 1 to add "DL1.DESCRIPT As DEFECT1, DEFECTCNT1,", "LEFT OUTER JOIN DMDL DL1 ON DEFECTID1 = DL1.DEFECTID", etc.}</param>
        ///<param name="dmdlTbl">We don't know if it's DEFECTLIST or DMDL; we pass it to this method</param>
        ///<returns>the sql statement plus the extra stuff</returns>
        private string addDefectColumn(string sql, int dNum, string dmdlTbl)
        {
            string dNumStr0 = (dNum - 1).ToString();
            string dNumStr1 = dNum.ToString();
            // Both the previous slot's count column and its join must already be present.
            // Otherwise the SQL is returned unchanged.
            int sqlDefect2 = sql.IndexOf("DEFECTCNT" + dNumStr0 + @",");
            int sqlLeft1 = sql.IndexOf(@"LEFT OUTER JOIN " + dmdlTbl + @" DL" + dNumStr0 + @" on DEFECTID" + dNumStr0 + @" = DL" + dNumStr0 + @".DEFECTID ");
            if (sqlDefect2 > 0 && sqlLeft1 > 0)
            {
                int chopNum = (dNumStr1).Length + 10;
                sql = sql.Substring(0, sqlDefect2 + chopNum) + @" DL" + dNum + @".DESCRIPT As DEFECT" + dNum + @", DEFECTCNT" + dNum + @"," + sql.Substring(sqlDefect2 + chopNum);
                // The offset is the length of the previous join text. "LEFT OUTER JOIN " (16), "
                // DL" (3), " on DEFECTID" (12), " = DL" (5) and ".DEFECTID " (10) add up to 46,
                // plus the table name, plus three copies of the slot number. For DMDL and slot 1
                // that is 46 + 4 + 3 = 53.
                chopNum = dmdlTbl.Length + 3 * (dNumStr0).Length + 46;
                sqlLeft1 = sql.IndexOf(@"LEFT OUTER JOIN " + dmdlTbl + @" DL" + dNumStr0 + @" on DEFECTID" + dNumStr0 + @" = DL" + dNumStr0 + @".DEFECTID ");
                sql = sql.Substring(0, sqlLeft1 + chopNum) + @"LEFT OUTER JOIN " + dmdlTbl + @" DL" + dNum + @" on DEFECTID" + dNum + @" = DL" + dNum + @".DEFECTID " + sql.Substring(sqlLeft1 + chopNum);
            }
            return sql;
        }
        ///<summary>Does this sql statement contain the required defect?</summary>
        ///<param name="sql">The sql statement to inspect</param>
        ///<param name="dNum">The defect number {e.g. "DL1.DESCRIPT As DEFECT1" is 1 in the search}</param>
        ///<returns>True if defect number 'dNum' is a part of this select statement</returns>
        private bool containsDefect(string sql, int dNum)
        {
            // The match ignores case, and the trailing comma keeps slot 1 from matching slot 10.
            return (sql.ToUpper().Contains(@"DL" + dNum.ToString() + @".DESCRIPT AS DEFECT" + dNum.ToString() + @","));
        }
        ///<summary>Can the selected defects be processed from a list of DMS/NCU defects or a process (DMSPROCDL)?</summary>
        ///<param name="dt">The data table to process</param>
        private void processSelectedDefects(ref DataTable dt)
        {
            string selDefects = this.retrOverrides[DRetrItem.SelectedDefects.ToString()].ToString();
            DefectCache dmdl = new DMDLManager(this.ado, this.cfg).GetCache();
            if (dmdl.Count > 0)
            {
                List<string> lst = null;
                // "[name]" selects all defects of a process; otherwise the text is a comma list of
                // defect IDs, and IDs not in the cache are ignored.
                if (selDefects.StartsWith("[") && selDefects.EndsWith("]"))
                {
                    string fromPS = selDefects.Substring(1, selDefects.Length - 2);
                    lst= DMSProcess.GetDefectLabelsForProcess(this.ado, this.cfg, fromPS);
                }
                else
                {
                    lst = new List<string>();
                    string[] selDefLst = selDefects.Split(new char[] { ',' });
                    foreach (string defectID in selDefLst)
                    {
                        int defID;
                        DMDLEntry entry;
                        if (int.TryParse(defectID, out defID) && dmdl.TryGet(defID, out entry))
                        {
                            lst.Add(entry.Description);
                        }
                    }
                }
                if (lst.Count > 0)
                {
                    int maxDefectNum = 1;
                    // Finds the highest slot that has both a description column and a count
                    // column.
                    for (int i = 2; i <= StatCountLimit; i++)
                    {
                        if (dt.Columns.Contains("DEFECT" + i.ToString()) && dt.Columns.Contains("DEFECTCNT" + i.ToString()))
                        {
                            maxDefectNum = i;
                        }
                    }
                    foreach (DataRow dr in dt.Rows)
                    {
                        double oldDefects = 0f;
                        int newDefects = 1;
                        // Selected defects are moved down into the lowest free slots in their
                        // original order, and their counts are summed.
                        for (int i = 1; i <= maxDefectNum; i++) //first while loop: get old defects, let's see what is selected
                        {
                            if (dt.Columns.Contains("DEFECT" + i.ToString()) && dt.Columns.Contains("DEFECTCNT" + i.ToString()))
                            {
                                if (lst.Contains(dr["DEFECT" + i.ToString()].ToString().Trim()))//pos in list then it qualifies as a selected defect (already did a trim on read)
                                {
                                    if (newDefects <= i)
                                    {
                                        if (newDefects < i)
                                        {
                                            dr["DEFECT" + newDefects.ToString()] = dr["DEFECT" + i.ToString()];
                                            dr["DEFECTCNT" + newDefects.ToString()] = dr["DEFECTCNT" + i.ToString()];
                                        }
                                        newDefects++;
                                    }
                                    oldDefects += Convert.ToDouble(dr["DEFECTCNT" + i.ToString()]);
                                }
                            }
                        }
                        // Slots above the moved ones are blanked with a count of 0, so unselected
                        // defects no longer count.
                        for (int i = newDefects; i <= maxDefectNum; i++)
                        {
                            if (dt.Columns.Contains("DEFECT" + i.ToString()) && dt.Columns.Contains("DEFECTCNT" + i.ToString()))
                            {
                                dr["DEFECT" + i.ToString()] = string.Empty;
                                dr["DEFECTCNT" + i.ToString()] = 0;
                            }
                        }
                        if (dt.Columns.Contains(DDataColumn.SUMDEFECTS.ToString()))
                        {
                            // SUMDEFECTS becomes the total of the selected defects only.
                            dr[DDataColumn.SUMDEFECTS.ToString()] = oldDefects;
                        }
                    }
                }
            }
        }

        ///<summary>Code a short-run part so that the complicated part numbering scheme can be simplified into one part</summary>
        ///<param name="orgData">The original data table</param>
        ///<param name="key">Our unique key, the variables we need are within this</param>
        ///<param name="codeM">Code method</param>
        ///<returns>The data table with the cells that had issues removed</returns>
        private DataTable codeShortRun(DataTable orgData, string key, int codeM)
        {
            DataTable dt = orgData;
            string targetX = VStdItem.TARGETX.ToString();
            string targetR = VStdItem.TARGETR.ToString();
            string RCHART = VStdItem.RCHART.ToString();
            string subSize = VDataColumn.SUBSIZE.ToString();
            // Codes 1 to 3 transform the data only when the target, range, subgroup-size and
            // RCHART columns all exist. Otherwise the table is returned unchanged.
            if (codeM > 0 && codeM < 4 && orgData.Columns.Contains(targetX) && orgData.Columns.Contains(targetR) && orgData.Columns.Contains(subSize) && orgData.Columns.Contains(RCHART))
            {
                List<string> lstNotUsed = new List<string>();
                bool bUsed = false;
                double tX = 0f;
                double tR = 0f;
                int stdSz = 0;
                if (codeM < 3)
                {
                    // Scans from the last row back. The standard size is the subgroup size of the
                    // latest usable row, and a size above 1 stops the scan. Code 3 skips this
                    // step and uses each row's own subgroup size.
                    for (int i = (orgData.Rows.Count - 1); i >= 0; i--)
                    {
                        bUsed = false;
                        DataRow dr = orgData.Rows[i];
                        if (dr[targetX] is double && !(DRANERELMath.IsSentinel(dr[targetX])) && dr[targetX] is double)
                        {
                            if (codeM == 1)
                            {
                                bUsed = true;
                            }
                            else
                            {
                                if (dr[targetR] is double && !(DRANERELMath.IsSentinel(dr[targetR])))
                                {
                                    tR = Convert.ToDouble(dr[targetR]);
                                    // Code 2 needs a positive range target, because the data is
                                    // divided by it.
                                    bUsed = (tR > 0);
                                }
                            }
                        }
                        if (bUsed)
                        {
                            stdSz = Convert.ToInt32(dr[subSize]);
                            if (stdSz > 1)
                            {
                                break;
                            }
                        }
                    }
                }
                string PARTNO = VDataColumn.PARTNO.ToString();
                // Clone copies only the schema, so rows are copied into a new table and the
                // original data is left untouched.
                dt = orgData.Clone();
                foreach (DataRow dr in orgData.Rows)
                {
                    DataRow nr = dt.NewRow();
                    nr.ItemArray = dr.ItemArray;
                    bUsed = false;
                    if (nr[targetX] is double && !(DRANERELMath.IsSentinel(nr[targetX])))
                    {
                        tX = Convert.ToDouble(nr[targetX]);
                        if (codeM == 1)
                        {
                            bUsed = true;
                        }
                        else if (nr[targetR] is double && !(DRANERELMath.IsSentinel(nr[targetR])))
                        {
                            tR = Convert.ToDouble(nr[targetR]);
                            bUsed = (tR > 0);
                        }
                    }
                    if (bUsed)
                    {
                        // Codes 1 and 2 keep only rows whose subgroup size equals the standard
                        // size; code 3 keeps every usable row.
                        if ((codeM == 3) || Convert.ToInt32(nr[subSize]) == stdSz)
                        {
                            if (codeM == 3) { stdSz = Convert.ToInt32(nr[subSize]); }//code III codes each row with its own subgroup size
                            for (int i = 1; i <= stdSz; i++)
                            {
                                string dataLbl = "DATA" + i.ToString();
                                if (nr[dataLbl] is double && !(DRANERELMath.IsSentinel(nr[dataLbl])))
                                {
                                    double d = Convert.ToDouble(nr[dataLbl]);
                                    // Code 1 gives x minus target. Code 2 divides that by the
                                    // range target. Code 3 also multiplies by FactorX times the
                                    // square root of the subgroup size. For example, x=12, tX=10,
                                    // tR=4 gives 0.5 under code 2.
                                    d -= tX;//code I,II
                                    if (codeM > 1)
                                    {
                                        d /= tR;
                                    }
                                    if (codeM == 3)
                                    {
                                        double dRatio = DRANERELMath.FactorX(stdSz, false, (Convert.ToInt32(nr[RCHART]) == 2));
                                        d *= (dRatio * Math.Sqrt(Convert.ToDouble(stdSz)));
                                    }
                                    nr[dataLbl] = d;
                                }
                            }
                            dt.Rows.Add(nr);
                        }
                        else
                        {
                            bUsed = false;//code III - gotta have data
                        }
                    }
                    // The part numbers of rows that were dropped are recorded once each under the
                    // key, so the user can be told about them.
                    if (!bUsed)
                    {
                        if (orgData.Columns.Contains(PARTNO))
                        {
                            string pn = nr[PARTNO].ToString().Trim();
                            if (!lstNotUsed.Contains(pn))
                            {
                                lstNotUsed.Add(pn);
                            }
                        }
                    }
                }
                // When no rows remain, the result is null and no skipped parts are reported, so
                // the caller falls back to the raw data.
                if (dt.Rows.Count == 0)
                {
                    dt = null;
                    lstNotUsed = new List<string>();
                }
                if (lstNotUsed.Count == 0)
                {
                    if (this.srNotUsed != null && this.srNotUsed.ContainsKey(key))
                    {
                        this.srNotUsed.Remove(key);
                    }
                }
                else
                {
                    if (this.srNotUsed == null)
                    {
                        this.srNotUsed = new Dictionary<string, List<string>>();
                    }
                    if (this.srNotUsed.ContainsKey(key))
                    {
                        this.srNotUsed[key] = lstNotUsed;
                    }
                    else
                    {
                        this.srNotUsed.Add(key, lstNotUsed);
                    }
                }
            }
            return dt;
        }

        ///<summary>Add a Stats set to the family, and there is a possibility that we are maxed in which case we remove the first (oldest) chart first</summary>
        ///<param name="index">The chart/stat set's index</param>
        ///<param name="stat">The statistics to add</param>
        private void addVStat(int index, VStats stat)
        {//purging stats; only when StatCountLimit is GE 2
            // FIFO eviction applies only to multiple-chart families. vsIdx records insertion
            // order, so the oldest index is removed once 20 are held.
            if (multCharts && vstats.Count == StatCountLimit)
            {
                vstats.Remove(vsIdx[0]);
                vsIdx.RemoveAt(0);
            }
            vstats.Add(index, stat);
            if (multCharts) { vsIdx.Add(index); }
        }

        ///<summary>Add a Stats set to the family, and there is a possibility that we are maxed in which case we remove the first (oldest) chart first</summary>
        ///<param name="index">The chart/stat set's index</param>
        ///<param name="stat">The statistics to add</param>
        private void addDStat(int index, DStats stat)
        {//purging stats; only when StatCountLimit is GE 2
            // Same FIFO eviction as for SPC, using dsIdx to find the oldest index.
            if (multCharts && dstats.Count == StatCountLimit)
            {
                dstats.Remove(dsIdx[0]);
                dsIdx.RemoveAt(0);
            }
            dstats.Add(index, stat);
            if (multCharts) { dsIdx.Add(index); }
        }

        ///<summary>Set all relevant user overrides (finalized settings, mostly for StdDev)</summary>
        ///<param name="stdInfo">The resultant stats dictionary</param>
        ///<param name="stdOverrides">The user override dictionary with item names that should be a subset of the resultant stats dictionary</param>
        private void setOverrides(Dictionary<string, object> stdInfo, Dictionary<string, object> stdOverrides)
        {
            // Overrides replace existing standard values or add new ones.
            foreach (string key in stdOverrides.Keys)
            {
                if (stdInfo.ContainsKey(key))
                {
                    stdInfo[key] = stdOverrides[key];
                }
                else
                {
                    stdInfo.Add(key, stdOverrides[key]);
                }
            }
        }

        ///<summary>Add to the control method retrieval information [VRetrItem.Period =period; VRetrItem.Query=sql; VRetrItem.FilterName = fName; VRetrItem.FilterContent=fFilter]</summary>
        ///<param name="retrInfo">The complete retrieval information</param>
        ///<param name="key">e.g. VRetrItem.Period.ToString()</param>
        ///<param name="val">e.g., 'period'</param>
        ///<param name="skipIfContains">used for period; if val contains "+", then there was no date choice (in the past) so bail</param>
        private void updateRetrInfo(Dictionary<string, object> retrInfo, string key, string val, string skipIfContains)
        {
            // A null value never writes. A value containing skipIfContains is also skipped, which
            // keeps an existing entry.
            if (val != null && (skipIfContains.Length == 0 || !val.Contains(skipIfContains)))
            {
                retrInfo[key] = val;
            }
        }

        ///<summary>Distills out the needed statistic information from the long standard items; sets the partNo and indexUDL as needed first though</summary>
        ///<param name="ado">The HSIADO object used to get DataTables</param>
        ///<param name="cfg">The DRANEREL Configuration file used to get the standards table name</param>
        ///<param name="key">The part number of interest</param>
        ///<param name="traceKey">0 = process, 1-Max = trace</param>
        ///<returns></returns>
        private Dictionary<string, object> getSPCStdInfo(HSIADO ado, DRANERELCfg cfg, string key, int traceKey)
        {
            Dictionary<string, object> stdInfo = new Dictionary<string, object>();
            DataTable dt = ado.GetDataTable(@"Select * From " + cfg.GetTable(TableName.Vstds) + @" Where " + VStdItem.PARTNO.ToString() + @" = '" + ado.FixQuotes(key) + @"' And " + VStdItem.INDEXUDL.ToString() + @" = '" + (traceKey).ToString() + @"'");
            if (dt.Rows.Count > 0)
            {
                foreach (DataColumn col in dt.Columns)
                {
                    string strCol = col.ColumnName;
                    object objColVal = dt.Rows[0][strCol];
                    // String columns are trimmed, because fixed-width fields come back padded.
                    if (objColVal.GetType() == typeof(string))
                    {
                        objColVal = objColVal.ToString().Trim();
                    }
                    stdInfo.Add(strCol, objColVal);
                }
            }
            // Part number and index are always present, even when no standards row exists.
            if (!stdInfo.ContainsKey(VStdItem.PARTNO.ToString()))
            {
                stdInfo.Add(VStdItem.PARTNO.ToString(), key);
            }
            if (!stdInfo.ContainsKey(VStdItem.INDEXUDL.ToString()))
            {
                stdInfo.Add(VStdItem.INDEXUDL.ToString(), traceKey);
            }
            return stdInfo;
        }

        ///<summary>Static method to validate whether the caller is providing a unique data table with only one process and/or part combo; if true, the key value is also set</summary>
        ///<param name="dt">DataTable</param>
        ///<param name="processKeys">True if looking for a combo, false if looking for just an empty string</param>
        ///<param name="keys">out value</param>
        ///<returns>bool for keys being valid</returns>
        private bool gotKeysFromData(DataTable dt, bool processKeys, ref List<string> keys)
        {
            DataView dv = new DataView(dt);
            string[] cols = null;
            if (processKeys)
            {
                if (dt.Columns.Contains(DDataColumn.PROCESS.ToString()))
                {
                    cols = new string[] { DDataColumn.PROCESS.ToString() };
                }
            }
            else
            {
                if (dt.Columns.Contains(DDataColumn.PARTNO.ToString()) && dt.Columns.Contains(DDataColumn.PROCESS.ToString()))
                {
                    cols = new string[] { DDataColumn.PARTNO.ToString(), DDataColumn.PROCESS.ToString() };
                }
            }
            if (cols != null)
            {
                // Distinct values of the chosen columns. A part+process pair becomes
                // "part<TAB>process".
                DataTable dtUniqueKeys = dv.ToTable(true, cols);
                string key;
                foreach (DataRow dr in dtUniqueKeys.Rows)
                {
                    key = dr[0].ToString();
                    if (!processKeys)
                    {
                        key = key + DRANERELStrings.Tab() + dr[1].ToString();
                    }
                    keys.Add(key);
                }
            }
            return keys.Count > 0;
        }

        /// <summary>Get the key (zero-based)</summary>
        public string Key() { return key(0); }
        /// <summary>Get the key at the index (zero-based)</summary>
        public string Key(int index) { return key(index); }
        ///<summary>Get the part number(s), for the entire family or just 1</summary>
        ///<param name="noRetrieval">Looks at the query key (will have extra dates, etc.</param>
        ///<returns>A list of part numbers</returns>
        public List<string> Keys(bool noRetrieval = false)
        {
            List<string> partNos = new List<string>();
            if (noRetrieval)
            {
                foreach (MultQueries qry in this.queries)
                {
                    string pNo = qry.RetrInfo.Key;
                    if (!string.IsNullOrEmpty(pNo))
                    {
                        // Splits the raw query key on "=". One or two parts give the part number
                        // alone; more give "process||part".
                        string[] splits = pNo.Split(new char[] { '=' });
                        if (splits.Length <= 2)
                        {
                            pNo = splits[splits.Length - 1].Replace(@"'", @"").Trim();// +by =pno
                            partNos.Add(pNo);
                        }
                        else
                        {
                            string pSNo = splits[2].Replace(@"'", @"").Trim();
                            string proc = (splits[1].Split(new char[] { '\'' }))[1].Trim();
                            partNos.Add(proc + "||" + pSNo);
                        }
                    }
                }
            }
            else
            {
                if (this.spc)
                {
                    foreach (KeyValuePair<int, VStats> item in this.vstats)
                    {
                        partNos.Add(item.Value.StatStr(VStatItem.Std_PARTNO));
                    }
                }
                else
                {
                    foreach (KeyValuePair<int, DStats> item in this.dstats)
                    {
                        // Process retrieval, or a part of NA, shows the process alone; otherwise
                        // the key is part and process separated by two spaces.
                        if (this.process || item.Value.StatStr(DStatItem.Std_PARTNO) == JalleRio.Properties.Resources.NA)
                        {
                            partNos.Add(item.Value.StatStr(DStatItem.Std_PROCESS));
                        }
                        else
                        {
                            partNos.Add(item.Value.StatStr(DStatItem.Std_PARTNO) + @"  " + item.Value.StatStr(DStatItem.Std_PROCESS));
                        }
                    }
                }
            }
            return partNos;
        }
        ///<summary>Gets the part number [SPC] for these stats in the index given (default 0)</summary>
        ///<param name="index">The applicable index into our dictionary</param>
        ///<returns>The part number</returns>
        private string key(int index)
        {
            if (this.spc)
            {
                VStats stat = (VStats)this.statsObj(index);
                if (stat != null)
                {
                    return stat.StatStr(VStatItem.Std_PARTNO);
                }
            }
            else
            {
                DStats stat = (DStats)this.statsObj(index);
                if (stat != null)
                {
                    if (this.process || stat.StatStr(DStatItem.Std_PARTNO) == Properties.Resources.NA)
                    {
                        return stat.StatStr(DStatItem.Std_PROCESS);
                    }
                    return stat.StatStr(DStatItem.Std_PARTNO) + "  " + stat.StatStr(DStatItem.Std_PROCESS);
                }
            }
            return string.Empty;
        }

        ///<summary>Get stats on the specified tablename</summary>
        ///<param name="ado">The ado instance used to retrieve the data table</param>
        ///<param name="cfg">The ado instance used to retrieve the table name</param>
        ///<param name="key">The key to search</param>
        private static Dictionary<string, object> getDMSStdInfo(HSIADO ado, DRANERELCfg cfg, string key)
        {
            Dictionary<string, object> stdInfo = new Dictionary<string, object>();
            int index = key.IndexOf(DRANERELStrings.Tab());
            DataTable dt = ado.GetDataTable(@"Select * From " + cfg.GetTable(TableName.Dstds) + @" Where " + DStdItem.PARTNO.ToString() + @" = '" + ado.FixQuotes(key.Substring(0, index)) + @"' And " + DStdItem.PROCESS.ToString() + @" = '" + ado.FixQuotes(key.Substring(index + 1)) + @"'");
            if (dt.Rows.Count > 0)
            {
                foreach (DataColumn col in dt.Columns)
                {
                    string strCol = col.ColumnName;
                    object objColVal = dt.Rows[0][strCol];
                    if (objColVal.GetType() == typeof(string))
                    {
                        objColVal = objColVal.ToString().Trim();
                    }
                    stdInfo.Add(strCol, objColVal);
                }
                // A leading "-" on either gate means the gates hold yields. The text after the
                // sign moves to GYIELD (from UGATE) and AYIELD (from LGATE), and both gates are
                // set to the sentinel.
                if ((stdInfo.ContainsKey("LGATE") && stdInfo["LGATE"].ToString() != DRANERELMath.Sentinel().ToString() && stdInfo["LGATE"].ToString().StartsWith("-")) || (stdInfo.ContainsKey("UGATE") && stdInfo["UGATE"].ToString() != DRANERELMath.Sentinel().ToString() && stdInfo["UGATE"].ToString().StartsWith("-")))
                {
                    stdInfo.Add("GYIELD", stdInfo["UGATE"].ToString().Substring(1));//if we have "-5% - +2%", then it's an AYIELD, GYIELD (-2%-+5% in the gate text box)
                    stdInfo.Add("AYIELD", stdInfo["LGATE"].ToString().Substring(1));//if we just have "-5% - left blank", then it's really a GYIELD
                    stdInfo["UGATE"] = DRANERELMath.Sentinel();
                    stdInfo["LGATE"] = DRANERELMath.Sentinel();
                }
                else
                {
                    stdInfo.Add("GYIELD", DRANERELMath.Sentinel());
                    stdInfo.Add("AYIELD", DRANERELMath.Sentinel());
                }
            }
            if (!stdInfo.ContainsKey(DStdItem.PARTNO.ToString()))
            {
                stdInfo.Add(DStdItem.PARTNO.ToString(), key.Substring(0, index));
            }
            if (!stdInfo.ContainsKey(DStdItem.PROCESS.ToString()))
            {
                // The fallback keeps the text from the tab onward, including the tab itself.
                stdInfo.Add(DStdItem.PROCESS.ToString(), key.Substring(index));
            }
            return stdInfo;
        }

        ///<summary>Get stats on the specified tablename</summary>
        ///<param name="ado">The ado instance used to retrieve the data table</param>
        ///<param name="cfg">The ado instance used to retrieve the table name</param>
        ///<param name="key">The key to search</param>
        private static Dictionary<string, object> getDMSProcInfo(HSIADO ado, DRANERELCfg cfg, string key)
        {
            Dictionary<string, object> stdInfo = new Dictionary<string, object>();
            DataTable dt = ado.GetDataTable(@"Select * From " + cfg.GetTable(TableName.Dproc) + @" Where " + DStdItem.PROCESS.ToString() + @" = '" + ado.FixQuotes(key) + @"'");
            if (dt.Rows.Count > 0)
            {
                foreach (DataColumn col in dt.Columns)
                {
                    string strCol = col.ColumnName;
                    object objColVal = dt.Rows[0][strCol];
                    if (objColVal.GetType() == typeof(string))
                    {
                        objColVal = objColVal.ToString().Trim();
                    }
                    stdInfo.Add(strCol, objColVal);
                }
            }
            if (!stdInfo.ContainsKey(DStdItem.PROCESS.ToString()))
            {
                stdInfo.Add(DStdItem.PROCESS.ToString(), key);
            }
            return stdInfo;
        }

        /// <summary>Checks to see if there is an SPC statistic that can be converted to a double</summary>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is SPC and value is not null</returns>
        public bool IsStatDbl(VStatItem stat, ref double value) { return isStatDbl(0, stat, ref value); }

        /// <summary>Checks to see if there is an SPC statistic that can be converted to a double</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is SPC and value is not null</returns>
        public bool IsStatDbl(int index, VStatItem stat, ref double value) { return isStatDbl(index, stat, ref value); }

        /// <summary>Checks to see if there is an SPC statistic that can be converted to a double</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is SPC and value is not null</returns>
        private bool isStatDbl(int index, VStatItem stat, ref double value)
        {
            if (this.spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    object obj = stats.StatValue(stat);
                    // Integer types count as doubles, because the database may return integers as
                    // long.
                    if (obj.GetType() == typeof(double) || obj.GetType() == typeof(int) || obj.GetType() == typeof(long))//yes, sql server returns int as long
                    {
                        value = Convert.ToDouble(obj);
                        return true;
                    }
                    else if (stat == VStatItem.Std_STDVAR1 || stat == VStatItem.Std_STDVAR2 || stat == VStatItem.Std_STDVAR3 || stat == VStatItem.Std_STDVAR4)//dstdvar1 items to dstdvar4 items come back as strings
                    {
                        string value_str = obj.ToString();
                        if (value_str.Length > 0)
                        {
                            value = 0f;
                            bool vsDbl = Double.TryParse(value_str, out value);
                            return vsDbl;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>Checks to see if there is a DMS statistic that can be converted to a double</summary>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is DMS and value is not null</returns>
        public bool IsStatDbl(DStatItem stat, ref double value) { return isStatDbl(0, stat, ref value); }

        /// <summary>Checks to see if there is a DMS statistic that can be converted to a double</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is DMS and value is not null</returns>
        public bool IsStatDbl(int index, DStatItem stat, ref double value) { return isStatDbl(index, stat, ref value); }

        /// <summary>Checks to see if there is a DMS statistic that can be converted to a double</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is DMS and value is not null</returns>
        private bool isStatDbl(int index, DStatItem stat, ref double value)
        {
            if (!this.spc)
            {
                DStats stats = (DStats)this.statsObj(index);
                if (stats != null)
                {
                    object obj = stats.StatValue(stat);
                    if (obj.GetType() == typeof(double) || obj.GetType() == typeof(int) || obj.GetType() == typeof(long))
                    {
                        value = Convert.ToDouble(obj);
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>Checks to see if there is an SPC statistic that can be converted to an integer</summary>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is SPC and value is not null</returns>
        public bool IsStatInt(VStatItem stat, ref int value) { return isStatInt(0, stat, ref value); }

        /// <summary>Checks to see if there is an SPC statistic that can be converted to an integer</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is SPC and value is not null</returns>
        public bool IsStatInt(int index, VStatItem stat, ref int value) { return isStatInt(index, stat, ref value); }

        /// <summary>Checks to see if there is an SPC statistic that can be converted to an integer</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is SPC and value is not null</returns>
        private bool isStatInt(int index, VStatItem stat, ref int value)
        {
            if (this.spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    object obj = stats.StatValue(stat);
                    // Only an exact Int32 counts; long and double values return false.
                    if (obj.GetType() == typeof(Int32))
                    {
                        value = Convert.ToInt32(obj);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>Checks to see if there is a DMS statistic that can be converted to an integer</summary>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is DMS and value is not null</returns>
        public bool IsStatInt(DStatItem stat, ref int value) { return isStatInt(0, stat, ref value); }

        /// <summary>Checks to see if there is a DMS statistic that can be converted to an integer</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is DMS and value is not null</returns>
        public bool IsStatInt(int index, DStatItem stat, ref int value) { return isStatInt(index, stat, ref value); }

        /// <summary>Checks to see if there is a DMS statistic that can be converted to an integer</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to inspect in base item</param>
        /// <param name="value">The converted stat</param>
        /// <returns>True if chart is DMS and value is not null</returns>
        private bool isStatInt(int index, DStatItem stat, ref int value)
        {
            if (!this.spc)
            {
                DStats stats = (DStats)this.statsObj(index);
                if (stats != null)
                {
                    object obj = stats.StatValue(stat);
                    if (obj.GetType() == typeof(Int32))
                    {
                        value = Convert.ToInt32(obj);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>Gets an SPC statistic</summary>
        /// <param name="stat">Stat to return in base (row 0) chart</param>
        /// <returns>SPC statistic</returns>
        public string StatStr(VStatItem stat) { return statStr(0, (int)stat); }

        /// <summary>Gets an SPC statistic</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to return</param>
        /// <returns>SPC statistic</returns>
        public string StatStr(int index, VStatItem stat) { return statStr(index, (int)stat); }

        /// <summary>Gets an SPC statistic</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="statindex">Stat index to return</param>
        /// <returns>SPC statistic</returns>
        public string StatStr(int index, int statindex) { return statStr(index, statindex); }

        /// <summary>Gets an SPC statistic</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="statindex">Stat index to return</param>
        /// <returns>SPC statistic</returns>
        private string statStr(int index, int statindex)
        {
            if (this.spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.StatStr(statindex);
                }
            }
            else
            {
                DStats stats = (DStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.StatStr(statindex);
                }
            }
            return string.Empty;
        }

        /// <summary>Gets a DMS statistic</summary>
        /// <param name="stat">Stat to return in base (row 0) chart</param>
        /// <returns>DMS statistic</returns>
        public string StatStr(DStatItem stat) { return statStr(0, (int)stat); }

        /// <summary>Gets a DMS statistic [if called, we know we are a DMS chart]</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to return</param>
        /// <returns>DMS statistic</returns>
        public string StatStr(int index, DStatItem stat) { return statStr(index, (int)stat); }

        /// <summary>Gets an SPC label</summary>
        /// <param name="statIndex">Statistic's index</param>
        /// <returns>SPC label</returns>
        public string StatLabel(int statIndex) { return statLabel(0, statIndex); }

        /// <summary>Gets an SPC label</summary>
        /// <param name="stat">Stat to return</param>
        /// <returns>SPC label</returns>
        public string StatLabel(VStatItem stat) { return statLabel(0, (int)stat); }

        /// <summary>Gets an SPC label</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to return</param>
        /// <returns>SPC label</returns>
        public string StatLabel(int index, VStatItem stat) { return statLabel(index, (int)stat); }

        /// <summary>Gets an SPC label</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="statIndex">Statistic's index</param>
        /// <returns>The SPC label if applicable (chart is SPC and control type <> -1)</returns>
        public string StatLabel(int index, int statIndex) { return statLabel(index, statIndex); }

        /// <summary>Priv helper method for getting an SPC label</summary>
        ///<param name="index">Zero based index</param>
        ///<param name="statIndex">The statistic index: it's either an int for an SPC statistic or DStats.PCTOPPS for a DMS statistic</param>
        private string statLabel(int index, int statIndex)
        {
            if (this.spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.StatLabel(statIndex);
                }
            }
            else
            {
                DStats stats = (DStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.StatLabel(statIndex);
                }
            }
            return string.Empty;
        }

        /// <summary>Gets a DMS label</summary>
        /// <param name="stat">Stat to return</param>
        /// <returns>DMS label</returns>
        public string StatLabel(DStatItem stat) { return statLabel(0, stat); }

        /// <summary>Gets a DMS label (no dates)</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to return</param>
        /// <returns>DMS label</returns>
        public string StatLabel(int index, DStatItem stat) { return statLabel(index, stat); }

        /// <summary>Gets a DMS label (no dates)</summary>
        ///<param name="index">Zero based index</param>
        ///<param name="stat">The DMS statistic</param>
        ///<returns>The DMS label if applicable (chart is DMS and index > -1)</returns>
        private string statLabel(int index, DStatItem stat)
        {
            if (!this.spc)
            {
                DStats stats = (DStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.StatLabel(stat);
                }
            }
            return string.Empty;
        }

        /// <summary>Gets an SPC value</summary>
        /// <param name="stat">Stat to return in base chart</param>
        /// <returns>SPC value</returns>
        public object StatValue(VStatItem stat) { return statValue(0, stat); }

        /// <summary>Gets an SPC value</summary>
        /// <param name="index">Zero based index</param>
        /// <param name="stat">Stat to return</param>
        /// <returns>SPC value</returns>
        public object StatValue(int index, VStatItem stat) { return statValue(index, stat); }

        /// <summary>Gets an SPC value</summary>
        ///<param name="index">Zero based index</param>
        ///<param name="stat">The VStats item</param>
        ///<returns>If an SPC chart, the value of the VStats item; otherwise null</returns>
        private object statValue(int index, VStatItem stat)
        {
            if (this.spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.StatValue(stat);
                }
            }
            return null;
        }

        /// <summary>Gets a DMS value</summary>
        /// <param name="stat">Stat to return</param>
        /// <returns>DMS value</returns>
        public object StatValue(DStatItem stat) { return statValue(0, stat); }

        /// <summary>Gets a DMS value</summary>
        ///<param name="index">Zero based index</param>
        ///<param name="stat">The DStats item</param>
        ///<returns>The DMS value if applicable (chart is DMS and index < stats object count); otherwise null</returns>
        public object StatValue(int index, DStatItem stat) { return statValue(index, stat); }

        /// <summary>Gets a DMS value</summary>
        /// <param name="stat">Stat to return</param>
        /// <returns>DMS value</returns>
        private object statValue(int index, DStatItem stat)
        {
            if (!this.spc)
            {
                DStats stats = (DStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.StatValue(stat);
                }
            }
            return null;
        }

        /// <summary>The Count of queries in our MultQueries object for the ChartFamily; there are stat objects/vstats {non DMS} or dstats {DMS} behind those queries but after the b button therein, so they may be contained in the stat count but that would only ever be an instance of one relative to the query count</summary>
        public int RetrievalCount()
        {
            return queries.Count;
        }

        /// <summary>Get group limits</summary>
        /// <returns>Group limits based upon UNS via UNSU, UNSL, SLMULT, and SLVARG [returned in base chart 0]</returns>
        public object GroupLimits() { return groupLimits(0); }

        /// <summary>Get group limits</summary>
        /// <param name="index">Zero based chart</param>
        /// <returns>Group limits based upon UNS via UNSU, UNSL, SLMULT, and SLVARG</returns>
        public object GroupLimits(int index) { return groupLimits(index); }

        /// <summary>private method to return group limits</summary>
        ///<param name="index">Zero based chart</param>
        ///<returns>VStats GetLimits(index)</returns>
        private object groupLimits(int index)
        {
            if (this.spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.GroupLimits();
                }
            }
            return null;
        }

        /// <summary>Get an Individuals statistic object for each data group</summary>
        ///<param name="index">Zero based chart</param>
        ///<param name="groupLabels">New list</param>
        /// <returns>List of Individuals statistic objects</returns>
        public List<VStats> GroupStatObj(int index, ref Dictionary<string, string> groupLabels) 
        {
            if (spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.GroupStatObj(ref groupLabels);
                }
            }
            return null;
        }

        /// <summary>Get chart limits</summary>
        ///<param name="chtType">Chart type to get limits for; if differs from chart, limits will not change</param>
        /// <returns>Current Chart limits</returns>
        public Group ChartLimits(ChartType chtType) { return chartLimits(0, chtType); }

        /// <summary>Get chart limits</summary>
        /// <param name="index">Zero based chart</param>
        ///<param name="chtType">Chart type to get limits for; if differs from chart, limits will not change</param>
        /// <returns>Current Chart limits</returns>
        public Group ChartLimits(int index, ChartType chtType) { return chartLimits(index, chtType); }

        /// <summary>Get the current chart limits of the query at the requested index position</summary>
        /// <param name="index">Zero based query index</param>
        /// <param name="chtType">Chart type to get limits for; if differs from chart, limits will not change</param>
        /// <returns>The limits of the VStats object of the requested query unless not available, in which case there are none</returns>
        private Group chartLimits(int index, ChartType chtType)
        {
            if (this.spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.ChartLimits(chtType);
                }
            }
            return null;
        }

        /// <summary>Gets a value indicating whether the chart is a SPC chart or not [true] indicates an SPC chart</summary>
        public bool SPC { get { return this.spc; } }

        /// <summary>The SPC sample count (from DRANERELPartNo_frm or preferences|SPC limits|sample size{SPC})</summary>
        public int Count { get { return this.count; } }

        /// <summary>The date range selected from DRANERELDateRng_frm (or which was added later by the user from the filters|date range screen to the chart screen)</summary>
        public string Period { get { return this.period; } }

        /// <summary>The filter selected from DRANERELFilter_frm (or which was added later by the user from the filters|field=value screen to the chart screen)</summary>
        public string Filter { get { return this.filter; } }

        /// <summary>Keys that can be used {e.g. partNos}</summary>
        public List<string> KeyList { get { return this.keys; } }

        /// <summary>True if this is an SPC short-run chart</summary>
        public bool IsShortRun { get { return this.SPC && this.process; } }

        /// <summary>List of overrides for control limits, retrieval settings, etc.</summary>
        public Dictionary<string, object> RetrievalOverrides
        {
            get
            {
                return this.retrOverrides;
            }
        }

        /// <summary>The UDL (process) index; returns -1 if retrieval was DMS</summary>
        public int IndexUDL
        {
            get
            {
                if (this.SPC)
                {
                    return this.procID;
                }
                return -1;
            }
        }

        /// <summary>True if retrieval was by process, false if retrieval was by partNo + process</summary>
        public bool IsProcess { get { return !this.SPC && this.process; } }

        ///<summary>Chart BG color normally off-white</summary>
        public String ChartSkin { get; set; }

        ///<summary>List of overrides for control limits, retrieval settings, etc.</summary>
        public Dictionary<string, object> ChartOverrides { get { return this.chtOverrides; } }

        /// <summary>The DStats populated object (if not a DMS then it will be typed null)</summary>
        /// <returns>The DStats pojo</returns>
        public DStats DStats { get { return statsObj(0) as DStats; } }

        /// <summary>The VStats populated object (if not a SPC then it will be typed null)</summary>
        /// <returns>The VStats pojo</returns>
        public VStats VStats { get { return statsObj(0) as VStats; } }

        /// <summary>Gets the stats object from the chartQueries</summary>
        ///<param name="index">zero based</param>
        ///<param name="selDef">Only when the Pareto sort is done</param>
        ///<param name="parSort">Only when the Pareto sort is done</param>
        /// <returns>null if index is negative or otherwise exceeds the ChartQueries object; otherwise the applicable SPC (VStats) or DMS (DStats) UserControl</returns>
        public IStats StatsObj(int index, int? selDef, int? parSort) { return statsObj(index, selDef, parSort); }

        /// <summary>Gets the stats object from the chartQueries</summary>
        ///<param name="index">zero based</param>
        /// <returns>null if index is negative or otherwise exceeds the ChartQueries object; otherwise the applicable SPC (VStats) or DMS (DStats) UserControl</returns>
        public IStats StatsObj(int index = 0) { return statsObj(index, null, null); }

        /// <summary>Gets the stats object from the chartQueries</summary>
        ///<param name="index">zero based</param>
        /// <returns>null if index is negative or otherwise exceeds the ChartQueries object; otherwise the applicable SPC (VStats) or DMS (DStats) UserControl</returns>
        private IStats statsObj(int index) { return statsObj(index, null, null); }

        /// <summary>Gets the stats object from the chartQueries</summary>
        ///<param name="index">zero based</param>
        ///<param name="selDef">Only when the Pareto sort is done</param>
        ///<param name="parSort">Only when the Pareto sort is done</param>
        /// <returns>null if index is negative or otherwise exceeds the ChartQueries object; otherwise the applicable SPC (VStats) or DMS (DStats) UserControl</returns>
        private IStats statsObj(int index, int? selDef, int? parSort)
        {
            // Stats are built lazily on first access and rebuilt when a slot holds null.
            if (this.spc)
            {
                if (!this.vstats.ContainsKey(index) || this.vstats[index] == null)
                {
                    this.setStatObj(index, null, null);
                }
                return this.vstats[index];
            }
            else
            {
                if (!this.dstats.ContainsKey(index) || this.dstats[index] == null)
                {
                    this.setStatObj(index, selDef, parSort);
                }
                return this.dstats[index];
            }
        }

        /// <summary>The return statistics objects</summary>
        public JalleRio.Statistics.IStats[] returnStatsObjects()
        {
            //Note: this could return null
            int length = 0;

            if (this.spc)
            {
                length = this.vstats.Count;
            }
            else
            {
                length = this.dstats.Count;
            }

            JalleRio.Statistics.IStats[] statsObjects = new JalleRio.Statistics.IStats[length];

            // Stats are read by positions 0 to count-1, so a gap in the indices builds a new stats
            // object at that index.
            for (int i = 0; i < length; ++i)
            {
                statsObjects[i] = this.statsObj(i);
            }

            return statsObjects;
        }

        ///<summary>Asymmetrical test to tail area %</summary>
        ///<param name="num">The number whose symmetrical 2-tail area % we want</param>
        /// <returns>Either {num} if not an SPC chart or if Pa or Pb cannot be converted to a double, or otherwise the symmetrical 2-tail area %</returns>
        public double tw(double num) { return calctw(0, num); }

        ///<summary>Asymmetrical test to tail area %</summary>
        ///<param name="index">The zero-based index with which we want to look up a VStats object and get its label</param>
        ///<param name="num">The number whose symmetrical 2-tail area % we want</param>
        /// <returns>Either {num} if not an SPC chart or if Pa or Pb cannot be converted to a double, or otherwise the symmetrical 2-tail area %</returns>
        public double tw(int index, double num) { return calctw(index, num); }

        ///<summary>Asymmetrical test to tail area %</summary>
        ///<param name="index">The zero-based index with which we want to look up a VStats object and get its label</param>
        ///<param name="num">The number whose symmetrical 2-tail area % we want</param>
        /// <returns>Either {num} if not an SPC chart or if Pa or Pb cannot be converted to a double, or otherwise the symmetrical 2-tail area %</returns>
        private double calctw(int index, double num)
        {
            if (this.spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    return stats.tw(num);
                }
            }
            return num;
        }

        ///<summary>True if "there is only one query and it has no data" [hence we need to not go to the front end at all and instead put up an error message via the DRANERELPartNo screen]</summary>
        public bool NoDataFound()
        {
            // True only for a single query whose stats report zero subgroups or samples. A missing
            // stats object also counts as no data.
            return this.queries.Count == 1 && this.noDataFound(0);
        }

        ///<summary>True if "at least one query has no data"</summary>
        public bool NoDataFoundAny()
        {
            for (int i = 0; i < this.queries.Count; ++i)
            {
                if (this.noDataFound(i))
                {
                    return true;
                }
            }
            return false;
        }

        ///<summary>True if "no queries have data"</summary>
        public bool NoDataFoundAll()
        {
            for (int i = 0; i < this.queries.Count; ++i)
            {
                if (!this.noDataFound(i))
                {
                    return false;
                }
            }
            return true;
        }

        ///<summary>True if the query at the index has no data</summary>
        private bool noDataFound(int index)
        {
            if (this.spc)
            {
                VStats vStats = (VStats)this.statsObj(index);
                if (vStats != null)
                {
                    return Convert.ToInt32(vStats.StatValue(VStatItem.TotalSubgroups)) == 0;
                }
            }
            else
            {
                DStats dStats = (DStats)this.statsObj(index);
                if (dStats != null)
                {
                    return Convert.ToInt32(dStats.StatValue(DStatItem.NumSamples)) == 0;
                }
            }
            return true;
        }

        /// <summary>Get Retr Choices from the chart family and return a brand new instance</summary>
        /// <returns>RetrChoices instance</returns>
        public RetrChoices GetRetrChoices(ChartOptions chtOpt, ChartType chtType = ChartType.SpcControlChart)
        {
            // The copies below mean that edits to the returned choices do not change this family
            // until UpdateRetrChoices is called.
            RetrChoices retr = new RetrChoices(this.spc);
            if (this.spc)
            {
                retr.Count = this.count;
            }
            retr.Process = this.process;
            retr.Priority = this.priority;
            retr.ProcID = this.procID;
            retr.Filter = this.filter;
            retr.Period = this.period;
            retr.StandardSettings = new StandardSettings()
            {
                Mode = RetrievalMode.Static,
                Keys = this.keys,
            };
            Dictionary<string, object> chtOvrds;
            if (chtOpt == null)
            {
                if (this.chtOverrides == null)
                {
                    chtOvrds = new Dictionary<string, object>();
                }
                else
                {
                    chtOvrds = this.chtOverrides;
                }
                retr.ChangeDefaultColor = false;
                retr.ChangeDefaultSort = false;
            }
            else
            {
                chtOvrds = chtOpt.ChartOverrides();
                retr.ChangeDefaultColor = chtOpt.ChangeDefaultColor;
                retr.ChangeDefaultSort = chtOpt.ChangeDefaultSort;
            }
            retr.ChartOverrides = new Dictionary<string, object>();
            foreach (string key in chtOvrds.Keys)
            { 
                retr.ChartOverrides.Add(key, chtOvrds[key]); 
            }
            retr.RetrievalOverrides = new Dictionary<string, object>();
            if (this.retrOverrides != null)
            {
                foreach (string key in this.retrOverrides.Keys)
                {
                    retr.RetrievalOverrides.Add(key, this.retrOverrides[key]);
                }
            }
            retr.StandardOverrides = new Dictionary<string, object>();
            if (this.stdOverrides != null)
            {
                foreach (string key in this.stdOverrides.Keys)
                {
                    retr.StandardOverrides.Add(key, this.stdOverrides[key]);
                }
            }

            // only used for initial creation of the chart in SPC mode

            if (retr.Charts != null && retr.Charts.Count == 0)
            {
                retr.Charts.Add(chtType);
            }

            return retr;
        }

        ///<summary>Get the Cost Value from preferences or from previously changed choices {DMS only}</summary>
        ///<returns>the cost</returns>
        public int GetCostValue()
        {
            int val = this.cfg.GetInt(CfgItem.dmscost);
            if (this.retrOverrides != null)
            {
                if (this.retrOverrides.ContainsKey(CfgItem.dmscost.ToString()))
                {
                    val = Convert.ToInt32(this.retrOverrides[CfgItem.dmscost.ToString()]);
                }
            }
            return val;
        }

        ///<summary>Update the Retr Choices from the user</summary>
        ///<param name="retr">The retr choices to update</param>
        ///<param name="chartOpt">Chart options</param>
        ///<returns>True if set standard settings found changes that merit a refresh of the query on the next request</returns>
        public bool UpdateRetrChoices(RetrChoices retr, ChartOptions chartOpt, ChartListType chtLstType)
        {
            if (this.spc)
            {
                this.count = retr.Count;
            }
            if (chartOpt == null)
            {
                this.chtOverrides = retr.ChartOverrides;
            }
            else
            {
                this.chtOverrides = chartOpt.ChartOverrides();
            }
            this.retrOverrides = retr.RetrievalOverrides;
            if (chartOpt != null && retr.RetrievalOverrides.ContainsKey("pairedsampletrace"))
            {
                chartOpt.PairedSampleTrace = Convert.ToInt32(retr.RetrievalOverrides["pairedsampletrace"]);
            }
            if(chartOpt != null)
            {
                chartOpt.DMSCost = this.GetCostValue();
            }
            this.stdOverrides = retr.StandardOverrides;

            // only used after modifications to the retrieval and not the chart
            if ((!SplitRetrieval) && (this.filter != retr.Filter || this.period != retr.Period || keysChanged(retr.StandardSettings)))
            {
                this.filter = retr.Filter;
                this.period = retr.Period;
                this.keys = retr.StandardSettings.Keys;
                // The keys are sorted, and keysChanged compares by position, so only a different
                // order between the two lists counts as a change.
                this.keys.Sort();
                return true;
            }
            return false;
        }

        ///<summary>Update the Chart options from the user and "manual" timer</summary>
        ///<param name="chartOpt">The chart options to update</param>
        public void SetRetrChoices(ChartOptions chartOpt)
        {
            if (chartOpt != null)
            {
                this.chtOverrides = chartOpt.ChartOverrides();
            }
        }

        ///<summary>Determine if the keys have changed in SPC settings</summary>
        private bool keysChanged(StandardSettings stdSettings)
        {
            // Only static standard modes compare keys; the other modes always report no change.
            if (stdSettings.Mode != RetrievalMode.Static && stdSettings.Mode != RetrievalMode.StaticMostRecent)
            {
                return false;
            }
            if (this.keys != null && stdSettings.Keys != null)//there are keys then in the standard settings tab
            {
                if (stdSettings.Keys.Count != this.keys.Count)
                {
                    return true;//since there were keys, loosing keys and gaining none by a count comparison is a change
                }
                for (int i = 0; i < this.keys.Count; ++i)
                {
                    if (this.keys[i] != stdSettings.Keys[i])
                    {
                        return true;//this means keys were even shuffled
                    }
                }
            }
            return false;
        }

        ///<summary>Refresh the data of each query, which sets the stat object to null as well [this occurs after a retrieval update sets variables differently]</summary>
        public void RefreshData()
        {
            srNotUsed = null;
            for (int i = 0; i < this.queries.Count; i++)
            {
                // Query counts follow the family count except for paired-sample retrieval.
                if (this.spc && !SplitRetrieval)
                {
                    this.queries[i].Count = this.count;
                }
                // Only queries backed by SQL lose their data; brushed tables live only in the
                // query and would be lost.
                if (!brushedData && this.queries[i].HasSQL())//brushedData should not refresh inasmuch as its queries are empty, yet a DataTable has been put into them
                {
                    this.queries[i].Data = null;
                }
                this.setStatObj(i, null, null);
            }
        }

        ///<summary>Determine if there is at least one chart that can refresh the data or not</summary>
        ///<returns>True if and only if there is at least one chart that can refresh the data</returns>
        public bool CanRefresh()
        {
            bool yesITs = false;
            for (int i = 0; i < this.queries.Count; i++)
            {
                // Brushed or external data can never be refreshed, even if a query has SQL.
                if ((!brushedData && !externalData) && this.queries[i].HasSQL())//false if this is micro-brush data, yet its queries food source is embedded data not sql; or external data...DO NOT REFRESH AS THERE ARE NO QUERIES
                {
                    yesITs = true;
                    break;
                }
            }
            return yesITs;
        }

        ///<summary>The UCL, Mean, and LCL for the computed DPU charts [parallels DRANERELReport_frm with isOverall set to true for the DMS_MULT_DPU chart type (first defect up)]</summary>
        ///<param name="ucl">Hands the UCL back to the caller</param>
        ///<param name="mean">Hands the Mean back to the caller</param>
        ///<param name="lcl">Hands the LCL back to the caller</param>
        ///<param name="dataType">It's an AYIELD, DPU, GYIELD, PYIELD, or TOTALPCTYIELD chart type</param>
        public void DPULimits(out object ucl, out object mean, out object lcl, string dataType) { dpuLimits(0, out ucl, out mean, out lcl, dataType); }

        ///<summary>The UCL, Mean, and LCL for the computed DPU charts [parallels DRANERELReport_frm with isOverall set to true for the DMS_MULT_DPU chart type (first defect up)]</summary>
        ///<param name="index">The zero-based chart instance</param>
        ///<param name="ucl">Hands the UCL back to the caller</param>
        ///<param name="mean">Hands the Mean back to the caller</param>
        ///<param name="lcl">Hands the LCL back to the caller</param>
        ///<param name="dataType">It's an AYIELD, DPU, GYIELD, PYIELD, or TOTALPCTYIELD chart type</param>
        public void DPULimits(int index, out object ucl, out object mean, out object lcl, string dataType) { dpuLimits(index, out ucl, out mean, out lcl, dataType); }

        ///<summary>The UCL, Mean, and LCL for the computed DPU charts [parallels DRANERELReport_frm with isOverall set to true for the DMS_MULT_DPU chart type (first defect up)]</summary>
        ///<param name="index">The zero-based chart instance</param>
        ///<param name="ucl">Hands the UCL back to the caller</param>
        ///<param name="mean">Hands the Mean back to the caller</param>
        ///<param name="lcl">Hands the LCL back to the caller</param>
        ///<param name="dataType">It's an AYIELD, DPU, GYIELD, PYIELD, or TOTALPCTYIELD chart type</param>
        private void dpuLimits(int index, out object ucl, out object mean, out object lcl, string dataType)
        {
            if (!this.spc)
            {
                DStats stats = (DStats)this.statsObj(index);
                if (stats != null)
                {
                    stats.DPULimits(out ucl, out mean, out lcl, dataType);
                    return;
                }
            }
            ucl = null;
            mean = null;
            lcl = null;
        }

        ///<summary>Used to send the query information for a caller to the ChartFamily constructor [e.g. DRANERELChart_frm to DRANERELManualTime_frm to DRANERELChart_frm({cf.Retrieval}, queries=cf.chtQueries, ...)]</summary>
        public MultRetrieval MultRetr(int index)
        {
            if (index > -1 && this.queries != null)
            {
                if (index < this.queries.Count)
                {
                    return this.queries[index].RetrInfo;
                }
            }
            return null;
        }

        ///<summary>Used to send the query information for a caller to the ChartFamily constructor [e.g. DRANERELChart_frm to DRANERELDmsChart_frm({cf}, cf.chtQueries...)]</summary>
        public MultQueries MultQuery(int index)
        {
            if (index > -1 && this.queries != null)
            {
                if (index < this.queries.Count)
                {
                    return this.queries[index];
                }
            }
            return null;
        }

        ///<summary>Get the RTF defect flag color based upon the value passed in</summary>
        ///<param name="rtfValue">The RTF [return to furnace] bitwise value</param>
        ///<returns>The color of the RTF defect flag</returns>
        public Color GetRTFColor(int rtfValue)
        {
            return RTFColors.GetColorForRTFValue(rtfValue, this.rtfColors);
        }

        ///<summary>Sets the drilldown in the summary statistics to the drillExpr passed in</summary>
        ///<param name="drillExpr">The drill-down expression to set for the stats</param>
        public void SetDrillDown(string drillExpr) { setDrillDown(0, drillExpr); }

        ///<summary>Sets the drilldown in the ChartQueries object for the specified query [via the summary statistics for the user to view]</summary>
        ///<param name="index">The Zero-based index of the ChartFamily's internal ChartQueries object</param>
        ///<param name="drillExpr">The drill-down expression to set for the stats</param>
        public void SetDrillDown(int index, string drillExpr) { setDrillDown(index, drillExpr); }

        ///<summary>Sets the drilldown in the ChartQueries object for the specified query [via the summary statistics for the user to view]</summary>
        ///<param name="index">The Zero-based index of the ChartFamily's internal ChartQueries object</param>
        ///<param name="drillExpr">The drill-down expression to set for the stats</param>
        private void setDrillDown(int index, string drillExpr)
        {
            if (this.spc)
            {
                VStats stats = (VStats)this.statsObj(index);
                if (stats != null)
                {
                    stats.SetDrillDown(drillExpr);
                }
            }
            else
            {
                DStats stats = (DStats)this.statsObj(index);
                if (stats != null)
                {
                    stats.SetDrillDown(drillExpr);
                }
            }
        }

        ///<summary>Getter for the short-run nots used property</summary>
        ///<returns>The nots</returns>
        public Dictionary<string, List<string>> ShortRunNotUsed()
        {
            if (this.srNotUsed == null || this.srNotUsed.Count == 0)
            {
                return null;
            }
            else
            {
                return this.srNotUsed;
            }
        }

        ///<summary>Clear out the keys not used for short run</summary>
        public void ClearSRNotUsed() { this.srNotUsed = null; }

        /// <summary>External data bool</summary>
        public bool ExternalData { get { return this.externalData; } }

        /// <summary>Brushed data bool</summary>
        public bool BrushedData { get { return this.brushedData; } }

        /// <summary>Reduced set of variables or not bool for SPC charts</summary>
        public bool ReducedVarData { get { return this.reducedVarData; } }

        ///<summary>Boolean to indicate a paired sample chart or table - summary/depiction must go one-by-one</summary>
        public bool SplitRetrieval { get { return this.charts != null && (this.charts.Contains(ChartType.SpcPairedSample) || this.charts.Contains(ChartType.SpcPairedSampleTable)); } }

        ///<summary>Get a general meta label for the chart with the common parts found there</summary>
        ///<returns>Larger label: partNo, date range, label</returns>
        public string[] SmartLabels()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Key", typeof(string));
            dt.Columns.Add("Filter", typeof(string));
            dt.Columns.Add("FilterContent", typeof(string));
            dt.Columns.Add("DateRange", typeof(string));
            dt.Columns.Add("Column", typeof(string));
            dt.Columns.Add("Index", typeof(int));
            for (int i = 0; i < this.queries.Count; ++i)
            {
                DataRow dr = dt.NewRow();
                string key = this.queries[i].RetrInfo.Key.Trim();
                if (this.spc)
                {
                    int indx = key.IndexOf('\'');
                    // Strips the surrounding quotes of the SPC key. This assumes the key ends with
                    // a quote.
                    key = key.Substring(indx + 1, key.Length - indx - 2);
                    dr["Key"] = key;
                }
                else
                {
                    dr["Key"] = string.Empty;
                }
                string f = string.Empty;
                if (this.queries[i].RetrInfo.Filter != null)
                {
                    dr["Filter"] = this.queries[i].RetrInfo.Filter.Name.Trim();
                    f = this.queries[i].RetrInfo.Filter.Sql.Trim();
                }
                f = DRANERELStrings.DisplaySPCFilter(f, this.cfg);
                dr["FilterContent"] = f;
                string p = string.Empty;
                if (this.queries[i].RetrInfo.Period != null)
                {
                    p = this.queries[i].RetrInfo.Period.Period;
                }
                string pDate = string.Empty;
                if (p.Length > 0)
                {
                    DRANERELPeriod period = new DRANERELPeriod(this.cfg, p);
                    // Fixed ranges get the smart period label; relative ranges get their own
                    // period label.
                    if (period.FixedRange())
                    {
                        pDate = DRANERELStrings.SmartPeriodLabel(this.cfg, p);//chart period or what year we report on the header
                    }
                    else
                    {
                        pDate = period.PeriodLabel();
                    }
                }
                dr["DateRange"] = pDate.Trim();
                dr["Index"] = i;
                dt.Rows.Add(dr);
            }
            List<ListItem> statLabels = DRANERELStrings.SmartLabels(this.ado, dt, null, null);
            string[] retLabels = new string[statLabels.Count];
            for(int i = 0; i < statLabels.Count; ++i)
            {
                retLabels[i] = statLabels[i].ToString();
            }
            return retLabels;
        }

        ///<summary>Simply forces a recalculation of the family statistic at the given index</summary>
        public void RefreshStats(int index)
        {
            if (this.spc)
            {
                vstats[index].Recalculate(true, -1);
            }
            else
            {
                dstats[index].Recalculate(true);
            }
        }

        ///<summary>For microbrush data, there are some data points that need to be "removed" or "bypassed" in the statistics (and ultimately the charts)</summary>
        ///<param name="brushed">The list of brush table rows that are updateable to "0" via the CHAR(0) pstd_1 column that is getting ultimately reset by the person running the data; the IDs are helpful for re-marking the data (SPC stats charts) and the data itself (individuals data charts, etc.)</param>
        ///<param name="index">The chart index</param>
        ///<param name="statsOnly">Only applies to SPC stats objects; when called, if true the raw data isn't touched (e.g. the Individuals table)</param>
        public void BypassData(List<int> brushed, int index, bool statsOnly)
        {
            if (this.spc)
            {
                if(vstats.ContainsKey(index))
                {
                    if (statsOnly)
                    {
                        vstats[index].BypassData(brushed);
                    }
                    else
                    {
                        vstats[index].RemoveData(brushed);
                    }
                }
            }
            else
            {
                if(dstats.ContainsKey(index))
                {
                    if (statsOnly)
                    {
                        dstats[index].BypassData(brushed);
                    }
                    else
                    {
                        dstats[index].RemoveData(brushed);
                    }
                }
            }
        }

        ///<summary>Build the 'favorite' xml node to give to DRANERELDesktop for saving</summary>
        ///<param name="elem">DRANERELFavorite node</param>
        ///<param name="fixedDates">bool to replace non-fixed-ranges as fixed ranges (all but the "+24 HOURS"" variety)</param>
        public void DesktopXml(XmlElement elem, bool fixedDates)
        {
            if (this.spc)
            {
                XML.AppendChild(elem, "spc", true.ToString());
            }
            if (this.multCharts)
            {
                XML.AppendChild(elem, "multcharts", true.ToString());
            }
            if (this.process)
            {
                XML.AppendChild(elem, "process", true.ToString());
            }
            if (this.externalData)
            {
                XML.AppendChild(elem, "external", true.ToString());
            }
            if (this.CannotEdit)
            {
                XML.AppendChild(elem, "NoEdit", true.ToString());
            }
            if (this.brushedData)
            {
                XML.AppendChild(elem, "brushed", true.ToString());
            }
            if (this.priority)
            {
                XML.AppendChild(elem, "priority", true.ToString());
            }
            if (this.procID != 0)
            {
                XML.AppendChild(elem, "procid", this.procID.ToString());
            }
            if (this.count != 0)
            {
                XML.AppendChild(elem, "count", this.count.ToString());
            }
            if (this.filter.Length > 0)
            {
                XML.AppendChild(elem, "filter", this.filter);
            }
            if (this.period.Length > 0)
            {
                object dtStatObj = null;
                if (this.queries.Count == 1)
                {
                    dtStatObj = this.StatsObj(0);
                }
                // With a single query, its stats are passed along to help resolve the saved
                // period.
                XML.AppendChild(elem, "period", DRANERELPeriod.DesktopPeriod(this.period, fixedDates, this.externalData, this.cfg, dtStatObj));
            }
            if (this.queries != null && this.queries.Count > 0)
            {
                XmlElement qNodes = elem.OwnerDocument.CreateElement("queries");
                for (int i = 0; i < this.queries.Count; ++i)
                {
                    MultQueries qry = this.queries[i];
                    XmlElement qNode = elem.OwnerDocument.CreateElement("query");
                    string theFinalPeriod = null;
                    // Periods starting with 12288|0| or 8192|0| are saved as they are, and fixed
                    // dates are not applied for external or brushed data.
                    if (!this.externalData && !this.brushedData && fixedDates && qry.RetrInfo.Period != null && !qry.RetrInfo.Period.Period.StartsWith("12288|0|") && !qry.RetrInfo.Period.Period.StartsWith("8192|0|"))
                    {
                        theFinalPeriod = DRANERELPeriod.DesktopPeriod(qry.RetrInfo.Period.Period, fixedDates, (this.externalData || this.brushedData), this.cfg, statsObj(i));
                    }
                    bool bExternalData = this.externalData || this.brushedData;
                    qry.DesktopXml(qNode, theFinalPeriod, this.cfg, bExternalData);
                    string qDrillExpr = null;
                    if (this.spc)
                    {
                        // Each query saves the drill-down of its own chart, in numeric form.
                        qDrillExpr = this.StatStr(i, VStatItem.DrillDown);
                    }
                    else
                    {
                        qDrillExpr = this.StatStr(i, DStatItem.DrillDown);
                    }
                    if (qDrillExpr != null && qDrillExpr.Length > 0 && qDrillExpr != Properties.Resources.None)
                    {
                        XML.AppendChild(qNode, "drillexpr", codeDrillExpr(qDrillExpr));
                    }
                    qNodes.AppendChild(qNode);
                }
                elem.AppendChild(qNodes);
            }
            if (this.charts != null && this.charts.Count > 0)
            {
                XmlElement cNodes = elem.OwnerDocument.CreateElement("chtsel");
                foreach (ChartType cs in this.charts)
                {
                    XML.AppendChild(cNodes, "type", ((int)cs).ToString());
                }
                elem.AppendChild(cNodes);
            }
            if (this.keys != null && this.keys.Count > 0)
            {
                XmlElement kNodes = elem.OwnerDocument.CreateElement("keys");
                foreach (string key in this.keys)
                {
                    XML.AppendChild(kNodes, "key", key);
                }
                elem.AppendChild(kNodes);
            }
            // The retrieval overrides node is always written. Missing overrides are filled with
            // the current configuration defaults, so a favorite does not change when the
            // preferences change later.
            XmlElement retrNode = elem.OwnerDocument.CreateElement("retroverrides");
            writeAllRetrOverrides(retrNode);
            elem.AppendChild(retrNode);
            if (this.stdOverrides.Count > 0)
            {
                XmlElement stdNode = elem.OwnerDocument.CreateElement("stdoverrides");
                foreach (string key in this.stdOverrides.Keys)
                {
                    XML.AppendChild(stdNode, key, this.stdOverrides[key].ToString());
                }
                elem.AppendChild(stdNode);
            }
            if(this.TimerInterval > 0)
            {
                XML.AppendChild(elem, "timerinterval", this.TimerInterval.ToString());
            }
        }

        ///<summary>Remove brushed data</summary>
        ///<param name="lst">Row to be removed</param>
        public void RemoveBrushedData(List<int> lst)
        {
            if (this.spc)
            {
                if (this.vstats.Count > 0)
                {
                    this.vstats[0].RemoveData(lst);
                }
            }
            else
            {
                if (this.dstats.Count > 0)
                {
                    this.dstats[0].RemoveData(lst);
                }
            }
        }

        /// <summary>Invert the drilldown whilst in SPC/DMS for 'real' for chart selection in the DRANERELFavorite tools/desktop (e.g. DRANERELYield -> 0=DRANERELYield)</summary>
        /// <param name="drillExpr">The drilldown expression</param>
        /// <returns>All displayed dfcts are 0-based: DEFECT0, DEFECTCNT0, etc. (even if they were really DPROCDL cols)</returns>
        private string codeDrillExpr(string drillExpr)
        {
            // Replaces labels with column numbers: defect 2, process 0, part 1, event 3, trace i
            // becomes i+3. Segments with no match are dropped, and if none match the input is
            // returned as is.
            List<string> lst = new List<string>();
            string[] splits = drillExpr.Split(new char[] { '|' });
            if (splits.Length != 0)
            {
                foreach (string expr in splits)
                {
                    if (expr.Contains("="))
                    {
                        string[] parts = expr.Split(new char[] { '=' });
                        if (parts.Length == 2)
                        {
                            if (parts[0] == cfg.GetCfgStr(CfgItem.dfctlabel))
                            {
                                lst.Add("2=" + parts[1]);
                            }
                            else if (parts[0] == cfg.GetCfgStr(CfgItem.proclabel))
                            {
                                lst.Add("0=" + parts[1]);
                            }
                            else if (parts[0] == cfg.GetCfgStr(CfgItem.partlabel))
                            {
                                lst.Add("1=" + parts[1]);
                            }
                            else if (parts[0] == JalleRio.Properties.Resources.Event)
                            {
                                lst.Add("3=" + parts[1]);
                            }
                            else
                            {
                                for (int i = 1; i <= cfg.MaxTrace(false); i++)
                                {
                                    if (parts[0] == cfg.TraceLabel(i))
                                    {
                                        lst.Add((i + 3).ToString() + "=" + parts[1]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (lst.Count > 0)
            {
                string final = lst[0];
                for (int i = 1; i < lst.Count; i++)
                {
                    final += "|" + lst[i];
                }
                return final;
            }
            else
            {
                return drillExpr;
            }
        }

        /// <summary>Invert the drilldown whilst in SPC/DMS for 'real' back to display versions</summary>
        /// <param name="drillExpr">The drilldown expression</param>
        /// <returns>All displayed dfcts are 0-based: DEFECT0, DEFECTCNT0, etc. (even if they were really DPROCDL cols)</returns>
        private string decodeDrillExpr(string drillExpr)
        {
            // Turns the numeric codes 0 to 3 back into the current labels. If nothing matches, the
            // input is returned unchanged.
            List<string> lst = new List<string>();
            string[] splits = drillExpr.Split(new char[] { '|' });
            if (splits.Length != 0)
            {
                foreach (string expr in splits)
                {
                    if (expr.Contains("="))
                    {
                        string[] parts = expr.Split(new char[] { '=' });
                        if (parts.Length == 2)
                        {
                            if (parts[0] == "2")
                            {
                                lst.Add(cfg.GetCfgStr(CfgItem.dfctlabel) + "=" + parts[1]);
                            }
                            else if (parts[0] == "0")
                            {
                                lst.Add(cfg.GetCfgStr(CfgItem.proclabel) + "=" + parts[1]);
                            }
                            else if (parts[0] == "1")
                            {
                                lst.Add(cfg.GetCfgStr(CfgItem.partlabel) + "=" + parts[1]);
                            }
                            else if (parts[0] == "3")
                            {
                                lst.Add(JalleRio.Properties.Resources.Event + "=" + parts[1]);
                            }
                            else
                            {
                                for (int i = 1; i <= cfg.MaxTrace(false); i++)
                                {
                                    if (parts[0] == (i + (int)JalleRio.Charts.ChartSortType.Event).ToString())
                                    {
                                        lst.Add(cfg.TraceLabel(i) + "=" + parts[1]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (lst.Count > 0)
            {
                string final = lst[0];
                for (int i = 1; i < lst.Count; i++)
                {
                    final += "|" + lst[i];
                }
                return final;
            }
            else
            {
                return drillExpr;
            }
        }

        ///<summary>Write all retr overrides (leaving off the forced process bool) to the xml element</summary>
        ///<param name="xElem">The xml element responsible for holding the retrieval overrides</param>
        private void writeAllRetrOverrides(XmlElement xElem)
        {
            if (this.spc)
            {
                this.writeRetrOverride(xElem, VRetrItem.Period, cfg.GetStr(CfgItem.periodspc));
                this.writeRetrOverride(xElem, VRetrItem.FilterName, null);
                this.writeRetrOverride(xElem, VRetrItem.Count, cfg.GetInt(CfgItem.maxcount));
                this.writeRetrOverride(xElem, VRetrItem.CuSum_h, cfg.GetDbl(CfgItem.cusum_h));
                this.writeRetrOverride(xElem, VRetrItem.CuSum_k, cfg.GetDbl(CfgItem.cusum_k));
                this.writeRetrOverride(xElem, VRetrItem.CuSum_L, cfg.GetDbl(CfgItem.cusum_l));
                this.writeRetrOverride(xElem, VRetrItem.NonNormal95Pct, cfg.GetBool(CfgItem.nn95));
                this.writeRetrOverride(xElem, VRetrItem.NonNormalLimits, cfg.GetBool(CfgItem.nnctrl));
                this.writeRetrOverride(xElem, VRetrItem.NonNormalLimitSlices, cfg.GetBool(CfgItem.nnlimitslices));
                this.writeRetrOverride(xElem, VRetrItem.NonNormalMedian, cfg.GetBool(CfgItem.nnmedian));
                this.writeRetrOverride(xElem, VRetrItem.ForceDistribution, cfg.GetInt(CfgItem.nnmethod));
                this.writeRetrOverride(xElem, VRetrItem.ControlMethod, cfg.GetInt(CfgItem.ctrlmethod));
                this.writeRetrOverride(xElem, VRetrItem.EWMAWeight, cfg.GetDbl(CfgItem.ewmaweight));
                this.writeRetrOverride(xElem, VRetrItem.ExcludeOutliers, cfg.GetInt(CfgItem.defaultouts));
                this.writeRetrOverride(xElem, VRetrItem.MovingAverageSpan, cfg.GetInt(CfgItem.maspan));
                this.writeRetrOverride(xElem, VRetrItem.RunSumLen, cfg.GetInt(CfgItem.runsumlen));
                this.writeRetrOverride(xElem, VRetrItem.RunValue, cfg.GetInt(CfgItem.runvalue));
                this.writeRetrOverride(xElem, VRetrItem.StdDevMethod, cfg.GetInt(CfgItem.sdmethod));
                this.writeRetrOverride(xElem, VRetrItem.TrendChartLimits, cfg.GetInt(CfgItem.trendlim));
                this.writeRetrOverride(xElem, VRetrItem.ShowTime, cfg.GetInt(CfgItem.showtime));
                this.writeRetrOverride(xElem, CfgItem.vss, cfg.GetStr(CfgItem.vss));
                this.writeRetrOverride(xElem, VRetrItem.ConversionMultiplier, 1.0);
                this.writeRetrOverride(xElem, VRetrItem.Column, 0);
                this.writeRetrOverride(xElem, VRetrItem.pairedsampletrace, cfg.GetLong(CfgItem.pairedsampletrace));
                string groups = cfg.GetStr(CfgItem.groupspc);
                int iGroups;
                // The group setting may be one int, an "int[]:" list of ints, or free text; each
                // form is saved in its own form.
                if (Int32.TryParse(groups, out iGroups))
                {
                    writeRetrOverride(xElem, VRetrItem.Group, iGroups);
                }
                else if(groups.StartsWith("int[]:") && groups.Length > 6)
                {
                    List<int> numlist = new List<int>();
                    groups = groups.Substring(6);
                    string[] ints = groups.Split(new char[]{ ',' });
                    foreach(string temp in ints)
                    {
                        if(Int32.TryParse(temp, out iGroups))
                        {
                            numlist.Add(iGroups);
                        }
                    }
                    if(numlist.Count > 0)
                    {
                        writeRetrOverride(xElem, VRetrItem.Group, numlist.ToArray());
                    }
                }
                else
                {
                    this.writeRetrOverride(xElem, VRetrItem.Group, groups);
                }
            }
            else
            {
                this.writeRetrOverride(xElem, DRetrItem.Period, cfg.GetStr(CfgItem.perioddms));
                this.writeRetrOverride(xElem, DRetrItem.FilterName, null);
                this.writeRetrOverride(xElem, DRetrItem.ExcludeOutliers, cfg.GetBool(CfgItem.dmsouts));
                this.writeRetrOverride(xElem, DRetrItem.NumDec, cfg.GetInt(CfgItem.dnumdec));
                this.writeRetrOverride(xElem, DRetrItem.CostNumDec, cfg.GetInt(CfgItem.dcostnumdec));
                this.writeRetrOverride(xElem, DRetrItem.Opportunities, cfg.GetBool(CfgItem.opportunities));
                this.writeRetrOverride(xElem, DRetrItem.DPMAcrossProcess, cfg.GetInt(CfgItem.dpmacrossprocess));
                this.writeRetrOverride(xElem, DRetrItem.DPMMethod, cfg.GetBool(CfgItem.dpmmethod));
                this.writeRetrOverride(xElem, DRetrItem.DPMConservative, cfg.GetInt(CfgItem.dpmconservative));
                this.writeRetrOverride(xElem, DRetrItem.DPMNoZero, cfg.GetBool(CfgItem.dpmnozero));
                this.writeRetrOverride(xElem, DRetrItem.ShowEmptyBars, cfg.GetBool(CfgItem.showemptybars));
                this.writeRetrOverride(xElem, DRetrItem.TenXGoal, cfg.GetDbl(CfgItem.tenxgoal));
                this.writeRetrOverride(xElem, DRetrItem.ParetoSort, cfg.GetLong(CfgItem.defaultsortby));
                this.writeRetrOverride(xElem, DRetrItem.DPUGroup, cfg.GetStr(CfgItem.defaultgroupby));
                this.writeRetrOverride(xElem, DRetrItem.OEEGroup, cfg.GetStr(CfgItem.oeedefaultgroupby));
                this.writeRetrOverride(xElem, DRetrItem.ShowTime, cfg.GetInt(CfgItem.showtime));
                this.writeRetrOverride(xElem, DRetrItem.SumNCU, cfg.GetBool(CfgItem.sumncu));
                this.writeRetrOverride(xElem, DRetrItem.DataType, cfg.GetInt(CfgItem.ctrldatatype));
                this.writeRetrOverride(xElem, DRetrItem.ScaleDMSCtrlData, cfg.GetInt(CfgItem.scaledmsctrldata));
                // Selected defects are saved only when an override holds a non-empty value, and
                // that value is what gets written.
                if (this.retrOverrides.ContainsKey(DRetrItem.SelectedDefects.ToString()) && this.retrOverrides[DRetrItem.SelectedDefects.ToString()].ToString().Length > 0)
                {
                    this.writeRetrOverride(xElem, DRetrItem.SelectedDefects, string.Empty);//this will include legit parts that have the selected defects
                }
                this.writeRetrOverride(xElem, CfgItem.costtrace, cfg.GetInt(CfgItem.costtrace));//which column holds whether or not a defect is external
                this.writeRetrOverride(xElem, CfgItem.dmscost, cfg.GetInt(CfgItem.dmscost));//current cost per defect
            }
        }

        ///<summary>Writes one retrOverrride values to the XML element</summary>
        ///<param name="xElem">The xml element responsible for holding the retrieval overrides</param>
        ///<param name="vRetrItem">The item to loop for its overrides entry</param>
        ///<param name="default">The default value if nothing in the override dictionary</param>
        private void writeRetrOverride(XmlElement xElem, VRetrItem vRetrItem, object @default)
        {
            string nodeName = vRetrItem.ToString();
            object value;
            if (this.retrOverrides.ContainsKey(nodeName))
            {
                value = this.retrOverrides[nodeName];
            }
            else
            {
                value = @default;
            }
            if (value != null)
            {
                if(value is int[])
                {
                    // Int arrays are written as "int[]:1,2,3", the same prefix format parsed for
                    // group settings.
                    XML.AppendChild(xElem, nodeName, "int[]:" + string.Join(",", Array.ConvertAll<int, string>((int[])value, (item) => item.ToString())));
                }
                else
                {
                    XML.AppendChild(xElem, nodeName, value.ToString());
                }
            }
        }

        ///<summary>Writes one retrOverrride values to the XML element</summary>
        ///<param name="xElem">The xml element responsible for holding the retrieval overrides</param>
        ///<param name="cfgItem">Cfg Item used to check the overrides only (to see if there is no cfg item at this point)</param>
        ///<param name="def">Preferences database value</param>
        private void writeRetrOverride(XmlElement xElem, CfgItem cfgItem, object def)
        {
            string nodeName = cfgItem.ToString();
            object value;
            if (this.retrOverrides.ContainsKey(nodeName))
            {
                value = this.retrOverrides[nodeName];
            }
            else
            {
                value = def;
            }
            if (value != null)
            {
                XML.AppendChild(xElem, nodeName, value.ToString());
            }
        }

        ///<summary>Writes one retrOverrride values to the XML element</summary>
        ///<param name="xElem">The xml element responsible for holding the retrieval overrides</param>
        ///<param name="dRetrItem">The item to loop for its overrides entry</param>
        ///<param name="def">The default value if nothing in the override dictionary</param>
        private void writeRetrOverride(XmlElement xElem, DRetrItem dRetrItem, object def)
        {
            string nodeName = dRetrItem.ToString();
            object value;
            if (this.retrOverrides.ContainsKey(nodeName))
            {
                value = this.retrOverrides[nodeName];
            }
            else
            {
                value = def;
            }
            if (value != null)
            {
                XML.AppendChild(xElem, nodeName, value.ToString());
            }
        }

        /// <summary>The drill-down info, stored as '1=3|0=HSIAPILIGHTS', must be accounted for in what is displayed on the DRANERELYield/DRANERELControlChart screens; hence some of that work is now done here</summary>
        /// <param name="drillExpr">What was just drilled</param>
        /// <returns>What was just drilled and what was there before, coded for saving</returns>
        public string DrillDownInfo(string drillExpr)
        {
            string drillDown = string.Empty;
            // Existing drill text is joined with the new segment by "|", and the combined result
            // is coded in numeric form for saving.
            if (this.StatsObj(0) is DStats)
            {
                drillDown = this.StatStr(DStatItem.DrillDown);
            }
            else if (this.StatsObj(0) is VStats)
            {
                drillDown = this.StatStr(VStatItem.DrillDown);
            }
            if (drillDown == JalleRio.Properties.Resources.None)
            {
                drillDown = string.Empty;
            }
            if (drillDown.Length > 0)
            {
                drillDown += "|";
            }
            drillDown += drillExpr;
            return codeDrillExpr(drillDown);
        }

        /// <summary>Access to the underlying dictionary of items to override</summary>
        public Dictionary<string, object> StandardOverrides { get { return this.stdOverrides; } }

        /// <summary>Set and/or get the Queries object</summary>
        public List<MultQueries> Queries { get { return this.queries; } set { this.queries = value; } }

        /// <summary>The bool indicating whether or not this chart is a 'multiple chart set' versus a single chart set</summary>
        public bool MultCharts { get { return this.multCharts; } }

        ///<summary>Boolean value that indicates whether external data can be saved to Excel or not</summary>
        public bool AllowExternalSave { get { return this.allowExternalSave; } }

        /// <summary>Dynamic chart from the desktop during the SPC/DMS separation; thus this bool indicates the origin of the data, not what we have, hence the original DRANERELChart_frm (same as multcharts but for desktop dynamic)</summary>
        public bool DynamicDesktop { get { return this.dynamicDesktop; } set { this.dynamicDesktop = value; } }

        ///<summary>Whether or not the edit|chart selection screen is options</summary>
        public bool CannotEdit { get; set; }

        ///<summary>Method to remove the keys after a reload is called without the key set</summary>
        public void Resetkeys()
        {
            this.keys = new List<string>();
        }
    }
}
