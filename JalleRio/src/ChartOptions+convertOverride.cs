/*
 * Converts one configuration override, given as a name and its text, into a typed value for the
 * chart options. A name that exactly matches a CfgItem member is converted by that member to a
 * string, bool, int, long, double or HatchStyle. The name "spc" is parsed as a bool. If that
 * conversion fails, or the name is not a member, control falls through to a series of name-prefix
 * checks for colors, fonts, dash styles, integers and raw text. The first conversion that succeeds
 * sets val and returns true; otherwise val is null and the result is false.
 */
using System;
using System.Drawing;

namespace JalleRio
{

	public partial class ChartOptions
	{

		private bool convertChartOverride(string name, string text, out object val)
		{
			// Enum.IsDefined compares the name case-sensitively, so the ignore-case flag on the
			// parse changes nothing. For example, "Title2spc" is not taken as a member and goes
			// straight to the prefix checks.
			if (name == "spc")
			{
				if (bool.TryParse(text, out bool val2))
				{
					val = val2; return true;
				}
			}
			else if (Enum.IsDefined(typeof(CfgItem), name)) switch ((CfgItem)Enum.Parse(typeof(CfgItem), name, true))
					{
						// strings

						case CfgItem.oeelabelgoal:
						case CfgItem.oeelabelaccept:
						case CfgItem.chtbackgroundpic:
						case CfgItem.markerpri:
						case CfgItem.dateformat:
						case CfgItem.anchorlabel:
						case CfgItem.lclabel:
						case CfgItem.lglabel:
						case CfgItem.mclabel:
						case CfgItem.mglabel:
						case CfgItem.printtitle:
						case CfgItem.uclabel:
						case CfgItem.uglabel:
						case CfgItem.lslabel:
						case CfgItem.lilabel:
						case CfgItem.milabel:
						case CfgItem.mslabel:
						case CfgItem.uilabel:
						case CfgItem.uslabel:
						case CfgItem.title2spc:
						case CfgItem.title3spc:
						case CfgItem.dfctlabel_p:
						case CfgItem.nculabel_abv:
						case CfgItem.title2dms:
						case CfgItem.title3dms:
							// Text items are accepted as given, including an empty string, so
							// these names never reach the prefix checks.
							val = text; return true;

						// bool

						case CfgItem.dpubar:
						case CfgItem.dpucostbar:
						case CfgItem.dpudispvals:
						case CfgItem.logdpuaxis:
						case CfgItem.tenx:
						case CfgItem.oeedispbars:
						case CfgItem.oeedispvals:
						case CfgItem.displayparetovalues:
						case CfgItem.paretohideother:
						case CfgItem.paretocumulativelineon:
						case CfgItem.ctrllimstripes:
						case CfgItem.controldrawbarchart:
						case CfgItem.controldrawinddata:
						case CfgItem.controldrawrangechart:
						case CfgItem.cusumc1c2:
						case CfgItem.cusumlimstripes:
						case CfgItem.ewmastripes:
						case CfgItem.malimstripes:
						case CfgItem.perfchtshowdata:
						case CfgItem.perfchtboxvalues:
						case CfgItem.perfchtdispspecvalues:
						case CfgItem.perfchtshowall:
						case CfgItem.showmultcapdata:
						case CfgItem.multcapboxvalues:
						case CfgItem.multcapshowall:
						case CfgItem.combinedmean:
						case CfgItem.mdtrow:
						case CfgItem.colordatawithrtf:
						case CfgItem.anchorline:
						case CfgItem.partline:
						case CfgItem.skipnodata:
						case CfgItem.skipnodatamultcharts:
						case CfgItem.bar3d:
						case CfgItem.showstats:
						case CfgItem.xgrid:
						case CfgItem.ygrid:
						case CfgItem.showmarkers:
						case CfgItem.controlscrolldata:
						case CfgItem.controlshowdatatable:
							// bool.TryParse accepts "true" or "false" in any letter case, with
							// surrounding whitespace. Text such as "1" or "yes" breaks out to the
							// prefix checks.
							if (bool.TryParse(text, out bool val2))
							{
								val = val2; return true;
							}
							break;

						// int

						case CfgItem.atrlimits:
						case CfgItem.dmscost:
						case CfgItem.dpulimits:
						case CfgItem.dpudata:
						case CfgItem.ylab:
						case CfgItem.oeecoloroptions:
						case CfgItem.oeechartlimits:
						case CfgItem.oeetopn:
						case CfgItem.paretobarorientation:
						case CfgItem.sigmastripesbasedon:
						case CfgItem.ctrllimx:
						case CfgItem.ctrllimr:
						case CfgItem.histolim:
						case CfgItem.trendlim:
						case CfgItem.cusumlimr:
						case CfgItem.cusumlimx:
						case CfgItem.ewmalim:
						case CfgItem.malimr:
						case CfgItem.malimx:
						case CfgItem.perfchtgraph:
						case CfgItem.perfchtvalue:
						case CfgItem.perfchtlim:
						case CfgItem.multcapgraph:
						case CfgItem.multcapvalue:
						case CfgItem.multchart:
						case CfgItem.combinedchart:
						case CfgItem.combinedr:
						case CfgItem.combinedx:
						case CfgItem.mdtcolumns:
						case CfgItem.mdtdatespan:
						case CfgItem.pairedsamplelim:
						case CfgItem.monitortablemode:
						case CfgItem.rtfbordermode:
						case CfgItem.monitormaxcountstd:
						case CfgItem.rtfborderrecordcount:
						case CfgItem.rtfborderwidth:
						case CfgItem.maxcats:
						case CfgItem.tickstyle:
						case CfgItem.labelangle:
						case CfgItem.labelfrequency:
						case CfgItem.tracelabel:
						case CfgItem.tracelen:
						case CfgItem.tracestyle:
						case CfgItem.xlab:
						case CfgItem.smartlimits:
						case CfgItem.scrollquantity:
						case CfgItem.costtrace:
							// int.TryParse fails on overflow. For example, "3000000000" exceeds
							// the int range, so the item drops to the prefix checks, matches none
							// of them, and returns false.
							if (int.TryParse(text, out int val3))
							{
								val = val3; return true;
							}
							break;

						// long

						case CfgItem.mdtmatch:
						case CfgItem.pairedsampletrace:
							if (long.TryParse(text, out long val4))
							{
								val = val4; return true;
							}
							break;

						// double

						case CfgItem.oeescaleupper:
						case CfgItem.oeescalelower:
						case CfgItem.oeegoal:
						case CfgItem.oeegoala:
						case CfgItem.oeegoalp:
						case CfgItem.oeegoalq:
						case CfgItem.oeeaccept:
						case CfgItem.oeeaccepta:
						case CfgItem.oeeacceptp:
						case CfgItem.oeeacceptq:
							// double.TryParse reads the text with the current culture's number
							// format, so the accepted decimal separator depends on the machine's
							// settings.
							if (double.TryParse(text, out double val5))
							{
								val = val5; return true;
							}
							break;

						case CfgItem.datapattern:
							// Enum.IsDefined with a string matches only exact, case-sensitive
							// member names. Numeric text such as "5" and lower-cased names are
							// rejected.
							if (Enum.IsDefined(typeof(System.Drawing.Drawing2D.HatchStyle), text))
							{
								val = (System.Drawing.Drawing2D.HatchStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.HatchStyle), text);
								return true;
							}
							break;
					}

