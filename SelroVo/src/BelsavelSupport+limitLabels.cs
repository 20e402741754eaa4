/*
 * Draws the extra limit lines on SPC charts (trend, gate, spec and individual limits) and sizes
 * and places their labels. Each Do…Limits method reads values from chtFamily for one stat index
 * and adds a group of limit records to fixed slots on the primary chart and, for gates, the range
 * chart. It then styles each slot from chartOptions and disables any slot whose option is off or
 * whose stat is missing. positionLimitLabels runs after those slots exist. It measures each
 * group's label width and sets a horizontal nudge per slot so the groups sit in side-by-side
 * columns, then shrinks the plot area to leave room for them.
 */
using System;
using System.Drawing;
using JalleRio;
using System.Drawing.Drawing2D;


namespace SelroVo
{
	public partial class BelsavelSupport
	{
		//-----------------------------------------------------------------------------------------
		//  SUPPORT METHODS
		//-----------------------------------------------------------------------------------------
		private void DoTrendLimits(SPCChartBase spc1,Limits xCht, int totalSG, int statIndex)
		{
			// Slots 0–2 (the chart's base centre, upper and lower limits) are turned off on both
			// charts, because a trend chart shows sloped lines in their place.
			disableLimit(spc1.PrimaryChart, 0);
			disableLimit(spc1.SecondaryChart, 0);
			disableLimit(spc1.PrimaryChart, 1);
			disableLimit(spc1.SecondaryChart, 1);
			disableLimit(spc1.PrimaryChart, 2);
			disableLimit(spc1.SecondaryChart, 2);

			// Option flags for the X chart are read once as an integer and then tested with
			// BitIsSet against single-bit masks (1 and 2 here).
			int indexEnabled = Convert.ToInt32(chartOptions.GetLimits(xCht));

			double slope = 0;
			// Without a slope no trend lines are added, and the method returns with the base
			// limits still disabled, so the chart shows no limit lines at all.
			if(!chtFamily.IsStatDbl(statIndex, VStatItem.Slope, ref slope))
			{
				return;
			}

			double temp = 0;

			double y1 = 0;
			double y2 = 0;

			// All trend lines share the Control line style and ControlLabels font, unlike gate,
			// spec and individual limits, which each use their own Lines category.
			Color lineColor = chartOptions.GetLineColor(Lines.Control);
			DashStyle lineType = chartOptions.GetLineType(Lines.Control);
			int lineSize = chartOptions.GetLineWidth(Lines.Control);

			Font font = chartOptions.GetChartFont(ChartFonts.ControlLabels);
			Color fontColor = chartOptions.GetChartFontColor(ChartFonts.ControlLabels);

			//HCL
			if(DRANERELMath.BitIsSet(indexEnabled, 1)) //HCL on
			{
				// Mask 1 adds the upper and lower trend lines. Each one is drawn only when its
				// intercept stat exists, so either line can appear without the other.
				if(chtFamily.IsStatDbl(statIndex, VStatItem.YInterceptUCLx, ref temp))
				{
					y1 = temp;
					y2 = temp;
					// y1 and y2 are the lowest and highest values the line reaches between
					// subgroup 0 and totalSG. For example, slope 0.5, intercept 10 and totalSG 20
					// give an end value of 20, so y1 = 10 and y2 = 20. With slope -0.5 the end
					// value is 0, so y1 = 0 and y2 = 10.
					y1 = Math.Min(y1, slope * (totalSG) + temp);
					y2 = Math.Max(y2, slope * (totalSG) + temp);

                    // The line is passed both as slope plus intercept and as its min/max range,
                    // along with totalSG as its run length and the label text from chartOptions.
                    spc1.PrimaryChart.AddTrendLimit(y1, y2, slope, temp, lineSize, lineColor, lineType, font, fontColor, (totalSG), chartOptions.GetLabel(Labels.UCLabel));
				}

				// temp is reused for each intercept. The branch runs only when IsStatDbl reports
				// the stat, so a value left over from the upper line is not drawn here.
				if(chtFamily.IsStatDbl(statIndex, VStatItem.YInterceptLCLx, ref temp))
				{
					y1 = temp;
					y2 = temp;
					y1 = Math.Min(y1, slope * (totalSG) + temp);
					y2 = Math.Max(y2, slope * (totalSG) + temp);

                    spc1.PrimaryChart.AddTrendLimit(y1, y2, slope, temp, lineSize, lineColor, lineType, font, fontColor, (totalSG), chartOptions.GetLabel(Labels.LCLabel));
				}
			}

			//NL
			if(DRANERELMath.BitIsSet(indexEnabled, 2)) //NZ on
			{
				// Mask 2 adds the centre trend line from the plain intercept, labelled with the MC
				// label.
				if(chtFamily.IsStatDbl(statIndex, VStatItem.YIntercept, ref temp))
				{
					y1 = temp;
					y2 = temp;
					y1 = Math.Min(y1, slope * (totalSG) + temp);
					y2 = Math.Max(y2, slope * (totalSG) + temp);

                    spc1.PrimaryChart.AddTrendLimit(y1, y2, slope, temp, lineSize, lineColor, lineType, font, fontColor, (totalSG), chartOptions.GetLabel(Labels.MCLabel));
				}
			}
		}

