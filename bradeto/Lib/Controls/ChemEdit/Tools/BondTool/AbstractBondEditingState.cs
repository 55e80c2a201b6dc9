using System;
using System.Collections.Generic;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTool
{
	/// <summary>
	/// A abstract bond editing state.
	/// </summary>
	internal abstract class AbstractBondEditingState : AbstractToolState
	{
		/// <summary>
		/// Determines if an action was performed.
		/// </summary>
		protected bool actionPerformed;

		/// <summary>
		/// The relative min distance of the second point.
		/// </summary>
		protected static readonly float BondLengthRel = 0.25f;

		/// <summary>
		/// The bond tool.
		/// </summary>
		protected BondTool BondTool 
		{
			get {	return (BondTool) ParentTool;}
		}
	

		/// <summary>
		/// Create an instance of a <see cref="AbstractBondEditingState"/>.
		/// </summary>
		/// <param name="bondTool">The parent bond tool</param>
		protected AbstractBondEditingState(BondTool bondTool) : base (bondTool) {}

		/// <summary>
		/// Undo the last action.
		/// </summary>
		protected void UndoLast()
		{
			// The flag is cleared after the undo, so a second call does not undo an earlier
			// action.
			if (actionPerformed) 
			{
				BondTool.Editor.Undo();
				actionPerformed = false;
			}
		}
		
		/// <summary>
		/// Determines if the move is directed.
		/// </summary>
		protected bool IsDirected(PointF start, PointF end)
		{
			LineF l = new LineF(start, end);
			// Strictly greater than. With a standard length of 2 the threshold is 0.5, so a drag
			// of exactly 0.5 is not directed.
			bool b = l.Length > BondLengthRel * BondTool.BondToolData.StandardBondLength;
			return b;
		}

		/// <summary>
		/// Get the bond line.
		/// </summary>
		/// <param name="start">The start point</param>
		/// <param name="end">The end point</param>
		protected LineF GetBondLine(PointF start, PointF end)
		{
			VectorF v = new VectorF(start, end);

			float r = MathRoutines.Rad2Deg(v.AngleToE0);
			// Snaps to multiples of 15 degrees: 37° gives 2.47, which rounds to 2, so 30°.
			// Math.Round rounds halves to even: 22.5° goes to 30°, and 7.5° goes to 0°.
			r = (float) System.Math.Round(r / 15) * 15;

			VectorF v2 = VectorF.AngleVectorE0(MathRoutines.Deg2Rad(r));
			v2 = v2.LengthVector(BondTool.BondToolData.StandardBondLength);

			// Only the direction from start to end is used; the line always has the standard bond
			// length, however far the mouse moved.
			return new LineF(start, v2);
		} 


		/// <summary>
		/// Do automatically the atom merging from the bond end atoms. 
		/// </summary>
		protected void DoAtomMerging(BondData bondData, Stack<IEnumerable<IAction>> undoStack)
		{
			ObjectDataContainer odc = new ObjectDataContainer();
			odc.Add (bondData.FirstAtom);
			odc.Add (bondData.SecondAtom);

			List<AtomMergePair> apl = AtomMerging.GetAtomsToMerge(
				BondTool.Sketch.MainDataObjectContainer,
				odc, 
				2);

			if (apl.Count == 0) return;
			
			foreach (AtomMergePair amp in apl) 
			{
				// the actions may not be change the order of the atoms.
				// the second one must be kept because of the bond end atom comparison.
				if ((object)amp.KeepAtom == (object)bondData.FirstAtom 
					|| (object)amp.KeepAtom == (object)bondData.SecondAtom)
					amp.SwapAtoms();

				// Set after the possible swap, so the target is the position of the atom that is
				// kept after swapping.
				amp.TargetPosition = amp.KeepAtom.Position;
			}
			
			IAction action = new MergeAtomsAction (BondTool.Sketch, apl);
			// The undo actions go onto the caller's stack, so the caller collects them together
			// with its other undo steps.
			undoStack.Push(action.Do());

		}
	}
}
