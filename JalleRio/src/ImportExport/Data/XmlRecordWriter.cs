/*
 * Base class for streaming records into an XML archive. Callers run BeginArchive, then AddRecord
 * or AddRecords, then EndArchive, then Dispose. Subclasses write each record through the shared
 * writer.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace JalleRio.ImportExport.Data
{
    public abstract class XmlRecordWriter<V> : IDataRecordWriter<V>, IDisposable where V : DataRecord
    {
        protected readonly System.Xml.XmlTextWriter writer;

        public XmlRecordWriter(System.IO.Stream stream)
        {
            // Encoding.Default is the system's default encoding, and the XML declaration written
            // by BeginArchive names it.
            writer = new System.Xml.XmlTextWriter(stream, Encoding.Default);
            writer.Formatting = Formatting.Indented;
            writer.IndentChar = '\t';
            writer.Indentation = 0;
        }

        public void BeginArchive(HSICfg cfg, List<string> traceLabels)
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("HSI_Archive");
            writer.WriteAttributeString("IntlFormat", HSIStrings.GetIntlFormat());
            writer.Flush();
        }

        public void EndArchive()
        {
            // Closes HSI_Archive; without this call the document is left unfinished.
            writer.WriteEndElement();
            writer.Flush();
        }

        public void AddRecords(IEnumerable<V> records)
        {
            foreach (var x in records)
                AddRecord(x);
            writer.Flush();
        }

        public abstract void AddRecord(V record);

        public void Dispose()
        {
            // XmlTextWriter.Close also closes the underlying stream.
            writer.Close();
        }
    }
}
