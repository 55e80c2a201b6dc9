using System;
using System.Drawing;
using System.Windows.Forms;

using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

using bradeto.Lib.Controls.ChemEdit.Selections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

using bradeto.Lib.Controls.ChemEdit.Configurations;


using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
    /// <summary>
    /// Interface implemented by all Tools and Subtools of the Editor.
    /// </summary>
	internal interface ITool // incorporated by all tools
	{
		Tools ToolType { get; } // type independent ids of each tool
		bool IsActive { get; }
		void Activate();   // tool becomes active -> calculations begin
		void Deactivate(); // tool become inactive -> calculations end
		void FocusLost(); // tool loses focus
		void FocusGained();// tool get focus
	    void EditorDeactivated(); // the editor was deactivated
		IEditor Editor { get; }	// returns the drawing system
		// mouse event functions
		void MouseDown(MouseEventArgs e, PointF lp);	// Mouse down at point lp
		/// <summary>
		/// In the mouse calls, e carries control pixels and lp the matching sketch point. The text
		/// tool positions its box from e and the new text from lp.
		/// </summary>
		void MouseDrag(MouseEventArgs e, PointF lp);	// Drag to point lp
		void MouseUp(MouseEventArgs e, PointF lp);	// Mouse up at point lp
		bool AllowsDoubleClick(MouseEventArgs e, PointF lp); // test if double clicks are possible
		void MouseDoubleClick(MouseEventArgs e, PointF lp);	// Mouse double click at point lp
		void MouseMove(MouseEventArgs e, PointF lp);	// Mouse move in drawing system
		void MouseEnter(); // called when the mouse enters the controls
		void MouseLeave(); // called when the mouse leaves the controls
		/// <summary>
		/// The hint may be any object. Implementations test its type and ignore the rest, as the
		/// text tool does.
		/// </summary>
		void PerformAction(object hint);	// to perform an action assigned by the hint
	
		// keyboard event functions
		void KeyPressed(KeyPressEventArgs e);	// key pressed
		void KeyDown(KeyEventArgs e); // key press track function
		void KeyUp(KeyEventArgs e); // key release track function

		// Data event functions
		Sketch Sketch { get; set; }	// assign a structure document to the current tool
        /// <summary>
        /// A tool may cast this to its own data type, so the data must match the tool.
        /// </summary>
        ToolData ToolData { get; set; }
		// Drawing event functions
		void PreSketchCalculate();	// notification before planning for an update
		void PostSketchCalculate();	// notification after drawing occurred
		void PreSketchDraw(Graphics drawGraphics, Rectangle clipRectangle);	// notification before drawing occurred
		/// <summary>
		/// Draws overlays such as a drag rectangle on top of the sketch.
		/// </summary>
		void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle);	// notification after drawing occurred
		
		// Command Events
		bool CancelAvailable{ get;}
		/// <summary>
		/// When CancelAvailable is false this should do nothing; the text tool returns early in
		/// that case.
		/// </summary>
		void CancelOperation();
	}

    public enum ToolActionHints	{None, MapSelectFirstAtom, MapSelectReactant, MapSelectProduct}
	
    /// <summary>Delegate to implement tool event handler.</summary>
	public delegate void ToolEventHandler(object sender, ToolEventEventArgs e);
	/// <summary>Delegate to implement action hint event handler.</summary>
	public delegate void ToolActionHintEventHandler(object sender, ToolActionHintEventArgs e);
}