		private void DoGateLimits(SPCChartBase spc1, Limits xCht, Limits rCht, int statIndex)
		{

            // Adds upper, lower and nominal gate limits to slots 3, 4 and 5 of the X chart and of
            // whichever chart holds the range plot. Visibility is settled afterwards from the
            // option masks and from which stats exist.
            string label;

			double val = 0;
			double xUCLv = 0;
			double xLCLv = 0;
			double xCLv = 0;

			double rUCLv = 0;
			double rLCLv = 0;
			double rCLv = 0;

			// The sigma stat is read first as a fallback. The return value is ignored here because
			// visibility is decided later by querying each stat again.
			chtFamily.IsStatDbl(statIndex, VStatItem.isSigmaW, ref val);

			// Each limit is seeded with the fallback before its own lookup, so it holds that value
			// unless the lookup writes over it.
			xCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.NominalGate, ref xCLv);
			xUCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.Std_SUBUG, ref xUCLv);
			xLCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.Std_SUBLG, ref xLCLv);


			// val is reset to 0 before the range fallback is read, so a sigma value can't carry
			// over into the range limits.
			val = 0;
			chtFamily.IsStatDbl(statIndex, VStatItem.isRbarW, ref val);

			rCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.NominalRangeGate, ref rCLv);
			rUCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.Std_RNGUG, ref rUCLv);
			rLCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.Std_RNGLG, ref rLCLv);
			
			// limitType 1 marks an upper limit and slot 3 is the upper gate. The same label text
			// is reused for the range chart's upper gate.
			label = chartOptions.GetLabel(Labels.UGLabel);
			createLimit(spc1.PrimaryChart, 1, 3, xUCLv, label, numDecs);
			setLimitLineAttributes(spc1.PrimaryChart, 3, null, Lines.Gate, ChartFonts.ControlLabels);

			// For cMR the range plot sits on the secondary chart when rangeChart is 1 and on the
			// tertiary chart otherwise. Other chart types get range gates only when secondaryChart
			// is set.
			if(chtEnum == ChartType.cMR)
			{
					
				if(rangeChart == 1)
				{
					createLimit(spc1.SecondaryChart, 1, 3, rUCLv, label, numDecs);
					setLimitLineAttributes(spc1.SecondaryChart, 3, null, Lines.Gate, ChartFonts.ControlLabels);
				}
				else
				{
					createLimit(spc1.TertiaryChart, 1, 3, rUCLv, label, numDecs);
					setLimitLineAttributes(spc1.TertiaryChart, 3, null, Lines.Gate, ChartFonts.ControlLabels);
				}
			}
			else if(secondaryChart)
			{
				createLimit(spc1.SecondaryChart, 1, 3, rUCLv, label, numDecs);
				setLimitLineAttributes(spc1.SecondaryChart, 3, null, Lines.Gate, ChartFonts.ControlLabels);
			}

			
			// limitType 2 marks a lower limit, and slot 4 holds the lower gate on each chart.
			label = chartOptions.GetLabel(Labels.LGLabel);
			createLimit(spc1.PrimaryChart, 2, 4, xLCLv, label, numDecs);
			setLimitLineAttributes(spc1.PrimaryChart, 4, null, Lines.Gate, ChartFonts.ControlLabels);
			if(chtEnum == ChartType.cMR)
			{
				if(rangeChart == 1)
				{
					createLimit(spc1.SecondaryChart, 2, 4, rLCLv, label, numDecs);
					setLimitLineAttributes(spc1.SecondaryChart, 4, null, Lines.Gate, ChartFonts.ControlLabels);
				}
				else
				{
					createLimit(spc1.TertiaryChart, 2, 4, rLCLv, label, numDecs);
					setLimitLineAttributes(spc1.TertiaryChart, 4, null, Lines.Gate, ChartFonts.ControlLabels);
				}
			}
			else if(secondaryChart)
			{
				createLimit(spc1.SecondaryChart, 2, 4, rLCLv, label, numDecs);
				setLimitLineAttributes(spc1.SecondaryChart, 4, null, Lines.Gate, ChartFonts.ControlLabels);
			}
		
			// limitType 0 marks a centre line, and slot 5 holds the nominal gate.
			label = chartOptions.GetLabel(Labels.MGLabel);
			createLimit(spc1.PrimaryChart, 0, 5, xCLv, label, numDecs);
			setLimitLineAttributes(spc1.PrimaryChart, 5, null, Lines.Gate, ChartFonts.ControlLabels);
			if(chtEnum == ChartType.cMR)
			{
				if(rangeChart == 1)
				{
					createLimit(spc1.SecondaryChart, 0, 5, rCLv, label, numDecs);
					setLimitLineAttributes(spc1.SecondaryChart, 5, null, Lines.Gate, ChartFonts.ControlLabels);
				}
				else
				{
					createLimit(spc1.TertiaryChart, 0, 5, rCLv, label, numDecs);
					setLimitLineAttributes(spc1.TertiaryChart, 5, null, Lines.Gate, ChartFonts.ControlLabels);
				}
			}
			else if(secondaryChart)
			{
				createLimit(spc1.SecondaryChart, 0, 5, rCLv, label, numDecs);
				setLimitLineAttributes(spc1.SecondaryChart, 5, null, Lines.Gate, ChartFonts.ControlLabels);
			}

			//Disable limits as needed.
			//xbar limits
			int indexEnabled = Convert.ToInt32(chartOptions.GetLimits(xCht));
			// For the X chart, mask 4 governs the upper and lower gates and mask 8 the nominal
			// gate. A hidden primary chart disables all three whatever the flags say.
			if(!DRANERELMath.BitIsSet(indexEnabled, 4) || primaryChart == false)
			{
				disableLimit(spc1.PrimaryChart, 3);
				disableLimit(spc1.PrimaryChart, 4);
			}
			else
			{
				// With the flag on, a gate still stays hidden if its stat is missing, because the
				// seeded fallback value was drawn in its place.
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.Std_SUBUG, ref val))
				{
					disableLimit(spc1.PrimaryChart, 3);
				}
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.Std_SUBLG, ref val))
				{
					disableLimit(spc1.PrimaryChart, 4);
				}
			}
			// Mask 8 here is tested on the X chart flags; the same bit value is reused below for
			// the range chart's upper and lower gates.
			if(!DRANERELMath.BitIsSet(indexEnabled, 8) || primaryChart == false)
			{
				disableLimit(spc1.PrimaryChart, 5);
			}
			else
			{
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.NominalGate, ref val))
				{
					disableLimit(spc1.PrimaryChart, 5);
				}
			}

			//rbar limits
			indexEnabled = Convert.ToInt32(chartOptions.GetLimits(rCht));
			// Range-chart flags come from rCht. Both the secondary and tertiary slots are
			// disabled, since disableLimit does nothing on a chart where the slot doesn't exist.
			// Unlike the X chart, no primaryChart check applies.
			if(!DRANERELMath.BitIsSet(indexEnabled, 8) )
			{
				disableLimit(spc1.SecondaryChart, 3);
				disableLimit(spc1.SecondaryChart, 4);
				disableLimit(spc1.TertiaryChart, 3);
				disableLimit(spc1.TertiaryChart, 4);
			}
			else
			{
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.Std_RNGUG, ref val))
				{
					disableLimit(spc1.SecondaryChart, 3);
					disableLimit(spc1.TertiaryChart, 3);
				}
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.Std_RNGLG, ref val))
				{
					disableLimit(spc1.SecondaryChart, 4);
					disableLimit(spc1.TertiaryChart, 4);
				}
			}
		
			// Mask 16 of the range flags governs the nominal range gate in slot 5.
			if(!DRANERELMath.BitIsSet(indexEnabled, 16))
			{
				disableLimit(spc1.SecondaryChart, 5);
				disableLimit(spc1.TertiaryChart, 5);
			}
			else
			{
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.NominalRangeGate, ref val))
				{
					disableLimit(spc1.SecondaryChart, 5);
					disableLimit(spc1.TertiaryChart, 5);
				}
			}
		}

		private void DoSpecLimits(SPCChartBase spc1,Limits xCht, int statIndex)
		{
			// Adds upper, lower and target specification limits to primary-chart slots 6, 7 and 8,
			// using the same seed-then-lookup scheme as the gate limits. It draws them with the
			// Spec line style.
			string label;

			double val = 0;
			double xUCLv = 0; //Upper specification limit
			double xLCLv = 0; //Lower specification limit
			double xCLv = 0;//Target specification limit
			

			// The sigma stat again seeds every spec value, so a missing spec stat draws at that
			// value until the checks below hide it.
			chtFamily.IsStatDbl(statIndex, VStatItem.isSigmaW, ref val);

			xCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.NominalSpec, ref xCLv);
			xUCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDUS, ref xUCLv);
			xLCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDLS, ref xLCLv);


			// Spec limits reuse the limitType codes 1/2/0 for upper/lower/centre, but go into
			// their own slots so they don't replace the gate or base lines.
			label = chartOptions.GetLabel(Labels.USLabel);
			createLimit(spc1.PrimaryChart, 1, 6, xUCLv, label, numDecs);
			setLimitLineAttributes(spc1.PrimaryChart, 6, null, Lines.Spec, ChartFonts.ControlLabels);

			label = chartOptions.GetLabel(Labels.LSLabel);
			createLimit(spc1.PrimaryChart, 2, 7, xLCLv, label, numDecs);
			setLimitLineAttributes(spc1.PrimaryChart, 7, null, Lines.Spec, ChartFonts.ControlLabels);
		
			label = chartOptions.GetLabel(Labels.MSLabel);
			createLimit(spc1.PrimaryChart, 0, 8, xCLv, label, numDecs);
			setLimitLineAttributes(spc1.PrimaryChart, 8, null, Lines.Spec, ChartFonts.ControlLabels);
		
			//Disable limits as needed.
			//xbar limits
			int indexEnabled = Convert.ToInt32(chartOptions.GetLimits(xCht));
			// Mask 16 on the X chart flags controls the upper and lower spec lines, and mask 32
			// controls the target line.
			if(!DRANERELMath.BitIsSet(indexEnabled, 16) || primaryChart == false)
			{
				disableLimit(spc1.PrimaryChart, 6);
				disableLimit(spc1.PrimaryChart, 7);
			}
			else
			{
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDUS, ref val))
				{
					disableLimit(spc1.PrimaryChart, 6);
				}
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDLS, ref val))
				{
					disableLimit(spc1.PrimaryChart, 7);
				}
			}
			// A hidden primary chart also disables the target slot, since all spec lines live on
			// the primary chart only.
			if(!DRANERELMath.BitIsSet(indexEnabled, 32) || primaryChart == false)
			{
				disableLimit(spc1.PrimaryChart, 8);
			}
			else
			{
				// The target slot is shown only when the nominal spec exists.
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.NominalSpec, ref val))
				{
					disableLimit(spc1.PrimaryChart, 8);
				}
			}
		}

		private void DoIndLimits(SPCChartBase spc1,Limits xCht, int statIndex)
		{
			// Adds upper, lower and nominal individual limits to primary-chart slots 9, 10 and 11,
			// using the same seed-then-lookup scheme. It styles them with the IndLim line and the
			// SpecLabels font.
			string label;

			double val = 0;
			double xUCLv = 0;
			double xLCLv = 0;
			double xCLv = 0;

			chtFamily.IsStatDbl(statIndex, VStatItem.isSigmaW, ref val);

			xCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.NominalIndLim, ref xCLv);
			xUCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDUG, ref xUCLv);
			xLCLv = val;
			chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDLG, ref xLCLv);

			label = chartOptions.GetLabel(Labels.UILabel);
			createLimit(spc1.PrimaryChart, 1, 9, xUCLv, label, numDecs);
			// Individual-limit labels use the SpecLabels font, while gate and spec labels use
			// ControlLabels.
			setLimitLineAttributes(spc1.PrimaryChart, 9, null, Lines.IndLim, ChartFonts.SpecLabels);

			label = chartOptions.GetLabel(Labels.LILabel);
			createLimit(spc1.PrimaryChart, 2, 10, xLCLv, label, numDecs);
			setLimitLineAttributes(spc1.PrimaryChart, 10, null, Lines.IndLim, ChartFonts.SpecLabels);

			label = chartOptions.GetLabel(Labels.MILabel);
			createLimit(spc1.PrimaryChart, 0, 11, xCLv, label, numDecs);
			setLimitLineAttributes(spc1.PrimaryChart, 11, null, Lines.IndLim, ChartFonts.SpecLabels);

			//Disable limits as needed.
			int indexEnabled = Convert.ToInt32(chartOptions.GetLimits(xCht));
			// Mask 64 controls the upper and lower individual limits and mask 128 the nominal one.
			// Each is also hidden when the primary chart is off or its stat is missing.
			if(!DRANERELMath.BitIsSet(indexEnabled, 64) || primaryChart == false)
			{
				disableLimit(spc1.PrimaryChart, 9);
				disableLimit(spc1.PrimaryChart, 10);
			}
			else
			{
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDUG, ref val))
				{
					disableLimit(spc1.PrimaryChart, 9);
				}
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.Std_INDLG, ref val))
				{
					disableLimit(spc1.PrimaryChart, 10);
				}
			}
			if(!DRANERELMath.BitIsSet(indexEnabled, 128) || primaryChart == false)
			{
				disableLimit(spc1.PrimaryChart, 11);
			}
			else
			{
				if(!chtFamily.IsStatDbl(statIndex, VStatItem.NominalIndLim, ref val))
				{
					disableLimit(spc1.PrimaryChart, 11);
				}
			}
		}

		
		//-----------------------------------------------------------------------------------------
		//Chart SPC - enable/disable predefined control limits
		//-----------------------------------------------------------------------------------------
		private void disableLimit(SPCChartObjects chart, int statIndex)
		{
            // The statIndex argument is a slot number (0–11), not a stat index. When the chart has
            // no record in that slot the call does nothing.
            SPCControlPlotObjectData data = getControlLimitData(chart, statIndex);

			if(data != null)
			{
				data.Enable = false;
			}
		}

		private void setLimitLineAttributes(SPCChartObjects chart, int statIndex, string txt, Lines line, ChartFonts font)
		{
            // Applies one Lines category's colour, dash style and width, and one ChartFonts
            // entry's font and colour, to the limit in the given slot.
            SPCControlPlotObjectData data = getControlLimitData(chart, statIndex);

			if(data != null)
			{
				// Passing null keeps the limit text that createLimit set, which is how every
				// caller in this class uses it.
				if(txt != null)
				{
					data.ControlLimitRecord.ControlLimitText = txt;
				}

				Color lineColor = chartOptions.GetLineColor(line);
				DashStyle lineType = chartOptions.GetLineType(line);
				int lineSize = chartOptions.GetLineWidth(line);
				data.LinePlot.LineColor = lineColor;
				data.LinePlot.LineStyle = lineType;
				data.LinePlot.LineWidth = lineSize;

				// The font is set on both the record's plot data and the plot object, because
				// getLabelSize later measures using the record's font.
				data.ControlLimitRecord.SPCPlotObjectData.LabelFont = chartOptions.GetChartFont(font);
				data.LabelFont = chartOptions.GetChartFont(font);
				data.ControlLimitRecord.SPCPlotObjectData.LabelAttrib.SetColor(chartOptions.GetChartFontColor(font));
			}
		}

		private void setLimitLineAttributesOEE(bool isAccept, int statIndex, string txt, Lines line, ChartFonts font)
		{
			// Builds a new line attribute and label on each call and assigns them to the accept or
			// the goal slot of spcOEE. Any earlier styling of that slot is dropped.
			ChartAttribute attrib = new ChartAttribute();
			StringLabel	 lb = new StringLabel();

			if(isAccept == true)
			{
				if(txt != null)
				{
					// The label reads as the text, " = ", then the accept value in default number
					// format. With txt null the label text is left as the new StringLabel has it.
					lb.TextString = txt + " = " + spcOEE.AcceptValue.ToString();
				}
			}
			else
			{
				if(txt != null)
				{
					lb.TextString = txt + " = " + spcOEE.GoalValue.ToString();
				}
			}

			Color lineColor = chartOptions.GetLineColor(line);
			DashStyle lineType = chartOptions.GetLineType(line);
			int lineSize = chartOptions.GetLineWidth(line);
			attrib.PrimaryColor = lineColor;
			attrib.LineStyle = lineType;
			attrib.LineWidth = lineSize;

			lb.SetTextFont(chartOptions.GetChartFont(font));
			lb.SetColor(chartOptions.GetChartFontColor(font));
		
			// Only one pair is replaced per call, so styling both the accept and goal lines takes
			// two calls.
			if(isAccept == true)
			{
				spcOEE.AcceptLineAttributes = attrib;
				spcOEE.AcceptLabel = lb;
			}
			else
			{
				spcOEE.GoalLineAttributes = attrib;
				spcOEE.GoalLabel = lb;
			}
		}

		private void setLimitLineAttributesYield(bool isAccept, string txt, Lines line, ChartFonts font, double value)
		{
			// Yield charts keep the accept line in slot 3 and the goal line in slot 4 of spcCC's
			// primary chart. A missing slot leaves nothing to style.
			SPCControlPlotObjectData data = null;
			if(isAccept == true)
			{
				data = getControlLimitData(spcCC.PrimaryChart, 3);
			}
			else
			{
				data = getControlLimitData(spcCC.PrimaryChart, 4);
			}

			if(data != null)
			{
				if(txt != null)
				{
					data.ControlLimitRecord.ControlLimitText = txt;
					// The stored limit text keeps the plain txt, while the shown label adds the
					// value with numDecs fixed decimals. For example, numDecs 2 and value 3.14159
					// give "txt = 3.14".
					txt += " = " + value.ToString("F" + numDecs.ToString());
					data.LineLabelObj.TextString = txt;
				}

				Color lineColor = chartOptions.GetLineColor(line);
				DashStyle lineType = chartOptions.GetLineType(line);
				int lineSize = chartOptions.GetLineWidth(line);
				data.LinePlot.LineColor = lineColor;
				data.LinePlot.LineStyle = lineType;
				data.LinePlot.LineWidth = lineSize;

				data.ControlLimitRecord.SPCPlotObjectData.LabelFont = chartOptions.GetChartFont(font);
				data.LabelFont = chartOptions.GetChartFont(font);
				data.ControlLimitRecord.SPCPlotObjectData.LabelAttrib.SetColor(chartOptions.GetChartFontColor(font));
			}
		}

		private void createLimit(SPCChartObjects chart, int limitType, int limitIndex, double limitVal, string limitLabel, int numDecs)
		{
			//limitType - 0->CL, 1->UCL, 2->LCL
			//Create a new entry.
			SPCControlLimitRecord caLimitRec = new SPCControlLimitRecord(chart.ParentSPCChartBase.ChartData, limitType, limitVal, limitLabel, limitLabel);
            // The label is passed as both text arguments of the record. The 12 and the limitType
            // cast to double are passed through to AddAdditionalControlLimit unchanged.
            chart.AddAdditionalControlLimit(caLimitRec, 12, (double)limitType);

        	//Get Pointer to new object and set some attributes.
            SPCControlPlotObjectData data = getControlLimitData(chart, limitIndex);
			if(data != null)
			{
				data.ControlLimitRecord.SPCPlotObjectData.LabelDecs = numDecs;
				// LabelDecs is set before the label is rebuilt, so the shown value uses numDecs
				// decimals. The numDecs parameter hides the class member of the same name.
				chart.ParentSPCChartBase.UpdateControlLimitLabel( chart.PPhysTransform1, data.ControlLimitRecord.SPCPlotObjectData, 2, 0);

				// SmartLimits 2 hides every line label here, matching the fixed layout that
				// positionLimitLabels uses for that setting.
				if(chartOptions.SmartLimits == 2)
				{
					data.LabelLimit = false;
					data.LineLabelObj.ChartObjEnable = 0;
				}
                else
                {
                    data.LabelLimit = true;
                    data.LineLabelObj.ChartObjEnable = 1;
                }
			}
		}


		private double getLabelSizeOEE(bool isAcceptLabel)
		{
			// Returns the on-screen width of the OEE accept or goal label plus 2 pixels of
			// padding, or 0 when IsSentinel is true for its value.
			double labelAmt = 0;
			StringLabel lb;

            double vlu = 0;
			if(isAcceptLabel)
			{
                vlu = spcOEE.AcceptValue;
				lb = spcOEE.AcceptLabel;
			}
            else
            {
                vlu = spcOEE.GoalValue;
                lb = spcOEE.GoalLabel;

            }
            // A label whose value fails this check takes no space, so it doesn't widen the label
            // column.
            if (!DRANERELMath.IsSentinel(vlu))
            {
                lb.ResizeMultiplier = spcOEE.resizeMultiplier;
                lb.GetResizedTextFont();

                // The label is resized with the OEE chart's multiplier before measuring, so the
                // width matches what is drawn. This call passes 1 as the second argument, while
                // the other measurements pass 0.
                labelAmt = lb.GetTextSizeX(spcOEE.CreateGraphics(), 1) + 2;

            }

			return labelAmt;
		}

		private void positionLimitLabels(SPCChartBase spc1)
		{
			//Labels on the left are: xbar UCL, CL, LCL, UCLr, CLr, LCLr
			//Labels on the right are: US, Target, LS
			double totalPixels = 0;
			// Each column's width is the widest label in its group. colOne covers slots 0–2,
			// colTwo gates (3–5), col5 spec (6–8) and col6 individual limits (9–11) on the primary
			// chart. col7 and col8 cover range slots 0–2 and 3–5.
			double colOnePixels = 0;
			double colTwoPixels = 0;

			double col5 = 0;
			double col6 = 0;
			double col7 = 0;
			double col8 = 0;

			// With SmartLimits 2 nothing is measured and the plot area uses fixed fractions of the
			// control width.
			if(chartOptions.SmartLimits == 2)
			{
				//Autocentering is off.
				if(chartOptions.ControlDrawBarChart == true || chartOptions.ControlShowDataTable == true)
				{
					spc1.GraphStartPosX = 0.20;
				}
				else
				{
					spc1.GraphStartPosX = 0.02;
				}

				// W charts stop at 0.65 in the fixed layout, leaving the right part of the area
				// free.
				if(chtEnum == ChartType.W)
				{
					spc1.GraphStopPosX = 0.65;
				}
                else
                {
                    spc1.GraphStopPosX = 0.98;
                }
			}
			else
			{
				// spc1.Font is held here and put back after all the measuring below.
				System.Drawing.Font holdFont = spc1.Font;

				// A trend chart has no base limits in slots 0–2 (DoTrendLimits disables them), so
				// its first column is sized from the trend labels instead.
				if(chtEnum == ChartType.T)
				{
					colOnePixels = Math.Max(colOnePixels,getTrendLabelSize(
						spc1.PrimaryChart));
				}
				else
				{
					colOnePixels = Math.Max(colOnePixels,getLabelSize(
						spc1.PrimaryChart, 1));
					colOnePixels = Math.Max(colOnePixels,getLabelSize(
						spc1.PrimaryChart, 2));
					colOnePixels = Math.Max(colOnePixels,getLabelSize(
						spc1.PrimaryChart, 0));
				}

				// Disabled slots measure 0 in getLabelSize, so a group whose lines are all hidden
				// adds no width.
				colTwoPixels = Math.Max(colTwoPixels,getLabelSize(
					spc1.PrimaryChart,	3));
				colTwoPixels = Math.Max(colTwoPixels,getLabelSize(
					spc1.PrimaryChart,	4));
				colTwoPixels = Math.Max(colTwoPixels,getLabelSize(
					spc1.PrimaryChart,	5));

				col5 = Math.Max(col5,getLabelSize(
					spc1.PrimaryChart,	6));
				col5 = Math.Max(col5,getLabelSize(
					spc1.PrimaryChart,	7));
				col5 = Math.Max(col5,getLabelSize(
					spc1.PrimaryChart,	8));

				col6 = Math.Max(col6,getLabelSize(
					spc1.PrimaryChart,	9));
				col6 = Math.Max(col6,getLabelSize(
					spc1.PrimaryChart,	10));
				col6 = Math.Max(col6,getLabelSize(
					spc1.PrimaryChart,	11));

				// Secondary and tertiary range labels are merged into the same two columns,
				// because only one of them holds the range plot at a time.
				if(secondaryChart)
				{
					col7 = Math.Max(col7,getLabelSize(
						spc1.SecondaryChart,	1));
					col7 = Math.Max(col7,getLabelSize(
						spc1.SecondaryChart,	2));
					col7 = Math.Max(col7,getLabelSize(
						spc1.SecondaryChart,	0));

					col8 = Math.Max(col8,getLabelSize(
						spc1.SecondaryChart,	3));
					col8 = Math.Max(col8,getLabelSize(
						spc1.SecondaryChart,	4));
					col8 = Math.Max(col8,getLabelSize(
						spc1.SecondaryChart,	5));
				}

				if(chtEnum == ChartType.cMR)
				{
					col7 = Math.Max(col7,getLabelSize(
						spc1.TertiaryChart,	1));
					col7 = Math.Max(col7,getLabelSize(
						spc1.TertiaryChart,	2));
					col7 = Math.Max(col7,getLabelSize(
						spc1.TertiaryChart,	0));

					col8 = Math.Max(col8,getLabelSize(
						spc1.TertiaryChart,	3));
					col8 = Math.Max(col8,getLabelSize(
						spc1.TertiaryChart,	4));
					col8 = Math.Max(col8,getLabelSize(
						spc1.TertiaryChart,	5));
				}

				// The label area is the wider of the primary row and the range row. For example,
				// primary widths 40 + 30 + 0 + 0 = 70 and range widths 35 + 25 = 60 give 70
				// pixels.
				totalPixels = Math.Max(	colOnePixels + colTwoPixels + col5 +col6,	col7 + col8 );

				//-----------------------------------------------------------------
				//Adjust locations for data labels.
				if(chtEnum == ChartType.W)
				{
					//Because we have to plot both X and R charts in the same
					//chart space, we have to squeeze both action limit labels.
					spc1.GraphStopPosX = (0.66 - getPercentWidth(totalPixels, spc1.PreferredSize.Width) - 0.01);
				}
				else
				{
					// The plot stops short of the right edge by the fraction getPercentWidth gives
					// for that pixel width at the preferred width, plus a 0.01 margin.
					spc1.GraphStopPosX = (1 - getPercentWidth(totalPixels, spc1.PreferredSize.Width) - 0.01);
				}

				SPCControlPlotObjectData data;

				// Each label is nudged right by the total width of the columns to its left. Base
				// limits (slots 0–2) take no nudge and sit in the first column.
				data = getControlLimitData(spc1.PrimaryChart, 1);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = 0;			//no nudge
				}

				data = getControlLimitData(spc1.PrimaryChart, 2);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = 0;			//no nudge
				}
	
				data =getControlLimitData(spc1.PrimaryChart, 0);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = 0;			//no nudge
				}
				

				// Gate labels move past the first column, so with colOne 40 they start 40 pixels
				// right of the base labels.
				data = getControlLimitData(spc1.PrimaryChart, 3);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = colOnePixels;			//first nudge
				}

				data = getControlLimitData(spc1.PrimaryChart, 4);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = colOnePixels;			//first nudge
				}

				data = getControlLimitData(spc1.PrimaryChart, 5);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = colOnePixels;			//first nudge
				}

				// Spec labels move past the first two columns, e.g. 40 + 30 = 70 pixels.
				data = getControlLimitData(spc1.PrimaryChart, 6);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = colOnePixels + colTwoPixels;	//second nudge
				}

				data = getControlLimitData(spc1.PrimaryChart, 7);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = colOnePixels + colTwoPixels;	//second nudge
				}

				data = getControlLimitData(spc1.PrimaryChart, 8);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = colOnePixels + colTwoPixels;	//second nudge
				}

				// Individual-limit labels move past three columns. When no spec lines are shown
				// col5 is 0 and they close up against the gates.
				data = getControlLimitData(spc1.PrimaryChart, 9);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = colOnePixels + colTwoPixels+col5;	//third nudge
				}

				data = getControlLimitData(spc1.PrimaryChart, 10);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = colOnePixels + colTwoPixels + col5;	//third nudge
				}

				data = getControlLimitData(spc1.PrimaryChart, 11);
				if(data != null)
				{
					data.ControlLimitLabelNudge.X = colOnePixels + colTwoPixels + col5;	//third nudge
				}


				// Range gate labels are offset by col7 alone, since the range chart has only two
				// label columns.
				if(secondaryChart)
				{
					data = getControlLimitData(spc1.SecondaryChart, 1);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = 0;			//no nudge
					}

					data = getControlLimitData(spc1.SecondaryChart, 2);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = 0;			//no nudge
					}

					data = getControlLimitData(spc1.SecondaryChart, 0);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = 0;			//no nudge
					}
				

					data = getControlLimitData(spc1.SecondaryChart, 3);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = col7;			//first nudge
					}

					data = getControlLimitData(spc1.SecondaryChart, 4);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = col7;			//first nudge
					}

					data = getControlLimitData(spc1.SecondaryChart, 5);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = col7;			//first nudge
					}
				}

				if(chtEnum == ChartType.cMR)
				{
					data = getControlLimitData(spc1.TertiaryChart, 1);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = 0;			//no nudge
					}

					data = getControlLimitData(spc1.TertiaryChart, 2);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = 0;			//no nudge
					}

					data = getControlLimitData(spc1.TertiaryChart, 0);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = 0;			//no nudge
					}
				

					data = getControlLimitData(spc1.TertiaryChart, 3);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = col7;			//first nudge
					}

					data = getControlLimitData(spc1.TertiaryChart, 4);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = col7;			//first nudge
					}

					data = getControlLimitData(spc1.TertiaryChart, 5);
					if(data != null)
					{
						data.ControlLimitLabelNudge.X = col7;			//first nudge
					}
				}
				// Restores the font held before measuring. The fixed-layout branch skips both the
				// hold and the restore.
				spc1.Font = holdFont;
			}
		}

		private double getLabelSize(SPCChartObjects chart, int limitType)
		{
			// The limitType argument is a slot number. Missing or disabled slots return 0, so
			// hidden limits take no room in their column.
			double labelAmt = 0;

            SPCControlPlotObjectData data = getControlLimitData(chart, limitType);
			if(data != null && data.Enable)
			{
				// The line label takes the record's font before measuring, so font changes made by
				// setLimitLineAttributes are included in the width.
				data.LineLabelObj.ChartObjScale.CurrentFont = data.ControlLimitRecord.SPCPlotObjectData.LabelFont;
				data.LineLabelObj.TextFont = data.LineLabelObj.ChartObjScale.CurrentFont;
				data.LineLabelObj.ResizeMultiplier = chart.ParentSPCChartBase.resizeMultiplier;
				data.LineLabelObj.GetResizedTextFont();

				// The width comes from spcCC's graphics whichever chart holds the label, with 2
				// pixels of padding added.
				labelAmt = data.LineLabelObj.GetTextSizeX(spcCC.CreateGraphics(), 0) + 2;
			}

			return labelAmt;
		}

		private double getTrendLabelSize(SPCChartObjects chart)
		{
			// The loop returns on its first element, so the width comes from the first entry in
			// TrendLimitData. It returns 0 when the list is empty.
			foreach(SPCTrendLimit trend in chart.TrendLimitData)
			{
				StringLabel lb = new StringLabel(chart.PPhysTransform1, trend.trendFont, trend.LimitLabel, 0,0,1);
				lb.ResizeMultiplier = chart.ParentSPCChartBase.resizeMultiplier;
				lb.GetResizedTextFont();

				return lb.GetTextSizeX(spcCC.CreateGraphics(), 0) + 2;
			}
			return 0;
		}

	}


}
