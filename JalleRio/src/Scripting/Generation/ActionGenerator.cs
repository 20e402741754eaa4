/*
 * Turns designer actions into lines of script text, with one generator per action type and all
 * lines joined with Environment.NewLine. GenActionCode is the entry point: it dispatches on
 * ActionType, casts to the concrete action, and is called again from GenCondCode for nested
 * actions, which gain one tab of indent per level. The emitted lines call the command objects that
 * the engine registers under names such as retrspc, sql, serial, mtconnect and opc, and GenHelpers
 * supplies quoting and True/False literals. The default device-profile code tests open_result,
 * which GenSerialSetupCode assigns only when includeOpenCheck is true, so the two run in that
 * order within one script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Retrieval;
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Display;

namespace JalleRio.Scripting.Generation
{
    public static class ActionGenerator
    {
        static readonly string newLine = Environment.NewLine;

        /// <summary>
        /// Null actions and unlisted action types throw. Each case casts, so an ActionType that
        /// disagrees with the runtime type raises InvalidCastException.
        /// </summary>
        public static string GenActionCode(ScriptAction action)
        {
            if (action == null)
            {
                throw new Exception("Attempting to generate code from a null script action.");
            }

            switch (action.ActionType)
            {
                case ActionTypes.DisplayForm:
                    return FormGenerator.Generate((DisplayForm)action);
                // Both retrieval types share one generator, which picks the script object from the
                // SPC flag.
                case ActionTypes.SetRetrievalSPC:
                case ActionTypes.SetRetrievalDMS:
                    return GenRetrCode((SetRetrieval)action);
                case ActionTypes.CustomCode:
                    return GenCustCode((CustomCode)action);
                case ActionTypes.SqlQuery:
                    return GenSQLCode((SQLQuery)action);
                case ActionTypes.Conditional:
                    return GenCondCode((Conditional)action);
                case ActionTypes.SerialSetup:
                    return GenSerialSetupCode((SerialSetup)action);
                case ActionTypes.MTConnect:
                    return GenMTConnCode((MTConnect)action);
                case ActionTypes.OPC:
                    return GenOPCCode((OPC)action);
                default:
                    throw new NotImplementedException("This action type has not been implemented.");
            }
        }

        static string GenRetrCode(SetRetrieval retr)
        {
            // The SPC flag, not the ActionType, chooses both the script object and the overload
            // that runs below. The cast fails if the flag disagrees with the runtime type.
            var retrobj = retr.SPC ? "retrspc" : "retrdms";
            var code = "#Setup retrieval" + newLine;

            if (retr.SPC)
            {
                code += GenRetrCode((SetRetrievalSPC)retr);
            }
            else
            {
                code += GenRetrCode((SetRetrievalDMS)retr);
            }

            // The common settings follow the type-specific ones. PeriodStr is placed inside single
            // quotes without escaping.
            code += retrobj + ".periodstr = '" + retr.PeriodStr + "'" + newLine;
            // Braces are removed from the filter before it is quoted, so {Lot} = 5 becomes
            // retrspc.filter = "Lot = 5". A null Filter throws here.
            code += retrobj + ".filter = \"" + retr.Filter.Replace("{", "").Replace("}", "") + "\"" + newLine;

            return code;
        }

        static string GenRetrCode(SetRetrievalSPC retr)
        {
            var obj = "retrspc";
            // The part number is quoted and escaped, while Count is written as a bare number.
            var code = obj + ".partno = " + GenHelpers.AddQuotes(retr.Partno) + newLine;
            code += obj + ".count = " + retr.Count + newLine;

            return code;
        }

        static string GenRetrCode(SetRetrievalDMS retr)
        {
            var obj = "retrdms";
            // Starts with a blank line, unlike the SPC overload.
            var code = newLine;

            if (!String.IsNullOrEmpty(retr.Partno))
            {
                code += obj + ".partno = " + GenHelpers.AddQuotes(retr.Partno) + newLine;
            }
            // process is always written, as "" when empty. partno and the three options are
            // skipped when empty.
            code += obj + ".process = " + GenHelpers.AddQuotes(retr.Process) + newLine;
            if (!String.IsNullOrEmpty(retr.ParetoSortBy))
            {
                // ParetoSortBy and DPUGroupBy are inserted unquoted, so the script reads them as
                // expressions. OEEGroupBy below is wrapped in double quotes as a string literal.
                code += obj + ".setretropt('ParetoSort'," + retr.ParetoSortBy + ")" + newLine;
            }
            if (!String.IsNullOrEmpty(retr.DPUGroupBy))
            {
                code += obj + ".setretropt('DPUGroup'," + retr.DPUGroupBy + ")" + newLine;
            }
            if (!String.IsNullOrEmpty(retr.OEEGroupBy))
            {
                code += obj + ".setretropt('OEEGroup',\"" + retr.OEEGroupBy + "\")" + newLine;
            }

            return code;
        }

        static string GenCustCode(CustomCode cust)
        {
            // The user's code is copied unchanged between marker comments. Inside a conditional,
            // each of its lines gets the extra tab.
            var code = "#Custom code" + newLine;
            code += cust.Code + newLine;
            code += "#End custom code" + newLine;

            return code;
        }

        public static string GenSQLCode(SQLQuery query)
        {
            // counter is a constant 0, so any connection mode other than Main addresses sql[0],
            // while Main uses the plain sql object.
            const int counter = 0;
            var counterstr = "";
            if (query.ConnectionMode != SQLQuery.SQLConnectionType.Main)
            {
                counterstr = "[" + counter + "]";
            }
            var sql = "sql" + counterstr;
            var code = "#Perform SQL Query" + newLine;

            // Saved loads a named connection and connects. Temp sets the provider and connection
            // strings, marks the connection string for encryption and connects. Main adds no
            // connection lines.
            if (query.ConnectionMode == SQLQuery.SQLConnectionType.Saved)
            {
                code += sql + ".loadsavedconn(" + GenHelpers.AddQuotes(query.SavedConnName) + ")" + newLine;
                code += sql + ".connect()" + newLine;
            }
            else if (query.ConnectionMode == SQLQuery.SQLConnectionType.Temp)
            {
                code += sql + ".providerstr = " + GenHelpers.AddQuotes(query.ProviderString) + newLine;
                code += sql + ".connstr = " + GenHelpers.AddQuotes(query.ConnectionString) + newLine;
                code += sql + ".encryptconnstr = True" + newLine;
                code += sql + ".connect()" + newLine;
            }
            // With no query, only the connection lines and the markers are written.
            if (!String.IsNullOrEmpty(query.Query))
            {
                // Quotes are stripped from the variable name, and if nothing is left the result is
                // not assigned. Example: Main mode, VariableName rows and query SELECT 1 give rows
                // = sql.gettable("""SELECT 1""").
                var targetVar = GenHelpers.StripAllQuotes(query.VariableName);
                if (targetVar != "")
                {
                    targetVar += " = ";
                }
                code += targetVar + sql + ".gettable(" +
                        GenHelpers.AddQuotes(query.Query, true)
                        + ")" + newLine;
            }

            code += "#End SQL Query" + newLine;
            return code;
        }

        public static string GenCondCode(Conditional cond)
        {
            string code;

            switch (cond.CType)
            {
                case Conditional.CondType.If:
                    code = "if ";
                    break;
                case Conditional.CondType.For:
                    code = "for ";
                    break;
                case Conditional.CondType.Def:
                    code = "def ";
                    break;
                case Conditional.CondType.While:
                    code = "while ";
                    break;
                default:
                    throw new NotImplementedException("Generating code for this condition type is not implemented.");
            }

            // The header is the keyword, then CText as written, then a colon; for example, If with
            // CText x > 3 gives if x > 3:.
            code += (cond.CText + ":" + newLine);
			foreach (var sa in cond.Actions)
            {
                var sub = GenActionCode(sa);
				// CR LF and lone LF are both turned into CR, so the text splits into lines
				// whichever line ending the nested generator used.
				sub = sub.Replace("\r\n", "\r").Replace("\n", "\r");
				List<string> lines = new List<string>(sub.Split(new char[] { '\r' }));
				// Each line gets one tab, and deeper nesting adds one more tab per level. The
				// trailing line break of sub yields a final empty element, which is written as a
				// line holding only a tab.
				lines.ForEach(x=>code += "\t" + x + newLine);	
            }
            return code;
        }

        public static string GenSerialSetupCode(SerialSetup ss, bool includeOpenCheck = false)
        {
            var code = "";
            // The port number is also the index into the serial collection, so port 3 uses
            // serial[3].
            var colshell = "serial[" + ss.PortNumber + "]";

            code += colshell + ".portnumber = " + ss.PortNumber + newLine;

            // With system defaults only readsysdefaults is emitted. Otherwise each line setting is
            // written explicitly.
            if (ss.UseSystemDefaults)
            {
                code += colshell + ".readsysdefaults()" + newLine;
            }
            else
            {
                code += colshell + ".baudrate = " + ss.BaudRate + newLine;
                code += colshell + ".parity = \"" + ss.Parity + "\"" + newLine;
                code += colshell + ".databits = " + ss.DataBits + newLine;
                code += colshell + ".stopbits = " + ss.StopBits + newLine;
                code += colshell + ".handshake = \"" + ss.HandShake + "\"" + newLine;
                // Control characters in the end-of-line string are written as escape sequences, so
                // CR LF becomes \r\n inside the script's string. A null EOLString throws.
                code += colshell + ".eolstring = \"" + ss.EOLString
                    .Replace("\r\n", "\\r\\n").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\f", "\\f") + "\"" + newLine;
            }

            code += colshell + ".filemode = " + GenHelpers.BoolStr(ss.FileMode) + newLine;
            // includeOpenCheck stores the open result in open_result for the default
            // device-profile code to test. Delay is passed to open either way.
            if (includeOpenCheck)
            {
                code += "open_result = " + colshell + ".open(" + ss.Delay + ")" + newLine;
            }
            else
            {
                code += colshell + ".open(" + ss.Delay + ")" + newLine;
            }
            

            return code;
        }

        public static string GenDeviceProfileCode(RS232DeviceProfile profile, bool includeClose)
        {
            var colshell = "serial[" + profile.PortNumber + "]";
            var code = "";


            // Custom code replaces all the generated reading code; only the optional close is
            // still appended.
            if (profile.UseCustomCode)
            {
                code = profile.CustomCode;
            }
            else
            {
                // The next three tab-indented lines form the body of this if: report the failure,
                // clear result and stop the script. They depend on open_result being assigned by
                // GenSerialSetupCode with includeOpenCheck.
                code += "if open_result == False:" + newLine;
                code += "\tdisp.message(\"Failed to open serial port.\")" + newLine;
                code += "\tresult = None" + newLine;
                code += "\tmisc.stop()" + newLine;

                if (profile.ClearBuffer)
                {
                    code += colshell + ".clearbuffer()" + newLine;
                }
                if (!String.IsNullOrEmpty(profile.Message))
                {
                    code += colshell + ".message = " + GenHelpers.AddQuotes(profile.Message, true) + newLine;
                }
                if (!String.IsNullOrEmpty(profile.WriteTo))
                {
                    code += colshell + ".write(" + GenHelpers.AddQuotes(profile.WriteTo) + ")" + newLine;
                }

                code += colshell + ".allowkeyboard = " + GenHelpers.BoolStr(profile.AllowKeyboardInput) + newLine;

                // An empty SplitOn defaults to a single space, and that default is written back
                // into the profile.
                if (String.IsNullOrEmpty(profile.SplitOn))
                {
                    profile.SplitOn = " ";
                }

                // Reads the column at ColIndex, splitting on SplitOn, and stores it in result.
                // SplitOn goes inside double quotes without escaping.
                code += "result = " + colshell + ".readcolumn(" + profile.ColIndex + ", \"" + profile.SplitOn + "\", True, True)" + newLine;
            }

            if (includeClose)
            {
                // A blank line separates the close from the rest of the code.
                code += newLine + colshell + ".close()" + newLine;
            }
            return code;
        }

        public static string GenMTConnCode(MTConnect mtconn)
        {
            var code = "";
            var mtobj = "mtconnect";
            var ub = new UriBuilder();
            ub.Host = mtconn.Host;
            ub.Scheme = mtconn.Scheme;
            var addr = ub.ToString();
            if (addr.EndsWith("/"))
            {
                addr = addr.Remove(addr.Length - 1);
            }
            code += mtobj + ".setaddress(\"" + addr + "\", " + mtconn.Port + ")" + newLine;



            // With no items, only setaddress is emitted.
            if (mtconn.Items.Count > 0)
            {
                List<string> DevIDData = new List<string>();

                foreach (MTConnect.MTItems mtitem in mtconn.Items)
                {
                    // Each item is joined as device and data item separated by a tab, so sorting
                    // places each device's items next to each other and splitting on the tab
                    // recovers both parts.
                    DevIDData.Add(mtitem.DeviceUUID + "\t" + mtitem.DataItemID);
                }

                DevIDData.Sort();

                // The first device's uuid is set before the loop; later devices are set when the
                // loop sees a change of device.
                string mtdev = DevIDData[0].Split(new char[] { '\t' })[0];
                code += mtobj + ".deviceuuid = \"" + mtdev + "\"" + newLine;
                // Spaces and hyphens in the uuid become underscores to form variable names, so d-1
                // gives diid_list_d_1.
                string mtdevname = mtdev.Replace(' ', '_').Replace('-', '_');
                string mtidlistname = "diid_list_" + mtdevname + " = [";
                foreach (var itmid in DevIDData)
                {
                    var diitm = itmid.Split(new char[] { '\t' });
                    // A new device closes the current list by replacing its trailing comma with ],
                    // reads that list with current() into results_list_<device>, and starts a list
                    // for the next device.
                    if (mtdev != diitm[0])
                    {
                        mtdev = diitm[0];
                        code += mtidlistname.Substring(0, mtidlistname.Length - 1) + "]" + newLine;
                        code += mtobj + ".dataitemid = diid_list_" + mtdevname + newLine;
                        code += "results_list_" + mtdevname + " = " + mtobj + ".current()" + newLine;
                        code += mtobj + ".deviceuuid = \"" + mtdev + "\"" + newLine;
                        mtdevname = mtdev.Replace(' ', '_').Replace('-', '_');
                        mtidlistname = "diid_list_" + mtdevname + " = [";
                    }
                    mtidlistname += "\"" + diitm[1] + "\",";
                }
                // The last device's list is closed and read after the loop. Trace: items (d-1,a),
                // (d-1,b) and (d2,c) give diid_list_d_1 = ["a","b"] with results_list_d_1, then
                // diid_list_d2 = ["c"] with results_list_d2.
                code += mtidlistname.Substring(0, mtidlistname.Length - 1) + "]" + newLine;
                code += mtobj + ".dataitemid = diid_list_" + mtdevname + newLine;
                code += "results_list_" + mtdevname + " = " + mtobj + ".current()" + newLine;
            }

            return code;
        }

        public static string GenOPCCode(OPC opc)
        {
            var code = "";
            var opcobj = "opc";

            // A null host becomes empty on the action object itself; the trimmed host is then
            // quoted.
            if (opc.Host == null)
            {
                opc.Host = "";
            }

            code += opcobj + ".host = " + GenHelpers.AddQuotes(opc.Host.Trim()) + newLine;
            code += opcobj + ".isunifiedarchitecture = " + GenHelpers.BoolStr(opc.IsUnifiedArchitecture) + newLine;
            // Unified architecture servers are addressed by namespace index and URI, and others by
            // ProgID.
            if (opc.IsUnifiedArchitecture)
            {
                code += opcobj + ".namespaceindex = " + opc.NamespaceIndex + newLine;
                code += opcobj + ".namespaceuri = " + GenHelpers.AddQuotes(opc.NamespaceUri) + newLine;
            }
            else
            {
                code += opcobj + ".progid = " + GenHelpers.AddQuotes(opc.ProgID) + newLine;
            }
            if (opc.Tags != null && opc.Tags.Count > 0)
            {
                // ReadAsList reads every tag in one call into opc_value_list, for example
                // opc.readvaluelist(["A", "B"]).
                if (opc.ReadAsList)
                {
                    code += "opc_value_list = " + opcobj + ".readvaluelist(["
                            + opc.Tags.Select(x => GenHelpers.AddQuotes(x))
                                .Aggregate((current, next) => current + ", " + next)
                            + "])" + newLine;
                }
                else
                {
                    foreach (var tag in opc.Tags)
                    {
                        // Tag name safety
                        Func<string, string> sanitize =
                            (tagName) =>
                            {
                                if (String.IsNullOrEmpty(tagName))
                                {
                                    return null;
                                }
                                // Dots become underscores, and any other character that is not a
                                // letter, digit or underscore is dropped. A name that does not
                                // start with a letter gets a leading underscore. Example:
                                // Line1.Temp-A gives Line1_TempA, and 3.x gives _3_x.
                                tagName = new string((from c in tagName
                                    select (c == '.' ? '_' : c)
                                    into x where Char.IsLetterOrDigit(x) || x == '_' select x).ToArray());
                                if (String.IsNullOrEmpty(tagName))
                                {
                                    return null;
                                }
                                if (!Char.IsLetter(tagName[0]))
                                {
                                    tagName = "_" + tagName;
                                }
                                return tagName;
                            };
                        var safeTag = sanitize(tag);
                        // Tags that sanitize to nothing, such as null or all-punctuation names,
                        // produce no line.
                        if (String.IsNullOrEmpty(safeTag))
                        {
                            continue;
                        }


                        // The sanitized name becomes the script variable, while the original tag
                        // is the one that is read.
                        code += safeTag + " = " + opcobj + ".readvalue(" + GenHelpers.AddQuotes(tag) + ")" + newLine;
                    }
                }
            }
            
            return code;
        }
    }
}
