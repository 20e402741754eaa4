/*
 * Holds the drawing objects and settings for one panel of an SPC chart (primary, secondary or
 * tertiary) and builds that panel's control limit lines. Construction runs InitDefaults and then,
 * when a parent with chart data is given, picks three records from the parent's controlLimitValues
 * by chartPosition (indexes 0–2, 3–5 or 6–8) and wraps each one in an SPCControlPlotObjectData
 * through AddControlLimit. AddAdditionalControlLimit and UseWERuntimeRules add to both the
 * parent's shared record list and this panel's controlLimitData, then ask the parent to build each
 * line and label. Copy and Clone duplicate the settings: they clone the drawing objects but share
 * the elements of the limit lists. The static fonts are shared by every instance.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using JalleRio;

namespace SelroVo
{
	public partial class SPCChartObjects : ChartObj
	{
        // These are used for the SPC graph to distinguish different objects
        public const int CONTROL_LINE_DISABLE = 0;
        public const int CONTROL_LINE_FIXED = 1;
        public const int CONTROL_LINE_VARIABLE = 2;

        /// <summary>
        /// Limit type codes. They are passed as the controllimittype of AddControlLimit and
        /// AddAdditionalControlLimit, and SPC_MEASURED_VARIABLE tags the two process variable data
        /// objects built in InitSPCChartObjects.
        /// </summary>
        public const int SPC_CONTROL_TARGET = 0;
        public const int SPC_LOWER_CONTROL_LIMIT = 1;
        public const int SPC_UPPER_CONTROL_LIMIT = 2;
        public const int SPC_LOWER_GATE_LIMIT = 3;
        public const int SPC_UPPER_GATE_LIMIT = 4;
        public const int SPC_NOMINAL_GATE_LIMIT = 5;
        public const int SPC_LOWER_SPEC_LIMIT = 6;
        public const int SPC_UPPER_SPEC_LIMIT = 7;
        public const int SPC_NOMINAL_SPEC_LIMIT = 8;
        public const int SPC_LOWER_IND_LIMIT = 9;
        public const int SPC_UPPER_IND_LIMIT = 10;
        public const int SPC_NOMINAL_IND_LIMIT = 11;
        public const int SPC_MEASURED_VARIABLE = 12;        
        public const int SPC_SAMPLED_DATA = 13;
    // Used to specify which chart is getting updated
        public const int PRIMARY_CHART = 0;
        /// <summary>
        /// PRIMARY_CHART has the value 0, the same as SPC_CONTROL_TARGET, which is what
        /// InitSPCChartObjects compares chartPosition against. Any value other than 0 and
        /// SECONDARY_CHART falls into the tertiary branch there.
        /// </summary>
        public const int SECONDARY_CHART = 1;
        public const int TERTIARY_CHART = 2;
    //values for the chartValueSource when another Cartesian plot variable is used for the chart value
        public const int SAMPLED_VALUE_SOURCE = 0; // ie "SC_REF", process variable
        public const int CALCULATED_VALUE_SOURCE = 1; // Calculated values
        //SPC SC_DISTRIB (Control Limit Record) Labels
        public const int SPC_CONTROL_LABEL_INSIDE_PLOTAREA = 0;
        public const int SPC_CONTROL_LABEL_OUTSIDE_PLOTAREA = 1;
    // Values for modes of formatting axis labels.
    // 0: cut of trailing zeroes; 1: use the time string from the dataset: 2: use the string axis value from the dataset.
        public const int AXIS_LABEL_MODE_DEFAULT = 0;
        public const int AXIS_LABEL_MODE_TIME = 1;
        public const int AXIS_LABEL_MODE_STRING = 2;
        
        /// <summary>
        /// Chooses which slice of the parent's controlLimitValues this panel plots: 0 takes records
        /// 0–2, 1 takes 3–5, and any other value takes 6–8. UseWERuntimeRules and
        /// AddAdditionalControlLimit also treat 0 apart from every other value.
        /// </summary>
        internal int chartPosition = 0;
        /// <summary>
        /// Null for the parameterless constructor and for clones. InitSPCChartObjects then skips
        /// all limit setup, and AddAdditionalControlLimit and UseWERuntimeRules dereference it
        /// without a check.
        /// </summary>
        internal SPCChartBase parentSPCChartBase = null;
        
		// Transformation objects.
		internal CartesianCoordinates pCartesianTransform1 = new CartesianCoordinates();
        internal TimeCoordinates pTimeTransform1 = new TimeCoordinates();
        /// <summary>
        /// Starts null. Copy calls Clone on the source's value, so a source passed to Copy must
        /// have it assigned. AddAdditionalControlLimit hands it to the parent as it stands when the
        /// call is made.
        /// </summary>
        internal PhysicalCoordinates pPhysTransform1 = null;

        // Background objects
        internal Background graphBackground = new Background(null, 0, System.Drawing.Color.White);
        internal Background plotBackground = new Background(null, 1, System.Drawing.Color.White);

        // Axis objects
        internal LinearAxis xLinearAxis = new LinearAxis(null, 0);
        internal TimeAxis xTimeAxis = new TimeAxis();
        /// <summary>
        /// Starts null, as do yAxis1 and xAxisLab. Copy clones all three from the source, so a
        /// source must have them assigned first.
        /// </summary>
        internal Axis xAxis = null;

        internal LinearAxis yAxisLinear1 = new LinearAxis(null, 1);
        internal LogAxis yAxisLog1 = new LogAxis(null, 1);
        /// <summary>
        /// Copy clones this field on its own as well as yAxisLinear1 and yAxisLog1, so after a copy
        /// it never refers to either of those clones.
        /// </summary>
        internal Axis yAxis1 = null;

        internal LinearAxis yAxis2 = new LinearAxis(null, 1);
        
		internal AxisLabels xLinearAxisLab = new NumericAxisLabels();
		internal AxisLabels xTimeAxisLab = new TimeAxisLabels();
        internal AxisLabels xStringAxisLab = new SPCStringAxisLabels();
        
        /// <summary>
        /// Copy clones only this field. The three specific label objects above are not copied.
        /// </summary>
        internal AxisLabels xAxisLab = null;

        internal NumericAxisLabels yAxisLab = new NumericAxisLabels();
        
        // Axis titles
		internal AxisTitle yAxisTitle = new AxisTitle();
		internal AxisTitle xAxisTitle = new AxisTitle();

        // Grids
		internal Grid xGrid = new Grid();
		internal Grid yGrid = new Grid();

        // Titles
        internal ChartTitle mainTitle = new ChartTitle();
        internal ChartTitle subHead = new ChartTitle();
        internal ChartTitle subHead3 = new ChartTitle();
        internal ChartTitle footer = new ChartTitle();
        
        // Data tips
        internal SPCDataToolTip datatooltip = new SPCDataToolTip(null);
        internal ChartSymbol toolTipSymbol = new ChartSymbol(null, 6, new ChartAttribute(System.Drawing.Color.Green));
        
        // Annotations
        internal Point2D annotationNudge = new Point2D(0.0, 6.0);

        // Default colors
        internal System.Drawing.Color defaultGraphBackgroundColor = System.Drawing.Color.White;
        internal System.Drawing.Color defaultPlotBackgroundColor  = System.Drawing.Color.White;

        // the array of annotations, displayed in the plot area
        internal ArrayList annotationArray = new ArrayList();

        // Label templates
        internal static Font axisLabelFont = new Font( SPCChartBase.DefaultChartFontString, 10.0f, FontStyle.Bold);
        /// <summary>
        /// These fonts are static and so shared by every instance. InitDefaults assigns the current
        /// references to this instance's titles and labels during construction, so replacing a
        /// static font later leaves objects that were already built with the old font.
        /// </summary>
        internal static Font axisTitleFont = new Font(SPCChartBase.DefaultChartFontString, 10.0f, FontStyle.Bold);
        internal static Font mainTitleFont = new Font(SPCChartBase.DefaultChartFontString, 16.0f, FontStyle.Bold);
        internal static Font subHeadFont = new Font(SPCChartBase.DefaultChartFontString, 12.0f, FontStyle.Bold);
        internal static Font subHeadFont3 = new Font(SPCChartBase.DefaultChartFontString, 12.0f, FontStyle.Bold);
        internal static Font toolTipFont = new Font(SPCChartBase.DefaultChartFontString, 10.0f, FontStyle.Regular);
        internal static Font footerFont = new Font(SPCChartBase.DefaultChartFontString, 10.0f, FontStyle.Regular);
        internal static Font annotationFont = new Font(SPCChartBase.DefaultChartFontString, 10.0f, FontStyle.Regular);
        internal static System.Drawing.Color annotationFontColor = System.Drawing.Color.Black;
        /// <summary>
        /// Read by AddControlLimit on each call, so it applies to limits added after it is changed.
        /// SetControlLimitsLabelFont changes limits that already exist.
        /// </summary>
        internal static Font controlLimitLabelFont = new Font(SPCChartBase.DefaultChartFontString, 10.0f, FontStyle.Regular);
      	
      /// <summary>
      /// Tooltip value formats. InitDefaults gives these three and textTemplate the tooltip font,
      /// and it hands xTimeValueTemplate rather than xValueTemplate to the data tooltip.
      /// </summary>
      internal NumericLabel xValueTemplate = new NumericLabel(1, 0);
    	internal NumericLabel yValueTemplate = new NumericLabel(1, 1);
        internal TimeLabel xTimeValueTemplate = new TimeLabel(6);
    	internal ChartText textTemplate = new ChartText();

        internal bool doingCombo = false;
        
        // Control Limit structures

        // The process variable data
        internal SPCControlPlotObjectData processVariableData = new SPCControlPlotObjectData();
        /// <summary>
        /// Only copied by Copy. processVariableData2 is rebuilt alongside processVariableData
        /// whatever this flag holds.
        /// </summary>
        internal bool enableProcessVariableData2 = false;
        internal SPCControlPlotObjectData processVariableData2 = new SPCControlPlotObjectData();
        // Includes the target, LCl, and UCL structures
        internal ArrayList controlLimitData = new ArrayList();
        /// <summary>
        /// Holds SPCTrendLimit objects from AddTrendLimit. Reset empties it, unlike the other two
        /// lists, whose elements are only reset.
        /// </summary>
        internal ArrayList trendLimitData = new ArrayList();
        /// <summary>
        /// Items are read back as SPCControlPlotObjectData by Reset and GetSampledDataData.
        /// InitSPCChartObjects replaces it with an empty list whenever a parent with chart data
        /// exists.
        /// </summary>
        internal ArrayList sampledDataData = new ArrayList();

        internal ArrayList autoScaleArrayList = new ArrayList();

        internal FrequencyHistogramChart frequencyHistogramChart = new FrequencyHistogramChart();

        // The X position (scaled between 0 and 1) where the histogram starts.
        internal double histogramStartPos = 0.02;
        /// <summary>
        /// Copy carries this and histogramStartPos over, but not histogramMinWidth.
        /// </summary>
        internal double histogramOffset = 0.09;
        // The histogram cannot be smaller than this (scaled X value)
        internal double histogramMinWidth = 0.02;
        
        // for combo chart: source of data and the index in the source; cross-plotted value against x axis
        internal int chartValueSource = 1;  // Either calculated value or data field
        /// <summary>
        /// Read by UseWERuntimeRules as the index into the chart data's calculatedValues when it
        /// builds the extra limit records.
        /// </summary>
        internal int chartValueIndex = 0; // index into the calculated value or data value list

        // Display flags
        internal bool displayChart = false;
        internal bool displayFrequencyHistogram = false;
        
        // Default number control limits
        internal int defaultNumberControlLimits = 4;
        
        // Min and max values (scaling overrides)
        internal double minY = 0;
        /// <summary>
        /// Copied by Copy. yLow, yHigh, stdLow and stdHigh below are not copied and stay null in a
        /// clone.
        /// </summary>
        internal double maxY = 40;

        // Batch settings
        internal int batchStartValue = 0;
        /// <summary>
        /// With these defaults the range 0 to 16 in steps of 1 covers 17 values, if both ends are
        /// counted.
        /// </summary>
        internal int batchStopValue = 16;
        internal int batchIncrement = 1;
        
        // Measurement values
        internal bool plotMeasurementValues = false;

        // Analysis Options
        internal int timeIncrementMinutes = 30;

        // Control Label Offset or Inside
        internal int controlLabelPosition = SPCChartObjects.SPC_CONTROL_LABEL_OUTSIDE_PLOTAREA;
        /// <summary>
        /// The ControlLineMode setter pushes a new value to every limit already in
        /// controlLimitData. Limits added later are not given it here.
        /// </summary>
        internal int controlLineMode = SPCChartObjects.CONTROL_LINE_FIXED;
        
        // message text
        internal string message = string.Empty;

        // Scaling settings
        internal double? yLow = null;
        internal double? yHigh = null;
        internal double? stdLow = null;
        internal double? stdHigh = null;

        // Constructor
        public SPCChartObjects()
        {
         // With no parent only InitDefaults has an effect, because the limit setup needs
         // parentSPCChartBase. Clone relies on this before calling Copy.
         InitSPCChartObjects();
        }

        // Constructor
        public SPCChartObjects(SPCChartBase spcchartbase)
        {
            // chartPosition keeps its default of 0, so a panel built this way loads records 0–2.
            parentSPCChartBase = spcchartbase;
            InitSPCChartObjects();
        }

        // Constructor
        public SPCChartObjects(SPCChartBase spcchartbase, int chartpos)
        {
            // Both fields are assigned before InitSPCChartObjects because it reads them to choose
            // which three records to load.
            parentSPCChartBase = spcchartbase;
            chartPosition = chartpos;
            InitSPCChartObjects();
        }

        /// <summary>
        /// Clears the data held by the process variable, limit and sampled data objects, but keeps
        /// those objects and their list entries. Trend limits are removed entirely and must be
        /// added again.
        /// </summary>
        public void Reset()
        {
            processVariableData.Reset();
            processVariableData2.Reset();

            for (int i = 0; i < controlLimitData.Count; i++)
            {
                ((SPCControlPlotObjectData)controlLimitData[i]).Reset();
            }

            for (int i = 0; i < sampledDataData.Count; i++)
            {
                ((SPCControlPlotObjectData)sampledDataData[i]).Reset();
            }

            trendLimitData.Clear();
        }

        // Sets some new straightforward values, like grid color, fonts, axes, etc.
        private void InitDefaults()
        {
            // Build new tool tips and symbols (standard data).
            toolTipSymbol = new ChartSymbol(null, 6, new ChartAttribute(System.Drawing.Color.Green));
            // The symbol is rebuilt here instead of keeping the field initializer's instance, and
            // it is then sized to 10 before the tooltip takes it.
            toolTipSymbol.SetSymbolSize(10.0);

            // Set Data tooltips
            textTemplate.SetTextBgColor(System.Drawing.Color.FromArgb(255, 255, 204));
            // The tooltip text is drawn over a light yellow background box.
            textTemplate.SetTextBgMode(true);
                    
            // The tooltip keeps references to these template objects, so later changes to the
            // templates' fonts or colors show up in the tooltip.
            datatooltip.SetTextTemplate(textTemplate);
            datatooltip.SetXValueTemplate(xTimeValueTemplate);
            datatooltip.SetYValueTemplate(yValueTemplate);
            datatooltip.SetToolTipSymbol(toolTipSymbol);

            // Set Title attributes
            mainTitle.ChartObjEnable = 0;
            // All four titles are given ChartObjEnable 0. The same value is used in
            // AddAdditionalControlLimit to hide a line and its label.
            mainTitle.TextFont = mainTitleFont;
            subHead.ChartObjEnable = 0;
            subHead.TextFont = subHeadFont;
            subHead3.ChartObjEnable = 0;
            subHead3.TextFont = subHeadFont3;
            footer.ChartObjEnable = 0;
            footer.TextFont = footerFont;

      		// Set Axis fonts
      		xLinearAxisLab.TextFont = axisLabelFont;
      		xTimeAxisLab.TextFont = axisLabelFont;
        		xStringAxisLab.TextFont = axisLabelFont;
        		
      		yAxisLab.TextFont = axisLabelFont;
            yAxisTitle.TextFont = axisTitleFont;
            xAxisTitle.TextFont = axisTitleFont;
            // The X axis title is switched off by default, while the Y axis title is left as
            // constructed.
            xAxisTitle.ChartObjEnable = 0;

            xValueTemplate.TextFont = toolTipFont;
            yValueTemplate.TextFont = toolTipFont;
            xTimeValueTemplate.TextFont = toolTipFont;

            textTemplate.TextFont = toolTipFont;
        }

        /// <summary>
        /// Does nothing for a null source. parentSPCChartBase is not copied, and neither are
        /// processVariableData, controlLineMode, message, histogramMinWidth, the nullable scaling
        /// overrides or the multiline plot fields, so those keep whatever the target already had.
        /// </summary>
        public void Copy(SPCChartObjects source)
        {
            if (source != null)
            {
                // Lets the base class copy its own state first. Every field below is then
                // overwritten from the source.
                base.Copy(source);

                chartPosition = source.chartPosition;
                
                // Clone is called on each of these objects without a null check, so each one must
                // be set in the source.
                pPhysTransform1 = (PhysicalCoordinates)source.pPhysTransform1.Clone();

                graphBackground = (Background)source.graphBackground.Clone();
                plotBackground = (Background)source.plotBackground.Clone();
        
                xAxis = (Axis)source.xAxis.Clone();
                yAxisLinear1 = (LinearAxis)source.yAxisLinear1.Clone();
                yAxisLog1 = (LogAxis)source.yAxisLog1.Clone();
                yAxis1 = (Axis)source.yAxis1.Clone();
                yAxis2 = (LinearAxis)source.yAxis2.Clone();
                
                xAxisLab = (AxisLabels)source.xAxisLab.Clone();
                yAxisLab = (NumericAxisLabels)source.yAxisLab.Clone();
                
                yAxisTitle = (AxisTitle)source.yAxisTitle.Clone();
                xAxisTitle = (AxisTitle)source.xAxisTitle.Clone();
                
                xGrid = (Grid)source.xGrid.Clone();
                yGrid = (Grid)source.yGrid.Clone();

                mainTitle = (ChartTitle)source.mainTitle.Clone();
                subHead = (ChartTitle)source.subHead.Clone();
                subHead3 = (ChartTitle)source.subHead3.Clone();
                footer = (ChartTitle)source.footer.Clone();

                datatooltip = (SPCDataToolTip)source.datatooltip.Clone();
                toolTipSymbol = (ChartSymbol)source.toolTipSymbol.Clone();
                
                annotationNudge = (Point2D)source.annotationNudge.Clone();

                defaultGraphBackgroundColor = source.defaultGraphBackgroundColor;
                defaultPlotBackgroundColor = source.defaultPlotBackgroundColor;

                // ArrayList.Clone is a shallow copy: both objects get separate lists but the same
                // annotation elements.
                annotationArray = (ArrayList)source.annotationArray.Clone();
                
                xValueTemplate = (NumericLabel)source.xValueTemplate.Clone();
                yValueTemplate = (NumericLabel)source.yValueTemplate.Clone();
                textTemplate = (ChartText)source.textTemplate.Clone();

                doingCombo = source.doingCombo;

                // These three lists share their elements with the source. Calling Reset or
                // changing a limit's font on either object therefore affects the other, and each
                // SPCControlLimitRecord still points its SPCChartObject at the object that created
                // it.
                controlLimitData = (ArrayList)source.controlLimitData.Clone();
                trendLimitData = (ArrayList)source.trendLimitData.Clone();
                sampledDataData = (ArrayList)source.sampledDataData.Clone();

                autoScaleArrayList = (ArrayList)source.autoScaleArrayList.Clone();
                
                enableProcessVariableData2 = source.enableProcessVariableData2;
                histogramStartPos = source.histogramStartPos;
                histogramOffset = source.histogramOffset;

                chartValueSource = source.chartValueSource;
                chartValueIndex = source.chartValueIndex;

                displayChart = source.displayChart;
                displayFrequencyHistogram = source.displayFrequencyHistogram;

                defaultNumberControlLimits = source.defaultNumberControlLimits;

                minY = source.minY;
                maxY = source.maxY;

                batchStartValue = source.batchStartValue;
                batchStopValue = source.batchStopValue;
                batchIncrement = source.batchIncrement;

                plotMeasurementValues = source.plotMeasurementValues;

                timeIncrementMinutes = source.timeIncrementMinutes;

                controlLabelPosition = source.controlLabelPosition;
            }
        }

        public override object Clone()
        {
            // Built with the parameterless constructor, so the clone has no parent and no limits
            // of its own until Copy fills in the shared lists.
            SPCChartObjects SPCChartObjectsClone = new SPCChartObjects();

            SPCChartObjectsClone.Copy(this);

            return SPCChartObjectsClone;
        }

        /// <summary>
        /// Runs from every constructor. It can be called again, which discards the current control
        /// limits and sampled data lists when a parent with chart data is set.
        /// </summary>
        public void InitSPCChartObjects()
        {
            InitDefaults();

            // Without a parent or chart data only the defaults apply, and the limit lists keep
            // their field initializer instances.
            if (parentSPCChartBase != null && parentSPCChartBase.ChartData != null)
            {
                // The tooltip reads the same chart data object as the parent, without a copy.
                datatooltip.ChartData = parentSPCChartBase.ChartData;
                
                // The lists are replaced, not cleared, so a list that Copy shared with another
                // object is left alone.
                controlLimitData = new ArrayList();
                trendLimitData = new ArrayList();

                // Records in controlLimitValues come in groups of three per panel, in the order
                // target, lower limit, upper limit. Each panel reads its own group by index.
                if (chartPosition == SPC_CONTROL_TARGET)
                {
                    // The guard checks for 3 or more records, since index 2 is read below.
                    if (parentSPCChartBase.ChartData.controlLimitValues.Count >= 3)
                    {
                        // The process variable objects are only replaced when the group exists. If
                        // the count check fails they keep their earlier instances and
                        // controlLimitData stays empty.
                        processVariableData = new SPCControlPlotObjectData(SPC_MEASURED_VARIABLE);
                        processVariableData2 = new SPCControlPlotObjectData(SPC_MEASURED_VARIABLE);
                        
                        SPCControlLimitRecord a = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[0];
                        SPCControlLimitRecord b = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[1]; // The LCL control limit record
                        SPCControlLimitRecord c = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[2]; // The UCL control limit record
                        
                        // Each call appends to controlLimitData, so the new list holds the target,
                        // lower and upper limits at indexes 0, 1 and 2. EnableControlLimitItem and
                        // GetControlLimitData use those indexes.
                        AddControlLimit(a, SPC_CONTROL_TARGET, parentSPCChartBase.DefaultControlLimitSigma);
                        AddControlLimit(b, SPC_LOWER_CONTROL_LIMIT, parentSPCChartBase.DefaultControlLimitSigma);
                        AddControlLimit(c, SPC_UPPER_CONTROL_LIMIT, parentSPCChartBase.DefaultControlLimitSigma);
                    }
                }
                else if (chartPosition == SECONDARY_CHART)
                {
                    // The secondary and tertiary panels load limits only when the chart data
                    // reports more than one control chart, whatever the record count is.
                    if (parentSPCChartBase.ChartData.numControlCharts > 1)
                    {
                        // The same pattern applies here: 6 or more are required, as index 5 is
                        // read. The tertiary branch requires 9 and reads index 8.
                        if (parentSPCChartBase.ChartData.controlLimitValues.Count >= 6)
                        {
                            processVariableData = new SPCControlPlotObjectData(SPC_MEASURED_VARIABLE);
                            processVariableData2 = new SPCControlPlotObjectData(SPC_MEASURED_VARIABLE);

                            // The second group of three: the target, LCL and UCL records of the
                            // secondary panel.
                            SPCControlLimitRecord a = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[3];
                            SPCControlLimitRecord b = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[4];
                            SPCControlLimitRecord c = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[5];
   
                            AddControlLimit(a, SPC_CONTROL_TARGET, parentSPCChartBase.DefaultControlLimitSigma);
                            AddControlLimit(b, SPC_LOWER_CONTROL_LIMIT, parentSPCChartBase.DefaultControlLimitSigma);
                            AddControlLimit(c, SPC_UPPER_CONTROL_LIMIT, parentSPCChartBase.DefaultControlLimitSigma);
                        }
                     }
                }
                else
                {
                    // Reached for TERTIARY_CHART and for any chartPosition other than 0 and 1.
                    if (parentSPCChartBase.ChartData.numControlCharts > 1)
                    {
                        if (parentSPCChartBase.ChartData.controlLimitValues.Count >= 9)
                        {
                            processVariableData = new SPCControlPlotObjectData(SPC_MEASURED_VARIABLE);
                            processVariableData2 = new SPCControlPlotObjectData(SPC_MEASURED_VARIABLE);

                            // The third group: records 6, 7 and 8.
                            SPCControlLimitRecord a = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[6];
                            SPCControlLimitRecord b = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[7];
                            SPCControlLimitRecord c = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[8];

                            AddControlLimit(a, SPC_CONTROL_TARGET, parentSPCChartBase.DefaultControlLimitSigma);
                            AddControlLimit(b, SPC_LOWER_CONTROL_LIMIT, parentSPCChartBase.DefaultControlLimitSigma);
                            AddControlLimit(c, SPC_UPPER_CONTROL_LIMIT, parentSPCChartBase.DefaultControlLimitSigma);
                        }
                        
                    }
                }

                    // Runs for every panel position, even one whose records were not loaded.
                    sampledDataData = new ArrayList();
            }
        }

        /// <summary>
        /// Registers a new limit record with the shared chart data and with this panel, and has the
        /// parent build its line and label. The return value is the last index of
        /// controlLimitValues. When the record was just appended this is its own index: with 3
        /// records already present, Add returns 3 and Count - 1 is also 3.
        /// </summary>
        public int AddAdditionalControlLimit(SPCControlLimitRecord spccontrollimit, int limittype, double sigma)
        {
            if (parentSPCChartBase.ChartData != null)
            {
                int index = 0;

                // Prevents a record from appearing twice in the shared list. A record already
                // listed keeps its spcControlLimitIndex, but it still gets a new plot object in
                // this panel.
                if (!parentSPCChartBase.ChartData.IsControlLimit(spccontrollimit))
                {
                    index = parentSPCChartBase.ChartData.controlLimitValues.Add(spccontrollimit);
                    spccontrollimit.spcControlLimitIndex = index;
                }

                // plotindex counts within this panel's controlLimitData, not within the shared
                // controlLimitValues. The two differ as soon as other panels have records.
                int plotindex = AddControlLimit(spccontrollimit, limittype, sigma);

                // Repeats an assignment already made inside AddControlLimit.
                spccontrollimit.SPCChartObject = this;
                
                SPCControlChartData spcdata = spccontrollimit.spcDataVar;

                if (spcdata != null)
                {
                    // Only the primary panel takes the primary calculated variable. The secondary,
                    // the tertiary and every other position take the secondary one.
                    if (chartPosition == PRIMARY_CHART)
                        spccontrollimit.calculatedValueSrc = (SPCCalculatedValueRecord)spcdata.calculatedValues[spcdata.primaryCalculatedVariableIndex];
                    else
                        spccontrollimit.calculatedValueSrc = (SPCCalculatedValueRecord)spcdata.calculatedValues[spcdata.secondaryCalculatedVariableIndex];
                }
                
                SPCControlPlotObjectData spccontrolplotobjectdata = GetControlLimitData(plotindex);
                
                // The parent builds the line and label from pPhysTransform1 as it is at this
                // moment.
                parentSPCChartBase.MakeControlLinePlot(pPhysTransform1, spccontrolplotobjectdata);
                parentSPCChartBase.UpdateControlLimitLabel(pPhysTransform1, spccontrolplotobjectdata, SPCChartObjects.SPC_UPPER_CONTROL_LIMIT, 0);
            }

            return parentSPCChartBase.ChartData.controlLimitValues.Count - 1;
        }

        /// <summary>
        /// Behaves like the overload above. When addlines is false the line plot and its label are
        /// given ChartObjEnable 0 after they are built, so the record and its plot data are still
        /// registered.
        /// </summary>
        public int AddAdditionalControlLimit(SPCControlLimitRecord spccontrollimit, int limittype, double sigma, bool addlines)
        {
            if (parentSPCChartBase.ChartData != null)
            {
                int index = 0;

                if (!parentSPCChartBase.ChartData.IsControlLimit(spccontrollimit))
                {
                    index = parentSPCChartBase.ChartData.controlLimitValues.Add(spccontrollimit);
                    spccontrollimit.spcControlLimitIndex = index;
                }

                int plotindex = AddControlLimit(spccontrollimit, limittype, sigma);
                spccontrollimit.SPCChartObject = this;
                SPCControlChartData spcdata = spccontrollimit.spcDataVar;

                if (spcdata != null)
                {
                    if (chartPosition == PRIMARY_CHART)
                        spccontrollimit.calculatedValueSrc = (SPCCalculatedValueRecord)spcdata.calculatedValues[spcdata.primaryCalculatedVariableIndex];
                    else
                        spccontrollimit.calculatedValueSrc = (SPCCalculatedValueRecord)spcdata.calculatedValues[spcdata.secondaryCalculatedVariableIndex];
                }

                SPCControlPlotObjectData spccontrolplotobjectdata = GetControlLimitData(plotindex);
                
                parentSPCChartBase.MakeControlLinePlot(pPhysTransform1, spccontrolplotobjectdata);
                parentSPCChartBase.UpdateControlLimitLabel(pPhysTransform1, spccontrolplotobjectdata, SPCChartObjects.SPC_UPPER_CONTROL_LIMIT, 0);

                // Hiding happens after MakeControlLinePlot and UpdateControlLimitLabel, because
                // LinePlot and LineLabelObj are read from the plot data that those calls fill in.
                if (!addlines)
                {
                    spccontrolplotobjectdata.LinePlot.ChartObjEnable = 0;
                    spccontrolplotobjectdata.LineLabelObj.ChartObjEnable = 0;
                }
            }

            return parentSPCChartBase.ChartData.controlLimitValues.Count - 1;
        }

        /// <summary>
        /// Indexes outside controlLimitData are ignored, because GetControlLimitData returns null
        /// for them.
        /// </summary>
        public void EnableControlLimitItem(int item, bool enable)
        {
            SPCControlPlotObjectData controllimitdata = GetControlLimitData(item);

            if (controllimitdata != null)
            {
                controllimitdata.Enable = enable;
            }
        }

        /// <summary>
        /// Returns null when the list is empty or the index is Count or more. For example, with 3
        /// limits an index of 3 gives null.
        /// </summary>
        public SPCControlPlotObjectData GetControlLimitData(int index)
        {
            if (controlLimitData.Count > 0)
            {
                if (index < controlLimitData.Count)
                {
                    return (SPCControlPlotObjectData)controlLimitData[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Only an empty list is checked. With items present, an index of Count or more throws from
        /// the ArrayList indexer, so callers must pass an index in range.
        /// </summary>
        public SPCControlPlotObjectData GetSampledDataData(int index)
        {
            SPCControlPlotObjectData returnValue = null;

            if (sampledDataData.Count > 0)
                returnValue = (SPCControlPlotObjectData)sampledDataData[index];

            return returnValue;
        }

        /// <summary>
        /// Wraps one record in new plot data for this panel, links the record back to this panel
        /// and to that plot data, and returns the new entry's index in controlLimitData. It does
        /// not add the record to the chart data's list.
        /// </summary>
        public int AddControlLimit(SPCControlLimitRecord controllimitrecord, int controllimittype, double sigmalevel)
        {
            SPCControlPlotObjectData controlpodata = new SPCControlPlotObjectData(this, controllimitrecord, controllimittype, sigmalevel);

            controlpodata.LabelFont = controlLimitLabelFont;            
            // Step mode 2 is also forced by the ControlLineMode setter, so limit lines keep this
            // step mode after a mode change.
            controlpodata.PlotLineStepMode = 2;

            // Add it to the chart object list and return its index number, within this chart object.
            controllimitrecord.SPCChartObject = this;
            controllimitrecord.spcPlotObjectData = controlpodata;

            return controlLimitData.Add(controlpodata);
        }

        /// <summary>
        /// Stores the parameters in a new SPCTrendLimit at the end of trendLimitData. Nothing is
        /// drawn here, and Reset removes every trend limit.
        /// </summary>
        public void AddTrendLimit(double lowValue, double highValue, double slope, double yIntercept, double lineWidth, System.Drawing.Color lineColor,
            DashStyle lineType, Font labelFont, System.Drawing.Color labelColor, int TotalSG, string label)
        {
            SPCTrendLimit trendControlPlotObjectData = new SPCTrendLimit(lowValue, highValue, slope, yIntercept, lineWidth, lineColor, lineType, labelFont, labelColor, TotalSG, label);
            trendLimitData.Add(trendControlPlotObjectData);
        }

        /// <summary>
        /// A null font is ignored. Only limits that already exist change; later ones take the
        /// static controlLimitLabelFont in AddControlLimit.
        /// </summary>
        public void SetControlLimitsLabelFont(Font limitfont)
        {
            if (limitfont != null)
            {
                for (int i = 0; i < controlLimitData.Count; i++)
                {
                    SPCControlPlotObjectData temporplotobj = (SPCControlPlotObjectData)controlLimitData[i];
                    temporplotobj.LabelFont = limitfont;
                }
            }
        }

        // Adds the Western Electric rule limits to the chart.
        public void UseWERuntimeRules()
        {
            // Multipliers passed as the sigma level of the added limits, with 2 for the inner zone
            // pair and 1 for the next pair and the run limits.
            double twoSigma = 2.0;
            double oneSigma = 1.0;
            // Expects the parent to be set. On the primary panel the chart data must hold records
            // 0–2, on any other panel records 3–5, plus a calculated value at chartValueIndex.
            // Each call appends new records, so calling it twice adds a second set.
            SPCControlChartData chartdata = parentSPCChartBase.ChartData;

            if (chartdata != null)
            {
                if (chartPosition == PRIMARY_CHART)
                {
                    SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)chartdata.calculatedValues[chartValueIndex];
                    SPCControlLimitRecord target = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[0];
                    SPCControlLimitRecord lcl = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[1];
                    SPCControlLimitRecord ucl = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[2];

                    // The alarm rule numbers used by this method are 0, 1, 2, 4 and 8. Apart from
                    // 0 they are powers of two.
                    lcl.AlarmRule = 1;
                    lcl.ControlLimitText = "LCL-S3";
                    lcl.AlarmMessage = "Primary Chart: WE Lower Limit Rule #1 Violation";
                    ucl.AlarmRule = 1;
                    ucl.ControlLimitText = "UCL-S3";
                    ucl.AlarmMessage = "Primary Chart: WE Upper Limit Rule #1 Violation";
                    target.AlarmRule = 0;
                    target.ControlLimitText = "Target";
                    target.ControlLimitType = 0;
                    target.AlarmMessage = "Target";

                    // The third constructor argument is 1 for lower records and 2 for upper
                    // records, the same values as SPC_LOWER_CONTROL_LIMIT and
                    // SPC_UPPER_CONTROL_LIMIT. The 0.0 value is passed unchanged to every new
                    // record in this method.
                    SPCControlLimitRecord lcl2 = new SPCControlLimitRecord(chartdata, calcvalue, 1, 0.0, "LCL-S2", "Primary Chart: WE Lower Limit Rule #2 Violation");
                    SPCControlLimitRecord ucl2 = new SPCControlLimitRecord(chartdata, calcvalue, 2, 0.0, "UCL-S2", "Primary Chart: WE Upper Limit Rule #2 Violation");
                    lcl2.AlarmRule = 2;
                    ucl2.AlarmRule = 2;
                    AddAdditionalControlLimit(lcl2, SPC_LOWER_SPEC_LIMIT, twoSigma);
                    AddAdditionalControlLimit(ucl2, SPC_UPPER_SPEC_LIMIT, twoSigma);

                    SPCControlLimitRecord lcl1 = new SPCControlLimitRecord(chartdata, calcvalue, 1, 0.0, "LCL-S1", "Primary Chart: WE Lower Limit Rule #3 Violation");
                    SPCControlLimitRecord ucl1 = new SPCControlLimitRecord(chartdata, calcvalue, 2, 0.0, "UCL-S1", "Primary Chart: WE Upper Limit Rule #3 Violation");
                    lcl1.AlarmRule = 4;
                    ucl1.AlarmRule = 4;
                    // Each added record goes to the end of the shared controlLimitValues and to
                    // the end of this panel's controlLimitData, after the three base limits.
                    AddAdditionalControlLimit(lcl1, SPC_LOWER_GATE_LIMIT, oneSigma);
                    AddAdditionalControlLimit(ucl1, SPC_UPPER_SPEC_LIMIT, oneSigma);

                    SPCControlLimitRecord lowerrun = new SPCControlLimitRecord(chartdata, calcvalue, 1, 0.0, "Target", "Primary Chart: WE Lower Limit Rule #4 Violation");
                    lowerrun.AlarmRule = 8;
                    // The run limits are registered with addlines false, so they exist with their
                    // alarm rules but draw no line or label.
                    AddAdditionalControlLimit(lowerrun, SPC_LOWER_IND_LIMIT, oneSigma, false);

                    SPCControlLimitRecord upperrun = new SPCControlLimitRecord(chartdata, calcvalue, 2, 0.0, "Target", "Primary Chart: WE Upper Limit Rule #4 Violation");
                    upperrun.AlarmRule = 8;
                    AddAdditionalControlLimit(upperrun, SPC_UPPER_IND_LIMIT, oneSigma, false);
                }
                else
                {
                    // Any position other than the primary chart, the tertiary one included, edits
                    // records 3–5.
                    SPCControlLimitRecord target = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[3];
                    SPCControlLimitRecord lcl = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[4];
                    SPCControlLimitRecord ucl = (SPCControlLimitRecord)parentSPCChartBase.ChartData.controlLimitValues[5];

                    // The lower limit of this panel gets an empty label, alarm rule 0 and type 0,
                    // and only upper side limits are added below.
                    lcl.ControlLimitText = "";
                    lcl.AlarmRule = 0;
                    lcl.controlLimitType = 0;
                    lcl.AlarmMessage = "";
                    ucl.AlarmRule = 1;
                    ucl.ControlLimitText = "UCL-S3";
                    ucl.AlarmMessage = "Secondary Chart: WE Upper Limit Rule #1 Violation";
                    target.AlarmRule = 0;
                    target.ControlLimitText = "Target";
                    target.controlLimitType = 0;
                    target.AlarmMessage = "Target";

                    // Looked up after the three base records are edited. Both branches use
                    // chartValueIndex for the lookup.
                    SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)chartdata.calculatedValues[chartValueIndex];

                    SPCControlLimitRecord ucl2 = new SPCControlLimitRecord(chartdata, calcvalue, 2, 0.0, "UCL-S2", "Secondary Chart: WE Upper Limit Rule #2 Violation");
                    ucl2.AlarmRule = 2;
                    AddAdditionalControlLimit(ucl2, SPC_UPPER_SPEC_LIMIT, twoSigma);

                    SPCControlLimitRecord ucl1 = new SPCControlLimitRecord(chartdata, calcvalue, 2, 0.0, "UCL-S1", "Secondary Chart: WE Upper Limit Rule #3 Violation");
                    ucl1.AlarmRule = 4;
                    AddAdditionalControlLimit(ucl1, SPC_UPPER_GATE_LIMIT, oneSigma);

                    SPCControlLimitRecord upperrun = new SPCControlLimitRecord(chartdata, calcvalue, 2, 0.0, "Target", "Secondary Chart: WE Upper Limit Rule #4 Violation");
                    upperrun.AlarmRule = 8;
                    AddAdditionalControlLimit(upperrun, SPC_UPPER_IND_LIMIT, oneSigma, false);
                }
            }
        }

        public int ChartPosition { get { return chartPosition; } set { chartPosition = value; } }

        public static Font AxisLabelFont { get { return axisLabelFont; } set { if (value != null) axisLabelFont = value; } }
        public static Font AxisTitleFont { get { return axisTitleFont; } set { if (value != null) axisTitleFont = value; } }
        public static Font MainTitleFont { get { return mainTitleFont; } set { if (value != null) mainTitleFont = value; } }
        public static Font SubHeadFont { get { return subHeadFont; } set { if (value != null) subHeadFont = value; } }
        public static Font SubHeadFont3 { get { return subHeadFont3; } set { if (value != null) subHeadFont3 = value; } }
        public static Font FooterFont { get { return footerFont; } set { if (value != null) footerFont = value; } }
        public static Font ToolTipFont { get { return toolTipFont; } set { if (value != null) toolTipFont = value; } }
        public static Font AnnotationFont { get { return annotationFont; } set { if (value != null) annotationFont = value; } }
        public static System.Drawing.Color AnnotationFontColor { get { return annotationFontColor; } set { annotationFontColor = value; } }
        public static Font ControlLimitLabelFont { get { return controlLimitLabelFont; } set { if (value != null) controlLimitLabelFont = value; } }

        public int ControlLineMode
        {
            get { return controlLineMode; }
            set
            {
                controlLineMode = value;

                // Applies the mode to every limit that already exists. GetControlLimitData cannot
                // return null here, because i stays below Count.
                for (int i = 0; i < ControlLimitData.Count; i++)
                {
                    SPCControlPlotObjectData controllimitdata = GetControlLimitData(i);
                    controllimitdata.LimitMode = controlLineMode;
                    controllimitdata.PlotLineStepMode = 2;
                }
            }
        }

        public PhysicalCoordinates PPhysTransform1 { get { return pPhysTransform1; } }
        public Background GraphBackground { get { return graphBackground; } }
        public Background PlotBackground { get { return plotBackground; } }
        public Axis XAxis { get { return xAxis; } }
        public Axis YAxis1 { get { return yAxis1; } }
        public LinearAxis YAxis2 { get { return yAxis2; } }
        public AxisLabels XAxisLab { get { return xAxisLab; } }
        public NumericAxisLabels YAxisLab { get { return yAxisLab; } }
        public AxisTitle YAxisTitle { get { return yAxisTitle; } }
        public AxisTitle XAxisTitle { get { return xAxisTitle; } }
        public Grid XGrid { get { return xGrid; } }
        public Grid YGrid { get { return yGrid; } }
        public ChartTitle MainTitle { get { return mainTitle; } }
        public ChartTitle SubHead { get { return subHead; } }
        public ChartTitle SubHead3 { get { return subHead3; } }
        public ChartTitle Footer { get { return footer; } }
        public SPCDataToolTip Datatooltip { get { return datatooltip; } }
        public ChartSymbol ToolTipSymbol { get { return toolTipSymbol; } }
        public Point2D AnnotationNudge { get { return annotationNudge; } set { annotationNudge = value; } }
        public System.Drawing.Color DefaultGraphBackgroundColor { get { return defaultGraphBackgroundColor; } set { defaultGraphBackgroundColor = value; } }
        public System.Drawing.Color DefaultPlotBackgroundColor { get { return defaultPlotBackgroundColor; } set { defaultPlotBackgroundColor = value; } }
        public ArrayList AnnotationArray { get { return annotationArray; } }
        public NumericLabel XValueTemplate { get { return xValueTemplate; } set { xValueTemplate = value; } }
        public NumericLabel YValueTemplate { get { return yValueTemplate; } set { yValueTemplate = value; } }
        public ChartText TextTemplate { get { return textTemplate; } set { textTemplate = value; } }
        public bool DoingCombo { get { return doingCombo; } set { doingCombo = value; } }
        public SPCControlPlotObjectData ProcessVariableData { get { return processVariableData; } }
        public SPCControlPlotObjectData ProcessVariableData2 { get { return processVariableData2; } }
        public ArrayList ControlLimitData { get { return controlLimitData; } }
        public ArrayList TrendLimitData { get { return trendLimitData; } }
        public ArrayList SampledDataData { get { return sampledDataData; } }
        public ArrayList AutoScaleArrayList { get { return autoScaleArrayList; } }
        public FrequencyHistogramChart FrequencyHistogramChart { get { return frequencyHistogramChart; } }
        public double HistogramStartPos { get { return histogramStartPos; } set { histogramStartPos = value; } }
        public double HistogramOffset { get { return histogramOffset; } set { histogramOffset = value; } }
        public int ChartValueSource { get { return chartValueSource; } set { chartValueSource = value; } }
        public int ChartValueIndex { get { return chartValueIndex; } set { chartValueIndex = value; } }
        public bool DisplayChart { get { return displayChart; } set { displayChart = value; } }
        public bool DisplayFrequencyHistogram { get { return displayFrequencyHistogram; } set { displayFrequencyHistogram = value; } }
        public int DefaultNumberControlLimits { get { return defaultNumberControlLimits; } set { defaultNumberControlLimits = value; } }
        public double MinY { get { return minY; } set { minY = value; } }
        public double MaxY { get { return maxY; } set { maxY = value; } }
        public int BatchStartValue { get { return batchStartValue; } set { batchStartValue = value; } }
        public int BatchStopValue { get { return batchStopValue; } set { batchStopValue = value; } }
        public int BatchIncrement { get { return batchIncrement; } set { batchIncrement = value; } }
        public bool PlotMeasurementValues { get { return plotMeasurementValues; } set { plotMeasurementValues = value; } }
        public int TimeIncrementMinutes { get { return timeIncrementMinutes; } set { timeIncrementMinutes = value; } }
        public int ControlLabelPosition { get { return controlLabelPosition; } set { controlLabelPosition = value; } }
        public SPCChartBase ParentSPCChartBase { get { return parentSPCChartBase; } set { parentSPCChartBase = value; } }
        public string Message { get { return message; } set { message = value; } }
        public double HistogramMinWidth { get { return histogramMinWidth; } set { histogramMinWidth = value; } }
        public double? YLow { get { return yLow; } set { yLow = value; } }
        public double? YHigh { get { return yHigh; } set { yHigh = value; } }
        public double? StdLow { get { return stdLow; } set { stdLow = value; } }
        public double? StdHigh { get { return stdHigh; } set { stdHigh = value; } }
	}
}
