/*
 * A WPF user control whose child content is stored in the InteriorContent dependency property,
 * through the ContentProperty attribute. XAML children therefore fill InteriorContent instead of
 * replacing Content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace JalleRio.Utilities {
	/// <summary>
	/// Interaction logic for HighLightButtonWpf.xaml
	/// </summary>
	[ContentProperty("InteriorContent")]
	public partial class HighLightButtonWpf : UserControl {
		public static readonly DependencyProperty InteriorContentProperty = DependencyProperty.Register(
			"InteriorContent",
			typeof(object),
			typeof(HighLightButtonWpf),
			new PropertyMetadata(null));

		public object InteriorContent {
			get { return GetValue(InteriorContentProperty); }
			set { SetValue(InteriorContentProperty, value); }
		}

		public HighLightButtonWpf() {
			InitializeComponent();
		}
	}
}
