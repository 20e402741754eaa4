// Names under which the code refers to types that exist under the other prefix.
global using DRANERELCfg = JalleRio.HSICfg;
global using DRANERELReport = JalleRio.Retrieval.HSIReport;
global using DRANERELReportType = JalleRio.Retrieval.HSIReportType;
global using HSIStrings = JalleRio.DRANERELStrings;
