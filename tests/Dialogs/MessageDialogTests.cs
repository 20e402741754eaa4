using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>The session of the message and input dialogs: the seeded database behind the licence check.</summary>
    public sealed class MessageSession
    {
        public readonly TestDb Db = new TestDb("dc_message");
        public readonly DRANERELMain Main;

        public MessageSession()
        {
            Main = BehindLicence.Main(Db);
        }
    }

    /// <summary>Message and input dialogs: DRANERELMsg, the large message boxes, InputBoxDlg, InputBox2Dlg, ViewTextDlg, AboutDlg.</summary>
    public class MessageDialogTests : IClassFixture<MessageSession>
    {
        readonly MessageSession session;

        public MessageDialogTests(MessageSession session)
        {
            this.session = session;
            // The silent-mode test points Main at another database, so each test points it back
            // here.
            JalleRio.Main.SetMain(session.Main);
        }

        /// <summary>Clicks the large dialogs' HighLightButton the way a mouse click reaches it (its inner button).</summary>
        static void Press(HighLightButton b)
        {
            // Its inner button takes no focus, so PerformClick would do nothing: raise its Click as a mouse click does.
            Raise(b.Controls.OfType<Button>().Single(), "OnClick", EventArgs.Empty);
        }

        [Fact]
        public void MessageBoxesGiveTheCallersTheirButtonNumbers()
        {
            int answer = 0;
            var seen = Answering(() => answer = DRANERELMsg.ShowTwoButton("Delete it?", "OK", "Cancel", MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2),
                f => Click(f, "No"));
            Assert.Equal(2, answer);
            // Each seen entry is prefixed up to ": "; the rest is the message text.
            Assert.Equal(new[] { "Delete it?" }, seen.Select(s => s.Substring(s.IndexOf(": ") + 2)));

            Answering(() => answer = DRANERELMsg.ShowTwoButton("Keep editing?", "Yes", "No", MessageBoxIcon.Question), f => Click(f, "Yes"));
            Assert.Equal(1, answer);
            // On the three-button box the middle (Retry) button gives 2.
            Answering(() => answer = DRANERELMsg.ShowThreeButton("Which?", "A", "B", "C", MessageBoxIcon.Question, MessageBoxDefaultButton.Button1), f => Click(f, "Retry"));
            Assert.Equal(2, answer);
            Answering(() => answer = DRANERELMsg.ShowOneButton("Done", "Fine", MessageBoxIcon.Information, MessageBoxDefaultButton.Button1), f => Click(f, "OK"));
            Assert.Equal(1, answer);

            DialogResult result = DialogResult.None;
            Answering(() => result = DRANERELMsg.Show("Replace?", MessageBoxButtons.YesNo), f => Click(f, "Yes"));
            Assert.Equal(DialogResult.Yes, result);
        }

        [Fact]
        public void SilentModeLogsTheMessageAndAsksNothing()
        {
            // This database runs in silent mode, so no form may appear.
            var db = new TestDb("dc_silent", "Silent");
            JalleRio.Main.SetMain(BehindLicence.Main(db));
            int answer = -1;
            DialogResult result = DialogResult.None;
            var seen = Answering(() =>
            {
                answer = DRANERELMsg.ShowTwoButton("Delete it?", "OK", "Cancel", MessageBoxIcon.Warning);
                result = DRANERELMsg.Show("Replace?", MessageBoxButtons.YesNo);
            }, f => f.Close());
            Assert.Empty(seen);
            // In silent mode the numbered boxes give 0 and the standard box gives Cancel.
            Assert.Equal(0, answer);
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void LargeMessageBoxesAnswerWithTheButtonPressed()
        {
            DialogResult result = DialogResult.None;
            Answering(() => result = DRANERELMsg.Show("Replace the list?", MessageBoxButtons.YesNo, true),
                f => Press(Field<HighLightButton>(f, "btnTwo")));
            Assert.Equal(DialogResult.No, result);
            Answering(() => result = DRANERELMsg.Show("Saved.", true), f => Press(Field<HighLightButton>(f, "btnOK")));
            Assert.Equal(DialogResult.OK, result);

            using (var dlg = new LargeMsgDlgThreeBtn("Which list?", "", "SPC", "DMS", "Both"))
            {
                Answering(() => dlg.ShowDialog(), f => Press(Field<HighLightButton>(f, "btn3")));
                // The third button gives 2.
                Assert.Equal(2, dlg.GetIntResult());
                // An empty title is shown as a single space.
                Assert.Equal(" ", dlg.Text);
            }
            // The large box supports only some button sets. AbortRetryIgnore throws.
            Assert.Throws<NotImplementedException>(() => DRANERELMsg.Show("?", MessageBoxButtons.AbortRetryIgnore, true));
        }

        [Fact]
        public void InputBoxKeepsAskingUntilTheEntryPassesItsLimits()
        {
            // The entry must lie between 1 and 10. "7.5" is refused with the same message as "11",
            // and " 7 " is accepted and trimmed.
            var limits = new InputValidatingObject(1, 10, "Enter 1 to 10", true);
            using (var dlg = new InputBoxDlg("Subgroup size", "Size:", "", true, limits))
            {
                TextBox txt = Field<TextBox>(dlg, "txtInput");
                Button ok = Field<Button>(dlg, "btnOK");
                Label invalid = Field<Label>(dlg, "lblInvalid");
                Label required = Field<Label>(dlg, "lblEntryReq");
                var tries = new List<string>();
                dlg.Shown += (s, e) =>
                {
                    // A user's click on OK moves the focus off the box, which validates it first.
                    foreach (string typed in new[] { "  ", "11", "7.5", " 7 " })
                    {
                        txt.Focus();
                        txt.Text = typed;
                        ok.Focus();
                        // A refused entry keeps the focus in the box, so OK can only take the
                        // focus once the entry is valid.
                        if (ok.Focused)
                        {
                            ok.PerformClick();
                            break;
                        }
                        // Each refusal is recorded by which label it shows: blank input shows the
                        // required label, and other input shows the limit message.
                        tries.Add(typed + "=" + (required.Visible ? "required" : invalid.Visible ? invalid.Text : "?"));
                    }
                };
                // The dialog validates on its own and raises no further message box.
                Assert.Empty(Answering(() => dlg.ShowDialog(), f => f.Close()));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(new[] { "  =required", "11=Enter 1 to 10", "7.5=Enter 1 to 10" }, tries);
                Assert.Equal("7", dlg.NewValue());
            }
            // "None" with AllowNull comes back empty.
            using (var dlg = new InputBoxDlg("Limit", "Upper:", "none", false, new InputValidatingObject(null, null, "a number", true)))
                Assert.Equal(string.Empty, dlg.NewValue());
        }

        [Fact]
        public void TwoFieldInputBoxGivesBackNameAndCost()
        {
            using (var dlg = new InputBox2Dlg("Name:", "", "Cost:", "", "New defect", true))
            {
                dlg.Shown += (s, e) =>
                {
                    Field<Button>(dlg, "btnOK").PerformClick();
                    // OK with both fields empty shows the required label and does not close.
                    Assert.True(Field<Label>(dlg, "lblEntryReq").Visible);
                    Field<TextBox>(dlg, "txtInput").Text = " Scratch ";
                    Field<TextBox>(dlg, "txtInput2").Text = " 2.5";
                    Field<Button>(dlg, "btnOK").PerformClick();
                };
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                Assert.Equal("New defect", dlg.Text);
                // Both entries are given back trimmed.
                Assert.Equal("Scratch", dlg.NewValue());
                Assert.Equal("2.5", dlg.NewCost());
            }
        }

        [Fact]
        public void ViewTextShowsTheTextAndCopiesIt()
        {
            string text = "Audit\r\nline 2\r\n\r\nColumn\tValue";
            using (var dlg = new ViewTextDlg(text, "Audit Trail Record", true, true))
            {
                dlg.Shown += (s, e) =>
                {
                    Field<Button>(dlg, "btnClip").PerformClick();
                    Field<Button>(dlg, "btnClose").PerformClick();
                };
                dlg.ShowDialog();
                Assert.Equal(text, Field<TextBox>(dlg, "txtView").Text);
                Assert.True(Field<TextBox>(dlg, "txtView").ReadOnly);
                Assert.Equal("Audit Trail Record", dlg.Text);
            }
            // The copy holds the text exactly, line breaks and tab included.
            Assert.Equal(text, Clipboard.GetText());

            // An emptied box copies nothing and leaves the clipboard as it was.
            using (var dlg = new ViewTextDlg("", "Audit Trail Record", false, true))
            {
                dlg.Show();
                Field<Button>(dlg, "btnClip").PerformClick();
            }
            Assert.Equal(text, Clipboard.GetText());
        }

        [Fact]
        public void AboutShowsTheSessionAndChangesNothing()
        {
            // The settings file is compared before and after, to show that About writes nothing to
            // it.
            string settings = Path.Combine(session.Db.Folder, "settings.dranerel");
            string before = File.ReadAllText(settings);
            using (var dlg = new AboutDlg())
            {
                dlg.Shown += (s, e) => Field<Button>(dlg, "btnClose").PerformClick();
                dlg.ShowDialog();
                string[] rows = Field<ListBox>(dlg, "lstInfo").Items.Cast<object>().Select(x => x.ToString()).ToArray();
                Assert.Contains(rows, r => r.Contains("SPC MANAGER"));
                Assert.Contains(rows, r => r.StartsWith("Data Provider") || r.Contains("MySQL"));
                Assert.DoesNotContain(rows, r => r == JalleRio.Properties.Resources.Demo);
            }
            Assert.False(JalleRio.Main.License.IsDemoMode);
            Assert.Equal("", JalleRio.Main.License.SerialNumber);
            Assert.Equal(before, File.ReadAllText(settings));
            // Showing About registers no active user.
            Assert.Equal(0, JalleRio.Main.UserCount().GetActive(true).Rows.Count);
        }
    }
}
