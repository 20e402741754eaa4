using System;
using System.Linq;
using JalleRio;
using JalleRio.Licensing;
using JalleRio.Properties;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// The texts that show a licence and compare it with the installed one, and the
    /// trial message. Nothing here makes, imports or stores a licence, serial number or seat.
    /// </summary>
    public class LicenceTextTests
    {
        /// <summary>
        /// A trial licence with a fixed number of days left and no serial number.
        /// </summary>
        private class Trial : ILicenseInformation
        {
            public Trial(int? daysLeft) { DemoDaysLeft = daysLeft; }
            public bool IsDemoMode { get { return true; } }
            public int? DemoDaysLeft { get; private set; }
            public string SerialNumber { get { return string.Empty; } }
        }

        private static readonly LicenseInfo offered = new LicenseInfo
        {
            NumberUsers = 5, ServerMode = true, CreateDate = new DateTime(2026, 1, 2), DemoDays = 30, DemoDate = new DateTime(2026, 1, 3)
        };

        [Fact]
        public void LicenceTextsShowTheFileAndCompareItWithWhatIsInstalled()
        {
            string shown = LicenseHelper.BuildDisplayString(offered, "site.lic");
            // Labels are padded with fixed runs of spaces and lines joined with CRLF; dates use
            // the current culture's short form.
            Assert.StartsWith("License file                'site.lic'\r\nCreate Date               " + offered.CreateDate.ToShortDateString(), shown);
            Assert.Contains("Total Users                5\r\nServer Mode             True\r\nAllow Offline            False\r\n", shown);
            Assert.EndsWith("Demo Days               30\r\nDemo Start Date      " + offered.DemoDate.ToShortDateString(), shown);

            // Installed: nothing (no licence rows in HSIUC, no trial in settings.dranerel).
            var db = new TestDb("lc_licence");
            var uc = new HSIUC(db.Ado, db.Settings.UCTableName, 1, "ws1");
            // With false the text asks about updating; with true it reports that the update was
            // made.
            string compared = LicenseHelper.BuildCompareString(offered, uc, db.Settings, false);
            Assert.StartsWith("Do you wish to update your license information?\r\n\r\nExisting License information:\r\n", compared);
            Assert.Contains("Total Users                0\r\nServer Mode             False\r\nAllow Offline            False\r\nDemo Mode             False"
                + "\r\n\r\nNew License information:\r\n", compared);
            // The new part is the display text from Serial Number on, without the file name.
            Assert.EndsWith(shown.Substring(shown.IndexOf("Serial Number")), compared);

            string audited = LicenseHelper.BuildCompareString(new LicenseInfo(), uc, new Trial(3), true);
            Assert.StartsWith("Your license information was updated.\r\n\r\nPrevious License information:\r\n", audited);
            Assert.Contains("Demo Mode             True\r\nDemo: 3 days left\r\n", audited);
            Assert.EndsWith("Demo Mode             False", audited);
        }

        [Fact]
        public void TrialMessageAndErrorFollowTheDaysLeft()
        {
            Assert.Equal("Demo: 9 days left", new Trial(9).DemoMessage());
            Assert.Equal(Resources.DemoTomorrow, new Trial(1).DemoMessage());
            Assert.Equal(Resources.DemoToday, new Trial(0).DemoMessage());
            Assert.Equal(Resources.DemoExpired, new Trial(-2).DemoMessage());
            Assert.Equal(Resources.DemoInvalid, new Trial(null).DemoMessage());
            // Zero days left is no error; a negative number or no number is.
            Assert.Equal(new[] { false, false, true, true }, new int?[] { 0, 9, -1, null }.Select(d => new Trial(d).HasDemoError()));

            var db = new TestDb("lc_licence");
            // Settings with no trial give an empty message and no error.
            Assert.Equal("", db.Settings.DemoMessage());
            Assert.False(db.Settings.HasDemoError());
        }
    }
}
