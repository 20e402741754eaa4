using System;
using System.IO;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Properties;
using Tests.Support;
using Xunit;

namespace Tests.Programs
{
    /// <summary>
    /// How DraneRel and TCUtil start: at the serial-number check with the settings the README
    /// writes, and behind it with the objects Login would build.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartStopsAtTheSerialNumberCheckWithItsMessage()
        {
            var db = new TestDb("p9_start");
            int openForms = Application.OpenForms.Count;

            string message = JalleRio.Main.StartUpErr(new[] { "Redirect=" + db.Folder }, UCType.Console, "TCUtil", HILType.Client);

            Assert.Equal(Resources.SerialNumberFailed, message);
            Assert.Equal(openForms, Application.OpenForms.Count);
            // Both programs call ShutDown after a start that stopped part way.
            JalleRio.Main.ShutDown();
        }

        [Fact]
        public void BehindTheCheckASeatIsRefusedWithoutALicenceRowAndNoneIsWritten()
        {
            var db = new TestDb("p9_seat");
            JalleRio.Main.SetMain(BehindLicence.Main(db));

            // TCUtil's kind (UCType.Console) takes a seat; the concurrent-user table is empty.
            Assert.Equal(Resources.LicenseNone, JalleRio.Main.LicenseErr(UCType.Console));
            Assert.Equal("0", db.Ado.ExecuteScalarString("SELECT COUNT(*) FROM HSIUC"));
        }

        [Fact]
        public void BothProgramFormsOpenBehindTheCheck()
        {
            var db = new TestDb("p9_forms");
            JalleRio.Main.SetMain(BehindLicence.Main(db));

            using (var form = new TCUtil.frmMain())
            {
                form.Show();
                Application.DoEvents();
                Assert.True(form.Visible);
                form.Close();
            }

            // DraneRel reads the kit's configuration.xml from the current directory.
            string kit = Path.Combine(db.Folder, "kit");
            Directory.CreateDirectory(kit);
            File.WriteAllText(Path.Combine(kit, "configuration.xml"),
                "<configuration><name>Tour</name><user>TOUR USER</user><config>Tour</config><tableappend>_TOUR</tableappend>" +
                "<path>TOURMFG/</path><bsmcfg>Another?</bsmcfg><bsmexists>Exists?</bsmexists><instructions>Install {0}</instructions></configuration>");
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = kit;
            try
            {
                using (var form = new DraneRel.frmGPLKit())
                {
                    form.Show();
                    Application.DoEvents();
                    Assert.Equal("TOUR USER", form.cboUser.Text);
                    Assert.Equal("Tour", form.cboCfg.Text);
                    form.Close();
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}
