using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Small status symbol placed next to a field: an information, warning or error icon with an
    /// optional tooltip, or a turning loading indicator. Show() makes it visible with a symbol,
    /// Hide() removes it.
    /// </summary>
    public class IconDisplay : Control
    {
        public enum SymbolType
        {
            Information,
            Warning,
            Error,
            Loading
        }

        private readonly ToolTip toolTip = new ToolTip();
        private readonly Timer spinTimer = new Timer();
        private SymbolType symbol = SymbolType.Information;
        private int spinAngle = 0;

        public IconDisplay()
        {
            // SupportsTransparentBackColor must be set before BackColor becomes Transparent, or
            // that assignment throws. Double buffering keeps the spinner from flickering on each
            // timer repaint.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
            BackColor = Color.Transparent;
            TabStop = false;
            // 80 ms per tick at 30° per tick gives a full turn in 12 ticks, about 0.96 s.
            spinTimer.Interval = 80;
            spinTimer.Tick += spinTimer_Tick;
        }

        /// <summary>
        /// Shows the symbol without a tooltip.
        /// </summary>
        public void Show(SymbolType type)
        {
            Show(type, null);
        }

        /// <summary>
        /// Shows the symbol; the tooltip text is shown when the mouse rests on it.
        /// </summary>
        public void Show(SymbolType type, string tooltip)
        {
            symbol = type;
            // A null tooltip becomes empty text, which clears any tooltip left from an earlier
            // Show.
            toolTip.SetToolTip(this, tooltip ?? string.Empty);
            Visible = true;
            // Setting Visible raises OnVisibleChanged only on a real change, so an already visible
            // icon needs this call. Otherwise switching Loading to Error would leave the timer
            // running.
            UpdateTimer();
            Invalidate();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            UpdateTimer();
            base.OnVisibleChanged(e);
        }

        private void UpdateTimer()
        {
            // The timer runs only while the icon is visible and loading. Hiding it stops the
            // ticks.
            spinTimer.Enabled = Visible && symbol == SymbolType.Loading;
        }

        private void spinTimer_Tick(object sender, EventArgs e)
        {
            // The angle stays in 0..330, in steps of 30.
            spinAngle = (spinAngle + 30) % 360;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int side = Math.Min(ClientSize.Width, ClientSize.Height);
            if (side < 4)
            {
                return;
            }
            // The symbol is drawn in the largest centred square. For example, a 20×16 client area
            // gives side 16 and a box at (2, 0).
            Rectangle box = new Rectangle((ClientSize.Width - side) / 2, (ClientSize.Height - side) / 2, side, side);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            switch (symbol)
            {
                case SymbolType.Information:
                    e.Graphics.DrawIcon(SystemIcons.Information, box);
                    break;
                case SymbolType.Warning:
                    e.Graphics.DrawIcon(SystemIcons.Warning, box);
                    break;
                case SymbolType.Error:
                    e.Graphics.DrawIcon(SystemIcons.Error, box);
                    break;
                case SymbolType.Loading:
                    // Twelve spokes; the one at spinAngle is darkest and the rest fade behind it.
                    float radius = side / 2f;
                    PointF centre = new PointF(box.Left + radius, box.Top + radius);
                    using (Pen pen = new Pen(Color.SteelBlue, Math.Max(2f, side / 10f)))
                    {
                        pen.StartCap = LineCap.Round;
                        pen.EndCap = LineCap.Round;
                        for (int i = 0; i < 12; i++)
                        {
                            // Spoke i trails the lead spoke by i × 30°.
                            double angle = (spinAngle - i * 30) * Math.PI / 180.0;
                            // Alpha falls from 255 on the lead spoke to 255 − 11 × 18 = 57 on the
                            // last one.
                            pen.Color = Color.FromArgb(255 - i * 18, Color.SteelBlue);
                            e.Graphics.DrawLine(pen,
                                centre.X + (float)Math.Cos(angle) * radius * 0.45f, centre.Y + (float)Math.Sin(angle) * radius * 0.45f,
                                centre.X + (float)Math.Cos(angle) * radius * 0.85f, centre.Y + (float)Math.Sin(angle) * radius * 0.85f);
                        }
                    }
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                spinTimer.Dispose();
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
