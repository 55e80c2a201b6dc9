using System;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Actions;

namespace bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool
{
	/// <summary>
	/// A abstract template tool state.
	/// </summary>
	internal abstract class AbstractTemplateToolState : AbstractToolState
	{
		/// <summary>
		/// Determines if the last step is undoable.
		/// </summary>
		protected bool lastUndoable;


		/// <summary>
		/// The template tool.
		/// </summary>
		protected TemplateTool TemplateTool 
		{
			get {return (TemplateTool)ParentTool;}
		}
	

		/// <summary>
		/// Cerate an instance of a <see cref="AbstractTemplateToolState"/>.
		/// </summary>
		/// <param name="templateTool">The parent template tool</param>
		protected AbstractTemplateToolState(TemplateTool templateTool) : base (templateTool) 
		{
		}

		/// <summary>
		/// Undo the last undoable action.
		/// </summary>
		protected void UndoLast()
		{
			if (lastUndoable)
			{ 
				TemplateTool.Editor.Undo();
			}
			// Cleared even when nothing was undone, so the next step starts from a known state.
			lastUndoable = false;
		}
		
		/// <summary>
		/// Get the rotation value from the start and end point.
		/// </summary>
		/// <param name="start">The start point</param>
		/// <param name="end">The end point</param>
		protected float GetRotation(PointF start, PointF end)
		{
			VectorF v = end - start;
			float r = MathRoutines.Rad2Deg(v.AngleToE0);
			// Same 15° snapping as the bond tool; the result is returned in radians.
			r = (float) System.Math.Round(r / 15) * 15;
			return MathRoutines.Deg2Rad(r); 
		}
		
		/// <summary>
		/// Get the additional rotation from the hot spot atom towards the template centroid.
		/// </summary>
		/// <param name="template">The pasted template</param>
		/// <param name="hotSpotAtom">The atom clicked on.</param>
		protected float AdditionalCentroidRotation(ObjectDataContainer template, AbstractAtomBaseData hotSpotAtom)
		{
			PointF start = hotSpotAtom.Position;
			PointF end = template.AtomicCentroid;
			
			VectorF v = end - start;
			// When the centroid lies on the hot spot atom there is no direction, so no extra
			// rotation is applied.
			if (System.Math.Abs(v.Length) < 1e-5f) return 0;

			float r = MathRoutines.Rad2Deg(v.AngleToE0);
			r = 15 * (float) System.Math.Round(r / 15);
			// Returns 2π minus the snapped angle: 90° gives 3π/2. A snapped angle of 0° gives 2π,
			// a full turn, rather than 0.
			return 2f * (float) System.Math.PI - MathRoutines.Deg2Rad(r); 
		}

		/// <summary>
		/// The needed drag distance to move a an object. 
		/// </summary>
		protected override float MinMoveDistance 
		{
			// Template drags need 8 pixels instead of the default 5 before they count as moves.
			get {return 8;}
		}
	}
}
