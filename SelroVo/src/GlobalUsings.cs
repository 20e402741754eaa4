// Names under which the code refers to types that exist under the other prefix.
global using HSISystem = JalleRio.DRANERELSystem;
global using DRANERELCfg = JalleRio.HSICfg;
global using HSIMain = JalleRio.DRANERELMain;
global using HSIPeriod = JalleRio.DRANERELPeriod;
global using HSIMath = JalleRio.DRANERELMath;
global using HSIStrings = JalleRio.DRANERELStrings;
global using DRANERELDataTable = SelroVo.HSIDataTable;
global using ChartGeneralizedTableDisplay = SelroVo.SPCGeneralizedTableDisplay;
