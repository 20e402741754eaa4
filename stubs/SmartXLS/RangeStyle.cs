// Stands in for SmartXLS.RangeStyle: the font, border, rotation and number format of a range
// of cells in a SmartXLS workbook.
namespace SmartXLS
{
    public class RangeStyle
    {
        public const short OrientationNone = 0;
        public const short OrientationClockwise = 1;
        public const short OrientationCounterClockwise = 2;

        /// <summary>Font size in twips.</summary>
        public int FontSize { get; set; } = 200;
        public bool FontBold { get; set; }
        public bool FontItalic { get; set; }
        /// <summary>Font colour as ARGB.</summary>
        public int FontColor { get; set; } = unchecked((int)0xFF000000);
        public short Orientation { get; set; } = OrientationNone;

        public short TopBorder { get; set; }
        public int TopBorderColor { get; set; }
        public short BottomBorder { get; set; }
        public int BottomBorderColor { get; set; }
        public short LeftBorder { get; set; }
        public int LeftBorderColor { get; set; }
        public short RightBorder { get; set; }
        public int RightBorderColor { get; set; }

        /// <summary>Number format; "General" when none is set.</summary>
        public string CustomFormat { get; set; } = "General";

        internal RangeStyle Clone()
        {
            return (RangeStyle)MemberwiseClone();
        }
    }
}
