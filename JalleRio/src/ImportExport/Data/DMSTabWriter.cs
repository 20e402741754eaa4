/*
 * Writes DMS records as tab-delimited text to a stream. BeginArchive writes one header row from
 * configuration labels, then each AddRecord writes one data row in the matching column order, and
 * Dispose closes the writer. Trace values are placed by the definedTrace id list. Defect
 * description/count pairs are resolved through the defect cache.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JalleRio.ImportExport.Data {
	/// <summary>
	/// This class writes records from Production Command measurements into the tab-delimited archive format.
	/// </summary>
	public class DMSTabWriter : IDataRecordWriter<DMSRecord> {
		StreamWriter writer;
		/// <summary>
		/// Ordered trace ids, one column each per row; this order must match the trace labels given
		/// to BeginArchive or values land under the wrong headers.
		/// </summary>
		List<int> definedTrace;
		DefectCache defectCache;
		const string TAB = "\t";
		
		/// <summary>
		/// Writer constructor taking in a DefectCache instead of an HSIADO object.
		/// </summary>
		public DMSTabWriter(Stream stream, List<int> definedTrace, DefectCache defectCache) {
			this.definedTrace = definedTrace;
			this.defectCache = defectCache;
			writer = new StreamWriter(stream);
		}
		/// <summary>
		/// Reads the defined trace ids and builds the defect cache once, when the writer is
		/// created.
		/// </summary>
		public DMSTabWriter(Stream stream, HSIADO ado, HSICfg cfg) : this(stream, cfg.DefinedTrace(false), new DMDLManager(ado, cfg).GetCache()) {
		}

        public void AddRecords(IEnumerable<DMSRecord> records) {
            foreach (DMSRecord r in records) {
                AddRecord(r);
            }
        }
		public void AddRecord(DMSRecord record) {
			writer.Write(record.PartNumber + TAB);
			writer.Write(record.Process + TAB);
			writer.Write(HSIStrings.DateTimeToI(record.DateTime) + TAB);
			foreach (int traceid in definedTrace) {
				// A missing trace id still writes a lone tab, so the columns after it stay
				// aligned.
				if (record.Trace.ContainsKey(traceid)) {
					writer.Write(record.Trace[traceid] + TAB);
				} else {
					writer.Write(TAB);
				}
			}
			writer.Write(record.EventShort + TAB);
			writer.Write(record.SampleSize + TAB);
			writer.Write(record.NCU + TAB);
			writer.Write(record.SumDefects + TAB);
			// Defects are written most frequent first, and ids not found in the cache are skipped,
			// so a row's pair count can vary; every field, including the last, is followed by a
			// tab.
			foreach (DefectEntry de in record.Defects.OrderByDescending(x=>x.Count)) {
				DMDLEntry entry;
				if(defectCache.TryGet(de.Id, out entry)) {
					writer.Write(entry.Description + TAB);
					writer.Write(de.Count + TAB);
				}
			}
			writer.WriteLine();
			// Flushing after each row pushes the line to the stream at once.
			writer.Flush();
		}

		public void Dispose() {
			writer.Close();
		}

		public void BeginArchive(HSICfg cfg, List<String> traceLabels) {
			writer.Write(cfg.GetCfgStr(CfgItem.partlabel) + TAB);
			writer.Write(cfg.GetCfgStr(CfgItem.proclabel) + TAB);
			writer.Write(cfg.NiceDataBaseColumnName("DATETIME") + TAB);
			foreach (String traceLabel in traceLabels) {
				writer.Write(traceLabel + TAB);
			}
			writer.Write(cfg.NiceDataBaseColumnName("EVENT") + TAB);
			writer.Write(cfg.NiceDataBaseColumnName("SSIZE") + TAB);
			writer.Write(cfg.NiceDataBaseColumnName("NCU") + TAB);
			writer.Write(cfg.NiceDataBaseColumnName("SUMDEFECTS") + TAB);

			// The header always reserves 20 description/count column pairs, however many defects
			// any record has.
			for (int i=0; i<20; i++) {
				writer.Write(cfg.GetCfgStr(CfgItem.dfctlabel) + TAB);
				writer.Write(HSIStrings.GetResourceString(Properties.Resources.DefectCount, cfg.GetCfgStr(CfgItem.dfctlabel)) + TAB);
			}

			writer.WriteLine();
			writer.Flush();
		}

		public void EndArchive() {
			//Do nothing
		}
	}
}
