/*
 * Keeps a key and, when turned into text, formats it into the CalculationError resource message.
 */
namespace JalleRio
{
    public class StatError
    {
        string desc;

        public StatError(string key)
        {
            desc = key;
        }

        public override string ToString()
        {
            return DRANERELStrings.GetResourceString(Properties.Resources.CalculationError, desc);
        }
    }
}
