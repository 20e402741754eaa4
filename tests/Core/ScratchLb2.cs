using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    public class ScratchLb2
    {
        static void W(string s) { File.AppendAllText("/tmp/lb_out.txt", s + "\n"); }
        static void T(Action a) { try { a(); } catch (Exception e) { W("EXC " + e); } }

        [Fact]
        public void Db()
        {
            var db = new TestDb("lbscratch");
            var cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vmon, TableName.Vmon_aux, TableName.Vstds, TableName.Tracemst, TableName.Eventca, TableName.Cause, TableName.Action, TableName.Audittrl,
                TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, TableName.Dmdl, TableName.Dproc, TableName.Dprocdl, TableName.Dstds, TableName.Event);
            W("err " + db.Ado.ErrorMessage(true));
            W("tables " + string.Join(",", db.Ado.UserTables()));
            W("maxdata " + cfg.MaxData() + " maxtf " + cfg.MaxTraceField() + " maxtrace " + cfg.MaxTrace(true));
            T(() => {
                var d = new SPCData(db.Ado, cfg) { PartNo = "SHAFT-1", Datetime = "20240515103000000" };
                d.SetUDL(1, "line a"); d.SetData(1, 10.1); d.SetData(2, 10.3); d.SetData(3, 9.9);
                d.Note = "first note";
                W("store1 " + d.StoreData(0, DuplicateAction.Return) + " " + db.Ado.ErrorMessage(true));
                W("store1 dup " + d.StoreData(0, DuplicateAction.Return) + " " + db.Ado.ErrorMessage(true));
                W("store1 inc " + d.StoreData(0, DuplicateAction.Increment) + " " + d.Datetime + " " + db.Ado.ErrorMessage(true));
                var e = new SPCData(db.Ado, cfg) { PartNo = "SHAFT-1", Datetime = "20240515110000000" };
                e.SetData(1, 10.0); e.SetData(2, 10.2); e.SetData(3, 10.4); e.SetUDL(7, "aux7");
                for (int i = 4; i <= 10; i++) e.SetData(i, 10 + i / 10.0);
                W("store2 " + e.StoreData(0, DuplicateAction.Return) + " " + db.Ado.ErrorMessage(true));
                e.SetData(2, 11.5); e.Note = "changed";
                W("update " + e.Update(false) + " " + db.Ado.ErrorMessage(true));
            });
            T(() => {
                var g = new SPCSqlGenerator(db.Ado, cfg) { IncludeNote = true };
                g.AddWhereFragment(new SPCStdFragment(db.Ado, cfg, new SPCStandardKey("SHAFT-1")));
                g.SetOrderBy(DataOrderBy.DefaultSPC(cfg));
                string sql = g.Emit();
                W(sql);
                foreach (var r in new SPCRecordDBReader(db.Ado).Read(sql)) W("rec " + r.PartNumber + " " + r.DateTimeDBStr + " n=" + r.SubgroupSize + " [" + string.Join(",", r.Data) + "] note=" + r.NoteContents + " trace=" + string.Join(",", r.Trace.Select(x => x.Key + "=" + x.Value)) + " vflags " + r.VFlags);
                W("err " + db.Ado.ErrorMessage(true));
            });
            T(() => {
                var r = new SPCSingleRecordRetriever(db.Ado, cfg) { IncludeNote = true }.Retrieve(new SPCStandardKey("SHAFT-1"), "2024051511000000");
                W("single " + (r == null ? "null" : r.DateTimeDBStr + " " + string.Join(",", r.Data) + " " + r.NoteContents));
            });
            T(() => {
                var dt = new DataTableStandardRetriever(db.Ado, cfg, true, false) { Period = "8192|0|0|0" };
                W("stdkeys " + string.Join(";", dt.GetKeys()));
                var dt2 = new DataTableStandardRetriever(db.Ado, cfg, true, false) { Period = "8192|0|0|0", RtrnType = DataTableStandardRetriever.ReturnType.MostRecent };
                W("stdkeys recent " + string.Join(";", dt2.GetKeys()));
            });
            // DMS
            T(() => {
                var m = new DMDLManager(db.Ado, cfg);
                W("adddefect " + m.AddDefect(1, "Scratch", 2.5) + " " + m.AddDefect(2, "Dent", 1));
                var c = m.GetCache();
                W("cache " + c.Count + " " + c["dent"]?.ID + " " + c[1]?.Description + " max " + m.GetMaxDefectID());
                var d = new DMSData(db.Ado, cfg) { PartNo = "BOX", Process = "PAINT", Datetime = "20240515103000000" };
                d.SampleSize = 50; d.SetDefectID(1, "Scratch"); d.SetDefectCount(1, 3); d.SetDefectID(2, "Dent"); d.SetDefectCount(2, 1);
                d.Note = "dms note"; d.SetUDL(1, "op1");
                W("dms store " + d.StoreData(DuplicateAction.Return) + " " + db.Ado.ErrorMessage(true));
                var d2 = new DMSData(db.Ado, cfg) { PartNo = "BOX", Process = "PAINT", Datetime = "20240515103000000" };
                d2.SampleSize = 50; d2.SetDefectID(1, 2); d2.SetDefectCount(1, 4);
                W("dms dup " + d2.StoreData(DuplicateAction.Return) + " " + db.Ado.ErrorMessage(true));
                var g = new DMSSqlGenerator(db.Ado, cfg) { IncludeNote = true };
                g.SetOrderBy(DataOrderBy.DefaultDMS(cfg));
                foreach (var r in new DMSRecordDBReader(db.Ado).Read(g.Emit())) W("drec " + r.PartNumber + "/" + r.Process + " " + r.DateTimeDBStr + " ss=" + r.SampleSize + " ncu=" + r.NCU + " sum=" + r.SumDefects + " defects=" + string.Join(",", r.Defects.Select(x => x.Id + "x" + x.Count)) + " note=" + r.NoteContents + " trace=" + string.Join(",", r.Trace.Select(x => x.Key + "=" + x.Value)));
                W("err " + db.Ado.ErrorMessage(true));
                var s = new DMSSingleRecordRetriever(db.Ado, cfg).Retrieve(new DMSPartProcKey("BOX", "PAINT"), "2024051510300000");
                W("dsingle " + (s == null ? "null" : s.DateTimeDBStr + " " + s.Defects.Count));
                var dk = new DataTableStandardRetriever(db.Ado, cfg, false, false) { Period = "8192|0|0|0" };
                W("dmskeys " + string.Join(";", dk.GetKeys()));
            });
            // Standards
            T(() => {
                var std = new SPCStandard(db.Ado, cfg, false);
                std.PartNo = "SHAFT-1"; std.Description = "Shaft"; std.SubGroupSize = 3; std.NumDecimals = 2; std.LowerSpec = 9.5; std.UpperSpec = 10.5; std.RangeChart = 0;
                W("std store " + std.StoreStandard() + " " + (std.TryGetError(out var err, true) ? err : ""));
                var back = new SPCStandard(db.Ado, cfg, "SHAFT-1");
                W("std back " + back.PartNo + " " + back.Description + " n=" + back.SubGroupSize + " spec " + back.LowerSpec + ".." + back.UpperSpec + " exists " + back.Exists());
                W("std list " + string.Join(";", SPCStandard.List(db.Ado, cfg, 0).Select(x => x.Partnumber + "=" + x.Description)));
            });
            T(() => {
                var ds = new DMSStandard(db.Ado, cfg, "BOX", "PAINT");
                ds.SampleSize = 50; ds.NCUCost = 3; ds.Memo = "paint line";
                W("dstd store " + ds.StoreStandard() + " " + (ds.TryGetAdoError(out var err, true) ? err : ""));
                var back = new DMSStandard(db.Ado, cfg, "BOX", "PAINT");
                W("dstd back " + back.PartNo + "/" + back.Process + " ss " + back.SampleSize + " cost " + back.NCUCost + " memo " + back.Memo + " exists " + DMSStandard.Exists(db.Ado, cfg, "BOX", "PAINT"));
                DMSProcess.SetProcessDefects(db.Ado, cfg, "PAINT", new[] { 2, 1 });
                W("proc defects " + string.Join(",", DMSProcess.GetDefectIDsForProcess(db.Ado, cfg, "PAINT")) + " labels " + string.Join(",", DMSProcess.GetDefectLabelsForProcess(db.Ado, cfg, "PAINT")));
                W("procs " + string.Join(",", DMSProcess.getAllProcesses(db.Ado, cfg, "").Select(x => x.Process)) + " stds " + string.Join(",", DMSProcess.getAllStds(db.Ado, cfg, "PAINT", "").Select(x => x.PartNumber)));
                W("dlist " + string.Join(",", DMSStandard.List(db.Ado, cfg).Select(x => x.partnumber + "/" + x.process)));
                W("err " + db.Ado.ErrorMessage(true));
            });
            T(() => {
                var a = new AuditCommon(db.Ado, db.Settings);
                a.Prep(AuditType.SPCData, "SPC MANAGER", "1", "VDATA", "Change", "SHAFT-1", "DATA2 10.2 -> 11.5");
                W("audit " + a.Write("typo") + " " + a.ErrorMessage());
                var t = db.Ado.GetDataTable("select * from " + db.Settings.AuditTableName);
                foreach (System.Data.DataRow r in t.Rows) W("arow " + string.Join("|", r.ItemArray));
            });
        }
    }
}
