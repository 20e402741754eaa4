/*
 * Pairs a display name with an integer ID; ToString returns the name, so list controls show it.
 */
namespace DraneRel
{
    public class ComboListItem
    {
        public string Name = string.Empty;
        public int ID = 0;

        public ComboListItem(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
