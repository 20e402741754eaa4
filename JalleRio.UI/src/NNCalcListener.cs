/*
 * Shows the progress of a NonNormal calculation in a ProgressForm unless the program runs silent.
 * The first announcement creates the form; later ones update its message or, once the user has
 * cancelled, ask the sender to abort. Finish passes the end to the form.
 */
using System.Windows.Forms;
using JalleRio.Properties;

namespace JalleRio
{
    public class NNCalcListener : INNCalcListener
    {
        private ProgressForm pf = null;

        public void NNCalcAnnouncer(object sender, NNCalcEventArgs e)
        {
            if (!Main.SilentMode())
            {
                // Slices is shown as a whole number and Area in scientific notation with three
                // decimals.
                string msg = DRANERELStrings.GetResourceString(Resources.NNormCalcMsg, e.Slices.ToString("0"), e.Area.ToString("0.000E+0"), e.Error);
                if (pf == null)
                {
                    pf = new ProgressForm(Form.ActiveForm, Resources.NNormCalc, msg, false, 2.0, true);
                }
                else
                {
                    if (pf.Cancelled())
                        ((NonNormal)sender).AbortCalculation();
                    else
                        pf.ShowProgress(msg);
                }
            }
        }

        public void Finish()
        {
            if (!Main.SilentMode()) 
            {
                if (pf != null)
                {
                    pf.Finish();
                }
            }
        }
    }
}
