using System.Linq;
using System.Windows.Forms;

namespace JalleRio.Scripting.Display
{
	/// <summary>
	/// A display interface is a control used for viewing and editing different properties of Element and LookupTable objects
	/// both in the program editor and while running a program
	/// </summary>
	public interface IContainerDisplay : IContainerEditor
	{
		/// <summary>
		/// Pushes the display's current state back into DispContainer.
		/// </summary>
		void UpdateContainer();

		/// <summary>
		/// Reports the display's current error text.
		/// </summary>
		string GetError();
	}

	/// <summary>
	/// A generic interface for a container editor that will be used to take input from the user
	/// </summary>
	public interface IContainerEditor
	{
		/// <summary>
		/// The Element or LookupTable container being viewed or edited.
		/// </summary>
		BaseContainer DispContainer { get; }
	}
}
