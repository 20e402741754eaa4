/*
 * Holds database connection settings as public fields; both boolean flags default to false.
 */
namespace JalleRio
{
    public class HSIADOSettings
    {
        public string ConnectString;
        public int QueryTimeout;
        public bool MySqlNeedBackSlash = false;
        public bool PervasiveODBC = false;
    }
}
