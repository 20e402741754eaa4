/*
 * Turns the rows of an SPC query into SPCRecord objects and yields them one at a time. As in the
 * DMS reader, the fixed columns are found by name once. Column names are then scanned for numbered
 * UDL trace columns, numbered DATA value columns and an optional NOTE column. Integer columns are
 * read with provider-specific getters, and measurement values go through either an Oracle-specific
 * path or a generic one, both of which drop missing and flagged values. Read is an iterator, so
 * the connection stays open only while the caller enumerates.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OracleClient;
using System.Text;

namespace JalleRio.Retrieval.Data
{
    public class SPCRecordDBReader
    {
        private readonly HSIADO ado;
        /// <summary>
        /// Taken once from the connection layer and used to choose how the DATA values are read.
        /// </summary>
        private readonly DatabaseProviders providerType;

        public SPCRecordDBReader(HSIADO ado)
        {
            this.ado = ado;
            this.providerType = ado.DBType();
        }

        public IEnumerable<SPCRecord> Read(string sql)
        {
            List<DMSRecordDBReader.TraceEntry> traceList = new List<DMSRecordDBReader.TraceEntry>();
            // Maps the number after DATA in a column name to that column's ordinal, e.g. the
            // ordinal of DATA3 is stored under 3.
            Dictionary<int, int> dataLookup = new Dictionary<int, int>();
            using (var conn = ado.GetConnection())
            using (var reader = ado.GetDataReader(conn, sql, null))
            {
                int partnoIdx = reader.GetOrdinal("PARTNO");
                int datetimeIdx = reader.GetOrdinal("DATETIME");
                int subsizeIdx = reader.GetOrdinal("SUBSIZE");
                int bypassIdx = reader.GetOrdinal("BYPASS");
                int eventIdx = reader.GetOrdinal("EVENT");
                int causeIdx = reader.GetOrdinal("CAUSE");
                int actionIdx = reader.GetOrdinal("ACTIONTAKEN");
                int rtfIdx = reader.GetOrdinal("RTF");
                int vflagsIdx = reader.GetOrdinal("VFLAGS");

                int noteStrIdx = -1;
                // Stays -1 when the query has no DATA columns, so the value loop does not run.
                int lastDataIdx = -1;

                for (int i=0; i<reader.FieldCount; i++)
                {
                    string fieldname = reader.GetName(i);
                    if (fieldname.StartsWith("UDL"))
                    {
                        int idx = Int32.Parse(fieldname.Replace("UDL", ""));
                        traceList.Add(new DMSRecordDBReader.TraceEntry
                        {
                            TraceIndex = idx,
                            FieldIndex = i
                        });
                    }
                    else if (fieldname.StartsWith("DATA"))
                    {
                        // Int32.Parse throws if the text after DATA is not an integer.
                        int idx = Int32.Parse(fieldname.Replace("DATA", ""));
                        dataLookup[idx] = i;
                        if (idx > lastDataIdx)
                        {
                            lastDataIdx = idx;
                        }
                    }
                    else if (fieldname == "NOTE")
                    {
                        noteStrIdx = i;
                    }
                }

                while (reader.Read())
                {
                    SPCRecord record = new SPCRecord();
                    record.Data = new List<double?>();

                    record.PartNumber = reader.GetString(partnoIdx).Trim();
                    record.DateTimeDBStr = reader.GetString(datetimeIdx);
                    // On SQL Server these columns are read as Int16, and Bypass as a byte; on
                    // other providers all are read as Int32. Each typed getter has to match the
                    // column's stored type.
                    if (ado.DBType() == DatabaseProviders.SQLServer)
                    {
                        record.SubgroupSize = reader.GetInt16(subsizeIdx);
                        record.Event = reader.GetInt16(eventIdx);
                        record.Cause = reader.GetInt16(causeIdx);
                        record.ActionTaken = reader.GetInt16(actionIdx);
                        record.Bypass = reader.GetByte(bypassIdx);
                    }
                    else
                    {
                        record.SubgroupSize = reader.GetInt32(subsizeIdx);
                        record.Event = reader.GetInt32(eventIdx);
                        record.Cause = reader.GetInt32(causeIdx);
                        record.ActionTaken = reader.GetInt32(actionIdx);
                        record.Bypass = reader.GetInt32(bypassIdx);
                    }
                    record.RTF = reader.GetInt32(rtfIdx);
                    record.VFlags = reader.GetInt32(vflagsIdx);

                    // Without a NOTE column NoteContents keeps its default; a NULL note becomes an
                    // empty string.
                    if (noteStrIdx != -1)
                    {
                        if (reader.IsDBNull(noteStrIdx))
                        {
                            record.NoteContents = "";
                        }
                        else
                        {
                            record.NoteContents = reader.GetString(noteStrIdx).Trim();
                        }
                    }

                    for (int i = 0; i < traceList.Count; i++)
                    {
                        var entry = traceList[i];
                        // NULL and blank trace values are skipped, so Trace holds only trace
                        // numbers with text.
                        if (reader.IsDBNull(entry.FieldIndex))
                        {
                            continue;
                        }
                        string traceval = reader.GetString(entry.FieldIndex).Trim();
                        if (!string.IsNullOrEmpty(traceval))
                        {
                            record.Trace.Add(entry.TraceIndex, traceval);
                        }
                    }

                    // Values are appended in column order and a missing one leaves no gap, so
                    // positions in Data need not match column numbers: DATA1 2.5, DATA2 NULL and
                    // DATA3 3.1 give [2.5, 3.1].
                    for (int i=1; i<=lastDataIdx; i++)
                    {
                        if (providerType == DatabaseProviders.Oracle)
                        {
                            // The Oracle path reads an OracleNumber through the provider's own
                            // reader, and skips nulls and one fixed value that is compared by its
                            // string form.
                            OracleNumber value = ((OracleDataReader)reader).GetOracleNumber(dataLookup[i]);
                            if (!value.IsNull && (value.ToString() != "-1.6E+98"))
                            {
                                record.Data.Add((double)value.Value);
                            }
                        }
                        // A subgroup without an aux row reads NULL for the aux columns of
                        // a larger one in the same query; those are skipped too.
                        else if (!reader.IsDBNull(dataLookup[i]))
                        {
                            double value = reader.GetDouble(dataLookup[i]);
                            // Values that DRANERELMath.IsSentinel flags are left out.
                            if (!DRANERELMath.IsSentinel(value))
                            {
                                record.Data.Add(value);
                            }
                        }
                    }


                    // Every row yields a record, even one that ends up with no values.
                    yield return record;
                }
            }
            yield break;
        }
    }
}
