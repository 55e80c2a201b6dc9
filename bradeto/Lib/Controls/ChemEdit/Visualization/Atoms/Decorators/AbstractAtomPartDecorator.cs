using System.Drawing;
using System.Windows.Forms;

using bradeto.Lib.Drawing.TextHelpers;

using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators
{
	/// <summary>
	/// Abstract base class for all <see cref="AbstractAtomPart"/> decorators.
	/// </summary>
	internal abstract class AbstractAtomPartDecorator : AbstractAtomPart 
	{
		/// <summary>
		/// Can itself be a decorator, so decorators can be chained around one base part.
		/// </summary>
		private AbstractAtomPart decorated;

		/// <summary>
		/// The bounding shape of the part.
		/// </summary>
		protected abstract MultiRectangle DecoratorBoundingShape {get;}

		/// <summary>
		/// Caluclate the decorator.
		/// </summary>
		protected abstract void CalculateDecorator();
		
		/// <summary>
		/// Draw the decorator.
		/// </summary>
		protected abstract void DrawDecorator();

		/// <summary>
		/// Get the decorator special brush.
		/// </summary>
		protected abstract Brush GetSpecialBrush();

		/// <summary>
		/// The decorated atom part.
		/// </summary>
		protected AbstractAtomPart Decorated
		{
			get {return decorated;}
		}
		
		/// <summary>
		/// Create an instance of a decorator.
		/// </summary>
		/// <param name="decorated">The decorated atom part</param>
		protected AbstractAtomPartDecorator(AbstractAtomPart decorated) : base (decorated.Parent)
		{
			// The decorator takes the decorated part's parent; a null decorated part fails in the
			// base constructor call before this assignment.
			this.decorated = decorated;
		}
		
		/// <summary>
		/// The top line of all the brakets and the decorator.
		/// </summary>
		public override float TopLine 
		{
			// The line and edge metrics pass straight through, so a decorator never shifts the
			// text layout it wraps.
			get {return decorated.TopLine;}
		}

		/// <summary>
		/// The center line of all the brakets and the decorator.
		/// </summary>
		public override float CenterLine 
		{
			get {return decorated.CenterLine;}
		}
		
		/// <summary>
		/// The base line of all the brakets and the decorator.
		/// </summary>
		public override float BaseLine 
		{
			get {return decorated.BaseLine;}
		}
		
		/// <summary>
		/// Get the bottom line of all the brakets and the decorator.
		/// </summary>
		public override float BottomLine 
		{
			get {return decorated.BottomLine;}
		}

		/// <summary>
		/// The top left position of all brakets.
		/// </summary>
		public override float TopLeft 
		{
			get {return decorated.TopLeft;}
		}
		
		/// <summary>
		/// Get the base left position of all brakets.
		/// </summary>
		public override float BaseLeft 
		{
			get {return decorated.BaseLeft;}
		}
		
		/// <summary>
		/// Get the top right position of all brakets.
		/// </summary>
		public override float TopRight 
		{
			get {return decorated.TopRight;}
		}
		
		/// <summary>
		/// Return the bottom right position of all brakets.
		/// </summary>
		public override float BaseRight 
		{
			get {return decorated.BaseRight;}
		}
		
		/// <summary>
		/// Return the recangle bounding all the graphical parts of the decorator.
		/// </summary>
		public sealed override MultiRectangle BoundingShape 
		{
			get 
			{
				// The decorator's shape is added to the shape returned by the decorated part, so
				// nested decorators add their areas outward.
				MultiRectangle shape = decorated.BoundingShape;
				shape.Add(DecoratorBoundingShape);
				return shape;
			}
		}
		
		/// <summary>
		/// Calculate yourself.
		/// </summary>
		public sealed override void Calculate()
		{
			// The decorated part is calculated first so CalculateDecorator can rely on its
			// results. The method is sealed so subclasses cannot change this order.
			decorated.Calculate();
			CalculateDecorator();
		}

		/// <summary>
		/// Get the brush.
		/// </summary>
		protected Brush GetBrush() 
		{
			// An empty object color means no color was set, so the decorator's own brush is used.
			// Otherwise a new SolidBrush is created on every call.
			if (Parent.ObjectData.Color.IsEmpty) return GetSpecialBrush();
			else return new SolidBrush(Parent.ObjectData.Color);
		}

		/// <summary>
		/// Draw the decorated part and the decorator.
		/// </summary>
		public sealed override void Draw()
		{
			// The decorated part is drawn first so the decorator paints on top of it.
			decorated.Draw();
			DrawDecorator();
		}
		
	}
}
