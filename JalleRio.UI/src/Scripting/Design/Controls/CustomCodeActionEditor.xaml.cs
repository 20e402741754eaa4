/*
 * Code-behind that only loads its XAML; behaviour comes from the DataContext its creator assigns,
 * such as an OkayCancelCodeEditorModel.
 */
using System.Windows;
using System.Windows.Controls;
using JalleRio.Scripting.Design.Models;

namespace JalleRio.Scripting.Design.Controls
{
    /// <summary>
    /// Interaction logic for CustomCodeActionEditor.xaml
    /// </summary>
    public partial class OkayCancelCodeEditor : UserControl
    {
        public OkayCancelCodeEditor()
        {
            InitializeComponent();
        }
    }
}
