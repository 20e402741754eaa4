/*
 * How one plotted point is marked: symbol, optional color, label and note.
 */
using System;
using System.Drawing;

namespace JalleRio.Charting.Models
{
    public class PointInformation
    {
        public MarkerSymbol Type;
        public Color? Color;
        public string Label;
        public string Note;
    }
}
