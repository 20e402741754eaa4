using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JalleRio;
using JalleRio.ImportExport.Data;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>Tab and XML data files written, read and imported.</summary>
    public class DataFileTests
    {
        /// <summary>
        /// Records errors and the preview total. It agrees to every prompt and answers Replace to
        /// each duplicate, counting them.
        /// </summary>
        class UI<T> : IImportUI<T> where T : StandardKey
        {
            public readonly List<string> Errors = new List<string>();
            public int Previewed, Duplicates;
            public void DisplayMessage(string message) { }
            public void DisplayImportErrors(List<string> errors) { Errors.AddRange(errors); }
            public void UpdateCount(int count, TimeSpan elapsed, bool completed) { }
            public bool DisplayImportCount(Dictionary<T, int> importCount, int total, bool isPreview) { if (isPreview) Previewed = total; return true; }
            public bool PromptCreateStandards(T[] standards) { return true; }
            public Tuple<DuplicateAction, bool> PromptHandleDuplicateAction(string recordKey) { Duplicates++; return Tuple.Create(DuplicateAction.Replace, true); }
        }

        /// <summary>
        /// Also keeps the missing defect names it was asked to create.
        /// </summary>
        class DmsUI : UI<DMSPartProcKey>, IDMSDefectImportUI
        {
            public string[] Created;
            public bool PromptCreateDefects(IEnumerable<string> missingDefects) { Created = missingDefects.ToArray(); return true; }
        }

        static readonly ECATCache None = new ECATCache();
        /// <summary>
        /// Defect 7, Scratch, is shared by the writers, the readers and the DMS import.
        /// </summary>
        static readonly DefectCache Defects = new DefectCache(new DMDLEntry { ID = 7, Description = "Scratch" });
        static readonly List<int> Traces = new List<int> { 1, 2, 3, 4, 5, 6 };

        /// <summary>
        /// xUnit makes a new instance for each test, so each test builds these again.
        /// </summary>
        readonly TestDb db = new TestDb("datafiles");
        readonly HSICfg cfg;
        readonly DRANERELMain main;

        public DataFileTests()
        {
            // The tables that the imports, retrievers and audit write to or read from.
            cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vmon, TableName.Vmon_aux, TableName.Tracemst,
                TableName.Eventca, TableName.Cause, TableName.Action, TableName.Audittrl, TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, TableName.Dmdl, TableName.Event);
            main = new DRANERELMain(db.Ado, cfg, new HSIUser(db.Ado, 1, db.Settings.ConfigTableName), null, null, db.Settings, null);
        }

        static SPCRecord Subgroup(int minute, params double?[] values)
        {
            // Each note is "n" plus the minute, which tells records apart after reading. Trace 2
            // is set to "B".
            var r = new SPCRecord { PartNumber = "SHAFT-1", DateTime = new DateTime(2024, 5, 15, 10, minute, 0), SubgroupSize = values.Length, Data = values.ToList(), NoteContents = "n" + minute };
            r.Trace[2] = "B";
            return r;
        }

        static DMSRecord Tally()
        {
            var r = new DMSRecord { PartNumber = "BOX", Process = "PAINT", DateTime = new DateTime(2024, 5, 15, 10, 30, 0), SampleSize = 50, EventShort = "A", NoteContents = "dn", SumDefects = 3 };
            r.Defects.Add(new DefectEntry { Id = 7, Count = 3 });
            r.Trace[1] = "OP1";
            return r;
        }

        string Write<T>(string name, Func<Stream, IDataRecordWriter<T>> writer, params T[] records) where T : DataRecord
        {
            string file = Path.Combine(db.Folder, name);
            using (var w = writer(File.Create(file)))
            {
                w.BeginArchive(cfg, Traces.Select(x => "T" + x).ToList());
                w.AddRecords(records);
                w.EndArchive();
            }
            return file;
        }

        [Fact]
        public void ImportManagersStoreWrittenFiles()
        {
            // The last import argument places the data columns: 2 + Traces.Count = 8 here.
            // SPCTabReader.DATACOLNOTUSED in that place skips them.
            string spcFile = Write("spc.txt", s => new SPCTabWriter(s, 3, Traces, None, None, None), Subgroup(30, 10.1, 10.3, 9.9), Subgroup(40, 10, 10.2, 10.4));
            var spcUI = new UI<SPCStandardKey>();
            var spcImport = new SPCTabImportManager(main, "8192|0|0|0", new Dictionary<SPCStandardKey, bool> { { new SPCStandardKey("SHAFT-1"), true } }, spcUI, spcFile, 3, 2 + Traces.Count);
            spcImport.Preview();
            Assert.Equal(2, spcUI.Previewed);
            // A standard deselected in the choice is not counted.
            var skipUI = new UI<SPCStandardKey>();
            new SPCTabImportManager(main, "8192|0|0|0", new Dictionary<SPCStandardKey, bool> { { new SPCStandardKey("SHAFT-1"), false } }, skipUI, spcFile, 3, 2 + Traces.Count).Preview();
            // Deselecting the standard leaves nothing to count.
            Assert.Equal(0, skipUI.Previewed);
            Assert.True(spcImport.Validate(CancellationToken.None));
            Assert.True(spcImport.Start(CancellationToken.None));
            // Sorted by date, index 0 is the 10:30 subgroup and index 1 the 10:40 one.
            var stored = new SPCRecordDBReader(db.Ado).Read(new SPCSqlGenerator(db.Ado, cfg).Emit()).OrderBy(x => x.DateTimeDBStr).ToList();
            Assert.Equal(new double?[] { 10, 10.2, 10.4 }, stored[1].Data);
            Assert.Equal("B", stored[0].Trace[2]);

            string dmsFile = Write("dms.xml", s => new DMSXmlWriter(s, Defects), Tally());
            var dmsUI = new DmsUI();
            var dmsImport = new DMSXmlImportManager(main, "8192|0|0|0", new Dictionary<DMSPartProcKey, bool> { { new DMSPartProcKey("BOX", "PAINT"), true } }, dmsUI, dmsFile);
            Assert.True(dmsImport.Validate(CancellationToken.None));
            // Scratch is not in the database yet, so Validate asks to create it.
            Assert.Equal(new[] { "Scratch" }, dmsUI.Created);
            Assert.True(dmsImport.Start(CancellationToken.None));
            // A second import finds the same key and replaces the record (and audits the old one).
            Assert.True(dmsImport.Start(CancellationToken.None));
            // The first Start finds no duplicate. Only the second asks, once.
            Assert.Equal(1, dmsUI.Duplicates);
            var tally = new DMSSingleRecordRetriever(db.Ado, cfg) { IncludeNote = true }.Retrieve(new DMSPartProcKey("BOX", "PAINT"), "2024051510300000");
            Assert.Equal("Scratch", new DMDLManager(db.Ado, cfg).GetDefect(tally.Defects.Single().Id).Description);
            Assert.Equal("dn", tally.NoteContents);
            // The single audit row is the replaced record.
            Assert.Equal("1", db.Ado.ExecuteScalarString("Select Count(*) From " + db.Settings.AuditTableName));
        }

        [Fact]
        public void ReadersTakeBackWhatTheWritersWrote()
        {
            // The null value must survive both the XML and the tab format.
            var subgroup = Subgroup(30, 10.1, null, 9.9);
            string xml = Write("spc.xml", s => new SPCXmlWriter(s, None, None, None), subgroup);
            var fromXml = new SPCXmlReader(None, None, None).ReadRecords(xml).Single();
            Assert.Equal(subgroup.Data, fromXml.Data);
            Assert.Equal("n30", fromXml.NoteContents);
            // The size counts the null value as well: 3.
            Assert.Equal(3, fromXml.SubgroupSize);
            // Records written back to back, without line breaks between them, are all read.
            string two = Write("spc2.xml", s => new SPCXmlWriter(s, None, None, None), subgroup, Subgroup(31, 10.3));
            // Removes the whitespace between tags.
            File.WriteAllText(two, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(two), @">\s+<", "><"));
            Assert.Equal(new[] { "n30", "n31" }, new SPCXmlReader(None, None, None).ReadRecords(two).Select(x => x.NoteContents));

            string tab = Write("spc.txt", s => new SPCTabWriter(s, 3, Traces, None, None, None), subgroup);
            var fromTab = new SPCTabReader(Traces, None, None, None, 3, 2 + Traces.Count).Import(tab).Single();
            Assert.Equal(subgroup.Data, fromTab.Data);
            Assert.Equal(subgroup.DateTime, fromTab.DateTime);
            // Without data columns, the traces are still read.
            Assert.Equal("B", new SPCTabReader(Traces, None, None, None, 3, SPCTabReader.DATACOLNOTUSED).Import(tab).Single().Trace[2]);

            string dms = Write("dms.txt", s => new DMSTabWriter(s, Traces, Defects), Tally());
            var tally = new DMSTabReader(Traces, 3 + Traces.Count + 4).ReadRecords(dms, Defects).Single();
            Assert.Equal("A", tally.EventShort);
            Assert.Equal("OP1", tally.Trace[1]);
            Assert.Equal(3, tally.Defects.Single(x => x.Id == 7).Count);
        }

        [Fact]
        public void MalformedLinesAreRefused()
        {
            string file = Write("spc.txt", s => new SPCTabWriter(s, 3, Traces, None, None, None), Subgroup(30, 10.1, 10.3, 9.9));
            File.AppendAllText(file, "SHAFT-1\tnot a date\t\t\t\t\t\t\t1\t2\t3\t\t\t\tFalse\t0\t0\t3\t\r\n");
            var ui = new UI<SPCStandardKey>();
            var import = new SPCTabImportManager(main, "8192|0|0|0", new Dictionary<SPCStandardKey, bool> { { new SPCStandardKey("SHAFT-1"), true } }, ui, file, 3, 2 + Traces.Count);
            // The bad line makes Start return false with one error. The good subgroup is still
            // stored, leaving one VDATA row.
            Assert.False(import.Start(CancellationToken.None));
            Assert.Single(ui.Errors);
            Assert.Equal("1", db.Ado.ExecuteScalarString("Select Count(*) From VDATA"));

            var reader = new DMSTabReader(Traces, 3 + Traces.Count + 4);
            // A short DMS line throws a plain Exception.
            Assert.Throws<Exception>(() => reader.LineToRecord("BOX\t\t05/15/2024 10:30:00.000", Defects));
        }
    }
}
