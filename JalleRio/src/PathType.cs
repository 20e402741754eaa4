namespace JalleRio
{
    /// <summary>
    /// Folders of a configuration. HSICfg.GetPath(int) takes the number: 0 to 9 index the configuration's
    /// "pathnumbers" list (which of path0..path5 or A:, B:, C: each folder uses), 10 and up give the
    /// configuration folder; the script command getpath passes 0 to 10 straight through. The order of
    /// 0 to 10 is the order of the folder list in the About dialog. The other spellings (Traceability,
    /// UserDocs1, StatLists, ...) have the value of the same folder; each group is ordered so that
    /// ToString() gives the name JalleRio uses (values ascend in declaration order, see TableName).
    /// </summary>
    public enum PathType
    {
        Trace = 0,
        Traceability = Trace,
        Archive = 1,
        ImportExport = 2,
        UserDocs1 = UserDoc1,
        UserDoc1 = 3,
        UserDoc2 = 4,
        UserDocs2 = UserDoc2,
        DMSStandards = 5,
        DMSData = 6,
        DMSStatLists = DMSData,
        SPCStandards = 7,
        SPCData = 8,
        StatLists = SPCData,
        SPCTemplates = 9,
        Config = 10,
        /// <summary>
        /// Further folders named by the dialogs (JalleRio.UI) and DraneRel. HSICfg.GetPath gives the
        /// configuration folder for every number from 10 up.
        /// </summary>
        R_NoteLinks = 11,
        design = 12,
        Database = 13,
        Path5 = 14,
        SPC_FILTER_FOLDERS = 15,
        DMS_FILTER_FOLDERS = 16,
        FILENAME_DEFAULT = 17
    }
}
