/*
 * Border settings for a chart: whether it is shown, its width and its color.
 */
using System.Drawing;
using JalleRio.Charting.Models;
using JalleRio.Retrieval;

namespace JalleRio.Charting.Models
{
    public class ChartRTFBorder
    {
        public bool Visible;
        public int Width;
        public Color Color;
    }
}
