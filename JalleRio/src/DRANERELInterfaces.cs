using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using JalleRio.Retrieval;

namespace JalleRio
{
	public class KeyValueItem
	{
		public string Key;
		public string Value;

		public KeyValueItem(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public override string ToString()
		{
			return Value;
		}
	}

	public class PlannedInspection
	{
		#region Data members
		public string name;
		public string inspectionName;
		/// <summary>
		/// Stored apart in the report's bonus field by Save, so it is kept out of the JSON.
		/// </summary>
		[JsonIgnore]
		public string expirationDate;
		public string revNotes;
		public PlanInspAvailability availability;
		public List<Tuple<string, string>> userDocList;
		public string DMSProc;
		public Dictionary<int, string> DMSParts;
		public Dictionary<int, string> traceabilityValues;
		public Dictionary<int, string> numericInputValues;
		public List<int> invisibleNumericInputs;
		/// <summary>
		/// Stored as a separate PlannedInspUserList record by Save, so it is kept out of the JSON.
		/// </summary>
		[JsonIgnore]
		public List<string> assignedUsers;
		[JsonIgnore]
		private HSIADO ado;
		[JsonIgnore]
		private DRANERELCfg cfg;
		[JsonIgnore]
		private DRANERELUser usr;

		public enum PlanInspAvailability
		{
			None = 0,
			PC = 1,
			Mobile = 2,
			Both = 3
		};
		#endregion Data members

		#region Constructors
		/// <summary>
		/// Tests to see if the Planned Inspection already exists.
		/// </summary>
		public static bool Exists(HSIADO ADO, DRANERELCfg CFG, DRANERELUser USER, string planInspName)
		{
			DRANERELReport report = new DRANERELReport(ADO, CFG.GetTable(TableName.Hsirpt), USER.UserValue(UserItem.name));
			DRANERELReportType type = DRANERELReportType.PlannedInspection;
			return report.Exists(planInspName, type);
		}

		/// <summary>
		/// If a Planned Inspection exists, parses it into a PlannedInspection object and returns it. If not creates a default object.
		/// </summary>
		public static PlannedInspection Create(HSIADO ADO, DRANERELCfg CFG, DRANERELUser USER, string planInspName)
		{
			DRANERELReport report = new DRANERELReport(ADO, CFG.GetTable(TableName.Hsirpt), USER.UserValue(UserItem.name));
			DRANERELReportType type = DRANERELReportType.PlannedInspection;
			string blob = report.GetText(planInspName, type, false);
			PlannedInspection planInsp = new PlannedInspection();
			if (blob.IsNullOrWhiteSpace())
			{
				//Create Planned Inspection with default values
				planInsp.name = planInspName;
			}
			else
			{
				// Replaces the default object, so any field missing from the stored JSON takes
				// whatever value deserialization gives it.
				planInsp = DRANERELStrings.DeserializeObject<PlannedInspection>(blob);
			}
			// These are not serialized and must be set again after every load, or Save and
			// ToLiveCode would fail on null.
			planInsp.ado = ADO;
			planInsp.cfg = CFG;
			planInsp.usr = USER;
			report = new DRANERELReport(ADO, CFG.GetTable(TableName.Hsirpt), USER.UserValue(UserItem.name));
			blob = report.GetText(planInspName, DRANERELReportType.PlannedInspUserList, false);
			if (!blob.IsNullOrWhiteSpace())
			{
				planInsp.assignedUsers = DRANERELStrings.DeserializeObject<List<string>>(blob);
			}
			//Planned Insp Expiration Date
			planInsp.expirationDate = report.GetBonus(planInspName, DRANERELReportType.PlannedInspection);
			return planInsp;
		}

