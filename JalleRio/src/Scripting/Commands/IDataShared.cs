/*
 * Exposes part number, date-time text and trace values read and written by index.
 */
namespace JalleRio.Scripting.Commands
{
    public interface IDataShared
    {
        string partno { get; set; }
        string datetime { get; set; }
        string gettrace(int index);
        void settrace(int index, string value);
    }
}
