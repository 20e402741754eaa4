/*
 * Bundles a minimum, a maximum, a message and whether null is allowed, for use in input
 * validation. The constructor only stores these values.
 */
using System.Windows.Forms;

namespace JalleRio
{
  public class InputValidatingObject
  {
    public object Min;
    public object Max;
    public string Message;
    public bool AllowNull;

    public InputValidatingObject(object min, object max, string message, bool nullAllowed)
    {
      Min = min;
      Max = max;
      Message = message;
      AllowNull= nullAllowed;
    }
  }
}