		/// <summary>
		/// Instantiates an empty Planned Inspection.
		/// </summary>
		public PlannedInspection()
		{
			DMSParts = new Dictionary<int, string>();
			DMSProc = string.Empty;

			expirationDate = string.Empty;
			inspectionName = string.Empty;
			name = string.Empty;
			revNotes = string.Empty;

			assignedUsers = new List<string>();
			numericInputValues = new Dictionary<int, string>();
			traceabilityValues = new Dictionary<int, string>();
			userDocList = new List<Tuple<string, string>>();

			availability = PlanInspAvailability.None;

			invisibleNumericInputs = new List<int>();
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Saves the Planned Inspection to the database as a blob.
		/// </summary>
		public void Save()
		{
			string serialized = DRANERELStrings.SerializeObject(this);
			DRANERELReport report = new DRANERELReport(ado, cfg.GetTable(TableName.Hsirpt), usr.UserValue(UserItem.name));
			object[] args = { report, name, DRANERELReportType.PlannedInspection, serialized };
			Portal.PortalMethod(PortalType.RPT_U, "bswtb", args);
			//Planned Insp Expiration Date
			report.UpdateBonus(name, DRANERELReportType.PlannedInspection, expirationDate, false);
			//Planned Insp Availability
			report.UpdatePOS(name, DRANERELReportType.PlannedInspection, (int)availability, false);
			//Planned Insp User List
			args = new object[] { report, name, DRANERELReportType.PlannedInspUserList, DRANERELStrings.SerializeObject(assignedUsers) };
			Portal.PortalMethod(PortalType.RPT_U, "fiyws", args);
			// The user list's POS flag is 1 when users are assigned and 0 otherwise.
			if (assignedUsers.Count == 0)
			{
				report.UpdatePOS(name, DRANERELReportType.PlannedInspUserList, (int)0, false);
			}
			else
			{
				report.UpdatePOS(name, DRANERELReportType.PlannedInspUserList, (int)1, false);
			}
		}

		/// <summary>
		/// Serializes the Planned Inspection as a JSON with whitespace for readability.
		/// </summary>
		public string ToJSONReadable()
		{
			return DRANERELStrings.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
		}

		/// <summary>
		/// Gets the part of the XML that gets the code to GS Collect.
		/// </summary>
		public string ToLiveCode()
		{
			string pageDelimiter = "\u001E";

			DRANERELReport report = new DRANERELReport(ado, cfg.GetTable(TableName.Hsirpt), usr.UserValue(UserItem.name));

			//Inspection XML if it's the current pub no need to check. If published XML that does not exist- throw error.
			string inspectionXML = report.GetText(inspectionName, DRANERELReportType.MobilePublishedXML, true);

			if (inspectionXML.IsNullOrWhiteSpace())
			{
				return "ERROR. The Inspection does not exist. Try re-saving the Inspection. Also make sure that the Inspection has been published for GS Collect.";
			}
			// Wrapped in a single root because the stored XML may hold several top-level page
			// elements; the wrapper is cut off again at the end.
			inspectionXML = "<inspection>" + inspectionXML + "</inspection>";
			System.Xml.XmlDocument startUp = new System.Xml.XmlDocument();
			startUp.XmlResolver = null;
			try
			{
				startUp.LoadXml(inspectionXML);
			}
			catch
			{
				return "ERROR. The Inspection is malformed. Try re-saving the Inspection.";
			}

			System.Xml.XmlNode iProcedureNode = startUp.SelectSingleNode("//Process");
			string oldProc = iProcedureNode != null ? iProcedureNode.InnerText : string.Empty;
			//Proc name.
			if (iProcedureNode != null && !string.IsNullOrWhiteSpace(DMSProc))
			{
				iProcedureNode.InnerText = DMSProc;
			}

			//For numeric inputs, part number tests.
			string defList = report.GetText(inspectionName, DRANERELReportType.InspectionCombinedXML, false);
			System.Xml.XmlDocument defListXML = new System.Xml.XmlDocument();
			defListXML.XmlResolver = null;
			try
			{
				defListXML.LoadXml(defList);
			}
			catch
			{
				return "ERROR. The Inspection is malformed. Try re-saving the Inspection.";
			}

			foreach (KeyValuePair<int, string> numericValues in numericInputValues)
			{
				string xPath;
				try
				{
					// The path is worked out in the definition XML and then used on the inspection
					// XML, so both documents must have the same element order.
					xPath = PlannedInspection.FindXPath(defListXML.SelectSingleNode("//ni[@UID=\"" + numericValues.Key + "\"]"));
				}
				catch
				{
					return "ERROR. The Planned Inspection references a numeric input that does not exist.";
				}
				// The node is removed from both documents so that later paths built from
				// defListXML still match startUp.
				if (invisibleNumericInputs.Contains(numericValues.Key))
				{
					startUp.SelectSingleNode(xPath).ParentNode.RemoveChild(startUp.SelectSingleNode(xPath));
					defListXML.SelectSingleNode(xPath).ParentNode.RemoveChild(defListXML.SelectSingleNode(xPath));
				}
				else
				{
					startUp.SelectSingleNode(xPath).Attributes["spc"].InnerText = numericValues.Value;
				}
			}
			foreach (KeyValuePair<int, string> DMSPart in DMSParts)
			{
				string xPath;
				try
				{
					xPath = PlannedInspection.FindXPath(defListXML.SelectSingleNode("//part[@UID=\"" + DMSPart.Key + "\"]"));
				}
				catch
				{
					return "ERROR. The Planned Inspection references a part number test that does not exist.";
				}
				startUp.SelectSingleNode(xPath).InnerText = DMSPart.Value;
			}
			//If DMSProc is the proc from the inspection, then we shouldn't need to edit any of the defect lists. This also prevents a bug where the user has an override state for the inspection (and the defect lists).
			if (oldProc != DMSProc)
			{
				//Defect lists.
				while (true)
				{
					string xPath = string.Empty;
					try
					{
						xPath = PlannedInspection.FindXPath(defListXML.SelectSingleNode("//defList[@overproc=\"" + DRANERELStrings.USETHECURRENTINSPECTIONPROCESS + "\"]"));
					}
					catch { }
					if (!string.IsNullOrWhiteSpace(xPath))
					{
						startUp.SelectSingleNode(xPath).InnerText = "";
						System.Xml.XmlNode newDefectNode = startUp.CreateElement("defect");
						foreach (string newDefect in DMSProcess.GetDefectLabelsForProcess(ado, cfg, DMSProc))
						{
							newDefectNode = startUp.CreateElement("defect");
							newDefectNode.InnerText = newDefect;
							startUp.SelectSingleNode(xPath).AppendChild(newDefectNode);
						}
						defListXML.SelectSingleNode(xPath).Attributes["overproc"].InnerText = "WASUSINGINSPECCTIONPROCESS";
					}
					else
					{
						break;
					}
				}
			}

			//Need to have defect list XML with its own properties after the processing done with the actual Inspection XML. This is necessary to keep track of these states in the bucket below.
			string defListTmp = defListXML.OuterXml.Replace("WASUSINGINSPECCTIONPROCESS", DRANERELStrings.USETHECURRENTINSPECTIONPROCESS);
			defListXML.LoadXml(defListTmp);

			//Query for traceability.
			System.Xml.XmlNode preScriptNode = startUp.SelectSingleNode("//preScript");
			bool nodeExists = false;
			if (preScriptNode == null)
			{
				preScriptNode = startUp.CreateElement("preScript");
				// Despite its name, true here means the node was just created and still has to be
				// appended to the page.
				nodeExists = true;
			}
			string preScript = preScriptNode.InnerText;
			int UDLPage = Int32.Parse(defListXML.SelectSingleNode("//UDLPage").InnerText);
			int UDLDesc = Int32.Parse(defListXML.SelectSingleNode("//UDLDesc").InnerText);
			foreach (KeyValuePair<int, string> traceMins in traceabilityValues)
			{
				//Not traceabilities if they are the main UDL Page or UDL Disposition.
				//UDL Page and UIL Disposition are startup data and go in the inspection's startup, not here in its queries.
				if (traceMins.Key == UDLPage || traceMins.Key == UDLDesc)
				{
				}
				else if (preScript.Length > 0)
				{
					preScript += "&cr& set the cUDL" + traceMins.Key + " of card \"DE\" to \"" + traceMins.Value.Replace("\"", "\" & quote & \"") + "\"";
				}
				else
				{
					preScript += "set the cUDL" + traceMins.Key + " of card \"DE\" to \"" + traceMins.Value.Replace("\"", "\" & quote & \"") + "\"";
				}
			}
			preScriptNode.InnerText = preScript;
			if (nodeExists)
			{
				startUp.SelectSingleNode("//page | //Page | //PAGE").AppendChild(preScriptNode);
			}

			//the 12 and 13 strip out the outer stuff.
			string toReturn = startUp.OuterXml;
			// 12 and 13 are the lengths of "<inspection>" and "</inspection>".
			toReturn = toReturn.Substring(12, toReturn.Length - 12 - 13);
			// A record-separator character follows every closing page tag, whatever its case, and
			// the tag is written back in lowercase.
			toReturn = toReturn.Replace("</page>", "</page>" + pageDelimiter);
			toReturn = toReturn.Replace("</Page>", "</page>" + pageDelimiter);
			toReturn = toReturn.Replace("</PAGE>", "</page>" + pageDelimiter);

			//Without this, &cr& in preScript would show up as &amp;cr&; ampersands elsewhere stay escaped.
			toReturn = toReturn.Replace(preScriptNode.OuterXml, preScriptNode.OuterXml.Replace("&amp;", "&"));

			return toReturn;
		}

		/// <summary>
		/// Builds a positional path such as "/inspection[1]/page[2]/ni[1]"; it throws on a null
		/// node, which callers treat as a missing UID.
		/// </summary>
		public static string FindXPath(System.Xml.XmlNode node)
		{
			StringBuilder builder = new StringBuilder();
			while (node != null)
			{
				switch (node.NodeType)
				{
					case System.Xml.XmlNodeType.Attribute:
						builder.Insert(0, "/@" + node.Name);
						node = ((System.Xml.XmlAttribute)node).OwnerElement;
						break;
					case System.Xml.XmlNodeType.Element:
						int index = FindElementIndex((System.Xml.XmlElement)node);
						builder.Insert(0, "/" + node.Name + "[" + index + "]");
						node = node.ParentNode;
						break;
					case System.Xml.XmlNodeType.Document:
						return builder.ToString();
					default:
						throw new System.ArgumentException("Only elements and attributes are supported");
				}
			}
			throw new System.ArgumentException("Node was not in a document");
		}
		public static int FindElementIndex(System.Xml.XmlElement element)
		{
			System.Xml.XmlNode parentNode = element.ParentNode;
			if (parentNode is System.Xml.XmlDocument)
			{
				return 1;
			}
			System.Xml.XmlElement parent = (System.Xml.XmlElement)parentNode;
			int index = 1;
			// Indexes are 1-based and count only sibling elements with the same name, as XPath
			// position predicates do.
			foreach (System.Xml.XmlNode candidate in parent.ChildNodes)
			{
				if (candidate is System.Xml.XmlElement && candidate.Name == element.Name)
				{
					if (candidate == element)
					{
						return index;
					}
					index++;
				}
			}
			throw new System.ArgumentException("Couldn't find element within parent");
		}
		#endregion Methods
	}
}
