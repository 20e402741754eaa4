// Stands in for the JMP automation interop (JMP, JMP's COM type library). JMP is a separate
// program that this build never starts: creating an Application fails as it does where JMP is
// not installed (class not registered), so no other member is ever reached.
using System.Runtime.InteropServices;

namespace JMP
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
                "JMP is not available: this build does not start JMP (class not registered).",
                REGDB_E_CLASSNOTREG);
        }

        public bool Visible { get; set; }

        public TextImport CreateTextImportObject(string FileName, int NumberOfColumns)
        {
            throw NotInstalled();
        }
    }

    public interface TextImport
    {
        void SetEndOfFieldOptions(jmpTIEndOfFieldConstants Option);
        void SetEndOfLineOptions(jmpTIEndOfLineConstants Option);
        void SetColumnType(int Column, colDataTypeConstants DataType);
        void FirstLineIsData(bool FirstLineIsData);
        Document OpenFile();
    }

    public interface Document
    {
        string Name { get; set; }
        string FullName { get; set; }
        void Activate();
    }

    public enum jmpTIEndOfFieldConstants
    {
        jmpTIEndOfFieldTab
    }

    public enum jmpTIEndOfLineConstants
    {
        jmpTIEndOfLineCRLF
    }

    public enum colDataTypeConstants
    {
        colJmpString
    }
}
