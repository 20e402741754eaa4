/*
 * Builds the SQL text for reading DMS records from the configured data table in one of three
 * shapes chosen by EmitType: a row count, the distinct part/process pairs, or full rows. The where
 * fragments, order-by fragment, trace settings and note flag held by the base generator are read
 * once while Emit assembles the statement, so they must be set before it is called. The auxiliary
 * table is left-joined on part, process and datetime when NeedAuxTable says so. The note table is
 * joined only for full rows with IncludeNote set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JalleRio.Retrieval.Data
{
    public class DMSSqlGenerator : DataSqlQueryGenerator
    {
        public DMSSqlGenerator(HSIADO ado, HSICfg cfg) : base(ado, cfg) { }

        public string DataTableName => cfg.GetTable(TableName.Ddata);
        public string AuxTableName => cfg.GetTable(TableName.Ddat_aux);
        public string NoteTableName => cfg.GetTable(TableName.Dnote);

        public override string Emit(EmitType emitType = EmitType.Default)
        {
            // In count mode the Order By clause further down is left out.
            var count = emitType == EmitType.Count;
            StringBuilder b = new StringBuilder();
            b.AppendLine("Select");
            if(emitType == EmitType.Count)
            {
                b.AppendLine("Count(PARTNO)");
            } else
            if (emitType == EmitType.DistinctStd)
            {
                // DistinctStd selects only the key pair, and the Group By added below collapses
                // duplicate rows to one per pair.
                b.AppendLine($"{DataTableName}.PARTNO, {DataTableName}.PROCESS");
            }
            else
            {
                List<string> cols = new List<string>()
                {
                    $"{DataTableName}.PARTNO",
                    $"{DataTableName}.PROCESS",
                    $"{DataTableName}.DATETIME",
                    "EVENT",
                    "SSIZE",
                    "NCU",
                    "SUMDEFECTS",
                    "NOTE as NOTEFLAG"
                };

                // Adds one UDL column per visible trace index, e.g. indices 1, 2 and 4 give UDL1,
                // UDL2, UDL4.
                foreach (var idx in TraceIndicies) { cols.Add($"UDL{idx}"); }

                // The defect columns are a fixed set of 20 pairs, DEFECTID1/DEFECTCNT1 through
                // DEFECTID20/DEFECTCNT20, so 40 columns in all.
                for(int i = 1; i <= 20; i++)
                {
                    cols.Add($"DEFECTID{i}");
                    cols.Add($"DEFECTCNT{i}");
                }
                if (IncludeNote)
                {
                    // String concatenation syntax differs per provider. The two note parts S1 and
                    // S2 are joined into NOTESTR, and an unlisted provider throws.
                    switch (ado.DBType())
                    {
                        case DatabaseProviders.Oracle:
                            cols.Add("(S1 || S2) as NOTESTR");
                            break;
                        case DatabaseProviders.MySQL:
                            cols.Add("Concat(S1,S2) as NOTESTR");
                            break;
                        case DatabaseProviders.SQLServer:
                        case DatabaseProviders.Pervasive:
                        case DatabaseProviders.MSAccess:
                            cols.Add("(S1 + S2) as NOTESTR");
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
                // Joins the column list with commas. The list always holds at least the eight
                // fixed columns, so Aggregate never sees an empty sequence.
                b.AppendLine(cols.Aggregate((x, y) => $"{x}, {y}"));
            }
            b.AppendLine("From");
            b.AppendLine(DataTableName);
            // Passing true only in Default mode means the trace-column rule counts only when UDL
            // columns are actually selected. Where or order fragments can still force the join in
            // the other modes.
            if (NeedAuxTable(emitType == EmitType.Default))
            {
                b.AppendLine("Left Outer Join");
                b.AppendLine(AuxTableName);
                b.AppendLine("on");
                b.AppendLine($"{DataTableName}.PARTNO = PARTNOAUX and {DataTableName}.PROCESS = PROCESSAUX and {DataTableName}.DATETIME = DATETIMEAUX");
            }
            if (IncludeNote && emitType == EmitType.Default)
            {
                b.AppendLine("Left Outer Join");
                b.AppendLine(NoteTableName);
                b.AppendLine("on");
                b.AppendLine($"{DataTableName}.PARTNO = {NoteTableName}.PARTNO and {DataTableName}.PROCESS = {NoteTableName}.PROCESS and {DataTableName}.DATETIME = {NoteTableName}.DATETIME");
            }
            // The Where keyword is written only when the combined fragments yield some text.
            var whereStr = whereFragments.Combine();
            if(!string.IsNullOrEmpty(whereStr))
            {
                b.AppendLine("Where");
                b.AppendLine(whereStr);
            }
            if (emitType == EmitType.DistinctStd)
            {
                b.AppendLine($"Group By {DataTableName}.PARTNO, {DataTableName}.PROCESS");
            }
            if (orderBy != null && !count)
            {
                b.AppendLine("Order By");
                b.AppendLine(orderBy.Emit());

            }
            return b.ToString();
        }
    }
}
