/*
 * Reads DMS defect archives, which are a sequence of HSI_Record elements that each hold flat child
 * elements. Every public method opens the file through XmlReaderHelpers.IterateReader and parses
 * each record with ProcessSingleEntry. It passes a switch on element names that fills a key, a
 * description list or a DMSRecord. Results are lazy, so the file stays open only while the caller
 * enumerates.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Xml;

namespace JalleRio.ImportExport.Data
{
    public class DMSXmlReader
    {
        public DMSXmlReader()
        {

        }

        /// <summary>
        /// Yields one DMSRecord per HSI_Record, and each record's defect counts are resolved to IDs
        /// through defectCache as it is read.
        /// </summary>
        public IEnumerable<DMSRecord> ReadRecords(string filename, DefectCache defectCache)
        {
            foreach (var reader in XmlReaderHelpers.IterateReader(filename))
            {
                yield return LoadRecord(reader, defectCache);
            }
        }

        public IEnumerable<DMSPartProcKey> ReadPartProcs(string filename)
        {
            foreach (var reader in XmlReaderHelpers.IterateReader(filename))
            {
                yield return ReadPartProc(reader);
            }
        }

        /// <summary>
        /// Flattens the descriptions of all records in file order, duplicates included.
        /// </summary>
        public IEnumerable<string> ReadDefectDescriptions(string filename)
        {
            foreach (var reader in XmlReaderHelpers.IterateReader(filename))
            {
                foreach (var description in GetDefectDescriptions(reader))
                    yield return description;
            }
        }

        /// <summary>
        /// Only Part_Number and Process are kept, and any other element is ignored. A missing one
        /// stays as an empty string.
        /// </summary>
        private DMSPartProcKey ReadPartProc(XmlReader reader)
        {
            string partno = "";
            string process = "";
            XmlReaderHelpers.ProcessSingleEntry(reader, (key, value) =>
            {
                switch (key)
                {
                    case "Part_Number":
                        partno = value;
                        break;
                    case "Process":
                        process = value;
                        break;
                    default:
                        break;
                }
            });

            return new DMSPartProcKey() { partnumber = partno, process = process };
        }

        private IEnumerable<string> GetDefectDescriptions(XmlReader reader)
        {
            var descriptions = new List<string>();
            XmlReaderHelpers.ProcessSingleEntry(reader, (key, value) =>
            {
                switch (key)
                {
                    case "Defect_Description":
                        descriptions.Add(value);
                        break;
                    default:
                        break;
                }
            });
            return descriptions;
        }

        /// <summary>
        /// Builds a record from one HSI_Record's children. They must come in an order where each
        /// Defect_Count follows its Defect_Description.
        /// </summary>
        private DMSRecord LoadRecord(XmlReader reader, DefectCache defectCache)
        {
            var record = new DMSRecord();
            string defectDescription = "";
            XmlReaderHelpers.ProcessSingleEntry(reader, (key, value) =>
            {
                switch (key)
                {
                    case "Part_Number":
                        record.PartNumber = value;
                        break;
                    case "Process":
                        record.Process = value;
                        break;
                    case "DateTime":
                        // Converted with the machine's international date format, not with one
                        // read from the file.
                        record.DateTime = HSIStrings.DateTimeIntToDate(value, IntlFormat);
                        break;
                    case "Sample_Size":
                        // Sample_Size, NCU and RTF must be integer text, and an empty element
                        // makes int.Parse throw.
                        record.SampleSize = int.Parse(value);
                        break;
                    case "NCU":
                        record.NCU = int.Parse(value);
                        break;
                    case "Defect_Description":
                        defectDescription = value;
                        break;
                    // The count pairs with the last Defect_Description seen in this record. For
                    // example, description "Scratch" then count "4" adds the cached entry's ID
                    // with Count 4 if the cache knows "Scratch"; otherwise the count is dropped. A
                    // count before any description looks up the empty string.
                    case "Defect_Count":
                        var s_dc = value;
                        DMDLEntry dmdl;
                        if(defectCache.TryGet(defectDescription, out dmdl))
                        {
                            record.Defects.Add(new DefectEntry() { Id=dmdl.ID, Count=int.Parse(s_dc) });
                        }
                        break;
                    case "Event":
                        record.EventShort = value;
                        break;
                    case "Note":
                        record.NoteContents = value;
                        break;
                    case "RTF":
                        record.NoteFlag = int.Parse(value);
                        break;
                    // Accepted but not stored, since without this case the default branch would
                    // throw.
                    case "Total_Defects":
                        break;
                    default:
                        if (key.StartsWith("Trace"))
                        {
                            // For example, Trace_2 stores its text under index 2. The part after
                            // the first underscore must parse as an integer, or int.Parse throws.
                            int idx = int.Parse(key.Split('_')[1]);
                            record.Trace.Add(idx, value);
                        }
                        else
                        {
                            // Any unrecognized element name aborts this record and the whole
                            // enumeration.
                            throw new NotImplementedException();
                        }
                        break;
                }
            });
            return record;
        }

        /// <summary>
        /// Fetched once, when the class is first initialized, and shared by every reader instance.
        /// </summary>
        static string IntlFormat = HSIStrings.GetIntlFormat();
    }
}
