using JalleRio.Scripting.Base;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// Defines the actions for the HSIConfiguration internal object.
    /// </summary>
    public interface IConfigStorage
    {
        /// <summary>
        /// Returns a list of all (optionally filtered) configuration values that have been stored to disk. 
        /// </summary>
        /// <returns></returns>
        IEnumerable<ConfigEntry> All(int? hsiid = null, CfgType? hsitype = null, string hsikey = null);

        /// <summary>
        /// Returns the HSIKey's corresponding value for matching (HSIID, HSIType), or null if no 
        /// match was found.
        /// </summary>
        /// <param name="hsiid"></param>
        /// <param name="hsitype"></param>
        /// <param name="hsikey"></param>
        /// <returns></returns>
        ConfigEntry Get(int hsiid, CfgType hsitype, string hsikey);

        /// <summary>
        /// Stores a format configuration value to disk that is uniquely identified by its 
        /// HSIType, HSIID, and HSIKey.
        /// </summary>
        /// <param name="hsiid"></param>
        /// <param name="hsitype"></param>
        /// <param name="hsikey"></param>
        /// <param name="hsivalue"></param>
        bool Upsert(int hsiid, CfgType hsitype, string hsikey, string hsivalue);

        /// <summary>
        /// Deletes the specific format configuration value from disk that is uniquely identified 
        /// by its HSIType, HSIID, and HSIKey.
        /// </summary>
        /// <param name="hsiid"></param>
        /// <param name="hsitype"></param>
        /// <param name="hsikey"></param>
        bool Delete(int hsiid, CfgType hsitype, string hsikey);

        /// <summary>
        /// Deletes all format configuration values from disk that are identified by the matching
        /// HSIType and HSIID.
        /// </summary>
        /// <param name="hsitype"></param>
        /// <param name="hsiid"></param>
        bool DeleteID(CfgType hsitype, int hsiid);

        /// <summary>
        /// Deletes all format configuration values from disk that are identified by the matching
        /// HSIType.
        /// </summary>
        /// <param name="hsitype"></param>
        bool DeleteType(CfgType hsitype);
    }
}
