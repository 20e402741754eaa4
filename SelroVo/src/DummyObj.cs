/*
 * A placeholder graph object: it draws nothing, reports no errors and uses the base class's
 * default hit test. Clone builds a new instance and copies the shared GraphObj state into it
 * through Copy.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using JalleRio;

namespace SelroVo
{
 #region Dummy
    public class DummyObj : GraphObj
    {

        public DummyObj()
        {
            chartObjType = 0;
        }

        #region Error Check
        /// <summary>
        /// Returns zero whatever count is passed in, so this object never adds errors.
        /// </summary>
        public override int ErrorCheck(int nerror)
        {
            int nerrors = 0;

            return (nerrors);
        }
        #endregion

        #region Cloning
        public void Copy(DummyObj source)
        {
            if (source != null)
            {
                base.Copy(source);
            }
        }

        public override object Clone()
        {
            DummyObj o = new DummyObj();
            o.Copy(this);
            return o;
        }
        #endregion

        #region Paint Method
        public override void Draw(Graphics g2)
        {
        }
        #endregion

        #region CheckIntersection

        public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
        {
            return DefaultCheckIntersection(testpoint, np);
        }
        #endregion

    }
    #endregion

}
