using System.Collections.Generic;
using System.IO;
using System.Linq;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Scripting.Base;
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Display;
using JalleRio.Scripting.Engines;
using JalleRio.Scripting.Generation;
using Tests.Support;
using Xunit;

namespace Tests.Stats
{
    /// <summary>Script designs, the Python generated from them, their storage and code completion.</summary>
    public class ScriptDesignTests
    {
        /// <summary>
        /// Builds a Gen1 design with most action kinds. Some values must still become valid Python:
        /// a quote inside a caption, a space in a device name and a tag that starts with a digit.
        /// </summary>
        static ScriptDesign Gen1()
        {
            ScriptDesign design = ScriptDesign.DefaultGen1();
            List<ScriptAction> actions = design.Stages[0].Actions;
            actions.Add(new SetRetrievalSPC { Partno = "SHAFT-1", Count = 25, PeriodStr = "0|0|0|0", Filter = "" });
            actions.Add(new SQLQuery { Query = "select * from VDATA where PARTNO = '{{{part}}}'", VariableName = "rows" });
            var outer = new Conditional(Conditional.CondType.If) { CText = "rows is not None" };
            var inner = new Conditional(Conditional.CondType.For) { CText = "i in range(3)" };
            // The custom code brings its own indented line and sits inside a For inside an If; the
            // compile check covers how its lines end up indented.
            inner.Actions.Add(new CustomCode { Code = "if i:\n    z = i" });
            outer.Actions.Add(inner);
            actions.Add(outer);
            var form = new DisplayForm();
            form.Descriptor.Tabs.Add(new FormPane());
            form.Descriptor.Tabs[0].Containers.Add(new TextBoxField(false) { name = "lot", text = "Lot \"A\"", value = "L1" });
            form.Descriptor.Buttons.Add(new DEButton(1, "OK"));
            actions.Add(form);
            var mt = new MTConnect { Host = "agent.example" };
            mt.Items.Add(new MTConnect.MTItems("dev-1", "x1"));
            mt.Items.Add(new MTConnect.MTItems("dev 2", "y1"));
            actions.Add(mt);
            actions.Add(new SerialSetup());
            actions.Add(new OPC { ProgID = "Srv.1", Tags = { "a.b", "1c" } });
            return design;
        }

        [Fact]
        public void GeneratedScriptCompilesAndSurvivesSerialization()
        {
            ScriptDesign design = Gen1();
            string code = ScriptGenerator.Generate(design);
            List<CompileError> errors;
            Assert.True(PyCompiler.ValidCode(code, out errors));
            Assert.Contains("lot = disp.getfieldvalue(\"lot\")", code);

            // The generated script must be identical after a round trip through the storage text;
            // the Gen2 case below uses the other Serialize flag value.
            ScriptDesign back = ScriptStorage.Deserialize(ScriptStorage.Serialize(design, true));
            Assert.Equal(code, ScriptGenerator.Generate(back));

            ScriptDesign gen2 = ScriptDesign.DefaultGen2();
            ((CustomCode)gen2.Stages[0].Actions[0]).Code = "a = 1";
            // A Gen2 design generates exactly its custom code, with nothing added around it.
            Assert.Equal("a = 1", ScriptGenerator.Generate(ScriptStorage.Deserialize(ScriptStorage.Serialize(gen2, false))));
        }

        [Fact]
        public void LineBreaksBackslashesAndListValuesAreQuoted()
        {
            ScriptDesign design = ScriptDesign.DefaultGen1();
            var form = new DisplayForm();
            form.Descriptor.Tabs.Add(new FormPane());
            form.Descriptor.Tabs[0].Containers.Add(new TextBoxField(false) { name = "lot", text = "Lot\nC:\\temp" });
            form.Descriptor.Tabs[0].Containers.Add(new TextBoxField(false) { name = "lots", value = new List<object> { "L1", "L2" } });
            form.Descriptor.Buttons.Add(new DEButton(1, "OK"));
            design.Stages[0].Actions.Add(form);
            string code = ScriptGenerator.Generate(design);
            List<CompileError> errors;
            Assert.True(PyCompiler.ValidCode(code, out errors));
            // The newline becomes an escape and the backslash is doubled, so the literal stays on
            // one Python line.
            Assert.Contains(".text = \"Lot\\nC:\\\\temp\"", code);
            // List values become a Python list of triple-quoted strings.
            Assert.Contains(".value = [\"\"\"L1\"\"\", \"\"\"L2\"\"\"]", code);

            // A serial write keeps its line ends as escapes, written once.
            Assert.Contains(".write(\"P\\r\\n\")", ActionGenerator.GenDeviceProfileCode(new RS232DeviceProfile { WriteTo = "P\r\n" }, false));
        }

