using System;
using System.Globalization;

namespace JalleRio
{
    /// <summary>
    /// Plural forms of English labels, in place of the Entity Framework design-time pluralizer.
    /// Like that one it serves English only; other cultures throw and the caller keeps its own
    /// fallback.
    /// </summary>
    public class PluralizationService
    {
        public static PluralizationService CreateService(CultureInfo culture)
        {
            if (culture.TwoLetterISOLanguageName != "en")
                throw new NotImplementedException("Pluralization is only supported for English.");
            return new PluralizationService();
        }

        /// <summary>
        /// Pluralizes the last word: consonant + y becomes ies; s, x, z, ch and sh take es;
        /// anything else takes s. An all-capitals word gets a capital ending.
        /// </summary>
        public string Pluralize(string word)
        {
            if (string.IsNullOrEmpty(word))
                return word;

            string lower = word.ToLowerInvariant();
            bool upper = word == word.ToUpperInvariant();
            string stem = word;
            string ending;
            if (lower.Length > 1 && lower.EndsWith("y") && "aeiou".IndexOf(lower[lower.Length - 2]) < 0)
            {
                stem = word.Substring(0, word.Length - 1);
                ending = "ies";
            }
            else if (lower.EndsWith("s") || lower.EndsWith("x") || lower.EndsWith("z") || lower.EndsWith("ch") || lower.EndsWith("sh"))
            {
                ending = "es";
            }
            else
            {
                ending = "s";
            }
            return stem + (upper ? ending.ToUpperInvariant() : ending);
        }
    }
}
