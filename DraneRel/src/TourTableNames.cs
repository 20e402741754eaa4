/*
 * Declares one public string field per table name, each null until a caller assigns it; nothing in
 * this class reads or sets them.
 */
using System;
using JalleRio;

namespace DraneRel
{
    public class TourTableNames
    {
        public string Action, Cause, DashDT, DashRet, DashSW, DData, DDat_Aux, DDT, Desktop, DFilter, DMDL, DNote, DPri, DPri_DT,
                      DProc, DProcDL, DStats, DStds, Event, EventCA, Filter, HSICT, HSIRPT, HSISCRIPTS, InspectionUID, MFilter, Plan_Val,
                      Plan_Aux, Report, Schfile, Session, SFilter, StatList, Template, TraceMst, TracePriMst, UDL1, UDL2, UDL3, UDL4,
                      UDL5, UDL6, VData, VDat_Aux, VMon, VMon_Aux, VNote, VPri, VPri_DT, VStds;
    }
}
