using System.Collections.Generic;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// Defines the actions for the FilterManager internal object.
    /// </summary>
    public interface IFilterManager
    {
        /// <summary>
        /// Returns a list of filter names that exist in disk storage for a given FilterType.
        /// </summary>
        /// <param name="filterType"></param>
        /// <returns></returns>
        IEnumerable<string> AllNames(FilterType filterType);

        /// <summary>
        /// Creates a new entry, or updates an existing entry.
        /// </summary>
        /// <param name="filterName"></param>
        /// <param name="filterType"></param>
        /// <param name="filterText"></param>
        void Upsert(string filterName, FilterType filterType, string filterText);

        /// <summary>
        /// Deletes an entry.
        /// </summary>
        /// <param name="filterName"></param>
        /// <param name="filterType"></param>
        bool Delete(string filterName, FilterType filterType);

        /// <summary>
        /// Returns the text associated with a filter name in a FilterType.
        /// </summary>
        /// <param name="filterName"></param>
        /// <param name="filterType"></param>
        /// <returns></returns>
        string GetText(string filterName, FilterType filterType);
    }
}
