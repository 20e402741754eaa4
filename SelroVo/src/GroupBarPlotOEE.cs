using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelroVo
{
    /// <summary>
    /// A GroupBarPlot for OEE and DPU bars that labels each bar with a caller-formatted string
    /// (barLabelStrings[group, point], e.g. "85%") instead of the numeric value of the bar; an
    /// empty string leaves its bar unlabelled. Without label strings the numeric values are shown.
    /// </summary>
    public class GroupBarPlotOEE : GroupBarPlot
    {
        internal string[,] barLabelStrings;

        public GroupBarPlotOEE()
        {
        }

        public void InitGroupBarPlotOEE(GroupDataset dataset, double barwidth, double barbase,
            ChartAttribute[] attribs, int barjust, string[,] labelStrings)
        {
            InitGroupBarPlot(dataset, barwidth, barbase, attribs, barjust);
            barLabelStrings = labelStrings;
        }

        public string[,] BarLabelStrings
        {
            get { return barLabelStrings; }
            set { barLabelStrings = value; }
        }

        public void Copy(GroupBarPlotOEE source)
        {
            if (source == null)
                return;
            base.Copy(source);
            barLabelStrings = source.barLabelStrings;
        }

        public override object Clone()
        {
            GroupBarPlotOEE newplot = new GroupBarPlotOEE();
            newplot.Copy(this);
            return newplot;
        }

        /// <summary>The label string of the bar of group k at data point i, or null.</summary>
        private string BarLabel(int k, int i)
        {
            if (barLabelStrings == null)
                return null;
            if (k < 0 || k > barLabelStrings.GetUpperBound(0) || i < 0 || i > barLabelStrings.GetUpperBound(1))
                return null;
            return barLabelStrings[k, i];
        }

        /// <summary>Draws the string s at the physical end (x along the bars, y the bar value) of a bar.</summary>
        private void DrawBarLabelString(Graphics g2, double x, double y, string s)
        {
            ChartText t = new ChartText(plotLabelTemplate.TextFont, s);
            t.SetChartObjScale(chartObjScale);
            t.chartObjAttributes.SetColor(plotLabelTemplate.chartObjAttributes.PrimaryColor);
            t.resizeMultiplier = resizeMultiplier;
            if (barOrient == NBarPlot.ORIENTATION_HORIZONTAL)
            {
                // horizontal bars: the label sits right of the bar end
                t.SetLocation(y, x, PhysicalTransform.PHYS_POS);
                t.xJust = LEFTJUST;
                t.yJust = CENTERJUST;
                t.TextNudge = new Point2D(4, 0);
            }
            else
            {
                t.SetLocation(x, y, PhysicalTransform.PHYS_POS);
                t.xJust = CENTERJUST;
                t.yJust = barDatapointLabelPosition == DataValueLabel.POSITION_ABOVE ? BOTTOMJUST : CENTERJUST;
                t.TextNudge = new Point2D(0, barDatapointLabelPosition == DataValueLabel.POSITION_ABOVE ? -4 : 0);
            }
            t.Draw(g2);
        }

        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != ChartOn || ErrorCheck(0) != 0)
                return;
            PrePlot(g2);
            PrepareDisplayDataset();
            int groups = DisplayDataset.GetNumberGroups();
            if (groups == 0)
                return;
            double w = barWidth / groups;
            GraphicsPath path = new GraphicsPath();
            for (int i = 0; i < DisplayDataset.NumberDatapoints; i++)
            {
                double x0 = barJust == 1 ? GroupX(i) - barWidth / 2 : barJust == 2 ? GroupX(i) - barWidth : GroupX(i);
                for (int k = 0; k < groups; k++)
                {
                    if (!DisplayDataset.CheckValidGroupData(chartObjScale, k, i))
                        continue;
                    double y = GroupY(k, i);
                    FillRect(g2, path, x0 + k * w, fillBaseValue, w, y - fillBaseValue, k);
                    if (!showDatapointValue)
                        continue;
                    // the label strings are indexed by the point of the whole dataset
                    if (barLabelStrings == null)
                        DrawSimpleDatapointValue(g2, x0 + k * w + w / 2, y, y);
                    else
                    {
                        string s = BarLabel(k, i + fastClipOffset);
                        if (!string.IsNullOrEmpty(s))
                            DrawBarLabelString(g2, x0 + k * w + w / 2, y, s);
                    }
                }
            }
            chartObjScale.SetCurrentAttributes(chartObjAttributes);
        }
    }
}
