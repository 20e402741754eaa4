using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Retrieval;

namespace JalleRio
{
    /// <summary>
    /// Details the configurability of DRANEREL chart Performance, Statistics ActiveCharts
    /// </summary>
    public class PSAC
    {
        /// <summary>
        /// Names of the stat lists each chart uses. They come from config or ChartOptions and are
        /// replaced by Properties.Resources.Default once that chart's defaults are used.
        /// </summary>
        private string controlSPCName;
        private string boxWhiskerName;
        private string controlDMSName;
        private string dpuName;
        private string paretoName;
        private string oeeName;
        private string dataSPCName;
        private string dataDMSName;
        private string performanceName;
        //
        private bool controlSPCErr = false;
        private bool boxWhiskerErr = false;
        private bool controlDMSErr = false;
        private bool dpuErr = false;
        private bool paretoErr = false;
        private bool dataSPCErr = false;
        private bool dataDMSErr = false;
        private bool performanceErr = false;
        //
        private List<int> controlSPC = null;
        private List<int> boxWhisker = null;
        private List<int> controlDMS = null;
        private List<int> dpu = null;
        private List<int> pareto = null;
        private List<int> dataSPC = null;
        private List<int> dataDMS = null;
        private List<int> performance = null;
        //
        private DRANERELCfg cfg;
        private HSIADO ado;

        /// <summary>
        /// Used when PSAC constructor only requires an DRANERELCfg and HSIADO one time
        /// if repetitive use of PSAC's constructor, then it is best to open an HSIADO
        /// and DRANERELCfg at a higher scope and call this constructor repetitively.
        /// </summary>
        /// <param name="dranerelCfg">DRANERELCfg from the JalleRio dll</param>
        /// <param name="dranerelAdo">Optional HSIADO from the JalleRio dll</param>
        public PSAC(DRANERELCfg dranerelCfg, HSIADO dranerelAdo)
        {
            // Only the names are read here. The lists are loaded lazily by Statistics, so cfg and
            // ado are only used through getPSAC.
            cfg = dranerelCfg;
            ado = dranerelAdo;
            controlSPCName = cfg.GetStr(CfgItem.psaccontrolspc);
            boxWhiskerName = cfg.GetStr(CfgItem.psacboxwhisker);
            controlDMSName = cfg.GetStr(CfgItem.psaccontroldms);
            dpuName = cfg.GetStr(CfgItem.psacdpu);
            paretoName = cfg.GetStr(CfgItem.psacpareto);
            oeeName = cfg.GetStr(CfgItem.psacoee);
            dataSPCName = cfg.GetStr(CfgItem.psacdataspc);
            dataDMSName = cfg.GetStr(CfgItem.psacdatadms);
            performanceName = cfg.GetStr(CfgItem.psacperformance);
            //Statistics list not loaded in the constructor (because of complications with _dranerelCfg and _dranerelAdo not being initialized).
        }

        /// <summary>
        /// PSAC constructor that takes ChartOptions instead of just DRANERELCfg and HSIADO
        /// </summary>
        /// <param name="chtOpt">ChartOptions</param>
        /// <param name="dranerelCfg">DRANERELCfg from the JalleRio dll</param>
        /// <param name="dranerelAdo">Optional HSIADO from the JalleRio dll</param>
        public PSAC(ChartOptions chtOpt, DRANERELCfg dranerelCfg, HSIADO dranerelAdo)
        {
            // Same as the other constructor, except the names come from chtOpt and are not read
            // from cfg.
            cfg = dranerelCfg;
            ado = dranerelAdo;
            controlSPCName = chtOpt.GetPSACName(PSACType.ControlSPC);
            boxWhiskerName = chtOpt.GetPSACName(PSACType.BoxWhisker);
            controlDMSName = chtOpt.GetPSACName(PSACType.ControlDMS);
            dpuName = chtOpt.GetPSACName(PSACType.DPU);
            paretoName = chtOpt.GetPSACName(PSACType.Pareto);
            oeeName = chtOpt.GetPSACName(PSACType.OEE);
            dataSPCName = chtOpt.GetPSACName(PSACType.DataSPC);
            dataDMSName = chtOpt.GetPSACName(PSACType.DataDMS);
            performanceName = chtOpt.GetPSACName(PSACType.Performance);
            //Statistics list not loaded in the constructor (because of complications with _dranerelCfg and _dranerelAdo not being initialized).
        }

