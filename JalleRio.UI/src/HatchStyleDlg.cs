using System.Drawing.Drawing2D;

namespace JalleRio
{
    /// <summary>
    /// Picks a fill hatch style from a HatchStyleListBox, which draws a sample of each pattern.
    /// </summary>
    public class HatchStyleDlg : StyleListDlg
    {
        private readonly HatchStyleListBox lstHatchStyle;

        public HatchStyleDlg() : this(new HatchStyleListBox()) { }

        private HatchStyleDlg(HatchStyleListBox list) : base(list, "HatchStyleDlg", "Fill Pattern")
        {
            lstHatchStyle = list;
        }

        /// <summary>
        /// The selected hatch style. Set it before showing to preselect.
        /// </summary>
        public HatchStyle HatchStyle
        {
            get { return lstHatchStyle.HatchStyle; }
            set { lstHatchStyle.HatchStyle = value; }
        }
    }
}
