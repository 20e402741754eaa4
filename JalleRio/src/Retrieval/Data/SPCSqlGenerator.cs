/*
 * Builds SQL for SPC records from the configured data table in count, distinct-part or full-row
 * form, keyed on part number and datetime only. Full rows also carry a variable number of DATA
 * columns, taken from ForcedMaxDataColumn or asked of ado, and more than 8 of them force the
 * auxiliary join. When MaxCount is positive, the finished statement gets the provider's row-limit
 * syntax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JalleRio.Retrieval.Data
{
    public class SPCSqlGenerator : DataSqlQueryGenerator
    {
        /// <summary>
        /// Row limit, where 0 or less means no limit.
        /// </summary>
        public int MaxCount = 0;
        public int? ForcedMaxDataColumn = null;

        public SPCSqlGenerator(HSIADO ado, HSICfg cfg) : base(ado, cfg) { }

        public string DataTableName => cfg.GetTable(TableName.Vdata);
        public string AuxTableName => cfg.GetTable(TableName.Vdat_aux);
        public string NoteTableName => cfg.GetTable(TableName.Vnote);

        public int MaxDataColumn()
        {
            // Without an override, this asks ado for the highest DATA column, passing the current
            // combined where text and the aux-join decision.
            if(ForcedMaxDataColumn == null) { return ado.MaxDataColumn(DataTableName, AuxTableName, NeedAuxTable(true), whereFragments.Combine(), 0); }
            else { return ForcedMaxDataColumn.Value; }
        }

        public override string Emit(EmitType emitType = EmitType.Default)
        {
            var count = emitType == EmitType.Count;
            StringBuilder b = new StringBuilder();

            // Only full rows select DATA columns, so other modes skip the lookup and use 0. That
            // also keeps the more-than-8 aux rule from firing.
            var maxDataColumn = emitType == EmitType.Default ? MaxDataColumn() : 0;

            b.AppendLine("Select");

            if(emitType == EmitType.Count)
            {
                b.AppendLine("Count(PARTNO)");
            } else
            if(emitType == EmitType.DistinctStd)
            {
                b.AppendLine($"{DataTableName}.PARTNO");
            }
            else
            {
                List<string> cols = new List<string>()
                {
                    $"{DataTableName}.PARTNO",
                    $"{DataTableName}.DATETIME",
                    "EVENT",
                    "CAUSE",
                    "ACTIONTAKEN",
                    "SUBSIZE",
                    "VFLAGS",
                    $"{cfg.GetTable(TableName.Vdata)}.RTF",
                    "BYPASS",
                };
                foreach (var idx in TraceIndicies) { cols.Add($"UDL{idx}"); }
                // Adds DATA1..DATAn for n = maxDataColumn, and 0 adds none.
                for(int i = 1; i <= maxDataColumn; i++) { cols.Add($"DATA{i}"); }
                if (IncludeNote)
                {
                    // The eight note parts S1..S8 are concatenated into NOTE using each provider's
                    // syntax, and an unlisted provider throws.
                    switch (ado.DBType())
                    {
                        case DatabaseProviders.Oracle:
                            cols.Add("(S1 || S2 || S3|| S4 || S5 || S6 || S7 || S8) as NOTE");
                            break;
                        case DatabaseProviders.MySQL:
                            cols.Add("Concat(S1, S2, S3, S4, S5, S6, S7, S8) as NOTE");
                            break;
                        case DatabaseProviders.SQLServer:
                        case DatabaseProviders.Pervasive:
                        case DatabaseProviders.MSAccess:
                            cols.Add("(S1 + S2 + S3 + S4 + S5 + S6 + S7 + S8) as NOTE");
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
                b.AppendLine(cols.Aggregate((x, y) => $"{x}, {y}"));
            }
            b.AppendLine("From");
            b.AppendLine(DataTableName);
            // Calls the overload below, which also forces the join when there are more than 8 data
            // columns.
            if(NeedAuxTable(emitType == EmitType.Default, maxDataColumn))
            {
                b.AppendLine("Left Outer Join");
                b.AppendLine(AuxTableName);
                b.AppendLine("on");
                // The SPC join matches on part number and datetime only, with no process column.
                b.AppendLine($"{DataTableName}.PARTNO = PARTNOAUX and {DataTableName}.DATETIME = DATETIMEAUX");
            }
            if(IncludeNote && emitType == EmitType.Default)
            {
                b.AppendLine("Left Outer Join");
                b.AppendLine(NoteTableName);
                b.AppendLine("on");
                b.AppendLine($"{DataTableName}.PARTNO = {NoteTableName}.PARTNO and {DataTableName}.DATETIME = {NoteTableName}.DATETIME");
            }
            var whereStr = whereFragments.Combine();
            if (!string.IsNullOrEmpty(whereStr))
            {
                b.AppendLine("Where");
                b.AppendLine(whereStr);
            }
            if(emitType == EmitType.DistinctStd)
            {
                b.AppendLine($"Group By {DataTableName}.PARTNO");
            }
            if (orderBy != null && !count)
            {
                b.AppendLine("Order By");
                b.AppendLine(orderBy.Emit());
            }
            
            // Row limiting differs by provider. Oracle wraps the whole statement in a subquery
            // filtered by ROWNUM. SQL Server replaces the leading "Select" (6 characters) with
            // "Select TOP n", e.g. 100 gives "Select TOP 100" followed by the rest. MySQL appends
            // "Limit 0, n". Pervasive and any other provider return the statement with no limit.
            if(MaxCount > 0)
            {
                switch (ado.DBType())
                {
                    case DatabaseProviders.Oracle:
                        return $"SELECT * FROM ({b.ToString()}) WHERE ROWNUM <= {MaxCount}";
                    case DatabaseProviders.SQLServer:
                        return $"Select TOP {MaxCount}" + b.ToString().Substring("Select".Length);
                    case DatabaseProviders.MySQL:
                        b.AppendLine($"Limit 0, {MaxCount}");
                        return b.ToString();
                    case DatabaseProviders.Pervasive:
                    default:
                        return b.ToString();
                }
            }
            else
            {
                return b.ToString();
            }
        }

        /// <summary>
        /// Adds the SPC data-column rule to the base test, e.g. maxDataColumn 9 forces the join
        /// even when no trace or fragment needs it.
        /// </summary>
        public bool NeedAuxTable(bool needUDLColumns, int maxDataColumn)
        {
            return NeedAuxTable(needUDLColumns) || maxDataColumn > 8;
        }
    }
}
