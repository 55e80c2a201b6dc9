using System;
using System.Drawing;
using System.ComponentModel;
using bradeto.Lib.Classes.Properties;

namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
	/// <summary>
	/// This class is used to specify how atoms shall be displayed
	/// in the editor.
	/// </summary>
	[Serializable]
	public sealed class AtomConfiguration : ICloneable
	{
		/// <summary>
		/// This constructor initializes the properties with default values.
		/// </summary>
		public AtomConfiguration()
		{

		}

		/// <summary>
		/// Each field initializer must match the DefaultValue attribute of its property. The
		/// property grid and designer serialization compare against the attribute, so a mismatch
		/// shows an untouched value as changed and changes what Reset does.
		/// </summary>
		private HydrogenDisplayModes hydrogenDisplayMode = HydrogenDisplayModes.ShowHeteroTerminal;
		/// <summary>
		/// This property gets or sets the hydrogen display mode.
		/// </summary>
		[Description("The hydrogen display mode.")]
		[Category("Hydrogens")]
		[DefaultValue(HydrogenDisplayModes.ShowHeteroTerminal)]
		public HydrogenDisplayModes HydrogenDisplayMode
		{
			get
			{
				return this.hydrogenDisplayMode;
			}
			set
			{
				this.hydrogenDisplayMode = value;
			}
		}

		/// <summary>
		/// Font(string, float) measures in points, matching the "Arial, 12pt" default string.
		/// </summary>
		private Font symbolFont = new Font("Arial", 12);
		/// <summary>
		/// This property gets or sets the font used to render atom symbols.
		/// </summary>
		[DefaultValue(typeof(Font), "Arial, 12pt")]
		[Description("The font used to render atom symbols.")]
		[Category("Atom symbols")]
		public Font SymbolFont
		{
			get
			{
				return this.symbolFont;
			}
			set
			{
				// Null is stored as given here, unlike HydrogenFont. Clone needs this font to be
				// non-null.
				this.symbolFont = value;
			}
		}

		/// <summary>
		/// This property gets or sets the color used to render atom symbols.
		/// </summary>
		private Color symbolColor = SystemColors.WindowText;
		/// <summary>
		/// "WindowText" names the system color, so the default follows the user's color scheme
		/// rather than a fixed color.
		/// </summary>
		[DefaultValue(typeof(Color), "WindowText")]
		[Category("Atom symbols")]
		[Description("The color used to render atom symbols.")]
		public Color SymbolColor
		{
			get
			{
				return this.symbolColor;
			}
			set
			{
				this.symbolColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush of the atom symbol color.
		/// </summary>
		internal Brush SymbolBrush
		{
			get
			{
				// Every read returns a new SolidBrush that the caller owns and has to dispose. The
				// same holds for every brush property below.
				return new SolidBrush(symbolColor);
			}
		}

		private Font hydrogenFont = new Font("Arial", 12);
		/// <summary>
		/// This property gets or sets the font used to render hydrogens.
		/// </summary>
		[DefaultValue(typeof(Font), "Arial, 12pt")]
		[Description("The font used to render hydrogens")]
		[Category("Atom symbols")]

		public Font HydrogenFont
		{
			get
			{
				// Readers never get null here. A null field is replaced by Arial 12, and the
				// setter does the same, so assigning null resets the font to that default.
				if (this.hydrogenFont == null)
					hydrogenFont = new Font("Arial", 12);
				return hydrogenFont;
			}
			set
			{
				this.hydrogenFont = value;
				if (hydrogenFont == null)
					hydrogenFont = new Font("Arial", 12);
			}
		}

		private Font recalculatedHydrogenFont = new Font("Arial", 12);
		/// <summary>
		/// This property gets or sets the font used to render hydrogens
		/// that are recalculated by the editor.
		/// </summary>
		[FilterCondition("!AccordDraw")]
		[DefaultValue(typeof(Font), "Arial, 12pt")]
		[Category("Atom symbols")]
		[Description("The font used to render hydrogens that have been recalculated by the editor")]
		public Font RecalculatedHydrogenFont
		{
			get
			{
				// Same null rule as HydrogenFont: null falls back to Arial 12 on both read and
				// write.
				if (this.recalculatedHydrogenFont == null)
					this.recalculatedHydrogenFont = new Font("Arial", 12);
				return recalculatedHydrogenFont;
			}
			set
			{
				this.recalculatedHydrogenFont = value;
				if (this.recalculatedHydrogenFont == null)
					this.recalculatedHydrogenFont = new Font("Arial", 12);
			}
		}

		private Color hydrogenColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color used to render hydrogens.
		/// </summary>
		[DefaultValue(typeof(Color), "WindowText")]
		[Description("The color used to render hydrogens")]
		[Category("Atom symbols")]
		public Color HydrogenColor
		{
			get
			{
				return this.hydrogenColor;
			}
			set
			{
				this.hydrogenColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the hydrogen color.
		/// </summary>
		internal Brush HydrogenBrush
		{
			get
			{
				return new SolidBrush (hydrogenColor);
			}
		}


		private Color recalculatedHydrogenColor = Color.Red;
		/// <summary>
		/// This property gets or sets the color used to render hydrogens
		/// that are recalculated by the editor.
		/// </summary>
		[Description("The color used to render hydrogens that have been recalculated by the editor")]
		[Category("Atom symbols")]
		[DefaultValue(typeof(Color), "Red")]
		[FilterCondition("!AccordDraw")]
		public Color RecalculatedHydrogenColor
		{
			get
			{
				// An empty Color, the struct's default value, is turned into red on read and on
				// write, so this property never returns an empty color.
				if (this.recalculatedHydrogenColor.IsEmpty)
					this.recalculatedHydrogenColor = Color.Red;
				return recalculatedHydrogenColor;
			}
			set
			{
				this.recalculatedHydrogenColor = value;
				if (this.recalculatedHydrogenColor.IsEmpty)
					this.recalculatedHydrogenColor = Color.Red;
			}
		}

		/// <summary>
		/// This property gets a brush with the recalculated hydrogen color.
		/// </summary>
		internal Brush RecalculatedHydrogenBrush
		{
			get
			{
				// Reads the property rather than the field, so an empty color still yields a red
				// brush.
				return new SolidBrush(RecalculatedHydrogenColor);
			}
		}

		private bool markHydrogensExceeded = false;
		/// <summary>
		/// This property specifies, if hydrogen counts exceeding the maximum number for
		/// a PSE atom are marked.
		/// </summary>
		[Category("Atom symbols")]
		[Description("Specifies whether hydrogen counts exceeding the maximum number for a PSE atom shall be marked")]
		[DefaultValue(false)]
		[FilterCondition("!AccordDraw")]
		public bool MarkHydrogensExceeded
		{
			get
			{
				return this.markHydrogensExceeded;
			}

			set
			{
				this.markHydrogensExceeded = value;
			}
		}

		private Font numberFont = new Font("Arial", 8);
		/// <summary>
		/// This property gets or sets the font used to render atom count indices.
		/// </summary>
		[DefaultValue(typeof(Font), "Arial, 8pt")]
		[Category("Atom symbols")]
		[Description("Font used to render atom count indices")]
		public Font NumberFont
		{
			get
			{
				return this.numberFont;
			}
			set
			{
				this.numberFont = value;
			}
		}

		private Color numberColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color used to rendet atom count indices.
		/// </summary>
		[Description("Color used to rendet atom count indices")]
		[DefaultValue(typeof(Color), "WindowText")]
		[Category("Atom symbols")]
		public Color NumberColor
		{
			get
			{
				return this.numberColor;
			}
			set
			{
				this.numberColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the atom count index color.
		/// </summary>
		internal Brush NumberBrush
		{
			get
			{
				return new SolidBrush(numberColor);
			}
		}

		private Font isotopeFont = new Font("Arial", 8);
		/// <summary>
		/// This property gets or sets the font used render isotope
		/// numbers.
		/// </summary>
		[Description("Font used render isotope numbers")]
		[Category("Isotopes")]
		[DefaultValue(typeof(Font), "Arial, 8pt")]
		public Font IsotopeFont
		{
			get
			{
				return this.isotopeFont;
			}
			set
			{
				this.isotopeFont = value;
			}
		}

		private Color isotopeColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color used render isotope
		/// numbers.
		/// </summary>
		[DefaultValue(typeof(Color), "WindowText")]
		[Description("Color used render isotope numbers")]
		[Category("Isotopes")]
		public Color IsotopeColor
		{
			get
			{
				return this.isotopeColor;
			}
			set
			{
				this.isotopeColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the isotope number color.
		/// </summary>
		internal Brush IsotopeBrush
		{
			get
			{
				return new SolidBrush(isotopeColor);
			}
		}

		private Font chargeFont = new Font("Arial", 8);
		/// <summary>
		/// This property gets or sets the font used to render charges.
		/// </summary>
		[DefaultValue(typeof(Font), "Arial, 8pt")]
		[Category("Charges")]
		[Description("Font used to render charges.")]
		public Font ChargeFont
		{
			get
			{
				return this.chargeFont;
			}
			set
			{
				this.chargeFont = value;
			}
		}

		private Color chargeColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color used to render charges.
		/// </summary>
		[DefaultValue(typeof(Color), "WindowText")]
		[Category("Charges")]
		[Description("Color used to render charges.")]
		public Color ChargeColor
		{
			get
			{
				return this.chargeColor;
			}
			set
			{
				this.chargeColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the charge color.
		/// </summary>
		internal Brush ChargeBrush
		{
			get
			{
				return new SolidBrush(chargeColor);
			}
		}


		private Font valenceFont = new Font("Arial", 8);
		[Category("Valences")]
		[DefaultValue(typeof(Font), "Arial, 8pt")]
		[Description("Font used to render valence numbers.")]
		/// <summary>
		/// This property gets or sets the font used to render valence
		/// numbers.
		/// </summary>
		public Font ValenceFont
		{
			get
			{
				return this.valenceFont;
			}
			set
			{
				this.valenceFont = value;
			}
		}

		private Color valenceColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color used to render valence
		/// numbers.
		/// </summary>
		[Category("Valences")]
		[DefaultValue(typeof(Color), "WindowText")]
		[Description("Color used to render valence numbers.")]
		public Color ValenceColor
		{
			get
			{
				return this.valenceColor;
			}
			set
			{
				this.valenceColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the valence color.
		/// </summary>
		internal Brush ValenceBrush
		{
			get
			{
				return new SolidBrush(valenceColor);
			}
		}


		private Font radicalFont = new Font("Arial", 8);
		/// <summary>
		/// This property gets or sets the font used to render radicals.
		/// </summary>
		[DefaultValue(typeof(Font), "Arial, 8pt")]
		[Category("Radicals")]
		[Description("Font used to render radicals.")]
		public Font RadicalFont
		{
			get
			{
				return this.radicalFont;
			}
			set
			{
				this.radicalFont = value;
			}
		}

		private Color radicalColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color used to render radicals.
		/// </summary>
		[Description("Color used to render radicals.")]
		[DefaultValue(typeof(Color), "WindowText")]
		[Category("Radicals")]
		public Color RadicalColor
		{
			get
			{
				return this.radicalColor;
			}
			set
			{
				this.radicalColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the radical color.
		/// </summary>
		internal Brush RadicalBrush
		{
			get
			{
				return new SolidBrush(radicalColor);
			}
		}

		/// <summary>
		/// This property gets or sets the font used for additional
		/// texts that are user defined.
		/// </summary>
		private Font additionalFont = new Font("Arial", 12);
		[DefaultValue(typeof(Font), "Arial, 12pt")]
		[Category("Additional")]
		[Description("Font used for additional texts")]
		public Font AdditionalFont
		{
			get
			{
				return this.additionalFont;
			}
			set
			{
				this.additionalFont = value;
			}
		}

		private Color additionalColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color used for additional
		/// texts that are user defined.
		/// </summary>
		[DefaultValue(typeof(Color), "WindowText")]
		[Description("Color used for additional texts")]
		[Category("Additional")]
		public Color AdditionalColor
		{
			get
			{
				return this.additionalColor;
			}
			set
			{
				this.additionalColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the additinal text color.
		/// </summary>
		internal Brush AdditionalBrush
		{
			get
			{
				return new SolidBrush(additionalColor);
			}
		}

		private Font atomMappingFont = new Font("Arial", 5);
		/// <summary>
		/// This property gets or sets the font used to render atom-atom mapping numbers.
		/// </summary>
		[DefaultValue(typeof(Font), "Arial, 5pt")]
		[Description("Font to use to render atom-atom mapping numbers.")]
		[Category("Atom-atom mapping")]
		public Font AtomMappingFont
		{
			get
			{
				return this.atomMappingFont;
			}
			set
			{
				this.atomMappingFont = value;
			}
		}

		private Color atomMappingColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color used to render atom-atom mapping numbers.
		/// </summary>
		[Description("Color to use to render atom-atom mapping numbers.")]
		[DefaultValue(typeof(Color), "WindowText")]
		[Category("Atom-atom mapping")]
		public Color AtomMappingColor
		{
			get
			{
				return this.atomMappingColor;
			}
			set
			{
				this.atomMappingColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the atom-atom mapping number color.
		/// </summary>
		internal Brush AtomMappingBrush
		{
			get
			{
				return new SolidBrush(atomMappingColor);
			}
		}

		private bool showAtomMappingNumbers = true;
		/// <summary>
		/// Set this property to true if you'd like to see the atom-atom mapping numbers.
		/// </summary>
		[Category("Atom-atom mapping")]
		[Description("Specifies if atom-atom mapping numbers are displayed.")]
		[DefaultValue(true)]
		public bool ShowAtomMappingNumbers
		{
			get
			{
				return this.showAtomMappingNumbers;
			}
			set
			{
				this.showAtomMappingNumbers = value;
			}
		}

		/// <summary>
		/// This property gets or sets the distance of atom-atom mapping numbers.
		/// </summary>
		private float atomMappingNumberDistance = 1;
		/// <summary>
		/// The default is written as a float literal. A double would not compare equal to the float
		/// property value, and the grid would then always show the value as changed.
		/// </summary>
		[DefaultValue(1.0f)]
		[Description("Distance of atom-atom mapping numbers to atoms if the atom symbol is not shown. Unit of size is point.")]
		[Category("Atom-atom mapping")]
		public float AtomMappingNumberDistance
		{
			get
			{
				return this.atomMappingNumberDistance;
			}
			set
			{
				this.atomMappingNumberDistance = value;
			}
		}

		/// <summary>
		/// Used when an atom symbol is drawn; the distance above applies when it is not. Both are
		/// in points.
		/// </summary>
		private float atomMappingNumberDistanceAtomSymbols = 1;
		/// <summary>
		/// This property gets or sets the atom mapping number distance to atoms that
		/// display an atom symbol, unit of length is points
		/// </summary>
		[DefaultValue(1.0f)]
		[Category("Atom-atom mapping")]
		[Description("Distance of atom-atom mapping numbers to atoms if the atom symbol is shown. Unit of size is point.")]
		public float AtomMappingNumberDistanceAtomSymbols
		{
			get
			{
				return this.atomMappingNumberDistanceAtomSymbols;
			}
			set
			{
				this.atomMappingNumberDistanceAtomSymbols = value;
			}
		}

		private bool showInvRetFlag = true;
		/// <summary>
		/// Set this property to true if you'd like to see the inversion/retention
		/// flags of atoms.
		/// </summary>
		[Description("Specifies if inversion and retention flags are displayed")]
		[DefaultValue(true)]
		[FilterCondition("!AccordDraw")]
		[Category("Inversion/retention")]
		public bool ShowInvRetFlag
		{
			get
			{
				return this.showInvRetFlag;
			}
			set
			{
				this.showInvRetFlag = value;
			}
		}

		/// <summary>
		/// The link atom settings below are hidden from the property grid and carry no
		/// DefaultValue, so they are only set from code.
		/// </summary>
		private float linkAtomBracketLength = 12;
		/// <summary>
		/// This property gets or sets the length of the link atom brackets.
		/// </summary>
		[Browsable(false)]
		public float LinkAtomBracketLength
		{
			get
			{
				return this.linkAtomBracketLength;
			}
			set
			{
				this.linkAtomBracketLength = value;
			}
		}

		private Color linkAtomBracketColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color to display the brackets of
		/// a link atom.
		/// </summary>
		[Browsable(false)]
		public Color LinkAtomBracketColor
		{
			get
			{
				return this.linkAtomBracketColor;
			}
			set
			{
				this.linkAtomBracketColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush for the link atom brackets.
		/// </summary>
		internal Brush LinkAtomBracketBrush
		{
			get
			{
				return new SolidBrush(linkAtomBracketColor);
			}
		}

		private float linkAtomBracketWidth = 1;
		/// <summary>
		/// This property gets or sets the width of the bracket lines for
		/// link atoms.
		/// </summary>
		[Browsable(false)]
		public float LinkAtomBracketWidth
		{
			get
			{
				return this.linkAtomBracketWidth;
			}
			set
			{
				this.linkAtomBracketWidth = value;
			}
		}

		/// <summary>
		/// This is a factor, not a length. Following the summary, 0.1 with a 12 pt atom font puts
		/// the brackets 1.2 pt away.
		/// </summary>
		private float linkAtomBracketRelation = 0.1f;
		/// <summary>
		/// This property gets or sets the distance of the brackets
		/// relative to the atom font size.
		/// </summary>
		[Browsable(false)]
		public float LinkAtomBracketRelation
		{
			get
			{
				return this.linkAtomBracketRelation;
			}
			set
			{
				this.linkAtomBracketRelation = value;
			}
		}

		private Font linkAtomFont = new Font("Arial", 12);
		/// <summary>
		/// This property gets or sets the font in which a link atom shall be
		/// displayed.
		/// </summary>
		[Browsable(false)]
		public Font LinkAtomFont
		{
			get
			{
				return this.linkAtomFont;
			}
			set
			{
				this.linkAtomFont = value;
			}
		}

		private Color linkAtomColor = SystemColors.WindowText;
		/// <summary>
		/// This property gets or sets the color with which a link atom shall be
		/// displayed.
		/// </summary>
		[Browsable(false)]
		public Color LinkAtomColor
		{
			get
			{
				return this.linkAtomColor;
			}
			set
			{
				this.linkAtomColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the link atom color.
		/// </summary>
		internal Brush LinkAtomBrush
		{
			get
			{
				return new SolidBrush(linkAtomColor);
			}
		}

		private Color hotSpotColor = Color.DarkOrange;
		/// <summary>
		/// This property gets or sets the color used for the hot spot atom.
		/// </summary>
		[DefaultValue(typeof(Color), "DarkOrange")]
		[Description("Color used for the hot spot atom.")]
		[Category("Hot spot atom")]
		public Color HotSpotColor
		{
			get
			{
				return this.hotSpotColor;
			}
			set
			{
				this.hotSpotColor = value;
			}
		}

		/// <summary>
		/// This property gets a brush with the hot spot atom color.
		/// </summary>
		internal Brush HotSpotBrush
		{
			get
			{
				return new SolidBrush(hotSpotColor);
			}
		}

		private float hotSpotMarkerWidth = 4;
		/// <summary>
		/// This property gets or sets the width of the hot spot marker in points.
		/// </summary>
		[Category("Hot spot atom")]
		[Description("Marker width in points of the hot spot atom marker that is used if the atom is not drawn")]
		[DefaultValue(4.0f)]
		public float HotSpotMarkerWidth
		{
			get
			{
				return this.hotSpotMarkerWidth;
			}
			set
			{
				this.hotSpotMarkerWidth = value;
			}
		}

		/// <summary>
		/// Makes a deep copy. Fonts are cloned so the two configurations never share a disposable
		/// Font. Colors and numbers are value types and are copied directly.
		/// </summary>
		public Object Clone()
		{
			// Starts from the defaults, which the two conditional copies below fall back on.
			AtomConfiguration ret = new AtomConfiguration();
			ret.additionalColor = this.additionalColor;
			ret.additionalFont = (Font) this.additionalFont.Clone();
			ret.atomMappingColor = this.atomMappingColor;
			ret.atomMappingFont = (Font) this.atomMappingFont.Clone();
			ret.atomMappingNumberDistance = this.atomMappingNumberDistance;
			ret.atomMappingNumberDistanceAtomSymbols = this.atomMappingNumberDistanceAtomSymbols;
			ret.chargeColor = this.chargeColor;
			ret.chargeFont = (Font) this.chargeFont.Clone();
			ret.hotSpotColor = this.hotSpotColor;
			ret.hotSpotMarkerWidth = this.hotSpotMarkerWidth;
			ret.hydrogenColor = this.hydrogenColor;
			// An empty color is not copied, so the copy keeps its red default.
			if (!this.recalculatedHydrogenColor.IsEmpty)
				ret.recalculatedHydrogenColor = this.recalculatedHydrogenColor;
			ret.hydrogenDisplayMode = this.hydrogenDisplayMode;
			ret.hydrogenFont = (Font) this.hydrogenFont.Clone();
			// A null font is not copied, so the copy keeps its Arial 12 default. The other fonts
			// are cloned with no null check and must be non-null here.
			if (this.recalculatedHydrogenFont != null)
				ret.recalculatedHydrogenFont = (Font) this.recalculatedHydrogenFont.Clone();
			ret.markHydrogensExceeded = this.markHydrogensExceeded;
			ret.isotopeColor = this.isotopeColor;
			ret.isotopeFont = (Font) this.isotopeFont.Clone();
			ret.linkAtomColor = this.linkAtomColor;
			ret.linkAtomFont = (Font) this.linkAtomFont.Clone();
			ret.linkAtomBracketLength = this.linkAtomBracketLength;
			ret.linkAtomBracketColor = this.linkAtomBracketColor;
			ret.linkAtomBracketWidth = this.linkAtomBracketWidth;
			ret.linkAtomBracketRelation = this.linkAtomBracketRelation;
			ret.numberColor = this.numberColor;
			ret.numberFont = (Font) this.numberFont.Clone();
			ret.radicalColor = this.radicalColor;
			ret.radicalFont = (Font) this.radicalFont.Clone();
			ret.showAtomMappingNumbers = this.showAtomMappingNumbers;
			ret.showInvRetFlag = this.showInvRetFlag;
			ret.symbolFont = (Font) this.symbolFont.Clone();
			ret.symbolColor = this.symbolColor;
			ret.valenceColor = this.valenceColor;
			ret.valenceFont = (Font) this.valenceFont.Clone();
			return ret;
		}
	}
}
