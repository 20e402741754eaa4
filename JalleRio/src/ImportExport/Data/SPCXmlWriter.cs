/*
 * Writes SPCRecords as HSI_Record elements of type Variables, using the element names SPCXmlReader
 * expects. Event, cause and action codes are turned back into long descriptions through three
 * caches.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System;
using System.Xml;

namespace JalleRio.ImportExport.Data
{
    public class SPCXmlWriter : XmlRecordWriter<SPCRecord>
    {
        readonly ECATCache eventCache;
        readonly ECATCache causeCache;
        readonly ECATCache actionCache;

        public SPCXmlWriter(System.IO.Stream stream, HSIADO ado, HSICfg cfg)
            : this(stream,
                new SPCEventManager(ado,cfg).GetCache(),
                new SPCCauseManager(ado,cfg).GetCache(),
                new SPCActionManager(ado,cfg).GetCache())
        { }

        public SPCXmlWriter(System.IO.Stream stream, 
            ECATCache eventCache, ECATCache causeCache, ECATCache actionCache) : base(stream)
        {
            this.eventCache = eventCache;
            this.causeCache = causeCache;
            this.actionCache = actionCache;
        }

        public override void AddRecord(SPCRecord record)
        {
            writer.WriteStartElement("HSI_Record");
            writer.WriteAttributeString("Type", "Variables");

            // The base writer is Indented with zero indentation, so the record's start tag begins
            // a new line. Switching to None keeps all its children on that line, and the setting
            // is restored at the end for the next record.
            writer.Formatting = Formatting.None;
            writer.WriteElementString("Part_Number", record.PartNumber);
            writer.WriteElementString("DateTime", HSIStrings.DateTimeToI(record.DateTime, 3));
            foreach (var p in record.Trace)
            {
                writer.WriteElementString("Trace_" + p.Key, p.Value);
            }
            // Only positive codes are written, and a code missing from the cache gives an empty
            // element.
            if (record.Event > 0)
            {
                writer.WriteElementString("Event", eventCache[record.Event]?.LongDesc ?? "");
            }
            if (record.Cause > 0)
            {
                writer.WriteElementString("Cause", causeCache[record.Cause]?.LongDesc ?? "");
            }
            if (record.ActionTaken > 0)
            {
                writer.WriteElementString("Action_Taken", actionCache[record.ActionTaken]?.LongDesc ?? "");
            }
            // Bypass, RTF and VFlags are left out when zero or negative, while Subgroup_Size is
            // always written.
            if (record.Bypass > 0)
            {
                writer.WriteElementString("Bypass", record.Bypass.ToString());
            }
            if (record.RTF > 0)
            {
                writer.WriteElementString("RTF", record.RTF.ToString());
            }
            if (record.VFlags > 0)
            {
                writer.WriteElementString("VFlags", record.VFlags.ToString());
            }
            writer.WriteElementString("Subgroup_Size", record.SubgroupSize.ToString());
            if (!String.IsNullOrEmpty(record.NoteContents))
            {
                writer.WriteElementString("Note", record.NoteContents);
            }

            // A null point becomes an empty Data_Value, which SPCXmlReader reads back as null, so
            // point order is kept.
            foreach (var x in record.Data)
            {
                writer.WriteElementString("Data_Value", x?.ToString() ?? "");
            }

            writer.WriteEndElement();
            // Flushed after each record so the stream holds every finished record.
            writer.Flush();

            writer.Formatting = Formatting.Indented;
        }
    }
}
