// Stands in for FontAwesome.WPF, the WPF control that draws a Font Awesome icon as an image.
// Only the type is named by JalleRio.UI (DesignList.xaml.cs keeps a field of it so the assembly is
// loaded for its XAML); no icon font ships with this build, so it draws nothing of its own.
namespace FontAwesome.WPF
{
    /// <summary>
    /// An image control that shows a Font Awesome icon.
    /// </summary>
    public class ImageAwesome : System.Windows.Controls.Image
    {
    }
}
