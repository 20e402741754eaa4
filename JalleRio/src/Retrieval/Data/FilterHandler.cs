/*
 * Lets a where-clause fragment be supplied as raw text, and joins any set of fragments into one
 * SQL condition.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Retrieval.Data
{
    /// <summary>
    /// Emits the given text exactly as it was passed in.
    /// </summary>
    public class CustomWhereFragment : IWhereFragment
    {
        private readonly string fragment;

        public CustomWhereFragment(string fragment)
        {
            this.fragment = fragment;
        }

        public string Emit()
        {
            return this.fragment;
        }
    }

    public static class WhereFragmentExtensions
    {
        public static string Combine(this IEnumerable<IWhereFragment> fragments)
        {
            // Null and empty fragments are dropped and each remaining one is wrapped in
            // parentheses before joining with and, so an or inside a fragment stays local: "A=1",
            // "", "B=2 or C=3" gives "(A=1) and (B=2 or C=3)"; if nothing is left the result is an
            // empty string.
            string[] emitted = fragments.Select(x => x.Emit())
                .Where(x => !string.IsNullOrEmpty(x))
                .Select(x => String.Format("({0})", x))
                .ToArray();
            if (emitted.Length == 0)
            {
                return "";
            }
            else
            {
                string combined = string.Join(" and ", emitted);
                return combined;
            }
        }
    }
}
