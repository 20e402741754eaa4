using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JalleRio;
using Tests.Support;
using Xunit;
using Xunit.Abstractions;

namespace Tests.Programs
{
    public class TCUtilTests
    {
        private readonly ITestOutputHelper output;
        public TCUtilTests(ITestOutputHelper output) { this.output = output; }
        private void Log(string s) { File.AppendAllText("/tmp/t10.log", s + "\n"); }

        private static TestDb Seed(string name, params string[] args)
        {
            var db = new TestDb(name, args);
            foreach (int id in new[] { 1, 2 })
            {
                db.Run("INSERT INTO HSICFG VALUES (" + id + ", 3, 'name', 'Plant " + id + "'), (" + id + ", 3, 'password1', '" + DRANERELStrings.Encrypt(id + " A") +
                    "'), (" + id + ", 3, 'password2', '" + DRANERELStrings.Encrypt(id + " B") + "'), (" + id + ", 3, 'path0', '" + db.Folder + "/plant" + id + "/')", db.Name);
            }
            db.Run("INSERT INTO HSICFG VALUES (2, 3, 'tblvdata', 'VDATA2'), (2, 3, 'tblvstds', 'VSTDS2')", db.Name);
            return db;
        }

        private static List<string> Click(Button button)
        {
            var shown = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f is TCUtil.frmMain) continue;
                    var fields = f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(x => x.Name + "=" + x.GetValue(f));
                    shown.Add(f.GetType().Name + ": " + f.Text + " | " + string.Join(", ", f.Controls.Cast<Control>().Select(c => c.GetType().Name + ":" + c.Text)) + " || " + string.Join("; ", fields));
                    var btn = f.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == DialogResult.Yes || b.DialogResult == DialogResult.OK || b.Name == "btnClose");
                    if (btn != null) btn.PerformClick(); else f.Close();
                }
            };
            timer.Start();
            try { button.PerformClick(); } finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }

        [Fact]
        public void Trial()
        {
            var db = Seed("tcutil");
            JalleRio.Main.SetMain(BehindLicence.Main(db));
            Log("ConfigPath=" + db.Settings.ConfigPath + " Override=" + db.Settings.OverridePath);
            Log("sizeDev=" + CfgItem.sizeDev + " sizeAct=" + CfgItem.sizeAct + " sizeHist=" + CfgItem.sizeHist + " psd=" + CfgItem.expanded_db_psd);
            using (var form = new TCUtil.frmMain())
            {
                form.Show();
                Application.DoEvents();
                var preview = (Button)form.Controls.Find("btnPreview", true)[0];
                var start = (Button)form.Controls.Find("btnStart", true)[0];
                foreach (string s in Click(preview)) Log("PREVIEW> " + s);
                foreach (string s in Click(start)) Log("START> " + s);
                foreach (string s in Click(preview)) Log("REVIEW> " + s);
            }
        }
    }
}
