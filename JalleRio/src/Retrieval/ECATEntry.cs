namespace JalleRio.Retrieval
{
    /// <summary>
    /// One SPC event, cause or action code (columns CODENUM, SHORTDESC, LONGDESC, SHOWINDE).
    /// </summary>
    public class ECATEntry
    {
        /// <summary>
        /// Where the code may be picked. The numbers are the SHOWINDE column values: 0 shows the
        /// code nowhere, 1 hides it from data entry only, 2 shows it everywhere.
        /// </summary>
        public enum ShowSetting
        {
            HIDE_EVERYWHERE = 0,
            HIDE_DATA_ENTRY = 1,
            EVERYWHERE = 2
        }

        /// <summary>
        /// A negative code means the entry has not been stored yet.
        /// </summary>
        public int Codenum = -1;
        public string ShortDesc = string.Empty;
        public string LongDesc = string.Empty;
        public ShowSetting SHOWINDE = ShowSetting.EVERYWHERE;

        public bool IsNew { get { return Codenum < 0; } }

        public ECATEntry Copy()
        {
            return (ECATEntry)MemberwiseClone();
        }
    }
}
