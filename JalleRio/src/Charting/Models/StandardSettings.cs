/*
 * Holds a chart's retrieval settings: mode, keys, part number and process filters, script name and
 * most-recent trace index. LoadXml and WriteXml move these to and from the attributes and key
 * child elements of one XML node, so both must use the same attribute names. GetKeyStr folds the
 * settings into one string, and Copy duplicates them with its own key list.
 */
using JalleRio.Retrieval;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace JalleRio.Charting.Models
{
    public class StandardSettings
    {
        public RetrievalMode Mode;
        public List<string> Keys;
        public string PartnoFilter;
        public string ProcessFilter;
        public string ScriptName;
        public int MostRecentTraceIdx;

        //DynamicRetrieval result container created AFTER calling retrieval to return MR Traces .
        public DynamicRetrievalHelper.MostRecentResults MostRecentInfoStore;


        /// <summary>
        /// Leaves Keys null, and LoadXml and Copy both use Keys, so set it to a list before calling
        /// either.
        /// </summary>
        public StandardSettings()
        {
        }

        /// <summary>
        /// Mode cannot be falsely set.. Only valid for Static or MostRecent types
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="mostRecent"></param>
        public StandardSettings(List<string> keys, bool mostRecent = false)
        {
            Mode = mostRecent ? RetrievalMode.MostRecent : RetrievalMode.Static;
            Keys = keys;
        }

        /// <summary>
        /// A single key becomes a one-item list in Static mode.
        /// </summary>
        public StandardSettings(string key): this(new List<string> { key })
        {
        }

        /// <summary>
        /// Appends each key element's text to the existing Keys rather than replacing them. A mode
        /// attribute that is not an integer makes int.Parse throw. A mostrecenttrace value that
        /// fails TryParse sets MostRecentTraceIdx to 0.
        /// </summary>
        public void LoadXml(XmlNode keysNode)
        {
            var mode = keysNode.Attributes["mode"];
            if (mode == null)
            {
                //key lists in the older format have no mode attribute and are treated as static
                Mode = RetrievalMode.Static;
            }
            else
            {
                Mode = (RetrievalMode)(int.Parse(mode.Value));
            }

            foreach (XmlNode keyValue in keysNode.SelectNodes("key"))
            {
                Keys.Add(keyValue.InnerText);
            }

            var partnoFilter = keysNode.Attributes["partnofilter"];
            if (partnoFilter != null)
                PartnoFilter = partnoFilter.Value;

            var processFilter = keysNode.Attributes["processfilter"];
            if (processFilter != null)
                  ProcessFilter = processFilter.Value;

            var scriptName = keysNode.Attributes["scriptname"];
            if (scriptName != null)
                ScriptName = scriptName.Value;

            var mostRecentTrace = keysNode.Attributes["mostrecenttrace"];
            if (mostRecentTrace != null)
                int.TryParse(mostRecentTrace.Value, out MostRecentTraceIdx);
        }

        public void WriteXml(XmlElement keysElement, XmlDocument xDoc)
        {
            var mode = xDoc.CreateAttribute("mode");
            mode.Value = ((int)Mode).ToString();
            keysElement.Attributes.Append(mode);


            // A null Keys writes no key elements instead of throwing.
            foreach (var key in Keys ?? new List<string>())
            {
                var keyElement = xDoc.CreateElement("key");
                keyElement.InnerText = key;
                keysElement.AppendChild(keyElement);
            }

            var partnoFilter = xDoc.CreateAttribute("partnofilter");
            // Null filters and a null script name are written as empty strings, so a LoadXml round
            // trip gives empty strings, not null.
            partnoFilter.Value = PartnoFilter ?? "";
            keysElement.Attributes.Append(partnoFilter);

            var processFilter = xDoc.CreateAttribute("processfilter");
            processFilter.Value = ProcessFilter ?? "";
            keysElement.Attributes.Append(processFilter);


            var scriptName = xDoc.CreateAttribute("scriptname");
            scriptName.Value = ScriptName ?? "";
            keysElement.Attributes.Append(scriptName);

            var mostRecentTrace = xDoc.CreateAttribute("mostrecenttrace");
            mostRecentTrace.Value = MostRecentTraceIdx.ToString() ?? "";
            keysElement.Attributes.Append(mostRecentTrace);
        }

        public StandardSettings Copy()
        {
            // The copy gets a new list of the same keys, so changing one Keys list leaves the
            // other alone. MostRecentInfoStore is not carried over and stays null.
            return new StandardSettings
            {
                Mode = Mode,
                Keys = Keys.ToList(),
                PartnoFilter = PartnoFilter,
                ProcessFilter = ProcessFilter,
                ScriptName = ScriptName,
                MostRecentTraceIdx = MostRecentTraceIdx
            };
        }

        /// <summary>
        /// MostRecentInfoStore is not special cached, so this is not needed
        /// </summary>
        /// <returns></returns>
        public string GetKeyStr()
        {
            // Joins the mode number, all keys, the script name, and the trace index only when it
            // is above 0. For example, mode value 1, keys A and B, script S and trace 2 give
            // 1ABS2, while trace 0 gives 1ABS.
            return ((int)Mode).ToString() + (Keys ?? new List<string>()).Aggregate("", (x, y) => x + y) +
                ScriptName + (MostRecentTraceIdx > 0? MostRecentTraceIdx.ToString() : "");
        }
    }
}
