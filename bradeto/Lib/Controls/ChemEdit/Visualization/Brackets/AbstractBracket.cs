/*
 * The visual object of a bracket pair hands all geometry and painting to two single-bracket
 * objects that subclasses supply. Calculate runs the base step first and then calculates the left
 * bracket before the right one. Draw paints the same two, left first. The bounding shape and the
 * highlight shape are built from the two brackets' own shapes. TopText and BottomText turn the
 * bracket data into the label strings: the connectivity above and the bracket's kind below.
 */
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using Rectangle = bradeto.Lib.Controls.ChemEdit.Shapes.Rectangle;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Brackets
{
	/// <summary>
	/// The visual object of a bracket: a left and a right single bracket, the right one labelled
	/// with the bracket's kind (the labels MDL editors show: "n", "mon", "co", a repeat count...).
	/// </summary>
	internal abstract class AbstractBracket : AbstractVisualObject
	{
		#region Construction

		protected AbstractBracket(Sketch sketch, AbstractBracketData bracketData) : base(sketch, bracketData)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// The constructor only passes AbstractBracketData to the base, so this cast holds for
		/// every instance.
		/// </summary>
		protected AbstractBracketData BracketData { get { return (AbstractBracketData)this.ObjectData; } }

		protected abstract AbstractSingleBracket LeftBracket { get; }
		protected abstract AbstractSingleBracket RightBracket { get; }

		/// <summary>The label above the right bracket: the connectivity of a connectable bracket.</summary>
		protected string TopText
		{
			get
			{
				AbstractConnectableBracketData connectable = this.BracketData as AbstractConnectableBracketData;
				// A bracket that is not connectable gets an empty top label. So does any
				// connectivity other than HH and EU.
				if (connectable == null)
					return "";
				switch (connectable.BracketConnectivity)
				{
					case BracketConnectivities.HH: return "hh";
					case BracketConnectivities.EU: return "eu";
					default: return "";
				}
			}
		}

		/// <summary>The label below the right bracket: what the bracket holds.</summary>
		protected string BottomText
		{
			get
			{
				switch (this.BracketData.BracketType)
				{
					case BracketTypes.Multiple:
						// Each cast relies on BracketType matching the data class. For example, a
						// Multiple bracket with RepeatCount 3 gives "3".
						return ((MultipleBracketData)this.BracketData).RepeatCount.ToString();
					case BracketTypes.SRU:
						return ((SRUBracketData)this.BracketData).SRULabel;
					case BracketTypes.Component:
						int number = ((ComponentBracketData)this.BracketData).ComponentNumber;
						// Component number 2 gives "c2". A number of zero or below gives a bare
						// "c".
						return number > 0 ? "c" + number : "c";
					case BracketTypes.Copolymer:
						switch (((CopolymerBracketData)this.BracketData).CopolymerSubtype)
						{
							case CopolymerSubtypes.Alternate: return "alt";
							case CopolymerSubtypes.Random: return "ran";
							case CopolymerSubtypes.Block: return "blk";
							// Any other copolymer subtype falls back to the generic "co".
							default: return "co";
						}
					case BracketTypes.Monomer: return "mon";
					case BracketTypes.Mer: return "mer";
					case BracketTypes.Mixture: return "mix";
					case BracketTypes.Formulation: return "f";
					case BracketTypes.Crosslink: return "xl";
					case BracketTypes.Graft: return "grf";
					case BracketTypes.Modification: return "mod";
					case BracketTypes.Anypolymer: return "any";
					default: return "";
				}
			}
		}

		#endregion

		#region AbstractVisualObject

		public override void Calculate()
		{
			base.Calculate();
			this.LeftBracket.Calculate();
			this.RightBracket.Calculate();
		}

		public override void Draw()
		{
			this.LeftBracket.Draw();
			this.RightBracket.Draw();
		}

		public override IEdgeShaped BoundingShape
		{
			get
			{
				// The union is one axis-aligned box that spans both brackets and the space between
				// them.
				Rectangle result = this.LeftBracket.BoundingShape.BoundingRectangle;
				return result.Union(this.RightBracket.BoundingShape.BoundingRectangle);
			}
		}

		public override IEdgeShaped HighlightShape
		{
			get
			{
				// The highlight instead keeps each bracket's rotated rectangle separate, so only
				// the brackets themselves light up.
				MultiRotatedRectangle result = new MultiRotatedRectangle();
				result.Add(this.LeftBracket.HighlightRotatedRectangle);
				result.Add(this.RightBracket.HighlightRotatedRectangle);
				return result;
			}
		}

		#endregion
	}
}