        [Fact]
        public void BrokenDesignGivesAScriptOfCommentsOnly()
        {
            // A Gen2 design without its custom code action: the error text becomes comments.
            string code = ScriptGenerator.Generate(new ScriptDesign { Version = ScriptDesign.DesignVersion.Gen2 });
            // Every line of the error script starts with '#', which is why it still compiles.
            Assert.StartsWith("#Error generating script: ", code);
            List<CompileError> errors;
            Assert.True(PyCompiler.ValidCode(code, out errors));
            // Deserialize throws on empty text, while reading from the table reports the error
            // inside the design.
            Assert.Throws<System.Exception>(() => ScriptStorage.Deserialize(""));
        }

        [Fact]
        public void DesignsAreStoredInTheScriptTable()
        {
            var db = new TestDb("sb_scriptstore");
            HSICfg cfg = CfgTables.Create(db, TableName.Hsiscripts, TableName.Hsirpt);
            ScriptDesign design = ScriptDesign.DefaultGen2();
            design.Name = "Check lot";
            ((CustomCode)design.Stages[0].Actions[0]).Code = "x = 1";
            // The editor name is kept as the design's last editor.
            ScriptStorage.Store(db.Ado, cfg, "SPC MANAGER", design, DesignType.Inspection);

            ScriptDesign back = ScriptStorage.Get(db.Ado, cfg, DesignType.Inspection, "Check lot");
            Assert.Equal("x = 1", ScriptGenerator.Generate(back));
            Assert.Equal("SPC MANAGER", back.Metadata.LastEditor);
            Assert.Equal(new[] { "Check lot" }, ScriptStorage.GetNames(db.Ado, cfg, DesignType.Inspection));
            // Names are listed per design type.
            Assert.Empty(ScriptStorage.GetNames(db.Ado, cfg, DesignType.Dashboard));
            Assert.False(ScriptStorage.IsLocked(db.Ado, cfg, "Check lot", DesignType.Inspection));
            ScriptStorage.SetLock(db.Ado, cfg, "Check lot", DesignType.Inspection, true);
            Assert.True(ScriptStorage.Get(db.Ado, cfg, DesignType.Inspection, "Check lot").Metadata.Locked);
            // A design is listed among the users of its own name.
            Assert.Contains("Check lot", ScriptStorage.UsedBy(db.Ado, cfg, DesignType.Inspection, "Check lot"));

            // Unreadable stored text gives a design carrying the error, not an exception.
            db.Run("UPDATE HSISCRIPTS SET HSISCRIPT = '{broken'", db.Name);
            Assert.StartsWith("Error reading script 'Check lot'", ScriptStorage.Get(db.Ado, cfg, DesignType.Inspection, "Check lot").Error);
            ScriptStorage.Delete(db.Ado, cfg, DesignType.Inspection, "Check lot");
            // After deletion Get gives null, not a design carrying an error.
            Assert.Null(ScriptStorage.Get(db.Ado, cfg, DesignType.Inspection, "Check lot"));
        }

        [Fact]
        public void CompletionOffersMembersWithTheirDocumentation()
        {
            var completion = new AutoFillManager(StatsEngineBase.GetTypes(true));
            // Only the one type name starting with "st" is offered.
            Assert.Equal(new[] { "statspc" }, completion.GetSuggestions("x = st").Select(x => x.ToString()));
            CommandDocumentation exists = completion.GetSuggestions("file.").Single(x => x.Name == "exists");
            Assert.Equal("exists(filepath)", exists.SignatureString());
            Assert.StartsWith("Checks to see if the file exists", exists.Description);
            // Text after '#' is a comment: no suggestions at all, and null rather than an empty
            // list.
            Assert.Null(completion.GetSuggestions("# file."));

            // HC.xml ships beside the library; a missing file gives no documentation.
            Dictionary<string, ClassDocumentation> docs = DocumentationParser.GenerateClassDocumentationDict(
                Path.Combine(Path.GetDirectoryName(typeof(AutoFillManager).Assembly.Location), "HC.xml"));
            // The parameter name read from the XML is the one shown in the signature above.
            Assert.Contains(docs["FileHandler"].Members, x => x.Name == "exists" && x.ParameterList.Single().Name == "filepath");
            Assert.Null(DocumentationParser.GenerateClassDocumentationDict("missing.xml"));
        }
    }
}
