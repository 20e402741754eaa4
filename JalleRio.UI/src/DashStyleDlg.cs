using System.Drawing.Drawing2D;

namespace JalleRio
{
    /// <summary>
    /// Picks a line dash style from a DashStyleListBox, which draws a sample of each style.
    /// </summary>
    public class DashStyleDlg : StyleListDlg
    {
        private readonly DashStyleListBox lstDashStyle;

        public DashStyleDlg() : this(new DashStyleListBox()) { }

        private DashStyleDlg(DashStyleListBox list) : base(list, "DashStyleDlg", "Line Style")
        {
            lstDashStyle = list;
        }

        /// <summary>
        /// The selected dash style. Set it before showing to preselect; an unlisted style selects Solid.
        /// </summary>
        public DashStyle DashStyle
        {
            get { return lstDashStyle.DashStyle; }
            set { lstDashStyle.DashStyle = value; }
        }
    }
}
