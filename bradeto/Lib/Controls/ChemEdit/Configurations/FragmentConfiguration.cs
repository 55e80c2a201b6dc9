/*
 * Holds the settings for how a fragment's chiral flag is drawn and where a new one is placed. Each
 * setting is a designer-browsable property over an internal field, and other code in the assembly
 * can read those fields directly. Each DefaultValue attribute equals its field's initializer, so a
 * property grid treats only other values as changed and can reset them. Clone returns an
 * independent copy.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace bradeto.Lib.Controls.ChemEdit.Configurations {
	/// <summary>
	/// Where a new chiral flag is put beside its fragment.
	/// </summary>
	public enum ChiralFlagInitialPositions { UpperLeft, LowerLeft, UpperRight, LowerRight }

	/// <summary>
	/// Configuration of fragments: how their chiral flags look and where new ones are put.
	/// </summary>
	[Serializable]
	public class FragmentConfiguration : ICloneable {
		/// <summary>
		/// Clone copies this with Font.Clone, so a copy and its original never share one Font
		/// instance.
		/// </summary>
		internal Font chiralFlagFont = new Font("Arial", 10);
		internal Color chiralFlagColor = SystemColors.WindowText;
		internal Color chiralFlagBackgroundColor = Color.Transparent;
		internal ChiralFlagInitialPositions chiralFlagInitialPosition = ChiralFlagInitialPositions.UpperRight;
		internal float chiralFlagInitialGap = 5.0f;

		/// <summary>
		/// The string "Arial, 10pt" is converted by the Font type converter. It must stay equal to
		/// the field's initializer, or the designer would treat the default as a change.
		/// </summary>
		[DefaultValue(typeof(Font), "Arial, 10pt")]
		[Description("The font of the chiral flag text.")]
		[Category("Chiral flag")]
		public Font ChiralFlagFont { get { return chiralFlagFont; } set { chiralFlagFont = value; } }

		[DefaultValue(typeof(Color), "WindowText")]
		[Description("The color of the chiral flag text.")]
		[Category("Chiral flag")]
		public Color ChiralFlagColor { get { return chiralFlagColor; } set { chiralFlagColor = value; } }

		[DefaultValue(typeof(Color), "Transparent")]
		[Description("The background color of the chiral flag text.")]
		[Category("Chiral flag")]
		public Color ChiralFlagBackgroundColor { get { return chiralFlagBackgroundColor; } set { chiralFlagBackgroundColor = value; } }

		[DefaultValue(ChiralFlagInitialPositions.UpperRight)]
		[Description("Where a new chiral flag is put beside its fragment.")]
		[Category("Chiral flag")]
		public ChiralFlagInitialPositions ChiralFlagInitialPosition { get { return chiralFlagInitialPosition; } set { chiralFlagInitialPosition = value; } }

		[DefaultValue(5.0f)]
		[Description("The gap between a new chiral flag and its fragment. Unit of size is point.")]
		[Category("Chiral flag")]
		public float ChiralFlagInitialGap { get { return chiralFlagInitialGap; } set { chiralFlagInitialGap = value; } }

		/// <summary>
		/// The colors and the enum are value types and are copied by assignment; only the Font, a
		/// reference type, is cloned.
		/// </summary>
		public object Clone() {
			return new FragmentConfiguration() {
				chiralFlagFont = (Font)chiralFlagFont.Clone(),
				chiralFlagColor = chiralFlagColor,
				chiralFlagBackgroundColor = chiralFlagBackgroundColor,
				chiralFlagInitialPosition = chiralFlagInitialPosition,
				chiralFlagInitialGap = chiralFlagInitialGap
			};
		}
	}
}
