using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JalleRio;
using SelroVo;
using Xunit;

namespace Tests.Charts
{
    /// <summary>
    /// The mouse helpers as the charts use them, driven by mouse events on the chart view: the data tooltip on a
    /// control chart filled by BelsavelSupport (nearest subgroup, its note, the clicked index), the note, value and
    /// alarm pop-ups on labels of the chart's table, the hover hint, and dragging added text. The window is never
    /// shown, so a pop-up's Enabled (its open flag) is checked rather than Visible.
    /// </summary>
    public class ToolTipTests
    {
        static readonly ControlChartHost host = Make();

        // Subgroup means 2.5, 4, 4; the second subgroup carries a note.
        static ControlChartHost Make()
        {
            var h = new ControlChartHost("cc_tips");
            Assert.True(new SPCStandard(h.Db.Ado, h.Cfg, false) { PartNo = "SHAFT", SubGroupSize = 4, NumDecimals = 2 }.StoreStandard());
            double[][] subgroups = { new[] { 1.0, 2, 3, 4 }, new[] { 2.0, 4, 4, 6 }, new[] { 3.0, 3, 5, 5 } };
            for (int i = 0; i < subgroups.Length; i++)
            {
                var d = new SPCData(h.Db.Ado, h.Cfg) { PartNo = "SHAFT", Datetime = DateTime.Today.AddDays(-1).AddMinutes(i).ToString("yyyyMMddHHmmss") };
                for (int j = 0; j < 4; j++) d.SetData(j + 1, subgroups[i][j]);
                if (i == 1) d.Note = "tool changed";
                Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            }
            return h;
        }

        /// <summary>A control chart filling an 800 x 600 window, filled by BelsavelSupport and drawn once.</summary>
        static SPCTimeVariableControlChart Chart()
        {
            var chart = new SPCTimeVariableControlChart { Dock = DockStyle.Fill };
            var form = new Form { ClientSize = new Size(800, 600) };
            form.Controls.Add(chart);
            new BelsavelSupport(host.Main, true, null).InitializeChart(form, chart, ChartType.SpcControlChart,
                host.Family(true, ChartType.SpcControlChart, "SHAFT"), host.Options(true), new StatisticsList(), new DataGridView(), false, new Size(800, 600), false);
            chart.RenderToBitmap().Dispose();
            return chart;
        }

