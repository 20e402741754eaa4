/*
 * Resolves display labels for two families of statistics: SPC stats keyed by VStatItem and DMS
 * stats keyed by DStatItem, plus custom stats numbered 1000 and up, which are read through
 * CustomStat.Reader. Labels come from per-configuration overrides in IConfigStorage, or else from
 * resource strings, and bracketed tokens such as [S] or [R] are swapped for configured terms.
 * Overrides are read once into lazily built dictionaries. Two parallel caches are kept: the
 * expanded ones serve the public lookups, and the raw ones keep tokens unexpanded for GetRawLabels
 * and GetDefLabels. The GetInsert/Update pairs and WriteFile move the chart-wording fields and
 * per-stat labels in and out of storage. The class also reports whether a stat is numeric and maps
 * stat numbers to category values.
 */
using System.Linq;

namespace JalleRio
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using JalleRio.Retrieval;
    using JalleRio.Scripting.Stats;

    /// <summary>
    /// An instance keeps its caches for its whole lifetime. After the first lookup in each family,
    /// later changes in configStorage are not seen by that instance.
    /// </summary>
    public class StatLabels
    {
        /// <summary>
        /// Lazy-load flags. Each dictionary below is built by its read method on first use, and the
        /// flag then stops the store from being queried again on this instance.
        /// </summary>
        bool gotSPC = false, gotDMS = false;
        /// <summary>
        /// The raw caches have their own flags. Loading raw entries also rewrites the shared
        /// chart-wording and DMS suffix fields from storage, exactly as the expanded loads do.
        /// </summary>
        bool gotSPCRaw = false, gotDMSRaw = false;

        /// <summary>
        /// Passed to CustomStat.Reader.AllStats whenever an index of 1000 or more is looked up. The
        /// result isn't cached, so every such lookup calls AllStats again.
        /// </summary>
        readonly HSIADO ado;
        /// <summary>
        /// Supplies the configuration ID that scopes every storage read and write, and the
        /// configured terms (partlabel, gatelabel, ctrllabel and others) that replace tokens.
        /// </summary>
        readonly DRANERELCfg cfg;
        /// <summary>
        /// Holds overrides as key/value entries per configuration ID and type. Single letters hold
        /// the chart-wording or DMS suffix fields, and decimal stat numbers hold per-stat labels.
        /// </summary>
        private readonly IConfigStorage configStorage;
        /// <summary>
        /// Built-in defaults. The constructor copies them into the editable fields, and
        /// writeFileSPC/writeFileDMS store a field only when it differs from its default here.
        /// </summary>
        string defRangeLabel = "Range";
        string defRangeAbbreviation = "R";
        string defRangeSubscript = "r";
        string defSigmaLabel = "sigma";
        string defSigmaAbbreviation = "s";
        string defSigmaSubscript = "s";
        string defMRLabel = "Moving range";
        string defMRAbbreviation = "MR";
        string defMRSubscript = "mr";
        /// <summary>
        /// DMS defaults. oAbbr is appended to DPU-type labels when opportunities are on. bar
        /// follows the data type name for Mean when opportunities are off. totalOpp replaces the
        /// whole TotalSampleSize label when opportunities are on.
        /// </summary>
        string defoAbbr = "O";
        string defbar = "-bar";
        string deftotalOpp = "Total opportunities";

        // custom labels
        string rangeLabel, rangeAbbreviation, rangeSubscript;
        /// <summary>
        /// The sigma fields fill the chart tokens when rChart is 1, the moving-range fields when it
        /// is 2, and the range fields for any other value.
        /// </summary>
        string sigmaLabel, sigmaAbbreviation, sigmaSubscript;
        string mrLabel, mrAbbreviation, mrSubscript;
        /// <summary>
        /// Overwritten by keys A, B and C of the stored DMS entries in readDMS or readDMSRaw, or by
        /// UpdateLabelsDMS.
        /// </summary>
        string oAbbr, bar;
        string totalOpp;

        /// <summary>
        /// Stored SPC labels with configured-term tokens already expanded but chart tokens kept,
        /// plus defaults that spcDefault caches on demand. It is null until readSPC runs, which is
        /// why every access is guarded by gotSPC.
        /// </summary>
        Dictionary<VStatItem, string> spcLabels;
        /// <summary>
        /// Stored DMS labels with all tokens expanded, plus defaults cached by dmsDefault. Stats 84
        /// to 91 are never cached here, because dmsDefault returns before its caching step for
        /// them.
        /// </summary>
        Dictionary<DStatItem, string> dmsLabels;

        /// <summary>
        /// Raw counterparts: stored text kept exactly as stored, plus raw defaults carrying
        /// placeholder tokens instead of configured terms.
        /// </summary>
        Dictionary<VStatItem, string> spcLabelsRaw;
        Dictionary<DStatItem, string> dmsLabelsRaw;

        /// <summary>
        /// No storage access happens here. All reading waits until the first label lookup.
        /// </summary>
        public StatLabels(HSIADO ado, DRANERELCfg cfg, IConfigStorage configStorage)
        {
            this.ado = ado;
            this.cfg = cfg;
            this.configStorage = configStorage;
            // Starting from the defaults lets replace() work even before any stored overrides are
            // read.
            this.rangeLabel = this.defRangeLabel;
            this.rangeAbbreviation = this.defRangeAbbreviation;
            this.rangeSubscript = this.defRangeSubscript;
            this.sigmaLabel = this.defSigmaLabel;
            this.sigmaAbbreviation = this.defSigmaAbbreviation;
            this.sigmaSubscript = this.defSigmaSubscript;
            this.mrLabel = this.defMRLabel;
            this.mrAbbreviation = this.defMRAbbreviation;
            this.mrSubscript = this.defMRSubscript;
            this.oAbbr = this.defoAbbr;
            this.bar = this.defbar;
            this.totalOpp = this.deftotalOpp;
        }

        /// <summary>
        /// Unlike the one-argument overload, a stored empty label is returned empty here rather
        /// than replaced by the default, because LabelSPC falls back to the default only when the
        /// stat is absent.
        /// </summary>
        public string LabelOrDefaultSPC(VStatItem stat, int rChart)
        {
            return LabelSPC(stat, rChart);
        }

        /// <summary>
        /// Indexes below 1000 are treated as VStatItem values and get chart tokens for rChart. For
        /// custom stats rChart has no effect.
        /// </summary>
        public string LabelOrDefaultSPC(int statIndex, int rChart)
        {
            if (statIndex < 1000)
                return LabelOrDefaultSPC((VStatItem)statIndex, rChart);
            else
                return LabelSPC(statIndex);  // doesn't replace
        }

        /// <summary>
        /// rChart 0 means the range wording fills the chart tokens.
        /// </summary>
        public string LabelOrDefaultSPC(int statIndex)
        {
            return LabelOrDefaultSPC(statIndex, 0);
        }

        public string LabelOrDefaultSPC(VStatItem stat)
        {
            string ret = LabelSPC(stat);

            // Missing stats already fall back to the default inside LabelSPC, so an empty result
            // means a stored empty override. Example: a stored entry "12" with value "" makes
            // LabelSPC return "". The default for stat 12 is then built with range wording; it is
            // not cached, because key 12 already exists.
            if (ret.Length == 0)
                ret = this.replace(this.spcDefault(stat), 0);

            return ret;
        }

        // used where title/axis html/xml stuff can never be an issue
        public string LabelSPC(VStatItem stat)
        {
            // readSPC must run before the dictionary is touched. It creates spcLabels and loads
            // the chart-wording fields that replace() uses below.
            if (!this.gotSPC)
                this.readSPC();

            string ret;
            // An absent stat goes to spcDefault, which caches its result, so later calls find the
            // stat in the dictionary.
            if (this.spcLabels.ContainsKey(stat))
                ret = this.spcLabels[stat];
            else
                ret = this.spcDefault(stat);

            // This always uses range wording; use the rChart overload for sigma or moving-range
            // wording.
            return this.replace(ret, 0);
        }

        public string LabelSPC(int index)
        {
            if (index < 1000)
                return LabelSPC((VStatItem)index);
            else
            {
                // The first flag here is true, and the DMS version passes false, the same way
                // NumericStat passes its spc argument. The whole list is fetched on each call and
                // scanned in order, and the first stat whose Index matches wins.
                var stats = CustomStat.Reader.AllStats(this.ado, true, false);
                foreach (var stat in stats)
                {
                    if (stat.Index == index)
                        return stat.Label;
                }
                // No custom stat has this index, so the number itself is returned, e.g. 1005 gives
                // "1005".
                return index.ToString();
            }
        }


        /// <summary>
        /// Same lookup as LabelSPC(stat). The only difference is which wording replace() puts into
        /// [R], [r], [-] and [_].
        /// </summary>
        public string LabelSPC(VStatItem stat, int rChart)
        {
            if (!this.gotSPC)
                this.readSPC();

            string ret;
            if (this.spcLabels.ContainsKey(stat))
                ret = this.spcLabels[stat];
            else
                ret = this.spcDefault(stat);

            return this.replace(ret, rChart);
        }

        public List<Tuple<int, string>> ShortStatLabelList(bool spc)
        {
            var ret = new List<Tuple<int, string>>();

            // Pairs each number from the configuration's short list with its label, keeping the
            // list's order. Numbers of 1000 or more resolve as custom stats, without token
            // replacement.
            foreach (int stat in this.cfg.ShortStatList(spc))
            {
                if (spc)
                    ret.Add(Tuple.Create(stat, this.LabelOrDefaultSPC(stat)));
                else
                    ret.Add(Tuple.Create(stat, this.LabelOrDefaultDMS(stat)));
            }

            return ret;
        }

        public List<Tuple<int, string>> AllStatLabels(bool spc)
        {
            if (spc)
                return this.AllSPCStatLabels();
            else
                return this.AllDMSStatLabels();
        }

        /// <summary>
        /// Enum members come first, in the order Enum.GetValues yields them, each through
        /// LabelOrDefaultSPC with range wording. Custom stats follow, sorted by Index.
        /// </summary>
        public List<Tuple<int, string>> AllSPCStatLabels()
        {
            var tempList = new List<Tuple<int, string>>();

            foreach (VStatItem val in Enum.GetValues(typeof(VStatItem)))
                tempList.Add(Tuple.Create((int)val, LabelOrDefaultSPC(val)));

            // Custom labels are added as stored, with no token replacement. This call fetches the
            // list once for the whole loop.
            var stats = CustomStat.Reader.AllStats(this.ado, true, false);
            foreach (var stat in stats.OrderBy(x => x.Index))
                tempList.Add(Tuple.Create(stat.Index, stat.Label));

            return tempList;
        }

        /// <summary>
        /// DMS counterpart. Members go through LabelOrDefaultDMS(DStatItem), so a non-empty label
        /// gets no suffix handling.
        /// </summary>
        public List<Tuple<int, string>> AllDMSStatLabels()
        {
            var tempList = new List<Tuple<int, string>>();

            foreach (DStatItem val in Enum.GetValues(typeof(DStatItem)))
                tempList.Add(Tuple.Create((int)val, LabelOrDefaultDMS(val)));

            var stats = CustomStat.Reader.AllStats(this.ado, false, false);
            foreach (var stat in stats.OrderBy(x => x.Index))
                tempList.Add(Tuple.Create(stat.Index, stat.Label));

            return tempList;
        }

        /// <summary>
        /// Fills the four chart tokens: [R] with the label, [r] with it lowercased, [-] with the
        /// abbreviation and [_] with the subscript. Example with defaults and rChart 2: "[R] chart,
        /// [r] avg, X[-]" becomes "Moving range chart, moving range avg, XMR".
        /// </summary>
        private string replace(string lbl, int rChart)
        {
            // 1 selects sigma and 2 selects moving range. Every other value, including 0 and
            // negatives, falls through to range.
            if (rChart == 1)
            {
                lbl = lbl.Replace("[R]", this.sigmaLabel);
                lbl = lbl.Replace("[r]", this.sigmaLabel.ToLower());
                lbl = lbl.Replace("[-]", this.sigmaAbbreviation);
                lbl = lbl.Replace("[_]", this.sigmaSubscript);
            }

            else if (rChart == 2)
            {
                lbl = lbl.Replace("[R]", this.mrLabel);
                lbl = lbl.Replace("[r]", this.mrLabel.ToLower());
                lbl = lbl.Replace("[-]", this.mrAbbreviation);
                lbl = lbl.Replace("[_]", this.mrSubscript);
            }

            else
            {
                lbl = lbl.Replace("[R]", this.rangeLabel);
                lbl = lbl.Replace("[r]", this.rangeLabel.ToLower());
                lbl = lbl.Replace("[-]", this.rangeAbbreviation);
                lbl = lbl.Replace("[_]", this.rangeSubscript);
            }

            return lbl;
        }

        /// <summary>
        /// Expands SPC configured-term tokens in any text. An uppercase token gives the term as
        /// configured and a lowercase token gives it lowercased; range wording is then applied. The
        /// range fields are used as they stand, so their stored overrides apply only after readSPC
        /// or readSPCRaw has run on this instance.
        /// </summary>
        public string Replace(string lbl)
        {
            // The terms are read from cfg on every call, not cached.
            string speclabel = this.cfg.GetStr(CfgItem.speclabel);
            string gatelabel = this.cfg.GetStr(CfgItem.gatelabel);
            string indlimlabel = this.cfg.GetStr(CfgItem.indlimlabel);
            string anchorlabel = this.cfg.GetStr(CfgItem.anchorlabel);
            string partlabel = this.cfg.GetStr(CfgItem.partlabel);
            string ctrllabel = this.cfg.GetStr(CfgItem.ctrllabel);
            string proclabel = this.cfg.GetStr(CfgItem.proclabel);

            // These letters differ from the DMS set. Here [O] is proclabel, and [R] is left for
            // the chart wording that replace() fills afterwards.
            lbl = lbl.Replace("[S]", speclabel);
            lbl = lbl.Replace("[s]", speclabel.ToLower());
            lbl = lbl.Replace("[G]", gatelabel);
            lbl = lbl.Replace("[g]", gatelabel.ToLower());
            lbl = lbl.Replace("[C]", ctrllabel);
            lbl = lbl.Replace("[c]", ctrllabel.ToLower());
            lbl = lbl.Replace("[I]", indlimlabel);
            lbl = lbl.Replace("[i]", indlimlabel.ToLower());
            lbl = lbl.Replace("[P]", partlabel);
            lbl = lbl.Replace("[p]", partlabel.ToLower());
            lbl = lbl.Replace("[O]", proclabel);
            lbl = lbl.Replace("[o]", proclabel.ToLower());
            lbl = lbl.Replace("[A]", anchorlabel);
            lbl = lbl.Replace("[a]", anchorlabel.ToLower());

            return this.replace(lbl, 0);
        }

        /// <summary>
        /// Builds spcLabels from stored SPC entries. Letter keys set the chart-wording fields, and
        /// numeric keys naming a defined VStatItem become labels with configured terms expanded.
        /// gotSPC is set even when nothing is stored, so the store is queried only once.
        /// </summary>
        private void readSPC()
        {
            this.spcLabels = new Dictionary<VStatItem, string>();

            // Keys are processed in descending order, and only the first entry per stat is added.
            // So if two keys parse to the same stat, such as "5" and "05", the one that sorts
            // higher ("5") wins.
            var ces =
                this.configStorage.All(this.cfg.ID, CfgType.StatLabelSPC, null)
                    .OrderByDescending(x => x.DRANERELKey)
                    .ToArray();
            // With no entries, spcLabels stays empty and every lookup goes to spcDefault.
            if (ces.Length != 0)
            {
                // The terms are captured once per load. A later change in cfg does not reach
                // labels already held in spcLabels.
                string speclabel = this.cfg.GetStr(CfgItem.speclabel);
                string gatelabel = this.cfg.GetStr(CfgItem.gatelabel);
                string indlimlabel = this.cfg.GetStr(CfgItem.indlimlabel);
                string anchorlabel = this.cfg.GetStr(CfgItem.anchorlabel);
                string partlabel = this.cfg.GetStr(CfgItem.partlabel);
                string ctrllabel = this.cfg.GetStr(CfgItem.ctrllabel);
                string proclabel = this.cfg.GetStr(CfgItem.proclabel);

                int templ = 0;
                foreach (var ce in ces)
                {
                    var key = ce.DRANERELKey;
                    string val = ce.DRANERELValue;

                    switch (key)
                    {
                        case "A":
                            this.rangeLabel = val;
                            continue;

                        case "B":
                            this.rangeAbbreviation = val;
                            continue;

                        case "C":
                            this.rangeSubscript = val;
                            continue;

                        case "D":
                            this.mrLabel = val;
                            continue;

                        case "E":
                            this.mrAbbreviation = val;
                            continue;

                        case "F":
                            this.mrSubscript = val;
                            continue;

                        case "G":
                            this.sigmaLabel = val;
                            continue;

                        case "H":
                            this.sigmaAbbreviation = val;
                            continue;

                        case "I":
                            this.sigmaSubscript = val;
                            continue;

                        default:
                            // Keys that are not integers, or not defined VStatItem values, are
                            // skipped without error.
                            if (int.TryParse(key, out templ))
                            {
                                if (Enum.IsDefined(typeof(VStatItem), templ))
                                {
                                    // Only configured-term tokens are expanded at load time. [R],
                                    // [r], [-] and [_] stay so that each lookup can fill them for
                                    // its own rChart.
                                    val = val.Replace("[S]", speclabel);
                                    val = val.Replace("[s]", speclabel.ToLower());
                                    val = val.Replace("[G]", gatelabel);
                                    val = val.Replace("[g]", gatelabel.ToLower());
                                    val = val.Replace("[C]", ctrllabel);
                                    val = val.Replace("[c]", ctrllabel.ToLower());
                                    val = val.Replace("[I]", indlimlabel);
                                    val = val.Replace("[i]", indlimlabel.ToLower());
                                    val = val.Replace("[P]", partlabel);
                                    val = val.Replace("[p]", partlabel.ToLower());
                                    val = val.Replace("[O]", proclabel);
                                    val = val.Replace("[o]", proclabel.ToLower());
                                    val = val.Replace("[A]", anchorlabel);
                                    val = val.Replace("[a]", anchorlabel.ToLower());

                                    var stat = (VStatItem)templ;
                                    // Keeps the first entry per stat; see the ordering note above.
                                    if (!this.spcLabels.ContainsKey(stat))
                                        this.spcLabels.Add(stat, val);
                                }
                            }
                            continue;
                    }
                }
            }

            // Set after the loop, so a failure in the storage read leaves the flag false and the
            // next lookup tries again.
            this.gotSPC = true;
        }

        /// <summary>
        /// Builds the default label from VStatStr resources. For the listed groups, the resource
        /// text goes to DRANERELStrings.GetResourceString together with one configured term:
        /// anchorlabel, ctrllabel, gatelabel, indlimlabel, partlabel, proclabel or speclabel. Other
        /// stats use the resource text as is. The result is cached only when the stat has no entry
        /// yet, so stored labels are never overwritten.
        /// </summary>
        private string spcDefault(VStatItem stat)
        {
            // Loaded first because the caching step at the end adds to spcLabels, which readSPC
            // creates.
            if (!this.gotSPC)
                this.readSPC();

            // A new ResourceManager is created on every call.
            var vstatResMgr = new ResourceManager(typeof(VStatStr));
            int templ = (int)stat;

            string ret;
            // The resource name is "s" plus the number padded to three digits: stat 21 uses
            // "s021", and stat 210 uses "s210".
            if (templ == 210)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s210"), this.cfg.GetCfgStr(CfgItem.anchorlabel));
            else if (templ == 21 || templ == 163 || templ == 164 || templ == 165 || templ == 166 || templ == 175 || templ == 200 || templ == 245 || templ == 246 || templ == 247 || templ == 248 || templ == 267)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.ctrllabel));
            else if (templ == 30 || templ == 31 || templ == 32 || templ == 33 || templ == 46 || templ == 47 || templ == 48 || templ == 49 || templ == 167 || templ == 168 || templ == 169 || templ == 170 || templ == 257 || templ == 258 || templ == 295 || templ == 296 || templ == 297 || templ == 298 || templ == 314 || templ == 315)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.gatelabel));
            else if (templ == 34 || templ == 35 || templ == 36 || templ == 37 || templ == 249 || templ == 250 || templ == 251 || templ == 252 || templ == 253 || templ == 254 || templ == 291 || templ == 292 || templ == 293 || templ == 294)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.indlimlabel));
            else if (templ == 10 || templ == 265 || templ == 313)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.partlabel));
            else if (templ == 266)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s266"), this.cfg.GetCfgStr(CfgItem.proclabel));
            else if (templ == 42 || templ == 43 || templ == 44 || templ == 45 || templ == 68 || templ == 69 || templ == 70 || templ == 71 || templ == 72 || templ == 73 || templ == 74 || templ == 75 || templ == 79 || templ == 80 || templ == 81 || templ == 82 || templ == 83 || templ == 84 || templ == 85 || templ == 86 || templ == 90 || templ == 91 || templ == 92 || templ == 93 || templ == 194 || templ == 195 || templ == 211 || templ == 212 || templ == 255 || templ == 256 || templ == 287 || templ == 288 || templ == 289 || templ == 290)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.speclabel));
            else
            {
                // If GetString throws, name keeps the built key, e.g. "s007", and that becomes the
                // label. If GetString returns null for a missing resource, the enum member name is
                // used instead.
                string name = null;
                try
                {
                    name = "s" + templ.ToString("000");
                    name = vstatResMgr.GetString(name);
                }
                catch (Exception)
                { }
                if (name == null) name = stat.ToString();
                ret = name;
            }

            // Caching here means the next LabelSPC call for this stat finds it in spcLabels and
            // skips the resource lookup.
            if (!this.spcLabels.ContainsKey(stat))
                this.spcLabels.Add(stat, ret);

            return ret;
        }

        public string LabelOrDefaultDMS(DStatItem stat, bool opportunities, string dataType)
        {
            string ret = this.LabelDMS(stat, opportunities, dataType);

            // The check runs after replace. It triggers only when the result is still empty, e.g.
            // a stored empty label for a stat that the suffix rules leave unchanged.
            if (ret.Length == 0)
                ret = this.replace(stat, this.dmsDefault(stat), opportunities, dataType);
            return ret;
        }

        public string LabelOrDefaultDMS(int statIndex)
        {
            if (statIndex < 1000)
                return LabelOrDefaultDMS((DStatItem)statIndex);
            else
                return LabelDMS(statIndex); // doesn't replace opp/bar
        }

        /// <summary>
        /// Unlike the three-argument overload, a non-empty label is returned without the DMS suffix
        /// rules, so Mean keeps its stored or default text. Only the empty fallback goes through
        /// replace, where Mean becomes DStatStr.s314.
        /// </summary>
        public string LabelOrDefaultDMS(DStatItem stat)
        {
            string ret = this.LabelDMS(stat);

            if (ret.Length == 0)
                ret = this.replace(stat, this.dmsDefault(stat), false, "");

            return ret;
        }

        // used when it doesn't matter if there are xml/html issues
        public string LabelDMS(DStatItem stat)
        {
            // readDMS creates dmsLabels and loads oAbbr, bar and totalOpp, which replace() reads.
            if (!this.gotDMS)
                this.readDMS();

            string ret;
            if (this.dmsLabels.ContainsKey(stat))
                ret = this.dmsLabels[stat];
            else
                ret = this.dmsDefault(stat);

            // Returned with no suffix handling.
            return ret;
        }

        public string LabelDMS(int index)
        {
            if (index < 1000)
                return LabelDMS((DStatItem)index);
            else
            {
                var stats = CustomStat.Reader.AllStats(this.ado, false, false);

                foreach (var stat in stats)
                {
                    if (stat.Index == index)
                        return stat.Label;
                }
                return index.ToString();
            }
        }

        /// <summary>
        /// Same lookup as LabelDMS(stat), followed by the suffix rules for the given opportunities
        /// flag and data type.
        /// </summary>
        public string LabelDMS(DStatItem stat, bool opportunities, string dataType)
        {
            if (!this.gotDMS)
                this.readDMS();

            string ret;
            if (this.dmsLabels.ContainsKey(stat))
                ret = this.dmsLabels[stat];
            else
                ret = this.dmsDefault(stat);

            return this.replace(stat, ret, opportunities, dataType);
        }

        /// <summary>
        /// Applies the DMS suffix rules, which depend on the stat rather than on tokens. With opp
        /// true, TotalSampleSize becomes totalOpp whatever lbl holds. The four DPU/DPK stats get
        /// oAbbr appended, e.g. "X" becomes "XO" with the default, and every other stat passes
        /// through. With opp false, only Mean changes.
        /// </summary>
        private string replace(DStatItem stat, string lbl, bool opp, string dataType)
        {
            if (opp)
            {
                switch (stat)
                {
                    case DStatItem.TotalSampleSize:
                        return this.totalOpp;

                    case DStatItem.DefectsPerUnit:
                    case DStatItem.ProcessDPU:
                    case DStatItem.TotalDPU:
                    case DStatItem.TotalDPK:
                        return lbl + oAbbr;
                }
            }

            else if (stat == DStatItem.Mean)
            {
                // An empty dataType gives the DStatStr.s314 resource string. Otherwise the result
                // is the data type plus bar, e.g. "Weight" becomes "Weight-bar" with the default.
                // dataType must not be null on this path, since its Length is read.
                if (dataType.Length == 0)
                    return DStatStr.s314;
                return dataType + this.bar;
            }
            
            return lbl;
        }

        /// <summary>
        /// Expands DMS configured-term tokens in any text, then applies the suffix rules with
        /// opportunities off. For Mean the expanded text is discarded and DStatStr.s314 is
        /// returned, because replace is given an empty dataType.
        /// </summary>
        public string Replace(DStatItem stat, string lbl)
        {
            string ctrllabel = this.cfg.GetStr(CfgItem.ctrllabel);
            string gatelabel = this.cfg.GetStr(CfgItem.gatelabel);
            string partlabel = this.cfg.GetStr(CfgItem.partlabel);
            string proclabel = this.cfg.GetStr(CfgItem.proclabel);
            string dfctlabel = this.cfg.GetStr(CfgItem.dfctlabel);
            string dfctlabel_p = this.cfg.GetStr(CfgItem.dfctlabel_p);
            string nculabel_abv = this.cfg.GetStr(CfgItem.nculabel_abv);
            string ssizelabel = this.cfg.GetStr(CfgItem.ssizelabel);
            string unitlabel = this.cfg.GetStr(CfgItem.unitlabel);
            string unitlabel_p = this.cfg.GetStr(CfgItem.unitlabel_p);

            // These letters differ from the SPC set. Here [R] is proclabel, [I] is unitlabel_p and
            // [S] is ssizelabel.
            lbl = lbl.Replace("[C]", ctrllabel);
            lbl = lbl.Replace("[c]", ctrllabel.ToLower());
            lbl = lbl.Replace("[G]", gatelabel);
            lbl = lbl.Replace("[g]", gatelabel.ToLower());
            lbl = lbl.Replace("[P]", partlabel);
            lbl = lbl.Replace("[p]", partlabel.ToLower());
            lbl = lbl.Replace("[R]", proclabel);
            lbl = lbl.Replace("[r]", proclabel.ToLower());
            lbl = lbl.Replace("[D]", dfctlabel);
            lbl = lbl.Replace("[d]", dfctlabel.ToLower());
            lbl = lbl.Replace("[L]", dfctlabel_p);
            lbl = lbl.Replace("[l]", dfctlabel_p.ToLower());
            lbl = lbl.Replace("[N]", nculabel_abv);
            lbl = lbl.Replace("[n]", nculabel_abv.ToLower());
            lbl = lbl.Replace("[S]", ssizelabel);
            lbl = lbl.Replace("[s]", ssizelabel.ToLower());
            lbl = lbl.Replace("[U]", unitlabel);
            lbl = lbl.Replace("[u]", unitlabel.ToLower());
            lbl = lbl.Replace("[I]", unitlabel_p);
            lbl = lbl.Replace("[i]", unitlabel_p.ToLower());

            return this.replace(stat, lbl, false, "");
        }

        /// <summary>
        /// Builds dmsLabels from stored DMS entries. A, B and C set oAbbr, bar and totalOpp.
        /// Numeric keys naming a defined DStatItem are stored with every configured-term token
        /// expanded. Key order and the first-entry-wins rule match readSPC.
        /// </summary>
        private void readDMS()
        {
            this.dmsLabels = new Dictionary<DStatItem, string>();

            var ces =
                this.configStorage.All(this.cfg.ID, CfgType.StatLabelDMS, null).OrderByDescending(x => x.DRANERELKey).ToArray();
            if (ces.Length != 0)
            {
                string ctrllabel = this.cfg.GetStr(CfgItem.ctrllabel);
                string gatelabel = this.cfg.GetStr(CfgItem.gatelabel);
                string partlabel = this.cfg.GetStr(CfgItem.partlabel);
                string proclabel = this.cfg.GetStr(CfgItem.proclabel);
                string dfctlabel = this.cfg.GetStr(CfgItem.dfctlabel);
                string dfctlabel_p = this.cfg.GetStr(CfgItem.dfctlabel_p);
                string nculabel_abv = this.cfg.GetStr(CfgItem.nculabel_abv);
                string ssizelabel = this.cfg.GetStr(CfgItem.ssizelabel);
                string unitlabel = this.cfg.GetStr(CfgItem.unitlabel);
                string unitlabel_p = this.cfg.GetStr(CfgItem.unitlabel_p);

                int templ = 0;
                foreach (var ce in ces)
                {
                    var key = ce.DRANERELKey;
                    string val = ce.DRANERELValue;

                    switch (key)
                    {
                        case "A":
                            this.oAbbr = val;
                            continue;

                        case "B":
                            this.bar = val;
                            continue;

                        case "C":
                            this.totalOpp = val;
                            continue;

                        default:
                            // Keys failing either check are skipped without error.
                            if (int.TryParse(key, out templ) && Enum.IsDefined(typeof(DStatItem), templ))
                            {
                                val = val.Replace("[C]", ctrllabel);
                                val = val.Replace("[c]", ctrllabel.ToLower());
                                val = val.Replace("[G]", gatelabel);
                                val = val.Replace("[g]", gatelabel.ToLower());
                                val = val.Replace("[P]", partlabel);
                                val = val.Replace("[p]", partlabel.ToLower());
                                val = val.Replace("[R]", proclabel);
                                val = val.Replace("[r]", proclabel.ToLower());
                                val = val.Replace("[D]", dfctlabel);
                                val = val.Replace("[d]", dfctlabel.ToLower());
                                val = val.Replace("[L]", dfctlabel_p);
                                val = val.Replace("[l]", dfctlabel_p.ToLower());
                                val = val.Replace("[N]", nculabel_abv);
                                val = val.Replace("[n]", nculabel_abv.ToLower());
                                val = val.Replace("[S]", ssizelabel);
                                val = val.Replace("[s]", ssizelabel.ToLower());
                                val = val.Replace("[U]", unitlabel);
                                val = val.Replace("[u]", unitlabel.ToLower());
                                val = val.Replace("[I]", unitlabel_p);
                                val = val.Replace("[i]", unitlabel_p.ToLower());

                                var stat = (DStatItem)templ;
                                if (!this.dmsLabels.ContainsKey(stat))
                                    this.dmsLabels.Add(stat, val);
                            }
                            continue;
                    }
                }
            }

            // Set even when nothing is stored, so the store is queried only once per instance.
            this.gotDMS = true;
        }

        /// <summary>
        /// Builds the default DMS label from DStatStr resources. The listed groups pass one
        /// configured term to GetResourceString, and other stats use the resource text directly.
        /// The result is cached in dmsLabels only when the stat has no entry yet.
        /// </summary>
        private string dmsDefault(DStatItem stat)
        {
            // Loaded first because the caching step adds to dmsLabels, which readDMS creates.
            if (!this.gotDMS)
                this.readDMS();

            var dstatResMgr = new ResourceManager(typeof(DStatStr));
            int templ = (int)stat;

            string ret;

            // Resource names follow the same three-digit pattern as on the SPC side, e.g. stat 1
            // uses "s001" and stat 74 uses "s074".
            if (templ == 1 || templ == 74)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.partlabel));
            else if (templ == 0 || templ == 69)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.proclabel));
            else if (templ == 14 || templ == 53 || templ == 300 || templ == 71)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.ssizelabel));
            else if (templ == 317 || templ == 318 || templ == 319 || templ == 320)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.ctrllabel));
            else if (templ == 23)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.dfctlabel));
            else if (templ == 8 || templ == 10 || templ == 15 || templ == 18 || templ == 19 || templ == 21 || templ == 22 || templ == 72)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.dfctlabel_p));
            else if (templ == 304 || templ == 305 || templ == 306 || templ == 307 || templ == 308 || templ == 309 || templ == 310 || templ == 311)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.gatelabel));
            else if (templ == 28 || templ == 33 || templ == 34 || templ == 40 || templ == 64 || templ == 66 || templ == 67)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.nculabel_abv));
            else if (templ == 2 || templ == 3)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.unitlabel));
            else if (templ == 35 || templ == 38 || templ == 65)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), this.cfg.GetCfgStr(CfgItem.unitlabel_p));
            else if (templ >= 84 && templ <= 91)
            {
                // Stats 84 to 91 return CfgStr text directly and skip the caching step, so
                // dmsLabels holds them only when a stored entry exists.
                switch (templ)
                {
                    case 84:
                        return CfgStr.oeeaccept;
                    case 85:
                        return CfgStr.oeeaccepta;
                    case 86:
                        return CfgStr.oeeacceptp;
                    case 87:
                        return CfgStr.oeeacceptq;
                    case 88:
                        return CfgStr.oeegoal;
                    case 89:
                        return CfgStr.oeegoala;
                    case 90:
                        return CfgStr.oeegoalp;
                    case 91:
                        return CfgStr.oeegoalq;
                    default:
                        return string.Empty;
                }
            }
            else
            {
                // Same fallback as spcDefault: a thrown lookup leaves the "sNNN" key as the label,
                // and a null result gives the enum member name.
                string name = null;
                try
                {
                    name = "s" + templ.ToString("000");
                    name = dstatResMgr.GetString(name);
                }
                catch (Exception)
                { }
                if (name == null) name = stat.ToString();
                ret = name;
            }

            if (!this.dmsLabels.ContainsKey(stat))
                this.dmsLabels.Add(stat, ret);

            return ret;
        }

        // if name can be cast to a default stat, that stat's label is returned and nnList updated
        public string NiceStatName(string name, bool spc, ref List<string> nnList)
        {
            // Enum.IsDefined with a string matches member names exactly and is case-sensitive, so
            // a name that is not an exact member is returned unchanged and nnList is not touched.
            string nn;

            int templ;
            // The label comes through the one-argument LabelOrDefault overloads, so SPC labels get
            // range wording and DMS labels get no suffix rules.
            if (spc)
            {
                if (Enum.IsDefined(typeof(VStatItem), name))
                {
                    var stat = (VStatItem)Enum.Parse(typeof(VStatItem), name, true);
                    nn = this.LabelOrDefaultSPC(stat);
                }
                else
                    return name;
            }
            else
            {
                if (Enum.IsDefined(typeof(DStatItem), name))
                {
                    var stat = (DStatItem)Enum.Parse(typeof(DStatItem), name, true);
                    nn = this.LabelOrDefaultDMS(stat);
                }
                else
                    return name;
            }

            // Makes the label unique within nnList, comparing in upper case. Suffixes start at 2
            // and are always appended to the original label. Example: for label "Mean" with nnList
            // holding "MEAN" and "MEAN2", "Mean2" is tried first, then "Mean3" is returned and
            // "MEAN3" added.
            templ = 2;
            string oldnn = nn;
            while (nnList.Contains(nn.ToUpper()))
                nn = oldnn + templ++.ToString();

            // Stored in upper case so later checks ignore case. This works only if every entry the
            // caller puts in nnList is also upper case.
            nnList.Add(nn.ToUpper());

            return nn;
        }

        // default labels have placeholders even when replace() is used since it still hasn't been customized for the customer
        public string DefaultSPC(VStatItem statItem)
        {
            // spcDefault also caches into spcLabels, so calling this for a stat with no stored
            // label makes that default the cached label for later lookups.
            return this.replace(this.spcDefault(statItem), 0);
        }

        public string DefaultSPC(int statIndex)
        {
            if (statIndex < 1000)
                return this.DefaultSPC((VStatItem)statIndex);
            else
                return this.LabelSPC(statIndex);
        }

        /// <summary>
        /// Mean comes back as DStatStr.s314, because replace is given an empty dataType.
        /// </summary>
        public string DefaultDMS(DStatItem statItem)
        {
            return this.replace(statItem, this.dmsDefault(statItem), false, "");
        }

        public string DefaultDMS(int statIndex)
        {
            if (statIndex < 1000)
                return this.DefaultDMS((DStatItem)statIndex);
            else
                return this.LabelDMS(statIndex);
        }

        /// <summary>
        /// Decides whether a stat yields a number. allowStdVar matters only for the four SPC STDVAR
        /// stats.
        /// </summary>
        public bool NumericStat(int statindex, bool spc, bool allowStdVar)
        {
            if (statindex >= 1000)
            {
                var custom = CustomStat.Reader.AllStats(this.ado, spc, false);
                foreach (var stat in custom)
                {
                    // A custom stat counts as numeric when its ReturnType is non-zero. An index
                    // with no matching custom stat gives false.
                    if (stat.Index == statindex)
                        return stat.ReturnType != 0;
                }
                return false;
            }

            // Indexes below 1000 are cast without a range check. A value that is not a defined
            // member matches no case and counts as numeric.
            if (spc)
                return this.NumericStat((VStatItem)statindex, allowStdVar);
            else
                return this.NumericStat((DStatItem)statindex);
        }

        /// <summary>
        /// Members listed first return false, the four STDVAR stats return the caller's
        /// allowStdVar, and every other value, defined or not, returns true.
        /// </summary>
        private bool NumericStat(VStatItem stat, bool allowStdVar)
        {
            switch (stat)
            {
                case VStatItem.Std_PARTNO:
                case VStatItem.HighDateTimeQueried:
                case VStatItem.LowDateTimeQueried:
                case VStatItem.Retr_FilterName:
                case VStatItem.Retr_FilterContent:
                case VStatItem.Std_CODEM:
                case VStatItem.Std_DESCRIPT:
                case VStatItem.Std_METRIC:
                case VStatItem.Std_MEASUNIT:
                case VStatItem.Std_RCHART:
                case VStatItem.Retr_StdDevMethod:
                case VStatItem.Retr_ControlMethod:
                case VStatItem.Retr_ExcludeOutliers:
                case VStatItem.Retr_Column:
                case VStatItem.Retr_NonNormalMedian:
                case VStatItem.MeanPlus3SDWithinSpec:
                case VStatItem.MeanMinus3SDWithinSpec:
                case VStatItem.MeanPlus4SDWithinSpec:
                case VStatItem.MeanMinus4SDWithinSpec:
                case VStatItem.SkewOK:
                case VStatItem.KurtOK:
                case VStatItem.Distribution:
                case VStatItem.SpreadUsed:
                case VStatItem.ChiSqrHypothesis:
                case VStatItem.TrendLine:
                case VStatItem.CrossesAt:
                case VStatItem.TrendUCLx:
                case VStatItem.TrendLCLx:
                case VStatItem.Std_DECONST:
                case VStatItem.HighDateTimeRetrieved:
                case VStatItem.LowDateTimeRetrieved:
                case VStatItem.KruskalWallisTest:
                case VStatItem.XBarAllInsideControl:
                case VStatItem.StatKey:
                case VStatItem.ZeroMinimumLCL:
                case VStatItem.Retr_Period:
                case VStatItem.Retr_Query:
                case VStatItem.DataInControl:
                case VStatItem.CurrentDateTime:
                case VStatItem.CurrentDate:
                case VStatItem.CurrentTime:
                case VStatItem.HighDateQueried:
                case VStatItem.HighTimeQueried:
                case VStatItem.HighDateRetrieved:
                case VStatItem.HighTimeRetrieved:
                case VStatItem.LowDateQueried:
                case VStatItem.LowTimeQueried:
                case VStatItem.LowDateRetrieved:
                case VStatItem.LowTimeRetrieved:
                case VStatItem.Retr_Group:
                case VStatItem.VaryingSubsize:
                case VStatItem.Std_DMSPN:
                case VStatItem.Std_DMSPROC:
                case VStatItem.Retr_NonNormalLimits:
                case VStatItem.Retr_VSS_AddGroup:
                case VStatItem.Retr_RunValue:
                case VStatItem.Retr_VSS_Std:
                case VStatItem.Retr_ShowTime:
                case VStatItem.Retr_ForceDistribution:
                case VStatItem.Retr_NonNormal95Pct:
                case VStatItem.Retr_TrendChartLimits:
                case VStatItem.Std_RTCHK:
                case VStatItem.Std_USEEXP:
                case VStatItem.NoData:
                case VStatItem.Retr_CuSum_L:
                case VStatItem.InsufficentNNResolution:
                case VStatItem.Retr_VSS_Exc:
                case VStatItem.DrillDown:
				case VStatItem.CrossesIn: 
                    return false;

                // Only these four depend on the flag.
                case VStatItem.Std_STDVAR1:
                case VStatItem.Std_STDVAR2:
                case VStatItem.Std_STDVAR3:
                case VStatItem.Std_STDVAR4:
                    return allowStdVar;
            }

            return true;
        }

        /// <summary>
        /// Members listed here return false; every other value, defined or not, returns true.
        /// </summary>
        private bool NumericStat(DStatItem stat)
        {
            switch (stat)
            {
                case DStatItem.Std_PROCESS:
                case DStatItem.Std_PARTNO:
                case DStatItem.Retr_FilterContent:
                case DStatItem.Retr_FilterName:
                case DStatItem.HighDateTimeQueried:
                case DStatItem.LowDateTimeQueried:
                case DStatItem.Retr_Opportunities:
                case DStatItem.Retr_SelectedDefects:
                case DStatItem.HighDateTimeRetrieved:
                case DStatItem.LowDateTimeRetrieved:
                case DStatItem.Retr_DPMAcrossProcess:
                case DStatItem.CurrentDateTime:
                case DStatItem.CurrentDate:
                case DStatItem.CurrentTime:
                case DStatItem.HighDateQueried:
                case DStatItem.HighTimeQueried:
                case DStatItem.HighDateRetrieved:
                case DStatItem.HighTimeRetrieved:
                case DStatItem.LowDateQueried:
                case DStatItem.LowTimeQueried:
                case DStatItem.LowDateRetrieved:
                case DStatItem.LowTimeRetrieved:
                case DStatItem.Retr_Period:
                case DStatItem.Retr_Query:
                case DStatItem.Retr_DPMMethod:
                case DStatItem.Retr_DPMConservative:
                case DStatItem.Retr_DPMNoZero:
                case DStatItem.Retr_ShowEmptyBars:
                case DStatItem.Retr_ShowTime:
                case DStatItem.Std_PROCMEMO:
                case DStatItem.Retr_SumNCU:
                case DStatItem.Retr_OEEGroup:
                case DStatItem.Retr_ParetoSort:
                case DStatItem.DrillDown:
                case DStatItem.Retr_DPUGroup:
                case DStatItem.Std_DPUDATE:
                case DStatItem.SSizeConstant:
                case DStatItem.DataType:
                case DStatItem.Retr_ExcludeOutliers:
                case DStatItem.Standardized:
                case DStatItem.ChartInControl:
                case DStatItem.Retr_DataType:
                case DStatItem.Retr_ScaleDMSCtrlData:
                case DStatItem.StatKey:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// For SPC, the switch maps each stat number to a fixed int, and any unlisted number gives
        /// 0x200. For DMS, the number's range alone decides. Several SPC results have more than one
        /// bit set, e.g. 0x8100 has both 0x8000 and 0x100, and 0xc4 maps to 0.
        /// </summary>
        public int Category(bool spc, int statNum)
        {
            if (spc)
            {
                // Case labels mix decimal and hexadecimal: 20 sits between 0x13 and 0x15, and 30
                // between 0x1d and 0x1f. Stacked labels such as 0x35 and 0x39 share one result.
                switch (statNum)
                {
                    case 0:
                        return 0x100;

                    case 1:
                        return 2;

                    case 2:
                        return 4;

                    case 3:
                        return 0x8100;

                    case 4:
                        return 0x8100;

                    case 5:
                        return 0x8100;

                    case 6:
                        return 0x8100;

                    case 7:
                        return 0x8100;

                    case 8:
                        return 0x8100;

                    case 9:
                        return 1;

                    case 10:
                        return 2;

                    case 11:
                        return 0x4004;

                    case 12:
                        return 0x4004;

                    case 13:
                        return 4;

                    case 14:
                        return 4;

                    case 15:
                        return 2;

                    case 0x10:
                        return 2;

                    case 0x11:
                        return 2;

                    case 0x12:
                        return 2;

                    case 0x13:
                        return 2;

                    case 20:
                        return 4;

                    case 0x15:
                        return 4;

                    case 0x16:
                        return 4;

                    case 0x17:
                        return 0x100;

                    case 0x18:
                    case 0x19:
                        return 0x100;

                    case 0x1a:
                    case 0x1b:
                        return 0x100;

                    case 0x1c:
                        return 0x100;

                    case 0x1d:
                        return 0x100;

                    case 30:
                        return 0x400;

                    case 0x1f:
                        return 0x400;

                    case 0x20:
                        return 0x400;

                    case 0x21:
                        return 0x400;

                    case 0x22:
                        return 0x400;

                    case 0x23:
                        return 0x400;

                    case 0x24:
                        return 0x400;

                    case 0x25:
                        return 0x400;

                    case 0x26:
                        return 0x400;

                    case 0x27:
                        return 0x400;

                    case 40:
                        return 0x200;

                    case 0x29:
                        return 4;

                    case 0x2a:
                        return 0x400;

                    case 0x2b:
                        return 0x400;

                    case 0x2c:
                        return 0x400;

                    case 0x2d:
                        return 0x400;

                    case 0x2e:
                        return 0x400;

                    case 0x2f:
                        return 0x400;

                    case 0x30:
                        return 0x400;

                    case 0x31:
                        return 0x400;

                    case 50:
                        return 4;

                    case 0x33:
                        return 0x40;

                    case 0x34:
                        return 0x40;

                    case 0x35:
                    case 0x39:
                        return 0x40;

                    case 0x36:
                    case 0x3a:
                        return 0x40;

                    case 0x37:
                        return 0x40;

                    case 0x38:
                        return 0x40;

                    case 0x3b:
                        return 0x40;

                    case 60:
                        return 0x40;

                    case 0x3d:
                        return 0x100;

                    case 0x3e:
                    case 0x4c:
                        return 0x40;

                    case 0x3f:
                    case 0x4d:
                        return 0x40;

                    case 0x40:
                    case 0x4e:
                        return 0x100;

                    case 0x41:
                        return 0x40;

                    case 0x42:
                        return 0x40;

                    case 0x43:
                        return 0x100;

                    case 0x44:
                        return 0x2800;

                    case 0x45:
                        return 0x2800;

                    case 70:
                        return 0x2800;

                    case 0x47:
                        return 0x2800;

                    case 0x48:
                        return 0x800;

                    case 0x49:
                        return 0x800;

                    case 0x4a:
                        return 0x800;

                    case 0x4b:
                        return 0x800;

                    case 0x4f:
                        return 0x2800;

                    case 80:
                        return 0x2800;

                    case 0x51:
                        return 0x2800;

                    case 0x52:
                        return 0x2800;

                    case 0x53:
                        return 0x800;

                    case 0x54:
                        return 0x800;

                    case 0x55:
                        return 0x800;

                    case 0x56:
                        return 0x800;

                    case 0x57:
                        return 0x1000;

                    case 0x58:
                        return 0x1000;

                    case 0x59:
                        return 0x1000;

                    case 90:
                        return 0x1800;

                    case 0x5b:
                        return 0x1800;

                    case 0x5c:
                        return 0x1800;

                    case 0x5d:
                        return 0x1800;

                    case 0x5e:
                        return 0x1000;

                    case 0x5f:
                        return 0x1000;

                    case 0x60:
                        return 2;

                    case 0x61:
                        return 2;

                    case 0x62:
                        return 2;

                    case 0x63:
                        return 2;

                    case 100:
                    case 0x68:
                        return 0x10;

                    case 0x65:
                    case 0x69:
                        return 0x10;

                    case 0x66:
                    case 0x6a:
                        return 0x10;

                    case 0x67:
                    case 0x6b:
                        return 0x10;

                    case 0x6c:
                    case 0x6d:
                        return 0x10;

                    case 110:
                        return 0x20;

                    case 0x6f:
                        return 0x20;

                    case 0x70:
                        return 0x20;

                    case 0x71:
                        return 0x20;

                    case 0x72:
                        return 0x20;

                    case 0x73:
                        return 0x20;

                    case 0x74:
                        return 0x20;

                    case 0x75:
                        return 0x20;

                    case 0x76:
                        return 0x20;

                    case 0x77:
                        return 0x20;

                    case 120:
                        return 0x20;

                    case 0x79:
                        return 8;

                    case 0x7a:
                        return 8;

                    case 0x7b:
                        return 8;

                    case 0x7c:
                        return 8;

                    case 0x7d:
                        return 8;

                    case 0x7e:
                        return 8;

                    case 0x7f:
                        return 8;

                    case 0x80:
                        return 8;

                    case 0x81:
                        return 8;

                    case 130:
                        return 8;

                    case 0x83:
                        return 8;

                    case 0x84:
                        return 8;

                    case 0x85:
                        return 8;

                    case 0x86:
                        return 8;

                    case 0x87:
                        return 8;

                    case 0x88:
                        return 8;

                    case 0x89:
                        return 8;

                    case 0x8a:
                        return 0x20;

                    case 0x8b:
                        return 0x20;

                    case 140:
                    case 0x92:
                        return 0x80;

                    case 0x8d:
                    case 0x93:
                        return 0x80;

                    case 0x8e:
                    case 0x94:
                        return 0x80;

                    case 0x8f:
                    case 0x95:
                        return 0x80;

                    case 0x90:
                    case 0x91:
                        return 0x80;

                    case 150:
                    case 0x9a:
                        return 0x90;

                    case 0x97:
                    case 0x9b:
                        return 0x90;

                    case 0x98:
                    case 0x9c:
                        return 0x90;

                    case 0x99:
                    case 0x9d:
                        return 0x90;

                    case 0x9e:
                        return 2;

                    case 0x9f:
                        return 0x200;

                    case 160:
                        return 0x100;

                    case 0xa1:
                        return 0x4000;

                    case 0xa2:
                        return 0x4000;

                    case 0xa3:
                        return 0x2000;

                    case 0xa4:
                        return 0x2000;

                    case 0xa5:
                        return 0x2000;

                    case 0xa6:
                        return 0x2000;

                    case 0xa7:
                        return 0x2000;

                    case 0xa8:
                        return 0x2000;

                    case 0xa9:
                        return 0x2000;

                    case 170:
                        return 0x2000;

                    case 0xab:
                        return 0x200;

                    case 0xac:
                        return 0x200;

                    case 0xad:
                        return 0x200;

                    case 0xae:
                        return 0x200;

                    case 0xaf:
                        return 0x200;

                    case 0xb0:
                    case 0xb2:
                        return 0x10;

                    case 0xb1:
                    case 0xb3:
                        return 0x10;

                    case 180:
                        return 0x10;

                    case 0xb5:
                        return 0x10;

                    case 0xb6:
                        return 0x10;

                    case 0xb7:
                        return 0x10;

                    case 0xb8:
                        return 0x10;

                    case 0xb9:
                        return 0x10;

                    case 0xba:
                        return 1;

                    case 0xbb:
                        return 0x200;

                    case 0xbc:
                        return 0x2000;

                    case 0xbd:
                        return 0x2000;

                    case 190:
                        return 2;

                    case 0xbf:
                        return 2;

                    case 0xc0:
                        return 2;

                    case 0xc1:
                        return 2;

                    case 0xc2:
                        return 0x8800;

                    case 0xc3:
                        return 0x8800;

                    case 0xc4:
                        return 0;

                    case 0xc5:
                        return 1;

                    case 0xc6:
                        return 0x200;

                    case 0xc7:
                        return 0x200;

                    case 200:
                        return 2;

                    case 0xc9:
                        return 0x200;

                    case 0xca:
                        return 1;

                    case 0xcb:
                        return 1;

                    case 0xcc:
                        return 1;

                    case 0xcd:
                        return 0x200;

                    case 0xce:
                        return 0x200;

                    case 0xcf:
                        return 0x200;

                    case 0xd0:
                        return 4;

                    case 0xd1:
                        return 4;

                    case 210:
                        return 0x8000;

                    case 0xd3:
                        return 0x8800;

                    case 0xd4:
                        return 0x8800;

                    case 0xd5:
                        return 0x8000;

                    case 0xd6:
                        return 0x2000;

                    case 0xd7:
                        return 0x8000;

                    case 0xd8:
                        return 0x2000;

                    case 0xd9:
                        return 0x200;

                    case 0xda:
                        return 0x4000;

                    case 0xdb:
                        return 0x4000;

                    case 220:
                        return 0x4000;

                    case 0xdd:
                        return 0x4000;

                    case 0xde:
                        return 0x4000;

                    case 0xdf:
                        return 0x4000;

                    case 0xe0:
                        return 0x4000;

                    case 0xe1:
                        return 0x4000;

                    case 0xe2:
                        return 0x4000;

                    case 0xe3:
                        return 0x4000;

                    case 0xe4:
                        return 0x4000;

                    case 0xe5:
                        return 0x1000;

                    case 230:
                        return 0x1000;

                    case 0xe7:
                        return 0x8000;

                    case 0xe8:
                        return 0x200;

                    case 0xe9:
                        return 0x8000;

                    case 0xea:
                        return 0x8000;

                    case 0xeb:
                        return 0x8000;

                    case 0xec:
                        return 0x8000;

                    case 0xed:
                        return 0x40;

                    case 0xee:
                        return 0x40;

                    case 0xef:
                    case 0xf3:
                        return 0x40;

                    case 240:
                    case 0xf4:
                        return 0x40;

                    case 0xf1:
                        return 0x40;

                    case 0xf2:
                        return 0x40;

                    case 0xf5:
                        return 0x8000;

                    case 0xf6:
                        return 0x8000;

                    case 0xf7:
                        return 0x8000;

                    case 0xf8:
                        return 0x8000;

                    case 0xf9:
                        return 0x2000;

                    case 250:
                        return 0x2000;

                    case 0xfb:
                        return 0x2000;

                    case 0xfc:
                        return 0x2000;

                    case 0xfd:
                        return 0x2000;

                    case 0xfe:
                        return 0x2000;

                    case 0xff:
                        return 0x2800;

                    case 0x100:
                        return 0x2800;

                    case 0x101:
                        return 0x2000;

                    case 0x102:
                        return 0x2000;

                    case 0x103:
                        return 0x200;

                    case 260:
                        return 0x200;

                    case 0x105:
                        return 2;

                    case 0x106:
                        return 2;

                    case 0x107:
                        return 2;

                    case 0x108:
                        return 0x100;

                    case 0x109:
                        return 2;

                    case 0x10a:
                        return 2;

                    case 0x10b:
                        return 1;

                    case 0x10c:
                        return 1;

                    case 0x10d:
                        return 1;

                    case 270:
                        return 1;

                    case 0x10f:
                        return 1;

                    case 0x110:
                        return 1;

                    case 0x111:
                        return 1;

                    case 0x112:
                        return 1;

                    case 0x113:
                        return 1;

                    case 0x114:
                        return 1;

                    case 0x115:
                        return 1;

                    case 0x116:
                        return 1;

                    case 0x117:
                        return 2;

                    case 280:
                        return 2;

                    case 0x119:
                        return 2;

                    case 0x11a:
                        return 2;

                    case 0x11b:
                        return 0x8000;

                    case 0x11c:
                        return 0x8000;

                    case 0x11d:
                        return 0x100;

                    case 0x11e:
                        return 0x100;

                    case 0x11f:
                        return 0x8800;

                    case 0x120:
                        return 0x8800;

                    case 0x121:
                        return 0x8800;

                    case 290:
                        return 0x8800;

                    case 0x123:
                        return 0x8000;

                    case 0x124:
                        return 0x8000;

                    case 0x125:
                        return 0x8000;

                    case 0x126:
                        return 0x8000;

                    case 0x127:
                        return 0x8000;

                    case 0x128:
                        return 0x8000;

                    case 0x129:
                        return 0x8000;

                    case 0x12a:
                        return 0x8000;

                    case 0x12b:
                        return 0x8000;

                    case 300:
                        return 0x8000;

                    case 0x12d:
                        return 1;

                    case 0x12e:
                        return 0x20;

                    case 0x12f:
                        return 1;

                    case 0x130:
                        return 8;

                    case 0x131:
                        return 4;

                    case 0x13a:
                        return 0x2000;

                    case 0x13b:
                        return 0x8000;

                    case 0x13e:
                        return 4;

                    case 0x13f:
                        return 0x80;
                }

                return 0x200;
            }

            // For DMS: below 100 gives 1, 100–199 gives 2 and 200–299 gives 4. 327 (0x147) or 400
            // gives 1, and anything else, e.g. 350 or 1000, gives 8. Negative numbers fall into
            // the first branch.
            if (statNum < 100)
                return 1;
            else if (statNum < 200)
                return 2;
            else if (statNum < 300)
                return 4;
            else if (statNum == 0x147 || statNum == 400)
                return 1;
            else
                return 8;
        }

        /// <summary>
        /// Returns every enum member's label with tokens left as stored. A stored override takes
        /// precedence over the raw default. Custom stats are not included.
        /// </summary>
        public Dictionary<int, string> GetRawLabels(bool spc)
        {
            var temp = new Dictionary<int, string>();

            if (spc)
            {
                foreach (VStatItem val in Enum.GetValues(typeof(VStatItem)))
                    temp.Add((int)val, this.LabelOrDefaultSPCRaw(val));
            }
            else
            {
                foreach (DStatItem val in Enum.GetValues(typeof(DStatItem)))
                    temp.Add((int)val, this.LabelOrDefaultDMSRaw(val));
            }

            return temp;
        }

        private string LabelOrDefaultDMSRaw(DStatItem stat)
        {
            return this.LabelDMSRaw(stat);
        }

        /// <summary>
        /// readDMSRaw also resets oAbbr, bar and totalOpp from storage, the same fields readDMS
        /// sets.
        /// </summary>
        private string LabelDMSRaw(DStatItem stat)
        {
            if (!this.gotDMSRaw)
                this.readDMSRaw();

            return this.dmsLabelsRaw.ContainsKey(stat) ? this.dmsLabelsRaw[stat] : this.dmsDefaultRaw(stat);
        }

        /// <summary>
        /// Walks the stored DMS entries like readDMS, but keeps each value exactly as stored,
        /// tokens included, so raw labels can be compared with raw defaults.
        /// </summary>
        private void readDMSRaw()
        {
            this.dmsLabelsRaw = new Dictionary<DStatItem, string>();

            var ces =
                this.configStorage.All(this.cfg.ID, CfgType.StatLabelDMS, null).OrderByDescending(x => x.DRANERELKey).ToArray();
            if (ces.Length != 0)
            {
                string ctrllabel = this.cfg.GetStr(CfgItem.ctrllabel);
                string gatelabel = this.cfg.GetStr(CfgItem.gatelabel);
                string partlabel = this.cfg.GetStr(CfgItem.partlabel);
                string proclabel = this.cfg.GetStr(CfgItem.proclabel);
                string dfctlabel = this.cfg.GetStr(CfgItem.dfctlabel);
                string dfctlabel_p = this.cfg.GetStr(CfgItem.dfctlabel_p);
                string nculabel_abv = this.cfg.GetStr(CfgItem.nculabel_abv);
                string ssizelabel = this.cfg.GetStr(CfgItem.ssizelabel);
                string unitlabel = this.cfg.GetStr(CfgItem.unitlabel);
                string unitlabel_p = this.cfg.GetStr(CfgItem.unitlabel_p);

                int templ = 0;
                foreach (var ce in ces)
                {
                    var key = ce.DRANERELKey;
                    string val = ce.DRANERELValue;

                    switch (key)
                    {
                        case "A":
                            this.oAbbr = val;
                            continue;

                        case "B":
                            this.bar = val;
                            continue;

                        case "C":
                            this.totalOpp = val;
                            continue;

                        default:
                            // Same key checks and first-entry-wins rule as readDMS.
                            if (int.TryParse(key, out templ) && Enum.IsDefined(typeof(DStatItem), templ))
                            {
                                var stat = (DStatItem)templ;
                                if (!this.dmsLabelsRaw.ContainsKey(stat))
                                    this.dmsLabelsRaw.Add(stat, val);
                            }
                            continue;
                    }
                }
            }

            this.gotDMSRaw = true;
        }

        /// <summary>
        /// Mirrors dmsDefault, but inserts placeholder tokens such as "[P]" in place of the
        /// configured terms. Stats 84 to 91 are again returned without caching. Like dmsDefault,
        /// it loads the raw labels first, since it caches into dmsLabelsRaw.
        /// </summary>
        private string dmsDefaultRaw(DStatItem stat)
        {
            // Must come first because dmsLabelsRaw is created by readDMSRaw.
            if (!this.gotDMSRaw)
                this.readDMSRaw();
            var dstatResMgr = new ResourceManager(typeof(DStatStr));
            int templ = (int)stat;

            string ret;
            // Each group gets the literal token for its term instead of the configured value:
            // partlabel [P], proclabel [R], ssizelabel [S], ctrllabel [C], dfctlabel [D],
            // dfctlabel_p [L], gatelabel [G], nculabel_abv [N], unitlabel [U] and unitlabel_p [I].
            // These are the letters that readDMS and the DMS Replace expand.
            if (templ == 1 || templ == 74)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[P]");
            else if (templ == 0 || templ == 69)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[R]");
            else if (templ == 14 || templ == 53 || templ == 300 || templ == 71)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[S]");
            else if (templ == 317 || templ == 318 || templ == 319 || templ == 320)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[C]");
            else if (templ == 23)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[D]");
            else if (templ == 8 || templ == 10 || templ == 15 || templ == 18 || templ == 19 || templ == 21 || templ == 22 || templ == 72)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[L]");
            else if (templ == 304 || templ == 305 || templ == 306 || templ == 307 || templ == 308 || templ == 309 || templ == 310 || templ == 311)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[G]");
            else if (templ == 28 || templ == 33 || templ == 34 || templ == 40 || templ == 64 || templ == 66 || templ == 67)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[N]");
            else if (templ == 2 || templ == 3)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[U]");
            else if (templ == 35 || templ == 38 || templ == 65)
                ret = DRANERELStrings.GetResourceString(dstatResMgr.GetString("s" + templ.ToString("000")), "[I]");
            else if (templ >= 84 && templ <= 91)
            {
                switch (templ)
                {
                    case 84:
                        return CfgStr.oeeaccept;
                    case 85:
                        return CfgStr.oeeaccepta;
                    case 86:
                        return CfgStr.oeeacceptp;
                    case 87:
                        return CfgStr.oeeacceptq;
                    case 88:
                        return CfgStr.oeegoal;
                    case 89:
                        return CfgStr.oeegoala;
                    case 90:
                        return CfgStr.oeegoalp;
                    case 91:
                        return CfgStr.oeegoalq;
                    default:
                        return string.Empty;
                }
            }
            else
            {
                // Same fallback as dmsDefault: a thrown lookup leaves the "sNNN" key, and a null
                // result gives the enum member name.
                string name = null;
                try
                {
                    name = "s" + templ.ToString("000");
                    name = dstatResMgr.GetString(name);
                }
                catch (Exception)
                { }
                if (name == null) name = stat.ToString();
                ret = name;
            }

            // Cached only when absent, so a stored raw label keeps priority, but the freshly built
            // default is still returned to this caller.
            if (!this.dmsLabelsRaw.ContainsKey(stat))
                this.dmsLabelsRaw.Add(stat, ret);

            return ret;
        }

        private string LabelOrDefaultSPCRaw(VStatItem stat)
        {
            return this.LabelSPCRaw(stat);
        }

        /// <summary>
        /// The lazy raw load also resets the nine chart-wording fields from storage.
        /// </summary>
        private string LabelSPCRaw(VStatItem stat)
        {
            if (!this.gotSPCRaw)
                this.readSPCRaw();

            return this.spcLabelsRaw.ContainsKey(stat) ? this.spcLabelsRaw[stat] : this.spcDefaultRaw(stat);
        }

        /// <summary>
        /// Mirrors spcDefault, but inserts placeholders such as "[A]" and "[C]". Like
        /// dmsDefaultRaw, it loads spcLabelsRaw before caching into it.
        /// </summary>
        private string spcDefaultRaw(VStatItem stat)
        {
            if (!this.gotSPCRaw)
                this.readSPCRaw();
            var vstatResMgr = new ResourceManager(typeof(VStatStr));
            int templ = (int)stat;

            string ret;
            // Token per group: anchorlabel [A], ctrllabel [C], gatelabel [G], indlimlabel [I],
            // partlabel [P], proclabel [O] and speclabel [S]. These are the letters the SPC
            // Replace and readSPC expand.
            if (templ == 210)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s210"), "[A]");
            else if (templ == 21 || templ == 163 || templ == 164 || templ == 165 || templ == 166 || templ == 175 || templ == 200 || templ == 245 || templ == 246 || templ == 247 || templ == 248 || templ == 267)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), "[C]");
            else if (templ == 30 || templ == 31 || templ == 32 || templ == 33 || templ == 46 || templ == 47 || templ == 48 || templ == 49 || templ == 167 || templ == 168 || templ == 169 || templ == 170 || templ == 257 || templ == 258 || templ == 295 || templ == 296 || templ == 297 || templ == 298 || templ == 314 || templ == 315)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), "[G]");
            else if (templ == 34 || templ == 35 || templ == 36 || templ == 37 || templ == 249 || templ == 250 || templ == 251 || templ == 252 || templ == 253 || templ == 254 || templ == 291 || templ == 292 || templ == 293 || templ == 294)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), "[I]");
            else if (templ == 10 || templ == 265 || templ == 313)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), "[P]");
            else if (templ == 266)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s266"), "[O]");
            else if (templ == 42 || templ == 43 || templ == 44 || templ == 45 || templ == 68 || templ == 69 || templ == 70 || templ == 71 || templ == 72 || templ == 73 || templ == 74 || templ == 75 || templ == 79 || templ == 80 || templ == 81 || templ == 82 || templ == 83 || templ == 84 || templ == 85 || templ == 86 || templ == 90 || templ == 91 || templ == 92 || templ == 93 || templ == 194 || templ == 195 || templ == 211 || templ == 212 || templ == 255 || templ == 256 || templ == 287 || templ == 288 || templ == 289 || templ == 290)
                ret = DRANERELStrings.GetResourceString(vstatResMgr.GetString("s" + templ.ToString("000")), "[S]");
            else
            {
                string name = null;
                try
                {
                    name = "s" + templ.ToString("000");
                    name = vstatResMgr.GetString(name);
                }
                catch (Exception)
                { }
                if (name == null) name = stat.ToString();
                ret = name;
            }

            if (!this.spcLabelsRaw.ContainsKey(stat))
                this.spcLabelsRaw.Add(stat, ret);

            return ret;
        }

        /// <summary>
        /// Walks the stored SPC entries like readSPC, setting the same chart-wording fields from
        /// letter keys, but keeps per-stat values exactly as stored.
        /// </summary>
        private void readSPCRaw()
        {
            this.spcLabelsRaw = new Dictionary<VStatItem, string>();

            var ces =
                this.configStorage.All(this.cfg.ID, CfgType.StatLabelSPC, null)
                    .OrderByDescending(x => x.DRANERELKey)
                    .ToArray();
            if (ces.Length != 0)
            {
                int templ = 0;
                foreach (var ce in ces)
                {
                    var key = ce.DRANERELKey;
                    string val = ce.DRANERELValue;

                    switch (key)
                    {
                        case "A":
                            this.rangeLabel = val;
                            continue;

                        case "B":
                            this.rangeAbbreviation = val;
                            continue;

                        case "C":
                            this.rangeSubscript = val;
                            continue;

                        case "D":
                            this.mrLabel = val;
                            continue;

                        case "E":
                            this.mrAbbreviation = val;
                            continue;

                        case "F":
                            this.mrSubscript = val;
                            continue;

                        case "G":
                            this.sigmaLabel = val;
                            continue;

                        case "H":
                            this.sigmaAbbreviation = val;
                            continue;

                        case "I":
                            this.sigmaSubscript = val;
                            continue;

                        default:
                            // Keys that are not integers or not defined members are skipped, and
                            // the first entry per stat is kept.
                            if (int.TryParse(key, out templ))
                            {
                                if (Enum.IsDefined(typeof(VStatItem), templ))
                                {
                                    var stat = (VStatItem)templ;
                                    if (!this.spcLabelsRaw.ContainsKey(stat))
                                        this.spcLabelsRaw.Add(stat, val);
                                }
                            }
                            continue;
                    }
                }
            }

            this.gotSPCRaw = true;
        }

        /// <summary>
        /// Builds the token-bearing default for every member. The returned value is always the
        /// freshly built default, even when a stored raw label sits in the raw cache.
        /// </summary>
        public Dictionary<int, string> GetDefLabels(bool spc)
        {
            var temp = new Dictionary<int, string>();

            if (spc)
            {
                // The key comes from the enum value's GetHashCode, which equals the numeric value
                // for an int-backed enum. That matches the cast keys used by GetRawLabels.
                foreach (VStatItem val in Enum.GetValues(typeof(VStatItem)))
                    temp.Add(val.GetHashCode(), this.spcDefaultRaw(val));
            }
            else
            {
                foreach (DStatItem val in Enum.GetValues(typeof(DStatItem)))
                    temp.Add(val.GetHashCode(), this.dmsDefaultRaw(val));
            }

            return temp;
        }


        /// <summary>
        /// Fills two arrays, each needing at least 16 slots. Indexes 0 to 8 hold the default and
        /// current chart wording in key order A to I. Indexes 9 to 15 hold the configured terms,
        /// identical in both arrays.
        /// </summary>
        public void GetInsertLabelsSPC(string[] deflabels, string[] label)
        {
            deflabels[0] = this.defRangeLabel;
            deflabels[1] = this.defRangeAbbreviation;
            deflabels[2] = this.defRangeSubscript;
            deflabels[3] = this.defMRLabel;
            deflabels[4] = this.defMRAbbreviation;
            deflabels[5] = this.defMRSubscript;
            deflabels[6] = this.defSigmaLabel;
            deflabels[7] = this.defSigmaAbbreviation;
            deflabels[8] = this.defSigmaSubscript;
            deflabels[9] = this.cfg.GetStr(CfgItem.gatelabel);
            deflabels[10] = this.cfg.GetStr(CfgItem.speclabel);
            deflabels[11] = this.cfg.GetStr(CfgItem.indlimlabel);
            deflabels[12] = this.cfg.GetStr(CfgItem.partlabel);
            deflabels[13] = this.cfg.GetStr(CfgItem.anchorlabel);
            deflabels[14] = this.cfg.GetStr(CfgItem.proclabel);
            deflabels[15] = this.cfg.GetStr(CfgItem.ctrllabel);

            // The current values reflect any stored overrides only after readSPC or readSPCRaw has
            // run; otherwise they are still the defaults.
            label[0] = this.rangeLabel;
            label[1] = this.rangeAbbreviation;
            label[2] = this.rangeSubscript;
            label[3] = this.mrLabel;
            label[4] = this.mrAbbreviation;
            label[5] = this.mrSubscript;
            label[6] = this.sigmaLabel;
            label[7] = this.sigmaAbbreviation;
            label[8] = this.sigmaSubscript;
            label[9] = this.cfg.GetStr(CfgItem.gatelabel);
            label[10] = this.cfg.GetStr(CfgItem.speclabel);
            label[11] = this.cfg.GetStr(CfgItem.indlimlabel);
            label[12] = this.cfg.GetStr(CfgItem.partlabel);
            label[13] = this.cfg.GetStr(CfgItem.anchorlabel);
            label[14] = this.cfg.GetStr(CfgItem.proclabel);
            label[15] = this.cfg.GetStr(CfgItem.ctrllabel);
        }

        /// <summary>
        /// Reads only indexes 0 to 8, in the same order GetInsertLabelsSPC writes them. The change
        /// is in memory only until WriteFile stores it.
        /// </summary>
        public void UpdateLabelsSPC(string[] label)
        {
            this.rangeLabel = label[0];
            this.rangeAbbreviation = label[1];
            this.rangeSubscript = label[2];
            this.mrLabel = label[3];
            this.mrAbbreviation = label[4];
            this.mrSubscript = label[5];
            this.sigmaLabel = label[6];
            this.sigmaAbbreviation = label[7];
            this.sigmaSubscript = label[8];
        }

        /// <summary>
        /// The arrays need at least 13 slots. Index 0 is bar and 1 is oAbbr, the reverse of storage
        /// keys A (oAbbr) and B (bar). Indexes 3 to 12 hold configured terms, identical in both
        /// arrays.
        /// </summary>
        public void GetInsertLabelsDMS(string[] deflabels, string[] label)
        {
            deflabels[0] = this.defbar;
            deflabels[1] = this.defoAbbr;
            deflabels[2] = this.deftotalOpp;
            deflabels[3] = this.cfg.GetStr(CfgItem.ctrllabel);
            deflabels[4] = this.cfg.GetStr(CfgItem.dfctlabel);
            deflabels[5] = this.cfg.GetStr(CfgItem.dfctlabel_p);
            deflabels[6] = this.cfg.GetStr(CfgItem.gatelabel);
            deflabels[7] = this.cfg.GetStr(CfgItem.nculabel_abv);
            deflabels[8] = this.cfg.GetStr(CfgItem.partlabel);
            deflabels[9] = this.cfg.GetStr(CfgItem.proclabel);
            deflabels[10] = this.cfg.GetStr(CfgItem.ssizelabel);
            deflabels[11] = this.cfg.GetStr(CfgItem.unitlabel);
            deflabels[12] = this.cfg.GetStr(CfgItem.unitlabel_p);

            // As on the SPC side, these show stored overrides only once a DMS read has run.
            label[0] = this.bar;
            label[1] = this.oAbbr;
            label[2] = this.totalOpp;
            label[3] = this.cfg.GetStr(CfgItem.ctrllabel);
            label[4] = this.cfg.GetStr(CfgItem.dfctlabel);
            label[5] = this.cfg.GetStr(CfgItem.dfctlabel_p);
            label[6] = this.cfg.GetStr(CfgItem.gatelabel);
            label[7] = this.cfg.GetStr(CfgItem.nculabel_abv);
            label[8] = this.cfg.GetStr(CfgItem.partlabel);
            label[9] = this.cfg.GetStr(CfgItem.proclabel);
            label[10] = this.cfg.GetStr(CfgItem.ssizelabel);
            label[11] = this.cfg.GetStr(CfgItem.unitlabel);
            label[12] = this.cfg.GetStr(CfgItem.unitlabel_p);
        }

        /// <summary>
        /// Uses the array order of GetInsertLabelsDMS: bar first, then oAbbr, then totalOpp.
        /// </summary>
        public void UpdateLabelsDMS(string[] labels)
        {
            this.bar = labels[0];
            this.oAbbr = labels[1];
            this.totalOpp = labels[2];
        }



        /// <summary>
        /// Persists the in-memory fields and the given per-stat labels for this instance's
        /// configuration. Both paths return an empty string.
        /// </summary>
        public string WriteFile(Dictionary<int, string> statLabels, Dictionary<int, string> defLabels, DRANERELCfg cfg, bool spc)
        {
            if (spc)
                return this.writeFileSPC(statLabels, defLabels);
            else
                return this.writeFileDMS(statLabels, defLabels);
        }

        /// <summary>
        /// Replaces every stored DMS entry for this configuration. The letter keys are written only
        /// when their field differs from its default, then every stat label that differs from
        /// defLabels is written under its decimal key. The loaded caches and flags on this instance
        /// are left as they are.
        /// </summary>
        private string writeFileDMS(Dictionary<int, string> statLabels, Dictionary<int, string> defLabels)
        {
            const CfgType t = CfgType.StatLabelDMS;

            // Deleting first means a label set back to its default disappears from storage instead
            // of keeping its old override.
            this.configStorage.DeleteID(t, this.cfg.ID);

            // Letter mapping: A is oAbbr, B is bar and C is totalOpp, as readDMS reads them.
            if (this.oAbbr != this.defoAbbr)
                this.configStorage.Upsert(this.cfg.ID, t, "A", this.oAbbr);

            if (this.bar != this.defbar)
                this.configStorage.Upsert(this.cfg.ID, t, "B", this.bar);

            if (this.totalOpp != this.deftotalOpp)
                this.configStorage.Upsert(this.cfg.ID, t, "C", this.totalOpp);

            // A label equal to its default, or one whose key is missing from defLabels, is not
            // written, so a later load falls back to the default.
            foreach (var kv in statLabels)
            {
                // Ordinal comparison. Example: statLabels {5: "Lot count"} and defLabels {5:
                // "Count"} upsert key "5" with "Lot count".
                if (defLabels.ContainsKey(kv.Key) && defLabels[kv.Key] != kv.Value)
                    this.configStorage.Upsert(this.cfg.ID, t, kv.Key.ToString(), kv.Value);
            }

            return string.Empty;
        }

        /// <summary>
        /// SPC counterpart of writeFileDMS, with nine letter keys for the chart wording.
        /// </summary>
        private string writeFileSPC(Dictionary<int, string> statLabels, Dictionary<int, string> defLabels)
        {
            const CfgType t = CfgType.StatLabelSPC;

            // Clearing first lets reverted fields and labels drop out of storage.
            this.configStorage.DeleteID(t, this.cfg.ID);

            if (this.rangeLabel != this.defRangeLabel)
                this.configStorage.Upsert(this.cfg.ID, t, "A", this.rangeLabel);

            if (this.rangeAbbreviation != this.defRangeAbbreviation)
                this.configStorage.Upsert(this.cfg.ID, t, "B", this.rangeAbbreviation);

            if (this.rangeSubscript != this.defRangeSubscript)
                this.configStorage.Upsert(this.cfg.ID, t, "C", this.rangeSubscript);

            if (this.mrLabel != this.defMRLabel)
                this.configStorage.Upsert(this.cfg.ID, t, "D", this.mrLabel);

            if (this.mrAbbreviation != this.defMRAbbreviation)
                this.configStorage.Upsert(this.cfg.ID, t, "E", this.mrAbbreviation);

            if (this.mrSubscript != this.defMRSubscript)
                this.configStorage.Upsert(this.cfg.ID, t, "F", this.mrSubscript);

            if (this.sigmaLabel != this.defSigmaLabel)
                this.configStorage.Upsert(this.cfg.ID, t, "G", this.sigmaLabel);

            if (this.sigmaAbbreviation != this.defSigmaAbbreviation)
                this.configStorage.Upsert(this.cfg.ID, t, "H", this.sigmaAbbreviation);

            if (this.sigmaSubscript != this.defSigmaSubscript)
                this.configStorage.Upsert(this.cfg.ID, t, "I", this.sigmaSubscript);

            // Labels are compared with the given default text as is, so both dictionaries must use
            // the same token form, as GetRawLabels and GetDefLabels do.
            foreach (var kv in statLabels)
            {
                if (defLabels.ContainsKey(kv.Key) && defLabels[kv.Key] != kv.Value)
                    this.configStorage.Upsert(this.cfg.ID, t, kv.Key.ToString(), kv.Value);
            }

            return string.Empty;
        }
    }
}