			// by prefix

			var key = name;

			// The prefix checks are independent rather than exclusive. A name whose conversion
			// fails here moves on to the later checks, and the first check that succeeds decides
			// the type.
			if (key.StartsWith("chartcolor") || key.StartsWith("chartfontcolor") || key.StartsWith("tableforecolor")
				|| key.StartsWith("tablebackcolor") || key.StartsWith("linecolor") || key.StartsWith("markercolor") || key.StartsWith("oeecolor"))
			{
				var c = DRANERELStrings.ColorFromString(text);
				// Transparent is treated as the failed-conversion result, so a color text that
				// yields Transparent is not accepted.
				if (c != Color.Transparent)
				{
					val = c;
					return true;
				}
			}

			if (key.StartsWith("chartfontname") || key.StartsWith("tablefont"))
			{
				var f = DRANERELStrings.FontFromString(text);
				// A null font counts as a failed conversion, and checking moves on to the
				// remaining prefixes.
				if (f != null)
				{
					val = f;
					return true;
				}
			}

			if (key.StartsWith("linetype"))
			{
				// DashStyle names must match exactly, so "Dash" is accepted but "dash" is not.
				if (Enum.IsDefined(typeof(System.Drawing.Drawing2D.DashStyle), text))
				{
					val = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), text);
					return true;
				}
			}

			if (key.StartsWith("linewidth") || key.StartsWith("markertype") || key.StartsWith("markerwidth"))
			{
				// Line widths, marker types and marker widths are kept as plain int values.
				if (int.TryParse(text, out int val4))
				{
					val = val4; return true;
				}
			}

			// Values for names starting with "psac" or "report" are accepted as text without any
			// check.
			if (key.StartsWith("psac") || key.StartsWith("report"))
			{
				val = text;
				return true;
			}

			// ctrllimstripes is also a bool item in the switch. "true" returns a bool there, while
			// non-boolean text such as "on" fails that parse and is kept here as a string.
			if (key.StartsWith("ctrllimstripes"))
			{
				val = text;
				return true;
			}

			// Reached only when no typed conversion or prefix check succeeded.
			val = null;
			return false;
		}
	}
}