        /// <summary>
        /// Requests list of statistics from the PSAC indicated
        /// </summary>
        /// <param name="psacType">Indicates the PSAC chart</param>
        /// <param name="listFound">Indicates whether statistic list was found or not and will be defaulted</param>
        /// <returns>List StatIDs</returns>
        public List<int> Statistics(PSACType psacType, ref bool listFound)
        {
            // Only ControlSPC, BoxWhisker, DataSPC and Performance keep convertStatID true. These
            // are the same four types that getPSAC treats as spc. OEE also keeps it true, but it
            // has no case here.
            List<int> statList = null;
            bool statListErr = false;
            bool convertStatID = true;
            switch (psacType)
            {
                case (PSACType.ControlSPC):
                    statList = controlSPC;
                    statListErr = controlSPCErr;
                    break;
                case (PSACType.BoxWhisker):
                    statList = boxWhisker;
                    statListErr = boxWhiskerErr;
                    break;
                case (PSACType.ControlDMS):
                    statList = controlDMS;
                    statListErr = controlDMSErr;
                    convertStatID = false;
                    break;
                case (PSACType.DPU):
                    statList = dpu;
                    statListErr = dpuErr;
                    convertStatID = false;
                    break;
                case (PSACType.Pareto):
                    statList = pareto;
                    statListErr = paretoErr;
                    convertStatID = false;
                    break;
                case(PSACType.DataSPC):
                    statList = dataSPC;
                    statListErr = dataSPCErr;
                    break;
                case (PSACType.DataDMS):
                    statList = dataDMS;
                    statListErr = dataDMSErr;
                    convertStatID = false;
                    break;
                case (PSACType.Performance):
                    statList = performance;
                    statListErr = performanceErr;
                    break;
            }

            //statList not loaded   (because of complications with _dranerelCfg and _dranerelAdo not being initialized).
            //If there was not an error getting statList from DRANERELCfg then load statList from 
            if (statList == null && !statListErr)
            {
                statList = getPSAC(psacType, ref statListErr);
            }

            // listFound reports the error state after the load attempt, so it is false exactly
            // when the defaults are returned below.
            listFound = !statListErr;

            // defaultPSAC also renames the chart to Properties.Resources.Default, so Name reflects
            // the fallback after this call.
            if (statListErr) statList = defaultPSAC(psacType);

            // The spc lists are mapped through VStats.StatIDNumber. Any id that maps to
            // int.MaxValue is then dropped, so the returned list can be shorter than the stored
            // one. DMS-type lists pass through unchanged.
            if (statList != null && convertStatID)
            {
                statList = statList.Select(x => VStats.StatIDNumber(x)).ToList();
                statList = statList.Where(x => !(x == int.MaxValue)).ToList();
            }

            return statList;
        }

