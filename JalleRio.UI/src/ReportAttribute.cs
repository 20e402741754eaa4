namespace JalleRio
{
    /// <summary>
    /// Attribute names of the Report element written by RetrDlg.addAttr (the name is the
    /// attribute key). No attribute is written at present.
    /// </summary>
    public enum ReportAttribute
    {
    }
}
