using System;
using System.Collections.Generic;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// Event, cause or action codes looked up by code number or by long description (ignoring
    /// case). Unknown keys give null.
    /// </summary>
    public class ECATCache
    {
        private readonly ECATEntry[] entries;
        private readonly Dictionary<int, int> codeLookup = new Dictionary<int, int>();
        private readonly Dictionary<string, int> longDescLookup = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Each read builds a new, separate empty cache.
        /// </summary>
        public static ECATCache Empty { get { return new ECATCache(new ECATEntry[0]); } }

        public ECATCache(params ECATEntry[] entries)
        {
            this.entries = entries;
            for (int i = 0; i < entries.Length; i++)
            {
                // A later entry with the same code number replaces the earlier one in the lookup,
                // so the last duplicate wins.
                codeLookup[entries[i].Codenum] = i;
                if (entries[i].LongDesc != null)
                {
                    // Entries without a long description can only be found by code. Descriptions
                    // that differ only in case share one key, and the last one wins.
                    longDescLookup[entries[i].LongDesc] = i;
                }
            }
        }

        public bool ContainsCodeNum(int codenum) { return codeLookup.ContainsKey(codenum); }

        public bool ContainsLongDesc(string longDesc) { return longDesc != null && longDescLookup.ContainsKey(longDesc); }

        public ECATEntry this[int codenum]
        {
            get
            {
                int index;
                return codeLookup.TryGetValue(codenum, out index) ? entries[index] : null;
            }
        }

        public ECATEntry this[string longDesc]
        {
            get
            {
                int index;
                return longDesc != null && longDescLookup.TryGetValue(longDesc, out index) ? entries[index] : null;
            }
        }
    }
}