        /// <summary>
        /// Populates field values to default PSACs
        /// </summary>
        /// <param name="psacType">PSAC type being defaulted</param>
        /// <returns>Default statistic list</returns>
        private List<int> defaultPSAC(PSACType psacType)
        {
            // A PSACType with no case here returns this empty list, and its name is left as it
            // was.
            List<int> statList = new List<int>();
            switch (psacType)
            {
                case PSACType.ControlSPC:
                    // ControlSPC uses the full 20-entry spc default list. DataSPC below repeats
                    // only the first 13 of those entries, in the same order.
                    statList = DefaultList(true);
                    controlSPCName = Properties.Resources.Default;
                    break;
                case PSACType.BoxWhisker:
                    statList.Add(121); //Shot Weight
                    statList.Add(125); //Biscuit Thickness
                    statList.Add(123); //Melt Temp
                    boxWhiskerName = Properties.Resources.Default;
                    break;
                case PSACType.ControlDMS:
                    statList.Add(13); //Inj. Pressure
                    statList.Add(14); //Hold Pressure
                    statList.Add(304); //Water Pressure Run
                    statList.Add(305); //Water Pressure Purge
                    statList.Add(18); //Mechanical Count
                    statList.Add(21); //G. Line Count
                    statList.Add(25); //Mold Open Pos
                    statList.Add(23); //Cycle Time
                    statList.Add(28); //Mold Temp
                    statList.Add(34); //Cylinder Barrel Actual
                    statList.Add(22); //Departures
                    statList.Add(31); //Rtn. To Sht. Pnt.
                    statList.Add(33); //Dosage Time
                    statList.Add(301); //Aux Pressure
                    statList.Add(314); //Nozzle Pressure
                    statList.Add(17); //Partial Count
                    statList.Add(16); //Agitator Current
                    statList.Add(312); //Warp Time
                    statList.Add(313); //Warp Delay
                    statList.Add(318); //Pin Temperature
                    statList.Add(317); //Weigh Feeder
                    controlDMSName = Properties.Resources.Default;
                    break;
                case PSACType.DPU:
                    statList.Add(18); //Mechanical Count
                    statList.Add(28); //Mold Temp
                    statList.Add(14); //Hold Pressure
                    statList.Add(25); //Mold Open Pos
                    statList.Add(31); //Rtn. To Sht. Pnt.
                    statList.Add(23); //Cycle Time
                    statList.Add(33); //Dosage Time
                    dpuName = Properties.Resources.Default;
                    break;
                // Pareto holds the same seven ids, in the same order, as DefaultList(false), which
                // DataDMS uses.
                case PSACType.Pareto:
                    statList.Add(18); //Mechanical Count
                    statList.Add(14); //Hold Pressure
                    statList.Add(21); //G. Line Count
                    statList.Add(25); //Mold Open Pos
                    statList.Add(23); //Cycle Time
                    statList.Add(19); //Perm Rejects
                    statList.Add(20); //Perm Rejs + Targs
                    paretoName = Properties.Resources.Default;
                    break;
                // OEE defaults are reached only through Statistics. setList and setErr have no OEE
                // case, so nothing is stored for it.
                case PSACType.OEE:
                    statList.Add(78);   //ProdEffOEE
                    statList.Add(75);   //AvErPrEff
                    statList.Add(77);   //AvPehrEff
                    statList.Add(76);   //AvPprEff
                    statList.Add(79);   //DeEffOEE
                    statList.Add(92);   //AvQualEff
                    statList.Add(80);   //TeDownEff
                    statList.Add(81);   //GadgetTearEff
                    statList.Add(82);   //PMEff
                    oeeName = Properties.Resources.Default;
                    break;
                case PSACType.DataSPC:
                    //8.7.0.0 - Imported from old PerfChart. the inital order of the list.
                    statList.Add(10);   //Cavity Pressure
                    statList.Add(16);   //Agitator Current
                    statList.Add(117);  //Barrel Zone 1
                    statList.Add(121);  //Shot Weight
                    statList.Add(125);  //BiscuitThickness
                    statList.Add(123);  //Melt Temp
                    statList.Add(100);  //Pump Pressure
                    statList.Add(101);  //Pump Volume
                    statList.Add(23);   //Cycle Time
                    statList.Add(102);  //Dry PSI
                    statList.Add(103);  //Dry Volume
                    statList.Add(24);   //Dry Cycle
                    statList.Add(13);   //Inj Pressure
                    dataSPCName = Properties.Resources.Default;
                    break;
                case PSACType.DataDMS:
                    statList = DefaultList(false);
                    dataDMSName = Properties.Resources.Default;
                    break;
                case PSACType.Performance:
                    statList.Add(23);   //Cycle Time
                    statList.Add(101);  //Pump Volume
                    statList.Add(100);  //Pump Pressure
                    performanceName = Properties.Resources.Default;
                    break;
            }

            return statList;
        }

