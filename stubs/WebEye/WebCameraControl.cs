// Stands in for the WebEye WebCameraControl (WebEye.Controls.WinForms.WebCameraControl): a
// WinForms control that shows and grabs frames from a DirectShow video capture device. This
// build has no DirectShow, so the control finds no capture device and never captures.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WebEye.Controls.WinForms.WebCameraControl
{
    /// <summary>
    /// Identifies one video capture device.
    /// </summary>
    public sealed class WebCameraId
    {
        private WebCameraId()
        {
        }
    }

    public class WebCameraControl : UserControl
    {
        public bool IsCapturing { get; private set; }

        /// <summary>
        /// The video capture devices present; there are none here.
        /// </summary>
        public IEnumerable<WebCameraId> GetVideoCaptureDevices()
        {
            return new WebCameraId[0];
        }

        public void StartCapture(WebCameraId camera)
        {
            throw new InvalidOperationException("No video capture device is available.");
        }

        public void StopCapture()
        {
            IsCapturing = false;
        }

        public Bitmap GetCurrentImage()
        {
            throw new InvalidOperationException("The control is not capturing.");
        }
    }
}
