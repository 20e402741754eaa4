/*
 * Saves the first retrieved query of a ChartFamily into the database as SPC or DMS records. It
 * runs only after a HILWin check, a check that data was retrieved, and a user confirmation. Start
 * chooses SaveSPC or SaveDMS by family.SPC, and each reads the DataTable's columns by name to fill
 * one reused data object per row before calling StoreData. Before storing, the routines look up
 * the part numbers, processes, standards and defects the rows refer to and offer to create any
 * that are missing, taking the fields of new standards from the family's stats object. Values with
 * no column fall back to single values from those stats, and a required value found in neither
 * place ends the save with a message.
 */
using System;
using System.Data;
using System.Windows.Forms;
using NLog;

namespace JalleRio
{
    public class ExternalDataSaveWin
    {
        /// <summary>
        /// Static, so every instance logs its progress and early exits under this one named logger.
        /// </summary>
        protected static readonly Logger log = LogManager.GetLogger("import/export");

        /// <summary>
        /// Handed in once and passed on to every standard, data and dialog object this class
        /// creates; user is read only for its Name when the SPC standard dialog opens.
        /// </summary>
        private readonly HSIADO ado;
        private readonly HSICfg cfg;
        private readonly HSIUser user;

        public ExternalDataSaveWin(HSIADO ado, HSICfg cfg, HSIUser user)
        {
            this.ado = ado;
            this.cfg = cfg;
            this.user = user;
        }

        /// <summary>
        /// Returns false at the first failed gate: the HILWin check for DataAdmin and EditData, an
        /// empty retrieval, or any answer but Yes. Otherwise it returns true once a save routine
        /// has run, including when that routine stopped early at a missing-column message, since
        /// both routines are void.
        /// </summary>
        public bool Start(ChartFamily family)
        {
            log.Info("Starting record save process");

            if (!HILWin.BothPassed(HILType.DataAdmin, HILType.EditData, false))
            {
                log.Info("Record save process ended: hil failed");
                return false;
            }
            if (family.RetrievalCount() == 0 || family.NoDataFound())
            {
                log.Info("Record save process ended: no data");
                return false;
            }
            if (HSIMsg.Show(ChartStr.SaveExternal, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                log.Info("Record save process ended: user canceled");
                return false;
            }

            // Only Queries[0] and StatsObj(0) are saved below, though the count of all queries is
            // logged.
            log.Info("Query datasets to stored: "+family.Queries.Count);

            log.Info("Storing query dataset");
            DataTable data = family.Queries[0].Data;
            // family.SPC decides the stats type: the as-casts expect VStats for SPC families and
            // DStats otherwise.
            if (family.SPC)
            {
                VStats stats = family.StatsObj(0) as VStats;
                SaveSPC(stats, data);
            }
            else
            {
                DStats stats = family.StatsObj(0) as DStats;
                SaveDMS(stats, data);
            }

            HSIMsg.Show("Save process complete");
            return true;
        }


        /// <summary>
        /// Column names are the enum member names, such as "PARTNO"; the SPC path also finds its
        /// part column through DDataColumn.PARTNO.
        /// </summary>
        private static readonly string pnCol = DDataColumn.PARTNO.ToString();
        private static readonly string procCol = DDataColumn.PROCESS.ToString();

        /// <summary>
        /// Needs a DATA1 column and a part number, taken from the first row's PARTNO cell or else
        /// from the stats' Std_PARTNO; without either it shows a message and stores nothing.
        /// </summary>
        private void SaveSPC(VStats stats, DataTable data)
        {
            #region standards

            string col = VDataColumn.DATA1.ToString();
            if (!data.Columns.Contains(col))
            {
                HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.MissingColumn, col));
                return;
            }

