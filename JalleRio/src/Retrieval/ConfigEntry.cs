namespace JalleRio.Retrieval
{
    /// <summary>
    /// One row of the configuration table (columns HSIID, HSITYPE, HSIKEY, HSIVALUE). The key and
    /// value can be read under either name prefix; both names use the same field.
    /// </summary>
    public class ConfigEntry
    {
        public int HSIID { get; set; }
        public CfgType HSIType { get; set; }
        public string HSIKey { get; set; }
        public string HSIValue { get; set; }

        public string DRANERELKey
        {
            get { return HSIKey; }
            set { HSIKey = value; }
        }

        public string DRANERELValue
        {
            get { return HSIValue; }
            set { HSIValue = value; }
        }
    }
}
