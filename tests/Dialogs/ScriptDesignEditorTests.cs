using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Display;
using JalleRio.Scripting.Generation;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>
    /// Scripting: the editors of a design's actions, opened as the designer opens them
    /// (ActionOperations.EditAction), driven through their controls; the action they write into is
    /// what the generated script is made from.
    /// </summary>
    [Collection("ds scripting")]
    public class ScriptDesignEditorTests
    {
        readonly ScriptingSession session;

        /// <summary>
        /// Classes in the "ds scripting" collection share this session, and xUnit runs them one
        /// after another. Each class sets the global main to the session's main, since another test
        /// class may have set a different one.
        /// </summary>
        public ScriptDesignEditorTests(ScriptingSession session)
        {
            this.session = session;
            JalleRio.Main.SetMain(session.Main);
        }

        /// <summary>Opens the action's editor and hands it to drive once it is up, then clicks OK.</summary>
        List<string> Edit(ScriptAction action, Action<Control> drive, Action<Form> answer = null)
        {
            // Every form that appears while the editor is open comes to this handler, and the list
            // returned is what Answering gathered for those forms.
            return Answering(() => ActionOperations.EditAction(action, session.Main, null), f =>
            {
                if (f is ActionEditorForm)
                {
                    // The first user control in the editor form is taken as the action's own
                    // editor.
                    drive(All(f).First(c => c is UserControl));
                    // OK is what writes the controls' values into the action.
                    Click(f, "OK");
                }
                else if (answer != null)
                    answer(f);
                else
                    f.Close();
            });
        }

        [Fact]
        public void RetrievalEditorTakesThePickedPartAndCount()
        {
            var retr = new SetRetrievalSPC(session.Main.cfg);
            Edit(retr, editor =>
            {
                Field<NumericUpDown>(editor, "countBox").Value = 40;
                // Opens the part picker, which the second handler below answers. The part box
                // holds the pick only after the picker closes.
                Field<Button>(editor, "editPNBtn").PerformClick();
                Assert.Equal("SHAFT-1", Field<TextBox>(editor, "partnoBox").Text);
            }, f =>
            {
                var parts = Field<ListView>(f, "lvPN");
                parts.Items.Cast<ListViewItem>().Single(x => x.Text == "SHAFT-1").Selected = true;
                Click(f, "OK");
            });
            Assert.Equal("SHAFT-1", retr.Partno);
            Assert.Equal(40, retr.Count);
            // The generated code must carry the picked part, not just the action's property.
            Assert.Contains("SHAFT-1", ActionGenerator.GenActionCode(retr));
        }

        [Fact]
        public void SqlEditorWritesTheQueryAndPreviewsItsRows()
        {
            var query = new SQLQuery();
            // Set by the handler on the preview form. PumpUntil keeps the message loop running
            // until the preview, which runs on another thread, has opened and been read.
            string previewed = null;
            Edit(query, editor =>
            {
                Field<TextBox>(editor, "sqltextBox").Text = "select PARTNO from VSTDS";
                Field<TextBox>(editor, "resultBox").Text = "parts";
                // The preview runs the query on its own thread and shows the rows in SQLPreview.
                Field<Button>(editor, "previewBtn").PerformClick();
                Assert.True(PumpUntil(() => previewed != null));
                Field<RadioButton>(editor, "savedRdo").Checked = true;
            }, f =>
            {
                var rows = (System.Data.DataTable)Field<DataGridView>(f, "dataGridView1").DataSource;
                // Trimmed so that padding in the stored part number does not fail the comparison.
                previewed = rows.Rows[0]["PARTNO"].ToString().Trim();
                f.Close();
            });
            Assert.Equal("SHAFT-1", previewed);
            Assert.Equal("select PARTNO from VSTDS", query.Query);
            Assert.Equal("parts", query.VariableName);
            Assert.Equal(SQLQuery.SQLConnectionType.Saved, query.ConnectionMode);
            Assert.Equal("Local", query.SavedConnName);
        }

        [Fact]
        public void SqlPreviewReportsAFailingQuery()
        {
            // Constructing SQLPreview runs the query. On failure exactly one form appears, a
            // message naming the bad column, and OK dismisses it.
            List<string> seen = Answering(() => new SQLPreview("select NOSUCH from VSTDS", session.Main.ado).Dispose(), f => Click(f, "OK"));
            Assert.Contains("NOSUCH", seen.Single());
        }

        [Fact]
        public void ConditionalEditorOpensANewConditionalAsAnIf()
        {
            var cond = new Conditional(Conditional.CondType.Conditional);
            Edit(cond, editor =>
            {
                Assert.Equal("if", Field<ComboBox>(editor, "condCmbo").Text);
                // Index 3 is the while entry, as the assertions after the edit show.
                Field<ComboBox>(editor, "condCmbo").SelectedIndex = 3;
                Field<TextBox>(editor, "condBox").Text = "x < 3";
            });
            Assert.Equal(Conditional.CondType.While, cond.CType);
            Assert.StartsWith("while x < 3:", ActionGenerator.GenCondCode(cond));
        }

        [Fact]
        public void SerialSetupEditorWritesThePortSettings()
        {
            var serial = new SerialSetup();
            Edit(serial, editor =>
            {
                Field<NumericUpDown>(editor, "portNumBox").Value = 7;
                // Unticked so that the port settings below are taken instead of the system
                // defaults.
                Field<CheckBox>(editor, "useDefaultsChkBox").Checked = false;
                Field<NumericUpDown>(editor, "baudRateBox").Value = 19200;
                Field<RadioButton>(editor, "evenParityRdo").Checked = true;
                Field<RadioButton>(editor, "twoSBRdo").Checked = true;
                Field<RadioButton>(editor, "rtsHandshakeRdo").Checked = true;
                // Index 2 stands for "\r\n", as the EOLString assertion shows.
                Field<ComboBox>(editor, "eolCmbo").SelectedIndex = 2;
                // There is no COM7 here: connecting reports the failure in the incoming box.
                Field<Button>(editor, "connectBtn").PerformClick();
                Assert.Contains("Error occurred", Field<RichTextBox>(editor, "incomingBox").Text);
                Assert.Equal("Connect", Field<Button>(editor, "connectBtn").Text);
            });
            Assert.Equal(7, serial.PortNumber);
            Assert.False(serial.UseSystemDefaults);
            Assert.Equal(19200, serial.BaudRate);
            Assert.Equal("E", serial.Parity);
            Assert.Equal("2", serial.StopBits);
            Assert.Equal("Rts", serial.HandShake);
            Assert.Equal("\r\n", serial.EOLString);
        }

        [Fact]
        public void FormEditorSetsTheGridTheButtonAndTheFields()
        {
            var form = new DisplayForm();
            form.Descriptor.Tabs.Add(new FormPane());
            var browser = new BrowserContainer("http://intranet/\"x\"") { column = 1 };
            form.Descriptor.Tabs[0].Containers.Add(new FieldContainer(DEFieldType.String));
            form.Descriptor.Tabs[0].Containers.Add(browser);
            Edit(form, editor =>
            {
                Field<TextBox>(editor, "btn1Box").Text = "Done";
                Field<NumericUpDown>(editor, "rowBox").Value = 2;
                FieldEditor field = All(editor).OfType<FieldEditor>().Single();
                Field<TextBox>(field, "nameBox").Text = "lot number";
                Field<TextBox>(field, "textBox").Text = "Lot";
                BrowserEditor web = All(editor).OfType<BrowserEditor>().Single();
                Assert.Equal("http://intranet/\"x\"", Field<TextBox>(web, "urlBox").Text);
                // The quotes typed around the placeholder are dropped on save, and the stored url
                // keeps only the placeholder.
                Field<TextBox>(web, "urlBox").Text = "http://intranet/\"{{{lot}}}\"";
                // The new row's two cells offer to add a field.
                Assert.Equal(2, All(editor).OfType<EmptyControl>().Count());
            });
            Assert.Equal(new[] { "Done" }, form.Descriptor.Buttons.Select(b => b.text));
            var lot = (FieldContainer)form.Descriptor.Tabs[0].Containers[0];
            // The space in the typed name becomes an underscore, so "lot number" is stored as
            // lot_number.
            Assert.Equal("lot_number", lot.name);
            Assert.Equal("Lot", lot.text);
            Assert.Equal("http://intranet/{{{lot}}}", browser.url);
        }

        [Fact]
        public void BrowserEditorKeepsUrlAndHtmlApart()
        {
            var bc = new BrowserContainer("http://a/") { html = "" };
            using (var editor = new BrowserEditor(bc))
            {
                // Choosing HTML empties the url and disables its box. Switching back restores the
                // old url, so the editor holds it aside in the meantime, and the html stays empty.
                Field<RadioButton>(editor, "htmlRdo").Checked = true;
                Assert.Equal("", bc.url);
                Assert.False(Field<TextBox>(editor, "urlBox").Enabled);
                Field<RadioButton>(editor, "urlRdo").Checked = true;
                Assert.Equal("http://a/", bc.url);
                Assert.Equal("", bc.html);
            }
        }

        [Fact]
        public void FileImportSettingsSurviveASaveAndReload()
        {
            string folder = Path.Combine(session.Db.Folder, "import");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "gauge.fiw");
            // Deleting a file that does not exist does not throw. With no file present, the
            // constructor starts from the defaults, which hold a single FeatureDataSPC.
            File.Delete(path);
            var config = new FileImportConfig(path);
            Assert.IsType<FeatureDataSPC>(config.Features.Single());
            config.Delimiter = "\t";
            config.FileOperation = FileImportConfig.FileOperationType.move;
            config.MoveFileLocation = "/data/done";
            config.Trace[3] = "C4";
            ((FeatureDataSPC)config.Features[0]).Data.AddRange(new[] { "B2", "B3" });
            // An empty exponent is saved as absent and reads back as null.
            config.Features.Add(new FeatureStdSPC { Label = "limits", Partno = "A1", Exponent = "" });
            config.WriteToFile();

            var back = new FileImportConfig(path);
            Assert.Equal("\t", back.Delimiter);
            Assert.Equal(FileImportConfig.FileOperationType.move, back.FileOperation);
            Assert.Equal("/data/done", back.MoveFileLocation);
            Assert.Equal("C4", back.Trace[3]);
            Assert.Equal(new[] { "B2", "B3" }, ((FeatureDataSPC)back.Features[0]).Data);
            Assert.Equal("A1", ((FeatureStdSPC)back.Features[1]).Partno);
            Assert.Null(((FeatureStdSPC)back.Features[1]).Exponent);

            // Fewer features or traces saved over more leave none of the old ones behind.
            back.Features.RemoveAt(1);
            back.Trace.Remove(3);
            back.WriteToFile();
            Assert.Single(new FileImportConfig(path).Features);
            Assert.False(new FileImportConfig(path).Trace.ContainsKey(3));
            // An empty path throws exactly Exception, since Assert.Throws does not accept a
            // derived type.
            Assert.Throws<Exception>(() => new FileImportConfig(""));
        }

        [Fact]
        public void OpcEditorShowsItsTagsAndTheBrowserSaysNoServerAnswers()
        {
            var opc = new OPC { Host = "localhost", ProgID = "Kepware.KEPServerEX.V6" };
            opc.Tags.Add("Channel1.Device1.Tag1");
            List<string> seen = Edit(opc, editor =>
            {
                var tags = Field<DataGridView>(Field<UserControl>(editor, "tagReader"), "tagView");
                Assert.Equal(new object[] { "Channel1.Device1.Tag1", "", -1 }, tags.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                // No server answers, so the browser shows its warning and leaves the tree empty.
                Field<Button>(editor, "connectBtn").PerformClick();
                var browser = Field<UserControl>(editor, "tagBrowser");
                Assert.True(Field<Label>(browser, "warningLabel").Visible);
                Assert.Empty(Field<TreeView>(browser, "opcTree").Nodes);
            }, f => Click(f, "OK"));
            // Exactly two forms were seen. The second is a message that carries both the failed
            // read and the unreachable host.
            Assert.Contains(": Failed to read value.", seen.Skip(1).Single());
            Assert.Contains("is not reachable", seen[1]);
            // The failed connect leaves the action's tag list as it was.
            Assert.Equal(new[] { "Channel1.Device1.Tag1" }, opc.Tags);
        }
    }
}
