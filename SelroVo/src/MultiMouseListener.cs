using System;
using System.Collections;
using System.Windows.Forms;

namespace SelroVo
{
	/// <summary>
	/// Summary description for MultiMouseListener.
	/// </summary>
	public class MultiMouseListener:MouseListener
	{
		/// <summary>
		/// Events go to listeners in the order they were added. Null entries are skipped, not
		/// removed.
		/// </summary>
		internal ArrayList mouseListeners = new ArrayList();

		public MultiMouseListener()
		{
		}
		/// <summary>
		/// Use this to instantiate the listener class with the first abstract mouse listener defined by you.
		/// </summary>
		/// <param name="listener"></param>
		public MultiMouseListener(MouseListener listener)
		{
			// A null listener is accepted here and simply ignored when events are dispatched.
			mouseListeners.Add(listener);
		}
		public override void OnMouseUp(MouseEventArgs mouseevent)
		{
			MouseListener ml;
			for(int i = 0; i < mouseListeners.Count; i++)
			{
				if(mouseListeners[i] != null)
				{
					ml = (MouseListener)mouseListeners[i];
					ml.OnMouseUp(mouseevent);
				}
			}
		}
		public override void OnMouseDown(MouseEventArgs mouseevent)
		{
			MouseListener ml;
			for(int i = 0; i < mouseListeners.Count; i++)
			{
				if(mouseListeners[i] != null)
				{
					ml = (MouseListener)mouseListeners[i];
					ml.OnMouseDown(mouseevent);
				}
			}
		}
		public override void OnClick(EventArgs mouseevent)
		{
 			MouseListener ml;
			for(int i = 0; i < mouseListeners.Count; i++)
			{
				if(mouseListeners[i] != null)
				{
					ml = (MouseListener)mouseListeners[i];
					ml.OnClick(mouseevent);
				}
			}
		}
		public override void OnDoubleClick(EventArgs mouseevent)
		{
 			MouseListener ml;
			for(int i = 0; i < mouseListeners.Count; i++)
			{
				if(mouseListeners[i] != null)
				{
					ml = (MouseListener)mouseListeners[i];
					ml.OnDoubleClick(mouseevent);
				}
			}
		}
		public override void OnMouseMove(MouseEventArgs mouseevent)  
		{
 			MouseListener ml;
			for(int i = 0; i < mouseListeners.Count; i++)
			{
				if(mouseListeners[i] != null)
				{
					ml = (MouseListener)mouseListeners[i];
					ml.OnMouseMove(mouseevent);
				}
			}
		}
		public override object Clone()
		{
			return null;
		} 
		/// <summary>
		/// A call to add additional abstract mouse listener
		/// </summary>
		/// <param name="listener"></param>
		public void AddMouseListener(MouseListener listener)
		{
			// Adding the same listener twice means it receives each event twice.
			mouseListeners.Add(listener);
		}
		/// <summary>
		/// A call to clear the array list containing all the other listeners
		/// </summary>
		public void ResetArrayList()
		{
			mouseListeners.Clear();
		}
		//properties
		public ArrayList MouseListeners
		{
			// This returns the live list, so changes to it take effect on the next event.
			get{return mouseListeners;}
		}
	}
}
