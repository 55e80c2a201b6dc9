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
using bradeto.Lib.Controls.ChemEdit.Visualization;


namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTool
{
	/// <summary>
	/// Appending bonds state
	/// </summary>
	internal class AppendBondEditingState : AbstractBondEditingState, IAddBondState
	{
		
		/// <summary>
		/// stores if we had a alternative angle the last time
		/// </summary>
		private static bool nextBondGreatAngle = true;

		/// <summary>
		/// The atom the user began his drag with.
		/// May be null if no atom is avaliable at the
		/// start position
		/// </summary>
		private AbstractAtomBaseData startAtom;

		/// <summary>
		/// Line from the base point to the last position of the cursor.
		/// null if no live bond is defined
		/// </summary>
		private LineF lastBondLine;

		/// <summary>
		/// flag if the last end point was a directed point
		/// </summary>
		private bool lastDirected = false;

		/// <summary>
		/// The visual atom the last connect action dealt with
		/// or null if no connection was available during the 
		/// drag operation
		/// </summary>
		private AbstractVisualObject lastConnectAtom;

		/// <summary>
		/// The atom that has been added during this session
		/// </summary>
		private AbstractAtomBaseData addedAtom;

		/// <summary>
		/// The last add operation
		/// </summary>
		private BondCreateOperation lastOperation = null;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="bondTool">the bond tool</param>
		public AppendBondEditingState(BondTool bondTool) : base(bondTool)
		{
		}


		#region Mouse event hadling methods
		/// <summary>
		/// The mouse button is pressed down.
		/// Determine if we have an atom and set start atom
		/// </summary>		
		/// <param name="e">mouse event arguments</param>
		/// <param name="lp">the document position of the mouse cursor</param>
		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown (e, lp);

			AbstractVisualObject aboveAtom = GetAboveAtom(lp);

			// startAtom is null when the press is over empty space rather than over an atom.
			startAtom = aboveAtom == null ? null : (AbstractAtomBaseData)aboveAtom.ObjectData;
			BondTool.Highlight = null;
			// The start atom stays highlighted until MouseUp or CancelOperation removes it.
			BondTool.AddPermanentHighlight(startAtom);
		}

		/// <summary>
		/// The mouse button is pressed down and the cursor is moved.
		/// Determine if we have an atom above or if we have a directed drag
		/// </summary>		
		/// <param name="e">mouse event arguments</param>
		/// <param name="lp">the document position of the mouse cursor</param>
		public override void MouseDrag(MouseEventArgs e, PointF lp)
		{
			base.MouseDrag (e, lp);

			// After a cancel, drag moves are ignored until MouseUp resets the flag.
			if(OperationCanceled) return;

			// check for connect state
			AbstractVisualObject visualAboveAtom = GetAboveAtom(lp);

			// the mouse is over an atom. now we have to check which atoms
			if(visualAboveAtom != null)
			{
				// Hovering over another atom takes precedence over a directed drag. A connecting
				// bond replaces any preview bond.
				ConnectToAtom(visualAboveAtom);			
				return;
			}

			// if we leave an atom highlighted, unhighlight it!
			if(lastConnectAtom != null) BondTool.Highlight = null;

			// check for a direction action
			bool directed = IsDirected(startAtom.Position, lp);

			// undirected operation: reset all actions
			if(!directed)
			{
				// Dropping back to undirected removes the preview. With lastDirected false and
				// lastConnectAtom null, a release here is handled as a click in MouseUp.
				UndoLast();

				lastBondLine = null;
				lastDirected = false;
				lastConnectAtom = null;
				addedAtom = null;

				BondTool.CalculateAndUpdate();
				return;
			}

			lastDirected = true;

			// now we had a directed drag to local point lp
			// let's calc the endpoints of the atoms

			// we have got no real change
			LineF newBondLine = GetBondLine(startAtom.Position, lp);
			// The snapped line has not changed, so the existing preview is kept instead of being
			// undone and rebuilt.
			if(newBondLine.Equals(lastBondLine)) return;

			// really change to lastBondLine
			UndoLast();
			
			// and at the end: add the element
			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();
			// Only one preview atom and bond exist at a time, because the previous one was undone
			// just above.
			AddBond(newBondLine.P2, undoStack);
			BondTool.Editor.AddUndoActions(BondTool.FlatUndoStack(undoStack));
			actionPerformed = true;

			lastBondLine = newBondLine;
			lastDirected = true;
			lastConnectAtom = null;

			BondTool.CalculateAndUpdate();
		}

		/// <summary>
		/// The mouse button is released
		/// Differentiate between the different actions and call the 
		/// methods for adding the corresponding elements
		/// </summary>
		/// <param name="e">mouse event arguments</param>
		/// <param name="lp">the document position of the mouse cursor</param>
		public override void MouseUp(MouseEventArgs e, PointF lp)
		{
			base.MouseUp (e, lp);

			// check if we are dragged, undirected, unconnected
			// (then just do nothing)
			if(OperationCanceled)
			{
				ResetCanceledFlag();
				return;
			}

			BondTool.RemovePermanentHighlight(startAtom);

			// The drag already added a bond, so the release only refreshes the display.
			if(lastDirected || lastConnectAtom != null)
			{
				// the mouse button is now up. we have to remove the highlights
				BondTool.CalculateAndUpdate();
				return;
			}

			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();

			// no - the user clicked somewhere. let's check the conditions
			// to add new elements

			// by now the newBond is the result of the add operations
			BondData newBond;

			// now check the connected bond number
			switch(startAtom.ConnectedBondCount)
			{
					// case 0: a completely new bond has to be created
				case 0:
					newBond = AddBondAtSingleAtom(undoStack);
					break;
					// case 1: a "great/wide/big/gross? angle" between the old bond and the new one
					// has to be created alternatingly
				case 1:
					newBond = AddBondAtAtomWithOneBond(undoStack);
					break;
					// more than one bond has to be added always at the largest bisector
				default:
					newBond = AddBondAtBisector(undoStack);
					break;
			}

			DoAtomMerging(newBond, undoStack);

			// Only the end atom is new; the start atom already existed.
			lastOperation = new BondCreateOperation();
			lastOperation.Atom1Created = false;
			lastOperation.Atom2Created = true;
			lastOperation.NewBond = newBond;

			// we are finished. let's hand back the undo actions
			BondTool.Editor.AddUndoActions(BondTool.FlatUndoStack(undoStack));
			BondTool.CalculateAndUpdate();

			BondTool.Editor.FireUserActionPerformedEvent();
		}

		#endregion

		#region Cancel stuff

		/// <summary>
		/// Can i cancel an action?
		/// </summary>
		/// <seealso cref="bradeto.Lib.Controls.ChemEdit.Tools.ITool">bradeto.Lib.Controls.ChemEdit.Tools.ITool</seealso>
		/// <value>if i can cancel an action</value>
		public override bool CancelAvailable
		{
			// Cancel is offered only once per operation, until MouseUp clears the flag.
			get{return !OperationCanceled;}
		}

		/// <summary>
		/// Cancel the current appending action
		/// </summary>
		public override void CancelOperation()
		{
			base.CancelOperation ();

			// Reverts any preview or connecting bond added during the drag.
			UndoLast();
			BondTool.RemoveAllPermanentHighlights();
			BondTool.Highlight = null;
			BondTool.CalculateAndUpdate();
		}
		#endregion

		#region Direction and connect methods

		/// <summary>
		/// Get the visual atom at the position lp, unless it is the
		/// start atom or the atom added during this session
		/// </summary>		
		/// <param name="lp">the document position of the mouse cursor</param>
		/// <returns>the visual atom above or null</returns>
		private AbstractVisualObject GetAboveAtom(PointF lp)
		{
			// the last visual object we were above. 
			// maybe the mouse has not moved and we are still above
			if(lastConnectAtom != null)
			{
				// The last connect atom is reused while the cursor stays within its shape grown by
				// HighlightGap. Small movements then keep the same target without a new hit test.
				Shapes.IEdgeShaped lastConnectShape = lastConnectAtom.AboveShape;
				lastConnectShape.Inflate(BondTool.Editor.EditConfiguration.HighlightGap);

				if(lastConnectShape.Contains(lp))
				{
					return lastConnectAtom;
				}
			}

			AbstractVisualObject visualAboveAtom = 
				BondTool.Sketch.MainVisualObjectContainer.GetAboveVisualObject(lp, 
				BondTool.Editor.EditConfiguration.HighlightGap, MainObjectTypes.Atom);

			if(visualAboveAtom == null) return null;

			AbstractObjectData objectData = visualAboveAtom.ObjectData;

			// The start atom and the atom added in this session are never offered as targets.
			// Otherwise the drag would try to bond to its own start atom or to its own preview
			// atom.
			if(objectData == startAtom || objectData == addedAtom)
			{
				return null;
			}
			return visualAboveAtom;
		}
			
		/// <summary>
		/// Connect to the specified visual atom (provided it is another than the start atom)
		/// </summary>
		/// <param name="visualAboveAtom">the visual atom to connect to</param>
		private void ConnectToAtom(AbstractVisualObject visualAboveAtom)
		{
			AbstractAtomBaseData connectAtom = (AbstractAtomBaseData)visualAboveAtom.ObjectData;
			if(connectAtom == null) 
				throw new InvalidOperationException("Data atom for visual atom not available");

			// the last atom will do if
			if(lastConnectAtom != null && lastConnectAtom.ObjectData == connectAtom) return;

			// reset last lines
			UndoLast();

			try
			{
				// the start atom and the atom we want to connect to 
				// must not be connected yet
				if(startAtom.IsConnectedTo(connectAtom)) return;

				// create a connection at all costs

				// first create a bond
				BondData bond = (BondData)BondTool.BondToolData.StandardBondData.Clone();
			
				IAction action = new AddBondDataAction(BondTool.Sketch, bond, 
					startAtom, connectAtom);			
				BondTool.PerformUndoableAction(action);
				actionPerformed = true;
			}
			finally
			{	// we need no new bond anymore
				// A connection replaces any directed preview, so the preview state is cleared.
				lastBondLine = null;
				lastDirected = false;

				// store our last connect atom
				lastConnectAtom = visualAboveAtom;

				// and we have not added an atom during this session
				addedAtom = null;

				BondTool.Highlight = connectAtom;
				BondTool.CalculateAndUpdate();
			}
		}


		#endregion

		#region AddBond methods
		/// <summary>
		/// No bond at the target atom. Add a bond
		/// </summary>
		/// <param name="undoStack">the undo stack on that the actions will be put</param>
		/// <returns>the new bond data</returns>
		private BondData AddBondAtSingleAtom(Stack<IEnumerable<IAction>> undoStack)
		{
			// first calculate the target postion
			VectorF vect = VectorF.AngleVectorE0(MathRoutines.Deg2Rad(330));

			// The first bond on a lone atom always points at 330 degrees with the standard bond
			// length.
			vect = vect.LengthVector(BondTool.BondToolData.StandardBondLength);
			LineF bondLine = new LineF(startAtom.Position, vect);
			return AddBond(bondLine.P2, undoStack);
		}

		/// <summary>
		/// there is already one bond attached to startAtom.
		/// Add another one.
		/// </summary>
		/// <param name="undoStack">the undo stack on that the actions will be put</param>
		/// <returns>the new bond data</returns>
		private BondData AddBondAtAtomWithOneBond(Stack<IEnumerable<IAction>> undoStack)
		{
			// first calculate the target postion
			// get the bond from the start atom
			BondData oldBond = startAtom.GetConnectedBond(0);
			AbstractAtomBaseData partner = oldBond.GetPartner(startAtom);

			// the connection vec
			LineF connectionLine = new LineF(startAtom.Position, partner.Position);
	
			// switch between bisectors on angle to connection of 120 and 240 degrees
			float angle = nextBondGreatAngle ? 240 : 120;

			VectorF targetVec = connectionLine.V.AngleVector(MathRoutines.Deg2Rad(angle));
				
			// no get in line with our bond length value
			targetVec = targetVec.LengthVector(BondTool.BondToolData.StandardBondLength);
			LineF bondLine = new LineF(startAtom.Position, targetVec);

			// toggle between great and small bisector
			nextBondGreatAngle = !nextBondGreatAngle;
			return AddBond(bondLine.P2, undoStack);
		}

		/// <summary>
		/// startAtom has got at least two bonds. We start connecting the new
		/// bond to the largest bisector of the connected bonds
		/// </summary>
		/// <param name="undoStack">the undo stack on that the actions will be put</param>
		/// <returns>the new bond data</returns>
		private BondData AddBondAtBisector(Stack<IEnumerable<IAction>> undoStack)
		{
			// first calculate the target postion
			VectorF vect = startAtom.LargestBisector;
			// no get in line with our bond length value
			vect = vect.LengthVector(BondTool.BondToolData.StandardBondLength);
			LineF bondLine = new LineF(startAtom.Position, vect);
			return AddBond(bondLine.P2, undoStack);
		}


		/// <summary>
		/// Add the bond at the specified position and some atoms connecting it
		/// </summary>
		/// <param name="p2">the position of the bond's new partner (the other partner is startAtom)</param>
		/// <param name="undoStack">the undo stack on that the actions will be put</param>
		/// <returns>the new bond data</returns>
		private BondData AddBond(PointF p2, Stack<IEnumerable<IAction>> undoStack)
		{
			// second create the new atom
			AbstractAtomBaseData newAtomData = (AbstractAtomBaseData)BondTool.BondToolData.StandardAtomData.Clone();
			// on the target position
			newAtomData.Position = p2;

			// store the new atom
			addedAtom = newAtomData;

			// first create the action for adding the new object
			IAction atomAction = new AddObjectDataAction(BondTool.Sketch, newAtomData);

			// second create the actions for the new bond
			// first calculate the target postion
			BondData newBondData = (BondData)BondTool.BondToolData.StandardBondData.Clone();
			// The bond links startAtom to the newly created atom. The atom action is performed
			// first so the atom is in the sketch before the bond references it.
			IAction bondAction = 
				new AddBondDataAction(BondTool.Sketch, newBondData, startAtom, addedAtom);
			// put the actions on the stack
			undoStack.Push(atomAction.Do());
			// The bond's undo actions are pushed last, so they sit above the atom's on the stack.
			undoStack.Push(bondAction.Do());

			return newBondData;
		}
		#endregion
		
		/// <summary>
		/// The last operation
		/// </summary>
		BondCreateOperation IAddBondState.LastOperation 
		{
			get{return lastOperation;}
		}
	}
}
