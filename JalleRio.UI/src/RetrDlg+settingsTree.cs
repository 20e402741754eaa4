/*
 * Fills the tvSettings tree view with the retrieval, chart and standard-override settings that the
 * retrieval dialog shows. fillSettings runs from top to bottom between BeginUpdate and EndUpdate
 * and adds root sections in a fixed order: retrieval items, a dashboard lock node, a paired-sample
 * trace item, a chart configuration group, a chart skin item, a chart overrides group and a
 * standard overrides group. Each section is included or skipped according to options (Mode,
 * CanRefresh, ParetoSPC and the Show* flags), hil.Visible checks and the spc field. The spc field
 * also chooses between the V* and D* item enums. Values come from cfg getters, or, for chart
 * overrides, from a ChartOptions built from cfg, ado, user and spc. Leaf entries are created
 * through fillItem and fillChtItem.
 */
using SelroVo;
using Microsoft.VisualBasic;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;

namespace JalleRio
{
    public partial class RetrDlg : Form
    {
        #region Private Methods

        /// <summary>
        /// Builds the settings tree for the current options. When ChartSkinOverride is true, the
        /// retrieval, dashboard, chart configuration, skin and standard sections are all skipped.
        /// Chart overrides are then added into the ChartOverrides root node that already exists,
        /// and the paired-sample trace item is still added because that step has no override check.
        /// Sections are appended in code order, so moving a block changes the order of the root
        /// nodes.
        /// </summary>
        private void fillSettings(bool ChartSkinOverride = false)
        {
            // Suppresses repainting while the many nodes are added. It is paired with the
            // EndUpdate call at the end of the method, and there is no early return between the
            // two calls, so any return added later must call EndUpdate first.
            tvSettings.BeginUpdate();
            //Retrieval Configuration Settings
            if (!ChartSkinOverride && options.CanRefresh && options.Mode != RetrDlgOptions.RetrMode.PairedSampleChartOpts)
            {
                // spc selects the V* item enum (count, period, filter) or the D* item enum (period
                // and filter only). Each key is "Retr_" plus the enum member name. For example,
                // VRetrItem.Count becomes "Retr_Count".
                if (spc)
                {
                    // Inspection mode reads the count and period from different cfg entries than
                    // the other modes. The key names stay the same, so only the starting values
                    // differ.
                    if (options.Mode == RetrDlgOptions.RetrMode.Inspection)
                    {
                        // Every retrieval item in this section passes null as the parent node.
                        // fillItem decides where such items are placed.
                        fillItem(null, "Retr_" + VRetrItem.Count.ToString(), cfg.GetInt(CfgItem.deretrievalcount));
                        fillItem(null, "Retr_" + VRetrItem.Period.ToString(), cfg.GetStr(CfgItem.perioddespc));
                    }
                    else
                    {
                        fillItem(null, "Retr_" + VRetrItem.Count.ToString(), cfg.GetInt(CfgItem.maxcount));
                        fillItem(null, "Retr_" + VRetrItem.Period.ToString(), cfg.GetStr(CfgItem.periodspc));
                    }

                    // Filter is given no value argument, so fillItem's default value applies.
                    fillItem(null, "Retr_" + VRetrItem.Filter.ToString());
                }
                else
                {
                    // The D* branch has no count item. Only the source of the period value depends
                    // on Inspection mode.
                    if (options.Mode == RetrDlgOptions.RetrMode.Inspection)
                    {
                        fillItem(null, "Retr_" + DRetrItem.Period.ToString(), cfg.GetStr(CfgItem.perioddespc));
                    }
                    else
                    {
                        fillItem(null, "Retr_" + DRetrItem.Period.ToString(), cfg.GetStr(CfgItem.perioddms));
                    }
                    fillItem(null, "Retr_" + DRetrItem.Filter.ToString());
                }
            }

            // Only Dashboard mode gets the lock node. It is added straight to the root collection,
            // with lockedKey as both its key and its NodeData key.
            if (!ChartSkinOverride && options.Mode == RetrDlgOptions.RetrMode.Dashboard)
            {
                // The lock always starts as false. Convert.ToBoolean on a bool returns that value
                // unchanged, so setBoolImage shows the unlocked state.
                bool b = false;
                TreeNode newDashboardnode = tvSettings.Nodes.Add(lockedKey, ChartStr.RetrievalLocked);
                newDashboardnode.Tag = new NodeData(b, lockedKey);
                setBoolImage(newDashboardnode, Convert.ToBoolean(b));
            }

            //Chart Configuration Settings
            bool showChtConfig = !ChartSkinOverride && !options.ParetoSPC && options.Mode != RetrDlgOptions.RetrMode.PairedSampleXAxis
                && options.Mode != RetrDlgOptions.RetrMode.PairedSampleYAxis && hil.Visible(HILType.parcfgrecord);

            // This item is added even when ChartSkinOverride is true, because this condition
            // checks only the mode. The same mode also excludes the retrieval block above, so in
            // PairedSampleChartOpts mode this is the only retrieval-type item.
            if (options.Mode == RetrDlgOptions.RetrMode.PairedSampleChartOpts)
            {
                fillItem(null, "Retr_" + VRetrItem.pairedsampletrace.ToString(), cfg.GetLong(CfgItem.pairedsampletrace), false,
                    cfg.PairedSampleGroupOptions());
            }

            //Control Chart, Pareto, Text Chart Settings
            if (showChtConfig)
            {
                // Reached only when showChtConfig is true. That requires no skin override, no
                // ParetoSPC, a mode other than the two paired-sample axis modes, and the
                // parcfgrecord HIL entry to be visible. The root node uses the
                // RetrievalConfiguration resource as both its key and its text.
                TreeNode CfgGroupSection = tvSettings.Nodes.Add(Properties.Resources.RetrievalConfiguration, Properties.Resources.RetrievalConfiguration);
                // The spc branch adds CUSUM, non-normal, sigma and refresh settings. The other
                // branch adds CP/CPK, DPM, Pareto and DMS settings.
                if (spc)
                {
                    //CUSUM Options
                    TreeNode cusumOptionsNode = CfgGroupSection.Nodes.Add(CfgStr.cusumHeader);
                    // The two numbers after the value form the range for this entry: 0.0 to 10.0
                    // for h here and 0.0 to 1.0 for k on the next line.
                    fillItem(cusumOptionsNode, "Retr_" + VRetrItem.CuSum_h.ToString(), cfg.GetDbl(CfgItem.cusum_h), 0.0, 10.0);
                    fillItem(cusumOptionsNode, "Retr_" + VRetrItem.CuSum_k.ToString(), cfg.GetDbl(CfgItem.cusum_k), 0.0, 1.0);
                    // The choice list comes from formatting three configured label names into
                    // CfgStr.cusumlitemsP3 and passing the result through SplitPipes. In these
                    // resource names, the digit after P matches the number of format arguments
                    // supplied, so P1 takes one label and P4 takes four.
                    fillItem(cusumOptionsNode, "Retr_" + VRetrItem.CuSum_L.ToString(), cfg.GetInt(CfgItem.cusum_l), false,
                        DRANERELStrings.SplitPipes(string.Format(CfgStr.cusumlitemsP3, cfg.GetStr(CfgItem.indlimlabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel))));
                    //Non-Normal Options
                    TreeNode nonNormalNode = CfgGroupSection.Nodes.Add(CfgStr.nonnormalHeader);
                    // Four boolean non-normal tests share the nonNormalNode group, and the
                    // distribution choice follows them.
                    fillItem(nonNormalNode, "Retr_" + VRetrItem.NonNormal.ToString(), cfg.GetBool(CfgItem.TestNonNormal));
                    fillItem(nonNormalNode, "Retr_" + VRetrItem.NonNormalInd.ToString(), cfg.GetBool(CfgItem.Testind));
                    fillItem(nonNormalNode, "Retr_" + VRetrItem.NonNormalXBR.ToString(), cfg.GetBool(CfgItem.Testxbr));
                    fillItem(nonNormalNode, "Retr_" + VRetrItem.NonNormalR.ToString(), cfg.GetBool(CfgItem.Testr));
                    // The forced-distribution setting is stored as an int and shown with a fixed
                    // choice list that needs no label formatting.
                    fillItem(nonNormalNode, "Retr_" + VRetrItem.ForceDistribution.ToString(), cfg.GetInt(CfgItem.nnmethod), false, DRANERELStrings.SplitPipes(CfgStr.nnmethoditems));
                    //Sigma Determination
                    fillItem(CfgGroupSection, "Retr_" + VRetrItem.StdDevMethod.ToString(), cfg.GetInt(CfgItem.sdmethod), false, DRANERELStrings.SplitPipes(CfgStr.sdmethoditems));
                    // The Winsor value is a fraction bounded from 0.0 to 1.0.
                    fillItem(CfgGroupSection, "Retr_" + VRetrItem.WinsorVal.ToString(), cfg.GetDbl(CfgItem.cdwinsorval), 0.0, 1.0);
                    //Defaults
                    fillItem(CfgGroupSection, "Retr_" + VRetrItem.ExcludeOutliers.ToString(), cfg.GetInt(CfgItem.defaultouts), false, DRANERELStrings.SplitPipes(string.Format(CfgStr.defaultoutitemsP1, cfg.GetStr(CfgItem.ctrllabel))));
                    // No range or choice list is passed, so this int entry relies on fillItem's
                    // defaults.
                    fillItem(CfgGroupSection, "Retr_" + VRetrItem.ChangeWarning.ToString(), cfg.GetInt(CfgItem.cdwarn));
                    // The integer range is 6 to 8, which is much narrower than the other numeric
                    // entries.
                    fillItem(CfgGroupSection, "Retr_" + VRetrItem.SigmaHigh.ToString(), cfg.GetInt(CfgItem.sigmaoutcol), 6, 8);
                    // The run-value choices insert the control and gate labels into a
                    // two-placeholder resource.
                    fillItem(CfgGroupSection, "Retr_" + VRetrItem.RunValue.ToString(), cfg.GetInt(CfgItem.runvalue), false, DRANERELStrings.SplitPipes(string.Format(CfgStr.runvalueitemsP2, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel))));
                    // VarianceCalc reuses the same sdmethoditems list as StdDevMethod above, so
                    // the two entries offer identical choices.
                    fillItem(CfgGroupSection, "Retr_" + VRetrItem.VarianceCalc.ToString(), cfg.GetInt(CfgItem.varcalcoption), false, DRANERELStrings.SplitPipes(CfgStr.sdmethoditems));
                    // The starting value comes from the IMRChartLimits cfg entry, not from an
                    // entry named after LowYAxis. This is one of the entries that passes true as
                    // the flag before the choice list.
                    fillItem(CfgGroupSection, "Retr_" + VRetrItem.LowYAxis.ToString(), cfg.GetInt(CfgItem.IMRChartLimits), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel))));
                    //Time Series Display Items
                    fillItem(CfgGroupSection, "Retr_" + VRetrItem.ShowTime.ToString(), cfg.GetInt(CfgItem.showtime), false, DRANERELStrings.SplitPipes(CfgStr.showtimeitems));
                    //Location
                    fillItem(CfgGroupSection, CfgItem.controlchartlocations.ToString(), cfg.GetStr(CfgItem.controlchartlocations));
                    //Location Refresh (only when refreshing is possible, in dynamic desktops or with external data)
                    if ((options.CanRefresh || options.Mode == RetrDlgOptions.RetrMode.DynamicDesktops) || options.ExternalData)
                    {
                        // The refresh up/down entry always starts at 0 and the refresh value at
                        // 1.0. Neither is read from cfg.
                        fillItem(CfgGroupSection, "Retr_" + VRetrItem.RefreshUpDown.ToString(), 0);
                        // The refresh value has no practical bound, from double.MinValue to
                        // double.MaxValue, and it passes InvalidEntry as its message text.
                        fillItem(CfgGroupSection, "Retr_" + VRetrItem.RefreshValue.ToString(), 1.0, double.MinValue, double.MaxValue, Properties.Resources.InvalidEntry);
                        // The stored refresh amount is a string that may or may not be an integer,
                        // so the next steps choose which fillItem overload receives it.
                        string refreshAmount = cfg.GetStr(CfgItem.refreshamount);
                        int refreshAmtInt;
                        // For example, "30" parses and goes to the int overload as 30. Text such
                        // as "1.5" fails int.TryParse and is passed on unchanged as a string.
                        if (int.TryParse(refreshAmount, out refreshAmtInt))
                        {
                            fillItem(CfgGroupSection, "Retr_" + VRetrItem.RefreshType.ToString(), refreshAmtInt);
                        }
                        else
                        {
                            fillItem(CfgGroupSection, "Retr_" + VRetrItem.RefreshType.ToString(), refreshAmount);
                        }
                    }
                }
                else
                {
                    //CP/CPK Calc
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.CPCPKCalc.ToString(), cfg.GetBool(CfgItem.cpcpkcalc));
                    // Default report decimals and rounding decimals are both limited to 0 to 6.
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.DefaultDecimals.ToString(), cfg.GetInt(CfgItem.mndecdelimreport), 0, 6);
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.RoundingDecimals.ToString(), cfg.GetInt(CfgItem.mndecdel), 0, 6);
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.ShowTimeWithDate.ToString(), cfg.GetBool(CfgItem.showtimedate));
                    //DPM Options
                    TreeNode dpmNode = CfgGroupSection.Nodes.Add(CfgStr.dpmHeader);
                    // The four DPM settings are grouped under a node added by text only. Because
                    // it has no key, key lookups on CfgGroupSection will not find it.
                    fillItem(dpmNode, "Retr_" + DRetrItem.DPMAcrossProcess.ToString(), cfg.GetInt(CfgItem.dpmacrossprocess), false, DRANERELStrings.SplitPipes(CfgStr.dpmacrossprocessitems));
                    // DPMMethod passes a bool value together with a choice list, unlike the other
                    // bool entries here, which pass no list.
                    fillItem(dpmNode, "Retr_" + DRetrItem.DPMMethod.ToString(), cfg.GetBool(CfgItem.defectspermillion), false, DRANERELStrings.SplitPipes(CfgStr.dpmmethoditems));
                    fillItem(dpmNode, "Retr_" + DRetrItem.DPMUnits.ToString(), cfg.GetInt(CfgItem.dpmunitcount));
                    fillItem(dpmNode, "Retr_" + DRetrItem.DPMOutput.ToString(), cfg.GetBool(CfgItem.showdpm));
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.VerifyOCAP.ToString(), cfg.GetBool(CfgItem.verifyocap));
                    // The Pareto cutoff is bounded from 1.0 to 100.0.
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.ParetoCutoff.ToString(), cfg.GetDbl(CfgItem.paretotail), 1.0, 100.0);
                    // The sort value is read as a long, and its choices come from
                    // cfg.ParetoSortOptions instead of a resource string.
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.ParetoSort.ToString(), cfg.GetLong(CfgItem.defaultsortby), false, cfg.ParetoSortOptions());
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.ParetoDyn.ToString(), cfg.GetStr(CfgItem.paretodynset));
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.LotDef.ToString(), cfg.GetStr(CfgItem.ordlotdef));
                    //Time Series Display Items
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.ShowTime.ToString(), cfg.GetInt(CfgItem.showtime), false, DRANERELStrings.SplitPipes(CfgStr.showtimeitems));
                    // Each of the three control-data entries is read from its own cfg key, and the
                    // last two offer fixed choice lists.
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.CtrlData.ToString(), cfg.GetBool(CfgItem.controltogether));
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.DataType.ToString(), cfg.GetInt(CfgItem.ctrldatatype), false, DRANERELStrings.SplitPipes(CfgStr.ctrldatatypeitems));
                    fillItem(CfgGroupSection, "Retr_" + DRetrItem.ScaleDMSCtrlData.ToString(), cfg.GetInt(CfgItem.scaledmsctrldata), false, DRANERELStrings.SplitPipes(CfgStr.scaledmsctrldataitems));
                    // A DStatItem key is used here instead of a "Retr_" key, and the value is an
                    // empty string.
                    fillItem(CfgGroupSection, DStatItem.DetailSep.ToString(), string.Empty);
                    //DMS Cost
                    fillItem(CfgGroupSection, CfgItem.dmscost.ToString(), cfg.GetInt(CfgItem.dmscost), false,
                        DRANERELStrings.SplitPipes(string.Format(CfgStr.dmscostitemsP1, cfg.GetStr(CfgItem.dfctlabel))));
                    // Takes the last child of CfgGroupSection, which is the dmscost node only
                    // because fillItem has just appended it. Any entry inserted between the two
                    // steps would make this pick the wrong node.
                    TreeNode dmsCostChangeNode = CfgGroupSection.Nodes[CfgGroupSection.Nodes.Count - 1];
                    // If the dmscost node has more than two children, the one at index 2 is
                    // removed. With children A, B, C and D, C is removed, D moves to index 2 and
                    // remains, so only one child is ever removed.
                    if (dmsCostChangeNode.Nodes.Count > 2)
                    {
                        dmsCostChangeNode.Nodes[2].Remove();
                    }
                    //Pareto Auto Sort
                    fillItem(CfgGroupSection, CfgItem.parautosort.ToString(), cfg.GetInt(CfgItem.parautosort));
                }
            }

            // Chart Skin Settings
            if (!ChartSkinOverride && options.ShowChartSkinNode)
            {
                if (spc)
                {
                    // A null ChartSkin is passed as "" so that fillItem always receives a string.
                    // The cfg key differs between spc and non-spc.
                    fillItem(null, CfgItem.chtskindefaultspc.ToString(), retrChoices.ChartSkin ?? "");
                }
                else
                {
                    fillItem(null, CfgItem.chtskindefaultdms.ToString(), retrChoices.ChartSkin ?? "");
                }
            }

            //Chart Overrides
            if (options.ShowChartOverrides && hil.Visible(HILType.charts))
            {
                // Every chart-override value below is read from this ChartOptions object, which is
                // built for the current spc mode.
                ChartOptions co = new ChartOptions(cfg, ado, user, spc);

                string chartOverride = Properties.Resources.ChartOverrides;
                // On a skin override, the existing root node is looked up by its key. That node
                // must already exist from an earlier full call. Otherwise a new root node is added
                // with the resource string as both key and text.
                TreeNode at = ChartSkinOverride ? tvSettings.Nodes[chartOverride] : tvSettings.Nodes.Add(chartOverride, chartOverride);

                // Group nodes are fetched through GetOrCreateNode, so an override pass adds
                // entries under the group nodes of the existing ChartOverrides node instead of
                // adding second copies.
                TreeNode G8Grp = GetOrCreateNode(at, ChartStr.Labels);

                // X-axis label settings are skipped only when SettingsOnly and MultChart are both
                // true. If either one is false, they are added.
                if (!options.SettingsOnly || !options.MultChart)
                {
                    TreeNode XLabelsNode = GetOrCreateNode(G8Grp, ChartStr.XAxisLabels);
                    // The trace-label group is created inside the X-axis labels group before the
                    // X-axis entries are filled, so it comes ahead of them among that group's
                    // children.
                    TreeNode labelTraceInside = GetOrCreateNode(XLabelsNode, ChartStr.XAxisLabelTrace);
                    fillChtItem(XLabelsNode, CfgItem.xlab, co.XLabel, false, DRANERELStrings.SplitPipes(CfgStr.xlabitems));
                    // The label angle is limited to 0 to 360.
                    fillChtItem(XLabelsNode, CfgItem.labelangle, co.LabelAngle, 0, 360);
                    fillChtItem(XLabelsNode, CfgItem.labelfrequency, co.LabelFrequency, false, DRANERELStrings.SplitPipes(CfgStr.labelfrequencyitems));
                    fillChtItem(XLabelsNode, CfgItem.dateformat, co.DispSegments);
                    fillChtItem(labelTraceInside, CfgItem.tracelabel, co.TraceLabel);
                    // The trace length is limited to 0 to 100.
                    fillChtItem(labelTraceInside, CfgItem.tracelen, co.TraceLen, 0, 100);
                    fillChtItem(labelTraceInside, CfgItem.tracestyle, co.TraceStyle, false, DRANERELStrings.SplitPipes(CfgStr.tracestyleitems));
                }

                // Limit labels and titles are sibling groups under the Labels group. Their entries
                // are filled further down, after all groups exist.
                TreeNode limitLabelsNode = GetOrCreateNode(G8Grp, ChartStr.LimitLabels);

                TreeNode titlesNode = GetOrCreateNode(G8Grp, ChartStr.Titles);

                // The indentation shows nesting: Limits, the dividers group and LineSettings are
                // children of Lines, and likewise for Fonts and Charts below.
                TreeNode LinesNode = GetOrCreateNode(at, ChartStr.Lines);
                    TreeNode LimitLinesNode = GetOrCreateNode(LinesNode, ChartStr.Limits);
                    string dividerText = ChartStr.LineDividers;
                    // DMS mode uses a different caption for the dividers group. Because that
                    // caption also serves as the node name passed to GetOrCreateNode, spc and DMS
                    // trees have different divider nodes.
                    if (!spc) dividerText = ChartStr.LineDividersDMS;
                    TreeNode LineDividersNode = GetOrCreateNode(LinesNode, dividerText);
                    TreeNode lineSettingsNode = GetOrCreateNode(LinesNode, ChartStr.LineSettings);

                TreeNode fontsNode = GetOrCreateNode(at, ChartStr.Fonts);
                    TreeNode fontChartNode = GetOrCreateNode(fontsNode, ChartStr.ChartFonts);
                    TreeNode fontTableNode = GetOrCreateNode(fontsNode, ChartStr.TableFonts);

                TreeNode markersNode = GetOrCreateNode(at, ChartStr.Markers);

                TreeNode chartsNode = GetOrCreateNode(at, ChartStr.Charts);
                    TreeNode chartColorsNode = GetOrCreateNode(chartsNode, ChartStr.Colors);
                    TreeNode reportsNode = GetOrCreateNode(chartsNode, ChartStr.DefaultReport);
                    TreeNode controlSettingNode = GetOrCreateNode(chartsNode, ChartStr.ControlChartHeader);

                // From here to the enum loops, the entries are common to spc and DMS.
                // Mode-specific entries follow in the spc branch and its else branch.
                fillChtItem(markersNode, CfgItem.markerpri, co.MarkerPri);
                fillChtItem(limitLabelsNode, CfgItem.labelspri, co.GetLabel(Labels.Primary));
                fillChtItem(limitLabelsNode, CfgItem.labelszero, co.GetLabel(Labels.Zero));
                fillChtItem(limitLabelsNode, CfgItem.labelscl, co.GetLabel(Labels.CL));
                fillChtItem(limitLabelsNode, CfgItem.labelssec, co.GetLabel(Labels.Secondary));
                fillChtItem(limitLabelsNode, CfgItem.labelssl, co.GetLabel(Labels.SL));
                fillChtItem(limitLabelsNode, CfgItem.labelsst, co.GetLabel(Labels.ST));
                fillChtItem(titlesNode, CfgItem.printtitle, co.GetLabel(Labels.Title1));
                fillChtItem(LineDividersNode, CfgItem.xgrid, co.XGrid);
                fillChtItem(LineDividersNode, CfgItem.ygrid, co.YGrid);
                fillChtItem(markersNode, CfgItem.showmarkers, co.ShowMarkers);
                // Smart-limit settings are placed directly in the Labels group, not in one of its
                // subgroups.
                fillChtItem(G8Grp, CfgItem.smartlimits, co.SmartLimits, false, DRANERELStrings.SplitPipes(CfgStr.smartlimititems));
                fillChtItem(chartColorsNode, CfgItem.datapattern, co.DataPattern);
                fillChtItem(chartColorsNode, CfgItem.bar3d, co.Bar3D);
                fillChtItem(chartsNode, CfgItem.showstats, co.ShowStats);
                fillChtItem(chartsNode, CfgItem.skipnodata, co.SkipNoData);
                fillChtItem(chartsNode, CfgItem.skipnodatamultcharts, co.SkipNoDataMultCharts);
                fillChtItem(LinesNode, CfgItem.tickstyle, co.TickStyle, false, DRANERELStrings.SplitPipes(CfgStr.tickstyleitems));
                fillChtItem(controlSettingNode, CfgItem.controlshowdatatable, co.ControlShowDataTable);
                fillChtItem(controlSettingNode, CfgItem.controlscrolldata, co.ControlScrollData);
                // Scroll quantity passes 2 and null where other entries pass two numbers, so only
                // the first of the pair is set.
                fillChtItem(controlSettingNode, CfgItem.scrollquantity, co.ScrollQuantity, 2, null);
                fillChtItem(chartColorsNode, CfgItem.chtbackgroundpic, co.ChartBackgroundPicture);
                fillChtItem(chartColorsNode, CfgItem.colordatawithrtf, co.ColorDataWithRTF);

                // Loops over every ChartColors member and skips those ChartColorOK rejects for
                // this mode. The cfg key is found by name: member X maps to CfgItem "chartcolorX",
                // matched case-insensitively. Enum.Parse throws if no CfgItem member has that
                // name, so each accepted color needs a matching CfgItem entry.
                foreach (ChartColors c in Enum.GetValues(typeof(ChartColors)))
                {
                    if (co.ChartColorOK(c, spc))
                    {
                        fillChtItem(chartColorsNode, (CfgItem)Enum.Parse(typeof(CfgItem), "chartcolor" + c.ToString(), true),
                            co.GetChartColor(c));
                    }
                }

                // Each accepted font gets a subnode under Chart Fonts, found or added by its
                // description, which serves as both key and text. Two fonts with the same
                // description share one subnode and put their entries together. Each font adds a
                // name entry and a color entry, both mapped by name as with colors.
                foreach (ChartFonts c in Enum.GetValues(typeof(ChartFonts)))
                {
                    if (co.ChartFontOK(c, spc))
                    {
                        // The description depends on cfg and spc, so a font's node name can change
                        // with the configured labels.
                        string s = ChartReport.ChartFontDesc(c, cfg, spc);
                        TreeNode n1;
                        if (fontChartNode.Nodes.ContainsKey(s))
                        {
                            n1 = fontChartNode.Nodes[s];
                        }
                        else
                        {
                            n1 = fontChartNode.Nodes.Add(s, s);
                        }
                        fillChtItem(n1, (CfgItem)Enum.Parse(typeof(CfgItem), "chartfontname" + c.ToString(), true),
                            co.GetChartFont(c));
                        fillChtItem(n1, (CfgItem)Enum.Parse(typeof(CfgItem), "chartfontcolor" + c.ToString(), true),
                            co.GetChartFontColor(c));
                    }
                }

                // Lines use the same find-or-add-by-description pattern under LineSettings. Each
                // line adds type, color and width, and the width is limited to 1 to 100.
                foreach (Lines l in Enum.GetValues(typeof(Lines)))
                {
                    if (co.LineOK(l, spc))
                    {
                        string s = ChartReport.LineDesc(l, cfg);
                        TreeNode n1;
                        if (lineSettingsNode.Nodes.ContainsKey(s))
                        {
                            n1 = lineSettingsNode.Nodes[s];
                        }
                        else
                        {
                            n1 = lineSettingsNode.Nodes.Add(s, s);
                        }
                        fillChtItem(n1, (CfgItem)Enum.Parse(typeof(CfgItem), "linetype" + l.ToString(), true),
                            co.GetLineType(l));
                        fillChtItem(n1, (CfgItem)Enum.Parse(typeof(CfgItem), "linecolor" + l.ToString(), true),
                            co.GetLineColor(l));
                        fillChtItem(n1, (CfgItem)Enum.Parse(typeof(CfgItem), "linewidth" + l.ToString(), true),
                            co.GetLineWidth(l), 1, 100);
                    }
                }

                // Markers repeat the pattern directly under the Markers group, which also holds
                // the markerpri and showmarkers entries filled above. Each marker's width is
                // limited to 1 to 100.
                foreach (Markers m in Enum.GetValues(typeof(Markers)))
                {
                    if (co.MarkerOK(m, spc))
                    {
                        string s = ChartReport.MarkerDesc(m);
                        TreeNode n1;
                        if (markersNode.Nodes.ContainsKey(s))
                        {
                            n1 = markersNode.Nodes[s];
                        }
                        else
                        {
                            n1 = markersNode.Nodes.Add(s, s);
                        }
                        fillChtItem(n1, (CfgItem)Enum.Parse(typeof(CfgItem), "markertype" + m.ToString(), true),
                            co.GetMarkerType(m));
                        fillChtItem(n1, (CfgItem)Enum.Parse(typeof(CfgItem), "markercolor" + m.ToString(), true),
                            co.GetMarkerColor(m));
                        fillChtItem(n1, (CfgItem)Enum.Parse(typeof(CfgItem), "markerwidth" + m.ToString(), true),
                            co.GetMarkerWidth(m), 1, 100);
                    }
                }

                // Table fonts have no OK check: the three table fonts with the four tablefont,
                // tableforecolor, tablebackcolor and tablecoloralt keys are added.
                foreach (TableFonts t in new[] { TableFonts.Data, TableFonts.StatList, TableFonts.StatTable })
                {
                    // The table font description depends only on the font and spc, not on cfg.
                    string s = ChartReport.TableFontDesc(t, spc);
                    TreeNode n;
                    if (fontTableNode.Nodes.ContainsKey(s))
                    {
                        n = fontTableNode.Nodes[s];
                    }
                    else
                    {
                        n = fontTableNode.Nodes.Add(s, s);
                    }
                    fillChtItem(n, (CfgItem)Enum.Parse(typeof(CfgItem), "tablefont" + t.ToString(), true),
                        co.GetTableFont(t));
                    fillChtItem(n, (CfgItem)Enum.Parse(typeof(CfgItem), "tableforecolor" + t.ToString(), true),
                        co.GetTableForeColor(t));
                    fillChtItem(n, (CfgItem)Enum.Parse(typeof(CfgItem), "tablebackcolor" + t.ToString(), true),
                        co.GetTableBackColor(t));
                    fillChtItem(n, (CfgItem)Enum.Parse(typeof(CfgItem), "tablecoloralt" + t.ToString(), true),
                        co.GetTableColorAlt(t));
                }

                // Report entries go straight into the default-report group without subnodes, one
                // entry for each report type that ReportOK accepts for this mode.
                foreach (ReportType r in Enum.GetValues(typeof(ReportType)))
                {
                    if (co.ReportOK(r, spc))
                    {
                        fillChtItem(reportsNode, (CfgItem)Enum.Parse(typeof(CfgItem), "report" + r.ToString(), true),
                            co.GetReportName(r));
                    }
                }

                // The spc-only structure adds multi-chart, combined and mult-data, performance,
                // monitor table and per-chart limit groups. The limit groups sit under the Limits
                // group created above.
                if (spc)
                {
                    TreeNode multiChartsNode = GetOrCreateNode(chartsNode, CfgStr.multchtHeader);
                    TreeNode multiChartCapGraph = GetOrCreateNode(multiChartsNode, CfgStr.multcapHeader);
                    TreeNode combinedAndMultData = GetOrCreateNode(multiChartsNode, ChartStr.CombinedAndMultData);
                    TreeNode combinedChartSettings = GetOrCreateNode(combinedAndMultData, ChartStr.CombinedCharts);
                    TreeNode multDataNode = GetOrCreateNode(combinedAndMultData, CfgStr.multdtHeader);
                    TreeNode performanceChartNode = GetOrCreateNode(chartsNode, CfgStr.perfchtHeader);
                    TreeNode controlLimits = GetOrCreateNode(LimitLinesNode, CfgStr.controlHeader);
                    TreeNode cusumLimits = GetOrCreateNode(LimitLinesNode, CfgStr.cusumHeader);
                    TreeNode ewmaLimits = GetOrCreateNode(LimitLinesNode, CfgStr.ewmaHeader);
                    TreeNode movingAveLimits = GetOrCreateNode(LimitLinesNode, CfgStr.movingaveHeader);

                    TreeNode monitorTableNode = GetOrCreateNode(chartsNode, ChartStr.MonitorTable);

                    // The monitor table mode choices insert the configured marksevmon label into
                    // their resource string.
                    fillChtItem(monitorTableNode, CfgItem.monitortablemode, co.MonitorTableMode, false,
                        DRANERELStrings.SplitPipes(string.Format(CfgStr.monitortablemodeitems, cfg.GetStr(CfgItem.marksevmon))));
                    // The max count passes 0 and null, the same one-sided form as the scroll
                    // quantity.
                    fillChtItem(monitorTableNode, CfgItem.monitormaxcountstd, co.MonitorMaxCountStd, 0, null);

                    // This repeats the SettingsOnly and MultChart test used for the X-axis labels,
                    // so the email title is hidden in the same case.
                    if (!options.SettingsOnly || !options.MultChart)
                    {
                        fillChtItem(titlesNode, CfgItem.labelsemail, co.GetLabel(Labels.EmailTitle));
                        // In PairedSampleChartOpts mode, the screen title is not offered, although
                        // the email title still is.
                        if (options.Mode != RetrDlgOptions.RetrMode.PairedSampleChartOpts)
                        {
                            fillChtItem(titlesNode, CfgItem.labelsscreen, co.GetLabel(Labels.ScreenTitle));
                        }
                    }

                    fillChtItem(multiChartsNode, CfgItem.multchart, co.MultChart, false, DRANERELStrings.SplitPipes(CfgStr.multchtitems));
                    fillChtItem(multiChartCapGraph, CfgItem.showmultcapdata, co.ShowMultCapData);
                    fillChtItem(multiChartCapGraph, CfgItem.multcapgraph, co.MultCapGraph, false, DRANERELStrings.SplitPipes(CfgStr.multcapgraphitems));
                    fillChtItem(multiChartCapGraph, CfgItem.multcapvalue, co.MultCapValue);
                    fillChtItem(multiChartCapGraph, CfgItem.multcapboxvalues, co.MultCapBoxValues);
                    fillChtItem(multiChartCapGraph, CfgItem.multcapshowall, co.MultCapShowAll);
                    fillChtItem(LineDividersNode, CfgItem.anchorline, co.AnchorLines);
                    fillChtItem(LineDividersNode, CfgItem.partline, co.PartLines);
                    fillChtItem(controlSettingNode, CfgItem.sigmastripesbasedon, co.SigmaStripesBasedOn, false, DRANERELStrings.SplitPipes(string.Format(CfgStr.sigmastripeitemsP3, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel))));
                    fillChtItem(limitLabelsNode, CfgItem.labelswhiskermean, co.GetLabel(Labels.WhiskerMean));
                    fillChtItem(limitLabelsNode, CfgItem.labelswhiskerul, co.GetLabel(Labels.WhiskerUL));
                    fillChtItem(limitLabelsNode, CfgItem.labelswhiskersl, co.GetLabel(Labels.WhiskerSL));
                    fillChtItem(limitLabelsNode, CfgItem.labelcusumcp, co.GetLabel(Labels.CUSUMCP));
                    fillChtItem(limitLabelsNode, CfgItem.labelcusumcpul, co.GetLabel(Labels.CUSUMCPUL));
                    fillChtItem(limitLabelsNode, CfgItem.labelcusumcpsl, co.GetLabel(Labels.CUSUMCPSL));
                    // X limit entries use the four-label chart-limit list. Range entries use a
                    // two-label list with the control and gate labels only. Both pass true as the
                    // flag.
                    fillChtItem(controlLimits, CfgItem.ctrllimx, co.GetLimits(Limits.CtrlLimX), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel))));
                    fillChtItem(controlLimits, CfgItem.ctrllimr, co.GetLimits(Limits.CtrlLimR), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.rangelimititemsP2, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel))));
                    // Sigma stripe entries are read for each chart type, so the control, CUSUM,
                    // EWMA and moving-average charts each have their own entry.
                    fillChtItem(controlLimits, CfgItem.ctrllimstripes, co.GetSigmaStripes(ChartType.SpcControlChart));
                    fillChtItem(LimitLinesNode, CfgItem.xBarAndRBarLimits, co.GetLimits(Limits.XBarAndRBar), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel))));
                    fillChtItem(LimitLinesNode, CfgItem.IMRChartLimits, co.GetLimits(Limits.IMRChart), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel))));
                    fillChtItem(LimitLinesNode, CfgItem.regeochartlimits, co.GetLimits(Limits.RegEoXChart), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel))));
                    fillChtItem(LimitLinesNode, CfgItem.weibullchartlimits, co.GetLimits(Limits.Weibull), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel))));
                    fillChtItem(cusumLimits, CfgItem.cusumlimx, co.GetLimits(Limits.CUSUMLimX), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel))));
                    fillChtItem(cusumLimits, CfgItem.cusumlimr, co.GetLimits(Limits.CUSUMLimR), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.rangelimititemsP2, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel))));
                    fillChtItem(cusumLimits, CfgItem.cusumlimstripes, co.GetSigmaStripes(ChartType.SpcCusumChart));
                    fillChtItem(cusumLimits, CfgItem.cusumc1c2, co.CusumC1C2Bar);
                    fillChtItem(ewmaLimits, CfgItem.ewmalim, co.GetLimits(Limits.EWMALim), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel))));
                    fillChtItem(ewmaLimits, CfgItem.ewmastripes, co.GetSigmaStripes(ChartType.SpcEwmaChart));
                    fillChtItem(movingAveLimits, CfgItem.malimx, co.GetLimits(Limits.MALimX), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.chtlimititemsP4, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.indlimlabel))));
                    fillChtItem(movingAveLimits, CfgItem.malimr, co.GetLimits(Limits.MALimR), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.rangelimititemsP2, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel))));
                    fillChtItem(movingAveLimits, CfgItem.malimstripes, co.GetSigmaStripes(ChartType.SpcMovingAverageChart));
                    fillChtItem(controlSettingNode, CfgItem.controldrawbarchart, co.ControlDrawBarChart);
                    fillChtItem(controlSettingNode, CfgItem.controldrawinddata, co.ControlDrawIndData);
                    fillChtItem(controlSettingNode, CfgItem.controldrawrangechart, co.ControlDrawRangeChart);
                    fillChtItem(combinedChartSettings, CfgItem.combinedchart, co.CombinedChart, false, DRANERELStrings.SplitPipes(CfgStr.combinedchartitems));
                    fillChtItem(combinedChartSettings, CfgItem.combinedmean, co.CombinedMean);
                    // The combined X and R choices are built with GetResourceString rather than
                    // string.Format. Their label order is control, spec, gate, individual, which
                    // differs from the chart-limit lists.
                    fillChtItem(combinedChartSettings, CfgItem.combinedx, co.CombinedX, false, DRANERELStrings.SplitPipes(DRANERELStrings.GetResourceString(CfgStr.combinedxitems, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.speclabel), cfg.GetStr(CfgItem.gatelabel), cfg.GetStr(CfgItem.indlimlabel))));
                    fillChtItem(combinedChartSettings, CfgItem.combinedr, co.CombinedR, false, DRANERELStrings.SplitPipes(DRANERELStrings.GetResourceString(CfgStr.combinedritems, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel))));
                    fillChtItem(reportsNode, CfgItem.psacboxwhisker, co.GetPSACName(PSACType.BoxWhisker));
                    fillChtItem(reportsNode, CfgItem.psaccontrolspc, co.GetPSACName(PSACType.ControlSPC));
                    fillChtItem(reportsNode, CfgItem.psacdataspc, co.GetPSACName(PSACType.DataSPC));
                    fillChtItem(reportsNode, CfgItem.psacperformance, co.GetPSACName(PSACType.Performance));
                    // The date span passes 0 and null, so only the first bound is set.
                    fillChtItem(combinedAndMultData, CfgItem.mdtdatespan, co.MultDataTableDateSpan, 0, null);
                    // Match choices come from cfg.MultDataTraceOptions, and the entry passes true
                    // as the flag.
                    fillChtItem(combinedAndMultData, CfgItem.mdtmatch, co.MultDataTableMatch, true, cfg.MultDataTraceOptions());
                    fillChtItem(multDataNode, CfgItem.mdtcolumns, co.MultDataTableColumns, true, DRANERELStrings.SplitPipes(CfgStr.mdtcolumnitems));
                    fillChtItem(multDataNode, CfgItem.mdtrow, co.MultDataTableRow);
                    fillChtItem(performanceChartNode, CfgItem.perfchtshowdata, co.PerfChtShowData);
                    fillChtItem(performanceChartNode, CfgItem.perfchtgraph, co.PerfChtGraph, false, DRANERELStrings.SplitPipes(CfgStr.perfchtgraphitems));
                    fillChtItem(performanceChartNode, CfgItem.perfchtvalue, co.PerfChtValue);
                    fillChtItem(performanceChartNode, CfgItem.perfchtboxvalues, co.PerfChtBoxValues);
                    fillChtItem(performanceChartNode, CfgItem.perfchtshowall, co.PerfChtShowAll);
                    fillChtItem(performanceChartNode, CfgItem.perfchtdispspecvalues, co.PerfChtDispSpecValues);
                    // The RTF border group is created here, after the other spc groups, so it
                    // comes after them among the Charts group's children.
                    TreeNode rtfMinMaxNode = GetOrCreateNode(chartsNode, CfgStr.rtfborder);
                    // The border mode is cast to int, matching the int values that the other
                    // choice-list entries pass.
                    fillChtItem(rtfMinMaxNode, CfgItem.rtfbordermode, (int)(co.RTFBorderMode), false, DRANERELStrings.SplitPipes(CfgStr.rtfbordermodeoptions));
                    fillChtItem(rtfMinMaxNode, CfgItem.rtfborderrecordcount, co.RTFBorderRecordsToInclude);
                    fillChtItem(rtfMinMaxNode, CfgItem.rtfborderwidth, co.RTFBorderWidth);
                }
                else
                {
                    // The DMS branch adds Pareto, DPU and OEE groups under Charts, along with
                    // DMS-specific titles, limits and reports.
                    TreeNode paretoNode = GetOrCreateNode(chartsNode, ChartStr.ParetoChartHeader);
                    TreeNode dpuChartNode = GetOrCreateNode(chartsNode, ChartStr.DPUChartHeader);
                    TreeNode oeeChartOptions = GetOrCreateNode(chartsNode, ChartStr.OEEChartOptionsHeader);
                    fillChtItem(titlesNode, CfgItem.ordlabelsemail, co.GetLabel(Labels.EmailTitle));
                    fillChtItem(titlesNode, CfgItem.ordlabelsscreen, co.GetLabel(Labels.ScreenTitle));
                    fillChtItem(limitLabelsNode, CfgItem.defectspareto, co.GetLabel(Labels.ParetoLabel));
                    fillChtItem(limitLabelsNode, CfgItem.stackfaultspareto, co.GetLabel(Labels.ParetoStackLabel));
                    fillChtItem(dpuChartNode, CfgItem.dpubar, co.DPUBar);
                    // The DPU data choices insert the abbreviated NCU label and the plural defect
                    // label.
                    fillChtItem(dpuChartNode, CfgItem.dpudata, co.DPUData, false, DRANERELStrings.SplitPipes(DRANERELStrings.GetResourceString(CfgStr.dpudataitems, cfg.GetStr(CfgItem.nculabel_abv), cfg.GetStr(CfgItem.dfctlabel_p))));
                    fillChtItem(dpuChartNode, CfgItem.dpucostbar, co.DPUCostBar);
                    fillChtItem(dpuChartNode, CfgItem.dpudispvals, co.DPUDisplayValues);
                    fillChtItem(LimitLinesNode, CfgItem.atrlimits, co.GetLimits(Limits.AtrLim), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.atrlimititemsP2, cfg.GetStr(CfgItem.ctrllabel), cfg.GetStr(CfgItem.gatelabel))));
                    fillChtItem(LimitLinesNode, CfgItem.dpulimits, co.GetLimits(Limits.DPULim), true, DRANERELStrings.SplitPipes(string.Format(CfgStr.dpulimititemsP1, cfg.GetStr(CfgItem.ctrllabel))));
                    // OEE chart limits use a fixed choice list with no label formatting.
                    fillChtItem(LimitLinesNode, CfgItem.oeechartlimits, co.OEEChcartLimits, true, DRANERELStrings.SplitPipes(CfgStr.oeechartlimitsitems));
                    fillChtItem(paretoNode, CfgItem.displayparetovalues, co.DisplayParetoValues);
                    fillChtItem(dpuChartNode, CfgItem.logdpuaxis, co.LogDPUAxis);
                    fillChtItem(dpuChartNode, CfgItem.tenx, co.TenX);
                    fillChtItem(dpuChartNode, CfgItem.ylab, co.YAxisLabel, false, DRANERELStrings.SplitPipes(CfgStr.ylabitems));
                    fillChtItem(reportsNode, CfgItem.psacdpu, co.GetPSACName(PSACType.DPU));
                    fillChtItem(reportsNode, CfgItem.psaccontroldms, co.GetPSACName(PSACType.ControlDMS));
                    fillChtItem(reportsNode, CfgItem.psacoee, co.GetPSACName(PSACType.OEE));
                    fillChtItem(reportsNode, CfgItem.psacpareto, co.GetPSACName(PSACType.Pareto));
                    fillChtItem(reportsNode, CfgItem.psacdatadms, co.GetPSACName(PSACType.DataDMS));
                    fillChtItem(paretoNode, CfgItem.paretobarorientation, co.ParetoBarOrientation, false, DRANERELStrings.SplitPipes(CfgStr.paretobarorientationitems));
                    // The maximum number of categories is limited to 0 to 100.
                    fillChtItem(paretoNode, CfgItem.maxcats, co.MaxCats, 0, 100);
                    fillChtItem(paretoNode, CfgItem.paretohideother, co.ParetoHideOther);
                    fillChtItem(paretoNode, CfgItem.paretocumulativelineon, co.ParetoCumulativeLineOn);
                    fillChtItem(oeeChartOptions, CfgItem.oeecoloroptions, co.OEEColorOptions, false, DRANERELStrings.SplitPipes(CfgStr.oeecoloroptionsitems));
                    fillChtItem(oeeChartOptions, CfgItem.oeescalelower, co.OEEScaleLower);
                    fillChtItem(oeeChartOptions, CfgItem.oeescaleupper, co.OEEScaleUpper);
                    fillChtItem(oeeChartOptions, CfgItem.oeedispvals, co.OEEDispVals);
                    fillChtItem(oeeChartOptions, CfgItem.oeedispbars, co.OEEDispBars);
                    fillChtItem(oeeChartOptions, CfgItem.oeecolorabove, co.OEEColorAbove);
                    fillChtItem(oeeChartOptions, CfgItem.oeecolorbetween, co.OEEColorBetween);
                    fillChtItem(oeeChartOptions, CfgItem.oeecolorbelow, co.OEEColorBelow);
                    // OEE top-N allows -100 to 100, the only range here that starts below zero.
                    fillChtItem(oeeChartOptions, CfgItem.oeetopn, co.OEETopN, -100, 100);
                    // The eight OEE targets are added as goal and accept pairs: overall, then the
                    // A, P and Q variants.
                    TreeNode oeeGoalAndAcceptValues = GetOrCreateNode(oeeChartOptions, ChartStr.OEEGoalandAcceptValuesHeader);
                    fillChtItem(oeeGoalAndAcceptValues, CfgItem.oeegoal, co.GetOEETarget(OEETarget.OEEGoal));
                    fillChtItem(oeeGoalAndAcceptValues, CfgItem.oeeaccept, co.GetOEETarget(OEETarget.OEEAccept));
                    fillChtItem(oeeGoalAndAcceptValues, CfgItem.oeegoala, co.GetOEETarget(OEETarget.OEEGoalA));
                    fillChtItem(oeeGoalAndAcceptValues, CfgItem.oeeaccepta, co.GetOEETarget(OEETarget.OEEAcceptA));
                    fillChtItem(oeeGoalAndAcceptValues, CfgItem.oeegoalp, co.GetOEETarget(OEETarget.OEEGoalP));
                    fillChtItem(oeeGoalAndAcceptValues, CfgItem.oeeacceptp, co.GetOEETarget(OEETarget.OEEAcceptP));
                    fillChtItem(oeeGoalAndAcceptValues, CfgItem.oeegoalq, co.GetOEETarget(OEETarget.OEEGoalQ));
                    fillChtItem(oeeGoalAndAcceptValues, CfgItem.oeeacceptq, co.GetOEETarget(OEETarget.OEEAcceptQ));
                }
            }
            else
            {
                // The save-skin button is hidden whenever the chart overrides section is not
                // built. This method never sets it back to visible.
                saveSkinBtn.Visible = false;
            }
            // Uses the same conditions as showChtConfig, except that the last check is the
            // StdOverride HIL entry instead of parcfgrecord.
            bool showStd = !ChartSkinOverride && !options.ParetoSPC && options.Mode != RetrDlgOptions.RetrMode.PairedSampleXAxis
                && options.Mode != RetrDlgOptions.RetrMode.PairedSampleYAxis && hil.Visible(HILType.StdOverride);

            if (showStd)
            {
                // The standard-overrides root node uses StdOverrides as both its key and its text.
                // Its entries use the "Std_" prefix instead of "Retr_".
                TreeNode StdGrp = tvSettings.Nodes.Add(StdStr.StdOverrides, StdStr.StdOverrides);
                if (spc)
                {
                    // The limits, variable and scaling groups are added by text only, so none of
                    // them has a key.
                    TreeNode limitsNode = StdGrp.Nodes.Add(StdStr.Limits);
                    // Most standard entries pass no value, so fillItem's defaults apply.
                    fillItem(limitsNode, "Std_" + VStdItem.INDUG.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.ControlUpperComp.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.INDLG.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.ControlLowerComp.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.SUBUG.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.SUBLG.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.RNGUG.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.RNGLG.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.INDUS.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.SpecUpperComp.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.INDLS.ToString());
                    fillItem(limitsNode, "Std_" + VStdItem.SpecLowerComp.ToString());
                    TreeNode variableNode = StdGrp.Nodes.Add(StdStr.StdVar);
                    fillItem(variableNode, "Std_" + VStdItem.BarSize.ToString());
                    fillItem(variableNode, "Std_" + VStdItem.BarSizeSS.ToString());
                    fillItem(variableNode, "Std_" + VStdItem.SigmaTotal.ToString());
                    fillItem(variableNode, "Std_" + VStdItem.SigmaWithin.ToString());
                    TreeNode scalingNode = StdGrp.Nodes.Add(StdStr.Scaling);
                    fillItem(scalingNode, "Std_" + VStdItem.SigmaCountDPM.ToString());
                    fillItem(scalingNode, "Std_" + VStdItem.SigmaCountOPPM.ToString());
                    fillItem(scalingNode, "Std_" + VStdItem.SigmaCount.ToString());
                    fillItem(StdGrp, "Std_" + VStdItem.MEASUNIT.ToString());
                    fillItem(StdGrp, "Std_" + VStdItem.DataForRoundingMetric.ToString());
                    fillItem(StdGrp, "Std_" + VStdItem.DataForRoundingMetricOld.ToString());
                    fillItem(StdGrp, "Std_" + VStdItem.DataForRoundingMetricP.ToString());
                    fillItem(StdGrp, "Std_" + VStdItem.PackID.ToString());
                    // The starting value is 2 with a three-item list. If the value indexes the
                    // list from zero, the entry starts at NotSet. VarDet below uses the same idea,
                    // 3 with a four-item list.
                    fillItem(StdGrp, "Std_" + VStdItem.Unit.ToString(), 2, false, new string[] { StatsStr.English, StatsStr.Metric, Properties.Resources.NotSet });
                    fillItem(StdGrp, "Std_" + VStdItem.ResourceID.ToString());
                    fillItem(StdGrp, "Std_" + VStdItem.VarDet.ToString(), 3, false, new string[] { StatsStr.Range, StatsStr.MovingRange, StatsStr.Sigma, Properties.Resources.NotSet });
                    // UserFill7 starts at -1.0 instead of the default value.
                    fillItem(StdGrp, "Std_" + VStdItem.UserFill7.ToString(), -1.0);
                    fillItem(StdGrp, "Std_" + VStdItem.TimeStamp.ToString());
                    fillItem(StdGrp, "Std_" + VStdItem.DataForRounding.ToString());
                    // VFlag starts at 0, passes true as the flag, and inserts the control label
                    // into its choice list.
                    fillItem(StdGrp, "Std_" + VStdItem.VFlag.ToString(), 0, true, DRANERELStrings.SplitPipes(DRANERELStrings.GetResourceString(StdStr.VFlagOptions, cfg.GetStr(CfgItem.ctrllabel))));
                    fillItem(StdGrp, "Std_" + VStdItem.BatchSize.ToString());
                    fillItem(StdGrp, "Std_" + VStdItem.Labels.ToString());
                }
                else
                {
                    // None of the DMS standard entries passes a value, so every one of them relies
                    // on fillItem's defaults.
                    fillItem(StdGrp, "Std_" + DStdItem.TargetCost.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.ParetoCounts.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.NUMOPP.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.TargetThroughput.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.AvgYield.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.TMS1.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.TMS2.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.PassOrFail.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.GYIELD.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.AYIELD.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.Store.ToString());
                    fillItem(StdGrp, "Std_" + DStdItem.SampleCost.ToString());
                }
            }
            // Ends the update started at the top, so the tree repaints once with all added nodes.
            tvSettings.EndUpdate();
        }
        #endregion
    }
}
