namespace JalleRio
{
  /// <summary>
  /// May also be referred to as an option.
  /// Meaning to this class:
  ///   A ListItem that tracks its own changes.
  ///   Giving a corresponding key to the ListItem, usually retrieved from some data source.
  ///     The key is mean to point to where text and value attributes are being saved.
  ///   The original value is saved for later comparison to see if the value has been changed.
  ///   Meaning of these terms pretty much ends there.
  /// </summary>
  public class ListItemPlus
  {
    private object text, value, org, itemKey;
    

    public ListItemPlus(object txt, object val, object key)
    {
      text = txt;
      value = val;
      org = val;
      itemKey = key;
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

    public void SetValue(object val)
    {
      value = val;
    }

    /// <summary>
    /// True when the reference differs from the one given at construction, not when the value
    /// differs.
    /// </summary>
    public bool Changed()
    {
      return value != org;
    }

    public object Key()
    {
      return itemKey;
    }
  }
}
