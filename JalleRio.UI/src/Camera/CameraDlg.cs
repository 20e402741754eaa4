/*
 * Shows a live webcam preview across the whole dialog and lets the user take one still frame from
 * it. When the dialog is shown it starts capture on the camera index saved in settings. It closes
 * at once if no device exists, and hides the switch button if there is exactly one. The switch
 * button moves to the next device, wrapping back to 0. Capture stores the current frame for
 * GetImage and closes with OK. Closing stops capture and saves the index only if capture was
 * running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using WebEye.Controls.WinForms.WebCameraControl;
using System.Drawing;

namespace JalleRio.Camera
{
    public partial class CameraDlg : Form
    {
        WebCameraControl cameraControl;
        /// <summary>
        /// Stays null unless capture succeeded, so GetImage returns null after Cancel or when no
        /// camera was found.
        /// </summary>
        private Bitmap _result = null;
        /// <summary>
        /// Index into the device list as enumerated by the latest TryStartCapture; written back to
        /// settings when the dialog closes.
        /// </summary>
        private int cameraIdx = 0;

        public CameraDlg()
        {
            InitializeComponent();
            // The camera control is added after the designer buttons, so it sits behind them in
            // the z-order and the buttons stay visible on top of the filled preview.
            cameraControl = new WebCameraControl();
            cameraControl.Dock = DockStyle.Fill;
            this.Controls.Add(cameraControl);

        }

        public Bitmap GetImage()
        {
            return _result;
        }

        private void BarcodeScannerDlg_Shown(object sender, EventArgs e)
        {
            // The return value is the device count: 0 closes the dialog, and 1 leaves nothing to
            // switch to.
            int retval = TryStartCapture(true);
            if (retval == 0)
            {
                DRANERELMsg.Show("No cameras found on this device.");
                Close();
            }
            else if (retval == 1) // single camera, disable switch camera option
            {
                switchCameraBtn.Visible = false;
            }
        }

        /// <summary>
        /// Stops any running capture, re-enumerates the devices and picks either the saved index or
        /// the next one; an out-of-range index becomes 0 (with 2 cameras, index 1 plus a switch
        /// gives 2, which wraps to 0, and a saved index of 3 also gives 0). When the count is 0, no
        /// capture is started.
        /// </summary>
        private int TryStartCapture(bool usedSavedIndex)
        {
            TryStopCapture();

            List<WebCameraId> cameras = cameraControl.GetVideoCaptureDevices().ToList();
            if (cameras.Count > 0)
            {
                if (usedSavedIndex)
                {
                    cameraIdx = Properties.Settings.Default.LastCameraIdx;
                }
                else
                {
                    cameraIdx++;
                }

                if (cameraIdx >= cameras.Count || cameraIdx < 0)
                {
                    cameraIdx = 0;
                }

                cameraControl.StartCapture(cameras[cameraIdx]);
            }

            return cameras.Count;
        }

        private void cancelButton_ButtonClicked(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void CameraDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The index is saved only if capture was still running, so a dialog that found no
            // camera leaves the stored setting unchanged.
            if (TryStopCapture())
            {
                Properties.Settings.Default.LastCameraIdx = cameraIdx;
                Properties.Settings.Default.Save();
            }
        }

        private bool TryStopCapture()
        {
            if (cameraControl.IsCapturing)
            {
                cameraControl.StopCapture();
                return true;
            }

            return false;
        }

        private void switchCameraBtn_ButtonClicked(object sender, EventArgs e)
        {
            TryStartCapture(false);
        }

        private void captureBtn_ButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // Clicks while nothing is being captured are ignored; an exception while grabbing
                // the frame is caught, so the dialog stays open with no result.
                if (!cameraControl.IsCapturing)
                    return;

                Bitmap img = cameraControl.GetCurrentImage();
                _result = img;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
