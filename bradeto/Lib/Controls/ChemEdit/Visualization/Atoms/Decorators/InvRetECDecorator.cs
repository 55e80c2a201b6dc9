/*
 * Decorates an atom part with a small label for inverted or retained configuration and the
 * exact-change flag, set on the decorated part's baseline just right of it. CalculateDecorator
 * measures the label once; the right edges, bounding shape and drawing all read that measured text
 * afterwards.
 */
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators {
	internal class InvRetECDecorator : AbstractAtomPartDecorator {
		//
		private ObjectData.Atoms.InvRetConfigs invRetConfig;
		private bool exactChange;
		//
		private bradeto.Lib.Drawing.TextHelpers.PrecalcedText ptText = new bradeto.Lib.Drawing.TextHelpers.PrecalcedText();
		//
		public InvRetECDecorator(AbstractAtomPart decorated, bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs invRetConfig, bool exactChange)
			: base(decorated) {
			this.invRetConfig = invRetConfig;
			this.exactChange = exactChange;
		}
		//
		private string text {
			get {
				// Set to false once "inv" or "ret" is written, so a comma is added only between
				// that and "ext". Example: Inverted with exactChange gives ".inv,ext."; None with
				// exactChange gives ".ext.".
				bool insertComma = true;
				string t = ".";
				switch (invRetConfig) {
					case bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs.Inverted:
						t += "inv";
						insertComma = false;
						break;
					case bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.InvRetConfigs.Retained:
						t += "ret";
						insertComma = false;
						break;
				}
				if (exactChange) {
					if (!insertComma)
						t += ",";
					t += "ext";
				}
				t += ".";
				return t;
			}
		}
		//
		protected override void CalculateDecorator() {
			// Must run before TopRight, BaseRight or DecoratorBoundingShape are read, since all of
			// them use ptText's measured rectangle.
			ptText.Set(CalcGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont, Decorated.Right, Decorated.BaseLine,
				text, bradeto.Lib.Drawing.TextHelpers.XAlignments.Left, bradeto.Lib.Drawing.TextHelpers.YAlignments.Base);
		}
		/// <summary>
		/// Both right edges end at the label's right side, because the label sits on one line after
		/// the decorated part.
		/// </summary>
		public override float TopRight { 
			get { return ptText.BoundingRectangleF.Right; } 
		}
		public override float BaseRight { 
			get { return ptText.BoundingRectangleF.Right; } 
		}
		protected override MultiRectangle DecoratorBoundingShape {
			get {
				MultiRectangle mr = new MultiRectangle();
				mr.Add(ptText.BoundingRectangleF);
				return mr;
			}
		}
		protected override System.Drawing.Brush GetSpecialBrush() {
			return Parent.Sketch.AtomConfiguration.AdditionalBrush;
		}
		protected override void DrawDecorator() {
			ptText.Draw(DrawGraphics, Parent.Sketch.AtomConfiguration.AdditionalFont, GetBrush());
		}
	}
}
