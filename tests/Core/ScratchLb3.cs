using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using JalleRio;
using JalleRio.ImportExport.Data;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    public class ScratchLb3
    {
        static void W(string s) { File.AppendAllText("/tmp/lb_out.txt", s + "\n"); }
        static void T(Action a) { try { a(); } catch (Exception e) { W("EXC " + e); } }

        class UI : IDMSDefectImportUI
        {
            public void DisplayMessage(string message) => W("ui msg " + message);
            public void DisplayImportErrors(List<string> errors) => W("ui errors " + string.Join(" / ", errors));
            public void UpdateCount(int count, TimeSpan elapsed, bool completed) { }
            public bool DisplayImportCount(Dictionary<DMSPartProcKey, int> c, int total, bool isPreview) { W("ui count " + total + " " + isPreview + " " + string.Join(",", c.Select(x => x.Key.FormatStr() + "=" + x.Value))); return true; }
            public bool PromptCreateStandards(DMSPartProcKey[] s) => true;
            public Tuple<DuplicateAction, bool> PromptHandleDuplicateAction(string k) { W("ui dup " + k); return Tuple.Create(DuplicateAction.Replace, true); }
            public bool PromptCreateDefects(IEnumerable<string> m) { W("ui create " + string.Join(",", m)); return true; }
        }
        class SUI : IImportUI<SPCStandardKey>
        {
            public void DisplayMessage(string message) => W("sui msg " + message);
            public void DisplayImportErrors(List<string> errors) => W("sui errors " + string.Join(" / ", errors));
            public void UpdateCount(int count, TimeSpan elapsed, bool completed) { }
            public bool DisplayImportCount(Dictionary<SPCStandardKey, int> c, int total, bool isPreview) { W("sui count " + total + " " + isPreview + " " + string.Join(",", c.Select(x => x.Key.FormatStr() + "=" + x.Value))); return true; }
            public bool PromptCreateStandards(SPCStandardKey[] s) => true;
            public Tuple<DuplicateAction, bool> PromptHandleDuplicateAction(string k) { W("sui dup " + k); return Tuple.Create(DuplicateAction.Replace, false); }
        }

        [Fact]
        public void Files()
        {
            var db = new TestDb("lbscratch3");
            var cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vmon, TableName.Vmon_aux, TableName.Tracemst, TableName.Eventca, TableName.Cause, TableName.Action, TableName.Audittrl,
                TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, TableName.Dmdl, TableName.Event);
            var empty = new ECATCache();
            var traces = cfg.DefinedTrace(false);
            W("traces " + string.Join(",", traces));
            var rec = new SPCRecord { PartNumber = "SHAFT-1", DateTime = new DateTime(2024, 5, 15, 10, 30, 0), SubgroupSize = 3, Data = new List<double?> { 10.1, null, 9.9 }, Bypass = 1, VFlags = 8, NoteContents = "n1" };
            rec.Trace[1] = "A"; rec.Trace[3] = "C";
            string tab = Path.Combine(db.Folder, "spc.txt");
            T(() => {
                using (var w = new SPCTabWriter(File.Create(tab), 5, traces, empty, empty, empty)) { w.BeginArchive(cfg, traces.Select(x => "T" + x).ToList()); w.AddRecord(rec); }
                W("tab file:\n" + File.ReadAllText(tab));
                foreach (var r in new SPCTabReader(traces, empty, empty, empty, 5, 2 + traces.Count).Import(tab))
                    W("tab back " + r.PartNumber + " " + r.DateTime.ToString("o") + " [" + string.Join(",", r.Data) + "] n=" + r.SubgroupSize + " byp " + r.Bypass + " vf " + r.VFlags + " trace " + string.Join(",", r.Trace.Select(x => x.Key + "=" + x.Value)));
            });
            string xml = Path.Combine(db.Folder, "spc.xml");
            T(() => {
                using (var w = new SPCXmlWriter(File.Create(xml), empty, empty, empty)) { w.BeginArchive(cfg, null); w.AddRecords(new[] { rec, rec }); w.EndArchive(); }
                W("xml file:\n" + File.ReadAllText(xml));
                var rd = new SPCXmlReader(empty, empty, empty);
                W("xml count " + rd.RowCount(xml));
                foreach (var r in rd.ReadRecords(xml))
                    W("xml back " + r.PartNumber + " " + r.DateTime.ToString("o") + " [" + string.Join(",", r.Data) + "] n=" + r.SubgroupSize + " byp " + r.Bypass + " vf " + r.VFlags + " note " + r.NoteContents + " trace " + string.Join(",", r.Trace.Select(x => x.Key + "=" + x.Value)));
            });
            var dcache = new DefectCache(new DMDLEntry { ID = 1, Description = "Scratch" }, new DMDLEntry { ID = 2, Description = "Dent" });
            var drec = new DMSRecord { PartNumber = "BOX", Process = "PAINT", DateTime = new DateTime(2024, 5, 15, 10, 30, 0), SampleSize = 50, NCU = 2, EventShort = "*", NoteContents = "dn" };
            drec.Defects.Add(new DefectEntry { Id = 1, Count = 3 }); drec.Defects.Add(new DefectEntry { Id = 2, Count = 5 }); drec.SumDefects = 8; drec.Trace[2] = "B";
            string dtab = Path.Combine(db.Folder, "dms.txt");
            T(() => {
                using (var w = new DMSTabWriter(File.Create(dtab), traces, dcache)) { w.BeginArchive(cfg, traces.Select(x => "T" + x).ToList()); w.AddRecord(drec); }
                W("dtab file:\n" + File.ReadAllText(dtab));
                var rd = new DMSTabReader(traces, 3 + traces.Count + 4);
                foreach (var r in rd.ReadRecords(dtab, dcache))
                    W("dtab back " + r.PartNumber + "/" + r.Process + " " + r.DateTime.ToString("o") + " ss " + r.SampleSize + " ncu " + r.NCU + " ev " + r.EventShort + " sum " + r.SumDefects + " d " + string.Join(",", r.Defects.Select(x => x.Id + "x" + x.Count)) + " trace " + string.Join(",", r.Trace.Select(x => x.Key + "=" + x.Value)));
                W("dtab descs " + string.Join(",", rd.ReadDefectDescriptions(dtab)));
            });
            string dxml = Path.Combine(db.Folder, "dms.xml");
            T(() => {
                using (var w = new DMSXmlWriter(File.Create(dxml), dcache)) { w.BeginArchive(cfg, null); w.AddRecord(drec); w.EndArchive(); }
                W("dxml file:\n" + File.ReadAllText(dxml));
            });
            // import managers
            var main = new DRANERELMain(db.Ado, cfg, new HSIUser(db.Ado, 1, "HSICFG"), null, null, db.Settings, null);
            T(() => {
                var m = new SPCTabImportManager(main, "8192|0|0|0", new Dictionary<SPCStandardKey, bool> { { new SPCStandardKey("SHAFT-1"), true } }, new SUI(), tab, 5, 2 + traces.Count);
                m.Preview();
                W("spc validate " + m.Validate(CancellationToken.None));
                W("spc start " + m.Start(CancellationToken.None));
                W("spc start again " + m.Start(CancellationToken.None));
                foreach (var r in new SPCRecordDBReader(db.Ado).Read(new SPCSqlGenerator(db.Ado, cfg) { IncludeNote = true }.Emit())) W("db " + r.PartNumber + " " + r.DateTimeDBStr + " [" + string.Join(",", r.Data) + "] note " + r.NoteContents);
                W("err " + db.Ado.ErrorMessage(true));
            });
            T(() => {
                var m = new SPCXmlImportManager(main, "8192|0|0|0", new Dictionary<SPCStandardKey, bool> { { new SPCStandardKey("SHAFT-1"), true } }, new SUI(), xml);
                m.Preview();
                W("spcxml start " + m.Start(CancellationToken.None));
            });
            T(() => {
                var m = new DMSTabImportManager(main, "8192|0|0|0", new Dictionary<DMSPartProcKey, bool> { { new DMSPartProcKey("BOX", "PAINT"), true } }, new UI(), dtab, 3 + traces.Count + 4);
                m.Preview();
                W("dms validate " + m.Validate(CancellationToken.None));
                W("dms start " + m.Start(CancellationToken.None));
                W("dms start again " + m.Start(CancellationToken.None));
                foreach (var r in new DMSRecordDBReader(db.Ado).Read(new DMSSqlGenerator(db.Ado, cfg) { IncludeNote = true }.Emit())) W("ddb " + r.PartNumber + "/" + r.Process + " " + r.DateTimeDBStr + " d " + string.Join(",", r.Defects.Select(x => x.Id + "x" + x.Count)) + " note " + r.NoteContents);
                W("dmdl " + string.Join(",", new DMDLManager(db.Ado, cfg).GetAll().Select(x => x.ID + "=" + x.Description)));
                W("err " + db.Ado.ErrorMessage(true));
            });
            T(() => {
                var m = new DMSXmlImportManager(main, "8192|0|0|0", new Dictionary<DMSPartProcKey, bool> { { new DMSPartProcKey("BOX", "PAINT"), true } }, new UI(), dxml);
                m.Preview();
                W("dmsxml validate " + m.Validate(CancellationToken.None));
                W("dmsxml start " + m.Start(CancellationToken.None));
            });
            foreach (System.Data.DataRow r in db.Ado.GetDataTable("select * from AUDITTRL").Rows) W("arow " + string.Join("|", r.ItemArray));
            W("err " + db.Ado.ErrorMessage(true));
        }
    }
}
