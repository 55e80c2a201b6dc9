/*
 * Bracket pair built from a bracket data's four corner points. The left single bracket takes the
 * left edge and has no texts; the right one takes the right edge and carries the top and bottom
 * texts.
 */
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

using bradeto.Lib.Drawing;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Brackets
{
	class StandardBracket : AbstractBracket
	{
		#region Construction

		public StandardBracket(Sketch sketch, AbstractBracketData bracketData) : base(sketch, bracketData)
		{
			// The single brackets are built once here, after the base constructor has run. Nothing
			// in this class rebuilds them.
			this.CreateSingleBrackets();
		}

		#endregion


		#region private variables

		private StandardSingleBracket leftBracket;
		private StandardSingleBracket rightBracket;

		#endregion


		#region Private properties

		protected override AbstractSingleBracket LeftBracket { get {return this.leftBracket;} }
		protected override AbstractSingleBracket RightBracket { get {return this.rightBracket;} }

		#endregion


		#region private methods

		private void CreateSingleBrackets()
		{
			this.leftBracket = new StandardSingleBracket(this.Sketch, this.BracketData.TopLeft, this.BracketData.BottomLeft, "", "", true, this);		
			this.rightBracket = new StandardSingleBracket(this.Sketch, this.BracketData.TopRight, this.BracketData.BottomRight, this.TopText, this.BottomText, false, this);		
        }

		#endregion

		/// <summary>
		/// Reports true. Because the brackets are fixed at construction, reflecting changed data
		/// takes a new instance.
		/// </summary>
		internal override bool ForceRecreateOnChange { get { return true; } }

	}
}
