/*
 * Holds one set of retrieval choices: key selection, count, period, filter, three override
 * dictionaries and three chart-type lists. It converts these to and from a retrieval XML element.
 * An instance starts empty from the SPC flag, or fillChoices fills it from a document whose root
 * is retrieval. ToXmlElement writes the same element and attribute names back, and it writes most
 * values only when they differ from their defaults, so reading the result restores them. Copy
 * gives an instance with its own dictionaries and lists, and XMLDynamic wraps the element in a
 * desktop element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using JalleRio.Retrieval;
using JalleRio.Charting;
using JalleRio.Charting.Models;

namespace JalleRio
{
    public class RetrChoices
    {
        /// <summary>
        /// Name of the root element that ToXmlElement writes and fillChoices looks for. If it
        /// changes, XML written under the old name is no longer read.
        /// </summary>
        public const string retrievalXmlName = "retrieval";
        /// <summary>
        /// Root element name used only by XMLDynamic, which nests the retrieval element inside it.
        /// </summary>
        public const string desktopXmlName = "desktop";

        /// <summary>
        /// These backing fields start at the values ToXmlElement treats as defaults (false, 0,
        /// empty). A fresh instance therefore writes only the spc attribute and a keys element,
        /// plus whatever StandardSettings.WriteXml adds.
        /// </summary>
        bool process = false;
        int procID = 0;
        bool priority = false;
        bool allSelected = false;
        bool locked = false;
        int count = 0;
        string period = string.Empty;
        string filter = string.Empty;
        string name = string.Empty;
        /// <summary>
        /// In each override dictionary the keys become XML element names in ToXmlElement, and the
        /// values are written with ToString.
        /// </summary>
        Dictionary<string, object> chtovr = new Dictionary<string, object>();
        Dictionary<string, object> retrovr = new Dictionary<string, object>();
        Dictionary<string, object> stdovr = new Dictionary<string, object>();
        /// <summary>
        /// Chart types for each list, serialized as their integer enum values under single,
        /// singlemult and mult.
        /// </summary>
        List<ChartType> charts = new List<ChartType>();
        List<ChartType> singlemultcharts = new List<ChartType>();
        List<ChartType> multcharts = new List<ChartType>();
        bool changeDefaultColor = false;
        bool changeDefaultSort = false;

        /// <summary>
        /// Starts in Static mode with an empty key list, so StaticKeys can be read on a new
        /// instance without throwing.
        /// </summary>
        public StandardSettings StandardSettings = new StandardSettings() { Mode = RetrievalMode.Static, Keys = new List<string>() };

        /// <summary>
        /// The only way to set SPC outside XML loading, because its setter is private; Copy relies
        /// on this.
        /// </summary>
        public RetrChoices(bool spcData)
        {
            SPC = spcData;
        }

        /// <summary>
        /// An empty string skips parsing and leaves every default in place, with SPC false.
        /// Malformed XML makes LoadXml throw an XmlException before any field is set.
        /// </summary>
        public RetrChoices(string xml, HSICfg cfg, HSIADO ado, HSIUser user)
        {
            if (xml.Length > 0)
            {
                var xDoc = new XmlDocument();
                xDoc.LoadXml(xml);
                fillChoices(xDoc, cfg, ado, user);
            }
        }

        /// <summary>
        /// A null document leaves the defaults in place, the same as an empty string in the other
        /// constructor.
        /// </summary>
        public RetrChoices(XmlDocument xDoc, HSICfg cfg, HSIADO ado, HSIUser user)
        {
            if (xDoc != null)
            {
                fillChoices(xDoc, cfg, ado, user);
            }
        }

        /// <summary>
        /// The override dictionaries and chart lists get new containers, so adding or removing
        /// entries on the copy leaves this instance unchanged. The stored override values are still
        /// the same objects. StandardSettings goes through its own Copy.
        /// </summary>
        public RetrChoices Copy()
        {
            return new RetrChoices(SPC)
            {
                process = this.process,
                procID = this.procID,
                priority = this.priority,
                allSelected = this.allSelected,
                locked = this.locked,
                count = this.count,
                period = this.period,
                filter = this.filter,
                SecondaryFilter = this.SecondaryFilter,
                ChartSkin = this.ChartSkin,
                name = this.name,
                chtovr = this.chtovr.ToDictionary(x => x.Key, y => y.Value),
                retrovr = this.retrovr.ToDictionary(x => x.Key, y => y.Value),
                stdovr = this.stdovr.ToDictionary(x => x.Key, y => y.Value),
                StandardSettings = this.StandardSettings.Copy(),
                charts = this.charts.ToList(),
                singlemultcharts = this.singlemultcharts.ToList(),
                multcharts = this.multcharts.ToList(),
                changeDefaultColor = this.changeDefaultColor,
                changeDefaultSort = this.changeDefaultSort
            };
        }

        public bool SPC { get; private set; }

        public bool Process
        {
            get
            {
                return process;
            }
            set
            {
                process = value;
            }
        }

        public int ProcID
        {
            get
            {
                return procID;
            }
            set
            {
                procID = value;
            }
        }

        public bool Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        public bool AllKeysSelected
        {
            get
            {
                return allSelected;
            }
            set
            {
                // Selecting all keys discards any static key list, and the retrieval mode is left
                // as it is. Setting false keeps the current keys, so clearing the flag does not
                // bring back earlier keys.
                if (value)
                {
                    // clear out the staticKeys if its been selected as the All Selected option
                    StandardSettings.Keys = new List<string>();
                }

                allSelected = value;
            }
        }

        /// <summary>
        /// StaticKeys are used when the form is directed to use specific keys for its charts
        /// </summary>
        public List<string> StaticKeys
        {
            get
            {
                // Keys are exposed only in the Static and StaticMostRecent modes; in any other
                // mode the getter throws InvalidOperationException.
                if (StandardSettings.Mode != RetrievalMode.Static && StandardSettings.Mode != RetrievalMode.StaticMostRecent)
                    throw new InvalidOperationException("Static keys are not available");

                return StandardSettings.Keys;
            }
            set
            {
                // Assigning keys forces plain Static mode, which replaces a StaticMostRecent
                // setting, and leaves AllKeysSelected unchanged.
                StandardSettings.Mode = RetrievalMode.Static;
                StandardSettings.Keys = value;
            }
        }

        public string Period
        {
            get
            {
                return period;
            }
            set
            {
                period = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        public string Filter
        {
            get
            {
                return filter;
            }
            set
            {
                filter = value;
            }
        }

        /// <summary>
        /// Copy carries SecondaryFilter, but ToXmlElement does not write it and fillChoices does
        /// not read it, so it does not survive an XML round trip.
        /// </summary>
        public string SecondaryFilter { get; set; }

        public Dictionary<string, object> ChartOverrides
        {
            get
            {
                return chtovr;
            }
            set
            {
                chtovr = value;
            }
        }

        public Dictionary<string, object> RetrievalOverrides
        {
            get
            {
                return retrovr;
            }
            set
            {
                retrovr = value;
            }
        }

        public Dictionary<string, object> StandardOverrides
        {
            get
            {
                return stdovr;
            }
            set
            {
                stdovr = value;
            }
        }

        public List<ChartType> Charts
        {
            get
            {
                return charts;
            }
            set
            {
                charts = value;
            }
        }

        public List<ChartType> SingleMultCharts
        {
            get
            {
                return singlemultcharts;
            }
            set
            {
                singlemultcharts = value;
            }
        }

        public List<ChartType> MultCharts
        {
            get
            {
                return multcharts;
            }
            set
            {
                multcharts = value;
            }
        }

        public bool ChangeDefaultColor
        {
            get
            {
                return changeDefaultColor;
            }
            set
            {
                changeDefaultColor = value;
            }
        }

        public bool ChangeDefaultSort
        {
            get
            {
                return changeDefaultSort;
            }
            set
            {
                changeDefaultSort = value;
            }
        }

        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Written as chartskin only when non-empty. On load, any chartskin element is taken as it
        /// is, including empty text.
        /// </summary>
        public string ChartSkin { get; set; }

        /// <summary>
        /// Returns the markup of the retrieval element. The element is never attached to the
        /// temporary document, which only serves to create it.
        /// </summary>
        public string XML(bool dashboard)
        {
            var xDoc = new XmlDocument();
            var xRoot = ToXmlElement(dashboard, xDoc);

            return xRoot.OuterXml;
        }

        /// <summary>
        /// Builds the element on the given document, or on a new one, without appending it, so the
        /// caller must place it. XMLDynamic passes its own document so the result can be appended
        /// there.
        /// </summary>
        public XmlElement ToXmlElement(bool dashboard, XmlDocument xDoc = null)
        {
            if (xDoc == null)
            {
                xDoc = new XmlDocument();
            }

            var xRoot = xDoc.CreateElement(retrievalXmlName);
            if (name.Length > 0)
            {
                xRoot.SetAttribute("name", name);
            }
            // Unlike the other values, spc is always written, so a reader can restore SPC even
            // when nothing else was set. bool.ToString gives True or False, which bool.TryParse
            // reads back.
            xRoot.SetAttribute("spc", SPC.ToString());
            if (locked)
            {
                xRoot.SetAttribute("lock", locked.ToString());
            }

            // Zero or negative counts are not written, so reading the XML back gives 0 for them.
            if (count > 0)
            {
                var xCount = xDoc.CreateElement("count");
                xCount.InnerText = count.ToString();
                xRoot.AppendChild(xCount);
            }
            if (period.Length > 0)
            {
                var xPeriod = xDoc.CreateElement("period");
                xPeriod.InnerText = period;
                xRoot.AppendChild(xPeriod);
            }
            if (filter.Length > 0)
            {
                var xFilter = xDoc.CreateElement("filter");
                xFilter.InnerText = filter;
                xRoot.AppendChild(xFilter);
            }
            if (changeDefaultColor)
            {
                var xChg = xDoc.CreateElement("chgColor");
                xChg.InnerText = changeDefaultColor.ToString();
                xRoot.AppendChild(xChg);
            }
            if (changeDefaultSort)
            {
                var xChg = xDoc.CreateElement("chgSort");
                xChg.InnerText = changeDefaultSort.ToString();
                xRoot.AppendChild(xChg);
            }
            if (!string.IsNullOrEmpty(ChartSkin))
            {
                var chartSkin = xDoc.CreateElement("chartskin");
                chartSkin.InnerText = ChartSkin;
                xRoot.AppendChild(chartSkin);
            }

            // The keys element is always added, even with no attributes, because
            // StandardSettings.WriteXml writes its data into it.
            var xKeys = xDoc.CreateElement("keys");

            // Each flag is written only when true, and procID only when positive. fillChoices
            // leaves a missing attribute at false or 0, which matches these defaults.
            if (process == true)
                xKeys.SetAttribute("proc", process.ToString());
            
            if (priority == true)
                xKeys.SetAttribute("pri", priority.ToString());
            
            if (allSelected == true)
                xKeys.SetAttribute("all", allSelected.ToString());
            
            if (procID > 0)
                xKeys.SetAttribute("procid", procID.ToString());

            StandardSettings.WriteXml(xKeys, xDoc);
            xRoot.AppendChild(xKeys);
            
            // Each override key becomes an element name, so keys must be valid XML names. Each
            // value must be non-null, because ToString is called on it. On load, these entries
            // pass through Charts.SetRetrOverride and SetStdOverride rather than being copied
            // verbatim.
            if (retrovr.Count > 0)
            {
                var xRetr = xDoc.CreateElement("retrovr");
                foreach (var s in retrovr.Keys)
                {
                    var xr = xDoc.CreateElement(s);
                    xr.InnerText = retrovr[s].ToString();
                    xRetr.AppendChild(xr);
                }
                xRoot.AppendChild(xRetr);
            }
            if (stdovr.Count > 0)
            {
                var xStd = xDoc.CreateElement("stdovr");
                foreach (var s in stdovr.Keys)
                {
                    var xr = xDoc.CreateElement(s);
                    xr.InnerText = stdovr[s].ToString();
                    xStd.AppendChild(xr);
                }
                xRoot.AppendChild(xStd);
            }

            // Dashboard output leaves out the chart overrides and all three chart lists, so XML
            // written with dashboard true restores only the retrieval settings.
            if (!dashboard)
            {
                if (chtovr.Count > 0)
                {
                    var xCht = xDoc.CreateElement("chtovr");
                    foreach (var s in chtovr.Keys)
                    {
                        var xr = xDoc.CreateElement(s);
                        xr.InnerText = chtovr[s].ToString();
                        xCht.AppendChild(xr);
                    }
                    xRoot.AppendChild(xCht);
                }

                if (charts.Count > 0)
                {
                    var xSingle = xDoc.CreateElement("single");
                    foreach (var cht in charts)
                    {
                        var xC = xDoc.CreateElement("chart");
                        // Stored as the enum's integer; for example, a ChartType whose value is 3
                        // is written as 3. addChart reverses this.
                        xC.InnerText = ((int)cht).ToString();
                        xSingle.AppendChild(xC);
                    }
                    xRoot.AppendChild(xSingle);
                }
                if (singlemultcharts.Count > 0)
                {
                    var xSingleMult = xDoc.CreateElement("singlemult");
                    foreach (var cht in singlemultcharts)
                    {
                        var xC = xDoc.CreateElement("chart");
                        xC.InnerText = ((int)cht).ToString();
                        xSingleMult.AppendChild(xC);
                    }
                    xRoot.AppendChild(xSingleMult);
                }
                if (multcharts.Count > 0)
                {
                    var xMult = xDoc.CreateElement("mult");
                    foreach (var cht in multcharts)
                    {
                        var xC = xDoc.CreateElement("chart");
                        xC.InnerText = ((int)cht).ToString();
                        xMult.AppendChild(xC);
                    }
                    xRoot.AppendChild(xMult);
                }
            }

            return xRoot;
        }

        private void fillChoices(XmlDocument xDoc, HSICfg cfg, HSIADO ado, HSIUser user)
        {
            // XPath from the document node matches only a root element named retrieval. A desktop
            // document from XMLDynamic, where retrieval is nested, therefore fills nothing.
            XmlNode xNode = xDoc.SelectSingleNode(retrievalXmlName);
            if (xNode != null)
            {
                if (xNode.Attributes["name"] != null)
                {
                    name = xNode.Attributes["name"].Value;
                }
                bool valB;
                // SPC is read before the override sections because SetRetrOverride, SetStdOverride
                // and ChartOptions all take it as an argument.
                if (xNode.Attributes["spc"] != null)
                {
                    if (bool.TryParse(xNode.Attributes["spc"].Value, out valB))
                    {
                        SPC = valB;
                    }
                }
                if (xNode.Attributes["lock"] != null)
                {
                    if (bool.TryParse(xNode.Attributes["lock"].Value, out valB))
                    {
                        locked = valB;
                    }
                }

                // Unparseable numbers or booleans are skipped without throwing, leaving the
                // current value in place.
                int valI;

                var xCount = xNode.SelectSingleNode("count");
                if (xCount != null && int.TryParse(xCount.InnerText, out valI))
                {
                    count = valI;
                }
                var xPeriod = xNode.SelectSingleNode("period");
                // Empty period or filter text keeps the existing empty string.
                if (xPeriod != null && xPeriod.InnerText.Length > 0)
                {
                    period = xPeriod.InnerText;
                }
                var xFilter = xNode.SelectSingleNode("filter");
                if (xFilter != null && xFilter.InnerText.Length > 0)
                {
                    filter = xFilter.InnerText;
                }
                var xChgColor = xNode.SelectSingleNode("chgColor");
                if (xChgColor != null)
                {
                    if (bool.TryParse(xChgColor.InnerText, out valB))
                    {
                        changeDefaultColor = valB;
                    }
                }
                var xChgSort = xNode.SelectSingleNode("chgSort");
                if (xChgSort != null)
                {
                    if (bool.TryParse(xChgSort.InnerText, out valB))
                    {
                        changeDefaultSort = valB;
                    }
                }
                var chartSkin = xNode.SelectSingleNode("chartskin");
                if (chartSkin != null)
                {
                    this.ChartSkin = chartSkin.InnerText;
                }

                var xKeys = xNode.SelectSingleNode("keys");

                if (xKeys != null)
                {
                    if (xKeys.Attributes["proc"] != null && bool.TryParse(xKeys.Attributes["proc"].Value, out valB))
                        process = valB;
                    if (xKeys.Attributes["pri"] != null && bool.TryParse(xKeys.Attributes["pri"].Value, out valB))
                        priority = valB;
                    if (xKeys.Attributes["all"] != null && bool.TryParse(xKeys.Attributes["all"].Value, out valB))
                        allSelected = valB;
                    if (xKeys.Attributes["procid"] != null && int.TryParse(xKeys.Attributes["procid"].Value, out valI))
                        procID = valI;

                    // The key data itself is left to StandardSettings, which reads the same
                    // element that WriteXml filled.
                    StandardSettings.LoadXml(xKeys);
                }
                
                var xRetrovrList = xNode.SelectSingleNode("retrovr");
                if (xRetrovrList != null)
                {
                    foreach (XmlNode x in xRetrovrList.ChildNodes)
                    {
                        // retrovr is passed by ref, so the helper may add to it or replace it. How
                        // each name and text is parsed depends on SPC and cfg.
                        JalleRio.Charts.SetRetrOverride(x.Name, x.InnerText, SPC, cfg, ref retrovr);
                    }
                }
                var xStdovrList = xNode.SelectSingleNode("stdovr");
                if (xStdovrList != null)
                {
                    foreach (XmlNode x in xStdovrList.ChildNodes)
                    {
                        JalleRio.Charts.SetStdOverride(x.Name, x.InnerText, SPC, ref stdovr);
                    }
                }

                // set initial chart options
                XmlNode xChartOptions = xNode.SelectSingleNode("chtovr");
                if (xChartOptions != null)
                {
                    // Chart overrides are rebuilt through ChartOptions, which needs cfg, ado and
                    // user, and the result replaces chtovr entirely.
                    ChartOptions options = new ChartOptions(cfg, ado, user, SPC);
                    options.SetChartOverrides(xChartOptions);

                    chtovr = options.ChartOverrides();
                }

                // Chart lists are appended to rather than cleared. On a fresh instance they start
                // empty, so the order in the XML is kept.
                var xSingle = (xNode.SelectSingleNode("single"));
                if (xSingle != null)
                {
                    foreach (XmlNode c in xSingle.ChildNodes)
                    {
                        addChart(c.InnerText, charts);
                    }
                }
                var xSingleMult = xNode.SelectSingleNode("singlemult");
                if (xSingleMult != null)
                {
                    foreach (XmlNode c in xSingleMult.ChildNodes)
                    {
                        addChart(c.InnerText, singlemultcharts);
                    }
                }
                var xMult = xNode.SelectSingleNode("mult");
                if (xMult != null)
                {
                    foreach (XmlNode c in xMult.ChildNodes)
                    {
                        addChart(c.InnerText, multcharts);
                    }
                }
            }
        }

       
        /// <summary>
        /// Adds a chart type only when the text is an integer that ChartType defines. For example,
        /// text 3 is added if ChartType has a member with value 3. Text abc, or 999 with no such
        /// member, is dropped without error.
        /// </summary>
        private void addChart(string c, List<ChartType> chtList)
        {
            int intCheck;
            if (int.TryParse(c, out intCheck))
            {
                if (Enum.IsDefined(typeof(ChartType), intCheck))
                {
                    chtList.Add((ChartType)Enum.ToObject(typeof(ChartType), intCheck));
                }
            }
        }

        /// <summary>
        /// Produces a desktop document with the report name and layout type when they are given,
        /// and the Dynamic report type as an integer. The full non-dashboard retrieval element is
        /// nested inside it.
        /// </summary>
        public string XMLDynamic(string rptName, string chartLayoutType)
        {
            var xDoc = new XmlDocument();

            var xRoot = xDoc.CreateElement(desktopXmlName);
            if(!string.IsNullOrEmpty(rptName))
            {
                xRoot.SetAttribute("name", rptName);
            }
            xRoot.SetAttribute("type", ((int)HSIReportType.Dynamic).ToString());
            if (!string.IsNullOrEmpty(chartLayoutType))
            {
                xRoot.SetAttribute("layouttype", chartLayoutType);
            }
            
            xDoc.AppendChild(xRoot);

            xRoot.AppendChild(ToXmlElement(false, xDoc));

            return xDoc.OuterXml;
        }
    }
}
