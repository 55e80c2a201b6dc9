/*
 * Places a template structure on the sketch, either free-standing or joined to an existing atom or
 * bond. Mouse moves pick a highlight, limited to atoms or bonds the template can attach to through
 * its hotspots. A mouse down turns the current highlight into a state object that handles the
 * drag, drop and preview drawing of the placement. Mouse up passes the event on, drops the state,
 * recomputes the highlight and raises the user-action event.
 */
namespace bradeto.Lib.Controls.ChemEdit.Tools.TemplateTool
{
	using System.Drawing;
	using System.Windows.Forms;
	using bradeto.Lib.Classes.Math.Math2D;
	
	using bradeto.Lib.Controls.ChemEdit.Shapes;
	using bradeto.Lib.Controls.ChemEdit.ObjectData;
	using bradeto.Lib.Controls.ChemEdit.Visualization;
	using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
	using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;
	
	internal class TemplateTool : AbstractHighlightingTool
	{
		/// <summary>
		/// Null between gestures; set on mouse down and cleared on mouse up, it receives the drag,
		/// up, drawing and cancel calls.
		/// </summary>
		AbstractTemplateToolState toolState;

		public TemplateTool (IEditor editor) : base(editor)
		{
			this.ToolData = new TemplateToolData();
		}

		public override Tools ToolType { get { return Tools.TemplateTool; } }

		internal TemplateToolData TemplateToolData { get { return (TemplateToolData) this.ToolData; } }

		/// <summary>
		/// Checks if the actual template has one or more hotspot atoms. 
		/// </summary>
		private bool TemplateHasHotSpotAtom
		{
			get
			{
				// Reads Template without a null check, so callers must make sure a template is
				// set; SetHighlighting checks this first.
				return this.TemplateToolData.Template.HotSpotAtoms.Length > 0;
			}
		}

		/// <summary>
		/// Checks if the actual template has one or more hotspot bonds.
		/// </summary>
		private bool TemplateHasHotSpotBond
		{
			get
			{
				return this.TemplateToolData.Template.HotSpotBonds.Length > 0;
			}
		}

		public override void MouseMove (MouseEventArgs e, PointF lp)
		{
			base.MouseMove (e, lp);

			this.SetHighlighting (lp);
			this.CalculateAndUpdate();
		}

		public override void MouseDown (MouseEventArgs e, PointF lp)
		{
			base.MouseDown (e, lp);

			if (this.TemplateToolData.Template == null)
			{
				return;
			}

			// The state is chosen from the current highlight, which the last mouse move set.
			this.CreateState();
			if (this.toolState != null)
			{
				this.toolState.MouseDown (e, lp);
			}
		}
		public override void MouseDrag (MouseEventArgs e, PointF lp)
		{
			base.MouseDrag (e, lp);

			if (this.toolState != null)
			{
				this.toolState.MouseDrag (e, lp);
			}
		}

		public override void MouseUp (MouseEventArgs e, PointF lp)
		{
			base.MouseUp (e, lp);

			if (this.toolState != null)
			{
				this.toolState.MouseUp (e, lp);
			}

			// The state is dropped before highlighting is recomputed, so the next press starts a
			// fresh gesture.
			this.toolState = null;

			this.SetHighlighting (lp);
			this.CalculateAndUpdate();
		
			Editor.FireUserActionPerformedEvent();
		}

		/// <summary>
		/// No highlight gives a free-standing placement, and an atom or bond highlight gives a
		/// placement joined to it. Any other highlighted type leaves no state, so the gesture is
		/// ignored.
		/// </summary>
		private void CreateState()
		{
			if (this.TemplateToolData.Template == null)
			{
				this.toolState = null;
			}
			else if (this.Highlight == null)
			{
				this.toolState = new AddUnconnectedTemplateToolState (this);
			}
			else if (this.Highlight.MainObjectType == MainObjectTypes.Atom)
			{
				this.toolState = new AddAtomConnectedTemplateToolState (this);
			}
			else if (this.Highlight.MainObjectType == MainObjectTypes.Bond)
			{
				this.toolState = new AddBondConnectedTemplateToolState (this);
			}
			else
			{
				this.toolState = null;
			}
		}

		private void SetHighlighting (PointF p)
		{
			if (this.TemplateToolData.Template == null)
			{
				this.Highlight = null;
				return;
			}

			AbstractVisualObject visualObject = this.Sketch.MainVisualObjectContainer.GetAboveVisualObject(p, this.Editor.EditConfiguration.HighlightGap);

			if (visualObject != null) 
			{
				AbstractObjectData objectData = visualObject.ObjectData;

				// An atom or bond under the point is kept only when the template has a hotspot of
				// that kind; any other object type is never highlighted.
				if (objectData.MainObjectType == MainObjectTypes.Atom)
				{
					if (this.TemplateHasHotSpotAtom == false)
					{
						visualObject = null;
					}	
				}
				else if (objectData.MainObjectType == MainObjectTypes.Bond)
				{
					if (this.TemplateHasHotSpotBond == false)
					{
						visualObject = null;
					}
				}
				else
				{
					visualObject = null;	
				}
			}

			if (visualObject != null)
			{
				this.Highlight = visualObject.ObjectData;
			}
			else
			{
				this.Highlight = null;
			}
		}

		public override void PostSketchDraw(Graphics drawGraphics, Rectangle clipRectangle)
		{
			base.PostSketchDraw (drawGraphics, clipRectangle);

			if (this.toolState != null) 
			{
				this.toolState.PostSketchDraw (drawGraphics, clipRectangle);
			}
		}

		public override bool CancelAvailable
		{
			get
			{
				return ((this.toolState != null) && (this.toolState.CancelAvailable == true));
			}
		}

		/// <summary>
		/// Cancel reaches the base and the state only while a state exists that allows cancelling.
		/// </summary>
		public override void CancelOperation()
		{
			if (this.CancelAvailable == false)
			{
				return;
			}

			base.CancelOperation ();

			if (this.toolState != null)
			{
				this.toolState.CancelOperation();
			}
		}
	}
}
