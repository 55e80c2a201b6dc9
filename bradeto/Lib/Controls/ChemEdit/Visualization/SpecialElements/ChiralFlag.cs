/*
 * Draws a sketch's chiral flag as the fixed text "CHIRAL" at the flag's position. A MultiText
 * renderer does the work: Calculate fills its text data with left/top alignment and with the font
 * and colours from the fragment configuration, then calculates the renderer. Drawing, selection
 * additions and the bounding shape are all delegated to that renderer. The text data only gets
 * these values when Calculate runs, so the settings apply only after it.
 */
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.Visualization.Texts;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.SpecialElements
{
	internal class ChiralFlag : AbstractVisualObject
	{
		private MultiTextData _TextData;
		private MultiText _TextRenderer;

		public ChiralFlag(Sketch sketch, ChiralFlagData chiralFlagData) : base( sketch, chiralFlagData )
		{
			// The text data is created empty; it is filled each time Calculate runs, so
			// configuration changes are applied on recalculation.
			_TextData = new MultiTextData();
			_TextRenderer = new MultiText( this.Sketch, _TextData );
		}

		private ChiralFlagData ChiralFlagData
		{
			get { return (ChiralFlagData)this.ObjectData; }
		}

		public override void Calculate()
		{
			base.Calculate();
			this.InitTextDataObject();

			_TextRenderer.Calculate();
		}

		/**
		 * Inits the TextDataObject.
		 */
		private void InitTextDataObject()
		{
			_TextData.Text = "CHIRAL";
			_TextData.XAlignment = XAlignments.Left;
			_TextData.YAlignment = YAlignments.Top;

			_TextData.Position = this.ChiralFlagData.Position;
			_TextData.Font = this.Sketch.Configuration.FragmentConfiguration.ChiralFlagFont;
			_TextData.DataColor = new AbstractObjectData.ColorData( this.Sketch.Configuration.FragmentConfiguration.ChiralFlagColor );
			_TextData.BackgroundColor = this.Sketch.Configuration.FragmentConfiguration.ChiralFlagBackgroundColor;

			// AutoSize is turned on so the text box fits "CHIRAL" in the configured font.
			_TextData.AutoSize = true;
		}

		public override bradeto.Lib.Controls.ChemEdit.Shapes.IEdgeShaped BoundingShape
		{
			get { return _TextRenderer.BoundingShape; }
		}

		public override void Draw()
		{
			base.Draw();

			_TextRenderer.Draw();
		}

		public override void DrawSelectionAdditions()
		{
			base.DrawSelectionAdditions();

			_TextRenderer.DrawSelectionAdditions();
		}
	}
}
