/*
 * Adapts a TemplateEditor to the AbstractIEditorImplementation contract. Every member forwards to
 * the TemplateEditor read from the base class's ParentControl. Graphics, coordinate transforms,
 * scale, configuration, undo handling and event raising all come from that editor.
 */
using System;
using bradeto.Lib.Classes.Math.Math2D;
using System.Drawing;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit
{ 
	internal class TemplateEditorIEditorImplementation:AbstractIEditorImplementation
	{
		public TemplateEditorIEditorImplementation(TemplateEditor templateEditor):base(templateEditor)
		{
		}

        /// <summary>
        /// The cast expects ParentControl to be a TemplateEditor; otherwise every member throws
        /// InvalidCastException.
        /// </summary>
        private TemplateEditor TemplateEditor { get { return (TemplateEditor)ParentControl; } }

        #region interface implementation
		#region IEditorImplementation (IEditorImplementation)

		#region CalcGraphics
		public override Graphics CalcGraphics
		{
			get{ return TemplateEditor.CalcGraphics;}
		}
		#endregion

		#region Transform/UnTransform
		/// <summary>
		/// Transform maps sketch coordinates to device coordinates and UnTransform maps back;
		/// points and vectors have separate overloads, all passed through unchanged.
		/// </summary>
		public override PointF Transform(PointF sketchPoint)
		{
			return TemplateEditor.Transform(sketchPoint);
		}
		public override VectorF Transform(VectorF sketchVector)
		{
			return TemplateEditor.Transform (sketchVector);
		}
		public override PointF UnTransform(PointF devicePoint)
		{
			return TemplateEditor.UnTransform(devicePoint);
		}
		public override VectorF UnTransform(VectorF deviceVector)
		{
			return TemplateEditor.UnTransform (deviceVector);
		}
        #endregion // Transform/UnTransform
        #region property Scale
        /// <summary>
        /// Scale is computed by the editor's GetScaleFactor on each read rather than stored here.
        /// </summary>
        public override float Scale
		{
			get{return TemplateEditor.GetScaleFactor();}
		}
		#endregion

		#region property EditConfiguration 
		public override EditConfiguration EditConfiguration 
		{
			get
			{
				return TemplateEditor.EditConfiguration;
			}
		}
		#endregion

		#region UndoHandler
		protected override UndoHandler UndoHandler
		{
			get{return TemplateEditor.UndoHandler;}
		}
		#endregion

		#region method FireUserActionPerformedEvent
		public override void FireUserActionPerformedEvent()
		{
            TemplateEditor.FireUserActionPerformedEvent();
		}
		#endregion

		#region method FireToolEvent
		public override void FireToolEvent(ToolEventEventArgs e)
		{
            TemplateEditor.FireToolEvent(e);
		}
		#endregion
		#endregion

		#endregion
		


	}
}
