using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio.Scripting.Display;
using JalleRio.Scripting.Engines;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>
    /// Scripting: the form a script builds (disp.newtextbox, newdropdown... in DisplayCmd), shown
    /// as the script engines show it (MasterDisplay with a pane per tab). A button click writes the
    /// user's entries back into the descriptor, where disp.getfieldvalue and disp.getresult read them.
    /// </summary>
    [Collection("ds scripting")]
    public class ScriptDisplayTests
    {
        readonly ScriptingSession session;

        public ScriptDisplayTests(ScriptingSession session)
        {
            this.session = session;
        }

        static T Display<T>(MasterDisplay display, string name) where T : Control
        {
            return All(display).OfType<IContainerDisplay>().Where(d => (d.DispContainer as FieldContainer)?.name == name).Cast<T>().Single();
        }

        [Fact]
        public void ClickedButtonWritesEveryEntryBack()
        {
            var form = new FormDescriptor();
            form.Tabs.Add(new FormPane { Text = "Lot" });
            form.Tabs.Add(new FormPane { Text = "Check" });
            var lot = new TextBoxField(false) { name = "lot", text = "Lot", value = "L1" };
            var shift = new DropDownField(new List<object> { "A", "B", null }, true) { name = "shift", value = "A", column = 1 };
            var ok = new FieldContainer(DEFieldType.CheckBox) { name = "ok", text = "Passed", row = 1 };
            var count = new NumericFieldContainer(10, 0) { name = "count", numdecimals = 1, value = "25", row = 1, column = 1 };
            form.Tabs[0].Containers.AddRange(new BaseContainer[] { lot, shift, ok, count });
            var when = new DateTimeField { name = "when", value = "2024-05-01", mindate = "2024-01-01" };
            var gauges = new ListSelectorField(new List<object> { "G1", "G2", "G3" }, true) { name = "gauges", value = new List<object> { "G2" }, column = 1 };
            var note = new FieldContainer(DEFieldType.Display) { name = "note", text = "Check the lot", row = 1, width = 2 };
            form.Tabs[1].Containers.AddRange(new BaseContainer[] { when, gauges, note });
            form.Buttons.Add(new DEButton(1, "Save"));
            form.Buttons.Add(new DEButton(2, "Cancel"));

            using (var host = new Form())
            using (var display = new MasterDisplay(form, null))
            {
                host.Controls.Add(display);
                host.Show();
                int clicks = 0;
                display.ButtonClicked += (s, e) => clicks++;

                // Opens filled from the descriptor; the spin box keeps the value within its maximum.
                Assert.Equal(new[] { "Lot", "Check" }, All(display).OfType<TabPage>().Select(t => t.Text));
                Assert.Equal("L1", Field<TextBox>(Display<TextBoxDisplay>(display, "lot"), "textBox").Text);
                ComboBox shifts = Field<ComboBox>(Display<DropDownDisplay>(display, "shift"), "cmboBox");
                Assert.Equal(new[] { "A", "B" }, shifts.Items.Cast<string>());
                Assert.Equal(ComboBoxStyle.DropDownList, shifts.DropDownStyle);
                NumericUpDown number = Field<NumericUpDown>(Display<NumericDisplay>(display, "count"), "numericBox");
                Assert.Equal(10m, number.Value);
                ListBox list = Field<ListBox>(Display<ListSelectorDisplay>(display, "gauges"), "listBox");
                Assert.Equal(new object[] { "G2" }, list.SelectedItems.Cast<object>());

                Field<TextBox>(Display<TextBoxDisplay>(display, "lot"), "textBox").Text = "L7";
                shifts.SelectedItem = "B";
                Field<CheckBox>(Display<CheckBoxDisplay>(display, "ok"), "checkBox").Checked = true;
                number.Value = 2.5m;
                Field<DateTimePicker>(Display<DateTimeDisplay>(display, "when"), "picker").Value = new DateTime(2024, 6, 2);
                list.SetSelected(0, true);
                All(display).OfType<Button>().Single(b => b.Text == "Save").PerformClick();

                Assert.Equal(1, clicks);
                Assert.Equal(1, form.ButtonClicked);
                Assert.Equal("L7", lot.value);
                Assert.Equal("B", shift.value);
                Assert.Equal(true, ok.value);
                Assert.Equal(2.5, count.value);
                Assert.Equal(new DateTime(2024, 6, 2), ((DateTime)when.value).Date);
                Assert.Equal(new object[] { "G1", "G2" }, ((IEnumerable<object>)gauges.value).ToArray());
                Assert.Equal("", note.value);
            }
        }

        [Fact]
        public void ConsoleShowsWhatTheScriptPrintsAndTheBrowserHandsBackItsPage()
        {
            var engine = new StatsEngineDebug(session.Main, true);
            var form = new FormDescriptor();
            form.Tabs.Add(new FormPane());
            var page = new BrowserContainer("") { html = "<html><body><input name='lot' value='L1'/></body></html>", column = 1 };
            form.Tabs[0].Containers.Add(new ConsoleContainer());
            form.Tabs[0].Containers.Add(page);
            form.Buttons.Add(new DEButton(1, "OK"));
            using (var host = new Form())
            using (var display = new MasterDisplay(form, engine.Console))
            {
                host.Controls.Add(display);
                host.Show();
                engine.Execute("print('3 parts checked')");
                TextBox output = Field<TextBox>(All(display).OfType<ConsoleDisplay>().Single(), "outputBox");
                Assert.True(PumpUntil(() => output.Text.Contains("3 parts checked")));

                // No web engine runs here, so the page handed back is the container's own html.
                All(display).OfType<Button>().Single().PerformClick();
                Assert.Equal("L1", BrowserContainer.GetDoc(page).DocumentNode.SelectSingleNode("//input[@name='lot']").GetAttributeValue("value", ""));
            }
        }

        [Fact]
        public void ChartKeepsItsLegendDraggableBesideTheLegendsTooltip()
        {
            JalleRio.Main.SetMain(session.Main);
            var line = new LineDescriptor { XData = new List<object> { "A", "B" } };
            line.YData.Add(new LineBarScatterDescriptor.ChtDataSet { Label = "Length", Values = new List<double?> { 10.1, 10.2 } });
            using (var display = new ChartDisplay(line))
                Assert.IsType<SelroVo.MoveObj>(display.Controls.OfType<SelroVo.ChartView>().Single().currentMouseListener);
        }

        [Fact]
        public void PaneFitsItsGridToTheContainersAndDropsThoseOutside()
        {
            var pane = new FormPane();
            var wide = new TextBoxField(false) { name = "wide", width = 3 };
            var low = new TextBoxField(false) { name = "low", row = 2 };
            pane.Containers.Add(wide);
            pane.Containers.Add(low);
            using (var display = new PaneDisplay(pane, null))
            {
                Assert.Equal(3, display.ColumnCount);
                Assert.Equal(3, display.RowCount);
                // Fewer rows drop the container below them; fewer columns clip the wide one.
                display.RowCount = 2;
                display.ColumnCount = 2;
                Assert.Equal(new[] { wide }, pane.Containers);
                Assert.Equal(2, wide.width);
                // Counts outside 1 to 9 are ignored.
                display.ColumnCount = 10;
                Assert.Equal(2, display.ColumnCount);
            }
            // A list-only drop-down without items says so rather than failing.
            Assert.Equal("The drop down was set to display only a list, but no items are present.",
                new DropDownDisplay(new DropDownField(new List<object>(), true)).GetError());
            // A drop-down with no value yet opens empty.
            using (var empty = new DropDownDisplay(new DropDownField(new List<object> { "A" }, false) { value = null }))
                Assert.Equal("", Field<ComboBox>(empty, "cmboBox").Text);
        }
    }
}
