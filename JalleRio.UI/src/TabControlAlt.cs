/*
 * Extends TabControl so its tab strip can be hidden at run time by answering the layout-adjust
 * message itself.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace JalleRio
{
    public class TabControlAlt : TabControl
    {

        private bool tabsVisible = true;

        [DefaultValue(true)]
        public bool TabsVisible
        {
            get
            {
                return tabsVisible;
            }
            set
            {
                if (tabsVisible == value) return;
                tabsVisible = value;
                // Recreating the handle makes the control lay itself out again, so the new setting
                // takes effect at once.
                RecreateHandle();
            }
        }

        /// <summary>
        /// The message is trapped only when tabs are hidden and not in design mode, so tabs stay
        /// visible in the designer.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Hide tabs by trapping the TCM_ADJUSTRECT message
            if (m.Msg == 0x1328 && !tabsVisible && !DesignMode) m.Result = (System.IntPtr)1;
            else base.WndProc(ref m);
        }
    }
}
