/*
 * Applies one named chart option to a ChartOptions instance and reports whether the stored value
 * actually changed. A string key is first matched exactly against the CfgItem names and handled in
 * a large switch, where most cases compare the current value with the cast incoming one and then
 * store it. Keys that match no handled case fall through to a chain of prefix tests. The text
 * after the prefix picks a member of a second enum (chart colours, fonts, table styles, lines,
 * markers, report names, OEE targets), and that entry is read and written through paired Get/Set
 * helpers. fontChanged supplies the change test for Font values, which are compared by name, size
 * and style.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalleRio
{
    public partial class ChartOptions
    {
        #region Options

        /// <summary>
        /// Returns true only when the new value differs from what was stored, so callers can tell a
        /// real edit from a repeated write. Every branch reads the old value before it writes,
        /// because reading after the write would always report "unchanged". The value must be boxed
        /// as the exact type each branch casts to. A mismatch throws InvalidCastException from the
        /// unboxing cast, and a null value throws wherever ToString or a value-type cast is
        /// applied.
        /// </summary>
        private bool setValue(string key, object value)
        {
            // Stays false when the key matches nothing, so unknown keys are ignored silently
            // instead of raising an error.
            bool change = false;

            // Enum.IsDefined compares names with case sensitivity, so only a key spelled exactly
            // like a CfgItem member enters the switch. A key such as "AnchorLabel" skips it and
            // goes on to the prefix tests below.
            if (Enum.IsDefined(typeof(CfgItem), key) == true)
            {
                // The ignoreCase flag has no effect here, since IsDefined has already required an
                // exact name. A CfgItem member with no case below leaves the switch without
                // returning and continues into the prefix chain.
                switch ((CfgItem)Enum.Parse(typeof(CfgItem), key, true))
                {
                    // Label entries compare the text form of the value with the stored label. Any
                    // object is accepted, because ToString is used rather than a cast, but a null
                    // value throws before anything is stored.
                    case CfgItem.anchorlabel:
                        // String != compares contents ordinally, so writing the same text again
                        // returns false even when it is a different string instance.
                        change = GetLabel(Labels.Anchor) != value.ToString();
                        SetLabel(Labels.Anchor, value.ToString());
                        return change;
                    // Boolean options need a boxed bool. A string such as "true" or an integer 1
                    // throws InvalidCastException here rather than being converted.
                    case CfgItem.anchorline:
                        change = AnchorLines != (bool)value;
                        AnchorLines = (bool)value;
                        return change;
                    // Limit selectors arrive as a boxed int and are cast to LimitsToDisplay.
                    // Because the enum cast does not check the range, an int that names no member
                    // is still stored. A boxed LimitsToDisplay or long fails the inner int
                    // unboxing.
                    case CfgItem.atrlimits:
                        change = GetLimits(Limits.AtrLim) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.AtrLim, (LimitsToDisplay)((int)value));
                        return change;
                    case CfgItem.bar3d:
                        change = Bar3D != (bool)value;
                        Bar3D = (bool)value;
                        return change;
                    // Integer options need exactly a boxed int. A boxed long, short or double
                    // throws, even when the number would fit.
                    case CfgItem.combinedchart:
                        change = CombinedChart != (int)value;
                        CombinedChart = (int)value;
                        return change;
                    case CfgItem.combinedmean:
                        change = CombinedMean != (bool)value;
                        CombinedMean = (bool)value;
                        return change;
                    case CfgItem.combinedr:
                        change = CombinedR != (int)value;
                        CombinedR = (int)value;
                        return change;
                    case CfgItem.combinedx:
                        change = CombinedX != (int)value;
                        CombinedX = (int)value;
                        return change;
                    case CfgItem.controldrawbarchart:
                        change = ControlDrawBarChart != (bool)value;
                        ControlDrawBarChart = (bool)value;
                        return change;
                    case CfgItem.controldrawinddata:
                        change = ControlDrawIndData != (bool)value;
                        ControlDrawIndData = (bool)value;
                        return change;
                    case CfgItem.controldrawrangechart:
                        change = ControlDrawRangeChart != (bool)value;
                        ControlDrawRangeChart = (bool)value;
                        return change;
                    case CfgItem.controlscrolldata:
                        change = ControlScrollData != (bool)value;
                        ControlScrollData = (bool)value;
                        return change;
                    case CfgItem.controlshowdatatable:
                        change = ControlShowDataTable != (bool)value;
                        ControlShowDataTable = (bool)value;
                        return change;
                    case CfgItem.ctrllimr:
                        change = GetLimits(Limits.CtrlLimR) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.CtrlLimR, (LimitsToDisplay)((int)value));
                        return change;
                    case CfgItem.ctrllimx:
                        change = GetLimits(Limits.CtrlLimX) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.CtrlLimX, (LimitsToDisplay)((int)value));
                        return change;
                    case CfgItem.cusumc1c2:
                        change = CusumC1C2Bar != (bool)value;
                        CusumC1C2Bar = (bool)value;
                        return change;
                    case CfgItem.cusumlimr:
                        change = GetLimits(Limits.CUSUMLimR) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.CUSUMLimR, (LimitsToDisplay)((int)value));
                        return change;
                    // Sigma-stripe flags are kept per chart type. This key switches the setting
                    // for the CUSUM chart type only.
                    case CfgItem.cusumlimstripes:
                        change = GetSigmaStripes(ChartType.SpcCusumChart) != (bool)value;
                        SetSigmaStripes(ChartType.SpcCusumChart, (bool)value);
                        return change;
                    case CfgItem.cusumlimx:
                        change = GetLimits(Limits.CUSUMLimX) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.CUSUMLimX, (LimitsToDisplay)((int)value));
                        return change;
                    // The pattern is unboxed directly as a HatchStyle, so the caller passes the
                    // enum value itself rather than its name.
                    case CfgItem.datapattern:
                        change = DataPattern != (HatchStyle)value;
                        DataPattern = (HatchStyle)value;
                        return change;
                    case CfgItem.dfctlabel_p:
                        change = GetLabel(Labels.DefectsLabel) != value.ToString();
                        SetLabel(Labels.DefectsLabel, value.ToString());
                        return change;
                    case CfgItem.displayparetovalues:
                        change = DisplayParetoValues != (bool)value;
                        DisplayParetoValues = (bool)value;
                        return change;
                    // The dateformat key is stored in DispSegments. The string cast accepts null,
                    // unlike the ToString-based label cases, so null can be stored here and
                    // compares unequal to any non-null text.
                    case CfgItem.dateformat:
                        change = DispSegments != (string)value;
                        DispSegments = (string)value;
                        return change;
                    // dmscost is stored as an int like the other numeric options, so fractional
                    // amounts cannot be passed through this key.
                    case CfgItem.dmscost:
                        change = DMSCost != (int)value;
                        DMSCost = (int)value;
                        return change;
                    case CfgItem.dpubar:
                        change = DPUBar != (bool)value;
                        DPUBar = (bool)value;
                        return change;
                    case CfgItem.dpucostbar:
                        change = DPUCostBar != (bool)value;
                        DPUCostBar = (bool)value;
                        return change;
                    case CfgItem.dpudata:
                        change = DPUData != (int)value;
                        DPUData = (int)value;
                        return change;
                    case CfgItem.dpudispvals:
                        change = DPUDisplayValues != (bool)value;
                        DPUDisplayValues = (bool)value;
                        return change;
                    case CfgItem.dpulimits:
                        change = GetLimits(Limits.DPULim) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.DPULim, (LimitsToDisplay)((int)value));
                        return change;
                    case CfgItem.ewmalim:
                        change = GetLimits(Limits.EWMALim) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.EWMALim, (LimitsToDisplay)((int)value));
                        return change;
                    // This key writes the EWMA chart type's entry in the same per-chart-type
                    // stripe table used by the CUSUM and moving-average keys.
                    case CfgItem.ewmastripes:
                        change = GetSigmaStripes(ChartType.SpcEwmaChart) != (bool)value;
                        SetSigmaStripes(ChartType.SpcEwmaChart, (bool)value);
                        return change;
                    case CfgItem.histolim:
                        change = GetLimits(Limits.HistoLim) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.HistoLim, (LimitsToDisplay)((int)value));
                        return change;
                    case CfgItem.labelangle:
                        change = LabelAngle != (int)value;
                        LabelAngle = (int)value;
                        return change;
                    case CfgItem.labelfrequency:
                        change = LabelFrequency != (int)value;
                        LabelFrequency = (int)value;
                        return change;
                    case CfgItem.lclabel:
                        change = GetLabel(Labels.LCLabel) != value.ToString();
                        SetLabel(Labels.LCLabel, value.ToString());
                        return change;
                    case CfgItem.lglabel:
                        change = GetLabel(Labels.LGLabel) != value.ToString();
                        SetLabel(Labels.LGLabel, value.ToString());
                        return change;
                    case CfgItem.lilabel:
                        change = GetLabel(Labels.LILabel) != value.ToString();
                        SetLabel(Labels.LILabel, value.ToString());
                        return change;
                    case CfgItem.logdpuaxis:
                        change = LogDPUAxis != (bool)value;
                        LogDPUAxis = (bool)value;
                        return change;
                    case CfgItem.lslabel:
                        change = GetLabel(Labels.LSLabel) != value.ToString();
                        SetLabel(Labels.LSLabel, value.ToString());
                        return change;
                    case CfgItem.malimr:
                        change = GetLimits(Limits.MALimR) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.MALimR, (LimitsToDisplay)((int)value));
                        return change;
                    case CfgItem.malimstripes:
                        change = GetSigmaStripes(ChartType.SpcMovingAverageChart) != (bool)value;
                        SetSigmaStripes(ChartType.SpcMovingAverageChart, (bool)value);
                        return change;
                    case CfgItem.malimx:
                        change = GetLimits(Limits.MALimX) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.MALimX, (LimitsToDisplay)((int)value));
                        return change;
                    // The primary marker setting is kept as text and is compared by its ToString
                    // form, as the label keys are, so any object type is accepted.
                    case CfgItem.markerpri:
                        change = MarkerPri != value.ToString();
                        MarkerPri = value.ToString();
                        return change;
                    case CfgItem.maxcats:
                        change = MaxCats != (int)value;
                        MaxCats = (int)value;
                        return change;
                    case CfgItem.mclabel:
                        change = GetLabel(Labels.MCLabel) != value.ToString();
                        SetLabel(Labels.MCLabel, value.ToString());
                        return change;
                    case CfgItem.mdtcolumns:
                        change = MultDataTableColumns != (int)value;
                        MultDataTableColumns = (int)value;
                        return change;
                    case CfgItem.mdtdatespan:
                        change = MultDataTableDateSpan != (int)value;
                        MultDataTableDateSpan = (int)value;
                        return change;
                    // This option needs a boxed long. A boxed int, which a plain integer literal
                    // produces, throws InvalidCastException. The same applies to
                    // pairedsampletrace.
                    case CfgItem.mdtmatch:
                        change = MultDataTableMatch != (long)value;
                        MultDataTableMatch = (long)value;
                        return change;
                    case CfgItem.mdtrow:
                        change = MultDataTableRow != (bool)value;
                        MultDataTableRow = (bool)value;
                        return change;
                    case CfgItem.mglabel:
                        change = GetLabel(Labels.MGLabel) != value.ToString();
                        SetLabel(Labels.MGLabel, value.ToString());
                        return change;
                    case CfgItem.milabel:
                        change = GetLabel(Labels.MILabel) != value.ToString();
                        SetLabel(Labels.MILabel, value.ToString());
                        return change;
                    case CfgItem.mslabel:
                        change = GetLabel(Labels.MSLabel) != value.ToString();
                        SetLabel(Labels.MSLabel, value.ToString());
                        return change;
                    case CfgItem.multcapgraph:
                        change = MultCapGraph != (int)value;
                        MultCapGraph = (int)value;
                        return change;
                    case CfgItem.multcapboxvalues:
                        change = MultCapBoxValues != (bool)value;
                        MultCapBoxValues = (bool)value;
                        return change;
                    case CfgItem.multcapvalue:
                        change = MultCapValue != (int)value;
                        MultCapValue = (int)value;
                        return change;
                    case CfgItem.multcapshowall:
                        change = MultCapShowAll != (bool)value;
                        MultCapShowAll = (bool)value;
                        return change;
                    case CfgItem.multchart:
                        change = MultChart != (int)value;
                        MultChart = (int)value;
                        return change;
                    case CfgItem.nculabel_abv:
                        change = GetLabel(Labels.NCULabelAbv) != value.ToString();
                        SetLabel(Labels.NCULabelAbv, value.ToString());
                        return change;
                    // The colour mode also drives the sigma stripes for the ten single and
                    // multiple OEE chart types. The returned flag reflects only the mode value, so
                    // a call that leaves the mode unchanged still rewrites the stripe flags and
                    // reports false.
                    case CfgItem.oeecoloroptions:
                        change = OEEColorOptions != (int)value;
                        OEEColorOptions = (int)value;
                        // Mode 1 turns the stripes on for every OEE chart type listed. This check
                        // reads the newly stored mode, so it applies even when the mode was
                        // already 1.
                        if (OEEColorOptions == 1)
                        {
                            SetSigmaStripes(ChartType.DmsOEE, true);
                            SetSigmaStripes(ChartType.DmsOEEAvail, true);
                            SetSigmaStripes(ChartType.DmsOEEPerf, true);
                            SetSigmaStripes(ChartType.DmsOEEQual, true);
                            SetSigmaStripes(ChartType.DmsOEECombined, true);
                            SetSigmaStripes(ChartType.DmsMultOEE, true);
                            SetSigmaStripes(ChartType.DmsMultOEEAvail, true);
                            SetSigmaStripes(ChartType.DmsMultOEEPerf, true);
                            SetSigmaStripes(ChartType.DmsMultOEEQual, true);
                            SetSigmaStripes(ChartType.DmsMultOEECombined, true);
                        }
                        // Mode 0 turns the same ten stripe flags off. Any other mode value, for
                        // example 2, leaves the stripe flags as they were and only stores the
                        // mode.
                        if (OEEColorOptions == 0)
                        {
                            SetSigmaStripes(ChartType.DmsOEE, false);
                            SetSigmaStripes(ChartType.DmsOEEAvail, false);
                            SetSigmaStripes(ChartType.DmsOEEPerf, false);
                            SetSigmaStripes(ChartType.DmsOEEQual, false);
                            SetSigmaStripes(ChartType.DmsOEECombined, false);
                            SetSigmaStripes(ChartType.DmsMultOEE, false);
                            SetSigmaStripes(ChartType.DmsMultOEEAvail, false);
                            SetSigmaStripes(ChartType.DmsMultOEEPerf, false);
                            SetSigmaStripes(ChartType.DmsMultOEEQual, false);
                            SetSigmaStripes(ChartType.DmsMultOEECombined, false);
                        }
                        // The stripe updates above do not affect the returned flag.
                        return change;
                    case CfgItem.oeecolorabove:
                        // These three colours are compared with Color's own equality, which also
                        // compares the named-colour state. Color.Red and Color.FromArgb(255, 0, 0)
                        // therefore count as a change here, whereas the ToArgb comparisons in the
                        // prefix branches treat them as equal.
                        change = OEEColorAbove != (System.Drawing.Color)value;
                        OEEColorAbove = (System.Drawing.Color)value;
                        return change;
                    case CfgItem.oeecolorbetween:
                        change = OEEColorBetween != (System.Drawing.Color)value;
                        OEEColorBetween = (System.Drawing.Color)value;
                        return change;
                    case CfgItem.oeecolorbelow:
                        change = OEEColorBelow != (System.Drawing.Color)value;
                        OEEColorBelow = (System.Drawing.Color)value;
                        return change;
                    // The OEE display flags and scale bounds are read and written through the
                    // lower-case members directly, so none of the capitalised members used
                    // elsewhere is involved.
                    case CfgItem.oeedispbars:
                        change = oeedispbars != (bool)value;
                        oeedispbars = (bool)value;
                        return change;
                    case CfgItem.oeedispvals:
                        change = oeedispvals != (bool)value;
                        oeedispvals = (bool)value;
                        return change;
                    case CfgItem.oeetopn:
                        change = OEETopN != (int)value;
                        OEETopN = (int)value;
                        return change;
                    // The scale bound needs a boxed double. An int such as 100 throws and has to
                    // be passed as 100.0. Equality is exact floating-point equality.
                    case CfgItem.oeescaleupper:
                        change = oeescaleupper != (double)value;
                        oeescaleupper = (double)value;
                        return change;
                    case CfgItem.oeelabelaccept:
                        change = GetLabel(Labels.OEEAccept) != value.ToString();
                        SetLabel(Labels.OEEAccept, value.ToString());
                        return change;
                    case CfgItem.oeelabelgoal:
                        change = GetLabel(Labels.OEEGoal) != value.ToString();
                        SetLabel(Labels.OEEGoal, value.ToString());
                        return change;
                    case CfgItem.oeescalelower:
                        change = oeescalelower != (double)value;
                        oeescalelower = (double)value;
                        return change;
                    // oeechartlimits is a plain int, not a LimitsToDisplay, so it bypasses
                    // GetLimits and SetLimits unlike the other limit keys.
                    case CfgItem.oeechartlimits:
                        change = oeechartlimits != (int)value;
                        oeechartlimits = (int)value;
                        return change;
                    case CfgItem.paretobarorientation:
                        change = ParetoBarOrientation != (int)value;
                        ParetoBarOrientation = (int)value;
                        return change;
                    case CfgItem.paretocumulativelineon:
                        change = ParetoCumulativeLineOn != (bool)value;
                        ParetoCumulativeLineOn = (bool)value;
                        return change;
                    case CfgItem.paretohideother:
                        change = ParetoHideOther != (bool)value;
                        ParetoHideOther = (bool)value;
                        return change;
                    case CfgItem.partline:
                        change = PartLines != (bool)value;
                        PartLines = (bool)value;
                        return change;
                    case CfgItem.perfchtboxvalues:
                        change = PerfChtBoxValues != (bool)value;
                        PerfChtBoxValues = (bool)value;
                        return change;
                    case CfgItem.perfchtgraph:
                        change = PerfChtGraph != (int)value;
                        PerfChtGraph = (int)value;
                        return change;
                    case CfgItem.perfchtlim:
                        change = GetLimits(Limits.PerfLim) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.PerfLim, (LimitsToDisplay)((int)value));
                        return change;
                    case CfgItem.perfchtshowall:
                        change = PerfChtShowAll != (bool)value;
                        PerfChtShowAll = (bool)value;
                        return change;
                    case CfgItem.perfchtdispspecvalues:
                        change = PerfChtDispSpecValues != (bool)value;
                        PerfChtDispSpecValues = (bool)value;
                        return change;
                    case CfgItem.perfchtshowdata:
                        change = PerfChtShowData != (bool)value;
                        PerfChtShowData = (bool)value;
                        return change;
                    case CfgItem.perfchtvalue:
                        change = PerfChtValue != (int)value;
                        PerfChtValue = (int)value;
                        return change;
                    // The print title is stored as the first title label. The title2 and title3
                    // keys below fill the second and third.
                    case CfgItem.printtitle:
                        change = GetLabel(Labels.Title1) != value.ToString();
                        SetLabel(Labels.Title1, value.ToString());
                        return change;
                    case CfgItem.scrollquantity:
                        change = ScrollQuantity != (int)value;
                        ScrollQuantity = (int)value;
                        return change;
                    case CfgItem.showmarkers:
                        change = ShowMarkers != (bool)value;
                        ShowMarkers = (bool)value;
                        return change;
                    case CfgItem.showmultcapdata:
                        change = ShowMultCapData != (bool)value;
                        ShowMultCapData = (bool)value;
                        return change;
                    case CfgItem.showstats:
                        change = ShowStats != (bool)value;
                        ShowStats = (bool)value;
                        return change;
                    case CfgItem.sigmastripesbasedon:
                        change = SigmaStripesBasedOn != (int)value;
                        SigmaStripesBasedOn = (int)value;
                        return change;
                    case CfgItem.skipnodata:
                        change = SkipNoData != (bool)value;
                        SkipNoData = (bool)value;
                        return change;
                    case CfgItem.skipnodatamultcharts:
                        change = SkipNoDataMultCharts != (bool)value;
                        SkipNoDataMultCharts = (bool)value;
                        return change;
                    case CfgItem.smartlimits:
                        change = SmartLimits != (int)value;
                        SmartLimits = (int)value;
                        return change;
                    case CfgItem.tenx:
                        change = TenX != (bool)value;
                        TenX = (bool)value;
                        return change;
                    case CfgItem.tickstyle:
                        change = TickStyle != (int)value;
                        TickStyle = (int)value;
                        return change;
                    // The SPC and DMS variants of the second title share one label. Setting either
                    // one overwrites what the other set.
                    case CfgItem.title2spc:
                    case CfgItem.title2dms:
                        change = GetLabel(Labels.Title2) != value.ToString();
                        SetLabel(Labels.Title2, value.ToString());
                        return change;
                    // The third title likewise has one shared slot for both product variants.
                    case CfgItem.title3spc:
                    case CfgItem.title3dms:
                        change = GetLabel(Labels.Title3) != value.ToString();
                        SetLabel(Labels.Title3, value.ToString());
                        return change;
                    case CfgItem.tracelabel:
                        change = TraceLabel != (int)value;
                        TraceLabel = (int)value;
                        return change;
                    case CfgItem.tracelen:
                        change = TraceLen != (int)value;
                        TraceLen = (int)value;
                        return change;
                    case CfgItem.tracestyle:
                        change = TraceStyle != (int)value;
                        TraceStyle = (int)value;
                        return change;
                    case CfgItem.trendlim:
                        change = GetLimits(Limits.TrendLim) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.TrendLim, (LimitsToDisplay)((int)value));
                        return change;
                    case CfgItem.uclabel:
                        change = GetLabel(Labels.UCLabel) != value.ToString();
                        SetLabel(Labels.UCLabel, value.ToString());
                        return change;
                    case CfgItem.uglabel:
                        change = GetLabel(Labels.UGLabel) != value.ToString();
                        SetLabel(Labels.UGLabel, value.ToString());
                        return change;
                    case CfgItem.uilabel:
                        change = GetLabel(Labels.UILabel) != value.ToString();
                        SetLabel(Labels.UILabel, value.ToString());
                        return change;
                    case CfgItem.uslabel:
                        change = GetLabel(Labels.USLabel) != value.ToString();
                        SetLabel(Labels.USLabel, value.ToString());
                        return change;
                    case CfgItem.xgrid:
                        change = XGrid != (bool)value;
                        XGrid = (bool)value;
                        return change;
                    case CfgItem.xlab:
                        change = XLabel != (int)value;
                        XLabel = (int)value;
                        return change;
                    case CfgItem.ygrid:
                        change = YGrid != (bool)value;
                        YGrid = (bool)value;
                        return change;
                    case CfgItem.ylab:
                        change = YAxisLabel != (int)value;
                        YAxisLabel = (int)value;
                        return change;
                    // The background picture is stored as a string reference. The cast accepts
                    // null, and comparison is by string contents.
                    case CfgItem.chtbackgroundpic:
                        change = chartbackgroundpic != (string)value;
                        chartbackgroundpic = (string)value;
                        return change;
                    case CfgItem.colordatawithrtf:
                        change = colordatawithrtf != (bool)value;
                        colordatawithrtf = (bool)value;
                        return change;
                    // Like mdtmatch, this key needs a boxed long.
                    case CfgItem.pairedsampletrace:
                        change = PairedSampleTrace != (long)value;
                        PairedSampleTrace = (long)value;
                        return change;
                    case CfgItem.pairedsamplelim:
                        change = GetLimits(Limits.PairedSample) != (LimitsToDisplay)(int)value;
                        SetLimits(Limits.PairedSample, (LimitsToDisplay)((int)value));
                        return change;
                    case CfgItem.monitormaxcountstd:
                        change = MonitorMaxCountStd != (int)value;
                        MonitorMaxCountStd = (int)value;
                        return change;
                    // The border mode must arrive boxed as ChartRTFBorderMode itself.
                    case CfgItem.rtfbordermode:
                        change = RTFBorderMode != (ChartRTFBorderMode)value;
                        RTFBorderMode = (ChartRTFBorderMode)value;
                        return change;
                    case CfgItem.rtfborderrecordcount:
                        change = RTFBorderRecordsToInclude != (int)value;
                        RTFBorderRecordsToInclude = (int)value;
                        return change;
                    case CfgItem.monitortablemode:
                        change = MonitorTableMode != (int)value;
                        MonitorTableMode = (int)value;
                        return change;
                    case CfgItem.rtfborderwidth:
                        change = RTFBorderWidth != (int)value;
                        RTFBorderWidth = (int)value;
                        return change;
                }
            }
            // is a ChartColor...
            if (key.StartsWith("chartcolor"))
            {
                // Keys that matched no switch case reach this chain, which tests the prefixes in
                // order. The first match returns, so an unmatched key never reaches the later
                // branches. The Substring length equals the prefix length, so the remainder names
                // an enum member. Enum.Parse matches that name without regard to case and throws
                // ArgumentException when nothing matches. A numeric remainder such as "3" parses
                // to the value 3 even when no member has that value.
                ChartColors cc = (ChartColors)Enum.Parse(typeof(ChartColors), key.Substring(10), true);
                // Colours are compared by their 32-bit ARGB value, so a named colour and an
                // unnamed colour with the same channels count as unchanged.
                change = GetChartColor(cc).ToArgb() != ((System.Drawing.Color)value).ToArgb();
                // The store happens even when nothing changed. The returned flag, not the write,
                // signals a change.
                SetChartColor(cc, (System.Drawing.Color)value);
                return change;
            }
            // ChartFont
            else if (key.StartsWith("chartfontname"))
            {
                // "chartfontname" is thirteen characters, so for a key of "chartfontname" followed
                // by a ChartFonts member name, Substring(13) leaves exactly that member name.
                ChartFonts cf = (ChartFonts)Enum.Parse(typeof(ChartFonts), key.Substring(13), true);
                // Fonts go through fontChanged rather than reference equality, because two
                // separately created Font objects with the same face, size and style should not
                // count as a change.
                change = fontChanged(GetChartFont(cf), (Font)value);
                SetChartFont(cf, (Font)value);
                return change;
            }
            // ChartFontColor
            else if (key.StartsWith("chartfontcolor"))
            {
                // Font colours are a separate table from the fonts themselves, keyed by the same
                // ChartFonts member. Here they are compared by ARGB value, as the chart colours
                // are.
                ChartFonts cf = (ChartFonts)Enum.Parse(typeof(ChartFonts), key.Substring(14), true);
                change = GetChartFontColor(cf).ToArgb() != ((System.Drawing.Color)value).ToArgb();
                SetChartFontColor(cf, (System.Drawing.Color)value);
                return change;
            }
            // Table Font
            else if (key.StartsWith("tablefont"))
            {
                // The "tablefont" test comes before "tableforecolor". The two prefixes differ at
                // their eighth character, so neither can capture the other's keys.
                TableFonts tf = (TableFonts)Enum.Parse(typeof(TableFonts), key.Substring(9), true);
                change = fontChanged(GetTableFont(tf), (Font)value);
                SetTableFont(tf, (Font)value);
                return change;
            }
            // Table Fore Color
            else if (key.StartsWith("tableforecolor"))
            {
                // The fore colour, back colour and alternate-row flag all reuse the TableFonts
                // enum to pick which table element they apply to.
                TableFonts tf = (TableFonts)Enum.Parse(typeof(TableFonts), key.Substring(14), true);
                change = GetTableForeColor(tf).ToArgb() != ((System.Drawing.Color)value).ToArgb();
                SetTableForeColor(tf, (System.Drawing.Color)value);
                return change;
            }
            // Table Back Color
            else if (key.StartsWith("tablebackcolor"))
            {
                // Back colours are compared by ARGB value, as the fore colours are.
                TableFonts tf = (TableFonts)Enum.Parse(typeof(TableFonts), key.Substring(14), true);
                change = GetTableBackColor(tf).ToArgb() != ((System.Drawing.Color)value).ToArgb();
                SetTableBackColor(tf, (System.Drawing.Color)value);
                return change;
            }
            // Table Color Alt Rows
            else if (key.StartsWith("tablecoloralt"))
            {
                // The alternate-row flag needs a boxed bool, unlike the ctrllimstripes branch,
                // which converts its value.
                TableFonts tf = (TableFonts)Enum.Parse(typeof(TableFonts), key.Substring(13), true);
                change = GetTableColorAlt(tf) != (bool)value;
                SetTableColorAlt(tf, (bool)value);
                return change;
            }
            // Line Type
            else if (key.StartsWith("linetype"))
            {
                // The dash style is unboxed directly as a System.Drawing.Drawing2D DashStyle
                // value.
                Lines l = (Lines)Enum.Parse(typeof(Lines), key.Substring(8), true);
                change = GetLineType(l) != (DashStyle)value;
                SetLineType(l, (DashStyle)value);
                return change;
            }
            // Line Width
            else if (key.StartsWith("linewidth"))
            {
                // Line width needs a boxed int, so a float width such as 1.5f throws.
                Lines l = (Lines)Enum.Parse(typeof(Lines), key.Substring(9), true);
                change = GetLineWidth(l) != (int)value;
                SetLineWidth(l, (int)value);
                return change;
            }
            // Line Color
            else if (key.StartsWith("linecolor"))
            {
                // Line colours follow the same ARGB comparison as the other colour keys.
                Lines l = (Lines)Enum.Parse(typeof(Lines), key.Substring(9), true);
                change = GetLineColor(l).ToArgb() != ((System.Drawing.Color)value).ToArgb();
                SetLineColor(l, (System.Drawing.Color)value);
                return change;
            }
            // Marker Type
            else if (key.StartsWith("markertype"))
            {
                // The marker type is kept as an int code rather than an enum. Its meaning is
                // resolved by the GetMarkerType and SetMarkerType pair.
                Markers m = (Markers)Enum.Parse(typeof(Markers), key.Substring(10), true);
                change = GetMarkerType(m) != (int)value;
                SetMarkerType(m, (int)value);
                return change;
            }
            // Marker Width
            else if (key.StartsWith("markerwidth"))
            {
                // The marker width is a boxed int, read through the same Markers member as the
                // type and colour.
                Markers m = (Markers)Enum.Parse(typeof(Markers), key.Substring(11), true);
                change = GetMarkerWidth(m) != (int)value;
                SetMarkerWidth(m, (int)value);
                return change;
            }
            // Marker Color
            else if (key.StartsWith("markercolor"))
            {
                // Marker colours are compared by ARGB value.
                Markers m = (Markers)Enum.Parse(typeof(Markers), key.Substring(11), true);
                change = GetMarkerColor(m).ToArgb() != ((System.Drawing.Color)value).ToArgb();
                SetMarkerColor(m, (System.Drawing.Color)value);
                return change;
            }
            // psac...
            else if (key.StartsWith("psac"))
            {
                // Names are stored from the value's text form, so any object type is accepted, and
                // null throws.
                PSACType psact = (PSACType)Enum.Parse(typeof(PSACType), key.Substring(4), true);
                change = GetPSACName(psact) != value.ToString();
                SetPSACName(psact, value.ToString());
                return change;
            }
            // report...
            else if (key.StartsWith("report"))
            {
                // "report" is tested after the more specific prefixes. A key starting with
                // "report" that does not name a ReportType member throws from Enum.Parse rather
                // than falling through.
                ReportType rt = (ReportType)Enum.Parse(typeof(ReportType), key.Substring(6), true);
                change = GetReportName(rt) != value.ToString();
                SetReportName(rt, value.ToString());
                return change;
            }
            // Ctrl Lim Stripes...
            else if (key.StartsWith("ctrllimstripes"))
            {
                // Convert.ToBoolean accepts a bool, the strings "True" and "False" in any case, or
                // a number, where non-zero is true. This branch is therefore looser about the
                // value type than the other boolean keys.
                bool b = Convert.ToBoolean(value);
                // Only the five exact key names set the change flag, each by comparing against its
                // own chart type. For example, "ctrllimstripesscatter" with true returns true when
                // the scatter flag was false, even if the other four were already true. Any other
                // key with this prefix returns false.
                if (key == "ctrllimstripes") change = GetSigmaStripes(ChartType.SpcControlChart) != b;
                if (key == "ctrllimstripesscatter") change = GetSigmaStripes(ChartType.SpcScatterChart) != b;
                if (key == "ctrllimstripestimeaxis") change = GetSigmaStripes(ChartType.SpcTimeAxisChart) != b;
                if (key == "ctrllimstripescombo") change = GetSigmaStripes(ChartType.SpcCombinationChart) != b;
                if (key == "ctrllimstripesxmrr") change = GetSigmaStripes(ChartType.SpcXBarMRRange) != b;
                // Whichever variant was given, all five control-style chart types receive the same
                // flag, keeping them in step.
                SetSigmaStripes(ChartType.SpcControlChart, b);
                SetSigmaStripes(ChartType.SpcScatterChart, b);
                SetSigmaStripes(ChartType.SpcTimeAxisChart, b);
                SetSigmaStripes(ChartType.SpcCombinationChart, b);
                SetSigmaStripes(ChartType.SpcXBarMRRange, b);
                // The returned flag may not reflect changes to the four chart types the key did
                // not name.
                return change;
            }
            // OEE Target / Accept...
            else if (key.StartsWith("oeegoal") || key.StartsWith("oeeaccept"))
            {
                // A value that does not parse as a double leaves b at 0, because TryParse assigns
                // 0 on failure. A bad input therefore sets the target to zero instead of throwing.
                double b = 0;
                // Parsing goes through the value's text form and the current culture's number
                // format, so a boxed int such as 85 and the string "85" are both accepted.
                double.TryParse(value.ToString(), out b);
                // Unlike the other prefix branches, the whole key, not a suffix, must be an
                // OEETarget member name, with case ignored. A longer key that only begins with
                // "oeegoal" throws here.
                OEETarget psact = (OEETarget)Enum.Parse(typeof(OEETarget), key, true);
                // Old and new values are compared as default-formatted text rather than as
                // numbers. Stored 85.0 and new 85 both format as "85" and count as unchanged.
                change = oeetargets[psact].ToString() != b.ToString();
                // SetOEETarget is called even when the value is unchanged.
                SetOEETarget(psact, b);
                return change;
            }
            // Reached only when the key matched neither a handled CfgItem case nor any prefix, so
            // change is still false here.
            return change;
        }

        /// <summary>
        /// Treats two fonts as equal when their family name, size and style all match. Other
        /// properties, such as the unit the size is measured in, are not compared. Either argument
        /// being null throws a NullReferenceException on the first property read.
        /// </summary>
        private bool fontChanged(Font font1, Font font2)
        {

            // Name comparison uses string equality, so it is case-sensitive: "arial" and "Arial"
            // count as a change.
            if (font1.Name != font2.Name)
            {
                return true;
            }
            // Size is a float compared exactly, in whatever unit each font was created with.
            if (font1.Size != font2.Size)
            {
                return true;
            }
            // FontStyle is a flags enum, so any difference in the bold, italic, underline or
            // strikeout combination counts as a change.
            if (font1.Style != font2.Style)
            {
                return true;
            }
            // Reached only when name, size and style all match.
            return false;
        }



        #endregion
    }
}
