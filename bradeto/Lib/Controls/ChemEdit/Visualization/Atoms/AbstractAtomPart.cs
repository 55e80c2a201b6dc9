using System.Drawing;

using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms
	{
	/// <summary>
	/// A part of a visual atom: its main symbol or a decoration around it (hydrogens, charge...),
	/// placed along the lines and sides of the parts before it.
	/// </summary>
	internal abstract class AbstractAtomPart
		{
		/// <summary>
		/// The owning visual atom. Both graphics objects are taken from it.
		/// </summary>
		private AbstractAtom parent;

		protected AbstractAtomPart(AbstractAtom parent)
			{
			this.parent=parent;
			}

		public AbstractAtom Parent
			{ get {return parent;} }

		public Graphics CalcGraphics
			{ get {return parent.CalcGraphics;} }

		public Graphics DrawGraphics
			{ get {return parent.DrawGraphics;} }

		/// <summary>
		/// The y lines and x edges that each wrapping decorator lays itself out against. Top and
		/// base edges may differ, which is why Left and Right take the min and max of them.
		/// </summary>
		public abstract float TopLine {get;}
		public abstract float CenterLine {get;}
		public abstract float BaseLine {get;}
		public abstract float BottomLine {get;}
		public abstract float TopLeft {get;}
		public abstract float BaseLeft {get;}
		public abstract float TopRight {get;}
		public abstract float BaseRight {get;}

		/// <summary>The leftmost x of the part.</summary>
		public float Left
			{ get {return System.Math.Min(TopLeft,BaseLeft);} }

		/// <summary>The rightmost x of the part.</summary>
		public float Right
			{ get {return System.Math.Max(TopRight,BaseRight);} }

		public abstract MultiRectangle BoundingShape {get;}

		/// <summary>
		/// Derived parts fill their geometry here, so call it before Draw or before reading any of
		/// the values above.
		/// </summary>
		public abstract void Calculate();

		public abstract void Draw();
		}
	}
