using System;

namespace SelroVo {
    /// <summary>
    /// ChartException is the custom type of exception used in the Chart module.
    /// </summary>
    public class ChartException: Exception {
        /// <summary>
        /// Stays null when the parameterless constructor is used, so GetExceptionMessage then
        /// returns null.
        /// </summary>
        private string ExceptionMessage;

        /// <summary>
        /// Constructor used to create a ChartException.
        /// </summary>
        public ChartException() {}
        /// <summary>
        /// Constructor used to create a ChartException.
        /// </summary>
        public ChartException(string s):base(s) {
            // Kept alongside the base Message so GetExceptionMessage returns the same text.
            ExceptionMessage=s;
        }
        /// <summary>
        /// Get the exception message.
        /// </summary>
        /// <returns>String containing the exception message.</returns>
        public string GetExceptionMessage() {
            return(ExceptionMessage);
        }
    }
}
