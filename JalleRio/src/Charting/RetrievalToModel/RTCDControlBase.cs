/*
 * Shared conversion for control-style charts, where subclasses supply the chart object,
 * chart-specific settings and a per-group row handler. The constructor reads marker colors and
 * symbols from configuration once. ConvertBase then sets titles, limits, sigma stripes and
 * scaling, splits the statistics into groups, and pairs each group with limit data. It finally
 * feeds every row of the selected columns through the group's handler. GetColumns fixes which
 * values each row carries, so handlers must read row positions in the same order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace JalleRio.Charting.RetrievalToModel
{
    using Models;
    public abstract class RTCDControlBase
    {
        protected readonly DRANERELCfg cfg;
        protected readonly ChartType chartType;
        /// <summary>
        /// The marker colors and symbols for failures, events, bypasses, outliers and notes are
        /// passed together to RTCDSPC.GetDataMarker for every row.
        /// </summary>
        protected readonly Color failureColor, eventColor, bypassColor, outlierColor, noteColor;
        protected readonly MarkerSymbol failureMarkerType, ecatMarkerType, bypassMarkerType, outlierType, noteType;
        public RTCDControlBase(DRANERELCfg cfg, ChartType chartType)
        {
            this.cfg = cfg;
            this.chartType = chartType;

            this.failureColor = cfg.GetColor(CfgItem.markercolorfailure);
            this.eventColor = cfg.GetColor(CfgItem.markercolorevent);
            this.bypassColor = cfg.GetColor(CfgItem.markercolorbypass);
            this.outlierColor = cfg.GetColor(CfgItem.markercolorout);
            this.noteColor = cfg.GetColor(CfgItem.markercolorpopup);

            this.failureMarkerType = RTCDSPC.ConvertDRANERELMarkerToHighchartSymbol(cfg.GetInt(CfgItem.markertypefailure));
            this.ecatMarkerType = RTCDSPC.ConvertDRANERELMarkerToHighchartSymbol(cfg.GetInt(CfgItem.markertypeevent));
            this.bypassMarkerType = RTCDSPC.ConvertDRANERELMarkerToHighchartSymbol(cfg.GetInt(CfgItem.markertypebypass));
            this.outlierType = RTCDSPC.ConvertDRANERELMarkerToHighchartSymbol(cfg.GetInt(CfgItem.markertypeout));
            this.noteType = RTCDSPC.ConvertDRANERELMarkerToHighchartSymbol(cfg.GetInt(CfgItem.markertypepopup));
        }

        /// <summary>
        /// Supplies the chart model that ConvertBase fills; its shared fields are set before
        /// InitChartSpecificProperties runs.
        /// </summary>
        protected abstract ControlBase GetChart();
        protected abstract void InitChartSpecificProperties(ControlBase cb, ChartFamily family);
        /// <summary>
        /// Called once per group; the returned action receives each row's marker and its full value
        /// array in GetColumns order.
        /// </summary>
        protected abstract Action<PointInformation, object[]> InitChartGroup(ControlBase cb, VStats vstats, Group dataGroup);
        /// <summary>
        /// The base defaults are an empty footer and a null X-axis title, which subclasses may
        /// override.
        /// </summary>
        protected virtual string GetFooter(VStats vstats)
        {
            return "";
        }

        protected virtual string GetXAxis()
        {
            return null;
        }

        /// <summary>
        /// The column order is a contract: row[1] is the data marker and row[2] is the note, as
        /// read in ConvertBase. The range or sigma column is added only when the chart is not a
        /// trend chart and range drawing is on or the chart is XBar/MR/R, so row[3] is the range
        /// that the group's UCLr, RBar and LCLr belong to.
        /// </summary>
        protected List<VDataColumn> GetColumns(VStats vstats)
        {
            // Moving average charts carry the moving average in row[0]; all other charts carry
            // XBar.
            List<VDataColumn> cols = new List<VDataColumn>();
            bool isMovingAverage = chartType == ChartType.SpcMovingAverageChart;
            if (isMovingAverage)
            {
                cols.Add(VDataColumn.MovingAverageData);
            }
            else
            {
                cols.Add(VDataColumn.XBar);
            }
            cols.Add(VDataColumn.DataMarker);
            cols.Add(VDataColumn.Note);

            if (chartType != ChartType.SpcTrendChart && (cfg.GetBool(CfgItem.controldrawrangechart) || chartType == ChartType.SpcXBarMRRange))
            {
                if (isMovingAverage)
                {
                    cols.Add(VDataColumn.MovingAverageRange);
                }
                else
                {
                    // Std_RCHART selects the range column: 1 gives MRange, 2 gives Sigma, and any
                    // other value gives Range.
                    switch ((int)vstats.StatValue(VStatItem.Std_RCHART))
                    {
                        case 1:
                            cols.Add(VDataColumn.MRange);
                            break;
                        case 2:
                            cols.Add(VDataColumn.Sigma);
                            break;
                        default:
                            cols.Add(VDataColumn.Range);
                            break;
                    }
                }
            }

            // XBar/MR/R charts need both ranges, so any missing one is appended; with Std_RCHART 2
            // the columns end up as XBar, DataMarker, Note, Sigma, MRange, Range.
            if (chartType == ChartType.SpcXBarMRRange)
            {
                if (!cols.Contains(VDataColumn.MRange))
                {
                    cols.Add(VDataColumn.MRange);
                }
                if (!cols.Contains(VDataColumn.Range))
                {
                    cols.Add(VDataColumn.Range);
                }
            }

            // The timestamp comes last, so its position depends on how many range columns were
            // added before it.
            if (chartType == ChartType.SpcTimeAxisChart)
            {
                cols.Add(VDataColumn.DATETIME);
            }

            return cols;

        }
        protected ControlBase ConvertBase(ChartFamily family, ChartRequest request)
        {
            // Only the first statistics object sets the titles, limits and scaling; the groups are
            // derived from it.
            var vstats = (VStats)family.StatsObj(0);            
            var cb = GetChart();

            cb.Title1 = RTCDBase.GetDefaultChartTitle1(this.chartType, this.cfg, vstats);
            cb.Title2 = RTCDBase.GetDefaultChartTitle2(this.chartType, this.cfg, vstats);
            cb.Title3 = RTCDBase.GetDefaultChartTitle3(this.chartType, this.cfg, vstats);
            cb.Footer = GetFooter(vstats);
            cb.XAxis = GetXAxis();
            cb.Limits = RTCDBase.SetXLimitValuesAndLabels(family, cfg, chartType);

            cb.Sigma = InitSigmaStripeProperties(cfg, request);

            RTCDSPC.SetChartScaling(cb, family);
            List<Group> dataGroups = (List<Group>)vstats.GroupLimits();
            List<VStats> groupedVstats = vstats.GroupStatObj();
            // With no grouping, the whole statistics object is treated as a single group.
            if (groupedVstats.Count == 0)
            {
                groupedVstats.Add(vstats);
            }

            // Each group's data table is refreshed for this chart type and marker priority before
            // any column values are read.
            groupedVstats.ForEach(x => x.UpdatedDataTable(chartType, family.markerPri()));
            // Groups without their own limits are padded with SpcControlChart limits so that
            // dataGroups[i] exists for every group; three grouped stats with one group limit add
            // two entries.
            while (groupedVstats.Count > dataGroups.Count)
            {
                dataGroups.Add(vstats.ChartLimits(ChartType.SpcControlChart));
            }

            List<VDataColumn> cols = GetColumns(vstats);
            InitChartSpecificProperties(cb, family);

            for (int i = 0; i < groupedVstats.Count; i++)
            {
                Action<PointInformation, Object[]> chartAction = InitChartGroup(cb, groupedVstats[i], dataGroups[i]);
                foreach (Object[] row in groupedVstats[i].GetColumnValues(cols))
                {
                    // pointInfo may be null, and a note is attached only when there is a marker to
                    // carry it.
                    PointInformation pointInfo = RTCDSPC.GetDataMarker(row[1], failureColor, failureMarkerType, eventColor, ecatMarkerType, bypassColor, bypassMarkerType, outlierColor, outlierType, noteColor, noteType);

                    string note = row[2].ToString();
                    if (null != pointInfo && !string.IsNullOrWhiteSpace(note))
                    {
                        pointInfo.Note = note.Trim();
                    }
                    chartAction(pointInfo, row);
                }
            }
            return cb;
        }

        /// <summary>
        /// Visible is copied from the request only when the request carries sigma settings;
        /// otherwise the constructed default stays. Mode is cast from the configured integer, and
        /// the three zone colors fill the bands from inner to outer.
        /// </summary>
        private static ControlBase.SigmaStripes InitSigmaStripeProperties(DRANERELCfg cfg, ChartRequest request)
        {
            ControlBase.SigmaStripes sigma = new ControlBase.SigmaStripes();

            if (request.chartinfo.sigma != null)
            {
                sigma.Visible = request.chartinfo.sigma.visible;
            }
            sigma.Mode = (ControlBase.SigmaStripes.SigmaMode)cfg.GetInt(CfgItem.sigmastripesbasedon);
            sigma.InnerBandColor = cfg.GetColor(CfgItem.chartcolorzone1);
            sigma.MiddleBandColor = cfg.GetColor(CfgItem.chartcolorzone2);
            sigma.OuterBandColor = cfg.GetColor(CfgItem.chartcolorzone3);

            return sigma;
        }
    }
}
