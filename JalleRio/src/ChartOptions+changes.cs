/*
 * Lists the chart and table display settings whose current values differ from the values held in
 * cfg, as one text block. Changes goes through a fixed sequence of settings. For each one it
 * fetches the stored value with the cfg getter that matches the field's type (GetBool, GetInt,
 * GetLong, GetStr, GetColor, GetFont, GetDashStyle or GetHatchStyle) and appends an entry only
 * when the two differ. The spc field switches between two partly different sets of settings, and a
 * large shared set is compared whatever its value. The method assigns to nothing but its own local
 * string, and its output depends on the fields and cfg both being filled before the call.
 */
namespace JalleRio
{
    public partial class ChartOptions
    {
        /// <summary>
        /// Returns the empty string when every compared setting matches its stored value. Otherwise
        /// it returns one entry per differing setting: a CR LF pair, the setting's CfgItem text, a
        /// tab, then the current value. Each entry starts with the line break rather than ending
        /// with one, so a non-empty result always begins with "\r\n" and has no trailing break. For
        /// example, if only xGrid is true while cfg holds false for CfgItem.xgrid, the result is
        /// "\r\n" + CfgItem.xgrid.ToString() + "\t" + "True".
        /// </summary>
        public string Changes()
        {
            // Accumulator for all entries. No header or separator is ever added, so the result
            // stays empty exactly when no compared setting differs. cfg and each collection read
            // below must be non-null before the call, since member access on a null reference
            // throws NullReferenceException at the first check that reaches it.
            string rtn = string.Empty;
            // Put in front of each entry instead of after it, so splitting a result such as
            // "\r\nA\r\nB" on this separator gives an empty first element followed by one element
            // per changed setting.
            string eol = "\r\n";
            // Separates a setting's name from its value within one entry. Label values further
            // down are appended as they are, so any tab a label contains also ends up inside its
            // entry.
            string tab = "\t";
            // First spc-dependent block. When spc is true these settings are compared and the else
            // block is skipped; when it is false the reverse happens. A setting from the inactive
            // group is never reported, however much it differs from cfg.
            if (spc)
            {
                // Each check fetches the stored value with the getter matching the field's type
                // (GetBool here) and appends only on inequality. bool.ToString writes the current
                // value as "True" or "False".
                if (showmultcapdata != cfg.GetBool(CfgItem.showmultcapdata))
                    rtn += eol + CfgItem.showmultcapdata.ToString() + tab + showmultcapdata.ToString();
                if (doAnchorLines != cfg.GetBool(CfgItem.anchorline))
                    rtn += eol + CfgItem.anchorline.ToString() + tab + doAnchorLines.ToString();
                if (doPartLines != cfg.GetBool(CfgItem.partline))
                    rtn += eol + CfgItem.partline.ToString() + tab + doPartLines.ToString();
                if (cusumC1C2 != cfg.GetBool(CfgItem.cusumc1c2))
                    rtn += eol + CfgItem.cusumc1c2.ToString() + tab + cusumC1C2.ToString();
                if (controlDrawBarChart != cfg.GetBool(CfgItem.controldrawbarchart))
                    rtn += eol + CfgItem.controldrawbarchart.ToString() + tab + controlDrawBarChart.ToString();
                if (controlDrawIndData != cfg.GetBool(CfgItem.controldrawinddata))
                    rtn += eol + CfgItem.controldrawinddata.ToString() + tab + controlDrawIndData.ToString();
                if (controlDrawRangeChart != cfg.GetBool(CfgItem.controldrawrangechart))
                    rtn += eol + CfgItem.controldrawrangechart.ToString() + tab + controlDrawRangeChart.ToString();
                if (combinedMean != cfg.GetBool(CfgItem.combinedmean))
                    rtn += eol + CfgItem.combinedmean.ToString() + tab + combinedMean.ToString();
                // Integer settings start to mix with the booleans here. Each is written with its
                // default ToString, so a sigmaStripesBasedOn of 2 against a stored 1 adds an entry
                // ending in a tab and "2".
                if (sigmaStripesBasedOn != cfg.GetInt(CfgItem.sigmastripesbasedon))
                    rtn += eol + CfgItem.sigmastripesbasedon.ToString() + tab + sigmaStripesBasedOn.ToString();
                if (combinedChart != cfg.GetInt(CfgItem.combinedchart))
                    rtn += eol + CfgItem.combinedchart.ToString() + tab + combinedChart.ToString();
                if (combinedX != cfg.GetInt(CfgItem.combinedx))
                    rtn += eol + CfgItem.combinedx.ToString() + tab + combinedX.ToString();
                if (combinedR != cfg.GetInt(CfgItem.combinedr))
                    rtn += eol + CfgItem.combinedr.ToString() + tab + combinedR.ToString();
                if (multcapgraph != cfg.GetInt(CfgItem.multcapgraph))
                    rtn += eol + CfgItem.multcapgraph.ToString() + tab + multcapgraph.ToString();
                if (multcapvalue != cfg.GetInt(CfgItem.multcapvalue))
                    rtn += eol + CfgItem.multcapvalue.ToString() + tab + multcapvalue.ToString();
                if (multcapboxvalues != cfg.GetBool(CfgItem.multcapboxvalues))
                    rtn += eol + CfgItem.multcapboxvalues.ToString() + tab + multcapboxvalues.ToString();
                if (multcapshowall != cfg.GetBool(CfgItem.multcapshowall))
                    rtn += eol + CfgItem.multcapshowall.ToString() + tab + multcapshowall.ToString();
                if (multchart != cfg.GetInt(CfgItem.multchart))
                    rtn += eol + CfgItem.multchart.ToString() + tab + multchart.ToString();
                if (mdtcolumns != cfg.GetInt(CfgItem.mdtcolumns))
                    rtn += eol + CfgItem.mdtcolumns.ToString() + tab + mdtcolumns.ToString();
                if (mdtdatespan != cfg.GetInt(CfgItem.mdtdatespan))
                    rtn += eol + CfgItem.mdtdatespan.ToString() + tab + mdtdatespan.ToString();
                // mdtmatch is the one setting in this method read back with GetLong, so its stored
                // value is fetched as a 64-bit number before the comparison.
                if (mdtmatch != cfg.GetLong(CfgItem.mdtmatch))
                    rtn += eol + CfgItem.mdtmatch.ToString() + tab + mdtmatch.ToString();
                if (mdtrow != cfg.GetBool(CfgItem.mdtrow))
                    rtn += eol + CfgItem.mdtrow.ToString() + tab + mdtrow.ToString();
                if (perfchtshowdata != cfg.GetBool(CfgItem.perfchtshowdata))
                    rtn += eol + CfgItem.perfchtshowdata.ToString() + tab + perfchtshowdata.ToString();
                if (perfchtgraph != cfg.GetInt(CfgItem.perfchtgraph))
                    rtn += eol + CfgItem.perfchtgraph.ToString() + tab + perfchtgraph.ToString();
                if (perfchtvalue != cfg.GetInt(CfgItem.perfchtvalue))
                    rtn += eol + CfgItem.perfchtvalue.ToString() + tab + perfchtvalue.ToString();
                if (perfchtdisplayspecvalues != cfg.GetBool(CfgItem.perfchtdispspecvalues))
                    rtn += eol + CfgItem.perfchtdispspecvalues.ToString() + tab + perfchtdisplayspecvalues.ToString();
                if (perfchtboxvalues != cfg.GetBool(CfgItem.perfchtboxvalues))
                    rtn += eol + CfgItem.perfchtboxvalues.ToString() + tab + perfchtboxvalues.ToString();
                if (perfchtshowall != cfg.GetBool(CfgItem.perfchtshowall))
                    rtn += eol + CfgItem.perfchtshowall.ToString() + tab + perfchtshowall.ToString();
                // Last check of the spc-only group of plain settings. The boolean here is reported
                // like the others, as "True" or "False" after the tab.
                if (colordatawithrtf != cfg.GetBool(CfgItem.colordatawithrtf))
                    rtn += eol + CfgItem.colordatawithrtf.ToString() + tab + colordatawithrtf.ToString();
            }
            else
            {
                // Settings compared only when spc is false. dmsCost is read with GetInt; the other
                // seven in this group are read with GetBool.
                if (dmsCost != cfg.GetInt(CfgItem.dmscost))
                    rtn += eol + CfgItem.dmscost.ToString() + tab + dmsCost.ToString();
                if (dpubar != cfg.GetBool(CfgItem.dpubar))
                    rtn += eol + CfgItem.dpubar.ToString() + tab + dpubar.ToString();
                if (dpucostbar != cfg.GetBool(CfgItem.dpucostbar))
                    rtn += eol + CfgItem.dpucostbar.ToString() + tab + dpucostbar.ToString();
                if (dpudispvals != cfg.GetBool(CfgItem.dpudispvals))
                    rtn += eol + CfgItem.dpudispvals.ToString() + tab + dpudispvals.ToString();
                if (logDPUAxis != cfg.GetBool(CfgItem.logdpuaxis))
                    rtn += eol + CfgItem.logdpuaxis.ToString() + tab + logDPUAxis.ToString();
                if (tenX != cfg.GetBool(CfgItem.tenx))
                    rtn += eol + CfgItem.tenx.ToString() + tab + tenX.ToString();
                if (paretohideother != cfg.GetBool(CfgItem.paretohideother))
                    rtn += eol + CfgItem.paretohideother.ToString() + tab + paretohideother.ToString();
                if (paretocumulativelineon != cfg.GetBool(CfgItem.paretocumulativelineon))
                    rtn += eol + CfgItem.paretocumulativelineon.ToString() + tab + paretocumulativelineon.ToString();
            }
            // From here to the next spc test every setting is compared in both modes, so these
            // entries can appear whatever spc holds.
            if (skipNoData != cfg.GetBool(CfgItem.skipnodata))
                rtn += eol + CfgItem.skipnodata.ToString() + tab + skipNoData.ToString();
            if (skipNoDataMultCharts != cfg.GetBool(CfgItem.skipnodatamultcharts))
                rtn += eol + CfgItem.skipnodatamultcharts.ToString() + tab + skipNoDataMultCharts.ToString();
            if (displayParetoValues != cfg.GetBool(CfgItem.displayparetovalues))
                rtn += eol + CfgItem.displayparetovalues.ToString() + tab + displayParetoValues.ToString();
            if (xGrid != cfg.GetBool(CfgItem.xgrid))
                rtn += eol + CfgItem.xgrid.ToString() + tab + xGrid.ToString();
            if (yGrid != cfg.GetBool(CfgItem.ygrid))
                rtn += eol + CfgItem.ygrid.ToString() + tab + yGrid.ToString();
            if (showMarkers != cfg.GetBool(CfgItem.showmarkers))
                rtn += eol + CfgItem.showmarkers.ToString() + tab + showMarkers.ToString();
            if (controlShowDataTable != cfg.GetBool(CfgItem.controlshowdatatable))
                rtn += eol + CfgItem.controlshowdatatable.ToString() + tab + controlShowDataTable.ToString();
            if (controlScrollData != cfg.GetBool(CfgItem.controlscrolldata))
                rtn += eol + CfgItem.controlscrolldata.ToString() + tab + controlScrollData.ToString();
            if (showStats != cfg.GetBool(CfgItem.showstats))
                rtn += eol + CfgItem.showstats.ToString() + tab + showStats.ToString();
            if (bar3D != cfg.GetBool(CfgItem.bar3d))
                rtn += eol + CfgItem.bar3d.ToString() + tab + bar3D.ToString();
            // Integer display settings begin here. For example, a maxCats of 12 against a stored
            // 10 adds an entry made of the line break, CfgItem.maxcats.ToString(), a tab and "12".
            if (maxCats != cfg.GetInt(CfgItem.maxcats))
                rtn += eol + CfgItem.maxcats.ToString() + tab + maxCats.ToString();
            if (xLab != cfg.GetInt(CfgItem.xlab))
                rtn += eol + CfgItem.xlab.ToString() + tab + xLab.ToString();
            // dispSegments is compared with the string GetStr returns for CfgItem.dateformat, and
            // a mismatch is written under the dateformat key with dispSegments' own ToString() as
            // the value.
            if (dispSegments != cfg.GetStr(CfgItem.dateformat))
                rtn += eol + CfgItem.dateformat.ToString() + tab + dispSegments.ToString();
            // The trace, label and tick settings that follow are plain integer comparisons with no
            // mode dependence, written in the order checked.
            if (traceLabel != cfg.GetInt(CfgItem.tracelabel))
                rtn += eol + CfgItem.tracelabel.ToString() + tab + traceLabel.ToString();
            if (traceLen != cfg.GetInt(CfgItem.tracelen))
                rtn += eol + CfgItem.tracelen.ToString() + tab + traceLen.ToString();
            if (yLab != cfg.GetInt(CfgItem.ylab))
                rtn += eol + CfgItem.ylab.ToString() + tab + yLab.ToString();
            if (smartLimits != cfg.GetInt(CfgItem.smartlimits))
                rtn += eol + CfgItem.smartlimits.ToString() + tab + smartLimits.ToString();
            if (traceStyle != cfg.GetInt(CfgItem.tracestyle))
                rtn += eol + CfgItem.tracestyle.ToString() + tab + traceStyle.ToString();
            if (tickStyle != cfg.GetInt(CfgItem.tickstyle))
                rtn += eol + CfgItem.tickstyle.ToString() + tab + tickStyle.ToString();
            if (labelAngle != cfg.GetInt(CfgItem.labelangle))
                rtn += eol + CfgItem.labelangle.ToString() + tab + labelAngle.ToString();
            if (labelFrequency != cfg.GetInt(CfgItem.labelfrequency))
                rtn += eol + CfgItem.labelfrequency.ToString() + tab + labelFrequency.ToString();
            if (scrollQuantity != cfg.GetInt(CfgItem.scrollquantity))
                rtn += eol + CfgItem.scrollquantity.ToString() + tab + scrollQuantity.ToString();
            // dpudata and paretobarorientation are compared in both modes, unlike the dpu and
            // pareto booleans that are checked only when spc is false.
            if (dpudata != cfg.GetInt(CfgItem.dpudata))
                rtn += eol + CfgItem.dpudata.ToString() + tab + dpudata.ToString();
            if (paretobarorientation != cfg.GetInt(CfgItem.paretobarorientation))
                rtn += eol + CfgItem.paretobarorientation.ToString() + tab + paretobarorientation.ToString();
            // markerPri is checked against the string stored under CfgItem.markerpri and reported
            // through its own ToString().
            if (markerPri != cfg.GetStr(CfgItem.markerpri))
                rtn += eol + CfgItem.markerpri.ToString() + tab + markerPri.ToString();
            // dataPattern is compared with the value from GetHatchStyle. Its ToString() gives the
            // HatchStyle member name rather than the number behind it, so the entry carries a name
            // after the tab.
            if (dataPattern != cfg.GetHatchStyle(CfgItem.datapattern))
                rtn += eol + CfgItem.datapattern.ToString() + tab + dataPattern.ToString();
            // Label texts begin here and are appended directly with no ToString call. C# string
            // concatenation treats a null operand as empty, so a null label that differs from the
            // stored text yields an entry with nothing after the tab. Title1 is compared with the
            // printtitle key in both modes.
            if (labels[Labels.Title1] != cfg.GetStr(CfgItem.printtitle))
                rtn += eol + CfgItem.printtitle.ToString() + tab + labels[Labels.Title1];
            // Title2 and Title3 are compared against different stored keys in the two modes: the
            // spc keys here and the dms keys in the else branch. The same label can therefore be
            // reported under title2spc or under title2dms, depending on spc.
            if (spc)
            {
                if (labels[Labels.Title2] != cfg.GetStr(CfgItem.title2spc))
                    rtn += eol + CfgItem.title2spc.ToString() + tab + labels[Labels.Title2];
                if (labels[Labels.Title3] != cfg.GetStr(CfgItem.title3spc))
                    rtn += eol + CfgItem.title3spc.ToString() + tab + labels[Labels.Title3];
                // The spec, individual-limit and anchor labels are compared only in spc mode; when
                // spc is false they are not looked at at all.
                if (labels[Labels.LSLabel] != cfg.GetStr(CfgItem.lslabel))
                    rtn += eol + CfgItem.lslabel.ToString() + tab + labels[Labels.LSLabel];
                if (labels[Labels.USLabel] != cfg.GetStr(CfgItem.uslabel))
                    rtn += eol + CfgItem.uslabel.ToString() + tab + labels[Labels.USLabel];
                if (labels[Labels.MSLabel] != cfg.GetStr(CfgItem.mslabel))
                    rtn += eol + CfgItem.mslabel.ToString() + tab + labels[Labels.MSLabel];
                if (labels[Labels.LILabel] != cfg.GetStr(CfgItem.lilabel))
                    rtn += eol + CfgItem.lilabel.ToString() + tab + labels[Labels.LILabel];
                if (labels[Labels.UILabel] != cfg.GetStr(CfgItem.uilabel))
                    rtn += eol + CfgItem.uilabel.ToString() + tab + labels[Labels.UILabel];
                if (labels[Labels.MILabel] != cfg.GetStr(CfgItem.milabel))
                    rtn += eol + CfgItem.milabel.ToString() + tab + labels[Labels.MILabel];
                if (labels[Labels.Anchor] != cfg.GetStr(CfgItem.anchorlabel))
                    rtn += eol + CfgItem.anchorlabel.ToString() + tab + labels[Labels.Anchor];
            }
            else
            {
                // When spc is false only the two titles are checked in this group, each against
                // its dms key.
                if (labels[Labels.Title2] != cfg.GetStr(CfgItem.title2dms))
                    rtn += eol + CfgItem.title2dms.ToString() + tab + labels[Labels.Title2];
                if (labels[Labels.Title3] != cfg.GetStr(CfgItem.title3dms))
                    rtn += eol + CfgItem.title3dms.ToString() + tab + labels[Labels.Title3];
            }
            // The control and gate limit labels and the two labels after them are compared in both
            // modes, each against its own single key.
            if (labels[Labels.LCLabel] != cfg.GetStr(CfgItem.lclabel))
                rtn += eol + CfgItem.lclabel.ToString() + tab + labels[Labels.LCLabel];
            if (labels[Labels.UCLabel] != cfg.GetStr(CfgItem.uclabel))
                rtn += eol + CfgItem.uclabel.ToString() + tab + labels[Labels.UCLabel];
            if (labels[Labels.MCLabel] != cfg.GetStr(CfgItem.mclabel))
                rtn += eol + CfgItem.mclabel.ToString() + tab + labels[Labels.MCLabel];
            if (labels[Labels.LGLabel] != cfg.GetStr(CfgItem.lglabel))
                rtn += eol + CfgItem.lglabel.ToString() + tab + labels[Labels.LGLabel];
            if (labels[Labels.UGLabel] != cfg.GetStr(CfgItem.uglabel))
                rtn += eol + CfgItem.uglabel.ToString() + tab + labels[Labels.UGLabel];
            if (labels[Labels.MGLabel] != cfg.GetStr(CfgItem.mglabel))
                rtn += eol + CfgItem.mglabel.ToString() + tab + labels[Labels.MGLabel];
            // DefectsLabel is compared with the dfctlabel_p key and NCULabelAbv with the
            // nculabel_abv key, and each is reported under that key.
            if (labels[Labels.DefectsLabel] != cfg.GetStr(CfgItem.dfctlabel_p))
                rtn += eol + CfgItem.dfctlabel_p.ToString() + tab + labels[Labels.DefectsLabel];
            if (labels[Labels.NCULabelAbv] != cfg.GetStr(CfgItem.nculabel_abv))
                rtn += eol + CfgItem.nculabel_abv.ToString() + tab + labels[Labels.NCULabelAbv];
            // Chart colours come next, with the spc-only ones first. Every differing colour in the
            // method is written through DRANERELStrings.ColorAsString with true as the second
            // argument, so all colour entries share one text form.
            if (spc)
            {
                // The comparison uses the colour type's own != operator. Fonts further down use
                // sameFont instead.
                if (chartColors[ChartColors.CuSumBar] != cfg.GetColor(CfgItem.chartcolorcusumbar))
                    rtn += eol + CfgItem.chartcolorcusumbar.ToString() + tab + DRANERELStrings.ColorAsString(chartColors[ChartColors.CuSumBar], true);
                if (chartColors[ChartColors.C1C2Zone] != cfg.GetColor(CfgItem.chartcolorc1c2zone))
                    rtn += eol + CfgItem.chartcolorc1c2zone.ToString() + tab + DRANERELStrings.ColorAsString(chartColors[ChartColors.C1C2Zone], true);
                if (chartColors[ChartColors.Zone1] != cfg.GetColor(CfgItem.chartcolorzone1))
                    rtn += eol + CfgItem.chartcolorzone1.ToString() + tab + DRANERELStrings.ColorAsString(chartColors[ChartColors.Zone1], true);
                if (chartColors[ChartColors.Zone2] != cfg.GetColor(CfgItem.chartcolorzone2))
                    rtn += eol + CfgItem.chartcolorzone2.ToString() + tab + DRANERELStrings.ColorAsString(chartColors[ChartColors.Zone2], true);
                if (chartColors[ChartColors.Zone3] != cfg.GetColor(CfgItem.chartcolorzone3))
                    rtn += eol + CfgItem.chartcolorzone3.ToString() + tab + DRANERELStrings.ColorAsString(chartColors[ChartColors.Zone3], true);
            }
            // The background, data and the two data-grid colours are compared in both modes, after
            // the spc-only colours.
            if (chartColors[ChartColors.Background] != cfg.GetColor(CfgItem.chartcolorbackground))
                rtn += eol + CfgItem.chartcolorbackground.ToString() + tab + DRANERELStrings.ColorAsString(chartColors[ChartColors.Background], true);
            if (chartColors[ChartColors.Data] != cfg.GetColor(CfgItem.chartcolordata))
                rtn += eol + CfgItem.chartcolordata.ToString() + tab + DRANERELStrings.ColorAsString(chartColors[ChartColors.Data], true);
            if (chartColors[ChartColors.DataGridEven] != cfg.GetColor(CfgItem.chartcolordatagrideven))
                rtn += eol + CfgItem.chartcolordatagrideven.ToString() + tab + DRANERELStrings.ColorAsString(chartColors[ChartColors.DataGridEven], true);
            if (chartColors[ChartColors.DataGridOdd] != cfg.GetColor(CfgItem.chartcolordatagridodd))
                rtn += eol + CfgItem.chartcolordatagridodd.ToString() + tab + DRANERELStrings.ColorAsString(chartColors[ChartColors.DataGridOdd], true);
            // Fonts are compared through sameFont rather than !=, and a mismatch is written with
            // DRANERELStrings.FontAsString(..., true). The three spc-only label fonts come first.
            if (spc)
            {
                // Because of the negation, an entry is added only when sameFont reports that the
                // current font and the stored one are not the same.
                if (!sameFont(chartFonts[ChartFonts.GrpLabels], cfg.GetFont(CfgItem.chartfontnamegrplabels)))
                    rtn += eol + CfgItem.chartfontnamegrplabels.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.GrpLabels], true);
                if (!sameFont(chartFonts[ChartFonts.SpecLabels], cfg.GetFont(CfgItem.chartfontnamespeclabels)))
                    rtn += eol + CfgItem.chartfontnamespeclabels.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.SpecLabels], true);
                if (!sameFont(chartFonts[ChartFonts.IndLimLabels], cfg.GetFont(CfgItem.chartfontnameindlimlabels)))
                    rtn += eol + CfgItem.chartfontnameindlimlabels.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.IndLimLabels], true);
            }
            // The remaining chart fonts, from the three titles through the data grid, are compared
            // in both modes.
            if (!sameFont(chartFonts[ChartFonts.Title1], cfg.GetFont(CfgItem.chartfontnametitle1)))
                rtn += eol + CfgItem.chartfontnametitle1.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.Title1], true);
            if (!sameFont(chartFonts[ChartFonts.Title2], cfg.GetFont(CfgItem.chartfontnametitle2)))
                rtn += eol + CfgItem.chartfontnametitle2.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.Title2], true);
            if (!sameFont(chartFonts[ChartFonts.Title3], cfg.GetFont(CfgItem.chartfontnametitle3)))
                rtn += eol + CfgItem.chartfontnametitle3.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.Title3], true);
            if (!sameFont(chartFonts[ChartFonts.ControlLabels], cfg.GetFont(CfgItem.chartfontnamecontrollabels)))
                rtn += eol + CfgItem.chartfontnamecontrollabels.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.ControlLabels], true);
            if (!sameFont(chartFonts[ChartFonts.GateLabels], cfg.GetFont(CfgItem.chartfontnamegatelabels)))
                rtn += eol + CfgItem.chartfontnamegatelabels.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.GateLabels], true);
            if (!sameFont(chartFonts[ChartFonts.XAxisLabels], cfg.GetFont(CfgItem.chartfontnamexaxislabels)))
                rtn += eol + CfgItem.chartfontnamexaxislabels.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.XAxisLabels], true);
            if (!sameFont(chartFonts[ChartFonts.YAxisLabels], cfg.GetFont(CfgItem.chartfontnameyaxislabels)))
                rtn += eol + CfgItem.chartfontnameyaxislabels.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.YAxisLabels], true);
            if (!sameFont(chartFonts[ChartFonts.AxisTitle], cfg.GetFont(CfgItem.chartfontnameaxistitle)))
                rtn += eol + CfgItem.chartfontnameaxistitle.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.AxisTitle], true);
            if (!sameFont(chartFonts[ChartFonts.AddText], cfg.GetFont(CfgItem.chartfontnameaddtext)))
                rtn += eol + CfgItem.chartfontnameaddtext.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.AddText], true);
            if (!sameFont(chartFonts[ChartFonts.DataLabels], cfg.GetFont(CfgItem.chartfontnamedatalabels)))
                rtn += eol + CfgItem.chartfontnamedatalabels.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.DataLabels], true);
            if (!sameFont(chartFonts[ChartFonts.DataGrid], cfg.GetFont(CfgItem.chartfontnamedatagrid)))
                rtn += eol + CfgItem.chartfontnamedatagrid.ToString() + tab + DRANERELStrings.FontAsString(chartFonts[ChartFonts.DataGrid], true);
            // Font colours use the same ChartFonts indexes as the fonts above but live in the
            // separate chartFontColors collection. A label's typeface and its colour are therefore
            // checked and reported as two independent entries.
            if (spc)
            {
                if (chartFontColors[ChartFonts.GrpLabels] != cfg.GetColor(CfgItem.chartfontcolorgrplabels))
                    rtn += eol + CfgItem.chartfontcolorgrplabels.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.GrpLabels], true);
                if (chartFontColors[ChartFonts.SpecLabels] != cfg.GetColor(CfgItem.chartfontcolorspeclabels))
                    rtn += eol + CfgItem.chartfontcolorspeclabels.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.SpecLabels], true);
                if (chartFontColors[ChartFonts.IndLimLabels] != cfg.GetColor(CfgItem.chartfontcolorindlimlabels))
                    rtn += eol + CfgItem.chartfontcolorindlimlabels.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.IndLimLabels], true);
            }
            // Font colours compared in both modes, in the same order as the fonts above, each
            // written through ColorAsString.
            if (chartFontColors[ChartFonts.Title1] != cfg.GetColor(CfgItem.chartfontcolortitle1))
                rtn += eol + CfgItem.chartfontcolortitle1.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.Title1], true);
            if (chartFontColors[ChartFonts.Title2] != cfg.GetColor(CfgItem.chartfontcolortitle2))
                rtn += eol + CfgItem.chartfontcolortitle2.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.Title2], true);
            if (chartFontColors[ChartFonts.Title3] != cfg.GetColor(CfgItem.chartfontcolortitle3))
                rtn += eol + CfgItem.chartfontcolortitle3.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.Title3], true);
            if (chartFontColors[ChartFonts.ControlLabels] != cfg.GetColor(CfgItem.chartfontcolorcontrollabels))
                rtn += eol + CfgItem.chartfontcolorcontrollabels.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.ControlLabels], true);
            if (chartFontColors[ChartFonts.GateLabels] != cfg.GetColor(CfgItem.chartfontcolorgatelabels))
                rtn += eol + CfgItem.chartfontcolorgatelabels.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.GateLabels], true);
            if (chartFontColors[ChartFonts.XAxisLabels] != cfg.GetColor(CfgItem.chartfontcolorxaxislabels))
                rtn += eol + CfgItem.chartfontcolorxaxislabels.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.XAxisLabels], true);
            if (chartFontColors[ChartFonts.YAxisLabels] != cfg.GetColor(CfgItem.chartfontcoloryaxislabels))
                rtn += eol + CfgItem.chartfontcoloryaxislabels.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.YAxisLabels], true);
            if (chartFontColors[ChartFonts.AxisTitle] != cfg.GetColor(CfgItem.chartfontcoloraxistitle))
                rtn += eol + CfgItem.chartfontcoloraxistitle.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.AxisTitle], true);
            if (chartFontColors[ChartFonts.AddText] != cfg.GetColor(CfgItem.chartfontcoloraddtext))
                rtn += eol + CfgItem.chartfontcoloraddtext.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.AddText], true);
            if (chartFontColors[ChartFonts.DataLabels] != cfg.GetColor(CfgItem.chartfontcolordatalabels))
                rtn += eol + CfgItem.chartfontcolordatalabels.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.DataLabels], true);
            if (chartFontColors[ChartFonts.DataGrid] != cfg.GetColor(CfgItem.chartfontcolordatagrid))
                rtn += eol + CfgItem.chartfontcolordatagrid.ToString() + tab + DRANERELStrings.ColorAsString(chartFontColors[ChartFonts.DataGrid], true);
            // Table settings follow, indexed by TableFonts. First come the fonts for Data,
            // StatList and StatTable, then their fore colours, back colours and alternate-colour
            // flags. Each group of three is compared in both modes.
            if (!sameFont(tableFonts[TableFonts.Data], cfg.GetFont(CfgItem.tablefontdata)))
                rtn += eol + CfgItem.tablefontdata.ToString() + tab + DRANERELStrings.FontAsString(tableFonts[TableFonts.Data], true);
            if (!sameFont(tableFonts[TableFonts.StatList], cfg.GetFont(CfgItem.tablefontstatlist)))
                rtn += eol + CfgItem.tablefontstatlist.ToString() + tab + DRANERELStrings.FontAsString(tableFonts[TableFonts.StatList], true);
            if (!sameFont(tableFonts[TableFonts.StatTable], cfg.GetFont(CfgItem.tablefontstattable)))
                rtn += eol + CfgItem.tablefontstattable.ToString() + tab + DRANERELStrings.FontAsString(tableFonts[TableFonts.StatTable], true);
            // Table fore colours are compared with != and written through ColorAsString, the same
            // form used for chart colours.
            if (tableForeColors[TableFonts.Data] != cfg.GetColor(CfgItem.tableforecolordata))
                rtn += eol + CfgItem.tableforecolordata.ToString() + tab + DRANERELStrings.ColorAsString(tableForeColors[TableFonts.Data], true);
            if (tableForeColors[TableFonts.StatList] != cfg.GetColor(CfgItem.tableforecolorstatlist))
                rtn += eol + CfgItem.tableforecolorstatlist.ToString() + tab + DRANERELStrings.ColorAsString(tableForeColors[TableFonts.StatList], true);
            if (tableForeColors[TableFonts.StatTable] != cfg.GetColor(CfgItem.tableforecolorstattable))
                rtn += eol + CfgItem.tableforecolorstattable.ToString() + tab + DRANERELStrings.ColorAsString(tableForeColors[TableFonts.StatTable], true);
            // Back colours are kept apart from fore colours, so changing one reports only its own
            // entry.
            if (tableBackColors[TableFonts.Data] != cfg.GetColor(CfgItem.tablebackcolordata))
                rtn += eol + CfgItem.tablebackcolordata.ToString() + tab + DRANERELStrings.ColorAsString(tableBackColors[TableFonts.Data], true);
            if (tableBackColors[TableFonts.StatList] != cfg.GetColor(CfgItem.tablebackcolorstatlist))
                rtn += eol + CfgItem.tablebackcolorstatlist.ToString() + tab + DRANERELStrings.ColorAsString(tableBackColors[TableFonts.StatList], true);
            if (tableBackColors[TableFonts.StatTable] != cfg.GetColor(CfgItem.tablebackcolorstattable))
                rtn += eol + CfgItem.tablebackcolorstattable.ToString() + tab + DRANERELStrings.ColorAsString(tableBackColors[TableFonts.StatTable], true);
            // The alternate-colour flags are booleans per table kind, fetched with GetBool and
            // written as "True" or "False".
            if (tableColorAlt[TableFonts.Data] != cfg.GetBool(CfgItem.tablecoloraltdata))
                rtn += eol + CfgItem.tablecoloraltdata.ToString() + tab + tableColorAlt[TableFonts.Data].ToString();
            if (tableColorAlt[TableFonts.StatList] != cfg.GetBool(CfgItem.tablecoloraltstatlist))
                rtn += eol + CfgItem.tablecoloraltstatlist.ToString() + tab + tableColorAlt[TableFonts.StatList].ToString();
            if (tableColorAlt[TableFonts.StatTable] != cfg.GetBool(CfgItem.tablecoloraltstattable))
                rtn += eol + CfgItem.tablecoloraltstattable.ToString() + tab + tableColorAlt[TableFonts.StatTable].ToString();
            // Line settings come as three parallel groups indexed by Lines: dash style, width and
            // colour. Each group is split the same way. Spec, IndLim, Part and Anchor are checked
            // only when spc is true, TenX only when it is false, and Data, Control, Gate,
            // HistoCurve, Axis and Grid in both modes.
            if (spc)
            {
                // Dash styles are compared with the value from GetDashStyle. They are written
                // through ToString(), which gives the DashStyle member name, not a number.
                if (lineTypes[Lines.Spec] != cfg.GetDashStyle(CfgItem.linetypespec))
                    rtn += eol + CfgItem.linetypespec.ToString() + tab + lineTypes[Lines.Spec].ToString();
                if (lineTypes[Lines.IndLim] != cfg.GetDashStyle(CfgItem.linetypeindlim))
                    rtn += eol + CfgItem.linetypeindlim.ToString() + tab + lineTypes[Lines.IndLim].ToString();
                if (lineTypes[Lines.Part] != cfg.GetDashStyle(CfgItem.linetypepart))
                    rtn += eol + CfgItem.linetypepart.ToString() + tab + lineTypes[Lines.Part].ToString();
                if (lineTypes[Lines.Anchor] != cfg.GetDashStyle(CfgItem.linetypeanchor))
                    rtn += eol + CfgItem.linetypeanchor.ToString() + tab + lineTypes[Lines.Anchor].ToString();
            }
            else
            {
                // TenX is the only line whose style, width and colour are compared solely when spc
                // is false.
                if (lineTypes[Lines.TenX] != cfg.GetDashStyle(CfgItem.linetypetenx))
                    rtn += eol + CfgItem.linetypetenx.ToString() + tab + lineTypes[Lines.TenX].ToString();
            }
            // The six shared line styles are compared in both modes, always in this order.
            if (lineTypes[Lines.Data] != cfg.GetDashStyle(CfgItem.linetypedata))
                rtn += eol + CfgItem.linetypedata.ToString() + tab + lineTypes[Lines.Data].ToString();
            if (lineTypes[Lines.Control] != cfg.GetDashStyle(CfgItem.linetypecontrol))
                rtn += eol + CfgItem.linetypecontrol.ToString() + tab + lineTypes[Lines.Control].ToString();
            if (lineTypes[Lines.Gate] != cfg.GetDashStyle(CfgItem.linetypegate))
                rtn += eol + CfgItem.linetypegate.ToString() + tab + lineTypes[Lines.Gate].ToString();
            if (lineTypes[Lines.HistoCurve] != cfg.GetDashStyle(CfgItem.linetypehistocurve))
                rtn += eol + CfgItem.linetypehistocurve.ToString() + tab + lineTypes[Lines.HistoCurve].ToString();
            if (lineTypes[Lines.Axis] != cfg.GetDashStyle(CfgItem.linetypeaxis))
                rtn += eol + CfgItem.linetypeaxis.ToString() + tab + lineTypes[Lines.Axis].ToString();
            if (lineTypes[Lines.Grid] != cfg.GetDashStyle(CfgItem.linetypegrid))
                rtn += eol + CfgItem.linetypegrid.ToString() + tab + lineTypes[Lines.Grid].ToString();
            // Line widths are integers fetched with GetInt. For example, a Spec width of 3 against
            // a stored 1 adds an entry ending in a tab and "3".
            if (spc)
            {
                if (lineWidths[Lines.Spec] != cfg.GetInt(CfgItem.linewidthspec))
                    rtn += eol + CfgItem.linewidthspec.ToString() + tab + lineWidths[Lines.Spec].ToString();
                if (lineWidths[Lines.IndLim] != cfg.GetInt(CfgItem.linewidthindlim))
                    rtn += eol + CfgItem.linewidthindlim.ToString() + tab + lineWidths[Lines.IndLim].ToString();
                if (lineWidths[Lines.Part] != cfg.GetInt(CfgItem.linewidthpart))
                    rtn += eol + CfgItem.linewidthpart.ToString() + tab + lineWidths[Lines.Part].ToString();
                if (lineWidths[Lines.Anchor] != cfg.GetInt(CfgItem.linewidthanchor))
                    rtn += eol + CfgItem.linewidthanchor.ToString() + tab + lineWidths[Lines.Anchor].ToString();
            }
            else
            {
                // Mirrors the TenX style check above, so in dms mode a TenX width change is
                // reported.
                if (lineWidths[Lines.TenX] != cfg.GetInt(CfgItem.linewidthtenx))
                    rtn += eol + CfgItem.linewidthtenx.ToString() + tab + lineWidths[Lines.TenX].ToString();
            }
            // The shared line widths are compared in both modes, in the same order as the shared
            // styles.
            if (lineWidths[Lines.Data] != cfg.GetInt(CfgItem.linewidthdata))
                rtn += eol + CfgItem.linewidthdata.ToString() + tab + lineWidths[Lines.Data].ToString();
            if (lineWidths[Lines.Control] != cfg.GetInt(CfgItem.linewidthcontrol))
                rtn += eol + CfgItem.linewidthcontrol.ToString() + tab + lineWidths[Lines.Control].ToString();
            if (lineWidths[Lines.Gate] != cfg.GetInt(CfgItem.linewidthgate))
                rtn += eol + CfgItem.linewidthgate.ToString() + tab + lineWidths[Lines.Gate].ToString();
            if (lineWidths[Lines.HistoCurve] != cfg.GetInt(CfgItem.linewidthhistocurve))
                rtn += eol + CfgItem.linewidthhistocurve.ToString() + tab + lineWidths[Lines.HistoCurve].ToString();
            if (lineWidths[Lines.Axis] != cfg.GetInt(CfgItem.linewidthaxis))
                rtn += eol + CfgItem.linewidthaxis.ToString() + tab + lineWidths[Lines.Axis].ToString();
            if (lineWidths[Lines.Grid] != cfg.GetInt(CfgItem.linewidthgrid))
                rtn += eol + CfgItem.linewidthgrid.ToString() + tab + lineWidths[Lines.Grid].ToString();
            // Line colours follow the same split and order as styles and widths, each written
            // through ColorAsString.
            if (spc)
            {
                if (lineColors[Lines.Spec] != cfg.GetColor(CfgItem.linecolorspec))
                    rtn += eol + CfgItem.linecolorspec.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.Spec], true);
                if (lineColors[Lines.IndLim] != cfg.GetColor(CfgItem.linecolorindlim))
                    rtn += eol + CfgItem.linecolorindlim.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.IndLim], true);
                if (lineColors[Lines.Part] != cfg.GetColor(CfgItem.linecolorpart))
                    rtn += eol + CfgItem.linecolorpart.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.Part], true);
                if (lineColors[Lines.Anchor] != cfg.GetColor(CfgItem.linecoloranchor))
                    rtn += eol + CfgItem.linecoloranchor.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.Anchor], true);
            }
            else
            {
                if (lineColors[Lines.TenX] != cfg.GetColor(CfgItem.linecolortenx))
                    rtn += eol + CfgItem.linecolortenx.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.TenX], true);
            }
            // The shared line colours are compared in both modes.
            if (lineColors[Lines.Data] != cfg.GetColor(CfgItem.linecolordata))
                rtn += eol + CfgItem.linecolordata.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.Data], true);
            if (lineColors[Lines.Control] != cfg.GetColor(CfgItem.linecolorcontrol))
                rtn += eol + CfgItem.linecolorcontrol.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.Control], true);
            if (lineColors[Lines.Gate] != cfg.GetColor(CfgItem.linecolorgate))
                rtn += eol + CfgItem.linecolorgate.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.Gate], true);
            if (lineColors[Lines.HistoCurve] != cfg.GetColor(CfgItem.linecolorhistocurve))
                rtn += eol + CfgItem.linecolorhistocurve.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.HistoCurve], true);
            if (lineColors[Lines.Axis] != cfg.GetColor(CfgItem.linecoloraxis))
                rtn += eol + CfgItem.linecoloraxis.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.Axis], true);
            if (lineColors[Lines.Grid] != cfg.GetColor(CfgItem.linecolorgrid))
                rtn += eol + CfgItem.linecolorgrid.ToString() + tab + DRANERELStrings.ColorAsString(lineColors[Lines.Grid], true);
            // Markers come as type, width and colour groups indexed by Markers. Unlike lines, the
            // Data marker is checked before the spc test, and only IndData depends on spc. No
            // marker is checked solely when spc is false.
            if (markerTypes[Markers.Data] != cfg.GetInt(CfgItem.markertypedata))
                rtn += eol + CfgItem.markertypedata.ToString() + tab + markerTypes[Markers.Data].ToString();
            // The IndData marker type is compared only in spc mode.
            if (spc)
            {
                if (markerTypes[Markers.IndData] != cfg.GetInt(CfgItem.markertypeinddata))
                    rtn += eol + CfgItem.markertypeinddata.ToString() + tab + markerTypes[Markers.IndData].ToString();
            }
            // The Out, Popup, Failure, Event and Bypass marker types are compared in both modes
            // and written as integers.
            if (markerTypes[Markers.Out] != cfg.GetInt(CfgItem.markertypeout))
                rtn += eol + CfgItem.markertypeout.ToString() + tab + markerTypes[Markers.Out].ToString();
            if (markerTypes[Markers.Popup] != cfg.GetInt(CfgItem.markertypepopup))
                rtn += eol + CfgItem.markertypepopup.ToString() + tab + markerTypes[Markers.Popup].ToString();
            if (markerTypes[Markers.Failure] != cfg.GetInt(CfgItem.markertypefailure))
                rtn += eol + CfgItem.markertypefailure.ToString() + tab + markerTypes[Markers.Failure].ToString();
            if (markerTypes[Markers.Event] != cfg.GetInt(CfgItem.markertypeevent))
                rtn += eol + CfgItem.markertypeevent.ToString() + tab + markerTypes[Markers.Event].ToString();
            if (markerTypes[Markers.Bypass] != cfg.GetInt(CfgItem.markertypebypass))
                rtn += eol + CfgItem.markertypebypass.ToString() + tab + markerTypes[Markers.Bypass].ToString();
            // Marker widths are integers, checked in the same order as the marker types: Data,
            // then the spc-only IndData, then the five shared markers.
            if (markerWidths[Markers.Data] != cfg.GetInt(CfgItem.markerwidthdata))
                rtn += eol + CfgItem.markerwidthdata.ToString() + tab + markerWidths[Markers.Data].ToString();
            if (spc)
            {
                if (markerWidths[Markers.IndData] != cfg.GetInt(CfgItem.markerwidthinddata))
                    rtn += eol + CfgItem.markerwidthinddata.ToString() + tab + markerWidths[Markers.IndData].ToString();
            }
            if (markerWidths[Markers.Out] != cfg.GetInt(CfgItem.markerwidthout))
                rtn += eol + CfgItem.markerwidthout.ToString() + tab + markerWidths[Markers.Out].ToString();
            if (markerWidths[Markers.Popup] != cfg.GetInt(CfgItem.markerwidthpopup))
                rtn += eol + CfgItem.markerwidthpopup.ToString() + tab + markerWidths[Markers.Popup].ToString();
            if (markerWidths[Markers.Failure] != cfg.GetInt(CfgItem.markerwidthfailure))
                rtn += eol + CfgItem.markerwidthfailure.ToString() + tab + markerWidths[Markers.Failure].ToString();
            if (markerWidths[Markers.Event] != cfg.GetInt(CfgItem.markerwidthevent))
                rtn += eol + CfgItem.markerwidthevent.ToString() + tab + markerWidths[Markers.Event].ToString();
            if (markerWidths[Markers.Bypass] != cfg.GetInt(CfgItem.markerwidthbypass))
                rtn += eol + CfgItem.markerwidthbypass.ToString() + tab + markerWidths[Markers.Bypass].ToString();
            // Marker colours follow the same order and are written through ColorAsString like
            // every other colour.
            if (markerColors[Markers.Data] != cfg.GetColor(CfgItem.markercolordata))
                rtn += eol + CfgItem.markercolordata.ToString() + tab + DRANERELStrings.ColorAsString(markerColors[Markers.Data], true);
            // IndData marker colour is compared only in spc mode, matching its type and width
            // checks.
            if (spc)
            {
                if (markerColors[Markers.IndData] != cfg.GetColor(CfgItem.markercolorinddata))
                    rtn += eol + CfgItem.markercolorinddata.ToString() + tab + DRANERELStrings.ColorAsString(markerColors[Markers.IndData], true);
            }
            if (markerColors[Markers.Out] != cfg.GetColor(CfgItem.markercolorout))
                rtn += eol + CfgItem.markercolorout.ToString() + tab + DRANERELStrings.ColorAsString(markerColors[Markers.Out], true);
            if (markerColors[Markers.Popup] != cfg.GetColor(CfgItem.markercolorpopup))
                rtn += eol + CfgItem.markercolorpopup.ToString() + tab + DRANERELStrings.ColorAsString(markerColors[Markers.Popup], true);
            if (markerColors[Markers.Failure] != cfg.GetColor(CfgItem.markercolorfailure))
                rtn += eol + CfgItem.markercolorfailure.ToString() + tab + DRANERELStrings.ColorAsString(markerColors[Markers.Failure], true);
            if (markerColors[Markers.Event] != cfg.GetColor(CfgItem.markercolorevent))
                rtn += eol + CfgItem.markercolorevent.ToString() + tab + DRANERELStrings.ColorAsString(markerColors[Markers.Event], true);
            if (markerColors[Markers.Bypass] != cfg.GetColor(CfgItem.markercolorbypass))
                rtn += eol + CfgItem.markercolorbypass.ToString() + tab + DRANERELStrings.ColorAsString(markerColors[Markers.Bypass], true);
            // Returns the accumulated text, empty if no compared setting differed. The entries
            // keep the fixed order of the checks above, not the order in which the settings were
            // changed.
            return rtn;
        }
    }
}
