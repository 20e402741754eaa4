/*
 * Wraps a SolidBrush together with a stored color taken from the brush whenever the brush is set.
 * Setting BrushColor changes only the stored color, not the brush.
 */
namespace SelroVo
{
    public class QBrush
    {
        private System.Drawing.SolidBrush thebrush;
        private System.Drawing.Color brushcolor;

        public QBrush(System.Drawing.SolidBrush brush)
        {
            thebrush = brush;
            // A null brush here throws NullReferenceException.
            brushcolor = thebrush.Color;
        }
        public System.Drawing.SolidBrush TheBrush
        {
            get { return thebrush; }
            set
            {
                thebrush = value;
                // Assigning null keeps the previously stored color.
                if (thebrush != null) brushcolor = thebrush.Color;
            }
        }

        public System.Drawing.Color BrushColor
        {
            get { return brushcolor; }
            set
            {
                brushcolor = value;
            }
        }

    }
}
