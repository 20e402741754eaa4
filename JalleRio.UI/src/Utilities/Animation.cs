/*
 * Plays Win32 AnimateWindow effects on WinForms controls and then toggles their visibility. Slide
 * and AnimateWithEffect turn a direction, or a random choice, into an angle in degrees. The
 * private Animate maps the effect and angle to flag bits, turns the angle around when hiding,
 * calls the native function on the control's handle and finally flips Visible.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace JalleRio.Utilities {
    /// <summary>
    /// Animation windows and Controls
    /// </summary>
    public static class Animation {
        public enum Effect { None = 0, Slide = 1, Roll = 2, Random = 3, Center = 4, Blend = 5 }
        public enum SlideDirection { Left = 1, Right, Up, Down }

        #region DLL Win API stuff
        private const int AW_CENTER = 0x10;
        private const int AW_HIDE = 0x10000;
        private const int AW_ACTIVATE = 0x20000;
        private const int AW_SLIDE = 0x40000;
        private const int AW_BLEND = 0x80000;

        [DllImport("user32.dll")]
        private static extern bool AnimateWindow(IntPtr handle, int msec, int flags);
        /// <summary>
        /// Eight direction flag sets, one per 45-degree sector. Animate picks the entry at (angle %
        /// 360) / 45, so angles 0–44 use index 0 and 180–224 use index 4.
        /// </summary>
        private static int[] dirmap = new int[] {
			1, 5, 4, 6, 2, 10, 8, 9
		};
        /// <summary>
        /// Indexed by the Effect value. None, Roll and Random add no effect bit, so they animate
        /// with direction bits alone.
        /// </summary>
        private static int[] effmap = new int[] {
			0,
			AW_SLIDE,
			0,
			0,
			AW_CENTER,
			AW_BLEND
		};
        #endregion WinAPI

        public static void Slide(Control ctl, int msec, SlideDirection direction) {
            int angle = 0;
            switch ( direction ) {
                case SlideDirection.Left: angle = 0; break;
                case SlideDirection.Right: angle = 180; break;
                case SlideDirection.Up: angle = 90; break;
                case SlideDirection.Down: angle = 270; break;
            }
            Animate(ctl, Effect.Slide, msec, angle);
        }

        public static void AnimateWithEffect(Control ctl, int msec, SlideDirection direction, Effect eff) {
            int angle = 0;
            // Random is resolved here to Slide or Roll with a random angle from 0 to 359, and the
            // direction argument is ignored.
            if ( eff == Effect.Random ) {
                Random rnd = new Random();
                eff = (Effect)(rnd.Next(1, 6) > 1 ? 1 : 2); //random slide effect in 80% of cases
                angle = rnd.Next(0, 360); //can be 0 
            }
            else {
                switch ( direction ) {
                    case SlideDirection.Left: angle = 0; break;
                    case SlideDirection.Right: angle = 180; break;
                    case SlideDirection.Up: angle = 90; break;
                    case SlideDirection.Down: angle = 270; break;
                }
            }
            Animate(ctl, eff, msec, angle);
        }

        /// <summary>
        /// Animate a control
        /// </summary>
        private static void Animate(Control ctl, Effect effect, int msec, int angle) {
            int flags = effmap[(int)effect];
            // A visible control is hidden, and its angle is turned by 180 so it leaves the way it
            // would enter. For example, Right gives 180, plus 180 is 360, which wraps to sector 0.
            if ( ctl.Visible ) {
                flags |= AW_HIDE;
                angle += 180;
            }
            else {
                // Showing a top-level window also activates it. A hidden child control with Blend
                // is rejected before the native call.
                if ( ctl.TopLevelControl == ctl ) flags |= AW_ACTIVATE;
                else if ( effect == Effect.Blend ) throw new ArgumentException();
            }
            flags |= dirmap[(angle % 360) / 45];
            bool ok = AnimateWindow(ctl.Handle, msec, flags);
            if ( !ok ) throw new Exception("Animation failed");
            // Reached only when AnimateWindow reported success, so Visible matches what the
            // animation showed.
            ctl.Visible = !ctl.Visible;
        }
    }
}