        /// <summary>
        /// Queries DRANERELCfg for statistics names based on PSAC, returning list and setting err.
        /// </summary>
        /// <param name="psacType">PSAC value</param>
        /// <param name="error">indicates whether error encountered</param>
        /// <returns>List of StatID</returns>
        private List<int> getPSAC(PSACType psacType, ref bool error)
        {
            // With an empty name, no lookup is done. The empty list is returned and error is left
            // as the caller passed it, so the stored error flag does not change.
            List<int> theList = new List<int>();
            string sName = Name(psacType);

            if (sName.Length > 0)
            {
                // This must stay in step with convertStatID in Statistics. StatsList is told spc
                // for exactly the types whose ids are later converted through VStats.
                bool spc = psacType == PSACType.ControlSPC || psacType == PSACType.DataSPC ||
                           psacType == PSACType.BoxWhisker || psacType == PSACType.Performance;
                StatsList sl = new StatsList(cfg, ado, spc);
                bool err = false;
                theList = sl.Statistics(sName, ref err);
                // The result is stored by setErr, so it decides whether later Statistics calls try
                // the load again or go straight to the defaults.
                error = !err;
                setErr(psacType, error);
            }

            return theList;
        }

        /// <summary>
        /// Populates field values based on passed in parameters
        /// </summary>
        /// <param name="psacType">Type of PSAC</param>
        /// <param name="name">Name of PSAC</param>
        /// <param name="list">List of Statistics</param>
        public void SetStatistics(PSACType psacType, string name, List<int> list)
        {
            // name must not be null, because Trim is called on it. Clearing the error flag lets a
            // later Statistics call use this list, or load it if the list is null.
            setName(psacType, name.Trim());
            setList(psacType, list);
            setErr(psacType, false);
        }

