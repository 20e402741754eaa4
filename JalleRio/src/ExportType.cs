namespace JalleRio
{
    /// <summary>
    /// None is 0 and is the default. The export formats run from 1 to 18.
    /// </summary>
    public enum ExportType
    {
        None = 0, 
        Printer = 1,
        HTML = 2,
        PDF = 3,
        RTF = 4,
        TXT = 5,
        TXM = 6,
        TXJ = 7,
        DOC = 8,
        XLS = 9,
        XML = 10,
        BMP = 11,
        EMF = 12,
        GIF = 13,
        JPG = 14,
        TIF = 15,
        PNG = 16,
        Email = 17,
        EmailHTML = 18,
        /// <summary>
        /// WMF is exported like the other picture types (Export.cs); the rest are named by SelroVo and JalleRio.UI.
        /// </summary>
        WMF = 19,
        HTML_Image = 20,
        Word = 21,
        PowerPoint = 22
    }
}
