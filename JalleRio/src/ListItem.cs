/*
 * Pairs display text with a hidden value. A list control shows the text through ToString, while
 * Data returns the value, and SetText replaces only the text.
 */
namespace JalleRio
{
  public class ListItem
  {
    private object text;
    private object value;

    public ListItem(object txt, object val)
    {
      text = txt;
      value = val;
    }

    public override string ToString()
    {
      return text.ToString();
    }

    public object Data()
    {
      return value;
    }

    public void SetText(object newText)
    {
      text = newText;
    }
  }
}
