/*
 * Holds the database and system handles shared by every logger and supplies three helpers: the
 * version of the assembly containing DRANERELAppLog, the database provider type, and a per-install
 * key that is created once and saved in system settings.
 */
using System;
using System.Linq;
using System.Reflection;

namespace JalleRio.RemoteLib
{
    public abstract class LoggerBase
    {
        private readonly HSIADO ado;
        private readonly DRANERELSystem sys;
        private const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";


        protected LoggerBase(HSIADO ado, DRANERELSystem sys)
        {
            this.ado = ado;
            this.sys = sys;
        }

        public static string GetGSVersion()
        {
            return Assembly.GetAssembly(typeof(DRANERELAppLog)).GetName().Version.ToString();
        }

        /// <summary>
        /// A missing or empty key is replaced by 15 random characters drawn from A-Z and 0-9 and
        /// written back, so later calls return the same stored key.
        /// </summary>
        protected string GetInstallSharedKey()
        {
            var key = sys.GetStr(SysItem.installsharedkey);
            if (string.IsNullOrEmpty(key))
            {
                var random = new Random();
                key = new string(Enumerable.Repeat(chars, 15)
                    .Select(s => s[random.Next(s.Length)]).ToArray());
                sys.Update(SysItem.installsharedkey, key);
            }
            return key;
        }

        protected DatabaseProviders GetDBProvider()
        {
            return ado.DBType();
        }
    }
}