        /// <summary>A mouse event as the view gets it from Windows Forms.</summary>
        static void Mouse(Control view, string handler, PointF at, MouseButtons button = MouseButtons.Left)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { new MouseEventArgs(button, 1, (int)at.X, (int)at.Y, 0) });
        }

        static PointF Centre(GraphObj drawn)
        {
            Rectangle2D r = drawn.GetBoundingBox();
            return new PointF((float)(r.X + r.Width / 2), (float)(r.Y + r.Height / 2));
        }

        [Fact]
        public void DataToolTipShowsTheNearestSubgroupWithItsNote()
        {
            SPCTimeVariableControlChart chart = Chart();
            TimeSimpleDataset means = chart.PrimaryChart.ProcessVariableData.PlotTimeSimpleDataset;
            PointF second = chart.PrimaryChart.PPhysTransform1.PhysToDevice(means.XData[1], means.YData[1]);
            SPCDataToolTip tip = chart.PrimaryChart.Datatooltip;

            Mouse(chart, "OnMouseDown", new PointF(second.X + 2, second.Y + 1));
            // Two decimals more than the y axis labels (one decimal on the axis over the limits 1.3 to 5.7).
            Assert.EndsWith(", 4.000\ntool changed", tip.TextTemplate.TextString);
            Assert.Equal(1, chart.ChartData.ClickIndex);
            Mouse(chart, "OnMouseUp", second);
            Assert.False(tip.TooltipActive);

            // A press far from every point clears the clicked index.
            Mouse(chart, "OnMouseDown", new PointF(5, 5));
            Assert.Equal(-1, chart.ChartData.ClickIndex);
        }

        [Fact]
        public void NotesToolTipOpensTheNoteAndWritesTheEditBackOnTheNextPress()
        {
            SPCTimeVariableControlChart chart = Chart();
            // As the chart's notes row does: a short "Note" cell holding the subgroup's note, registered with the tooltip.
            NotesLabel cell = chart.ChartTable.AddNotesItem(NotesToolTip.DefaultShortStringYes, chart.ChartData.GetNotesString(1), 0.05, ChartObj.CENTERJUST);
            cell.StringIndex = 1;
            NotesToolTip notes = chart.ChartData.NotesToolTips;
            notes.SetChartObjComponent(chart);
            notes.NotesString = new StringArray(new[] { "first note", "tool changed", "" });
            notes.AddNotesObject(cell);
            notes.SetEnable(true);
            chart.MouseListeners.AddMouseListener(notes);
            chart.RenderToBitmap().Dispose();

            // A release in mouse-down mode, with no note hit before it, has nothing to write back.
            notes.ToolTipMode = NotesToolTip.MOUSEDOWN_TOOLTIP;
            Mouse(chart, "OnMouseUp", new PointF(5, 595));
            Assert.Equal("first note", notes.NotesString[0]);
            notes.ToolTipMode = NotesToolTip.MOUSETOGGLE_TOOLTIP;

            Mouse(chart, "OnMouseDown", Centre(cell));
            Assert.True(notes.NotesRichTextBox.Enabled);
            Assert.Equal("tool changed", notes.NotesRichTextBox.Text);
            Assert.Contains(notes.NotesRichTextBox, chart.Controls.Cast<Control>());

            notes.NotesRichTextBox.Text = "";
            // Copy on the cleared note leaves the clipboard as it was.
            Clipboard.SetText("kept");
            Mouse(notes.NotesRichTextBox, "OnMouseDown", new PointF(2, 2), MouseButtons.Right);
            notes.NotesRichTextBox.ContextMenuStrip.Items["CopyClip"].PerformClick();
            Assert.Equal("kept", Clipboard.GetText());
            Mouse(chart, "OnMouseDown", new PointF(5, 595));
            Assert.False(notes.NotesRichTextBox.Enabled);
            Assert.Equal("", notes.NotesString[1]);
            Assert.Equal(NotesToolTip.DefaultShortStringNo, cell.ShortString);
        }

        [Fact]
        public void ValueToolTipShowsTheSamplesOfAMeanCellUntilTheButtonIsReleased()
        {
            SPCTimeVariableControlChart chart = Chart();
            NotesLabel cell = chart.ChartTable.AddTTStringItem("4.00", "2\r\n4\r\n4\r\n6");
            SPCGenericToolTip values = chart.ChartData.XBarToolTips;
            values.SetChartObjComponent(chart);
            values.AddTTObject(cell);
            values.SetEnable(true);
            values.ToolTipMode = SPCGenericToolTip.MOUSEDOWN_TOOLTIP;
            chart.MouseListeners.AddMouseListener(values);
            chart.RenderToBitmap().Dispose();

            Mouse(chart, "OnMouseDown", Centre(cell));
            Assert.Equal("2\n4\n4\n6", values.CARichTextBox.Text.Replace("\r\n", "\n"));
            Assert.True(values.CARichTextBox.Enabled);
            Mouse(chart, "OnMouseUp", Centre(cell));
            Assert.False(values.CARichTextBox.Enabled);

            // A press beside the cell shows nothing.
            Mouse(chart, "OnMouseDown", new PointF(5, 595));
            Assert.False(values.CARichTextBox.Enabled);
        }

        [Fact]
        public void AlarmStatusToolTipTogglesTheAlarmTextOfAnAlarmCell()
        {
            SPCTimeVariableControlChart chart = Chart();
            NotesLabel cell = chart.ChartTable.AddTTStringItem(AlarmStatusToolTip.DefaultShortStringYes, "X above control limit");
            AlarmStatusToolTip alarms = chart.ChartData.AlarmStatusToolTips;
            alarms.SetChartObjComponent(chart);
            // A label that is not a notes cell is passed over.
            alarms.AddAlarmStatusObject(new NumericLabel());
            alarms.AddAlarmStatusObject(cell);
            alarms.SetEnable(true);
            chart.MouseListeners.AddMouseListener(alarms);
            chart.RenderToBitmap().Dispose();

            Mouse(chart, "OnMouseDown", Centre(cell));
            Assert.Equal("X above control limit", alarms.AlarmStringTextBox.Text);
            Assert.True(alarms.AlarmStringTextBox.Enabled);
            Mouse(chart, "OnMouseUp", Centre(cell));
            Assert.True(alarms.AlarmStringTextBox.Enabled);
            Mouse(chart, "OnMouseDown", Centre(cell));
            Assert.False(alarms.AlarmStringTextBox.Enabled);
        }

        [Fact]
        public void HoverToolTipShowsItsHintOnlyWhileTheMouseIsOverTheObject()
        {
            var view = new ChartView { Size = new Size(400, 300) };
            // A legend as the script displays' charts make it: placed in normalized units, with no transform given.
            var legend = new StandardLegend(0.1, 0.1, new ChartAttribute(Color.Black), 1);
            legend.AddLegendItem("Legend", ChartSymbol.SQUARE, new ChartAttribute(Color.Blue), new Font("Arial", 10));
            view.AddChartObject(legend);
            var hover = new HoverToolTip(view) { ToolTipText = "Drag to different location", selectedPlotObj = legend };
            hover.SetEnable(true);
            view.SetCurrentMouseListener(hover);
            view.RenderToBitmap().Dispose();

            Mouse(view, "OnMouseMove", Centre(legend), MouseButtons.None);
            Assert.Equal("Drag to different location", hover.GetTextTemplate().TextString);
            Mouse(view, "OnMouseMove", new PointF(390, 290), MouseButtons.None);
            Assert.Equal("", hover.GetTextTemplate().TextString);
        }

        [Fact]
        public void DraggingAddedTextMovesItAndItsStoredPosition()
        {
            var view = new ChartView { Size = new Size(800, 600) };
            var text = new StringLabel(new CartesianCoordinates(), new Font("Arial", 10), "Added", 200, 300, PhysicalTransform.DEV_POS);
            view.GetAddTextObjectsArrayList().Add(text);
            var entry = new Dictionary<string, object> { { "Name", "T1" }, { "X", 0.25 }, { "Y", 0.5 }, { "OptText", "True" } };
            view.AddTextList.Add(entry);
            var move = new MoveAddText(view, MouseButtons.Left);
            move.SetChartObjScale(new CartesianCoordinates());
            move.SetEnable(true);
            view.AddMouseListener(move);
            view.RenderToBitmap().Dispose();

            PointF from = Centre(text);
            Mouse(view, "OnMouseDown", from);
            Mouse(view, "OnMouseMove", new PointF(from.X + 40, from.Y));
            Mouse(view, "OnMouseUp", new PointF(from.X + 80, from.Y));

            Assert.Equal(280, text.location.X, 6);
            Assert.Equal(300, text.location.Y, 6);
            Assert.Equal(0.35, (double)entry["X"], 6);
            Assert.Equal(0.5, (double)entry["Y"], 6);
        }
    }
}
