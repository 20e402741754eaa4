using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace SelroVo 
{

  ///**************************** Class GroupToolTip ***********************
  ///
  /// A GroupToolTip is a data tool tip that processes mouse down
  /// events and displays a boxed string containing the text of the 
  /// group label that was clicked.
  ///
  /// Version 6.9.9
  /// 
  ///****************************************************************************

  public class GroupToolTip : DataToolTip
  {
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    internal NotesLabel selectedObj = new NotesLabel();
    internal System.Collections.ArrayList groupList = new System.Collections.ArrayList();
  
    /// <summary>
    /// Runs from the first two constructors only. The constructor that takes a button mask does not
    /// call it.
    /// </summary>
    void InitDefaults()             // Initialize the data tool tip
    {
      // The text template stays disabled until a tooltip is actually drawn, which enables it.
      textTemplate.SetChartObjEnable(0);
      textTemplate.SetTextBgColor(Color.FromArgb(255, 255, 204));
      textTemplate.SetTextBgMode(true);
      // This is the default trigger: either the left or the right mouse button.
      buttonMask = MouseButtons.Left | MouseButtons.Right;
    }

    public override Object Clone()   // Makes a clone of this object
    {
      GroupToolTip markernew = new GroupToolTip();

      markernew.Copy(this);

      return markernew;
    }


    /// <summary>
    /// Construction
    /// </summary>
    public GroupToolTip()
    {
      InitDefaults();
    }

    public GroupToolTip(ChartView component)
    {
      chartObjComponent = component;
      InitDefaults();
    }

    public GroupToolTip(ChartView component, MouseButtons buttonmask)
    {
      chartObjComponent = component;
      buttonMask = buttonmask;
    }

    /// <summary>
    /// Overrides OnMouseDown default
    /// </summary>
    /// <param name="mouseevent"></param>
    public override void OnMouseDown(System.Windows.Forms.MouseEventArgs mouseevent)
    {
      Point2D pos = new Point2D();

      pos.SetLocation(mouseevent.X, mouseevent.Y);

      if (enabled)                                                // Mouse events enabled
      {
        // A button counts only if it is in buttonMask. The other buttons fall through and do
        // nothing.
        if((mouseevent.Button & buttonMask) > 0)
        {
          NearestPointData nearestobj = new NearestPointData();

          // Labels are tested in list order. The first hit that draws ends the handler, so later
          // overlapping labels are never tested.
          for (int i = 0; i < groupList.Count; i++)
          {
            GroupLabel gl = (GroupLabel)groupList[i];

            if (gl.CheckIntersection(pos, nearestobj))
            {
              selectedCoordinateSystem = gl.GetChartObjScale();
              // Turns the pixel click position into the label's own position type, so the box is
              // anchored where the user clicked.
              actualCursorPosition = selectedCoordinateSystem.ConvertCoord(gl.GetPositionType(), pos, 0);

              toolTipGraphics = chartObjComponent.CreateGraphics();

              if (nearestobj.nearestPointIndex >= 0)
              {
                nearestDataValue = (Point2D)nearestobj.nearestPoint.Clone();     // Save the nearest data point clicked

                if (dataToolTipFormat != 0)
                {
                  Draw(toolTipGraphics, gl);   // Send the group label object
                  return;
                }
              }
            }
          }
        }
      }
    }
    // Draws the tool tip for a group label
    public void Draw(Graphics g2, GroupLabel ct)
    {
      DrawDefaultDataToolTip(ct);
    }

    void DrawDefaultDataToolTip(GroupLabel ct)       // Default drawing routine
    {
      // Nothing to draw on until a mouse-down has created the graphics object.
      if (toolTipGraphics == null)                                             // Global graphics object
        return;


      // Create Tool Tip Text
      textTemplate.SetTextString(ct.OriginalText);
      textTemplate.SetTextFont(ct.GroupToolTipFont);

      // Draw the ToolTip string object
      if (textTemplate.textString.Length > 0)
      {
        // Empty label text draws nothing and leaves tooltipActive as it was.
        textTemplate.SetChartObjScale(selectedCoordinateSystem);
        textTemplate.SetLocation(actualCursorPosition.GetX(), actualCursorPosition.GetY(), ct.GetPositionType());

        textTemplate.SetChartObjEnable(1);
        textTemplate.Draw(toolTipGraphics);

        tooltipActive = true;                                               // Mouse modifier is active
      }
    }

    /// <summary>
    /// Adds a group graph object to the local list
    /// </summary>
    public int AddGroupObject(GroupLabel group)
    {
      // ArrayList.Add returns the zero-based index of the new entry. Duplicates are allowed.
      return groupList.Add(group);
    }
    public ArrayList GroupList
    {
      get { return groupList; }
      // Every item must be a GroupLabel, because OnMouseDown casts each one. Any other type throws
      // InvalidCastException on the next click.
      set { groupList = value; }
    }
  }
}
