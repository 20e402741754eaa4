/*
 * A chart string label that carries a short marker and a longer note, and draws one or the other
 * according to longStringEnable. stringIndex records which slot of NotesToolTip's notes string
 * array the note belongs to. Draw copies the chosen text into TextString each time, so changes to
 * the strings or the flag appear on the next draw. NotesToolTip reads LongString into its text box
 * and writes edited text, a new short marker and the array slot back.
 */
using System;
using System.Drawing;

namespace SelroVo
{
    public class NotesLabel : StringLabel
    {
        /// <summary>
        /// The short marker is drawn by default, because longStringEnable starts false.
        /// </summary>
        internal String shortString = "N";
        internal String longString = "";
        internal bool longStringEnable = false;
        /// <summary>
        /// This class never reads it; NotesToolTip uses it as the index into its notesString array
        /// when saving a note.
        /// </summary>
        internal int stringIndex = 0;

        // constructors
        //
        public NotesLabel()
        {
            InitDefaults();
        }
        public override int ErrorCheck(int nerror)
        {
            int c0 = 0;

            c0 = base.ErrorCheck(nerror);
            return c0;
        }
        /// <summary>
        /// The scale is set before the defaults; the label text stays at the short default until
        /// one is assigned.
        /// </summary>
        public NotesLabel(PhysicalCoordinates transform)
        {
            SetChartObjScale(transform);
            InitDefaults();
        }
        public NotesLabel(PhysicalCoordinates transform, Font tfont, string shortstring, string longstring,
                    double x, double y, int npostype, int xjust, int yjust, double rotation)
        {
            // InitChartText receives the short string, so the label first shows the marker.
            InitDefaults();
            this.shortString = shortstring;
            this.longString = longstring;
            InitChartText(transform, tfont, shortstring, x, y, npostype, xjust, yjust, rotation);
        }
        public NotesLabel(PhysicalCoordinates transform, Font tfont, string shortstring, string longstring,
                double x, double y, int npostype)
        {
            InitDefaults();
            this.shortString = shortstring;
            this.longString = longstring;
            InitChartText(transform, tfont, this.shortString, x, y, npostype, 0, 0, 0.0);
        }
        /// <summary>
        /// Without a transform, the label is placed at (0, 0) with position type 1 and no
        /// justification or rotation.
        /// </summary>
        public NotesLabel(Font tfont, string shortstring, string longstring)
        {
            InitDefaults();
            this.shortString = shortstring;
            this.longString = longstring;
            InitChartText(null, tfont, shortstring, 0.0, 0.0, 1, 0, 0, 0.0);
        }

        // Init defaults
        //
        private void InitDefaults()
        {
            // The label uses the same object type as a plain string label, with clipping, moving
            // and positioning set to 1.
            ChartObjType = STRINGLABEL;
            ChartObjClipping = 1;
            MoveableType = 1;
            PositionType = 1;
        }

        // Copy notes label
        //
        public void Copy(NotesLabel source)
        {
            // A null source is ignored. Otherwise the base label is copied, followed by both
            // strings, the flag and the index.
            if (source != null)
            {
                base.Copy(source);
                this.shortString = source.shortString;
                this.longString = source.longString;
                this.longStringEnable = source.longStringEnable;
                this.stringIndex = source.stringIndex;
            }
        }

        // Clone notes label
        //
        public override Object Clone()
        {
            // Clone builds a default label and then copies every field into it.
            NotesLabel clonedObj = new NotesLabel();
            clonedObj.Copy(this);

            return clonedObj;
        }

        public override void Draw(System.Drawing.Graphics g2)
        {
            // The text is chosen before the error check, so TextString is updated even if drawing
            // is then skipped.
            if (this.longStringEnable)
                TextString = this.longString;
            else
                TextString = this.shortString;
            if (ErrorCheck(0) != 0)
            {
                return;
            }
            base.Draw(g2);
        }

        #region Properties
        #region short, straightforward gets and sets
        public String ShortString
        {
            get
            {
                return shortString;
            }
            set
            {
                shortString = value;
            }
        }
        public String LongString
        {
            get
            {
                return longString;
            }
            set
            {
                longString = value;
            }
        }
        public bool LongStringEnable
        {
            get
            {
                return longStringEnable;
            }
            set
            {
                longStringEnable = value;
            }
        }
        public int StringIndex
        {
            get
            {
                return stringIndex;
            }
            set
            {
                stringIndex = value;
            }
		}
		#endregion
		#endregion
    }

}
