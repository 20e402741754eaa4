// Names under which the code refers to types that exist under the other prefix.
global using DRANERELCfg = JalleRio.HSICfg;
global using DRANERELUser = JalleRio.HSIUser;
global using DRANERELCmdObj = JalleRio.Scripting.HSICmdObj;
global using DRANERELPriority = JalleRio.HSIPriority;
global using DRANERELReport = JalleRio.Retrieval.HSIReport;
global using DRANERELReportType = JalleRio.Retrieval.HSIReportType;
global using HSIMain = JalleRio.DRANERELMain;
global using HSIPeriod = JalleRio.DRANERELPeriod;
global using HSISettings = JalleRio.DRANERELSettings;
global using HSISystem = JalleRio.DRANERELSystem;
global using HSIMath = JalleRio.DRANERELMath;
global using HSIDate = JalleRio.DRANERELDate;
global using List = IronPython.Runtime.PythonList;
global using HSITrace = JalleRio.DRANERELTrace;
global using HSIStrings = JalleRio.DRANERELStrings;
