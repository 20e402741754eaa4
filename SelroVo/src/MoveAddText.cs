/*
 * Lets the user drag a movable chart object that is paired with an entry in the chart view's
 * AddTextList, and keeps that entry's stored X/Y position in step with the move. On a button
 * press, FindObj hit-tests the view's add-text objects, records the press point in
 * startMouseLocation and the paired entry's Name in currentName, and the drag starts. During the
 * drag, a dashed reversible frame is drawn in XOR mode and the other listeners are switched off.
 * Each move erases the old frame and draws a new one. On release, XOR mode ends and the object is
 * moved by the shift, measured in the object's own scale coordinates. The entry's X/Y is adjusted,
 * then the listeners are restored and the view redrawn. A double-click selects the paired entry by
 * setting the view's AddTextName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelroVo 
{
	public class MoveAddText: MouseListener
	{
		#region Variables
	
		internal Point2D startMouseLocation = new Point2D();
		internal Point2D endMouseLocation = new Point2D();
		/// <summary>
		/// Holds the object being dragged. It is set by FindObj on a press or double-click and set
		/// back to null after every release, so a mouse move without a new press does nothing.
		/// </summary>
		internal GraphObj selectedObj = new ChartText();
		/// <summary>
		/// Chooses the axes of the move on release: 0 moves along X only, 1 along Y only, and any
		/// other value, including the default 2, moves along both.
		/// </summary>
		internal int moveAddTextMode = 2;
		internal string moveAddTextFilter = "GraphObj";
		/// <summary>
		/// Name of the AddTextList entry paired with the last object that FindObj hit. It is
		/// String.Empty when no entry matched, and the lookups in OnDoubleClick and OnMouseUp then
		/// compare entry names against the empty string.
		/// </summary>
		internal string currentName=String.Empty;

		#endregion

		#region Constructors	

		public MoveAddText() {}

		public MoveAddText(ChartView component)
		{
			chartObjComponent = component;
		}	

		public MoveAddText(ChartView component, MouseButtons buttonmask, string object1filter)
		{					 
			chartObjComponent = component;				
			buttonMask = buttonmask;
			moveAddTextFilter = object1filter;
		}

		public MoveAddText(ChartView component, MouseButtons buttonmask)
		{					 
			chartObjComponent = component;				
			buttonMask = buttonmask;
		}		

		#endregion

		#region Methods

		/// <summary>
		/// Adds no checks of its own and returns whatever the base listener reports.
		/// </summary>
		public override int ErrorCheck(int nerror)
		{		
			int nmax;	
			nmax = base.ErrorCheck(nerror);		
			return(nmax);
		}//eom


		/// <summary>
		/// OnMouseDown: Called when a mouse button is pushed down
		/// </summary>
		/// <param name="mouseevent"> </param>
		public override void OnMouseDown(MouseEventArgs mouseevent)
		{
			Point2D p2d = new Point2D();
			p2d.SetLocation(mouseevent.X, mouseevent.Y);	

			if(enabled) {
				// MouseButtons is a flag set, so a press passes when it shares any bit with the
				// mask; for example, Left tested against Left|Right passes.
				if((mouseevent.Button & buttonMask) != 0) {					
					selectedObj = FindObj(p2d);							
					// FindObj sets startMouseLocation to this same point on a hit, so the first
					// frame has zero shift and sits exactly on the object's bounding box.
					endMouseLocation.SetLocation(p2d.GetX(), p2d.GetY());
					if(selectedObj != null) {
						// XOR mode must be on before the first frame is drawn, because later moves
						// erase the frame by drawing the identical frame again.
						chartObjScale.StartXORMode(chartObjComponent, chartObjAttributes.PrimaryColor, 0);
						DrawBoundingBox(tempGraphics, startMouseLocation, endMouseLocation);
						chartObjComponent.TurnOffOtherListners(this);
					}
				}
			}
		}//eom


		public override void OnClick(EventArgs mouseevent)
		{
		}//eom

		public override void OnDoubleClick(EventArgs mouseevent)
		{

			// The cast throws InvalidCastException unless the EventArgs passed in is actually a
			// MouseEventArgs.
			MouseEventArgs eventArgs = (MouseEventArgs)(object)mouseevent;

			Point2D p = new Point2D();
			p.SetLocation(eventArgs.X, eventArgs.Y);	

			if(enabled) {
				if((eventArgs.Button&buttonMask) != 0) {					
					// A double-click runs the same hit test as a press, so it also overwrites
					// startMouseLocation and currentName.
					selectedObj = FindObj(p);							
					endMouseLocation.SetLocation(p.GetX(), p.GetY());
					if(selectedObj != null) {

						ArrayList addTextObjects = chartObjComponent.AddTextList;
						for(int i=0; i<addTextObjects.Count; i++){	
							Dictionary<string, object> hash = (Dictionary<string, object>)addTextObjects[i];
							// Entries without a Name key are skipped; only the first entry whose
							// name matches is selected.
							if(hash.ContainsKey("Name") && hash["Name"].ToString() == currentName)
							{									
								chartObjComponent.AddTextName = currentName;									
								// Force control to re-draw background.
								chartObjComponent.ParentForm.BackgroundImageLayout = ImageLayout.Center;
								chartObjComponent.ParentForm.BackgroundImageLayout = ImageLayout.Stretch;	
								break;
							}
						}
					}
				}
			}
		}//eom

	
		public bool IsMoveableObject(GraphObj chartobj)
		{
			// Uses the same test as FindObj: only a moveable type of exactly 1 counts as movable.
			bool ret = false;

			ret = (chartobj.GetMoveableType() == 1);
			return(ret);
		}//eom

		/// <summary>
		/// Offsets the selected object's bounding box by pstop minus pstart, truncating each value
		/// to int, then draws it in screen coordinates. For example, a box at (10,20) sized 50x15,
		/// with start (30,25) and stop (40,22), gives a shift of (10,-3) and a frame at (20,17)
		/// sized 50x15.
		/// </summary>
		public virtual void DrawBoundingBox(Graphics g2, Point2D pstart, Point2D pstop)
		{
			Rectangle2D surrBox = selectedObj.GetBoundingBox();
			Point2D shift = new Point2D(pstop.GetX() - pstart.GetX(),
										pstop.GetY()-pstart.GetY());
			
			Rectangle2D shiftBox = new  Rectangle2D((int)(surrBox.GetX()+shift.GetX()),
													(int)(surrBox.GetY()+shift.GetY()),
													(int)surrBox.GetWidth(),
													(int)surrBox.GetHeight());
			Rectangle rect = chartObjComponent.RectangleToScreen(shiftBox.GetRectangle());
			chartObjScale.DrawReversibleFrame(rect, Color.White, FrameStyle.Dashed);
		}//eom


		public override void OnMouseMove(MouseEventArgs mouseevent)
		{
			Point2D p = new Point2D();
			p.SetLocation(mouseevent.X, mouseevent.Y);	

			if(enabled) {
				if(selectedObj != null) {				
					if((mouseevent.Button&buttonMask) != 0) {
						// Erases the frame at the previous end point before moving the end point
						// and drawing the frame again.
						DrawBoundingBox(tempGraphics, startMouseLocation, endMouseLocation);
						endMouseLocation.SetLocation(p.GetX(), p.GetY());
						DrawBoundingBox(tempGraphics, startMouseLocation, endMouseLocation);
					}
				}
			}
		}//eom


		public override void OnMouseUp(MouseEventArgs mouseevent)
		{
			Point2D p = new Point2D();
			p.SetLocation(mouseevent.X, mouseevent.Y);	

			if(enabled) {
				if(selectedObj != null) {				
					if((mouseevent.Button&buttonMask) != 0) {
						endMouseLocation.SetLocation(p.GetX(), p.GetY());
						DrawBoundingBox(tempGraphics, startMouseLocation, endMouseLocation);
						chartObjScale.EndXORMode(chartObjComponent);

						PhysicalCoordinates objScale = selectedObj.GetChartObjScale();
						// If the object has no scale, the drag ends without moving anything, and
						// the listeners and drag state are restored.
						if(objScale == null) {
							chartObjComponent.TurnOnAllListners();
							tempGraphics = null;
							selectedObj = null;
							return;
						}

						// Both points are converted through the object's scale and position type,
						// so the shift is in the object's coordinate system rather than in pixels.
						Point2D convstart = objScale.ConvertCoord(selectedObj.GetPositionType(), startMouseLocation, 0);
						Point2D convstop = objScale.ConvertCoord(selectedObj.GetPositionType(), endMouseLocation, 0);
						Point2D shift = new Point2D(convstop.GetX() - convstart.GetX(),convstop.GetY() - convstart.GetY());
						switch(moveAddTextMode){
							case 0:
								selectedObj.MoveRel(shift.GetX(), 0);
								break;
							case 1:
								selectedObj.MoveRel(0, shift.GetY());
								break;
							default:
								selectedObj.MoveRel(shift.GetX(), shift.GetY());
								break;
						}

						ArrayList addTextObjects = chartObjComponent.AddTextList;
						for(int i=0; i<addTextObjects.Count; i++){	
							Dictionary<string, object> hash = (Dictionary<string, object>)addTextObjects[i];
							if(hash.ContainsKey("Name") && hash["Name"].ToString() == currentName){

								// The entry's X/Y are fractions of the client size, as
								// findATObject shows by multiplying them back. A shift of 40 on an
								// 800-wide view adds 0.05. The unboxing requires the stored X and
								// Y to be boxed doubles.
								hash["X"] = (double)hash["X"] + shift.GetX()/chartObjComponent.ClientSize.Width;
								hash["Y"] = (double)hash["Y"] + shift.GetY()/chartObjComponent.ClientSize.Height;
								break;
							}
						}

						chartObjComponent.TurnOnAllListners();
						chartObjComponent.UpdateDraw();
					}
				}
			}
			// Reached whether or not a drag happened, so any release ends the current selection.
			tempGraphics = null;
			selectedObj = null;
		}//eom


		/// <summary>
		/// FindObj finds the object selected
		/// </summary>
		/// <param name="testpoint"></param>
		/// <returns></returns>
		public GraphObj FindObj(Point2D testpoint)
		{
			// Objects are tested in list order and null entries are skipped. The first movable
			// object whose CheckIntersection reports a hit is returned, and null is returned when
			// nothing is hit. Only a hit updates startMouseLocation and currentName.
			ArrayList chartObjects = chartObjComponent.GetAddTextObjectsArrayList();
			ArrayList addTextObjects = chartObjComponent.AddTextList;

			NearestPointData dataret = new NearestPointData();

			int i, np = chartObjects.Count;
			GraphObj chartobj = null;
			for(i=0; i<np; i++) {
				chartobj = (GraphObj)chartObjects[i];
				if(chartobj == null)
					continue;
				else if(chartobj.GetMoveableType() == 1) {
					if(chartobj.CheckIntersection(testpoint, dataret) == true) {
						startMouseLocation.SetLocation(testpoint.GetX(), testpoint.GetY());
						currentName = findATObject(chartobj, addTextObjects);
						return(chartobj);
					}
				}			
			}
			return(null);
		}//eom

		/// <summary>
		/// Pairs an object with a list entry by position: the entry's fractional X/Y times the
		/// client size must equal the object's location. With X = 0.25 on an 800-wide view, the
		/// match needs x = 200. An OptText of "False" pairs only with a ChartShape and "True" only
		/// with a StringLabel. The first match's Name is returned, or String.Empty if none matches.
		/// </summary>
		private string findATObject(GraphObj aChartObj, ArrayList addTextObjects)
		{

			for(int i=0; i<addTextObjects.Count; i++){							
				Dictionary<string, object> hash = (Dictionary<string, object>)addTextObjects[i];

				Point2D point2d = new Point2D();
				// X and Y are read before any key check, so an entry that lacks either key throws
				// KeyNotFoundException.
				point2d.X = (double)hash["X"] * chartObjComponent.ClientSize.Width;
				point2d.Y = (double)hash["Y"] * chartObjComponent.ClientSize.Height;

				if(hash.ContainsKey("OptText") && hash["OptText"].ToString() == "False" && ChartSupport.IsKindOf(aChartObj,"ChartShape")){
					if(point2d.EqualValues(aChartObj.location)){
						return  hash["Name"].ToString();
					}
				}
				else if(hash.ContainsKey("OptText") && hash["OptText"].ToString() == "True" && ChartSupport.IsKindOf(aChartObj,"StringLabel")){
					if(point2d.EqualValues(aChartObj.location)){
						return hash["Name"].ToString();
					}	
				}
			}
			return(String.Empty);
		}//eom

/// <summary>
/// SetMoveAddTextMode: Set the move text mode
/// </summary>
/// <param name="movemode"></param>
	public void SetMoveAddTextMode(int movemode)
		{
			// The value is not range-checked; anything other than 0 or 1 acts as a move along both
			// axes.
			moveAddTextMode = movemode;
		}//eom	

		/// <summary>
		/// GetMoveAddTextMode: Get the move text mode
		/// </summary>
		/// <returns></returns>
		public int GetMoveAddTextMode()
		{
			return moveAddTextMode;
		}//eom	

		/// <summary>
		/// SetMoveAddTextFilter: Set the move text filter
		/// </summary>
		/// <param name="objfilter"></param>
		public void SetMoveAddTextFilter(string objfilter)
		{
			moveAddTextFilter = objfilter;
		}//eom	

/// <summary>
/// GetMoveAddTextFilter: Get the move text filter
/// </summary>
/// <returns></returns>
public string GetMoveAddTextFilter()
		{
			return moveAddTextFilter;
		}//eom	

#region Properties
		/// <summary>
		/// Reads and writes the same field as SetMoveAddTextMode and GetMoveAddTextMode.
		/// </summary>
		public int MoveAddTextMode { get{return(moveAddTextMode);} set{ moveAddTextMode = value; } }

		public string MoveAddTextFilter { get{return(moveAddTextFilter);} set{ moveAddTextFilter = value; } }

		#endregion

		#region Cloning

		/// <summary>
		/// Copies settings only: mode, button mask, filter and enabled flag, plus whatever the base
		/// copies. The drag state (selectedObj, start and end points, currentName) is not copied. A
		/// null source leaves this object unchanged.
		/// </summary>
		public void Copy(MoveAddText source)
		{			
			if(source != null) {
				base.Copy(source);
				moveAddTextMode = source.MoveAddTextMode;
				buttonMask = source.buttonMask;
				moveAddTextFilter = source.MoveAddTextFilter;			
				enabled = source.enabled;
			}
		}//eom

		public override object Clone()
		{
			// The clone is built with the parameterless constructor, so it has a view only if
			// base.Copy supplies one.
			MoveAddText tempmouse = new MoveAddText();
			tempmouse.Copy(this);
			return (tempmouse);
        }//eom
		#endregion

		#endregion
	}//eoc
}
