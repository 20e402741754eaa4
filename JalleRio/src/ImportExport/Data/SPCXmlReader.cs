/*
 * Parses SPC variables archives and provides the XML walking that both readers share.
 * IterateReader streams a file and stops on each HSI_Record start tag. The caller then hands that
 * same reader to ProcessSingleEntry, which walks the record's flat children and leaves the reader
 * on the record's end tag before iteration resumes. SPCXmlReader maps each child into an SPCRecord
 * and turns event, cause and action descriptions into code numbers through three caches.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Xml;

namespace JalleRio.ImportExport.Data
{
    public static class XmlReaderHelpers
    {
        /// <summary>
        /// Assumes every child is a single element holding one text node or none (an empty
        /// element, such as a missing Data_Value, gives "").
        /// </summary>
        public static void ProcessSingleEntry(XmlReader reader, Action<string, string> handleElement)
        {
            // Each pass begins after the previous child's end tag, so Text and Whitespace met at
            // this level are the gaps between children and are skipped.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.Whitespace)
                    continue;
                // Every child's end tag has already been consumed below, so the only end tag met
                // here is the record's own, and it ends the walk.
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
                var key = reader.Name;
                if (reader.IsEmptyElement) { handleElement(key, ""); continue; }
                // For <Process>Mill</Process>, this Read reaches the text "Mill" and Value takes
                // it. The next Read lands on </Process>, so the loop's Read moves on to the
                // following sibling.
                reader.Read();
                var value = reader.Value;
                reader.Read();
                handleElement(key, value);
            }
            // The record's end tag is left for the caller's next Read to step past.
            if (reader.NodeType != XmlNodeType.EndElement)
                reader.Read();
        }

        /// <summary>
        /// Yields the same reader each time, positioned on a record's start tag. The caller must
        /// consume the record before asking for the next one, or the scan continues inside it. The
        /// reader is disposed when enumeration ends or the enumerator is disposed.
        /// </summary>
        public static IEnumerable<XmlReader> IterateReader(string filename)
        {
            using (var reader = XmlReader.Create(filename))
            {
                while(reader.Read())
                {
                    // An HSI_Record end tag also has this name, but after ProcessSingleEntry the
                    // loop's Read steps past it, so each record is yielded once.
                    if(reader.Name == "HSI_Record")
                        yield return reader;
                }
            }
        }
    }

    public class SPCXmlReader
    {
        readonly ECATCache eventCache;
        readonly ECATCache causeCache;
        readonly ECATCache actionCache;

        /// <summary>
        /// Loads the three lookup caches from the database through the SPC event, cause and action
        /// managers.
        /// </summary>
        public SPCXmlReader(HSIADO ado, HSICfg cfg) : this(
            new SPCEventManager(ado, cfg).GetCache(),
            new SPCCauseManager(ado, cfg).GetCache(),
            new SPCActionManager(ado, cfg).GetCache()
            )
        { }

        public SPCXmlReader(
            ECATCache eventCache, ECATCache causeCache, ECATCache actionCache)
        {
            this.eventCache = eventCache;
            this.causeCache = causeCache;
            this.actionCache = actionCache;
        }

        public IEnumerable<SPCRecord> ReadRecords(string filename)
        {
            foreach(var reader in XmlReaderHelpers.IterateReader(filename))
            {
                yield return LoadRecord(reader);
            }
        }

        /// <summary>
        /// Counts HSI_Record elements by walking each with a no-op handler, which moves the reader
        /// past its children. Unknown element names don't throw here.
        /// </summary>
        public int RowCount(string filename)
        {
            var count=0;
            foreach(var reader in XmlReaderHelpers.IterateReader(filename))
            {
                XmlReaderHelpers.ProcessSingleEntry(reader, (_, __) => { });
                ++count;
            }
            return count;
        }

        private SPCRecord LoadRecord(XmlReader reader)
        {
            var record = new SPCRecord();
            record.Data = new List<double?>(); //needed so that individual points can be loaded.
            XmlReaderHelpers.ProcessSingleEntry(reader, (key, value) =>
            {
                switch (key)
                {
                    case "Part_Number":
                        record.PartNumber = value.Trim();
                        break;
                    case "DateTime":
                        // Any conversion failure stores DataRecord.InvalidDateTime instead of
                        // aborting the import.
                        try
                        {
                            record.DateTime = HSIStrings.DateTimeIntToDate(value, IntlFormat);
                        }
                        catch (Exception)
                        {
                            record.DateTime = DataRecord.InvalidDateTime;
                        }
                        break;
                    case "Subgroup_Size":
                        // Subgroup_Size, Bypass, RTF and VFlags must be integer text, and an empty
                        // element makes int.Parse throw.
                        record.SubgroupSize = int.Parse(value);
                        break;
                    case "Data_Value":
                        double x;
                        // Each Data_Value adds one point, and empty or unparseable text becomes
                        // null, so point positions are kept. For example, "2.5", "" and "3" give
                        // [2.5, null, 3]. Parsing uses the current culture.
                        if (Double.TryParse(value, out x))
                        {
                            record.Data.Add(x);
                        }
                        else
                        {
                            record.Data.Add(null);
                        }
                        break;
                    case "Bypass":
                        record.Bypass = int.Parse(value);
                        break;
                    case "RTF":
                        record.RTF = int.Parse(value);
                        break;
                    case "VFlags":
                        record.VFlags = int.Parse(value);
                        break;
                    case "Event":
                        var s_e = value;
                        // The text is matched against long descriptions and stored as its code
                        // number. An unknown description leaves Event unchanged, and Cause and
                        // Action_Taken work the same way.
                        if (eventCache.ContainsLongDesc(s_e))
                        {
                            record.Event = eventCache[s_e].Codenum;
                        }
                        break;
                    case "Cause":
                        var s_ca = value;
                        if (causeCache.ContainsLongDesc(s_ca))
                        {
                            record.Cause = causeCache[s_ca].Codenum;
                        }
                        break;
                    case "Action_Taken":
                        var s_at = value;
                        if (actionCache.ContainsLongDesc(s_at))
                        {
                            record.ActionTaken = actionCache[s_at].Codenum;
                        }
                        break;
                    case "Note":
                        record.NoteContents = value;
                        break;
                    default:
                        if (key.StartsWith("Trace"))
                        {
                            // The integer after the first underscore is the index, so Trace_1 goes
                            // under index 1. Any other element name throws below.
                            int idx = int.Parse(key.Split('_')[1]);
                            record.Trace.Add(idx, value);
                        }
                        else
                        {
                            throw new NotImplementedException();
                        }
                        break;
                }
            });
            return record;
        }

        static string IntlFormat = HSIStrings.GetIntlFormat();
    }
}
