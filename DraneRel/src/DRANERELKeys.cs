namespace DraneRel
{
    /// <summary>
    /// Kinds of legacy list a dashboard package can carry, each kept as a NAME/FILENAME table row
    /// plus a file in a configured folder. DashImport picks the extension, folder and table by them.
    /// </summary>
    public static class DRANERELKeys
    {
        public const int DYNAMIC = 0;
        public const int VRS_NV = 1;
        /// <summary>SPC filter.</summary>
        public const int SSF = 2;
        /// <summary>SPC statistics filter.</summary>
        public const int SVF = 3;
        /// <summary>SPC statistics list.</summary>
        public const int SVSL = 4;
        /// <summary>DMS filter.</summary>
        public const int MSF = 5;
        /// <summary>DMS statistics filter.</summary>
        public const int MVF = 6;
        /// <summary>DMS statistics list.</summary>
        public const int DVSL = 7;
    }
}
