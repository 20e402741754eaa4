/*
 * Lets the user pick a same-type script from another configuration and opens both in an external
 * compare tool. ScriptListProvider feeds the selection dialog the script labels for whichever
 * config it asks about. Both designs are turned into source by ScriptGenerator, written to new .py
 * files in the temp folder and passed to the executable set in the user's local settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using JalleRio.Scripting;
using JalleRio.Scripting.Generation;
using JalleRio.Retrieval;

namespace JalleRio.Scripting.Design
{
    static public class ScriptCompareWin
    {
        /// <summary>
        /// Lists the sorted labels of stored scripts of one script type for a given config id.
        /// </summary>
        private class ScriptListProvider : IConfigSpecificListProvider
        {
            private readonly ScriptType type;

            public ScriptListProvider(ScriptType type)
            {
                this.type = type;
            }

            public string Title { get { return ScriptStr.SelectCompareTitle; } }

            public IEnumerable<string> GetList(int configid)
            {
                string path = new DRANERELCfg(Main.ADO(), configid, Main.DB, Main.Paths).GetTable(TableName.DRANEREL_CONFIG_SCRIPTS);
                ScriptEntryManager sem = new ScriptEntryManager(Main.ADO(), path);

                return sem.GetEntries(type, false, null).Select(x => x.Label).OrderBy(x => x);
            }
        }

        /// <summary>
        /// Does nothing when no design is selected or the dialog is cancelled.
        /// </summary>
        static public void Start(DesignType designType, ScriptDesign selectedDesign)
        {
            if (selectedDesign == null)
                return;

            var dlg = new ConfigSpecificListDlg(new ScriptListProvider(ScriptStorage.GetScriptType(designType)), selectedDesign.Name, false);

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                return;

            string file1src = ScriptGenerator.Generate(selectedDesign);
            string file2src = ScriptGenerator.Generate(ScriptStorage.Get(Main.ADO(), new DRANERELCfg(Main.ADO(), dlg.SelectedConfigID, Main.DB, Main.Paths), designType, dlg.SelectedItem));

            var file1 = GetSafeTempFile(selectedDesign.Name + "_f1");
            var file2 = GetSafeTempFile(dlg.SelectedItem + "_f2");

            File.WriteAllText(file1, file1src);
            File.WriteAllText(file2, file2src);

            try
            {
                // The $script1 and $script2 placeholders in the configured arguments become the
                // two file paths, each in double quotes so paths with spaces stay one argument.
                var param = Main.Workstation.UserLocalSettings.PythonCompare_Params
                    .Replace("$script1", String.Format("\"{0}\"", file1))
                    .Replace("$script2", String.Format("\"{0}\"", file2));

                ProcessStartInfo i = new ProcessStartInfo(Main.Workstation.UserLocalSettings.PythonCompare_Path_Exe, param);
                i.UseShellExecute = true;
                Process.Start(i);
            }
            catch (Exception ex)
            {
                // Launch failures, such as a missing executable, are shown as a message instead of
                // being thrown.
                DRANERELMsg.Show("Error launching compare: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds an unused temp path: spaces become underscores, invalid characters become dashes
        /// and a counter is added, e.g. My Script_f1 gives My_Script_f1_1.py, or _2 if that file
        /// exists.
        /// </summary>
        private static string GetSafeTempFile(string name)
        {
            name = name.Replace(" ", "_");
            foreach (char c in System.IO.Path.GetInvalidFileNameChars().Concat(System.IO.Path.GetInvalidPathChars()))
                name = name.Replace(c, '-');
            int append = 1;
            Func<int, string> fn = a => Path.Combine(Path.GetTempPath(), name) + string.Format("_{0}.py", a);
            while (File.Exists(fn(append)))
                append++;
            return fn(append);
        }
    }
}
