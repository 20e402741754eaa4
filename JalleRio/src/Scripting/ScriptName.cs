/*
 * Maps each DRANERELCmdObj value to the short name a script uses for that object and to the .NET
 * type that implements it. VarName gives the name alone. GetDRANERELObjType pairs the name with
 * the type, and GetDRANERELObjTypeList applies it to a list in order. The two switches must stay
 * in step. If a value has no case, VarName returns an empty string and GetDRANERELObjType throws.
 */
using JalleRio.Scripting.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Scripting
{
    public static class ScriptName
    {
        /// <summary>
        /// Each constant is the name VarName returns for one enum value, so renaming a constant
        /// changes the name paired with that object's type.
        /// </summary>
        public const string Email = "email", Opc = "opc", Login = "login", CommandArgs = "cmdargs", Serial = "serial", Inspection = "inspect", BarChart = "barchart", LineChart = "linechart", Display = "disp", Sql = "sql", Tcp = "tcp", Retrievalspc = "retrspc", Retrievaldms = "retrdms", Statspc = "statspc", Statdms = "statdms", Dataspc = "dataspc", Datadms = "datadms", File = "file", Datetime = "hsidate", Error = "error", MTConnect = "mtconnect", Misc = "misc", Traceability = "traceability", SPCStd = "stdspc", DMSStd = "stddms", CorrectiveAction = "correctiveaction";
        public const string XmlDocname = "HC";

        /// <summary>
        /// Looks the name up with a plain switch and has no failure path: an enum value with no
        /// case yields "" instead of an exception.
        /// </summary>
        public static string VarName(DRANERELCmdObj obj)
        {
            switch(obj)
            {
                case DRANERELCmdObj.email: return Email;
                case DRANERELCmdObj.opc: return Opc;
                case DRANERELCmdObj.login: return Login;
                case DRANERELCmdObj.cmdargs: return CommandArgs;
                case DRANERELCmdObj.serial: return Serial;
                case DRANERELCmdObj.inspection: return Inspection;
                case DRANERELCmdObj.barchart: return BarChart;
                case DRANERELCmdObj.linechart: return LineChart;
                case DRANERELCmdObj.display: return Display;
                case DRANERELCmdObj.sql: return Sql;
                case DRANERELCmdObj.tcp: return Tcp;
                case DRANERELCmdObj.retrspc: return Retrievalspc;
                case DRANERELCmdObj.retrdms: return Retrievaldms;
                case DRANERELCmdObj.statspc: return Statspc;
                case DRANERELCmdObj.statdms: return Statdms;
                case DRANERELCmdObj.dataspc: return Dataspc;
                case DRANERELCmdObj.datadms: return Datadms;
                case DRANERELCmdObj.file: return File;
                case DRANERELCmdObj.datetime: return Datetime;
                case DRANERELCmdObj.error: return Error;
                case DRANERELCmdObj.mtconnect: return MTConnect;
                case DRANERELCmdObj.misc: return Misc;
                case DRANERELCmdObj.traceability: return Traceability;
                case DRANERELCmdObj.spcstd: return SPCStd;
                case DRANERELCmdObj.dmsstd: return DMSStd;
                case DRANERELCmdObj.correctiveaction: return CorrectiveAction;
                // Callers must treat an empty result as "no name known", since this branch never
                // throws.
                default: return "";
            }
        }

        /// <summary>
        /// Projects each value through GetDRANERELObjType, keeping input order and length, so the
        /// result can be matched to objlist by position. A single unmapped value throws and no list
        /// is returned.
        /// </summary>
        public static List<Tuple<string, Type>> GetDRANERELObjTypeList(List<DRANERELCmdObj> objlist)
        {
            return objlist.Select(x => GetDRANERELObjType(x)).ToList();
        }

        /// <summary>
        /// Returns the script name together with the implementing type, for example
        /// DRANERELCmdObj.sql gives ("sql", typeof(SQLShell)).
        /// </summary>
        public static Tuple<string, Type> GetDRANERELObjType(DRANERELCmdObj obj)
        {
            Type type;
            switch (obj)
            {
                case DRANERELCmdObj.email: type = typeof(EmailCommand); break;
                case DRANERELCmdObj.opc: type = typeof(OPCClient); break;
                case DRANERELCmdObj.login: type = typeof(DRANERELLogin); break;
                case DRANERELCmdObj.cmdargs: type = typeof(CommandArgs); break;
                case DRANERELCmdObj.serial: type = typeof(SerialShell); break;
                // This one case names its type through the Commands.Inspection namespace path
                // rather than a bare type name.
                case DRANERELCmdObj.inspection: type = typeof(Commands.Inspection.InspectionRepresentation); break;
                case DRANERELCmdObj.barchart: type = typeof(BarChart); break;
                case DRANERELCmdObj.linechart: type = typeof(LineChart); break;
                case DRANERELCmdObj.display: type = typeof(DisplayCmd); break;
                case DRANERELCmdObj.sql: type = typeof(SQLShell); break;
                case DRANERELCmdObj.tcp: type = typeof(TCPShell); break;
                case DRANERELCmdObj.retrspc: type = typeof(RetrievalSPC); break;
                case DRANERELCmdObj.retrdms: type = typeof(RetrievalDMS); break;
                case DRANERELCmdObj.statspc: type = typeof(StatsCmdSPC); break;
                case DRANERELCmdObj.statdms: type = typeof(StatsCmdDMS); break;
                case DRANERELCmdObj.dataspc: type = typeof(DataSPC); break;
                case DRANERELCmdObj.datadms: type = typeof(DataDMS); break;
                case DRANERELCmdObj.file: type = typeof(FileHandler); break;
                case DRANERELCmdObj.datetime: type = typeof(DRANERELDatetime); break;
                case DRANERELCmdObj.error: type = typeof(ErrorHandler); break;
                case DRANERELCmdObj.mtconnect: type = typeof(MTConnect); break;
                case DRANERELCmdObj.misc: type = typeof(MiscCmd); break;
                case DRANERELCmdObj.traceability: type = typeof(Traceability); break;
                case DRANERELCmdObj.spcstd: type = typeof(SPCStd); break;
                case DRANERELCmdObj.dmsstd: type = typeof(DMSStd); break;
                case DRANERELCmdObj.correctiveaction: type = typeof(CorrectiveActions); break;
                // Unlike VarName, an unknown value is an error here, so enum values missing from
                // this switch surface at once.
                default: throw new Exception("The requested hsiobj has not been added to ScriptName.");
            }
            // The name comes from VarName after the type is chosen, so a value with a type case
            // but no VarName case is paired with "".
            return Tuple.Create(ScriptName.VarName(obj), type);
        }
    }
}
