/*
 * Holds the message texts shown for rule checks and the words substituted into them.
 * CreateRTFStringDictionary reads "rtmsg.prf" under the trace path, one text per line at fixed
 * 1-based positions. It falls back to built-in defaults line by line, or for the whole file when
 * the file is absent. WriteFile saves edited texts in the same line order, or deletes the file
 * when nothing differs from the defaults, so the loader, the writer and defaultRTString must agree
 * on positions. replaceStrings fills bracketed placeholders from the replacement dictionary and
 * the configuration labels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JalleRio
{
	public static class RTFStrings
	{
		/// <summary>
		/// Item1 maps each check to its message text and Item2 holds the replacement words. Both
		/// are rebuilt on every call.
		/// </summary>
		public static Tuple<Dictionary<RTFCheckEnum, string>, Dictionary<ReplaceValues, string>> CreateRTFStringDictionary(HSICfg cfg)
		{
			Dictionary<RTFCheckEnum, string> rtfLabels = new Dictionary<RTFCheckEnum, string>();
			String rtfPath = cfg.GetPath(PathType.Trace) + "/rtmsg.prf";
			Dictionary<RTFCheckEnum, string> rtStrDict = new Dictionary<RTFCheckEnum, string>();
		    Dictionary<ReplaceValues, string> rtReplStrDict = new Dictionary<ReplaceValues, string>();

            // Only the file's presence decides the path. An empty or short file still goes through
            // CreateDictionariesFromFile, where missing lines take their defaults.
            if (File.Exists(rtfPath))
            {
                string[] rtfStringArray = { "" };
                try
                {
                    rtfStringArray = File.ReadAllLines(rtfPath);
                }
                catch (Exception e)
                {
                    rtfStringArray[0] = e.Message;
                }
                var res = CreateDictionariesFromFile(rtfStringArray, cfg);
                rtStrDict = res.Item1;
                rtReplStrDict = res.Item2;
            }
            else
            {
                rtStrDict = CreateDefaultDictionary();
                rtReplStrDict = CreateDefaultReplaceDictionary(cfg);
            }
		    return new Tuple<Dictionary<RTFCheckEnum, string>, Dictionary<ReplaceValues, string>>(rtStrDict, rtReplStrDict);
		}

		/// <summary>
		/// replaceDict must hold M and B, otherwise the indexer throws. Upper-case tags get the
		/// text as stored and lower-case tags get a lowercased copy; with M set to "Mean", "[m]
		/// run" becomes "mean run". [#], [&amp;], [R] and [C] are not touched here.
		/// </summary>
		public static string replaceStrings(string inStr, Dictionary<ReplaceValues, string> replaceDict, HSICfg cfg)
		{
			inStr = inStr.Replace("[M]", replaceDict[ReplaceValues.M]);
			inStr = inStr.Replace("[m]", replaceDict[ReplaceValues.M].ToLower());
            inStr = inStr.Replace("[B]", replaceDict[ReplaceValues.B]);
            inStr = inStr.Replace("[b]", replaceDict[ReplaceValues.B].ToLower());
		    inStr = inStr.Replace("[S]", cfg.GetStr(CfgItem.speclabel));
			inStr = inStr.Replace("[s]", cfg.GetStr(CfgItem.speclabel).ToLower());
			inStr = inStr.Replace("[G]", cfg.GetStr(CfgItem.gatelabel));
			inStr = inStr.Replace("[g]", cfg.GetStr(CfgItem.gatelabel).ToLower());
			inStr = inStr.Replace("[U]", cfg.GetStr(CfgItem.indlimlabel));
			inStr = inStr.Replace("[u]", cfg.GetStr(CfgItem.indlimlabel).ToLower());
			return inStr;
		}

		static Tuple<Dictionary<RTFCheckEnum, string>, Dictionary<ReplaceValues, string>> CreateDictionariesFromFile(string[] inArr, HSICfg cfg)
		{
            Dictionary<RTFCheckEnum, string> rtStrDict = new Dictionary<RTFCheckEnum, string>();
            Dictionary<ReplaceValues, string> rtReplStrDict = new Dictionary<ReplaceValues, string>();

            for (int i = 1; i < 39; i++)
			{
                // Trace: for i = 36 the inner test is false, so its negation is true. For i = 28
                // the inner test is true and i is not 37, so control goes to the else branch.
                if (!((i >= 28) && (i != 36)) || i == 37)
				{
					switch (i) {
						case 1: rtStrDict[RTFCheckEnum.XAboveReasonableLimit] = createDictEntry(inArr, i); break; 
						case 2: rtStrDict[RTFCheckEnum.XBelowReasonableLimit] = createDictEntry(inArr, i); break;                                           
						case 3: rtStrDict[RTFCheckEnum.PressEnter] = createDictEntry(inArr, i); break;                                                       
						case 4: rtStrDict[RTFCheckEnum.TwoOf3aboveTwoSD] = createDictEntry(inArr, i); break;                                                 
						case 5: rtStrDict[RTFCheckEnum.TwoOf3belowTwoSD] = createDictEntry(inArr, i); break;                                                 
						case 6: rtStrDict[RTFCheckEnum.FourOf5aboveOneSD] = createDictEntry(inArr, i); break;                                                
						case 7: rtStrDict[RTFCheckEnum.FourOf5belowOneSD] = createDictEntry(inArr, i); break;                                                
						case 8: rtStrDict[RTFCheckEnum.RangeaboveUCL] = createDictEntry(inArr, i); break;                                                    
						case 9: rtStrDict[RTFCheckEnum.RangebelowLCL] = createDictEntry(inArr, i); break;                                          
						case 10: 
						    rtStrDict[RTFCheckEnum.XbaraboveUCL] = createDictEntry(inArr, i); break;
					    case 11:
					        rtStrDict[RTFCheckEnum.XbarbelowLCL] = createDictEntry(inArr, i); break;
						case 12: rtStrDict[RTFCheckEnum.XaboveIndLim] = createDictEntry(inArr, i); break;                                                   
						case 13: rtStrDict[RTFCheckEnum.XbelowIndLim] = createDictEntry(inArr, i); break;                                                   
						case 14: rtStrDict[RTFCheckEnum.RangeaboveGate] = createDictEntry(inArr, i); break;                                                  
						case 15: rtStrDict[RTFCheckEnum.RangebelowGate] = createDictEntry(inArr, i); break;                                                  
						case 16: rtStrDict[RTFCheckEnum.RangerunaboveRbar] = createDictEntry(inArr, i); break;                                               
						case 17: rtStrDict[RTFCheckEnum.RangerunbelowRbar] = createDictEntry(inArr, i); break;                                               
						case 18: rtStrDict[RTFCheckEnum.XbarrunaboveMean] = createDictEntry(inArr, i); break;                                               
						case 19: rtStrDict[RTFCheckEnum.XbarrunbelowMean] = createDictEntry(inArr, i); break;                                               
						case 20: rtStrDict[RTFCheckEnum.XaboveSpec] = createDictEntry(inArr, i); break;                                                     
						case 21: rtStrDict[RTFCheckEnum.XbelowSpec] = createDictEntry(inArr, i); break;                                                     
						case 22: rtStrDict[RTFCheckEnum.XbaraboveGate] = createDictEntry(inArr, i); break;                                                  
						case 23: rtStrDict[RTFCheckEnum.XbarbelowGate] = createDictEntry(inArr, i); break;                                                  
						case 24: rtStrDict[RTFCheckEnum.Rangetrendincreasing] = createDictEntry(inArr, i); break;                                           
						case 25: rtStrDict[RTFCheckEnum.Rangetrenddecreasing] = createDictEntry(inArr, i); break;                                           
						case 26: rtStrDict[RTFCheckEnum.Xbartrendincreasing] = createDictEntry(inArr, i); break;                                            
						case 27: rtStrDict[RTFCheckEnum.Xbartrenddecreasing] = createDictEntry(inArr, i); break;
                        case 36: rtStrDict[RTFCheckEnum.CuSumfailureAbove] = createDictEntry(inArr, i); break;
                        case 37: rtStrDict[RTFCheckEnum.CuSumfailureBelow] = createDictEntry(inArr, i); break;

					}
				}
				else if (i > 29)
				{
					switch (i) {
						case 30: rtReplStrDict[ReplaceValues.X_Nominal] = createDictEntry(inArr, i); break;
						case 31: rtReplStrDict[ReplaceValues.X_Mean] = createDictEntry(inArr, i); break;
						case 32: rtReplStrDict[ReplaceValues.Range] = createDictEntry(inArr, i); break;
						case 33: rtReplStrDict[ReplaceValues.MovingRange] = createDictEntry(inArr, i); break;
					    case 34:
					        rtReplStrDict[ReplaceValues.Sigma] = createDictEntry(inArr, i); break;
                        case 38: rtReplStrDict[ReplaceValues.B] = createDictEntry(inArr, i); break;
					}
				}
			}
			if (cfg.GetInt(CfgItem.runvalue) == 0)
			{
				rtReplStrDict[ReplaceValues.M] = createDictEntry(inArr, 31);
			}
			else
			{
				rtReplStrDict[ReplaceValues.M] = createDictEntry(inArr, 30);
			}

            return new Tuple<Dictionary<RTFCheckEnum, string>, Dictionary<ReplaceValues, string>>(rtStrDict, rtReplStrDict);
		}

		/// <summary>
		/// Positions are 1-based, so line i is inArr[i - 1], and the length check guards short
		/// files. A missing or empty line gets the default text, while a line of spaces is kept as
		/// it is.
		/// </summary>
		static string createDictEntry(string[] inArr, int i)
		{
			if (inArr.Length >= i && !String.IsNullOrEmpty(inArr[i - 1]))
			{
				return inArr[i - 1];
			}
			else return defaultRTString(i);
		}

		/// <summary>
		/// Each key takes the default text for the same file position the loader reads it from.
		/// Replacement words are built separately by CreateDefaultReplaceDictionary.
		/// </summary>
		public static Dictionary<RTFCheckEnum, string> CreateDefaultDictionary()
		{
			Dictionary<RTFCheckEnum, string> rs = new Dictionary<RTFCheckEnum, string>();
            rs[RTFCheckEnum.CuSumfailureAbove] = defaultRTString(36);
            rs[RTFCheckEnum.CuSumfailureBelow] = defaultRTString(37);
			rs[RTFCheckEnum.FourOf5aboveOneSD] = defaultRTString(6);
			rs[RTFCheckEnum.FourOf5belowOneSD] = defaultRTString(7);
			rs[RTFCheckEnum.RangeaboveGate] = defaultRTString(14);
			rs[RTFCheckEnum.RangeaboveUCL] = defaultRTString(8);
			rs[RTFCheckEnum.RangebelowGate] = defaultRTString(15);
			rs[RTFCheckEnum.RangebelowLCL] = defaultRTString(9);
			rs[RTFCheckEnum.RangerunaboveRbar] = defaultRTString(16);
			rs[RTFCheckEnum.RangerunbelowRbar] = defaultRTString(17);
			rs[RTFCheckEnum.Rangetrenddecreasing] = defaultRTString(25);
			rs[RTFCheckEnum.Rangetrendincreasing] = defaultRTString(24);
			rs[RTFCheckEnum.TwoOf3aboveTwoSD] = defaultRTString(4);
			rs[RTFCheckEnum.TwoOf3belowTwoSD] = defaultRTString(5);
			rs[RTFCheckEnum.XaboveIndLim] = defaultRTString(12);
			rs[RTFCheckEnum.XaboveSpec] = defaultRTString(20);
			rs[RTFCheckEnum.XbaraboveGate] = defaultRTString(22);
			rs[RTFCheckEnum.XbaraboveUCL] = defaultRTString(10);
			rs[RTFCheckEnum.XbarbelowGate] = defaultRTString(23);
			rs[RTFCheckEnum.XbarbelowLCL] = defaultRTString(11);
			rs[RTFCheckEnum.XbarrunaboveMean] = defaultRTString(18);
			rs[RTFCheckEnum.XbarrunbelowMean] = defaultRTString(19);
			rs[RTFCheckEnum.Xbartrenddecreasing] = defaultRTString(27);
			rs[RTFCheckEnum.Xbartrendincreasing] = defaultRTString(26);
			rs[RTFCheckEnum.XbelowIndLim] = defaultRTString(13);
			rs[RTFCheckEnum.XbelowSpec] = defaultRTString(21);
			rs[RTFCheckEnum.XBelowReasonableLimit] = defaultRTString(2);
			rs[RTFCheckEnum.XAboveReasonableLimit] = defaultRTString(1);
			rs[RTFCheckEnum.PressEnter] = defaultRTString(3);
			return rs;
		}

        /// <summary>
        /// These are fixed captions, not the texts from the file. Placeholders are filled from the
        /// default replacement words rather than any edited ones. [C], which replaceStrings does
        /// not handle, is replaced last by the control label. With runvalue 0, "X-bar run above
        /// [m]" becomes "X-bar run above mean" and "Range run above [B]" becomes "Range run above
        /// R-bar".
        /// </summary>
        public static Dictionary<RTFCheckEnum, string> CreateEditorStrDict(HSICfg cfg)
        {
            Dictionary<RTFCheckEnum, string> retDict = new Dictionary<RTFCheckEnum, string>();
            retDict.Add(RTFCheckEnum.XbaraboveUCL, "X-bar above [C]");
            retDict.Add(RTFCheckEnum.XbarbelowLCL, "X-bar below [C]");
            retDict.Add(RTFCheckEnum.RangeaboveUCL, "Range above [C]");
            retDict.Add(RTFCheckEnum.RangebelowLCL, "Range below [C]");
            retDict.Add(RTFCheckEnum.XbaraboveGate, "X-bar above [G]");
            retDict.Add(RTFCheckEnum.XbarbelowGate, "X-bar below [G]");
            retDict.Add(RTFCheckEnum.RangeaboveGate, "Range above [G]");
            retDict.Add(RTFCheckEnum.RangebelowGate, "Range below [G]");
            retDict.Add(RTFCheckEnum.XaboveSpec, "X above [S]");
            retDict.Add(RTFCheckEnum.XbelowSpec, "X below [S]");
            retDict.Add(RTFCheckEnum.XaboveIndLim, "X above [U]");
            retDict.Add(RTFCheckEnum.XbelowIndLim, "X below [U]");
            retDict.Add(RTFCheckEnum.XbarrunaboveMean, "X-bar run above [m]");
            retDict.Add(RTFCheckEnum.XbarrunbelowMean, "X-bar run below [m]");
            retDict.Add(RTFCheckEnum.RangerunaboveRbar, "Range run above [B]");
            retDict.Add(RTFCheckEnum.RangerunbelowRbar, "Range run below [B]");
            retDict.Add(RTFCheckEnum.Xbartrendincreasing, "X-bar trend increasing");
            retDict.Add(RTFCheckEnum.Xbartrenddecreasing, "X-bar trend decreasing");
            retDict.Add(RTFCheckEnum.Rangetrendincreasing, "Range trend increasing");
            retDict.Add(RTFCheckEnum.Rangetrenddecreasing, "Range trend decreasing");
            retDict.Add(RTFCheckEnum.TwoOf3aboveTwoSD, "2 of 3 above 2SD");
            retDict.Add(RTFCheckEnum.TwoOf3belowTwoSD, "2 of 3 below 2SD");
            retDict.Add(RTFCheckEnum.FourOf5aboveOneSD, "4 of 5 above 1SD");
            retDict.Add(RTFCheckEnum.FourOf5belowOneSD, "4 of 5 below 1SD");
            retDict.Add(RTFCheckEnum.CuSumfailureAbove, "CuSum failure above");
            retDict.Add(RTFCheckEnum.CuSumfailureBelow, "CuSum failure below");
            Dictionary<ReplaceValues, string> replacedict = CreateDefaultReplaceDictionary(cfg);
            var cntrlLbl = cfg.GetStr(CfgItem.ctrllabel);
            // Builds a new dictionary with the same keys, applying replaceStrings and then the [C]
            // replacement to each caption.
            retDict = retDict.ToDictionary(kvp => kvp.Key, kvp => replaceStrings(kvp.Value, replacedict, cfg).Replace("[C]", cntrlLbl));
            return retDict;
        }

        /// <summary>
        /// Picks M from runvalue the same way CreateDictionariesFromFile does, so file-based and
        /// default dictionaries agree on which word M stands for.
        /// </summary>
        public static Dictionary<ReplaceValues, string> CreateDefaultReplaceDictionary(HSICfg cfg)
        {
            var rs = new Dictionary<ReplaceValues, string>();
            if (cfg.GetInt(CfgItem.runvalue) == 0)
            {
                rs[ReplaceValues.M] = defaultRTString(31);
            }
            else
            {
                rs[ReplaceValues.M] = defaultRTString(30);
            }
            rs[ReplaceValues.B] = defaultRTString(38);
            rs[ReplaceValues.Range] = defaultRTString(32);
            rs[ReplaceValues.MovingRange] = defaultRTString(33);
            rs[ReplaceValues.Sigma] = defaultRTString(34);
            rs[ReplaceValues.X_Nominal] = defaultRTString(30);
            rs[ReplaceValues.X_Mean] = defaultRTString(31);
            return rs;
        }

		/// <summary>
		/// The numbers are file line positions. 28, 29, 35 and any number outside 1 to 38 give an
		/// empty string. replaceStrings does not fill the [#], [&amp;] and [R] placeholders in
		/// these texts.
		/// </summary>
		private static string defaultRTString(int i)
		{
			switch (i)
			{
				case 1: return "X above reasonable limit [#]";
				case 2: return "X below reasonable limit [#]";
				case 3: return "After clicking the OK button, you must press Enter to resume input.";
				case 4: return "2 of 3 above 2SD [#]";
				case 5: return "2 of 3 below 2SD [#]";
				case 6: return "4 of 5 above 1SD [#]";
				case 7: return "4 of 5 below 1SD [#]";
				case 8: return "[R] above UCLr [#]";
				case 9: return "[R] below LCLr [#]";
				case 10: return "X-bar above UCLx [#]";
				case 11: return "X-bar below LCLx [#]";
				case 12: return "X above [U]";
				case 13: return "X below [U]";
				case 14: return "[R] above [G]";
				case 15: return "[R] below [G]";
				case 16: return "[&] [R] in a row above [B] [#]";
				case 17: return "[&] [R] in a row below [B] [#]";
				case 18: return "[&] X-bar in a row above [M] [#]";
				case 19: return "[&] X-bar in a row below [M] [#]";
				case 20: return "X above [S]";
				case 21: return "X below [S]";
				case 22: return "X-bar above [G]";
				case 23: return "X-bar below [G]";
				case 24: return "[&] [R] in a row increasing";
				case 25: return "[&] [R] in a row decreasing";
				case 26: return "[&] X-bar in a row increasing";
				case 27: return "[&] X-bar in a row decreasing";
                case 28: return "";
				case 29: return "";
				case 30: return "nominal"; // nominal\
				case 31: return "mean"; // mean\
				case 32: return "Range"; // range\
				case 33: return "Moving range"; // moving range\
				case 34: return "Sigma"; // sigma\
				case 35: return "";
                case 36: return "CuSum failure on high side";
			    case 37: return "CuSum failure on low side";
			    case 38: return "R-bar";
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns an empty string on success or the exception message on failure. The file is
		/// written when any label is missing from the defaults or differs from its default text.
		/// Only keys present in rtfLabels and replaceRTFLabels are checked.
		/// </summary>
		public static string WriteFile(Dictionary<RTFCheckEnum, string> rtfLabels, Dictionary<RTFCheckEnum, string> defLabels, Dictionary<ReplaceValues, string> replaceRTFLabels, Dictionary<ReplaceValues, string> defreplaceLabels, HSICfg cfg)
		{
			bool write = false;
			foreach (KeyValuePair<RTFCheckEnum, string> kvp in rtfLabels)
			{
				if (!defLabels.ContainsKey(kvp.Key) || rtfLabels[kvp.Key] != defLabels[kvp.Key])
				{
					write = true;
					break;
				}
			}
			if (!write)
			{
				foreach (KeyValuePair<ReplaceValues, string> kvp in replaceRTFLabels)
				{
					if (kvp.Key == ReplaceValues.M)
						continue;
					if (!defreplaceLabels.ContainsKey(kvp.Key) || replaceRTFLabels[kvp.Key] != defreplaceLabels[kvp.Key])
					{
						write = true;
						break;
					}
				}
			}
			// When nothing differs, the file is removed so that the next load takes the default
			// branch in CreateRTFStringDictionary.
			string rtfPath = cfg.GetPath(PathType.Trace) + "/rtmsg.prf";
			if (write)
			{
				return writeFile(rtfLabels, replaceRTFLabels, rtfPath, cfg);
			}
			else
			{
				try
				{
					if (File.Exists(rtfPath))
					{
						File.Delete(rtfPath);
					}
					return String.Empty;
				}
				catch (Exception e)
				{
					return e.Message;
				}
			}
		}

	    /// <summary>
	    /// The array has 38 entries, and their order must match the positions read by
	    /// CreateDictionariesFromFile and defaultRTString. A key missing from either dictionary
	    /// throws inside the try and comes back as the message, and no file is written.
	    /// </summary>
	    private static string writeFile(Dictionary<RTFCheckEnum, string> rtfLabels, Dictionary<ReplaceValues, string> replaceRTFLabels, string path, HSICfg cfg)
		{
			try
			{
                string[] outArr = { 
					rtfLabels[RTFCheckEnum.XAboveReasonableLimit] //1
					, rtfLabels[RTFCheckEnum.XBelowReasonableLimit] //2
					, rtfLabels[RTFCheckEnum.PressEnter] //3
					, rtfLabels[RTFCheckEnum.TwoOf3aboveTwoSD] //4
					, rtfLabels[RTFCheckEnum.TwoOf3belowTwoSD] //5
					, rtfLabels[RTFCheckEnum.FourOf5aboveOneSD] //6
					, rtfLabels[RTFCheckEnum.FourOf5belowOneSD] //7
					, rtfLabels[RTFCheckEnum.RangeaboveUCL] //8
					, rtfLabels[RTFCheckEnum.RangebelowLCL] //9
					, rtfLabels[RTFCheckEnum.XbaraboveUCL] //10
					, rtfLabels[RTFCheckEnum.XbarbelowLCL] //11
					, rtfLabels[RTFCheckEnum.XaboveIndLim] //12
					, rtfLabels[RTFCheckEnum.XbelowIndLim] //13
					, rtfLabels[RTFCheckEnum.RangeaboveGate] //14
					, rtfLabels[RTFCheckEnum.RangebelowGate] //15
					, rtfLabels[RTFCheckEnum.RangerunaboveRbar] //16
					, rtfLabels[RTFCheckEnum.RangerunbelowRbar] //17
					, rtfLabels[RTFCheckEnum.XbarrunaboveMean] //18
					, rtfLabels[RTFCheckEnum.XbarrunbelowMean] //19
					, rtfLabels[RTFCheckEnum.XaboveSpec] //20
					, rtfLabels[RTFCheckEnum.XbelowSpec] //21
					, rtfLabels[RTFCheckEnum.XbaraboveGate] //22
					, rtfLabels[RTFCheckEnum.XbarbelowGate] //23
					, rtfLabels[RTFCheckEnum.Rangetrendincreasing] //24
					, rtfLabels[RTFCheckEnum.Rangetrenddecreasing] //25
					, rtfLabels[RTFCheckEnum.Xbartrendincreasing] //26
					, rtfLabels[RTFCheckEnum.Xbartrenddecreasing] //27
					, cfg.GetStr(CfgItem.speclabel)// speclabel
					, cfg.GetStr(CfgItem.gatelabel) // gatelabel
					, replaceRTFLabels[ReplaceValues.X_Nominal] //nominal
					, replaceRTFLabels[ReplaceValues.X_Mean] //mean
					, replaceRTFLabels[ReplaceValues.Range] //range
					, replaceRTFLabels[ReplaceValues.MovingRange] //movingrange
					, replaceRTFLabels[ReplaceValues.Sigma] //sigma
					, cfg.GetStr(CfgItem.indlimlabel) //indlimlabel
                    , rtfLabels[RTFCheckEnum.CuSumfailureAbove] //cusum  failure above
                    , rtfLabels[RTFCheckEnum.CuSumfailureBelow] //cusum failure below
				    , replaceRTFLabels[ReplaceValues.B]};
			    
			    // WriteAllLines replaces any existing file.
			    File.WriteAllLines(path, outArr);
				return String.Empty;
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}
	}
}
