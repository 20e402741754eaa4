using System;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using JalleRio.Scripting.Display;
using Microsoft.Win32;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// One RS-232 port for scripts (serial[port]) and for the serial setup editor. Received text
    /// collects in a buffer until it is read. A reading ends at eolstring, or, in file mode, once
    /// the device has sent nothing for half a second.
    /// </summary>
    public class TempSerial : CommandBase
    {
        private const int quietMilliseconds = 500;
        private const int pollMilliseconds = 50;
        private const string portsKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Ports";

        private readonly DisplayCmd disp;
        private readonly Action<string> handleError;
        private readonly object bufferLock = new object();
        private readonly StringBuilder buffer = new StringBuilder();
        private DateTime lastReceived = DateTime.MinValue;
        private SerialPort port;

        /// <summary>
        /// For scripts: errors go to the script, the reading status to disp.
        /// </summary>
        public TempSerial(DEState state, DisplayCmd disp) : base(state)
        {
            this.disp = disp;
        }

        /// <summary>
        /// Without a script: errors go to handleError.
        /// </summary>
        public TempSerial(Action<string> handleError) : base(null)
        {
            this.handleError = handleError;
        }

        public int portnumber { get; set; } = 1;
        public int baudrate { get; set; } = 9600;
        /// <summary>N, E, O, M or S (or the full name).</summary>
        public string parity { get; set; } = "N";
        public int databits { get; set; } = 8;
        /// <summary>1, 1.5 or 2.</summary>
        public double stopbits { get; set; } = 1;
        /// <summary>A System.IO.Ports.Handshake name: None, XOnXOff, RequestToSend, RequestToSendXOnXOff.</summary>
        public string handshake { get; set; } = "None";
        public string eolstring { get; set; } = "\r";
        public bool filemode { get; set; }
        /// <summary>Shown to the operator while readcolumn waits.</summary>
        public string message { get; set; }
        /// <summary>Lets the operator type the reading while readcolumn waits.</summary>
        public bool allowkeyboard { get; set; }

        public bool isopen { get { return port != null && port.IsOpen; } }

        /// <summary>
        /// Takes speed, parity, data bits, stop bits and flow control from the Windows defaults of
        /// this port (value "COMn:" under HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Ports,
        /// for example "9600,n,8,1,x"). Settings the port has no default for are kept.
        /// </summary>
        public void readsysdefaults()
        {
            string mode = null;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(portsKey))
                {
                    if (key != null)
                    {
                        mode = key.GetValue("COM" + portnumber + ":") as string;
                    }
                }
            }
            catch (Exception ex)
            {
                error(ex.Message);
                return;
            }
            if (string.IsNullOrEmpty(mode))
            {
                return;
            }

            string[] parts = mode.Split(',');
            int number;
            double dbl;
            if (parts.Length > 0 && int.TryParse(parts[0].Trim(), out number)) baudrate = number;
            if (parts.Length > 1 && parts[1].Trim().Length > 0) parity = parts[1].Trim().ToUpper();
            if (parts.Length > 2 && int.TryParse(parts[2].Trim(), out number)) databits = number;
            if (parts.Length > 3 && double.TryParse(parts[3].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out dbl)) stopbits = dbl;
            string flow = parts.Length > 4 ? parts[4].Trim().ToLower() : string.Empty;
            handshake = flow == "x" ? Handshake.XOnXOff.ToString() : flow == "p" ? Handshake.RequestToSend.ToString() : Handshake.None.ToString();
        }

        public bool open()
        {
            return open(0);
        }

        /// <summary>
        /// Opens the port with the current settings and then waits delay milliseconds for the
        /// device. An open port is closed first.
        /// </summary>
        public bool open(int delay)
        {
            close();
            try
            {
                SerialPort newPort = new SerialPort("COM" + portnumber, baudrate, toParity(parity), databits, toStopBits(stopbits));
                newPort.Handshake = (Handshake)Enum.Parse(typeof(Handshake), handshake, true);
                newPort.DataReceived += dataReceived;
                newPort.Open();
                port = newPort;
            }
            catch (Exception ex)
            {
                error(ex.Message);
                return false;
            }
            if (delay > 0)
            {
                Thread.Sleep(delay);
            }
            return true;
        }

        public void close()
        {
            SerialPort old = port;
            port = null;
            if (old != null)
            {
                try
                {
                    old.DataReceived -= dataReceived;
                    if (old.IsOpen)
                    {
                        old.Close();
                    }
                    old.Dispose();
                }
                catch (Exception ex)
                {
                    error(ex.Message);
                }
            }
        }

        public void write(string text)
        {
            if (!isopen)
            {
                error("Serial port COM" + portnumber + " is not open.");
                return;
            }
            try
            {
                port.Write(text);
            }
            catch (Exception ex)
            {
                error(ex.Message);
            }
        }

        /// <summary>
        /// Everything received and not yet read.
        /// </summary>
        public string readall()
        {
            lock (bufferLock)
            {
                string text = buffer.ToString();
                buffer.Clear();
                return text;
            }
        }

        /// <summary>
        /// Discards what was received and not yet read.
        /// </summary>
        public void clearbuffer()
        {
            lock (bufferLock)
            {
                buffer.Clear();
            }
            if (isopen)
            {
                port.DiscardInBuffer();
            }
        }

        /// <summary>
        /// Reads one reading, splits it on spliton and returns the trimmed part at column (from
        /// 0), or None when the column is missing or nothing was read. With wait the call waits for
        /// a reading, otherwise it only takes one already received. With showstatus the operator
        /// sees message and can cancel, or, when allowkeyboard is set, type the reading.
        /// </summary>
        public string readcolumn(int column, string spliton, bool wait, bool showstatus)
        {
            if (!isopen)
            {
                error("Serial port COM" + portnumber + " is not open.");
                return null;
            }

            bool cancelled = false;
            SerialStatusRequest status = null;
            if (showstatus && disp != null)
            {
                status = new SerialStatusRequest(() => cancelled = true, allowkeyboard);
                status.Message = message;
                disp.SendRequest(status);
            }

            string reading = null;
            try
            {
                while (true)
                {
                    if (status != null && status.KBMode && !string.IsNullOrEmpty(status.KBInput))
                    {
                        reading = status.KBInput;
                        break;
                    }
                    reading = takeReading();
                    if (reading != null || !wait || cancelled || !isopen)
                    {
                        break;
                    }
                    Thread.Sleep(pollMilliseconds);
                }
            }
            finally
            {
                if (status != null)
                {
                    status.SignalFinished();
                }
            }

            if (reading == null)
            {
                return null;
            }
            string[] columns = string.IsNullOrEmpty(spliton)
                ? new[] { reading }
                : reading.Split(new[] { spliton }, StringSplitOptions.RemoveEmptyEntries);
            return column >= 0 && column < columns.Length ? columns[column].Trim() : null;
        }

        /// <summary>
        /// The port is released when the script ends.
        /// </summary>
        internal override void Cleanup()
        {
            close();
        }

        /// <summary>
        /// Removes one complete reading from the buffer, without its line end, or returns null.
        /// </summary>
        private string takeReading()
        {
            lock (bufferLock)
            {
                string text = buffer.ToString();
                if (filemode)
                {
                    if (text.Length == 0 || (DateTime.Now - lastReceived).TotalMilliseconds < quietMilliseconds)
                    {
                        return null;
                    }
                    buffer.Clear();
                    return text;
                }
                int end = string.IsNullOrEmpty(eolstring) ? -1 : text.IndexOf(eolstring, StringComparison.Ordinal);
                if (end < 0)
                {
                    return null;
                }
                buffer.Remove(0, end + eolstring.Length);
                return text.Substring(0, end);
            }
        }

        private void dataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                string text = ((SerialPort)sender).ReadExisting();
                lock (bufferLock)
                {
                    buffer.Append(text);
                    lastReceived = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, "Serial port read failed");
            }
        }

        private void error(string text)
        {
            if (handleError != null)
            {
                handleError(text);
            }
            else
            {
                WriteError(text);
            }
        }

        private static Parity toParity(string value)
        {
            switch ((value ?? "N").Trim().ToUpper().FirstOrDefault())
            {
                case 'E': return Parity.Even;
                case 'O': return Parity.Odd;
                case 'M': return Parity.Mark;
                case 'S': return Parity.Space;
                default: return Parity.None;
            }
        }

        private static StopBits toStopBits(double value)
        {
            if (value == 0) return StopBits.None;
            if (value == 1.5) return StopBits.OnePointFive;
            if (value == 2) return StopBits.Two;
            return StopBits.One;
        }
    }
}
