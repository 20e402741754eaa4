using System;


namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Structure to hold com port information
    /// </summary>
    public class SerialSetup : ScriptAction
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SerialSetup()
            : base(ActionTypes.SerialSetup)
        {
            // New ports default to 9600 baud on port 1 with 8 data bits, parity "N" and stop bits
            // "1". Parity, StopBits and HandShake are kept as strings for XML serialization. Lines
            // end with a lone carriage return. FileMode and Delay are not set, so they start false
            // and 0.
            BaudRate = 9600;
            PortNumber = 1;
            Parity = "N";
            DataBits = 8;
            StopBits = "1";
            HandShake = "None"; //Test text field "System.IO.Ports.Handshake.None" this is default
            EOLString = "\r";
            UseSystemDefaults = false;
        }

        /// <summary>
        /// String for xml serialization.
        /// </summary>
        public string Parity { get; set; }

        /// <summary>
        /// Com port number.
        /// </summary>
        public int PortNumber { get; set; }

        /// <summary>
        /// Baud rate of COM port.
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// Data bits
        /// </summary>
        public int DataBits { get; set; }

        /// <summary>
        /// String for xml serialization.
        /// </summary>
        public string StopBits { get; set; }

        /// <summary>
        /// String for xml serialization.
        /// </summary>
        public string HandShake { get; set; }

        /// <summary>
        /// EOLString
        /// </summary>
        public string EOLString { get; set; }
        
        /// <summary>
        /// FileMode
        /// </summary>
        public bool FileMode { get; set; }

        /// <summary>
        /// UseSystemDefaults
        /// </summary>
        public bool UseSystemDefaults { get; set; }
         
        /// <summary>
        /// Delay 
        /// </summary>
        public int Delay { get; set; }

        /// <summary>
        /// The long description
        /// </summary>
        public override string LongDescription
        {
            get
            {
                return ScriptStr.SerialSetupLongDesc;
            }
        }

        /// <summary>
        /// The short description
        /// </summary>
        public override string ShortDescription
        {
            get
            {
                return ScriptStr.SerialSetupShortDesc;
            }
            
        }

    }

}
