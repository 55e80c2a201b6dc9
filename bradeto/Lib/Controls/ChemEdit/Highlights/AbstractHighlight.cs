/*
 * Base for editor highlights. Each highlight keeps the editor and an edge-shaped outline, and
 * subclasses do the drawing. The base derives enlarged bounds for hit areas and repainting from
 * that outline and the editor's highlight border width.
 */
using System.Drawing;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Highlights
{
	/// <summary>
	/// Summary description for AbstractHighlight.
	/// </summary>
	internal abstract class AbstractHighlight
	{
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="editor"></param>
		/// <param name="highlightShape"></param>
		protected AbstractHighlight(IEditor editor, IEdgeShaped highlightShape)
		{
			this.editor = editor;
			this.highlightShape = highlightShape;
		}

		#endregion

		#region Members

		IEditor editor;
		protected IEditor Editor {get {return this.editor;}}

		IEdgeShaped highlightShape;
		protected IEdgeShaped HighlightShape {get {return this.highlightShape;}}

		#endregion

		#region Public Methods

		public abstract void Draw(Graphics g);

		public abstract void Draw(Graphics g, Pen Pen);
		
		#endregion

		#region Public Properties

		public IEdgeShaped BoundingShape
		{
			get
			{
				// Clones before inflating so the stored highlight shape keeps its size. Half the
				// configured border width is added, so a width of 4 inflates it by 2.
				IEdgeShaped Shape = (IEdgeShaped)this.highlightShape.Clone();
				Shape.Inflate(0.5f * Editor.EditConfiguration.HighlightBorderWidth);
				return Shape;
			}
		}

		public Rectangle BoundingRectangle
		{
			get {return this.BoundingShape.BoundingRectangle;}
		}

        public Rectangle InvalidateRectangle
        {
            get
            {
                // Works on a clone of the bounding rectangle and adds a further margin of 10 units
                // around it.
                Rectangle tmp = (Rectangle)BoundingRectangle.Clone();
                tmp.Inflate(10);
                return tmp;
            }
        }
		#endregion
	}
}
