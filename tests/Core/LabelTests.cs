using System.Collections.Generic;
using System.IO;
using System.Linq;
using JalleRio;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Statistic labels kept in the configuration table, and alarm texts kept in
    /// rtmsg.prf beside the configuration (the built-in texts when there is no file).
    /// </summary>
    public class LabelTests
    {
        [Fact]
        public void StatisticLabelsAreStoredInTheConfigTableAndReadBack()
        {
            var db = new TestDb("lc_labels");
            var cfg = CfgTables.Create(db);
            var storage = new ConfigDBStorage(db.Ado, db.Settings);
            var labels = new StatLabels(db.Ado, cfg, storage);
            Assert.Equal("Control Method", labels.LabelSPC(VStatItem.Retr_ControlMethod));

            Dictionary<int, string> raw = labels.GetRawLabels(true);
            // Bracketed codes are replaced by their words when the label is read.
            raw[(int)VStatItem.Retr_ControlMethod] = "Mean of [P] within [C]";
            string[] defaults = new string[16], custom = new string[16];
            labels.GetInsertLabelsSPC(defaults, custom);
            // Word 0 is the one [R] stands for.
            custom[0] = "Spread";
            labels.UpdateLabelsSPC(custom);
            // An empty string means the write succeeded.
            Assert.Equal("", labels.WriteFile(raw, labels.GetDefLabels(true), cfg, true));

            var read = new StatLabels(db.Ado, cfg, storage);
            Assert.Equal("Mean of Part within Control", read.LabelSPC(VStatItem.Retr_ControlMethod));
            Assert.Equal("Spread of Part", read.Replace("[R] of [P]"));
            // Only what differs from the defaults is stored.
            Assert.Equal(new[] { "21", "A" }, storage.All(cfg.ID, CfgType.StatLabelSPC).Select(x => x.HSIKey).OrderBy(x => x));
        }

        [Fact]
        public void WritingTheDefaultLabelsClearsTheStoredOnes()
        {
            var db = new TestDb("lc_labels");
            var cfg = CfgTables.Create(db);
            var storage = new ConfigDBStorage(db.Ado, db.Settings);
            storage.Upsert(cfg.ID, CfgType.StatLabelSPC, "21", "Old text");
            // Key 21 holds the Retr_ControlMethod label; letter keys hold the words, with G at
            // index 6.
            storage.Upsert(cfg.ID, CfgType.StatLabelSPC, "G", "Std dev");
            var labels = new StatLabels(db.Ado, cfg, storage);
            Assert.Equal("Old text", labels.LabelSPC(VStatItem.Retr_ControlMethod));

            // An editor resetting everything: the default texts and the default dispersion words.
            var fresh = new StatLabels(db.Ado, cfg, storage);
            Dictionary<int, string> defaultLabels = fresh.GetDefLabels(true);
            string[] defaults = new string[16], current = new string[16];
            fresh.GetInsertLabelsSPC(defaults, current);
            Assert.Equal("Std dev", current[6]);
            // Passing the default words resets every one of them.
            fresh.UpdateLabelsSPC(defaults);
            Assert.Equal("", fresh.WriteFile(defaultLabels, defaultLabels, cfg, true));
            // Writing the defaults deletes the stored rows instead of storing copies of the
            // defaults.
            Assert.Empty(storage.All(cfg.ID, CfgType.StatLabelSPC));
            Assert.Equal("Control Method", new StatLabels(db.Ado, cfg, storage).LabelSPC(VStatItem.Retr_ControlMethod));
        }

        [Fact]
        public void AlarmTextsComeFromRtmsgPrfOrTheBuiltInTexts()
        {
            var db = new TestDb("lc_labels");
            string file = Path.Combine(db.Folder, "rtmsg.prf");
            // Removed because other tests share the folder and may have left the file.
            File.Delete(file);
            var cfg = CfgTables.Create(db);
            var texts = RTFStrings.CreateRTFStringDictionary(cfg);
            Assert.Equal(29, texts.Item1.Count);
            Assert.Equal("X-bar above UCLx [#]", texts.Item1[RTFCheckEnum.XbaraboveUCL]);
            Assert.Equal("mean", texts.Item2[ReplaceValues.M]);

            var messages = RTFStrings.CreateDefaultDictionary();
            var words = RTFStrings.CreateDefaultReplaceDictionary(cfg);
            var myMessages = new Dictionary<RTFCheckEnum, string>(messages) { [RTFCheckEnum.CuSumfailureBelow] = "CuSum low [#]" };
            var myWords = new Dictionary<ReplaceValues, string>(words) { [ReplaceValues.B] = "average range" };
            Assert.Equal("", RTFStrings.WriteFile(myMessages, messages, myWords, words, cfg));
            Assert.Equal(38, File.ReadAllLines(file).Length);

            // A configuration loaded now shows the texts of the file.
            var loaded = CfgTables.Create(db);
            // [#] is shown as x.xx.
            Assert.Equal("CuSum low x.xx", loaded.GetRTFStr(RTFCheckEnum.CuSumfailureBelow));
            // The [B] in the built-in text takes the word written to the file.
            Assert.Equal("7 Range in a row above average range x.xx", loaded.GetRTFStr(RTFCheckEnum.RangerunaboveRbar));
            // A message not changed still reads as its built-in text.
            Assert.Equal(messages[RTFCheckEnum.CuSumfailureAbove], RTFStrings.CreateRTFStringDictionary(loaded).Item1[RTFCheckEnum.CuSumfailureAbove]);

            // Back to the built-in texts: the file goes.
            Assert.Equal("", RTFStrings.WriteFile(messages, messages, words, words, cfg));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void ATitleEndingInAShortMarkerIsShownAsItIs()
        {
            List<int[]> num;
            Assert.Equal("Weight ^^1", ChartTitles.RTFDisplay("Weight ^^1", null, out num, "", null));
            Assert.Equal("Part ~~12", ChartTitles.RTFDisplay("Part ~~12", null, out num, "", null));
        }

        [Fact]
        public void BlankOrMissingLinesOfRtmsgPrfFallBackOneByOne()
        {
            var db = new TestDb("lc_labels");
            // Only three of the 31 lines have text; every blank one must fall back on its own.
            var lines = Enumerable.Repeat("", 31).ToArray();
            lines[0] = "Too high [#]";
            lines[2] = "Press Enter";
            lines[30] = "average";
            File.WriteAllLines(Path.Combine(db.Folder, "rtmsg.prf"), lines);
            var texts = RTFStrings.CreateRTFStringDictionary(CfgTables.Create(db));

            Assert.Equal("Too high [#]", texts.Item1[RTFCheckEnum.XAboveReasonableLimit]);
            Assert.Equal("X below reasonable limit [#]", texts.Item1[RTFCheckEnum.XBelowReasonableLimit]);
            Assert.Equal("Press Enter", texts.Item1[RTFCheckEnum.PressEnter]);
            Assert.Equal("CuSum failure on low side", texts.Item1[RTFCheckEnum.CuSumfailureBelow]);
            // With runvalue 0, [M] is the mean word of line 31.
            Assert.Equal("average", texts.Item2[ReplaceValues.M]);
            // The blank [B] line falls back to the built-in word.
            Assert.Equal("R-bar", texts.Item2[ReplaceValues.B]);
        }
    }
}
