using System;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// C# object representation of a button and button text
    /// </summary>
    public class DEButton
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="index"></param>
        /// <param name="text"></param>
        public DEButton(int index, string text)
        {
            // Index and text are stored unchecked; text may be null and the index may be any int,
            // including negative.
            this.index = index;
            this.text = text;
        }

        /// <summary>
        /// Index of button
        /// </summary>
        public int index { get; set; }

        /// <summary>
        /// Text on button
        /// </summary>
        public string text { get; set; }
    }
}
