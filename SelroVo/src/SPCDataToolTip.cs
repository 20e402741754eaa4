/*
 * Extends the base data tooltip for SPC charts. A mouse press finds the plot object under the
 * cursor and records the nearest point. When a tooltip format is set, it draws the default text
 * plus optional lines of sample category values, calculated values and notes from the linked
 * SPCControlChartData. The press also stores the point's index, less the blank offset, as the
 * click index in that data and, for an SPCMultiControlChart, on the chart together with the group
 * number. A right press records the index but draws nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace SelroVo{
    public     class   SPCDataToolTip:DataToolTip{
        /// <summary>
        /// Switches for the extra tooltip lines; DrawSPCDataToolTip reads the category, calculated
        /// and notes flags.
        /// </summary>
        internal bool   enableCategoryValues=false;
        internal bool   enableCalculatedValues=false;
        internal bool   enableProcessCapabilityValues=false;
		internal	bool	enableNotesString=false;
        /// <summary>
        /// Source of the extra values and of the click index; with none set, the extra strings are
        /// empty and no click index is stored.
        /// </summary>
        internal SPCControlChartData		chartData=null;      // chart data

        public	SPCDataToolTip():base() {
        }
        public	SPCDataToolTip(SPCControlChartData spcdata):base() {
            chartData=spcdata;
        }
		/// <summary>
		/// chartData is shared by reference, so both tooltips read and write the same chart data.
		/// </summary>
		public	void	Copy(SPCDataToolTip source) {
			if(source==null) return;
			base.Copy(source);
			enableCategoryValues=source.enableCategoryValues;
			enableCalculatedValues=source.enableCalculatedValues;
			enableProcessCapabilityValues=source.enableProcessCapabilityValues;
			chartData=source.chartData;
         }
		/// <summary>
		/// Puts a newline before a non-empty note so it appears on its own line after the default
		/// text; returns an empty string when there is no chart data or no note.
		/// </summary>
		protected	string	GetNotesString(int index) {
			string	notesstring="";
			if(chartData!=null) {
				notesstring=chartData.GetNotesString(index);
				if(notesstring.Length>0) {
					notesstring="\n"+notesstring;
				}
			}
			return notesstring;
		}
        /// <summary>
        /// Adds one line per sample category, 'description = value', for the point at index; with
        /// two categories the result starts with a newline and holds two such lines.
        /// </summary>
        protected string GetCategoryValuesString(int index)
        {
            string categoryString="";
            if (chartData != null)
            {
                int numcategories=chartData.NumSampleCategories;
                string valueDescription="";
                string valueString="";
                for (int i = 0; i < numcategories; i++)
                {
                    SPCSampledValueRecord vr = (SPCSampledValueRecord)chartData.sampledValues[i];
                    valueDescription=vr.ValueDescription;
                    // Formatting goes through the Y value template, which must be a NumericLabel
                    // for the cast, so category values share the tooltip's Y number format.
                    double val = chartData.GetSampledValue(i, index);
                    ((NumericLabel)(object)GetYValueTemplate()).SetNumericValue(val);
                    valueString =  GetYValueTemplate().GetTextString();
                    categoryString = categoryString+"\n"+valueDescription+" = "+valueString;
                }
            }
            return categoryString;
        }
        protected string GetCalculatedValuesString(int index)
        {
            string calculatedString = "";
            if (chartData != null){
                int numcalculated=chartData.NumCalculatedValues;
                for (int i = 0; i < numcalculated; i++)
                {
					 string valueDescription="";
					 string valueString="";
					SPCCalculatedValueRecord cr = (SPCCalculatedValueRecord)chartData.calculatedValues[i];
					valueDescription=cr.ValueDescription;
					double	val = chartData.GetCalculatedValue(i, index);
					((NumericLabel)(object)GetYValueTemplate()).SetNumericValue(val);
					valueString =  GetYValueTemplate().GetTextString();
					calculatedString = calculatedString+"\n"+valueDescription+" = "+valueString;
                }
            }
            return calculatedString;
        }
        /// <summary>
        /// Needs the dataset and graphics stored by OnMouseDown; without either it draws nothing.
        /// </summary>
        private void DrawSPCDataToolTip(){
            if(GetSelectedDataset()==null)  return;
            if(GetToolTipGraphics()==null)  return;
            int	nearptidx=GetNearestPoint().GetNearestPointIndex();
            // The extra strings each begin with a newline, so they stack under the default text in
            // the order categories, calculated values, notes.
            string	ttstring=MakeDefaultDataToolTipString();
				if(enableCategoryValues)	ttstring=ttstring+GetCategoryValuesString(nearptidx);
				if(enableCalculatedValues)	ttstring=ttstring+GetCalculatedValuesString(nearptidx);
				if(enableNotesString)		ttstring=ttstring+GetNotesString(nearptidx);
            TextTemplate.SetTextString(ttstring);
            // With empty text nothing is positioned or drawn and TooltipActive is not set.
            if(ttstring.Length>0){
                TextTemplate.SetChartObjScale(GetSelectedCoordinateSystem());
                TextTemplate.SetLocation(GetActualCursorPosition().GetX(),GetActualCursorPosition().GetY(),GetSelectedPlotObj().GetPositionType());
                TextTemplate.SetChartObjEnable(1);
                TextTemplate.Draw(GetToolTipGraphics());
				TooltipActive=true;
            }
        }
		/// <summary>
		/// Ignores g2 and draws on the graphics created in OnMouseDown.
		/// </summary>
		public	override	void	Draw(Graphics g2) {		// SPCDataTooltip
			DrawSPCDataToolTip();
		}
		public	override	object	Clone() {       // DataTool
			SPCDataToolTip obj=new SPCDataToolTip();
			obj.Copy(this);
			return obj;
		}
		public bool EnableCategoryValues {
			get {
				return enableCategoryValues;
			}
			set {
				enableCategoryValues=value;
			}
		}
		public bool EnableCalculatedValues {
			get {
				return enableCalculatedValues;
			}
			set {
				enableCalculatedValues=value;
			}
		}
		public bool EnableProcessCapabilityValues {
			get {
				return enableProcessCapabilityValues;
			}
			set {
				enableProcessCapabilityValues=value;
			}
		}
		public		SPCControlChartData	ChartData {
			get {
				return chartData;
			}
			set {
				chartData=value;
			}
		}
		public bool EnableNotesString {
			get {
				return enableNotesString;
			}
			set {
				enableNotesString=value;
			}
		}
		public	override	void OnMouseDown(MouseEventArgs mouseevent) {
			if(ChartData!=null) {
				// Cleared first so a press that hits no point leaves -1.
				ChartData.ClickIndex=-1;
			}
			Point2D		mouselocation=new Point2D();
			mouselocation.SetLocation(mouseevent.X,mouseevent.Y);
			if(enabled) {
				// Buttons in buttonMask draw the tooltip; the right-button branch below runs only
				// when the button is not in the mask.
				if((mouseevent.Button&buttonMask)!=0) {
					selectedPlotObj=this.FindObj(mouselocation);
					if(selectedPlotObj!=null){
						selectedDataset=selectedPlotObj.GetDataset();
						selectedCoordinateSystem=selectedPlotObj.GetChartObjScale();
						actualCursorPosition=selectedCoordinateSystem.ConvertCoord(selectedPlotObj.GetPositionType(),mouselocation,0);
						toolTipGraphics=chartObjComponent.CreateGraphics();
						if(nearestPoint.nearestPointIndex>=0) {
							nearestDataValue=(Point2D)nearestPoint.nearestPoint.Clone();
							if(dataToolTipFormat!=0) {
								Draw(toolTipGraphics);
							}
                            if (ChartData != null)
                            {
                                // The index is shifted back by addBlank; for example, nearest
                                // index 7 with addBlank 2 gives ClickIndex 5.
                                ChartData.ClickIndex=nearestPoint.NearestPointIndex - ChartData.addBlank;

								if(chartObjComponent is SPCMultiControlChart) {
									((SPCMultiControlChart)chartObjComponent).ClickIndex		=ChartData.ClickIndex;
									((SPCMultiControlChart)chartObjComponent).ClickGroup		=selectedDataset.GroupNumber;
								}
                            }
                        }
                    }
                }else if((mouseevent.Button&MouseButtons.Right)!=0){
                    // Only SimpleMultiPlot hits are taken here, and the index is recorded without
                    // drawing a tooltip.
                    selectedPlotObj=this.FindObj(mouselocation);
                    if(selectedPlotObj!=null && selectedPlotObj is SimpleMultiPlot){
                        selectedDataset=selectedPlotObj.GetDataset();
                        selectedCoordinateSystem=selectedPlotObj.GetChartObjScale();
                        actualCursorPosition=selectedCoordinateSystem.ConvertCoord(selectedPlotObj.GetPositionType(),mouselocation,0);
                        toolTipGraphics=chartObjComponent.CreateGraphics();
                        if(nearestPoint.nearestPointIndex>=0) {
                            if(ChartData!=null) {
                                ChartData.ClickIndex=nearestPoint.NearestPointIndex-ChartData.addBlank;
								if(chartObjComponent is SPCMultiControlChart) {
									((SPCMultiControlChart)chartObjComponent).ClickIndex		=ChartData.ClickIndex;
									((SPCMultiControlChart)chartObjComponent).ClickGroup		=selectedDataset.GroupNumber;
								}
                            }
                        }
                    }
                }
            }
        }
    }
}