        /// <summary>
        /// References appropriate PSAC name
        /// </summary>
        public string Name(PSACType psacType)
        {
            switch (psacType)
            {
                case PSACType.ControlSPC:
                    return controlSPCName;
                case PSACType.BoxWhisker:
                    return boxWhiskerName;
                case PSACType.ControlDMS:
                    return controlDMSName;
                case PSACType.DPU:
                    return dpuName;
                case PSACType.Pareto:
                    return paretoName;
                case PSACType.OEE:
                    return oeeName;
                case PSACType.DataSPC:
                    return dataSPCName;
                case PSACType.DataDMS:
                    return dataDMSName;
                case PSACType.Performance:
                    return performanceName;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Set appropriate PSAC name
        /// </summary>
        private void setName(PSACType psacType, string value)
        {
            switch (psacType)
            {
                case PSACType.ControlSPC:
                    controlSPCName = value;
                    break;
                case PSACType.BoxWhisker:
                    boxWhiskerName = value;
                    break;
                case PSACType.ControlDMS:
                    controlDMSName = value;
                    break;
                case PSACType.DPU:
                    dpuName = value;
                    break;
                case PSACType.Pareto:
                    paretoName = value;
                    break;
                case PSACType.OEE:
                    oeeName = value;
                    break;
                case PSACType.DataSPC:
                    dataSPCName = value;
                    break;
                case PSACType.DataDMS:
                    dataDMSName = value;
                    break;
                case PSACType.Performance:
                    performanceName = value;
                    break;
            }
        }

        /// <summary>
        /// Sets the appropriate PSAC field value
        /// Assumed List<int>, but has failsafe built to accomodate dynamic value.
        /// </summary>
        /// <param name="psacType">PSACType</param>
        /// <param name="value">List<int></param>
        private void setList(PSACType psacType, object value)
        {
            List<int> stats = null;
            // Only an exact List<int> is kept. Null, any other type or a subtype stores null,
            // which makes the next Statistics call load the list again.
            if (value != null && value.GetType() == typeof(List<int>))
            {
                stats = (List<int>) value;
            }

            switch (psacType)
            {
                case PSACType.ControlSPC:
                    controlSPC = stats;
                    break;
                case PSACType.BoxWhisker:
                    boxWhisker = stats;
                    break;
                case PSACType.ControlDMS:
                    controlDMS = stats;
                    break;
                case PSACType.DPU:
                    dpu = stats;
                    break;
                case PSACType.Pareto:
                    pareto = stats;
                    break;
                case PSACType.DataSPC:
                    dataSPC = stats;
                    break;
                case PSACType.DataDMS:
                    dataDMS = stats;
                    break;
                case PSACType.Performance:
                    performance = stats;
                    break;
            }
        }

        /// <summary>
        /// Sets the appropriate PSAC error value
        /// </summary>
        private void setErr(PSACType psacType, bool error)
        {
            // OEE and any unlisted type are ignored, so their error state is never recorded.
            switch (psacType)
            {
                case PSACType.ControlSPC:
                    controlSPCErr = error;
                    break;
                case PSACType.BoxWhisker:
                    boxWhiskerErr = error;
                    break;
                case PSACType.ControlDMS:
                    controlDMSErr = error;
                    break;
                case PSACType.DPU:
                    dpuErr = error;
                    break;
                case PSACType.Pareto:
                    paretoErr = error;
                    break;
                case PSACType.DataSPC:
                    dataSPCErr = error;
                    break;
                case PSACType.DataDMS:
                    dataDMSErr = error;
                    break;
                case PSACType.Performance:
                    performanceErr = error;
                    break;
            }
        }

        /// <summary>
        /// Sets the appropriate PSAC and called the appropirate name and statistic list based on value passed in
        /// </summary>
        /// <param name="psacType">The specific PSAC type to set</param>
        /// <param name="value">The name of the PSAC to set</param>
        public void SetName(PSACType psacType, string value)
        {
            //SETS NEW STATNAME AND SETS LIST TO NULL TO FORCE CALL TO HSICFG
            setName(psacType, value.Trim());
            // Clearing the list and the error flag first makes getPSAC run against the new name
            // rather than any cached state.
            setList(psacType, null);
            setErr(psacType, false);
            bool error = false;
            List<int> list = getPSAC(psacType, ref error);

            if (error)
            {
                // Name returns the trimmed value just set, so the new name is kept. Only the error
                // flag records the failure, and that makes Statistics return the defaults next
                // time.
                setName(psacType, Name(psacType));
                setErr(psacType, true);
            }
            else
            {
                // A successful load is cached here, so Statistics will not query config again for
                // this type until the name or list is changed.
                setList(psacType, list);
            }
        }

        /// <summary>
        /// Returns List<int> of StatID based on value
        /// </summary>
        /// <param name="spc">true if spc, false if dms</param>
        /// <returns>List<int> of StatID</returns>
        public static List<int> DefaultList(bool spc)
        {
            List<int> statList = new List<int>();
            // The spc list has 20 ids and the DMS list has 7. Each call returns a new list, so
            // callers can modify it freely.
            if (spc)
            {
                statList.Add(10);   //Cavity Pressure
                statList.Add(16);   //Agitator Current
                statList.Add(117);  //Barrel Zone 1
                statList.Add(121);  //Shot Weight
                statList.Add(125);  //BiscuitThickness
                statList.Add(123);  //Melt Temp
                statList.Add(100);  //Pump Pressure
                statList.Add(101);  //Pump Volume
                statList.Add(23);   //Cycle Time
                statList.Add(102);  //Dry PSI
                statList.Add(103);  //Dry Volume
                statList.Add(24);   //Dry Cycle
                statList.Add(13);   //Inj Pressure
                statList.Add(3);    //Barrel Zone 2
                statList.Add(6);    //Nozzle
                statList.Add(43);   //Nozzle Temp
                statList.Add(42);   //Barrel Zone 4
                statList.Add(223);  //Barrel Zone 5
                statList.Add(227);  //Barrel Zone 6
                statList.Add(67);   //Warp Delay
            }
            else
            {
                statList.Add(18);   //Mechanical Count
                statList.Add(14);   //Hold Pressure
                statList.Add(21);   //G. Line Count
                statList.Add(25);   //Mold Open Pos
                statList.Add(23);   //Cycle Time
                statList.Add(19);   //Perm Rejects
                statList.Add(20);   //Perm Rejs + Targs
            }
            return statList;
        }
    }
}
