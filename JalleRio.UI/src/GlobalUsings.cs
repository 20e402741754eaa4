// Names under which the code refers to types that exist under the other prefix.
global using HSIMsg = JalleRio.DRANERELMsg;
global using HSIMath = JalleRio.DRANERELMath;
global using DRANERELCfg = JalleRio.HSICfg;
global using DRANERELPriority = JalleRio.HSIPriority;
global using DRANERELReport = JalleRio.Retrieval.HSIReport;
global using DRANERELReportType = JalleRio.Retrieval.HSIReportType;
global using DRANERELCmdObj = JalleRio.Scripting.HSICmdObj;
global using HSIMain = JalleRio.DRANERELMain;
global using HSIPeriod = JalleRio.DRANERELPeriod;
global using HSISettings = JalleRio.DRANERELSettings;
global using HSISystem = JalleRio.DRANERELSystem;
global using HSIStrings = JalleRio.DRANERELStrings;
global using HSITrace = JalleRio.DRANERELTrace;
global using DRANERELListView = JalleRio.HSIListView;
global using DRANERELItem = JalleRio.HSIItem;
global using List = IronPython.Runtime.PythonList;
global using RelayCommand = CommunityToolkit.Mvvm.Input.RelayCommand;
