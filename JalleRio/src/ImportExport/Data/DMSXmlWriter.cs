/*
 * Serializes each DMS record as one HSI_Record element of type Attributes through the writer
 * inherited from XmlRecordWriter. Each record gets fixed fields, one Trace_<id> element per trace
 * entry, optional event and note elements, and defect description/count pairs looked up in a
 * defect cache.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System.IO;
using System.Linq;
using System.Xml;

namespace JalleRio.ImportExport.Data {
    public class DMSXmlWriter : XmlRecordWriter<DMSRecord> {
        readonly DefectCache defectCache;

        public DMSXmlWriter(Stream stream, HSIADO ado, HSICfg cfg) : this(stream, new DMDLManager(ado, cfg).GetCache()) { }
        public DMSXmlWriter(Stream stream, DefectCache defectCache) : base(stream)
        {
            this.defectCache = defectCache;
        }

        public override void AddRecord(DMSRecord record) {
            writer.WriteStartElement("HSI_Record");
            writer.WriteAttributeString("Type","Attributes");
            // Indentation is turned off while the record's children are written and is set back to
            // indented only after the flush.
            writer.Formatting = Formatting.None;
            writer.WriteElementString("Part_Number", record.PartNumber);
            writer.WriteElementString("Process", record.Process);
            writer.WriteElementString("DateTime", HSIStrings.DateTimeToI(record.DateTime));
            writer.WriteElementString("Sample_Size", record.SampleSize.ToString());
            writer.WriteElementString("Total_Defects", record.SumDefects.ToString());
            writer.WriteElementString("NCU", record.NCU.ToString());
            foreach (var item in record.Trace) {
                // Element names are built from the trace key, e.g. key 3 gives Trace_3; only
                // traces present on the record appear.
                writer.WriteElementString("Trace_"+item.Key, item.Value);
            }
            // Event is left out when null, RTF unless the note flag is positive, and Note when it
            // is null or empty.
            if (record.EventShort != null) {
                writer.WriteElementString("Event", record.EventShort);
            }
            if (record.NoteFlag > 0) {
                writer.WriteElementString("RTF", record.NoteFlag.ToString());
            }
            if (!string.IsNullOrEmpty(record.NoteContents)) {
                writer.WriteElementString("Note", record.NoteContents);
            }
            // Pairs are ordered by descending count; ids missing from the cache produce no
            // elements.
            foreach (DefectEntry de in record.Defects.OrderByDescending(x => x.Count)) {
                DMDLEntry entry;
                if (defectCache.TryGet(de.Id, out entry)) {
                    writer.WriteElementString("Defect_Description", entry.Description);
                    writer.WriteElementString("Defect_Count", de.Count.ToString());
                }
            }
            writer.WriteEndElement();
            writer.Flush();
            writer.Formatting = Formatting.Indented;
        }
    }
}
