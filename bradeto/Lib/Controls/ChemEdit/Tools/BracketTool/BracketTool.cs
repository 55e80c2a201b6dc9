using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BracketTool
{
	/// <summary>
	/// Bracket tool's tool
	/// </summary>
	internal class BracketTool : AbstractTool
	{
 
		/// <summary>
		/// The start point of the bracket
		/// </summary>
		private PointF start;

		/// <summary>
		/// Is there an undoable action stored at the toplevel of the undo stack of the edit document
		/// </summary>
		private bool undoAvailable;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="editor">reference to the editor</param>
		public BracketTool(IEditor editor) : base(editor)
		{
			// setup the tool data
			ToolData = new BracketToolData();
		}

		/// <summary>
		/// My tool type
		/// </summary>
		public override Tools ToolType
		{
			get{return Tools.BracketTool;}
		}

		/// <summary>
		/// Shortcut to the bracket tool data
		/// </summary>
		private BracketToolData BracketToolData
		{
			get{return (BracketToolData)ToolData;}
		}

	
		/// <summary>
		/// The mouse button is pressed down.
		/// Start defining bracket and set the start point
		/// </summary>
		/// <param name="e">mouse event arguments</param>
		/// <param name="lp">the document position of the mouse cursor</param>
		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown (e, lp);

			start = lp;
			// A new gesture starts with no preview to undo and no pending cancel.
			undoAvailable = false;
			ResetCanceledFlag();
		}

		/// <summary>
		/// The mouse button is pressed down and the cursor is moved.
		/// Extend bracket
		/// </summary>		
		/// <param name="e">mouse event arguments</param>
		/// <param name="lp">the document position of the mouse cursor</param>
		public override void MouseDrag(MouseEventArgs e, PointF lp)
		{
			base.MouseDrag (e, lp);

			// After a cancel, further drag steps are ignored until the button is released.
			if(OperationCanceled) return;

			// The preview from the previous drag step is undone before a new one is added, so at
			// most one preview bracket exists at a time.
			UndoLast();

			// start new bracket
			if(MovedFarEnough(lp))
			{
				Rectangle bracketRect = new Rectangle(start, lp);

				// create a bracket
				AbstractBracketData bracketData = (AbstractBracketData)BracketToolData.StandardBracketData.Clone();
				bracketData.SetBracketPositions(bracketRect.UpperLeft, bracketRect.LowerLeft, bracketRect.UpperRight, bracketRect.LowerRight);

				// create undoable action
				IAction action = new AddObjectDataAction(Sketch, bracketData);
				// Only the preview goes through PerformUndoableAction. It is removed again by
				// UndoLast on the next drag step, on release or on cancel. The final bracket uses
				// PerformUndoableUserAction.
				PerformUndoableAction(action);
				undoAvailable = true;
			}
			CalculateAndUpdate();
		}

		/// <summary>
		/// The mouse button is released
		/// </summary>
		/// <remarks>Finalize bracket</remarks>
		/// <param name="e">mouse event arguments</param>
		/// <param name="lp">the document position of the mouse cursor</param>
		public override void MouseUp(MouseEventArgs e, PointF lp)
		{
			base.MouseUp (e, lp);

			if(OperationCanceled)
			{
				// A cancelled gesture ends here without adding anything. Its preview was already
				// undone by CancelOperation.
				ResetCanceledFlag();
				return;
			}
			// remove the live preview
			UndoLast();

			// start the new bracket
			if(MovedFarEnough(lp))
			{
				Rectangle bracketRect = new Rectangle(start, lp);
				PointF upperLeft = bracketRect.UpperLeft;
				PointF lowerLeft = bracketRect.LowerLeft;
				PointF upperRight = bracketRect.UpperRight;
				PointF lowerRight = bracketRect.LowerRight;

				// The bracket is built from the adapted corners, not the dragged rectangle. If
				// adapting fails, nothing is added, and because the preview is already gone the
				// gesture leaves no trace.
				if(AdaptBrackets(ref upperLeft, ref lowerLeft, ref upperRight, ref lowerRight))
				{
					// create a bracket
					AbstractBracketData bracketData = (AbstractBracketData)BracketToolData.StandardBracketData.Clone();
					bracketData.SetBracketPositions(upperLeft, lowerLeft, upperRight, lowerRight);
					
					// crate a undoable action
					IAction action = new AddObjectDataAction(Sketch, bracketData);
					PerformUndoableUserAction(action);
				}
			}
			CalculateAndUpdate();
		}

		/// <summary>
		/// Move the edges of the bracket so that they do not graze the 
		/// bonds in the sketch
		/// </summary>
		/// <param name="upperLeft">the upper left</param>
		/// <param name="lowerLeft">the lower left</param>
		/// <param name="upperRight">the upper right</param>
		/// <param name="lowerRight">the lower right</param>
		private bool AdaptBrackets(ref PointF upperLeft, ref PointF lowerLeft, ref PointF upperRight, 
			ref PointF lowerRight)
		{
			// a bracket can only fence in a molecule
			// if it has exactly 2 (one on the left and one on the right) bond intersections

			// so let's calculate the intersections on the left and the right

			// get the intersections with the bonds in the sketch
			ArrayList leftBonds;
			ArrayList rightBonds;
			if(!GetIntersectingBonds(upperLeft, lowerLeft, upperRight, lowerRight, 
				out leftBonds, out rightBonds)) return false;

			// Both sides must cross the same number of bonds. Only 0, 1 or 2 crossings per side
			// are handled, and any higher count yields no bracket.
			if(leftBonds.Count != rightBonds.Count) return false;
			switch(leftBonds.Count)
			{
				case 0:
					return AdaptBracketsNoBondIntersection(ref upperLeft, ref lowerLeft, 
						ref upperRight, ref lowerRight);
				case 1:
					return AdaptBracketsOneBondIntersection((BondData)leftBonds[0], 
						(BondData)rightBonds[0], ref upperLeft, ref lowerLeft, ref upperRight, 
						ref lowerRight);
				case 2:
					return AdaptBracketsTwoBondIntersection((BondData)leftBonds[0], 
						(BondData)leftBonds[1], (BondData)rightBonds[0], 
						(BondData)rightBonds[1], ref upperLeft, ref lowerLeft, ref upperRight, 
						ref lowerRight);
					default:
						return false;
			}
		}

		/// <summary>
		/// Get the bonds on the left side and the 
		/// bonds on the right side that are grazed by the 
		/// specified edges of the bracket
		/// </summary>
		/// <param name="upperLeft">the upper left</param>
		/// <param name="lowerLeft">the lower left</param>
		/// <param name="upperRight">the upper right</param>
		/// <param name="lowerRight">the lower right</param>
		/// <param name="leftBonds">the bonds on the left</param>
		/// <param name="rightBonds">the bonds on the right</param>
		/// <returns>if the method is successful</returns>
		private bool GetIntersectingBonds(PointF upperLeft, PointF lowerLeft, PointF upperRight, 
			PointF lowerRight, out ArrayList leftBonds, out ArrayList rightBonds)
		{
			leftBonds = new ArrayList();
			rightBonds = new ArrayList();

			LineF leftLine = new LineF(upperLeft, lowerLeft);
			LineF rightLine = new LineF(upperRight, lowerRight);

			// Only bonds are tested. The list order follows the container's enumeration order,
			// which decides which bond counts as the first or second on a side.
			foreach(AbstractObjectData objectData in Sketch.MainDataObjectContainer)
			{
				if(objectData.MainObjectType == MainObjectTypes.Bond)
				{
					BondData bondData = (BondData)objectData;
					bool leftIntersecting = bondData.BondLine.Intersects(leftLine);
					bool rightIntersecting = bondData.BondLine.Intersects(rightLine);

					// a bracket rectangle grazing the bond will result in no output
					// (a bracket can not both fence in a molecule and graze a bond at the same time)
					if(leftIntersecting && rightIntersecting)
					{
						// A single bond crossing both bracket lines rejects the whole bracket,
						// even if other bonds would fit.
						return false;
					}

					if(leftIntersecting) leftBonds.Add(bondData);
					if(rightIntersecting) rightBonds.Add(bondData);
				}
			}
			return true;
		}

		/// <summary>
		/// Adapt the brackets if no bond is grazed by the
		/// bracket lines
		/// </summary>
		/// <param name="upperLeft">the upper left</param>
		/// <param name="lowerLeft">the lower left</param>
		/// <param name="upperRight">the upper right</param>
		/// <param name="lowerRight">the lower right</param>
		private bool AdaptBracketsNoBondIntersection(ref PointF upperLeft, ref PointF lowerLeft, 
			ref PointF upperRight, ref PointF lowerRight)
		{
			// get the objects that are in the bracket region
			ICollection<AbstractObjectData> objects = Sketch.MainDataObjectContainer.GetObjectsInShape(
				new Rectangle(upperLeft, lowerRight));

			// collect these objects and recursivly all objects connected to them
			Hashtable connectedObjects = new Hashtable();
			// Every object touched by the rectangle pulls in its whole connected structure, so a
			// partly covered molecule is enclosed completely.
			foreach(AbstractObjectData objectData in objects)
			{
				AddObjectRecursive(objectData, connectedObjects);
			}

			// now that we have all the objects in a hashtable we can now cycle 
			// over the keys which are all the corresponding objects 
			// to get all the visual objects

			if(connectedObjects.Count == 0) return false;

			Rectangle targetingRect = new Rectangle();
			foreach(AbstractObjectData objectData in connectedObjects.Keys)
			{
				AbstractVisualObject visualObject = Sketch.GetVisualObjectOf(objectData);
				if(visualObject != null)
				{
					// Objects without a visual object do not enlarge the rectangle.
					targetingRect = targetingRect.Union(visualObject.BoundingRectangle);
				}
			}

			// now add the distance between the tageting rect and the bounding rect
			targetingRect.Inflate(BracketToolData.StructureDistance);

			// and set the target values	
			upperLeft = targetingRect.UpperLeft;
			// With no bonds crossed, the result is always an axis-aligned rectangle around the
			// structures, inflated by StructureDistance.
			lowerLeft = targetingRect.LowerLeft;
			upperRight = targetingRect.UpperRight;
			lowerRight = targetingRect.LowerRight;

			return true;
		}

		/// <summary>
		/// Adapt the brackets if we have exactly one bond grazed by the bracket
		/// </summary>
		/// <param name="leftBond">the bond on the left grazed</param>
		/// <param name="rightBond">the bond on the right grazed</param>
		/// <param name="upperLeft">the upper left</param>
		/// <param name="lowerLeft">the lower left</param>
		/// <param name="upperRight">the upper right</param>
		/// <param name="lowerRight">the lower right</param>
		private bool AdaptBracketsOneBondIntersection(BondData leftBond, 
			BondData rightBond, ref PointF upperLeft, ref PointF lowerLeft, 
			ref PointF upperRight, ref PointF lowerRight)
		{
			// The dragged rectangle is discarded here. Each side gets a vertical line through its
			// own bond's center x. The line spans the bond's y-range plus StructureDistance at
			// both ends. Example: atoms at y=10 and y=30 with StructureDistance 5 give y1=5 and
			// y2=35.
			float x1,x2,y1,y2,y3,y4;

			// the bond's center defines the x-dimension
			x1 = x2 = leftBond.BondLine.Center.X;
			// make sure that we are above and below the centers
			y1 = Math.Min(leftBond.FirstAtom.Position.Y, leftBond.SecondAtom.Position.Y) 
				- BracketToolData.StructureDistance;
			y2 = Math.Max(leftBond.FirstAtom.Position.Y, leftBond.SecondAtom.Position.Y) 
				+ BracketToolData.StructureDistance;
			upperLeft = new PointF(x1, y1);
			lowerLeft = new PointF(x2, y2);

			x1 = x2 = rightBond.BondLine.Center.X;
			// make sure that we are above and below the centers
			y3 = Math.Min(rightBond.FirstAtom.Position.Y, rightBond.SecondAtom.Position.Y) 
				- BracketToolData.StructureDistance;
			y4 = Math.Max(rightBond.FirstAtom.Position.Y, rightBond.SecondAtom.Position.Y) 
				+ BracketToolData.StructureDistance;
			upperRight = new PointF(x1, y3);
			lowerRight = new PointF(x2, y4);

			return true;
		}

		/// <summary>
		/// Adapt the brackets if we have y=two bonds grazed per horizontal side (left or right)
		/// </summary>
		/// <param name="leftBond1">one of the two bonds gazed on the left</param>
		/// <param name="leftBond2">one of the two bonds gazed on the left</param>
		/// <param name="rightBond1">one of the two bonds gazed on the right</param>
		/// <param name="rightBond2">one of the two bonds gazed on the right</param>
		/// <param name="upperLeft">the upper left of the bracket</param>
		/// <param name="lowerLeft">the lower left of the bracket</param>
		/// <param name="upperRight">the upper right of the bracket</param>
		/// <param name="lowerRight">the lower right of the bracket</param>
		/// <returns>if the method is successful</returns>
		private bool AdaptBracketsTwoBondIntersection(BondData leftBond1, BondData leftBond2, 
			BondData rightBond1, BondData rightBond2, ref PointF upperLeft, ref PointF lowerLeft, 
			ref PointF upperRight, ref PointF lowerRight)
		{
			// we start with the left side. the line defined by the bonds' centers determines
			// where we have to go
			LineF bondConnectionLeft = new LineF(leftBond1.BondLine.Center, leftBond2.BondLine.Center);
			
			// the translation for the bracket positions  
			VectorF translation = bondConnectionLeft.V.LengthVector(BracketToolData.StructureDistance);

			// make it longer on both sides
			bondConnectionLeft.P1 = bondConnectionLeft.P1 - translation;
			// The bracket line lies along the line joining the two bond centers, so it can be
			// tilted rather than vertical. The two sides are computed independently.
			bondConnectionLeft.P2 = bondConnectionLeft.P2 + translation;

			// ensure that the y-coord of P1 is less than that of P2
			if(bondConnectionLeft.P1.Y < bondConnectionLeft.P2.Y)
			{
				// The point with the smaller y becomes the upper corner. With equal y values the
				// else branch applies, and P2 becomes the upper corner.
				upperLeft = bondConnectionLeft.P1;
				lowerLeft = bondConnectionLeft.P2;
			}
			else
			{
				upperLeft = bondConnectionLeft.P2;
				lowerLeft = bondConnectionLeft.P1;
			}

			// the very same stuff for the right bracket
			LineF bondConnectionRight = new LineF(rightBond1.BondLine.Center, rightBond2.BondLine.Center);
			
			// the translation for the bracket positions  
			translation = bondConnectionRight.V.LengthVector(BracketToolData.StructureDistance);

			// make it longer on both sides
			bondConnectionRight.P1 = bondConnectionRight.P1 - translation;
			bondConnectionRight.P2 = bondConnectionRight.P2 + translation;

			// ensure that the y-coord of P1 is less than that of P2
			if(bondConnectionRight.P1.Y < bondConnectionRight.P2.Y)
			{
				upperRight = bondConnectionRight.P1;
				lowerRight = bondConnectionRight.P2;
			}
			else
			{
				upperRight = bondConnectionRight.P2;
				lowerRight = bondConnectionRight.P1;
			}
			return true;
		}

		/// <summary>
		/// Add the objectData and its connected objcets to the hashtable 
		/// containing the all objects within a bracket (called recursively)
		/// </summary>
		/// <param name="objectData">the object to add</param>
		/// <param name="objects">the hashtable of the collected objects</param>
		private void AddObjectRecursive(AbstractObjectData objectData, Hashtable objects)
		{
			// The membership check ends the recursion on rings and shared neighbours. Without it,
			// a cyclic structure would recurse forever.
			if(!objects.Contains(objectData))
			{
				objects.Add(objectData, null);

				// cycle over connected objects
				foreach(AbstractObjectData connectedObject in objectData.ConnectedObjects)
				{
					AddObjectRecursive(connectedObject, objects);
				}
			}
		}


		/// <summary>
		/// A minimal distance relating to the base point of 
		/// the mouse is required to prevent flickering
		/// </summary>
		/// <param name="p">the current position of the mouse</param>
		/// <returns>if the defined distance between the start point of the bracket
		/// and the current mouse position is large enough</returns>
		private bool MovedFarEnough(PointF p)
		{
			float dY = Math.Abs(p.Y - start.Y);
			float dX = Math.Abs(p.X - start.X);
			// Both axes must exceed 4 units. A purely horizontal or vertical drag never produces a
			// bracket. Example: a start at (0,0) and the cursor at (10,3) gives none.
			return dY > 4 && dX > 4;
		}


		/// <summary>
		/// removes the last undoable action from the stack of the edit document
		/// if this is the case according to the undoAvailable flag
		/// </summary>
		private void UndoLast()
		{
			// The flag ensures Editor.Undo removes only this tool's own preview, never an earlier
			// user action.
			if(!undoAvailable) return;
			Editor.Undo();
			undoAvailable = false;
		}
		
		/// <summary>
		/// Can I cancel the operation running?
		/// </summary>
		public override bool CancelAvailable
		{
			// A cancel is possible only during a drag and only once per gesture.
			get{return Dragging && !OperationCanceled;}
		}

		/// <summary>
		/// cancel the bracket
		/// </summary>
		public override void CancelOperation()
		{
			if(!CancelAvailable) return;
			base.CancelOperation ();

			// This removes the live preview. MouseUp then sees OperationCanceled and only resets
			// the flag.
			UndoLast();
			CalculateAndUpdate();
		}

		/// <summary>
		/// The editor is deactivated. Cancel bracket and undo stuff
		/// </summary>
		public override void EditorDeactivated()
		{
			base.EditorDeactivated ();
			// Deactivating mid-drag removes the preview, so no half-drawn bracket stays in the
			// document.
			if(CancelAvailable) CancelOperation();
		}
	}
}
