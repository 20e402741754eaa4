// Stands in for the Minitab automation interop (Mtb, Minitab's COM type library). Minitab is a
// separate program that this build never starts: creating an Application fails as it does where
// Minitab is not installed (class not registered), so no other member is ever reached.
using System.Runtime.InteropServices;

namespace Mtb
{
    public class Application
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public Application()
        {
            throw NotInstalled();
        }

        /// <summary>
        /// The error COM gives when the application's class is not registered.
        /// </summary>
        internal static COMException NotInstalled()
        {
            return new COMException(
                "Minitab is not available: this build does not start Minitab (class not registered).",
                REGDB_E_CLASSNOTREG);
        }

        public UserInterface UserInterface { get; }
        public Project ActiveProject { get; }
        public string LastError { get; }

        public void New()
        {
            throw NotInstalled();
        }

        public void Quit()
        {
            throw NotInstalled();
        }
    }

    public interface UserInterface
    {
        bool Interactive { get; set; }
        bool Visible { get; set; }
        bool DisplayAlerts { get; set; }
    }

    public interface Project
    {
        Worksheets Worksheets { get; }
        Worksheet ActiveWorksheet { get; set; }
        Commands Commands { get; }
        void ExecuteCommand(string Command, Worksheet Worksheet);
    }

    public interface Worksheets
    {
        int Count { get; }
        Worksheet Add(int Quantity);
        Worksheet Item(int Index);
    }

    public interface Worksheet
    {
        string Date { get; set; }
        string Creator { get; set; }
        string Comment { get; set; }
        Columns Columns { get; }
    }

    public interface Columns
    {
        int Count { get; }
        Column Add(object Before, object After, int Quantity);
        Column Item(int Index);
    }

    public interface Column
    {
        string Name { get; set; }
        void SetData(ref object Data, int StartRow, int NumRows);
    }

    public interface Commands
    {
        OutputDocument OutputDocument { get; }
    }

    public interface OutputDocument
    {
        void SaveAs(string Filename, bool Replace, MtbOutputFileTypes OutputFileType);
    }

    public enum MtbOutputFileTypes
    {
        MtbRtfOutput,
        MtbTextOutput
    }
}
