/*
 * Generic lists of standard keys under a non-generic base, so a field such as
 * RetrievalInfo.standards can hold SPC or DMS lists; subclasses add a mode or an index.
 */
using System.Collections.Generic;

namespace JalleRio.Retrieval.Data.Models
{
    public abstract class StdList
    {
        protected StdList() { }
    }


    public abstract class StdList<T> : StdList where T : StandardKey
    {
        public List<T> list = new List<T>();
    }

    public class SPCStdList : StdList<SPCStandardKey>
    {
        public int indexUDL = 0;
    }

    public class DMSStdList<T> : StdList<T> where T : DMSStandardKey
    {
        public enum StdType
        {
            Process,
            Partno
        }
        public StdType mode;
    }
}
