/*
 * Edits an RS232DeviceProfile in place. Load pushes the profile's values into the serial setup
 * editor and the controls while the loading flag is set, and each change handler writes its
 * control straight back into the profile once loading is off. The test button runs an
 * RS232EngineDebug on the profile, either directly or on a worker task behind a debugger form,
 * then shows the result and re-enables the control. Save writes to storage only when the profile's
 * JSON differs from the stored JSON and the user agrees.
 */
using System;
using System.Windows.Forms;

using System.Threading;
using System.Threading.Tasks;

using JalleRio;
using JalleRio.Scripting;
using JalleRio.Scripting.Generation;
using JalleRio.Scripting.Engines;

using NLog;

using System.IO.Ports;

namespace JalleRio.Retrieval
{
    public partial class EditRS232ProfileControl : UserControl
    {
        /// <summary>
        /// The object being edited. Handlers change it directly, so Load must set it before any
        /// handler runs outside loading.
        /// </summary>
        private RS232DeviceProfile profile;
        /// <summary>
        /// True while Load fills the controls, so the change events those assignments raise do not
        /// copy values back into the profile.
        /// </summary>
        private bool loading=false;

        public EditRS232ProfileControl()
        {
            InitializeComponent();
            codeBox.InitCodeCompletion(RS232Engine.GetTypes(), "HC");
            // Starts disabled. In this class only showResult sets Enabled back to true, and Save
            // does nothing while the control is disabled.
            this.Enabled = false;
        }

        public EditRS232ProfileControl(RS232DeviceProfile profile)
            : this()
        {
            Load(profile);
        }

        public void Load(RS232DeviceProfile profile)
        {
            loading = true;

            this.profile = profile;

            serialSetupEditor.Load(profile);

            // Still true here so that UpdateMode's radio changes, and the field assignments below,
            // are ignored by their handlers.
            loading = true;
            UpdateMode();
            promptBox.Text = profile.Message;
            codeBox.Text = profile.CustomCode;
            // WriteTo is shown escaped. writeToDeviceBox_TextChanged unescapes edits, so the
            // stored value keeps its raw characters.
            writeToDeviceBox.Text = GenHelpers.EscapeCharacters(profile.WriteTo);
            // NumericUpDown throws if Value is outside Minimum to Maximum. No range is set, so the
            // defaults of 0 to 100 apply.
            columnIndexBox.Value = profile.ColIndex;

            // A null or single-space SplitOn shows as Space. Any other value shows as Comma, but
            // the profile is not changed until the user picks an item.
            if (profile.SplitOn == null || profile.SplitOn == " ")
            {
                splitOnCmbo.SelectedIndex = 0;
            }
            else
            {
                splitOnCmbo.SelectedIndex = 1;
            }

            clearBufferChk.Checked = profile.ClearBuffer;
            allowKeyboardChk.Checked = profile.AllowKeyboardInput;

            loading = false;
        }

        public void Save()
        {
            saveBtn_Click(null, null);
        }

        #region Event Handlers

        private void UpdateMode()
        {
            // Keeps the radio buttons and the config tab in line with UseCustomCode. Tab 1 holds
            // the code editor.
            if (profile.UseCustomCode)
            {
                advancedProfileModeRdo.Checked = true;
                profileConfigTabControl.SelectedIndex = 1;
            }
            else
            {
                normalProfileModeRdo.Checked = true;
                profileConfigTabControl.SelectedIndex = 0;
            }
        }

