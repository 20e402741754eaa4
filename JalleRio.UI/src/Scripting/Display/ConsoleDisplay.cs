using System;
using System.Text;
using System.Windows.Forms;
using JalleRio.Scripting.Base;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// Runtime console of a script form: shows what the script prints, as the engine's console
    /// ticker hands it over.
    /// </summary>
    public class ConsoleDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        private PyConsole console;
        private readonly StringBuilder pending = new StringBuilder();

        public ConsoleDisplay()
        {
            InitializeComponent();
        }

        public ConsoleDisplay(PyConsole console)
            : this()
        {
            this.console = console;
            console.Ticker.TextUpdate += Ticker_TextUpdate;
        }

        /// <summary>
        /// Runs on the ticker's timer thread, so the text is handed to the UI thread. Text that
        /// arrives before the control has a window (a console on a tab not yet shown) is kept
        /// until the window exists; text after the control is gone is dropped.
        /// </summary>
        private void Ticker_TextUpdate(string text)
        {
            lock (pending)
            {
                if (IsDisposed)
                    return;
                if (!IsHandleCreated)
                {
                    pending.Append(text);
                    return;
                }
            }
            try
            {
                BeginInvoke(new MethodInvoker(() => Append(text)));
            }
            catch (InvalidOperationException)
            {
                // The window was destroyed between the check and the call.
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            string text;
            lock (pending)
            {
                text = pending.ToString();
                pending.Clear();
            }
            if (text.Length > 0)
                Append(text);
        }

        private void Append(string text)
        {
            // Past 100000 characters the box is cleared first, so a script printing in a loop
            // cannot grow it without bound.
            if (outputBox.TextLength > 100000)
                outputBox.Clear();
            outputBox.AppendText(text.Replace("\r\n", "\n").Replace("\n", "\r\n"));
            outputBox.SelectionStart = outputBox.TextLength;
            outputBox.ScrollToCaret();
        }

        #region IContainerDisplay Members

        /// <summary>
        /// The console takes no input, so nothing is written back.
        /// </summary>
        public void UpdateContainer()
        {
        }

        public string GetError()
        {
            return null;
        }

        /// <summary>
        /// The console is built from the engine's console, not from a container, so there is none.
        /// </summary>
        public BaseContainer DispContainer
        {
            get { return null; }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private TextBox outputBox;

        /// <summary>
        /// Stops listening to the console, which outlives this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (console != null)
                    console.Ticker.TextUpdate -= Ticker_TextUpdate;
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.outputBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // outputBox
            // 
            this.outputBox.BackColor = System.Drawing.Color.Black;
            this.outputBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outputBox.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.outputBox.ForeColor = System.Drawing.Color.LightGray;
            this.outputBox.Location = new System.Drawing.Point(0, 0);
            this.outputBox.Multiline = true;
            this.outputBox.Name = "outputBox";
            this.outputBox.ReadOnly = true;
            this.outputBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.outputBox.Size = new System.Drawing.Size(309, 204);
            this.outputBox.TabIndex = 0;
            // 
            // ConsoleDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.outputBox);
            this.Name = "ConsoleDisplay";
            this.Size = new System.Drawing.Size(309, 204);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
