using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Xml;
using JalleRio.Retrieval;

namespace JalleRio {
	/// <summary>
	/// Chart Options  definition, reading, assignment and conversion functions.  Contains the chart colors, line  widths, etc. that allow a lot of flexibility in chart appearance.
	/// </summary>
	public partial class ChartOptions {

		#region methods

		/// <summary>
		/// Are two fonts the same?
		/// </summary>
		/// <param name="f1">First font</param>
		/// <param name="f2">Second font</param>
		/// <returns>true or false indicating if the fonts are the same</returns>
		bool sameFont(Font f1, Font f2) {

			// Only the name, size and style are compared; other font properties are ignored.
			if (f1.Name == f2.Name
				&& f1.Size == f2.Size
				&& f1.Style == f2.Style)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Return only those chart options that are currently overridden.
		/// </summary>
		/// <returns>A list of overriden <see cref="Dictionary{TKey,TValue}"/>name/value pairs.</returns>
		public Dictionary<string, object> ChartOverrides() {

			// Returns the internal dictionary itself, so changes made by the caller alter the
			// stored overrides.
			return chtOvr;
		}

		/// <summary>
		/// Find and set the specified chart options.  This routine is used for things like contents/data
		/// section overrides and such things as api requests for chart overrides.
		/// </summary>
		/// <param name="chtOverrides">a <see cref="Dictionary{TKey,TValue}"/> containing name/value pairs of overrides</param>
		/// <param name="newChtOpt">boolean indicating if this is the desired outcome</param>
		/// <param name="chartskin">text value with an embedded chart skin, if supplied</param>
		public void SetChartOverrides(Dictionary<string, object> chtOverrides, bool newChtOpt, string chartskin = "") {

			// Keeps a reference to the caller's dictionary rather than a copy. Later changes by
			// the caller show up in ChartOverrides().
			chtOvr = chtOverrides;

			// establish defaults externally
			if (!newChtOpt) {
				// When the call is not for new options, every option is reset first, so any option
				// missing from the list falls back to its default.
				setAllDefaults();
			}

			foreach (KeyValuePair<string, object> kvp in chtOverrides)
				setValue(kvp.Key, kvp.Value);

			// special setting from merge document
			if (chartskin != "") {
				// The skin name is set after the overrides, so it is the last value assigned.
				ChartSkin = chartskin;
			}

		}

		/// <summary>
		/// Find and set the specified chart options.  This routine is used for things like contents/data section overrides
		/// and such things as api request for chart overrides
		/// </summary>
		/// <param name="cNode">[<see cref="XmlNode"/>]  A Xml node containing the set of options on the chart</param>
		/// <returns><b>True</b> or <b>False</b> indicating success or failure</returns>
		public bool SetChartOverrides(XmlNode cNode) {

			// clear all pre-existing overrides for this chart
			chtOvr = new Dictionary<string, object>();

			foreach (XmlNode charttype in cNode.ChildNodes) {

				switch (charttype.Name) {

					case "chartcolorbackground":  // normally, when graph is gray, show SPC on white
						// When the node has a background color but no plot color, the plot takes
						// the background's value. No plot node exists in that case, so the later
						// general handling cannot add a second "chartcolorplot" key.
						bool hasPlotColors = cNode.ChildNodes.Cast<XmlNode>().Where(x => x.Name == "chartcolorplot").Count() != 0;
						if (!hasPlotColors) {
							object res;
							if (convertChartOverride("chartcolorplot", charttype.InnerText, out res) && setValue("chartcolorplot", res)) {
								chtOvr.Add("chartcolorplot", res);
							} 
						}
						// Falls through to the general handling, so the background value itself is
						// still applied and recorded.
						break;
				}


				object tobj;
				string name = charttype.Name;
				if (convertChartOverride(charttype.Name, charttype.InnerText, out tobj)) {

					// The spc flag is set directly and is never recorded in the override list, so
					// ChartOverrides() will not report it.
					if (name == "spc" && tobj is bool) {
						spc = (bool)tobj;
					} else { 
						// if not returned, not an override that can be set; skip it
						if (setValue(name, tobj)) {
							// Dictionary.Add throws on a duplicate key, so repeated element names
							// in the node raise an exception here.
							chtOvr.Add(name, tobj);
						}
					}
				}
			}

			// Returns true on every path that completes.
			return true;
		}

		/// <summary>
		/// Standard chart color assignments can be changed for a given chart.  This property indicates that to user code.
		/// </summary>
		public bool ChangeDefaultColor {
			get { return changeDefaultColor; }
			set { changeDefaultColor = value; }
		}

		/// <summary>
		/// Standard chart color assignments can be changed for a given chart.  This property tells user code that, if true,
		/// the default sample color assignment scheme should be applied.  If false, a special color scheme will apply.
		/// </summary>
		public bool ChangeDefaultSort {
			get { return changeDefaultSort; }
			set { changeDefaultSort = value; }
		}

		/// <summary>
		/// Controls either user or internal policies restricting <see cref="Sample"/> dependent coloring on <see cref="DayTrace"/> plots
		/// if the value is not zero.  This was added to deal with similar <see cref="Sample"/> color schemes appearing indistinguishable
		/// from each other.  It gets reset periodically, if need be.
		/// </summary>
		public long PairedSampleTrace {
			get { return pairedSampleTrace; }
			set {
				pairedSampleTrace = value;
			}
		}

		/// <summary>
		/// Write all pertinent chart color and display options for the chart into the given element.
		/// </summary>
		/// <param name="elem">Output: A Xml element containing the DRANEREL chart options</param>
		/// <param name="chtType">The type of chart whose options are written</param>
		public void DesktopXml(XmlElement elem, ChartType chtType) { 

			// Replaces any existing content of the element.
			elem.InnerXml = xmlString(chtType);
		}

		/// <summary>
		/// Override chart options with a skin value.
		/// </summary>
		/// <param name="ado">local <see cref="HSIADO"/>current ADO instance</param>
		/// <param name="cfg">local <see cref="DRANERELCfg"/>instance</param>
		/// <param name="user">local <see cref="DRANERELUser"/>current user</param>
		/// <param name="skinName">Name of the skin to apply</param>
		public void SetChartSkin(HSIADO ado, DRANERELCfg cfg, DRANERELUser user, string skinName) {

			// The "none" skin leaves every option as it is.
			if (skinName != CfgStr.chtskinnone) {

				ChartSkin = skinName; 

				DRANERELReport hr = new DRANERELReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));

				string res = string.Empty;
				// The spc flag decides which kind of skin report is looked up.
				if (spc) {
					res = hr.GetText(skinName, DRANERELReportType.ChtSkinSPC, false);
				} else {
					res = hr.GetText(skinName, DRANERELReportType.ChtSkinDMS, false);
				}

				// When no skin text is found, ChartSkin still holds the new name, but no option
				// values change.
				if (res == "") {
					return;
				}

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(res);
				XmlNode cs = doc.ChildNodes[0];

				// get the chart skin settings now, and take effect over all possible cfg and user settings; cfg value should NOT take effect unless it is 'chtskinned' (in which case we would not be here).
				foreach (XmlNode cfgn in cs.ChildNodes) {
					// Each value goes into cfg first and is then read back, so this object
					// receives cfg's stored value and cfg keeps the skin setting.
					cfg.SetValue(cfgn.Name.Trim(), cfgn.InnerText);
					this.setValue(cfgn.Name.Trim(), cfg.GetValue(cfgn.Name.Trim()));
				}
			}
		}

		#endregion

	}
}
