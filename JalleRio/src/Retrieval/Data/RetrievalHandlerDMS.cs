/*
 * Builds and runs a DMS retrieval from the user's retrieval choices and an optional drill-down
 * expression. LoadRetrChoices and AddDrillDown both add where fragments to the shared Generator,
 * and Execute emits its SQL and reads the records. AddDrillDown must run before Execute for a
 * defect drill-down to take effect, because parsing the expression is what sets defectFilterId.
 * That field turns on splitting rows by defect and filtering them to that defect. AddDrillDown
 * also loads the defect cache and trace labels that the parsing looks names up in.
 */
using JalleRio.Charting.Models;
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Retrieval.Data
{
    public class RetrievalHandlerDMS
    {
        private readonly HSIADO ado;
        private readonly DRANERELCfg cfg;
        private readonly IFilterManager filterManager;
        public readonly DMSSqlGenerator Generator;

        /// <summary>
        /// Maps each trace label to its trace index, the reverse of the pairs TraceLabels returns;
        /// only AddDrillDown fills it.
        /// </summary>
        private Dictionary<string, int> TraceLookup;

        public RetrievalHandlerDMS(HSIADO ado, DRANERELCfg cfg, IFilterManager filterManager)
        {
            this.ado = ado;
            this.cfg = cfg;
            this.filterManager = filterManager;
            this.Generator = new DMSSqlGenerator(ado, cfg);
        }

        /// <summary>
        /// -1 means no defect drill-down; any other value is the defect ID that Execute keeps.
        /// </summary>
        private int defectFilterId = -1;
        private DefectCache defects;

        private bool SplitByDefect
        {
            get
            {
                return this.defectFilterId != -1;
            }
        }

        public void LoadRetrChoices(RetrChoices choices)
        {
            // Only DMS choices are handled; SPC choices are rejected before any fragment is added.
            if (choices.SPC)
            {
                throw new InvalidOperationException("Only dms retrieval choices are permitted.");
            }

            this.Generator.AddWhereFragment(new PeriodFragment(this.cfg, false, choices.Period));
            this.Generator.AddWhereFragment(new FilterFragment(this.filterManager, this.ado, this.cfg, false, choices.Filter));

            // Only the two most-recent standard modes are handled; any other mode throws
            // NotSupportedException after the period and filter fragments have already been added.
            if (choices.StandardSettings.Mode == RetrievalMode.RecentStandards ||
                choices.StandardSettings.Mode == RetrievalMode.StaticMostRecent)
            {
                // With every key selected no standard fragment is added, so the query is not
                // narrowed by standard.
                if (!choices.AllKeysSelected)
                {
                    if (choices.Process)
                    {
                        // In process mode each key is a process name on its own.
                        var stds = choices.StandardSettings.Keys.Select(x => new DMSProcessKey { process = x }).ToList();
                        this.Generator.AddWhereFragment(new DMSProcStdFragment(this.ado, this.cfg, stds));
                    }
                    else
                    {
                        var stds = choices.StandardSettings.Keys.Select(x =>
                        {
                            var stdset = new DMSPartProcKey();
                            // Part-process keys are "partnumber\tprocess", as the standard
                            // retrievers give them; a key without a tab makes the index [1] throw.
                            stdset.partnumber = x.Split('\t')[0];
                            stdset.process = x.Split('\t')[1];
                            return stdset;
                        }).ToList();
                        this.Generator.AddWhereFragment(new DMSPartProcStdFragment(this.ado, this.cfg, stds));
                    }
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public void AddDrillDown(string drillexpr)
        {
            // Loaded here because DrillDowntoFilter resolves defect names and trace labels through
            // this cache and TraceLookup.
            this.defects = new DMDLManager(this.ado, this.cfg).GetCache();
            DRANERELTrace dranerelTrace = new DRANERELTrace(this.ado, this.cfg);
            this.TraceLookup = dranerelTrace.TraceLabels(false).ToDictionary(x => x.Value, y => y.Key);

            this.Generator.AddWhereFragment(new FilterFragment(this.filterManager, this.ado, this.cfg, this.DrillDowntoFilter(drillexpr), false));
        }
        public IEnumerable<DMSRecord> Execute()
        {
            string sql = this.Generator.Emit(EmitType.Default);
            var reader = new DMSRecordDBReader(this.ado);
            // Read is lazy, so the query runs again each time the returned sequence is enumerated.
            var data = reader.Read(sql, this.SplitByDefect);

            if (this.SplitByDefect)
            {
                // In split mode each record carries one defect, and only records whose first
                // defect has the drill-down defect ID are kept.
                return data.Where(x =>
                    {
                        if (x.Defects[0].Id != this.defectFilterId)
                            return false;
                        return true;
                    });
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// Parses backslash-separated entries of the form field=value. For example, "Part
        /// Number=A1\Process=P2\Defect=Crack" gives two equality rows, part number A1 and process
        /// P2, and sets defectFilterId to the ID the cache holds for Crack.
        /// </summary>
        private RowFilter DrillDowntoFilter(string drillexpr)
        {
            var rows = drillexpr.Split('\\')
                .Select(entrystr =>
                {
                    var parts = entrystr.Split('=');
                    var item = new { field = parts[0], value = parts[1] };

                    int lookup = -1;
                    RowFilter.Row.Col.Modes mode;
                    switch (item.field)
                    {
                        case "Defect":
                            // A defect entry makes no row: it returns null, which the Where below
                            // removes, and only the last defect entry's ID is kept.
                            this.defectFilterId = this.defects[item.value].ID;
                            return null;
                        case "Process":
                            mode = RowFilter.Row.Col.Modes.Process;
                            break;
                        case "Part Number":
                            mode = RowFilter.Row.Col.Modes.Partnumber;
                            break;
                        // Any other field name is taken as a trace label and its trace index goes
                        // into the column; process and part number columns keep index -1.
                        default:
                            mode = RowFilter.Row.Col.Modes.Trace;
                            lookup = this.TraceLookup[item.field];
                            break;
                    }

                    return new RowFilter.Row
                    {
                        column = new RowFilter.Row.Col
                        {
                            mode = mode,
                            index = lookup
                        },
                        test = RowFilter.Row.Tests.Equal,
                        value = item.value
                    };
                }).Where(x => x != null).ToList();
            // ToList above runs the selector at once, so defectFilterId is already set when
            // AddDrillDown returns.
            return new RowFilter
            {
                rows = rows
            };
        }
    }
}