        private void profileModeRdo_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                // Both radio buttons raise CheckedChanged on a switch. Each call reads
                // advancedProfileModeRdo, so both calls store the same value.
                profile.UseCustomCode = advancedProfileModeRdo.Checked;
                UpdateMode();
            }
        }

        private void columnIndexBox_ValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                profile.ColIndex = (int)columnIndexBox.Value;
            }
        }

        #endregion

        public void CloseConnections()
        {
            serialSetupEditor.TryCloseConnection();
        }

        #region Event handlers

        private void testBtn_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            serialSetupEditor.TryCloseConnection();

            // Copies the code box into the profile so the test runs the unsaved code.
            profile.CustomCode = codeBox.Text;

            RS232EngineDebug rs232eng = new RS232EngineDebug(Main.GenerateHSIMain(null));

            if (showDebuggerChk.Checked)
            {
                // Holds the worker until the debugger form exists, so its finally block can find
                // the form and close it.
                ManualResetEvent mre = new ManualResetEvent(false);

                Scripting.Base.DebuggerForm debugger = null;

                // Guards debugger between the worker's finally block and the UI thread clearing it
                // after ShowDialog returns. This way the worker only closes a form that is still
                // set.
                object lockObj = new object();

                Task task = Task.Factory.StartNew(() =>
                {
                    mre.WaitOne();
                    try
                    {
                        rs232eng.Execute(profile);
                    }
                    finally
                    {
                        lock (lockObj)
                        {

                            if (debugger != null)
                            {
                                // Execute runs on a worker thread, so the form must be closed
                                // through BeginInvoke on its own UI thread. Closing it ends ShowDialog.
                                var form = debugger;
                                form.BeginInvoke(new MethodInvoker(() => { form.Close(); }));
                            }
                        }

                    }
                });

                // The debugger shows the serial setup code followed by the device profile code.
                var codeGenerated = ActionGenerator.GenSerialSetupCode(profile, true);
                codeGenerated += ActionGenerator.GenDeviceProfileCode(profile, true);

                debugger = Scripting.Base.DebuggerForm.InlineDebuger(rs232eng, codeGenerated);
                debugger.TopMost = true;

                mre.Set();

                debugger.ShowDialog();

                lock (lockObj)
                {
                    debugger = null;
                }

                // A debugger closed early no longer halts the engine; a halt it left is released,
                // and the result is shown on this thread once the read has finished.
                rs232eng.Debugger.ResetEvent.Set();
                // The continuation is scheduled on the UI thread's context, so showResult can
                // update the controls.
                task.ContinueWith(t => showResult(rs232eng), TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // Without the debugger, the read runs synchronously on the UI thread.
                rs232eng.Execute(profile);
                showResult(rs232eng);
            }
        }

        private void showResult(RS232EngineDebug rs232eng)
        {
            // A null result leaves the previous text in resultBox.
            double? res = rs232eng.GetResult();

            if (res.HasValue)
            {
                resultBox.Text = res.ToString();
            }
             
            this.Enabled = true;
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (this.Enabled == false) { return; }
            profile.CustomCode = codeBox.Text;
            // Only a JSON difference from the stored profile of the same name leads to the prompt.
            // A Yes saves under that name.
            if (RS232DeviceProfile.Writer.ToJson(profile) != RS232DeviceProfile.Reader.GetJson(Main.ADO(), Main.Config(), profile.ProfileName))
            {
                if (HSIMsg.Show("Would you like to save your changes to this profile?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    RS232DeviceProfile.Writer.Save(Main.ADO(), Main.Config(), Main.User(), profile.ProfileName, profile);
                }
            }
        }

        private void promptBox_TextChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                profile.Message = promptBox.Text;
            }
        }

        private void writeToDeviceBox_TextChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                profile.WriteTo = GenHelpers.UnEscapeCharacters(writeToDeviceBox.Text);
            }
        }

        private void splitOnCmbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                // Index 0 is Space and stores a single space. Any other index stores a comma.
                if (splitOnCmbo.SelectedIndex == 0)
                {
                    profile.SplitOn = " ";
                }
                else
                {
                    profile.SplitOn = ",";
                }
            }
        }

        private void clearBufferChk_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                profile.ClearBuffer = clearBufferChk.Checked;
            }
        }

        private void allowKeyboardChk_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                profile.AllowKeyboardInput = allowKeyboardChk.Checked;
            }
        }

        #endregion
    }
}
