/*
 * Turns the rows of a DMS query into DMSRecord objects and yields them one at a time. Read finds
 * the fixed columns by name once. It then scans every column name for numbered trace (UDL), defect
 * count (DEFECTCNT) and defect id (DEFECTID) columns, plus an optional NOTESTR column, and reuses
 * those ordinals for every row. Because Read is an iterator, the connection opens only when the
 * caller starts enumerating and is disposed when enumeration ends or the enumerator is disposed,
 * so FirstOrDefault closes it after one row. TraceEntry pairs a trace number with its column
 * ordinal and is shared with the SPC reader.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

namespace JalleRio.Retrieval.Data
{
    public class DMSRecordDBReader
    {
        private readonly HSIADO ado;

        public DMSRecordDBReader(HSIADO ado)
        {
            this.ado = ado;
        }

        /// <summary>
        /// Pairs the number parsed from a UDL column name with that column's ordinal in the reader,
        /// e.g. a column UDL12 at ordinal 9 gives TraceIndex 12 and FieldIndex 9.
        /// </summary>
        public struct TraceEntry
        {
            public int TraceIndex;
            public int FieldIndex;
        }
        /// <summary>
        /// With splitByDefect false, each row gives one record that carries all its defects; with
        /// it true, each defect of a row becomes its own record, and a row with no defects yields
        /// nothing.
        /// </summary>
        public IEnumerable<DMSRecord> Read(string sql, bool splitByDefect=false)
        {
            List<TraceEntry> traceList = new List<TraceEntry>();
            // Both dictionaries map the number after DEFECTID or DEFECTCNT in a column name to
            // that column's ordinal, so defect n's id and count come from the columns with the
            // same suffix.
            Dictionary<int, int> defectIdLookup = new Dictionary<int, int>();
            Dictionary<int, int> defectCntLookup = new Dictionary<int, int>();
            using (var conn = ado.GetConnection())
            using (var reader = ado.GetDataReader(conn, sql, null))
            {
                int partnoIdx = reader.GetOrdinal("PARTNO");
                int processIdx = reader.GetOrdinal("PROCESS");
                int datetimeIdx = reader.GetOrdinal("DATETIME");
                int sampleSizeIdx = reader.GetOrdinal("SSIZE");
                int ncuIdx = reader.GetOrdinal("NCU");
                int sumdefectsIdx = reader.GetOrdinal("SUMDEFECTS");
                int noteFlagIdx = reader.GetOrdinal("NOTEFLAG");
                int eventIdx = reader.GetOrdinal("EVENT");

                // -1 marks a query without a NOTESTR column; lastDefectIdx stays 0 when there are
                // no DEFECTCNT columns, so the per-row defect loop runs zero times.
                int noteStrIdx = -1;
                int lastDefectIdx = 0;

                for (int i=0; i< reader.FieldCount; i++)
                {
                    string fieldname = reader.GetName(i);
                    if (fieldname.StartsWith("UDL"))
                    {
                        // The text after the prefix must be an integer or Int32.Parse throws;
                        // "UDL7" gives 7.
                        int idx = Int32.Parse(fieldname.Replace("UDL",""));
                        traceList.Add(new TraceEntry
                        {
                            TraceIndex = idx,
                            FieldIndex = i
                        });
                    }
                    else if (fieldname.StartsWith("DEFECTCNT"))
                    {
                        int idx = Int32.Parse(fieldname.Replace("DEFECTCNT", ""));
                        defectCntLookup[idx] = i;
                        // Keeps the highest defect number seen, which is the upper bound of the
                        // per-row defect loop.
                        if (idx > lastDefectIdx)
                        {
                            lastDefectIdx = idx;
                        }
                    }
                    else if (fieldname.StartsWith("DEFECTID"))
                    {
                        int idx = Int32.Parse(fieldname.Replace("DEFECTID", ""));
                        defectIdLookup[idx] = i;
                    }
                    else if (fieldname == "NOTESTR")
                    {
                        noteStrIdx = i;
                    }
                }

                while (reader.Read())
                {
                    DMSRecord record = new DMSRecord();

                    record.PartNumber = reader.GetString(partnoIdx).Trim();
                    record.Process = reader.GetString(processIdx).Trim();
                    record.DateTimeDBStr = reader.GetString(datetimeIdx);
                    // These numeric columns are read as doubles and truncated to int, so 4.9
                    // becomes 4.
                    record.SampleSize = (int)reader.GetDouble(sampleSizeIdx);
                    record.NCU = (int)reader.GetDouble(ncuIdx);
                    record.SumDefects = (int)reader.GetDouble(sumdefectsIdx);
                    record.NoteFlag = reader.GetInt32(noteFlagIdx);

                    record.EventShort = reader.GetString(eventIdx).Trim();
                    // An event that is blank after trimming is stored as null, not as an empty
                    // string.
                    if (string.IsNullOrEmpty(record.EventShort))
                    {
                        record.EventShort = null;
                    }

                    // Without a NOTESTR column NoteContents is left as DMSRecord sets it; a NULL
                    // note becomes an empty string.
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

                    for (int i=0; i< traceList.Count; i++)
                    {
                        var entry = traceList[i];
                        // NULL and whitespace-only trace values are left out, so Trace holds only
                        // trace numbers that have text.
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

                    // Defects are read in order from 1, and the first zero count ends the scan:
                    // counts 3, 0, 5 for defects 1 to 3 add only defect 1.
                    for (int i=1; i<=lastDefectIdx; i++)
                    {
                        int defectcount = (int)reader.GetDouble(defectCntLookup[i]);
                        if (defectcount == 0)
                        {
                            break;
                        }
                        DefectEntry defect = new DefectEntry
                        {
                            Id = reader.GetInt32(defectIdLookup[i]),
                            Count = defectcount,
                        };
                        // In split mode each defect goes onto a copy of the row's record, which is
                        // yielded at once; the row's own record is never yielded.
                        if (splitByDefect)
                        {
                            var defectRecord = record.Copy();
                            defectRecord.Defects.Add(defect);
                            yield return defectRecord;
                        }
                        else
                        {
                            record.Defects.Add(defect);
                        }
                    }

                    if (!splitByDefect)
                    {
                        yield return record;
                    }
                }
            }
            yield break;
        }
    }
}