            string pn;
            if (data.Columns.Contains(pnCol))
            {
                // Only the first row is read here; later rows keep their own PARTNO values, and pn
                // fills in only rows whose part number comes out empty.
                pn = data.Rows[0][pnCol].ToString().Trim();
            }
            else
            {
                if (stats.StatStr(VStatItem.Std_PARTNO).Length > 0)
                {
                    log.Info("Using single standard for all records");
                    pn = stats.StatStr(VStatItem.Std_PARTNO);
                }
                else
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.MissingColumn, pnCol));
                    return;
                }
            }


            // If the standard is missing and the user agrees, one is built from the stats and
            // shown in VStdDlg; declining still lets the records below be stored under pn.
            if (!SPCStandard.Exists(ado, cfg, pn, 0))
            {
                if (HSIMsg.Show(HSIStrings.GetResourceString(DlgStr.PNDoesNotExist, cfg.GetStr(CfgItem.partlabel), pn),
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    SPCStandard vstd = new SPCStandard(ado, cfg, false);
                    vstd.PartNo = pn;

                    // Optional fields are copied only when the stat holds the expected runtime
                    // type (string, int or double), so a missing or differently typed stat leaves
                    // the standard's own value; fields set through Convert.ToInt32 or StatStr are
                    // assigned unconditionally.
                    object var = stats.StatValue(VStatItem.Std_DESCRIPT);
                    if (var is string) vstd.Description = var.ToString();
                    vstd.NumDecimals = Convert.ToInt32(stats.StatValue(VStatItem.Std_NUMDEC));
                    vstd.RangeChart = Convert.ToInt32(stats.StatValue(VStatItem.Std_RCHART));

                    var = stats.StatValue(VStatItem.Std_SUBSIZE);
                    // Subgroup size falls back to A_SubGroupSize when Std_SUBSIZE is not an int;
                    // if neither is an int, SubGroupSize is left alone.
                    if (!(var is int)) var = stats.StatValue(VStatItem.A_SubGroupSize);
                    if (var is int) vstd.SubGroupSize = (int)var;

                    var = stats.StatValue(VStatItem.Std_MEASUNIT);
                    if (var is string) vstd.MeasUnit = var.ToString();

                    var = stats.StatValue(VStatItem.Std_DECONST);
                    if (var is string) vstd.DEConstant = var.ToString();

                    vstd.RTChk = Convert.ToInt32(stats.StatValue(VStatItem.Std_RTCHK));
                    var = stats.StatValue(VStatItem.Std_INDLS);
                    if (var is double) vstd.LowerSpec = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_INDUS);
                    if (var is double) vstd.UpperSpec = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_SUBLG);
                    if (var is double) vstd.LowerGate = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_SUBUG);
                    if (var is double) vstd.UpperGate = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_RNGLG);
                    if (var is double) vstd.LowerRangeGate = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_RNGUG);
                    if (var is double) vstd.UpperRangeGate = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_INDLG);
                    if (var is double) vstd.LowerIndLim = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_INDUG);
                    if (var is double) vstd.UpperIndLim = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_REASLO);
                    if (var is double) vstd.LowerReasLim = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_REASHI);
                    if (var is double) vstd.UpperReasLim = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_SCALELO);
                    if (var is double) vstd.ScaleLow = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_SCALEHI);
                    if (var is double) vstd.ScaleHigh = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_SCALER);
                    if (var is double) vstd.ScaleRange = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_TARGETX);
                    if (var is double) vstd.TargetX = Convert.ToDouble(var);
                    var = stats.StatValue(VStatItem.Std_TARGETR);
                    if (var is double) vstd.TargetR = Convert.ToDouble(var);

                    vstd.VFlags = Convert.ToInt32(stats.StatValue(VStatItem.Std_VFLAGS));
                    vstd.IndexUDL = stats.StatStr(VStatItem.Std_INDEXUDL);
                    vstd.SRMethod = Convert.ToInt32(stats.StatValue(VStatItem.Std_CODEM));
                    vstd.Metric = Convert.ToInt32(stats.StatValue(VStatItem.Std_METRIC));
                    vstd.UseExponent = Convert.ToInt32(stats.StatValue(VStatItem.Std_USEEXP));
                    vstd.Exponent = Convert.ToInt32(stats.StatValue(VStatItem.Std_EXPO));
                    vstd.DMSPart = stats.StatStr(VStatItem.Std_DMSPN);
                    vstd.DMSProc = stats.StatStr(VStatItem.Std_DMSPROC);
                    vstd.StdVar1 = stats.StatStr(VStatItem.Std_STDVAR1);
                    vstd.StdVar2 = stats.StatStr(VStatItem.Std_STDVAR2);
                    vstd.StdVar3 = stats.StatStr(VStatItem.Std_STDVAR3);
                    vstd.StdVar4 = stats.StatStr(VStatItem.Std_STDVAR4);

                    VStdDlg cr = new VStdDlg(ado, cfg, user.Name, vstd);
                    cr.ShowDialog();
                    // Logged after ShowDialog returns, whatever the dialog result.
                    log.Info(string.Format("Creating standard: {0}", vstd));
                }
            }

            #endregion

            // DoEvents lets the wait cursor appear before the row loop keeps the UI thread busy.
            Cursor.Current = Cursors.WaitCursor; Application.DoEvents();

            // One SPCData is reused for all rows; Clear at the top of each row keeps one row's
            // values from carrying into the next.
            SPCData spcData = new SPCData(ado, cfg);
            foreach (DataRow row in data.Rows)
            {
                spcData.Clear();

                VDataColumn vc;
                int dl;

                foreach (DataColumn dc in data.Columns)
                {
                    string dName = dc.ColumnName;

                    // DATA<n> columns go to SetData with n parsed from the suffix: DATA3 holding
                    // 4.2 gives SetData(3, 4.2), while a non-double cell such as DBNull gives
                    // HSIMath.Sentinel(). A suffix that does not parse drops the column, and DATA
                    // columns never reach the switch.
                    if (dName.StartsWith("DATA"))
                    {
                        if (Int32.TryParse(dName.Substring(4), out dl))
                        {
                            if (row[dName] is double) spcData.SetData(dl, (double)row[dName]);
                            else spcData.SetData(dl, HSIMath.Sentinel());
                        }
                        continue;
                    }
                    else if (dName.StartsWith("UDL"))
                    {
                        // UDL<n> columns pass the cell text to SetUDL(n, text).
                        if (Int32.TryParse(dName.Substring(3), out dl)) spcData.SetUDL(dl, row[dName].ToString());
                        continue;
                    }
                    else if (Enum.IsDefined(typeof(VDataColumn), dName))
                    {
                        // Enum.IsDefined is case-sensitive, so only column names spelled exactly
                        // like a VDataColumn member get here; any other column is skipped.
                        vc = (VDataColumn)Enum.Parse(typeof(VDataColumn), dName);
                    }
                    else continue;

                    switch (vc)
                    {
                        case VDataColumn.PARTNO: spcData.PartNo = row[dName].ToString(); break;
                        case VDataColumn.DATETIME: spcData.Datetime = row[dName].ToString(); break;
                        case VDataColumn.BYPASS: spcData.Bypass = Convert.ToInt32(row[dName]); break;
                        case VDataColumn.EVENT: spcData.Event = row[dName].ToString(); break;
                        case VDataColumn.CAUSE: spcData.Cause = row[dName].ToString(); break;
                        case VDataColumn.ACTIONTAKEN: spcData.Action = row[dName].ToString(); break;
                        // RTF alone is guarded against DBNull; BYPASS, VFLAGS and SUBSIZE go
                        // through Convert.ToInt32, which throws InvalidCastException for a DBNull
                        // cell.
                        case VDataColumn.RTF: if (row[dName] != DBNull.Value) spcData.RTF = Convert.ToInt32(row[dName]); break;
                        case VDataColumn.VFLAGS: spcData.VFlags = Convert.ToInt32(row[dName]); break;
                        case VDataColumn.SUBSIZE: spcData.SubSize = Convert.ToInt32(row[dName]); break;
                        case VDataColumn.Note: spcData.Note = row[dName].ToString(); break;
                        default: break;

                    }
                }
                if (pn.Length > 0 && string.IsNullOrEmpty(spcData.PartNo)) spcData.PartNo = pn;
                // An empty Datetime is replaced by the first 16 characters of
                // HSIStrings.DateToLong(DateTime.Now), so each such row is stamped with the moment
                // it is stored.
                if (spcData.Datetime == "") spcData.Datetime = 
                    HSIStrings.DateToLong(DateTime.Now).ToString().Substring(0, 16);
                spcData.StoreData();
                // The log shows pn, not the part number the row itself may carry.
                log.Info(string.Format("Storing record: {0} {1}", pn, spcData.DatetimeObj.ToString()));
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Runs in a fixed order: defect check, process resolution, part-number resolution, then
        /// storing. Declining the defect prompt, or finding no source for the process or part
        /// number, ends it before any record is stored.
        /// </summary>
        private void SaveDMS(DStats stats, DataTable data)
        {
            if (!CheckForMissingDefects(data)) return;

            // procCreated is true only when a PROCESS column exists and all its processes exist or
            // were just created; it gates the per-row part-number path below.
            bool procCreated = false;
            string dmsProc = null;
            if (data.Columns.Contains(procCol))
            {
                procCreated = PromptCreateMissingDMSProcs(stats, data);
            }
            else
            {
                // Without a PROCESS column, the trimmed stats Process serves every row.
                if (stats.StatStr(DStatItem.Process).Trim().Length > 0)
                {
                    dmsProc = stats.StatStr(DStatItem.Process).Trim();
                    log.Info("Using single process for all records");
                }
                else
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.MissingColumn, procCol));
                    return;
                }
            }

            string pn = null;
            // Per-row part numbers are used only when a PARTNO column exists and procCreated is
            // true. For example, with a PARTNO column but no PROCESS column, procCreated stays
            // false, so the stats PartNo is used for every row, and if it is blank the save ends
            // with a missing-column message for PARTNO.
            if (data.Columns.Contains(pnCol) && procCreated)
            {
                PromptCreateMissingDMSStandards(stats, data);
            }
            else
            {
                if (stats.StatStr(DStatItem.PartNo).Trim().Length > 0)
                {
                    pn = stats.StatStr(DStatItem.PartNo).Trim();
                    log.Info("Using single partno for all records");
                }
                else
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.MissingColumn, pnCol));
                    return;
                }
            }

            log.Info("Beginning to store records");

            Cursor.Current = Cursors.WaitCursor; Application.DoEvents();

            DMSData dmsData = new DMSData(ado, cfg);
            foreach (DataRow row in data.Rows)
            {
                string dpn;
                // A null pn marks the per-row case; this PARTNO cell is not trimmed, while the
                // process cell is.
                if (pn == null) dpn = row[pnCol].ToString();
                else dpn = pn;

                string dp;
                if (dmsProc == null) dp = row[procCol].ToString().Trim();
                else dp = dmsProc;

                dmsData.Clear();

                // Set to None only to satisfy definite assignment; every path that reaches the
                // switch assigns it first.
                DDataColumn dc = DDataColumn.None;
                int dl;

                foreach (DataColumn dt in data.Columns)
                {
                    string dn = dt.ColumnName;

                    // DEFECTCNT<n> cells set the count, using 0 for any non-double cell. With no
                    // else or continue, these columns then reach the DEFECT test below, where
                    // Substring(6) yields text like "CNT2" that fails to parse, so nothing more
                    // happens.
                    if (dn.StartsWith("DEFECTCNT"))
                    {
                        if (Int32.TryParse(dn.Substring(9), out dl)) 
                        {
                            if (row[dn] is double) dmsData.SetDefectCount(dl, (double)row[dn]);
                            else dmsData.SetDefectCount(dl, 0);
                        }
                    }
                    if (dn.StartsWith("DEFECT"))
                    {
                        if (Int32.TryParse(dn.Substring(6), out dl))
                        {
                            // A DEFECT<n> cell whose text is "0" sets no defect ID.
                            if (row[dn].ToString() != "0") dmsData.SetDefectID(dl, row[dn].ToString());
                        }
                        continue;
                    }
                    else if (dn.StartsWith("UDL"))
                    {
                        if (Int32.TryParse(dn.Substring(3), out dl)) dmsData.SetUDL(dl, row[dn].ToString());
                        continue;
                    }
                    else if (Enum.IsDefined(typeof(DDataColumn), dn))
                    {
                        dc = (DDataColumn)Enum.Parse(typeof(DDataColumn), dn);
                    }
                    else continue;

                    switch (dc)
                    {
                        case DDataColumn.PARTNO: dmsData.PartNo = row[dn].ToString(); break;
                        case DDataColumn.PROCESS: dmsData.Process = row[dn].ToString(); break;
                        case DDataColumn.DATETIME: dmsData.Datetime = row[dn].ToString(); break;
                        case DDataColumn.EVENT: dmsData.Event = row[dn].ToString(); break;
                        // Direct unboxing: SSIZE and NCU cells must hold doubles; DBNull or
                        // an int throws InvalidCastException.
                        case DDataColumn.SSIZE: dmsData.SampleSize = (double)row[dn]; break;
                        case DDataColumn.NCU: dmsData.NCU = (double)row[dn]; break;
                        case DDataColumn.Note: dmsData.Note = row[dn].ToString(); break;
                        default: break;
                    }
                }
                // Values from the row win; the resolved part number and process fill only the
                // fields still empty.
                if (dpn.Length > 0 && string.IsNullOrEmpty(dmsData.PartNo)) dmsData.PartNo = dpn;
                if (dp.Length > 0 && string.IsNullOrEmpty(dmsData.Process)) dmsData.Process = dp;

                // Unlike the SPC path, the record is logged before StoreData, using the resolved
                // dpn and dp.
                log.Info(string.Format("Creating record: {0} {1} {2}", dpn, dp, dmsData.DatetimeObj.ToString()));
                dmsData.StoreData();
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Returns false only when the user answers No to the prompt that lists unknown defects;
        /// when none are unknown it returns true without asking.
        /// </summary>
        private bool CheckForMissingDefects(DataTable data)
        {
            log.Info("Creating missing dms defects");

            Retrieval.DefectCache lookup = new Retrieval.DMDLManager(ado, cfg).GetCache();
            System.Collections.Generic.HashSet<string> unknownDefects = new System.Collections.Generic.HashSet<string>(
                System.StringComparer.OrdinalIgnoreCase);
            // Scans DEFECT1 to DEFECT20. A defect is unknown when its text is non-empty, its
            // DEFECTCNT<n> cell parses as an int above 0, and the cache has no such description,
            // so a count of 0 or "2.5" leaves it out. The DEFECTCNT<n> cell is read for each
            // non-empty defect, so that column must exist beside DEFECT<n>.
            for (int i = 1; i <= 20; i++)
            {
                string defectField = "DEFECT" + i;
                string defectCntField = "DEFECTCNT" + i;
                if (data.Columns.Contains(defectField))
                {
                    foreach (DataRow row in data.Rows)
                    {
                        string def = row[defectField].ToString().Trim();
                        int cnt;
                        if (!string.IsNullOrEmpty(def) &&
                            int.TryParse(row[defectCntField].ToString().Trim(), out cnt) && cnt > 0 &&
                            !lookup.ContainsDescription(def) &&
                            !unknownDefects.Contains(def))
                        {
                            // The set ignores case, so "Scratch" and "SCRATCH" are listed once.
                            unknownDefects.Add(def);
                        }
                    }
                }
            }

            if (unknownDefects.Count > 0)
            {
                string unknownDefectsStr = LimitedListString(unknownDefects);
                if (HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.CreateMissingDefects, unknownDefectsStr),
                    MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when every distinct PROCESS value already exists, or when the user agreed
        /// and each missing one was created. Returns false when the user declines, after optionally
        /// writing the list to a temp .txt file and opening it.
        /// </summary>
        private bool PromptCreateMissingDMSProcs(DStats stats, DataTable data)
        {
            log.Info("Creating missing dms processes");

            // Keyed on the trimmed process, ignoring case, so each distinct name is checked once:
            // rows "Weld", "weld " and "Paint" make two ProcessExists calls.
            var procCheck = new System.Collections.Generic.Dictionary<string, bool>(
                System.StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in data.Rows)
            {
                string dp = row[procCol].ToString().Trim();
                if (!procCheck.ContainsKey(dp))
                    procCheck.Add(dp, DMSStandard.ProcessExists(ado, cfg, dp));
            }

            // A lazy query over procCheck, run again by Count, the list text, ToArray and the
            // create loop; each run gives the same names because procCheck no longer changes.
            var missingProcs = System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(procCheck, x => !x.Value), x => x.Key);

            if (System.Linq.Enumerable.Count(missingProcs) > 0)
            {
                string items = LimitedListString(missingProcs);
                if (HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.CreateMissingProcesses, items),
                    MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    if (HSIMsg.Show(DlgStr.WriteListToNotepad, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        string path = CommonUtil.GetTempFileNameWithExtension(".txt");
                        System.IO.File.WriteAllLines(path, System.Linq.Enumerable.ToArray(missingProcs));
                        CommonUtil.StartProcess(path);
                    }
                    // False does not end SaveDMS; it only rules out per-row part numbers there.
                    return false;
                }
            }
            else return true;

            Cursor.Current = Cursors.WaitCursor; Application.DoEvents();

            foreach (string proc in missingProcs)
            {
                DMSStandard dm = new DMSStandard(ado, cfg, false);
                // storeStd is cleared here, while the standards routine clears storeProc instead.
                dm.storeStd = false;
                dm.Process = proc;
                object var = stats.StatValue(DStatItem.Memo);
                if (var is string) dm.Memo = var.ToString();
                var = stats.StatValue(DStatItem.TargetDPU);
                if (var is double) dm.DPUValue = Convert.ToDouble(var);
                var = stats.StatValue(DStatItem.TargetDate);
                if (var is string) dm.DPUDate = var.ToString();
                dm.StoreStandard();
            }

            Cursor.Current = Cursors.Default;
            return true;
        }

        /// <summary>
        /// Follows the same prompt-then-create flow as the process routine, keyed on (part number,
        /// process) pairs built from trimmed cells. It returns nothing, so SaveDMS stores the
        /// records whether or not standards were created.
        /// </summary>
        private void PromptCreateMissingDMSStandards(DStats stats, DataTable data)
        {
            log.Info("Creating missing dms standards");

            System.Collections.Generic.Dictionary<Retrieval.Data.Models.DMSPartProcKey, bool> check =
                new System.Collections.Generic.Dictionary<Retrieval.Data.Models.DMSPartProcKey, bool>();
            foreach (DataRow row in data.Rows)
            {
                string dp = row[procCol].ToString().Trim();
                string dpn = row[pnCol].ToString().Trim();
                var key = new Retrieval.Data.Models.DMSPartProcKey(dpn, dp);
                // DMSStandard.Exists runs once per distinct key.
                if (!check.ContainsKey(key)) check.Add(key, DMSStandard.Exists(ado, cfg, dpn, dp));
            }
            var missingStds = System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(check, x => !x.Value), x => x.Key);

            if (System.Linq.Enumerable.Count(missingStds) > 0)
            {
                string items = LimitedListString(System.Linq.Enumerable.Select(missingStds, x => x.FormatStr()));
                if (HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.CreateMissingStandards, items),
                    MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    if (HSIMsg.Show(DlgStr.WriteListToNotepad, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        string path = CommonUtil.GetTempFileNameWithExtension(".txt");
                        // One tab-separated part number and process per line.
                        System.IO.File.WriteAllLines(path, System.Linq.Enumerable.ToArray(
                            System.Linq.Enumerable.Select(missingStds, x => x.partnumber + "\t" + x.process)));
                        CommonUtil.StartProcess(path);
                    }
                    return;
                }
            }
            else return;

            Cursor.Current = Cursors.WaitCursor; Application.DoEvents();

            foreach (var key in missingStds)
            {
                DMSStandard dm = new DMSStandard(ado, cfg, false);
                dm.storeProc = false;
                dm.PartNo = key.partnumber;
                dm.Process = key.process;
                object var = stats.StatValue(DStatItem.NCUCost);
                if (var is double) dm.NCUCost = Convert.ToDouble(var);
                var = stats.StatValue(DStatItem.NumOpp);
                if (var is double) dm.NumOpp = Convert.ToDouble(var);
                string col = DDataColumn.SSIZE.ToString();
                // Sample size comes from the NumHours stat. Failing that, it comes from the
                // SSIZE column, but only when every row holds the same value: 50, 50, 50
                // gives 50, while 50 and 60 leave it unset.
                var = stats.StatValue(DStatItem.NumHours);
                if (var is double) dm.SampleSize = Convert.ToDouble(var);
                else if (data.Columns.Contains(col))
                {
                    if (Equals(data.Compute("Max(" + col + ")", ""), data.Compute("Min(" + col + ")", "")))
                    {
                        dm.SampleSize = Convert.ToDouble(data.Rows[0][col].ToString());
                    }
                }
                var = stats.StatValue(DStatItem.WarnLimit);
                // Convert.ToInt32 rounds to the nearest integer with halves to even, so a
                // WarnLimit of 2.5 gives 2.0 and 3.7 gives 4.0; LevLimit is handled the same way.
                if (var is double) dm.LowGate = (double)Convert.ToInt32(var);
                var = stats.StatValue(DStatItem.LevLimit);
                if (var is double) dm.HighGate = (double)Convert.ToInt32(stats.StatValue(DStatItem.LevLimit));
                dm.StoreStandard();
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Joins at most limit items with newlines and appends a "..." line when there are more: 12
        /// items give the first 10 lines, then "...". No items give "". The items are enumerated
        /// twice, so a lazy query passed in runs twice.
        /// </summary>
        private string LimitedListString(System.Collections.Generic.IEnumerable<string> items, int limit = 10)
        {
            string o = System.Linq.Enumerable.Aggregate(System.Linq.Enumerable.Take(items, limit), "", (x, y) => x == "" ? y : x + Environment.NewLine + y);
            if (System.Linq.Enumerable.Count(items) > limit)
                o += Environment.NewLine + "...";
            return o;
        }
    }
}
