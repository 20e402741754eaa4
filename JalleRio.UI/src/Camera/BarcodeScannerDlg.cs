/*
 * Shows a live camera feed filling the form and polls it every 50 ms, decoding the current frame.
 * The first decoded text is stored and the form closes; Cancel closes it with a null result. The
 * caller reads GetBarcodeResult after the dialog closes. The camera index is kept in settings
 * between openings, and Switch Camera cycles through the devices.
 */
using JalleRio;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WebEye.Controls.WinForms.WebCameraControl;
using ZXing;

namespace JalleRio.Camera
{
	public partial class BarcodeScannerDlg : Form
	{
		private Timer timer = new Timer();
        private IBarcodeReader reader;
        private string _result;
        private WebCameraControl cameraControl;
        /// <summary>
        /// Index into the current device list, loaded from settings; it may be out of range if the
        /// devices changed, which NextCamera handles by wrapping to 0.
        /// </summary>
        int cameraIdx;
        public BarcodeScannerDlg()
		{
			InitializeComponent();
            reader = new ZXing.BarcodeReader();
            cameraControl = new WebCameraControl();
            cameraControl.Dock = DockStyle.Fill;
            Controls.Add(cameraControl);
            timer.Tick += Timer_Tick;
            timer.Interval = 50;
            cameraIdx = Properties.Settings.Default.LastCameraIdx;
        }

        public string GetBarcodeResult()
        {
            return _result;
        }

        private void BarcodeScannerDlg_Shown(object sender, EventArgs e)
        {
            // Starts the saved camera; the switch button is hidden when there is no camera or just
            // one.
            if (NextCamera(true))
            {
                List<WebCameraId> cameraIds = new List<WebCameraId>(cameraControl.GetVideoCaptureDevices());
                if (cameraIds.Count == 1)
                {
                    switchCameraBtn.Visible = false;
                }
            }
            else
            {
                switchCameraBtn.Visible = false;
            }
        }

        /// <summary>
        /// Stops any running capture first, then advances the index unless first is true and wraps
        /// it. For example, with 2 cameras, index 1 becomes 2 and then 0. With no devices it shows
        /// a message, closes the form and returns false.
        /// </summary>
        private bool NextCamera(bool first)
        {
            StopCapture();

            List<WebCameraId> cameraIds = new List<WebCameraId>(cameraControl.GetVideoCaptureDevices());
            if (cameraIds.Count == 0)
            {
                HSIMsg.Show("No cameras found on this device.");
                Close();
                return false;
            }

            if (!first)
            {
                cameraIdx++;
            }

            if (cameraIdx >= cameraIds.Count || cameraIdx < 0)
            {
                cameraIdx = 0;
            }

            cameraControl.StartCapture(cameraIds[cameraIdx]);

            timer.Start();
            return true;
        }
        /// <summary>
        /// Frames are skipped while not capturing, and each bitmap is disposed right after
        /// decoding. Any exception in a tick is ignored, and the next tick tries again.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!cameraControl.IsCapturing)
                {
                    return;
                }
                Bitmap bmp = cameraControl.GetCurrentImage();
                Result result;
                using (bmp)
                {
                    result = reader.Decode(bmp);
                }
                if (result != null)
                {
                    _result = result.Text;
                    Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears any result so the caller sees null after cancelling.
        /// </summary>
        private void highLightButton1_ButtonClicked(object sender, EventArgs e)
        {
            _result = null;
            Close();
        }

        /// <summary>
        /// The timer and capture are stopped before the control is disposed, then the current index
        /// is saved for the next opening.
        /// </summary>
        private void BarcodeScannerDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopCapture();
            cameraControl.Dispose();    // No items are being disposed until we do this.

            Properties.Settings.Default.LastCameraIdx = cameraIdx;
            Properties.Settings.Default.Save();
        }

        private void StopCapture()
        {
            if (timer.Enabled)
            {
                timer.Stop();
            }

            if (cameraControl.IsCapturing)
            {
                cameraControl.StopCapture();
            }
        }

        private void switchCameraBtn_ButtonClicked(object sender, EventArgs e)
        {
            NextCamera(false);
        }
    }
}
