/*
 * Edits a SerialSetup through a user control and lets the user test a serial port with those
 * settings. Load binds the object and SetupUI copies its values into the controls. Each control's
 * change handler then writes its value back to the same object. The connect button builds a
 * TempSerial from the current settings, and a 250 ms timer polls it to show incoming text. lockObj
 * guards conn across the timer, the connect and disconnect paths and handle destruction.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using JalleRio.Scripting.Commands;

namespace JalleRio.Scripting.Design
{
    public partial class SerialSetupEditor : UserControl
    {
        //creating object to lock for thread safety when accessing global  
        //resources.
        private Object lockObj = new Object();

        /// <summary>
        /// Polls the open connection for received data; it is created and started by Load.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Test connection; it is null until Connect is first clicked and is replaced on each new
        /// connect.
        /// </summary>
        private TempSerial conn;
        /// <summary>
        /// Settings object being edited. The change handlers dereference it, so Load must run
        /// before the user edits any control.
        /// </summary>
        private SerialSetup serial;
        /// <summary>
        /// Set while a handler writes back to serial, so any control event raised during that write
        /// is ignored.
        /// </summary>
        private bool disableEvents = false;

        public SerialSetupEditor()
        {
            InitializeComponent();
        }

        public SerialSetupEditor(SerialSetup ss)
            : this()
        {
            Load(ss);
        }

        /// <summary>
        /// Each call stores the object, refreshes the controls and creates and starts another
        /// timer. It also subscribes to HandleDestroyed again.
        /// </summary>
        public void Load(SerialSetup ss)
        {
            serial = ss;
            SetupUI();

            timer = new Timer();
            timer.Interval = 250;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();

            this.HandleDestroyed += new EventHandler(SerialSetupEditor_HandleDestroyed);
        }

        /// <summary>
        /// Closes any open test connection when the control's window handle goes away, so the port
        /// is released with the editor.
        /// </summary>
        private void SerialSetupEditor_HandleDestroyed(object sender, EventArgs e)
        {
            lock (lockObj)
            {
                if (conn != null && conn.isopen)
                {
                    conn.close();
                }
            }
        }

        /// <summary>
        /// The Windows Forms timer ticks on the UI thread, so incomingBox can be updated directly
        /// here.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            lock (lockObj)
            {
                if (conn != null && conn.isopen)
                {
                    string msg = conn.readall();
                    if (!string.IsNullOrEmpty(msg))
                    {
                        for (int i = 0; i < msg.Length; ++i)
                        {
                            // Control characters other than CR, LF, FF and tab are shown as hex.
                            // For example, a character with code 1 appends " 0x1 ".
                            if (msg[i] < ' ' && msg[i] != '\r' && msg[i] != '\n' && msg[i] != '\f' && msg[i] != '\t')
                            {
                                incomingBox.Text += string.Format(" 0x{0:X} ", (int)msg[i]);
                            }
                            else
                            {
                                // CR, LF, FF and tab first get a visible escape and are then
                                // appended as well. For example, "OK\r\n" shows as OK\r\n and
                                // still breaks the line.
                                if (msg[i] == '\r')
                                {
                                    incomingBox.Text += "\\r";
                                }
                                else if (msg[i] == '\n')
                                {
                                    incomingBox.Text += "\\n";
                                }
                                else if (msg[i] == '\f')
                                {
                                    incomingBox.Text += "\\f";
                                }
                                else if (msg[i] == '\t')
                                {
                                    incomingBox.Text += "\\t";
                                }
                                incomingBox.Text += msg[i].ToString();
                            }
                        }
                        // Moves the caret to the end and scrolls, so the newest data stays
                        // visible.
                        incomingBox.SelectionStart = incomingBox.Text.Length;
                        incomingBox.ScrollToCaret();
                    }
                }
            }
        }

        /// <summary>
        /// disableEvents is false here, so each assignment can fire its handler and write the same
        /// value back to serial. A value outside a NumericUpDown's range makes the assignment
        /// throw.
        /// </summary>
        private void SetupUI()
        {
            openDelayBox.Value = serial.Delay;
            portNumBox.Value = serial.PortNumber;
            useDefaultsChkBox.Checked = serial.UseSystemDefaults;
            fileModeChk.Checked = serial.FileMode;
            configGrp.Enabled = !serial.UseSystemDefaults;
            baudRateBox.Value = serial.BaudRate;
            dataBitsBox.Value = serial.DataBits;
            switch (serial.Parity)
            {
                case "E": evenParityRdo.Checked = true; break;
                case "O": oddParityRdo.Checked = true; break;
                case "M": markParityRdo.Checked = true; break;
                case "S": spaceParityRdo.Checked = true; break;
                default: noneParityRdo.Checked = true; break;
            }
            switch (serial.StopBits)
            {
                case "1.5": onefiveSBRdo.Checked = true; break;
                case "2": twoSBRdo.Checked = true; break;
                // "1" shares the default case, so any unrecognised stop-bits text selects one stop
                // bit.
                case "1":
                default: oneSBRdo.Checked = true; break;
            }
            switch (serial.HandShake)
            {
                case "Xon": xonHandshakeRdo.Checked = true; break;
                case "Rts": rtsHandshakeRdo.Checked = true; break;
                case "RtsXon": rtsxonHandshakeRdo.Checked = true; break;
                default: noneHandshakeRdo.Checked = true; break;
            }
            switch (serial.EOLString)
            {
                case "\n": eolCmbo.SelectedIndex = 1; break;
                case "\r\n": eolCmbo.SelectedIndex = 2; break;
                case "\f": eolCmbo.SelectedIndex = 3; break;
                // Any unrecognised end-of-line string selects index 0, which the combo handler
                // saves as "\r".
                default: eolCmbo.SelectedIndex = 0; break;
            }
        }

        private void portNumBox_ValueChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            disableEvents = true;
            serial.PortNumber = (int)portNumBox.Value;
            disableEvents = false;
        }

        private void useDefaultsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            disableEvents = true;
            serial.UseSystemDefaults = useDefaultsChkBox.Checked;
            configGrp.Enabled = !useDefaultsChkBox.Checked;
            disableEvents = false;
        }

        private void baudRateBox_ValueChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            disableEvents = true;
            serial.BaudRate = (int)baudRateBox.Value;
            disableEvents = false;
        }

        private void dataBitsBox_ValueChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            disableEvents = true;
            serial.DataBits = (int)dataBitsBox.Value;
            disableEvents = false;
        }

        private void parityRdo_CheckChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            disableEvents = true;
            // The handler checks every button instead of using sender, so the stored value comes
            // from whichever button in the group is checked. If none is checked, serial.Parity is
            // left unchanged.
            if (noneParityRdo.Checked) serial.Parity = "N";
            else if (evenParityRdo.Checked) serial.Parity = "E";
            else if (oddParityRdo.Checked) serial.Parity = "O";
            else if (markParityRdo.Checked) serial.Parity = "M";
            else if (spaceParityRdo.Checked) serial.Parity = "S";
            disableEvents = false;
        }

        private void stopBit_CheckChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            disableEvents = true;
            // If no stop-bits button is checked, serial.StopBits is left unchanged.
            if (oneSBRdo.Checked) serial.StopBits = "1";
            else if (onefiveSBRdo.Checked) serial.StopBits = "1.5";
            else if (twoSBRdo.Checked) serial.StopBits = "2";
            disableEvents = false;
        }

        private void handshake_CheckChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            disableEvents = true;
            if (noneHandshakeRdo.Checked) serial.HandShake = "None";
            else if (xonHandshakeRdo.Checked) serial.HandShake = "Xon";
            else if (rtsHandshakeRdo.Checked) serial.HandShake = "Rts";
            else if (rtsxonHandshakeRdo.Checked) serial.HandShake = "RtsXon";
            disableEvents = false;
        }

        private void eolCmbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            disableEvents = true;
            // Indexes follow the order of the combo's items: 0 is CR, 1 is LF, 2 is CR LF and 3 is
            // FF.
            switch (eolCmbo.SelectedIndex)
            {
                case 1: serial.EOLString = "\n"; break;
                case 2: serial.EOLString = "\r\n"; break;
                case 3: serial.EOLString = "\f"; break;
                default: serial.EOLString = "\r"; break;
            }
            disableEvents = false;
        }

        private void fileModeChk_CheckedChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            disableEvents = true;
            serial.FileMode = fileModeChk.Checked;
            disableEvents = false;
        }

        /// <summary>
        /// The button toggles between disconnect and connect. TryCloseConnection returns true only
        /// when it closed an open port, and a new connection is built only when nothing was closed.
        /// </summary>
        private void connectBtn_Click(object sender, EventArgs e)
        {
            if (!TryCloseConnection())
            {
                lock (lockObj)
                {
                    incomingBox.Text = "";
                    conn = new TempSerial(handleError);
                    conn.filemode = serial.FileMode;
                    conn.portnumber = serial.PortNumber;
                    if (serial.UseSystemDefaults)
                    {
                        // With system defaults, the baud rate, data bits, parity, stop bits and
                        // handshake set in this editor are not applied.
                        conn.readsysdefaults();
                    }
                    else
                    {
                        conn.baudrate = serial.BaudRate;
                        conn.databits = serial.DataBits;
                        conn.parity = serial.Parity;
                        // Invariant culture makes "1.5" parse as 1.5 even where the local decimal
                        // separator is a comma.
                        conn.stopbits = double.Parse(serial.StopBits, CultureInfo.InvariantCulture);
                        conn.handshake = serial.HandShake;
                    }
                    conn.eolstring = serial.EOLString;
                    // If open fails, the button keeps its Connect text and the write controls stay
                    // disabled.
                    if (conn.open())
                    {
                        connectBtn.Text = "Disconnect";
                        writeTestBtn.Enabled = writeTestBox.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Public, so a host can close the test port, for example before saving or leaving the
        /// editor. It returns false when there was no open connection.
        /// </summary>
        public bool TryCloseConnection()
        {
            lock (lockObj)
            {
                if (conn != null && conn.isopen)
                {
                    conn.close();
                    connectBtn.Text = "Connect";
                    writeTestBtn.Enabled = writeTestBox.Enabled = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passed to TempSerial as its error callback. Invoke runs the append on the thread that
        /// owns the control.
        /// </summary>
        private void handleError(string message)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                incomingBox.Text += "\r\nError occurred: " + message + "\r\n";
            }));
        }

        private void writeTestBtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(writeTestBox.Text))
            {
                return;
            }

            string towrite = writeTestBox.Text;
            // Turns typed escape text into real characters. The two-character pair \r\n is
            // replaced first, so for example "AT\r\n" becomes AT followed by CR and LF.
            towrite = towrite.Replace("\\r\\n", "\r\n").Replace("\\r", "\r").Replace("\\n", "\n").Replace("\\f", "\f");
            writeTestBox.Text = "";
            // Runs after the escape replacements, so a typed double backslash becomes a single
            // backslash.
            towrite = towrite.Replace("\\\\", "\\");
            // writeTestBtn and writeTestBox are enabled only after a successful connect, which is
            // when conn is set.
            conn.write(towrite);
        }

        private void writeTestBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the text box sends its contents, just like clicking Test Write.
            if (e.KeyCode == Keys.Return)
            {
                writeTestBtn_Click(this, new EventArgs());
                e.Handled = true;
            }
        }

        /// <summary>
        /// The delay range is 0 to 5000 milliseconds, limited by openDelayBox.
        /// </summary>
        private void openDelayBox_ValueChanged(object sender, EventArgs e)
        {
            if (disableEvents) return;
            serial.Delay = (int)openDelayBox.Value;
        }
    }
}
