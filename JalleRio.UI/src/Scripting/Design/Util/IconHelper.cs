using System.Windows;

namespace JalleRio.Scripting.Design.Util
{
    /// <summary>
    /// Window icon helpers for the WPF designer windows.
    /// </summary>
    public static class IconHelper
    {
        /// <summary>
        /// Takes the icon off the window's title bar by clearing its Icon.
        /// </summary>
        public static void RemoveIcon(Window window)
        {
            window.Icon = null;
        }
    }
}
