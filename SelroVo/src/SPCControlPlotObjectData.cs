/*
 * Holds the style, datasets and plot object for one line of an SPC control chart, such as measured
 * or averaged data or a target, lower or upper limit line. A constructor passes the limit type and
 * sigma level to one of the two InitSPCControlPlotObjectData overloads, whose switch copies the
 * matching default attribute into the live line attribute and, for measured and averaged data,
 * also sets up the symbol. The plot object, label and datasets are created with the object, while
 * the control limit record and parent chart objects are attached only by the four-argument
 * constructor or their setters. LimitValue, LimitString and Reset read through to that record.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SelroVo {
	public     class SPCControlPlotObjectData:ChartObj {
		public const	int	SPC_CONTROL_LABEL_INSIDE_PLOTAREA=0;
		public const	int	SPC_CONTROL_LABEL_OUTSIDE_PLOTAREA=1;
		// defaults for all plot objects
		internal	ChartAttribute	defaultSamplePlotLineAttrib=new ChartAttribute(Color.Blue,1.0,DashStyle.Solid);
		/// <summary>
		/// Like the sample default above, these defaults are read only when
		/// InitSPCControlPlotObjectData runs; setting one afterwards does not restyle a line
		/// already initialised.
		/// </summary>
		internal	ChartAttribute	defaultMeasuredPlotLineAttrib=new ChartAttribute(Color.Green,2.0,DashStyle.Solid);
		internal	ChartAttribute	defaultLCLPlotLineAttrib=new ChartAttribute(Color.Blue,3.0,DashStyle.Solid);
		internal	ChartAttribute	defaultTargetPlotLineAttrib=new ChartAttribute(Color.Green,3.0,DashStyle.Solid);
		internal	ChartAttribute	defaultUCLPlotLineAttrib=new ChartAttribute(Color.Red,3.0,DashStyle.Solid);
		/// <summary>
		/// Symbol codes that the switch copies into plotSymbol for MEASURED and AVERAGE lines
		/// respectively.
		/// </summary>
		internal	int	defaultMeasuredDataPlotSymbol=0;
		internal	int	defaultSampledDataPlotSymbol=12;
		/// <summary>
		/// Copy assigns this reference rather than cloning it, so a copy and its source use the
		/// same Font instance.
		/// </summary>
		internal	Font		labelFont=new Font("Microsoft Sans Serif",10,FontStyle.Bold);
		// public plot objects
		internal	ChartAttribute	plotLineAttrib=new ChartAttribute(Color.Green,3.0,DashStyle.Solid);              // Plot line
		internal	ChartAttribute	labelAttrib=new ChartAttribute(Color.Black,1.0,DashStyle.Solid);  // label
		/// <summary>
		/// Also carries a fill color; the MEASURED and AVERAGE cases overwrite it from the line
		/// default and set its fill to the primary color.
		/// </summary>
		internal	ChartAttribute	plotSymbolAttrib=new ChartAttribute(Color.Blue,1.0,DashStyle.Solid,Color.Blue);
		internal	int	plotSymbol=12;
		/// <summary>
		/// Symbol size applied by the switch to MEASURED and AVERAGE lines only.
		/// </summary>
		internal	int	defaultPlotSymbolSize=5;
		internal	int	plotLineStepMode=0;
		internal	int	spcControlLimitType=2;
		internal	int	labelDecs=-1;					// -1 means use optimal decimals
		// private plot object data
		internal	TimeSimpleDataset		plotTimeSimpleDataset=new TimeSimpleDataset();
		internal	SimpleDataset			plotSimpleDataset=new SimpleDataset();    // Dataset for the line plot
		internal	int					plotType=2;
		/// <summary>
		/// One plot object serves every plot-kind getter: LinePlot, BarPlot, ScatterPlot,
		/// SPCPlotObj and LineMarkerPlot all return this same instance.
		/// </summary>
		internal	SimpleMultiPlot		spcPlotObj=new SimpleMultiPlot();
		/// <summary>
		/// Label shown with the line; Enable switches it on and off together with the plot object.
		/// </summary>
		internal	StringLabel		lineLabelObj=new StringLabel();

		/// <summary>
		/// Defaults to SPC_CONTROL_LABEL_OUTSIDE_PLOTAREA (1); the other constant, 0, places the
		/// label inside.
		/// </summary>
		internal	int				labelPosition=SPC_CONTROL_LABEL_OUTSIDE_PLOTAREA;
		internal	int				limitMode=1;
		internal	bool			labelLimit=true;
		/// <summary>
		/// Offset for the limit label, cloned by Copy so a copy's nudge can be changed without
		/// moving the source's label.
		/// </summary>
		internal	Point2D			controlLimitLabelNudge=new Point2D(8.0,4.0);
		internal	double			controlLimitSigmaLevel=SPCControlParameters.defaultControlLimitSigmaLevel;

		/// <summary>
		/// Both references stay null after the parameterless, one- and two-argument constructors;
		/// only the four-argument constructor or the setters assign them.
		/// </summary>
		internal	SPCChartObjects		parentChartObjects=null;   // parent chartobjects
		internal	SPCControlLimitRecord	controlLimitRecord=null;
		internal	bool			enable=true;
		internal	bool			doPercent=false;

		/// <summary>
		/// Takes deep copies of the attributes, datasets, plot object and nudge point by cloning,
		/// and copies plain values directly; a null source leaves this object unchanged. Fields it
		/// does not assign, such as controlLimitSigmaLevel, the record, the parent and
		/// lineLabelObj, keep their current values.
		/// </summary>
		public void Copy(SPCControlPlotObjectData source) {
			if(source==null) return;
			// Lets ChartObj copy its own state first, before the SPC-specific fields.
			base.Copy(source);
			defaultSamplePlotLineAttrib=(ChartAttribute)source.defaultSamplePlotLineAttrib.Clone();
			defaultMeasuredPlotLineAttrib=(ChartAttribute)source.defaultMeasuredPlotLineAttrib.Clone();
			defaultLCLPlotLineAttrib=(ChartAttribute)source.defaultLCLPlotLineAttrib.Clone();
			defaultTargetPlotLineAttrib=(ChartAttribute)source.defaultTargetPlotLineAttrib.Clone();
			defaultUCLPlotLineAttrib=(ChartAttribute)source.defaultUCLPlotLineAttrib.Clone();
			plotLineAttrib=(ChartAttribute)source.plotLineAttrib.Clone();
			labelAttrib=(ChartAttribute)source.labelAttrib.Clone();
			plotSymbolAttrib=(ChartAttribute)source.plotSymbolAttrib.Clone();
			labelFont=source.labelFont;
			defaultMeasuredDataPlotSymbol=source.defaultMeasuredDataPlotSymbol;
			defaultSampledDataPlotSymbol=source.defaultSampledDataPlotSymbol;
			plotSymbol=source.plotSymbol;
			defaultPlotSymbolSize=source.defaultPlotSymbolSize;
			plotLineStepMode=source.plotLineStepMode;
			labelDecs=source.labelDecs;
			plotTimeSimpleDataset=(TimeSimpleDataset)source.plotTimeSimpleDataset.Clone();
			plotSimpleDataset=(SimpleDataset)source.plotSimpleDataset.Clone();
			spcPlotObj=(SimpleMultiPlot)source.spcPlotObj.Clone();
			labelPosition=source.labelPosition;
			spcControlLimitType=source.spcControlLimitType;
			limitMode=source.limitMode;
			labelLimit=source.labelLimit;
			controlLimitLabelNudge=(Point2D)source.controlLimitLabelNudge.Clone();
		}

		/// <summary>
		/// Clears both datasets' buffers and the limit record; a record must be attached, since
		/// controlLimitRecord is dereferenced without a check.
		/// </summary>
		public void Reset() {
			plotTimeSimpleDataset.ResetBuffer();
			plotSimpleDataset.ResetBuffer();
			controlLimitRecord.Reset();
		}
		/// <summary>
		/// Builds a fresh object with the parameterless constructor and fills it through Copy, so
		/// fields Copy skips, such as controlLimitRecord and controlLimitSigmaLevel, keep the
		/// values that constructor gives.
		/// </summary>
		public override object Clone() {
			SPCControlPlotObjectData obj=new SPCControlPlotObjectData();
			obj.Copy(this);
			return obj;
		}

		/// <summary>
		/// Uses limit type 2 and the default sigma level from SPCControlParameters; no record or
		/// parent is attached.
		/// </summary>
		public	SPCControlPlotObjectData() {
			InitSPCControlPlotObjectData(2,SPCControlParameters.defaultControlLimitSigmaLevel);
		}
		public	SPCControlPlotObjectData(SPCChartObjects chartobjects,SPCControlLimitRecord controllimitrecord,int limittype,double sigmalevel) {
			InitSPCControlPlotObjectData(chartobjects,controllimitrecord,limittype,sigmalevel);
		}
		public	SPCControlPlotObjectData(int limittype) {
			InitSPCControlPlotObjectData(limittype,SPCControlParameters.defaultControlLimitSigmaLevel);
		}
		public	SPCControlPlotObjectData(int limittype,double sigmalevel) {
			InitSPCControlPlotObjectData(limittype,sigmalevel);
		}
		/// <summary>
		/// Stores the type and sigma level and styles the line from them. Field initialisers have
		/// already run when a constructor calls this, so the default attributes are ready to copy;
		/// types not named in the switch leave the attributes as initialised.
		/// </summary>
		public	void	InitSPCControlPlotObjectData(int limittype,double sigmalevel) {
			spcControlLimitType=limittype;
			controlLimitSigmaLevel=sigmalevel;
			switch(spcControlLimitType) {
				case SPCControlParameters.MEASURED:
					// Calls Copy on the existing plotLineAttrib instead of assigning the default,
					// so plotLineAttrib and the default remain different objects.
					plotLineAttrib.Copy(defaultMeasuredPlotLineAttrib);
					plotSymbolAttrib.Copy(defaultMeasuredPlotLineAttrib);
					// The symbol fill takes the primary color just copied from the line default,
					// so the symbol is filled in the line's color.
					plotSymbolAttrib.FillColor=plotSymbolAttrib.PrimaryColor;
					plotSymbolAttrib.SymbolSize=defaultPlotSymbolSize;
					plotSymbol=defaultMeasuredDataPlotSymbol;
				break;
				// All target variants share one style; the same holds for the LCL and UCL groups
				// below.
				case SPCControlParameters.TARGET:
				case SPCControlParameters.TARGETWAVGFORLIMITS:
				case SPCControlParameters.TARGETWSPECTOLERANCE:
				case SPCControlParameters.TARGETWAVGFORLIMITS_INVERTED:
					plotLineAttrib.Copy(defaultTargetPlotLineAttrib);
				break;
				case SPCControlParameters.LCL:
				case SPCControlParameters.LCLWAVGONLY:
				case SPCControlParameters.LCLWSPECLIMITS:
				case SPCControlParameters.LCLWAVGONLY_INVERTED:
					plotLineAttrib.Copy(defaultLCLPlotLineAttrib);
				break;
				case SPCControlParameters.UCL:
				case SPCControlParameters.UCLWAVGONLY:
				case SPCControlParameters.UCLWSPECLIMITS:
				case SPCControlParameters.UCLWAVGONLY_INVERTED:
					plotLineAttrib.Copy(defaultUCLPlotLineAttrib);
				break;
				case SPCControlParameters.AVERAGE:
					plotLineAttrib.Copy(defaultSamplePlotLineAttrib);
					plotSymbolAttrib.Copy(defaultSamplePlotLineAttrib);
					plotSymbolAttrib.FillColor=plotSymbolAttrib.PrimaryColor;
					plotSymbolAttrib.SymbolSize=defaultPlotSymbolSize;
					plotSymbol=defaultSampledDataPlotSymbol;
				break;
			}
		}
		/// <summary>
		/// Applies the same styling as the two-argument overload and also attaches the limit record
		/// and parent chart objects, which LimitValue, LimitString and Reset rely on.
		/// </summary>
		public	void	InitSPCControlPlotObjectData(SPCChartObjects chartobjects,SPCControlLimitRecord controllimitrecord,int limittype,double sigmalevel) {

			controlLimitRecord=controllimitrecord;
			parentChartObjects=chartobjects;
			spcControlLimitType=limittype;
			controlLimitSigmaLevel=sigmalevel;

			switch(spcControlLimitType) {
				case SPCControlParameters.MEASURED:
					plotLineAttrib.Copy(defaultMeasuredPlotLineAttrib);
					plotSymbolAttrib.Copy(defaultMeasuredPlotLineAttrib);
					plotSymbolAttrib.FillColor=plotSymbolAttrib.PrimaryColor;
					plotSymbolAttrib.SymbolSize=defaultPlotSymbolSize;
					plotSymbol=defaultMeasuredDataPlotSymbol;
				break;
				case SPCControlParameters.TARGET:
				case SPCControlParameters.TARGETWAVGFORLIMITS:
				case SPCControlParameters.TARGETWSPECTOLERANCE:
				case SPCControlParameters.TARGETWAVGFORLIMITS_INVERTED:
					plotLineAttrib.Copy(defaultTargetPlotLineAttrib);
				break;
				case SPCControlParameters.LCL:
				case SPCControlParameters.LCLWAVGONLY:
				case SPCControlParameters.LCLWSPECLIMITS:
				case SPCControlParameters.LCLWAVGONLY_INVERTED:
					plotLineAttrib.Copy(defaultLCLPlotLineAttrib);
				break;
				case SPCControlParameters.UCL:
				case SPCControlParameters.UCLWAVGONLY:
				case SPCControlParameters.UCLWSPECLIMITS:
				case SPCControlParameters.UCLWAVGONLY_INVERTED:
					plotLineAttrib.Copy(defaultUCLPlotLineAttrib);
				break;
				case SPCControlParameters.AVERAGE:
					plotLineAttrib.Copy(defaultSamplePlotLineAttrib);
					plotSymbolAttrib.Copy(defaultSamplePlotLineAttrib);
					plotSymbolAttrib.FillColor=plotSymbolAttrib.PrimaryColor;
					plotSymbolAttrib.SymbolSize=defaultPlotSymbolSize;
					plotSymbol=defaultSampledDataPlotSymbol;
				break;
			}
		}
		// Public Get/Set routines
		public		ChartAttribute DefaultSamplePlotLineAttrib {
			get {
				return defaultSamplePlotLineAttrib;
			}
			set {
				defaultSamplePlotLineAttrib=value;
			}
		}
		public		ChartAttribute DefaultMeasuredPlotLineAttrib {
			get {
				return defaultMeasuredPlotLineAttrib;
			}
			set {
				defaultMeasuredPlotLineAttrib=value;
			}
		}
		public		ChartAttribute DefaultLCLPlotLineAttrib {
			get {
				return defaultLCLPlotLineAttrib;
			}
			set {
				defaultLCLPlotLineAttrib=value;
			}
		}
		public		ChartAttribute DefaultTargetPlotLineAttrib {
			get {
				return defaultTargetPlotLineAttrib;
			}
			set {
				defaultTargetPlotLineAttrib=value;
			}
		}
		public		ChartAttribute DefaultUCLPlotLineAttrib {
			get {
				return defaultUCLPlotLineAttrib;
			}
			set {
				defaultUCLPlotLineAttrib=value;
			}
		}
		public		int DefaultMeasuredDataPlotSymbol {
			get {
				return defaultMeasuredDataPlotSymbol;
			}
			set {
				defaultMeasuredDataPlotSymbol=value;
			}
		}
		public		int DefaultSampledDataPlotSymbol {
			get {
				return defaultSampledDataPlotSymbol;
			}
			set {
				defaultSampledDataPlotSymbol=value;
			}
		}
		public		Font LabelFont {
			get {
				return labelFont;
			}
			set {
				labelFont=value;
			}
		}
		public  ChartAttribute PlotLineAttrib {
			get {
				return plotLineAttrib;
			}
			set {
				plotLineAttrib=value;
			}
		}
		public ChartAttribute LabelAttrib {
			get {
				return labelAttrib;
			}
			set {
				labelAttrib=value;
			}
		}
		public		ChartAttribute PlotSymbolAttrib {
			get {
				return plotSymbolAttrib;
			}
			set {
				plotSymbolAttrib=value;
			}
		}
		public		int	PlotSymbol {
			get {
				return plotSymbol;
			}
			set {
				plotSymbol=value;
			}
		}
		public		int DefaultPlotSymbolSize {
			get {
				return defaultPlotSymbolSize;
			}
			set {
				defaultPlotSymbolSize=value;
			}
		}
		public		int	PlotLineStepMode {
			get {
				return plotLineStepMode;
			}
			set {
				plotLineStepMode=value;
			}
		}
		/// <summary>
		/// Reads and writes through to the attached record; with no record attached, either access
		/// throws a NullReferenceException.
		/// </summary>
		public	double	LimitValue {
			set {
				controlLimitRecord.ControlLimitValue=value;
			}
			get {
				return controlLimitRecord.ControlLimitValue;
			}
		}
		public	string	LimitString {
			set {
				controlLimitRecord.ControlLimitText=value;
			}
			get {
				return controlLimitRecord.ControlLimitText;
			}
		}
		public		int	LabelDecs {
			get {
				return labelDecs;
			}
			set {
				labelDecs=value;
			}
		}
		public TimeSimpleDataset PlotTimeSimpleDataset {
			get {
				return plotTimeSimpleDataset;
			}
		}
		public SimpleDataset PlotSimpleDataset {
			get {
				return plotSimpleDataset;
			}
		}
		public		SimpleMultiPlot	LinePlot {
			get {
				return spcPlotObj;
			}
		}
		public		SimpleMultiPlot	BarPlot {
			get {
				return spcPlotObj;
			}
		}
		public		SimpleMultiPlot	ScatterPlot {
			get {
				return spcPlotObj;
			}
		}
		public		SimpleMultiPlot	SPCPlotObj {
			get {
				return spcPlotObj;
			}
		}
		public		SimpleMultiPlot LineMarkerPlot {
			get {
				return spcPlotObj;
			}
		}
        public int LabelPosition {
            get {
                return labelPosition;
            }
            set {
                labelPosition = value;
            }
        }
        /// <summary>
        /// Changing the type here does not restyle the line; only InitSPCControlPlotObjectData
        /// applies type-based styles.
        /// </summary>
        public int SPCControlLimitType {
            get {
                return spcControlLimitType;
            }
            set {
                spcControlLimitType = value;
            }
        }
		public	int	LimitMode {
			get {
				return limitMode;
			}
			set {
				limitMode=value;
			}
		}
		public	bool LabelLimit {
			get {
				return labelLimit;
			}
			set {
				labelLimit=value;
			}
		}
		public	Point2D	ControlLimitLabelNudge {
			get {
				return controlLimitLabelNudge;
			}
			set {
				controlLimitLabelNudge=value;
			}
		}
		/// <summary>
		/// The setter only stores the value and recomputes nothing here.
		/// </summary>
		public	double	ControlLimitSigmaLevel {
			get {
				return controlLimitSigmaLevel;
			}
			set {
				controlLimitSigmaLevel=value;
			}
		}
        /// <summary>
        /// Keeps the flag and switches the plot object and the current label object on (1) or off
        /// (0) together.
        /// </summary>
        public bool Enable {
            get {
                return enable;
            }
            set {
                enable = value;
                if (enable) {
                    LinePlot.ChartObjEnable = 1;
                    LineLabelObj.ChartObjEnable = 1;
                }
                else {
                    LinePlot.ChartObjEnable = 0;
                    LineLabelObj.ChartObjEnable = 0;
                }
            }
        }
        public SPCControlLimitRecord ControlLimitRecord {
            get {
                return controlLimitRecord;
            }
            set {
                controlLimitRecord = value;
            }
        }
        public SPCChartObjects ParentChartObjects {
            get {
                return parentChartObjects;
            }
            set {
                parentChartObjects = value;
            }
        }
		/// <summary>
		/// Replacing the label object does not carry over the enable state; Enable applies to
		/// whichever label is current when it is set.
		/// </summary>
		public	StringLabel LineLabelObj {
			get {
				return lineLabelObj;
			}
			set {
				lineLabelObj=value;
			}
		}
	}
}
