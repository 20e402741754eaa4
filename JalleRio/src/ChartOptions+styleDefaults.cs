/*
 * Builds keyed style tables for charts and tables in matched pairs. Each default method reads one
 * value per key from the cfg field by its CfgItem entry. Each existing method reads the same keys
 * back from another ChartOptions through its matching getter. The spc flag of this instance, not
 * of the argument, decides which keys go in: spc-only keys (IndData markers,
 * Spec/IndLim/Part/Anchor lines, zone colors, group/spec/IndLim fonts) when it is true, and OEE
 * markers plus TenX/OEE lines when it is false. Every call returns a new dictionary, so callers
 * can change it without touching the source.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalleRio
{
    public partial class ChartOptions
    {
        #region Private functions
        /// <summary>
        /// Snapshots the label text of another ChartOptions into a new dictionary. It has no
        /// default counterpart here, so labels are only copied from an existing instance, never
        /// read from cfg. With spc true it holds 20 entries (7 spc-only plus 13 common); with spc
        /// false it holds 13.
        /// </summary>
        private Dictionary<Labels, string> existingLabels(ChartOptions chtOpt)
        {
            // Entries are added with Add rather than the indexer, so listing a key twice on one
            // path would throw ArgumentException instead of overwriting; each key appears once on
            // each path.
            Dictionary<Labels, string> existingLabelsDict = new Dictionary<Labels, string>();
            // The seven spec, IndLim and Anchor labels are copied only when this instance's spc
            // flag is set; the argument's own flag is not consulted.
            if (spc)
            {
                existingLabelsDict.Add(Labels.LSLabel, chtOpt.GetLabel(Labels.LSLabel));
                existingLabelsDict.Add(Labels.USLabel, chtOpt.GetLabel(Labels.USLabel));
                existingLabelsDict.Add(Labels.MSLabel, chtOpt.GetLabel(Labels.MSLabel));

                existingLabelsDict.Add(Labels.LILabel, chtOpt.GetLabel(Labels.LILabel));
                existingLabelsDict.Add(Labels.UILabel, chtOpt.GetLabel(Labels.UILabel));
                existingLabelsDict.Add(Labels.MILabel, chtOpt.GetLabel(Labels.MILabel));
                existingLabelsDict.Add(Labels.Anchor, chtOpt.GetLabel(Labels.Anchor));
            }
            // The title, control, gate, defects and NCU labels are copied whatever spc is, so
            // every result has at least these 11 keys.
            existingLabelsDict.Add(Labels.Title1, chtOpt.GetLabel(Labels.Title1));
            existingLabelsDict.Add(Labels.Title2, chtOpt.GetLabel(Labels.Title2));
            existingLabelsDict.Add(Labels.Title3, chtOpt.GetLabel(Labels.Title3));

            existingLabelsDict.Add(Labels.LCLabel, chtOpt.GetLabel(Labels.LCLabel));
            existingLabelsDict.Add(Labels.UCLabel, chtOpt.GetLabel(Labels.UCLabel));
            existingLabelsDict.Add(Labels.MCLabel, chtOpt.GetLabel(Labels.MCLabel));

            existingLabelsDict.Add(Labels.LGLabel, chtOpt.GetLabel(Labels.LGLabel));
            existingLabelsDict.Add(Labels.UGLabel, chtOpt.GetLabel(Labels.UGLabel));
            existingLabelsDict.Add(Labels.MGLabel, chtOpt.GetLabel(Labels.MGLabel));

            existingLabelsDict.Add(Labels.DefectsLabel, chtOpt.GetLabel(Labels.DefectsLabel));
            existingLabelsDict.Add(Labels.NCULabelAbv, chtOpt.GetLabel(Labels.NCULabelAbv));

            // The two OEE labels are copied on both paths, unlike the OEE markers and OEE lines
            // below, which appear only when spc is false.
            existingLabelsDict.Add(Labels.OEEAccept, chtOpt.GetLabel(Labels.OEEAccept));
            existingLabelsDict.Add(Labels.OEEGoal, chtOpt.GetLabel(Labels.OEEGoal));

            return existingLabelsDict;
        }

        /// <summary>
        /// Reads the configured marker type for each marker kind as an int, one cfg.GetInt call per
        /// key. The result has 7 entries when spc is true (Data, IndData, Out, Popup, Failure,
        /// Event, Bypass) and 10 when it is false (the same without IndData, plus OEE, OEEA, OEEP,
        /// OEEQ).
        /// </summary>
        private Dictionary<Markers, int> defaultMarkerTypes()
        {
            Dictionary<Markers, int> existingMarkersDict = new Dictionary<Markers, int>();

            existingMarkersDict.Add(Markers.Data, cfg.GetInt(CfgItem.markertypedata));
            // IndData is the only spc-only marker; it is inserted between Data and Out, although
            // lookups by key do not depend on insertion order.
            if (spc)
            {
                existingMarkersDict.Add(Markers.IndData, cfg.GetInt(CfgItem.markertypeinddata));
            }
            existingMarkersDict.Add(Markers.Out, cfg.GetInt(CfgItem.markertypeout));
            existingMarkersDict.Add(Markers.Popup, cfg.GetInt(CfgItem.markertypepopup));
            existingMarkersDict.Add(Markers.Failure, cfg.GetInt(CfgItem.markertypefailure));
            existingMarkersDict.Add(Markers.Event, cfg.GetInt(CfgItem.markertypeevent));
            existingMarkersDict.Add(Markers.Bypass, cfg.GetInt(CfgItem.markertypebypass));
            // A second, separate check on spc adds the four OEE markers; the two checks are
            // mutually exclusive, so no result holds both IndData and OEE markers.
            if (!spc)
            {
                existingMarkersDict.Add(Markers.OEE, cfg.GetInt(CfgItem.markertypeoee));
                existingMarkersDict.Add(Markers.OEEA, cfg.GetInt(CfgItem.markertypeoeea));
                existingMarkersDict.Add(Markers.OEEP, cfg.GetInt(CfgItem.markertypeoeep));
                existingMarkersDict.Add(Markers.OEEQ, cfg.GetInt(CfgItem.markertypeoeeq));
            }
            return existingMarkersDict;
        }
        /// <summary>
        /// Copies the marker types of another ChartOptions through GetMarkerType, producing the
        /// same key set that defaultMarkerTypes builds for the same spc value. Keeping both lists
        /// identical lets either dictionary be used wherever the other is expected; adding a marker
        /// kind to one without the other would leave a key missing from one source.
        /// </summary>
        private Dictionary<Markers, int> existingMarkerTypes(ChartOptions chartOpt)
        {
            Dictionary<Markers, int> existingMarkersDict = new Dictionary<Markers, int>();

            existingMarkersDict.Add(Markers.Data, chartOpt.GetMarkerType(Markers.Data));
            if (spc)
            {
                existingMarkersDict.Add(Markers.IndData, chartOpt.GetMarkerType(Markers.IndData));
            }
            existingMarkersDict.Add(Markers.Out, chartOpt.GetMarkerType(Markers.Out));
            existingMarkersDict.Add(Markers.Popup, chartOpt.GetMarkerType(Markers.Popup));
            existingMarkersDict.Add(Markers.Failure, chartOpt.GetMarkerType(Markers.Failure));
            existingMarkersDict.Add(Markers.Event, chartOpt.GetMarkerType(Markers.Event));
            existingMarkersDict.Add(Markers.Bypass, chartOpt.GetMarkerType(Markers.Bypass));
            if (!spc)
            {
                existingMarkersDict.Add(Markers.OEE, chartOpt.GetMarkerType(Markers.OEE));
                existingMarkersDict.Add(Markers.OEEA, chartOpt.GetMarkerType(Markers.OEEA));
                existingMarkersDict.Add(Markers.OEEP, chartOpt.GetMarkerType(Markers.OEEP));
                existingMarkersDict.Add(Markers.OEEQ, chartOpt.GetMarkerType(Markers.OEEQ));
            }
            return existingMarkersDict;
        }

        /// <summary>
        /// Reads the configured color of each marker kind through cfg.GetColor. The keys and the
        /// spc split match defaultMarkerTypes: 7 entries with spc true, 10 with spc false.
        /// </summary>
        private Dictionary<Markers, Color> defaultMarkerColors()
        {
            Dictionary<Markers, Color> existingMarkerColors = new Dictionary<Markers, Color>();

            existingMarkerColors.Add(Markers.Data, cfg.GetColor(CfgItem.markercolordata));
            if (spc)
            {
                existingMarkerColors.Add(Markers.IndData, cfg.GetColor(CfgItem.markercolorinddata));
            }
            existingMarkerColors.Add(Markers.Out, cfg.GetColor(CfgItem.markercolorout));
            existingMarkerColors.Add(Markers.Popup, cfg.GetColor(CfgItem.markercolorpopup));
            existingMarkerColors.Add(Markers.Failure, cfg.GetColor(CfgItem.markercolorfailure));
            existingMarkerColors.Add(Markers.Event, cfg.GetColor(CfgItem.markercolorevent));
            existingMarkerColors.Add(Markers.Bypass, cfg.GetColor(CfgItem.markercolorbypass));
            if (!spc)
            {
                existingMarkerColors.Add(Markers.OEE, cfg.GetColor(CfgItem.markercoloroee));
                existingMarkerColors.Add(Markers.OEEA, cfg.GetColor(CfgItem.markercoloroeea));
                existingMarkerColors.Add(Markers.OEEP, cfg.GetColor(CfgItem.markercoloroeep));
                existingMarkerColors.Add(Markers.OEEQ, cfg.GetColor(CfgItem.markercoloroeeq));
            }
            return existingMarkerColors;
        }
        /// <summary>
        /// Copies marker colors from another ChartOptions through GetMarkerColor, using the same
        /// spc-dependent keys as defaultMarkerColors. The local dictionary shares its name with
        /// this method, which is legal in C# because the local shadows nothing the body needs.
        /// </summary>
        private Dictionary<Markers, Color> existingMarkerColors(ChartOptions chartOpt)
        {
            Dictionary<Markers, Color> existingMarkerColors = new Dictionary<Markers, Color>();

            existingMarkerColors.Add(Markers.Data, chartOpt.GetMarkerColor(Markers.Data));
            if (spc)
            {
                existingMarkerColors.Add(Markers.IndData, chartOpt.GetMarkerColor(Markers.IndData));
            }
            existingMarkerColors.Add(Markers.Out, chartOpt.GetMarkerColor(Markers.Out));
            existingMarkerColors.Add(Markers.Popup, chartOpt.GetMarkerColor(Markers.Popup));
            existingMarkerColors.Add(Markers.Failure, chartOpt.GetMarkerColor(Markers.Failure));
            existingMarkerColors.Add(Markers.Event, chartOpt.GetMarkerColor(Markers.Event));
            existingMarkerColors.Add(Markers.Bypass, chartOpt.GetMarkerColor(Markers.Bypass));
            if (!spc)
            {
                existingMarkerColors.Add(Markers.OEE, chartOpt.GetMarkerColor(Markers.OEE));
                existingMarkerColors.Add(Markers.OEEA, chartOpt.GetMarkerColor(Markers.OEEA));
                existingMarkerColors.Add(Markers.OEEP, chartOpt.GetMarkerColor(Markers.OEEP));
                existingMarkerColors.Add(Markers.OEEQ, chartOpt.GetMarkerColor(Markers.OEEQ));
            }
            return existingMarkerColors;
        }

        /// <summary>
        /// Reads the configured width of each marker kind through cfg.GetInt. The key set follows
        /// the marker rule used by the types and colors: Data, Out, Popup, Failure, Event and
        /// Bypass always, IndData only with spc, and the four OEE markers only without it.
        /// </summary>
        private Dictionary<Markers, int> defaultMarkerWidths()
        {
            Dictionary<Markers, int> markerWidths = new Dictionary<Markers, int>();
            markerWidths.Add(Markers.Data, cfg.GetInt(CfgItem.markerwidthdata));
            if (spc)
            {
                markerWidths.Add(Markers.IndData, cfg.GetInt(CfgItem.markerwidthinddata));
            }
            markerWidths.Add(Markers.Out, cfg.GetInt(CfgItem.markerwidthout));
            markerWidths.Add(Markers.Popup, cfg.GetInt(CfgItem.markerwidthpopup));
            markerWidths.Add(Markers.Failure, cfg.GetInt(CfgItem.markerwidthfailure));
            markerWidths.Add(Markers.Event, cfg.GetInt(CfgItem.markerwidthevent));
            markerWidths.Add(Markers.Bypass, cfg.GetInt(CfgItem.markerwidthbypass));
            if (!spc)
            {
                markerWidths.Add(Markers.OEE, cfg.GetInt(CfgItem.markerwidthoee));
                markerWidths.Add(Markers.OEEA, cfg.GetInt(CfgItem.markerwidthoeea));
                markerWidths.Add(Markers.OEEP, cfg.GetInt(CfgItem.markerwidthoeep));
                markerWidths.Add(Markers.OEEQ, cfg.GetInt(CfgItem.markerwidthoeeq));
            }
            return markerWidths;
        }
        /// <summary>
        /// Copies marker widths from another ChartOptions through GetMarkerWidth with the same
        /// spc-dependent keys as defaultMarkerWidths; the values are taken as returned, without
        /// range checks.
        /// </summary>
        private Dictionary<Markers, int> existingMarkerWidths(ChartOptions chartOpt)
        {
            Dictionary<Markers, int> markerWidths = new Dictionary<Markers, int>();

            markerWidths.Add(Markers.Data, chartOpt.GetMarkerWidth(Markers.Data));
            if (spc)
            {
                markerWidths.Add(Markers.IndData, chartOpt.GetMarkerWidth(Markers.IndData));
            }
            markerWidths.Add(Markers.Out, chartOpt.GetMarkerWidth(Markers.Out));
            markerWidths.Add(Markers.Popup, chartOpt.GetMarkerWidth(Markers.Popup));
            markerWidths.Add(Markers.Failure, chartOpt.GetMarkerWidth(Markers.Failure));
            markerWidths.Add(Markers.Event, chartOpt.GetMarkerWidth(Markers.Event));
            markerWidths.Add(Markers.Bypass, chartOpt.GetMarkerWidth(Markers.Bypass));
            if (!spc)
            {
                markerWidths.Add(Markers.OEE, chartOpt.GetMarkerWidth(Markers.OEE));
                markerWidths.Add(Markers.OEEA, chartOpt.GetMarkerWidth(Markers.OEEA));
                markerWidths.Add(Markers.OEEP, chartOpt.GetMarkerWidth(Markers.OEEP));
                markerWidths.Add(Markers.OEEQ, chartOpt.GetMarkerWidth(Markers.OEEQ));
            }
            return markerWidths;
        }

        /// <summary>
        /// Reads the configured DashStyle of each line kind from cfg. With spc true it returns 10
        /// entries (Spec, IndLim, Part, Anchor plus six common lines); with spc false it returns 9
        /// (TenX, OEEAccept, OEEGoal plus the six common lines).
        /// </summary>
        private Dictionary<Lines, DashStyle> defaultLineTypes()
        {
            Dictionary<Lines, DashStyle> existingLineTypes = new Dictionary<Lines, DashStyle>();
            // The line sets are chosen by a single if/else, so the spc and non-spc line kinds can
            // never both be present.
            if (spc)
            {
                existingLineTypes.Add(Lines.Spec, cfg.GetDashStyle(CfgItem.linetypespec));
                existingLineTypes.Add(Lines.IndLim, cfg.GetDashStyle(CfgItem.linetypeindlim));
                existingLineTypes.Add(Lines.Part, cfg.GetDashStyle(CfgItem.linetypepart));
                existingLineTypes.Add(Lines.Anchor, cfg.GetDashStyle(CfgItem.linetypeanchor));
            }
            else
            {
                existingLineTypes.Add(Lines.TenX, cfg.GetDashStyle(CfgItem.linetypetenx));
                existingLineTypes.Add(Lines.OEEAccept, cfg.GetDashStyle(CfgItem.linetypeoeeaccept));
                existingLineTypes.Add(Lines.OEEGoal, cfg.GetDashStyle(CfgItem.linetypeoeegoal));
            }
            // Data, Control, Gate, HistoCurve, Axis and Grid lines are styled on both paths, so a
            // lookup of any of these six keys always succeeds.
            existingLineTypes.Add(Lines.Data, cfg.GetDashStyle(CfgItem.linetypedata));
            existingLineTypes.Add(Lines.Control, cfg.GetDashStyle(CfgItem.linetypecontrol));
            existingLineTypes.Add(Lines.Gate, cfg.GetDashStyle(CfgItem.linetypegate));
            existingLineTypes.Add(Lines.HistoCurve, cfg.GetDashStyle(CfgItem.linetypehistocurve));
            existingLineTypes.Add(Lines.Axis, cfg.GetDashStyle(CfgItem.linetypeaxis));
            existingLineTypes.Add(Lines.Grid, cfg.GetDashStyle(CfgItem.linetypegrid));
            return existingLineTypes;
        }
        /// <summary>
        /// Copies line dash styles from another ChartOptions through GetLineType, mirroring the
        /// if/else split and the six common keys of defaultLineTypes. The choice follows this
        /// instance's spc, so the argument is asked for whichever set this instance uses.
        /// </summary>
        private Dictionary<Lines, DashStyle> existingLineTypes(ChartOptions chartOpt)
        {
            Dictionary<Lines, DashStyle> existingLineTypes = new Dictionary<Lines, DashStyle>();
            if (spc)
            {
                existingLineTypes.Add(Lines.Spec, chartOpt.GetLineType(Lines.Spec));
                existingLineTypes.Add(Lines.IndLim, chartOpt.GetLineType(Lines.IndLim));
                existingLineTypes.Add(Lines.Part, chartOpt.GetLineType(Lines.Part));
                existingLineTypes.Add(Lines.Anchor, chartOpt.GetLineType(Lines.Anchor));
            }
            else
            {
                existingLineTypes.Add(Lines.TenX, chartOpt.GetLineType(Lines.TenX));
                existingLineTypes.Add(Lines.OEEAccept, chartOpt.GetLineType(Lines.OEEAccept));
                existingLineTypes.Add(Lines.OEEGoal, chartOpt.GetLineType(Lines.OEEGoal));
            }
            existingLineTypes.Add(Lines.Data, chartOpt.GetLineType(Lines.Data));
            existingLineTypes.Add(Lines.Control, chartOpt.GetLineType(Lines.Control));
            existingLineTypes.Add(Lines.Gate, chartOpt.GetLineType(Lines.Gate));
            existingLineTypes.Add(Lines.HistoCurve, chartOpt.GetLineType(Lines.HistoCurve));
            existingLineTypes.Add(Lines.Axis, chartOpt.GetLineType(Lines.Axis));
            existingLineTypes.Add(Lines.Grid, chartOpt.GetLineType(Lines.Grid));
            return existingLineTypes;
        }



        /// <summary>
        /// Reads the configured width of each line kind through cfg.GetInt, giving 10 entries with
        /// spc true and 9 with spc false, the same keys as defaultLineTypes.
        /// </summary>
        private Dictionary<Lines, int> defaultLineWidths()
        {
            Dictionary<Lines, int> lineWidth = new Dictionary<Lines, int>();
            if (spc)
            {
                lineWidth.Add(Lines.Spec, cfg.GetInt(CfgItem.linewidthspec));
                lineWidth.Add(Lines.IndLim, cfg.GetInt(CfgItem.linewidthindlim));
                lineWidth.Add(Lines.Part, cfg.GetInt(CfgItem.linewidthpart));
                lineWidth.Add(Lines.Anchor, cfg.GetInt(CfgItem.linewidthanchor));
            }
            else
            {
                lineWidth.Add(Lines.TenX, cfg.GetInt(CfgItem.linewidthtenx));
                lineWidth.Add(Lines.OEEAccept, cfg.GetInt(CfgItem.linewidthoeeaccept));
                lineWidth.Add(Lines.OEEGoal, cfg.GetInt(CfgItem.linewidthoeegoal));
            }
            lineWidth.Add(Lines.Data, cfg.GetInt(CfgItem.linewidthdata));
            lineWidth.Add(Lines.Control, cfg.GetInt(CfgItem.linewidthcontrol));
            lineWidth.Add(Lines.Gate, cfg.GetInt(CfgItem.linewidthgate));
            lineWidth.Add(Lines.HistoCurve, cfg.GetInt(CfgItem.linewidthhistocurve));
            lineWidth.Add(Lines.Axis, cfg.GetInt(CfgItem.linewidthaxis));
            lineWidth.Add(Lines.Grid, cfg.GetInt(CfgItem.linewidthgrid));
            return lineWidth;
        }
        /// <summary>
        /// Copies line widths from another ChartOptions through GetLineWidth with the same keys as
        /// defaultLineWidths, one getter call per key.
        /// </summary>
        private Dictionary<Lines, int> existingLineWidths(ChartOptions chartOpt)
        {
            Dictionary<Lines, int> lineWidth = new Dictionary<Lines, int>();
            if (spc)
            {
                lineWidth.Add(Lines.Spec, chartOpt.GetLineWidth(Lines.Spec));
                lineWidth.Add(Lines.IndLim, chartOpt.GetLineWidth(Lines.IndLim));
                lineWidth.Add(Lines.Part, chartOpt.GetLineWidth(Lines.Part));
                lineWidth.Add(Lines.Anchor, chartOpt.GetLineWidth(Lines.Anchor));
            }
            else
            {
                lineWidth.Add(Lines.TenX, chartOpt.GetLineWidth(Lines.TenX));
                lineWidth.Add(Lines.OEEAccept, chartOpt.GetLineWidth(Lines.OEEAccept));
                lineWidth.Add(Lines.OEEGoal, chartOpt.GetLineWidth(Lines.OEEGoal));
            }
            lineWidth.Add(Lines.Data, chartOpt.GetLineWidth(Lines.Data));
            lineWidth.Add(Lines.Control, chartOpt.GetLineWidth(Lines.Control));
            lineWidth.Add(Lines.Gate, chartOpt.GetLineWidth(Lines.Gate));
            lineWidth.Add(Lines.HistoCurve, chartOpt.GetLineWidth(Lines.HistoCurve));
            lineWidth.Add(Lines.Axis, chartOpt.GetLineWidth(Lines.Axis));
            lineWidth.Add(Lines.Grid, chartOpt.GetLineWidth(Lines.Grid));
            return lineWidth;
        }

        /// <summary>
        /// Reads the configured color of each line kind through cfg.GetColor, with the same 10/9
        /// key split as the line types and widths.
        /// </summary>
        private Dictionary<Lines, Color> defaultLineColors()
        {
            Dictionary<Lines, Color> lineColor = new Dictionary<Lines, Color>();
            if (spc)
            {
                lineColor.Add(Lines.Spec, cfg.GetColor(CfgItem.linecolorspec));
                // Anchor is added second here but last in the type and width lists; only the key
                // set matters for lookups by key, so this ordering difference has no effect there.
                lineColor.Add(Lines.Anchor, cfg.GetColor(CfgItem.linecoloranchor));
                lineColor.Add(Lines.IndLim, cfg.GetColor(CfgItem.linecolorindlim));
                lineColor.Add(Lines.Part, cfg.GetColor(CfgItem.linecolorpart));
            }
            else
            {
                lineColor.Add(Lines.TenX, cfg.GetColor(CfgItem.linecolortenx));
                lineColor.Add(Lines.OEEAccept, cfg.GetColor(CfgItem.linecoloroeeaccept));
                lineColor.Add(Lines.OEEGoal, cfg.GetColor(CfgItem.linecoloroeegoal));
            }
            lineColor.Add(Lines.Data, cfg.GetColor(CfgItem.linecolordata));
            lineColor.Add(Lines.Control, cfg.GetColor(CfgItem.linecolorcontrol));
            lineColor.Add(Lines.Gate, cfg.GetColor(CfgItem.linecolorgate));
            lineColor.Add(Lines.HistoCurve, cfg.GetColor(CfgItem.linecolorhistocurve));
            lineColor.Add(Lines.Axis, cfg.GetColor(CfgItem.linecoloraxis));
            lineColor.Add(Lines.Grid, cfg.GetColor(CfgItem.linecolorgrid));
            return lineColor;
        }
        /// <summary>
        /// Copies line colors from another ChartOptions through GetLineColor, using the same keys
        /// and order as defaultLineColors.
        /// </summary>
        private Dictionary<Lines, Color> existingLineColors(ChartOptions chartOpt)
        {
            Dictionary<Lines, Color> lineColor = new Dictionary<Lines, Color>();
            if (spc)
            {
                lineColor.Add(Lines.Spec, chartOpt.GetLineColor(Lines.Spec));
                lineColor.Add(Lines.Anchor, chartOpt.GetLineColor(Lines.Anchor));
                lineColor.Add(Lines.IndLim, chartOpt.GetLineColor(Lines.IndLim));
                lineColor.Add(Lines.Part, chartOpt.GetLineColor(Lines.Part));
            }
            else
            {
                lineColor.Add(Lines.TenX, chartOpt.GetLineColor(Lines.TenX));
                lineColor.Add(Lines.OEEAccept, chartOpt.GetLineColor(Lines.OEEAccept));
                lineColor.Add(Lines.OEEGoal, chartOpt.GetLineColor(Lines.OEEGoal));
            }
            lineColor.Add(Lines.Data, chartOpt.GetLineColor(Lines.Data));
            lineColor.Add(Lines.Control, chartOpt.GetLineColor(Lines.Control));
            lineColor.Add(Lines.Gate, chartOpt.GetLineColor(Lines.Gate));
            lineColor.Add(Lines.HistoCurve, chartOpt.GetLineColor(Lines.HistoCurve));
            lineColor.Add(Lines.Axis, chartOpt.GetLineColor(Lines.Axis));
            lineColor.Add(Lines.Grid, chartOpt.GetLineColor(Lines.Grid));
            return lineColor;
        }

        /// <summary>
        /// Reads the configured chart-area colors from cfg. With spc true it returns 10 entries:
        /// CuSumBar, C1C2Zone, Zone1 to Zone3, plus the five common ones. With spc false it returns
        /// only Background, Plot, Data, DataGridEven and DataGridOdd.
        /// </summary>
        private Dictionary<ChartColors, Color> defaultChartColors()
        {
            Dictionary<ChartColors, Color> chartColors = new Dictionary<ChartColors, Color>();
            if (spc)
            {
                chartColors.Add(ChartColors.CuSumBar, cfg.GetColor(CfgItem.chartcolorcusumbar));
                chartColors.Add(ChartColors.C1C2Zone, cfg.GetColor(CfgItem.chartcolorc1c2zone));
                chartColors.Add(ChartColors.Zone1, cfg.GetColor(CfgItem.chartcolorzone1));
                chartColors.Add(ChartColors.Zone2, cfg.GetColor(CfgItem.chartcolorzone2));
                chartColors.Add(ChartColors.Zone3, cfg.GetColor(CfgItem.chartcolorzone3));
            }
            chartColors.Add(ChartColors.Background, cfg.GetColor(CfgItem.chartcolorbackground));
            chartColors.Add(ChartColors.Plot, cfg.GetColor(CfgItem.chartcolorplot));
            chartColors.Add(ChartColors.Data, cfg.GetColor(CfgItem.chartcolordata));
            chartColors.Add(ChartColors.DataGridEven, cfg.GetColor(CfgItem.chartcolordatagrideven));
            chartColors.Add(ChartColors.DataGridOdd, cfg.GetColor(CfgItem.chartcolordatagridodd));
            return chartColors;
        }
        /// <summary>
        /// Copies chart-area colors from another ChartOptions through GetChartColor, giving the
        /// same 10 or 5 keys as defaultChartColors.
        /// </summary>
        private Dictionary<ChartColors, Color> existingChartColors(ChartOptions chartOpt)
        {
            Dictionary<ChartColors, Color> chartColors = new Dictionary<ChartColors, Color>();
            if (spc)
            {
                chartColors.Add(ChartColors.CuSumBar, chartOpt.GetChartColor(ChartColors.CuSumBar));
                chartColors.Add(ChartColors.C1C2Zone, chartOpt.GetChartColor(ChartColors.C1C2Zone));
                chartColors.Add(ChartColors.Zone1, chartOpt.GetChartColor(ChartColors.Zone1));
                chartColors.Add(ChartColors.Zone2, chartOpt.GetChartColor(ChartColors.Zone2));
                chartColors.Add(ChartColors.Zone3, chartOpt.GetChartColor(ChartColors.Zone3));
            }
            chartColors.Add(ChartColors.Background, chartOpt.GetChartColor(ChartColors.Background));
            // Data is added before Plot here, the reverse of defaultChartColors; the key sets
            // still match, so lookups by key behave the same.
            chartColors.Add(ChartColors.Data, chartOpt.GetChartColor(ChartColors.Data));
            chartColors.Add(ChartColors.Plot, chartOpt.GetChartColor(ChartColors.Plot));
            chartColors.Add(ChartColors.DataGridEven, chartOpt.GetChartColor(ChartColors.DataGridEven));
            chartColors.Add(ChartColors.DataGridOdd, chartOpt.GetChartColor(ChartColors.DataGridOdd));
            return chartColors;
        }

        /// <summary>
        /// Reads the configured Font for each chart text element from cfg.GetFont. With spc true it
        /// returns 14 entries (GrpLabels, SpecLabels, IndLimLabels plus 11 common); with spc false
        /// it returns the 11 common ones, from the three titles through DataGrid.
        /// </summary>
        private Dictionary<ChartFonts, Font> defaultChartFonts()
        {
            Dictionary<ChartFonts, Font> chartFonts = new Dictionary<ChartFonts, Font>();
            if (spc)
            {
                chartFonts.Add(ChartFonts.GrpLabels, cfg.GetFont(CfgItem.chartfontnamegrplabels));
                chartFonts.Add(ChartFonts.SpecLabels, cfg.GetFont(CfgItem.chartfontnamespeclabels));
                chartFonts.Add(ChartFonts.IndLimLabels, cfg.GetFont(CfgItem.chartfontnameindlimlabels));
            }
            chartFonts.Add(ChartFonts.Title1, cfg.GetFont(CfgItem.chartfontnametitle1));
            chartFonts.Add(ChartFonts.Title2, cfg.GetFont(CfgItem.chartfontnametitle2));
            chartFonts.Add(ChartFonts.Title3, cfg.GetFont(CfgItem.chartfontnametitle3));
            chartFonts.Add(ChartFonts.ControlLabels, cfg.GetFont(CfgItem.chartfontnamecontrollabels));
            chartFonts.Add(ChartFonts.GateLabels, cfg.GetFont(CfgItem.chartfontnamegatelabels));
            chartFonts.Add(ChartFonts.XAxisLabels, cfg.GetFont(CfgItem.chartfontnamexaxislabels));
            chartFonts.Add(ChartFonts.YAxisLabels, cfg.GetFont(CfgItem.chartfontnameyaxislabels));
            chartFonts.Add(ChartFonts.AxisTitle, cfg.GetFont(CfgItem.chartfontnameaxistitle));
            chartFonts.Add(ChartFonts.AddText, cfg.GetFont(CfgItem.chartfontnameaddtext));
            chartFonts.Add(ChartFonts.DataLabels, cfg.GetFont(CfgItem.chartfontnamedatalabels));
            chartFonts.Add(ChartFonts.DataGrid, cfg.GetFont(CfgItem.chartfontnamedatagrid));

            return chartFonts;
        }
        /// <summary>
        /// Copies chart fonts from another ChartOptions through GetChartFont with the same 14 or 11
        /// keys; the Font values are stored as the getter returns them.
        /// </summary>
        private Dictionary<ChartFonts, Font> existingChartFonts(ChartOptions chartOpt)
        {
            Dictionary<ChartFonts, Font> chartFonts = new Dictionary<ChartFonts, Font>();
            if (spc)
            {
                chartFonts.Add(ChartFonts.GrpLabels, chartOpt.GetChartFont(ChartFonts.GrpLabels));
                chartFonts.Add(ChartFonts.SpecLabels, chartOpt.GetChartFont(ChartFonts.SpecLabels));
                chartFonts.Add(ChartFonts.IndLimLabels, chartOpt.GetChartFont(ChartFonts.IndLimLabels));
            }
            chartFonts.Add(ChartFonts.Title1, chartOpt.GetChartFont(ChartFonts.Title1));
            chartFonts.Add(ChartFonts.Title2, chartOpt.GetChartFont(ChartFonts.Title2));
            chartFonts.Add(ChartFonts.Title3, chartOpt.GetChartFont(ChartFonts.Title3));
            chartFonts.Add(ChartFonts.ControlLabels, chartOpt.GetChartFont(ChartFonts.ControlLabels));
            chartFonts.Add(ChartFonts.GateLabels, chartOpt.GetChartFont(ChartFonts.GateLabels));
            chartFonts.Add(ChartFonts.XAxisLabels, chartOpt.GetChartFont(ChartFonts.XAxisLabels));
            chartFonts.Add(ChartFonts.YAxisLabels, chartOpt.GetChartFont(ChartFonts.YAxisLabels));
            chartFonts.Add(ChartFonts.AxisTitle, chartOpt.GetChartFont(ChartFonts.AxisTitle));
            chartFonts.Add(ChartFonts.AddText, chartOpt.GetChartFont(ChartFonts.AddText));
            chartFonts.Add(ChartFonts.DataLabels, chartOpt.GetChartFont(ChartFonts.DataLabels));
            chartFonts.Add(ChartFonts.DataGrid, chartOpt.GetChartFont(ChartFonts.DataGrid));

            return chartFonts;
        }

        /// <summary>
        /// Reads the configured text color for each chart font element through cfg.GetColor, using
        /// the keys of defaultChartFonts so every font key has a matching color key.
        /// </summary>
        private Dictionary<ChartFonts, Color> defaultChartFontColors()
        {
            Dictionary<ChartFonts, Color> chartFontColors = new Dictionary<ChartFonts, Color>();
            if (spc)
            {
                chartFontColors.Add(ChartFonts.GrpLabels, cfg.GetColor(CfgItem.chartfontcolorgrplabels));
                chartFontColors.Add(ChartFonts.SpecLabels, cfg.GetColor(CfgItem.chartfontcolorspeclabels));
                chartFontColors.Add(ChartFonts.IndLimLabels, cfg.GetColor(CfgItem.chartfontcolorindlimlabels));
            }
            chartFontColors.Add(ChartFonts.Title1, cfg.GetColor(CfgItem.chartfontcolortitle1));
            chartFontColors.Add(ChartFonts.Title2, cfg.GetColor(CfgItem.chartfontcolortitle2));
            chartFontColors.Add(ChartFonts.Title3, cfg.GetColor(CfgItem.chartfontcolortitle3));
            chartFontColors.Add(ChartFonts.ControlLabels, cfg.GetColor(CfgItem.chartfontcolorcontrollabels));
            chartFontColors.Add(ChartFonts.GateLabels, cfg.GetColor(CfgItem.chartfontcolorgatelabels));
            chartFontColors.Add(ChartFonts.XAxisLabels, cfg.GetColor(CfgItem.chartfontcolorxaxislabels));
            chartFontColors.Add(ChartFonts.YAxisLabels, cfg.GetColor(CfgItem.chartfontcoloryaxislabels));
            chartFontColors.Add(ChartFonts.AxisTitle, cfg.GetColor(CfgItem.chartfontcoloraxistitle));
            chartFontColors.Add(ChartFonts.AddText, cfg.GetColor(CfgItem.chartfontcoloraddtext));
            chartFontColors.Add(ChartFonts.DataLabels, cfg.GetColor(CfgItem.chartfontcolordatalabels));
            chartFontColors.Add(ChartFonts.DataGrid, cfg.GetColor(CfgItem.chartfontcolordatagrid));

            return chartFontColors;
        }
        /// <summary>
        /// Copies chart font colors from another ChartOptions through GetChartFontColor, matching
        /// the keys of existingChartFonts so fonts and colors can be paired by key.
        /// </summary>
        private Dictionary<ChartFonts, Color> existingChartFontColors(ChartOptions chartOpt)
        {
            Dictionary<ChartFonts, Color> chartFontColors = new Dictionary<ChartFonts, Color>();
            if (spc)
            {
                chartFontColors.Add(ChartFonts.GrpLabels, chartOpt.GetChartFontColor(ChartFonts.GrpLabels));
                chartFontColors.Add(ChartFonts.SpecLabels, chartOpt.GetChartFontColor(ChartFonts.SpecLabels));
                chartFontColors.Add(ChartFonts.IndLimLabels, chartOpt.GetChartFontColor(ChartFonts.IndLimLabels));
            }
            chartFontColors.Add(ChartFonts.Title1, chartOpt.GetChartFontColor(ChartFonts.Title1));
            chartFontColors.Add(ChartFonts.Title2, chartOpt.GetChartFontColor(ChartFonts.Title2));
            chartFontColors.Add(ChartFonts.Title3, chartOpt.GetChartFontColor(ChartFonts.Title3));
            chartFontColors.Add(ChartFonts.ControlLabels, chartOpt.GetChartFontColor(ChartFonts.ControlLabels));
            chartFontColors.Add(ChartFonts.GateLabels, chartOpt.GetChartFontColor(ChartFonts.GateLabels));
            chartFontColors.Add(ChartFonts.XAxisLabels, chartOpt.GetChartFontColor(ChartFonts.XAxisLabels));
            chartFontColors.Add(ChartFonts.YAxisLabels, chartOpt.GetChartFontColor(ChartFonts.YAxisLabels));
            chartFontColors.Add(ChartFonts.AxisTitle, chartOpt.GetChartFontColor(ChartFonts.AxisTitle));
            chartFontColors.Add(ChartFonts.AddText, chartOpt.GetChartFontColor(ChartFonts.AddText));
            chartFontColors.Add(ChartFonts.DataLabels, chartOpt.GetChartFontColor(ChartFonts.DataLabels));
            chartFontColors.Add(ChartFonts.DataGrid, chartOpt.GetChartFontColor(ChartFonts.DataGrid));

            return chartFontColors;
        }

        /// <summary>
        /// Reads the three table fonts (Data, StatList, StatTable) from cfg.GetFont; table styling
        /// does not depend on spc, so this always returns exactly 3 entries.
        /// </summary>
        private Dictionary<TableFonts, Font> defaultTableFonts()
        {
            Dictionary<TableFonts, Font> tableFonts = new Dictionary<TableFonts, Font>();
            tableFonts.Add(TableFonts.Data, cfg.GetFont(CfgItem.tablefontdata));
            tableFonts.Add(TableFonts.StatList, cfg.GetFont(CfgItem.tablefontstatlist));
            tableFonts.Add(TableFonts.StatTable, cfg.GetFont(CfgItem.tablefontstattable));
            return tableFonts;
        }
        /// <summary>
        /// Copies the three table fonts from another ChartOptions through GetTableFont; like
        /// defaultTableFonts it ignores spc and always returns 3 entries.
        /// </summary>
        private Dictionary<TableFonts, Font> existingTableFonts(ChartOptions chartOpt)
        {
            Dictionary<TableFonts, Font> tableFonts = new Dictionary<TableFonts, Font>();
            tableFonts.Add(TableFonts.Data, chartOpt.GetTableFont(TableFonts.Data));
            tableFonts.Add(TableFonts.StatList, chartOpt.GetTableFont(TableFonts.StatList));
            tableFonts.Add(TableFonts.StatTable, chartOpt.GetTableFont(TableFonts.StatTable));
            return tableFonts;
        }
        /// <summary>
        /// Reads the foreground color for each of the three table font kinds through cfg.GetColor,
        /// keyed by TableFonts so each color pairs with the font of the same key.
        /// </summary>
        private Dictionary<TableFonts, Color> defaultTableForeColors()
        {
            Dictionary<TableFonts, Color> tableForeColors = new Dictionary<TableFonts, Color>();
            tableForeColors.Add(TableFonts.Data, cfg.GetColor(CfgItem.tableforecolordata));
            tableForeColors.Add(TableFonts.StatList, cfg.GetColor(CfgItem.tableforecolorstatlist));
            tableForeColors.Add(TableFonts.StatTable, cfg.GetColor(CfgItem.tableforecolorstattable));
            return tableForeColors;
        }
        #endregion
    }
}
