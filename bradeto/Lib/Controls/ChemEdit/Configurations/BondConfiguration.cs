using System;
using System.ComponentModel;
using System.Drawing;
using bradeto.Lib.Classes.Properties;



namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
	/// <summary>
	/// Defines configuration properties of bonds.
	/// </summary>
	[Serializable]
	public sealed class BondConfiguration
	{
        /// <summary>
        /// Specifies the color used to render bonds.
        /// </summary>
        [DefaultValue   ( typeof(Color), "WindowText")]
        [Category       ( "Bonds" )]
        [Description    ( "Color used to render bonds.")]
        public Color BondColor
        {
            get
            {
                return bondColor;
            }
            set
            {
                bondColor = value;
                // Dropping the cached brush makes the next BondBrush read build a new one in the
                // new color. Without this, bonds would keep rendering with the previous color.
                bondBrush = null;
            }
        }
        internal Brush BondBrush
        {
            get
            {
                // The brush is built on first use and then reused. It is null on a new instance,
                // after a color change and after deserialization.
                if (bondBrush == null)
                {
                    bondBrush = new SolidBrush(bondColor);
                }

                return bondBrush;
            }
        }
        /// <summary>
        /// Specifies the width of a normal bond. Unit of size is point.
        /// </summary>
		[RangeCheck(Min = 0.1, Max = 40)]
		[Category       ( "Bonds" )]
        [DefaultValue   (1f)]
        [Description    ( "Width of bonds. Unit of size is point")]
        public float BondWidth
        {
            get { return bondWidth; }
            set { bondWidth = value; }
        }

        /// <summary>
        /// Specifies the distance of the two bonds that a double bond consists of. The distance will always 
        /// be used absolutely, regardless whether the bond length is modified or the drawing is scaled!
        /// Unit of size is point.
        /// </summary>
        [RangeCheck     ( Min = 0.4, Max = 80.0 )]
        [DefaultValue   (4f)]
        [Category       ( "Bond type related")]
        [Description    ( "Distance of two the bonds that a double bond consists of. Unit of size is point.")]
        public float DoubleBondDistance
        {
            get { return doubleBondDistance; }
            set { doubleBondDistance = value; }
        }

        /// <summary>
        /// Specifies the distance of the three bonds that a triple bond consists of. Unit of size is point.
        /// </summary>
        [DefaultValue   ( 2.25f )]
        [RangeCheck     ( Min = 0.1, Max = 40.0 )]
        [Category       ( "Bond type related")]
        [Description    ( "Distance of the three bonds that a triple bond consists of. Unit of size is point.")]
        public float TripleBondDistance
        {
            get { return tripleBondDistance; }
            set { tripleBondDistance = value; }
        }

        /// <summary>
        /// Specifies the distance of the three bonds that a quadruple bond consists of. Unit of size is point.
        /// </summary>
        [Category       ( "Bond type related")]
        [DefaultValue   (2f)]
        [RangeCheck     ( Min = 0.1, Max = 30.0 )]
        [FilterCondition( "AccordDraw" )]
        [Description    ( "Distance of the four bonds that a quaruple bond consists of. Unit of size is point.")]
        public float QuadrupleBondDistance
        {
            get
            {
                // The getter also enforces the floor, which covers a stored value below 0.1 that
                // did not pass through the setter. Reading the property can therefore change the
                // field to 2.
                if (quadrupleBondDistance < 0.1f)
                {
                    quadrupleBondDistance = 2f;
                }
                return quadrupleBondDistance;
            }
            set
            {
                // The lower bound is inclusive, so 0.1f is kept. Anything below it, and NaN (every
                // comparison with NaN is false), is replaced by 2 rather than rejected. For
                // example, setting 0.05 reads back as 2.
                if (value >= 0.1f)
                {
                    quadrupleBondDistance = value;
                }
                else
                {
                    quadrupleBondDistance = 2f;
                }
            }
        }

        /// <summary>
        /// Specifies the width of a stereo bond's wide side. Size of unit is point.
        /// </summary>
		[RangeCheck     ( Min = 0.4, Max = 80.0 )]
		[Category       ( "Bond type related")]
        [DefaultValue   (6f)]
        [Description    ( "Width of stereo bond's wide side. Size of unit is point.")]
        public float StereoBondWidth
        {
            get { return stereoBondWidth; }
            set { stereoBondWidth = value; }
        }

        /// <summary>
        /// Specifies distance between segments of stereo down bonds. Size of unit is point.
        /// </summary>
        [Description    ( "Distance between segments of stereo down bonds. Size of unit is point.")]
        [DefaultValue   ( 2f )]
        [Category       ( "Bond type related" )]
        [RangeCheck     ( Min = 0.1, Max = 40.0 )]
		public float StereoBondDownDist
        {
            get { return stereoBondDownDist; }
            set { stereoBondDownDist = value; }
        }

        /// <summary>
        /// Specifies distance of corner pillars of stereo either bonds. Size of unit is point.
        /// </summary>
        [RangeCheck     ( Min = 0.1, Max =40.0 )]
        [DefaultValue   ( 2f )]
        [Category       ( "Bond type related")]
        [Description    ( "Distance of corner pillars of stereo either bonds. Size of unit is point.")]
        public float StereoBondEitherDist
        {
            get { return stereoBondEitherDist; }
            set { stereoBondEitherDist = value; }
        }


        /// <summary>
        /// Specifies the side width of stereo bonds, that represent the state of being placed both up and down. Size of unit is point.
        /// </summary>
		[Category       ( "Bond type related")]
		[DefaultValue   ( 4f)]
		[RangeCheck     ( Min = 0.4, Max = 80.0 )]
		[Description    ( "Side width of stereo from both rectangular bonds.  Size of unit is point.")]
        [FilterCondition( "AccordDraw" )]
        public float StereoBondFromBothWidth
        {
            get
            {
                // Same floor rule as QuadrupleBondDistance, with 0.4 as the floor and 4 as the
                // fallback. A read can rewrite the field.
                if (stereoBondFromBothWidth < 0.4f)
                {
                    stereoBondFromBothWidth = 4f;
                }

                return stereoBondFromBothWidth;
            }

            set
            {
                // 0.4f is kept. 0.3 or NaN becomes 4.
                if (value >= 0.4f)
                {
                    stereoBondFromBothWidth = value;
                }
                else
                {
                    stereoBondFromBothWidth = 4f;
                }
            }
        }


        /// <summary>
        /// Specifies the length of longer segments when rendering dotted bonds. Size of unit is point.
        /// </summary>
        [RangeCheck     ( Min = 0.1, Max = 20.0 )]
        [Category       ( "Bond type related")]
        [Description    ( "Length of longer segments when rendering dotted bonds. Size of unit is point.")]
        [DefaultValue   ( 3f )]
        public float LongDottedLength
        {
            get { return longDottedLength; }
            set { longDottedLength = value; }
        }


        /// <summary>
        /// Specifies the length of shorter segments when rendering dotted bonds. Size of unit is point.
        /// </summary>
        [Description    ( "Length of shorter segments when rendering dotted bonds. Size of unit is point.")]
        [Category       ( "Bond type related")]
        [DefaultValue   ( 1.5f )]
        [RangeCheck     ( Min = 0.1, Max = 20.0 )]
        public float ShortDottedLength
        {
            get { return shortDottedLength; }
            set { shortDottedLength = value; }
        }


        /// <summary>
        /// Specifies the length of spacing between segments when rendering dotted bonds. Size of unit is point.
        /// </summary>
        [Description    ( "Length of space between segments when rendering dotted bonds. Size of unit is point.")]
        [RangeCheck     ( Min = 0.1, Max = 20.0 )]
        [DefaultValue   ( 1.5f )]
        [Category       ( "Bond type related")]

        public float SpaceDottedLength
        {
            get { return spaceDottedLength; }
            set { spaceDottedLength = value; }
        }

        /// <summary>
        /// Specifies the width of arrow when generating arrows as part of bonds. Unit of size is point.
        /// </summary>
		[RangeCheck     ( Min = 0.5, Max = 100.0 )]
        [Description    ( "Width of the arrow head when drawing arrows as part of bonds. Unit of size is point.")]
        [DefaultValue   ( 3f )]
        [Category       ( "Bond type related")]
        public float ArrowHeadWidth
        {
            get
            {
                // A stored width below 0.5 is replaced by 3 on read.
                if (arrowHeadWidth < 0.5f)
                {
                    arrowHeadWidth = 3f;
                }
                return arrowHeadWidth;
            }

            set
            {
                // 0.5f is kept. Smaller values and NaN fall back to 3, so 0.2 reads back as 3.
                if (value >= 0.5f)
                {
                    arrowHeadWidth = value;
                }
                else
                {
                    arrowHeadWidth = 3f;
                }
            }
        }


        /// <summary>
        /// Specifies the length of arrow heads when generating arrows as part of bonds. Unit of size is point.
        /// </summary>
        [RangeCheck (Min = 0.5, Max = 100.0)]
        [Category       ( "Bond type related")]
        [Description    ("Length of the arrow head when drawing arrows as part of bonds. Unit of size is point.")]
        [DefaultValue   (3f)]
        public float ArrowHeadLength
        {
            get
            {
                // Same floor and fallback as ArrowHeadWidth: below 0.5 reads as 3.
                if (arrowHeadLength < 0.5f)
                {
                    arrowHeadLength = 3f;
                }
                return arrowHeadLength;
            }
            set
            {
                // 0.5f is kept. Smaller values and NaN fall back to 3.
                if (value >= 0.5f)
                {
                    arrowHeadLength = value;
                }
                else
                {
                    arrowHeadLength = 3f;
                }
            }
        }



        /// <summary>
        /// Specifies whether arrow heads shall be filled out when drawing arrows as part of bonds (arrows are also used for indicating covalent bonds).
        /// </summary>
        [DefaultValue   ( false )]
        [Category       ( "Bond type related")]
        [Description    ( "Specifies whether arrow heads shall be filled out when drawing arrows as part of bonds.")]
        public bool FillArrowHead
        {
            get { return fillArrowHead; }
            set { fillArrowHead = value; }
        }


        /// <summary>
        /// Specifies the distance between atom symbols and bonds. Size of unit is point.
        /// </summary>
        [Description    ( "Distance between atom symbols and bonds. Size of unit is point.")]
        [DefaultValue   ( 0.75f )]
        [Category       ( "Bonds" )]
        [RangeCheck     ( Min = 0.1, Max = 20.0 )]
        public float AtomSymbolDistance
        {
            get { return atomSymbolDistance; }
            set { atomSymbolDistance = value; }
        }


        /// <summary>
        /// Specifies the view type for reacting centers.
        /// </summary>
        [DefaultValue   (ReactingCenterViewTypes.Hatch)]
        [Description    ("The type reacting centers are displayed.")]
        [Category       ("Reacting centers")]
        public ReactingCenterViewTypes ReactingCenterViewType
        {
            get { return reactingCenterViewType; }
            set { reactingCenterViewType = value; }
        }

        /// <summary>
        /// Specifies the Color of bonds used to render reacting center bonds.
        /// </summary>
        [DefaultValue   (typeof(Color), "Red")]
        [Category       ( "Reacting centers" )]
        [Description    ( "Color of bonds used to render reacting center bonds if ReactingCenterViewType is set to Color")]

        public Color ReactingCenterColor
        {
            get { return reactingCenterColor; }
            set { reactingCenterColor = value; }
        }
        internal Brush ReactingCenterBrush
        {
            get
            {
                // Unlike BondBrush, every read creates a new SolidBrush. The caller owns each one
                // and is responsible for disposing it.
                return new SolidBrush(reactingCenterColor);
            }
        }


        /// <summary>
        /// Specifies the Font used to render reacting center hatches.
        /// </summary>
        [Description    ("The font used to render reacting center hatches.")]
        [Category       ( "Reacting centers")]
        [DefaultValue   (typeof(Font), "Arial, 12pt")]
        public Font ReactingCenterFont
        {
            get { return reactingCenterFont; }
            set { reactingCenterFont = value; }
        }

        /// <summary>
        /// Specifies the Color used to render reacting center hatches.
        /// </summary>
        [Description    ( "The color used to render reacting center hatches.")]
        [Category       ( "Reacting centers" )]
        [DefaultValue   (typeof(Color), "WindowText")]
        public Color ReactingCenterFontColor
        {
            get { return reactingCenterFontColor; }
            set { reactingCenterFontColor = value; }
        }
        internal Brush ReactingCenterFontBrush
        {
            get
            {
                // A new SolidBrush on every read. The caller owns and disposes it.
                return new SolidBrush(reactingCenterFontColor);
            }
        }


        /// <summary>
        /// Specifies the length of lines used to render reacting center in Hatch mode. Unit of size is point.
        /// </summary>
		[RangeCheck     ( Min = 1, Max = 40)]
		[Category       ( "Reacting centers" )]
        [Description    ( "Length of lines used to render reacting center in Hatch mode. Unit of size is point.")]
        [DefaultValue   (8f)]
        public float CenterLineLength
        {
            get { return centerLineLength; }
            set { centerLineLength = value; }
        }

        /// <summary>
        /// Specifies the distance of lines of make/break reacting centers in Hatch mode. Unit of size is point.
        /// </summary>
        [DefaultValue   ( 3f )]
        [RangeCheck     ( Min = 1, Max = 20.0 )]
        [Category       ( "Reacting centers" )]
        [Description    ( "Distance of lines of make/break reacting centers in Hatch mode. Unit of size is point.")]
        public float MakeBreakDistance
        {
            get { return makeBreakDistance; }
            set { makeBreakDistance = value; }
        }

        /// <summary>
        /// Specifies the distance of lines of make/change reacting centers in Hatch mode. Unit of size is point.
        /// </summary>
        [Category       ( "Reacting centers" )]
        [FilterCondition( "!AccordDraw" )]
        [Description    ( "Distance of lines of make/change reacting centers in Hatch mode. Unit of size is point.")]
        [DefaultValue   (4.25f)]
        [RangeCheck     ( Min = 1, Max = 20.0 )]
        public float MakeChangeDistance
        {
            get { return makeChangeDistance; }
            set { makeChangeDistance = value; }
        }

        /// <summary>
        /// Specifies the Font used to render bond topology values.
        /// </summary>
        [Description    ( "Font used to render bond topologies.")]
        [DefaultValue   (typeof(Font), "Arial, 8pt")]
        [Category       ( "Bond topologies" )]
        public Font BondTopologyFont
        {
            get { return bondTopologyFont; }
            set { bondTopologyFont = value; }
        }

        /// <summary>
        /// Specifies the Color used to render bond topology values.
        /// </summary>
        [DefaultValue   (typeof(Color), "WindowText")]
        [Description    ( "Color used render bond topologies.")]
        [Category       ( "Bond topologies" )]
        public Color BondTopologyColor
        {
            get { return bondTopologyColor; }
            set { bondTopologyColor = value; }
        }
        internal Brush BondTopologyBrush
        {
            get
            {
                // A new SolidBrush on every read. It is not cached, so a color change shows up on
                // the next read with no extra step.
                return new SolidBrush(bondTopologyColor);
            }
        }

        /// <summary>
        /// Specifies the Color used to render hot spot bonds.
        /// </summary>
        [Description    ( "Color used for the hot spot bond.")]
        [DefaultValue   (typeof(Color), "DarkOrange")]
        [Category       ("Hot spot bond")]
        public Color HotSpotColor
        {
            get { return hotSpotColor; }
            set { hotSpotColor = value; }
        }
        internal Brush HotSpotBrush
        {
            get
            {
                // A new SolidBrush on every read. The caller owns and disposes it.
                return new SolidBrush(hotSpotColor);
            }
        }


        /// <summary>
        /// Specifies the length of a regular bond. Unit of size is point
        /// </summary>
        [Category       ( "Defaults" )]
        [Description    ( "Standard bond length. Unit of size is point")]
        [DefaultValue   (22.5f)]
        [RangeCheck     ( Min = 2, Max = 600.0 )]
        public float BondDefaultLength
        {
            get
            {
                // The getter floor (2) is higher than the setter's (above 0). A value such as 1.5
                // is accepted and stored, but the next read replaces it with 22.5 and returns
                // that.
                if (bondDefaultLength < 2f)
                {
                    bondDefaultLength = 22.5f;
                }
                return bondDefaultLength;
            }

            set
            {
                // Zero, negative values and NaN are replaced by 22.5 at once.
                if (value > 0)
                {
                    bondDefaultLength = value;
                }
                else
                {
                    bondDefaultLength = 22.5f;
                }
            }
        }



        /// <summary>
        /// Specifies the color used to render metal bonds.
        /// </summary>
        [DefaultValue   (typeof(Color), "WindowText")]
        [FilterCondition( "!AccordDraw")]
        [Category       ( "Metal bonds" )]
        [Description    ( "The color used to render metal bonds")]
        public Color MetalBondColor
        {
            get
            {
                // Color.IsEmpty is true only for Color.Empty (the default struct value), not for
                // Transparent or black. An unset color therefore reads as the system WindowText
                // color.
                if(metalBondColor.IsEmpty)
                {
                    metalBondColor = SystemColors.WindowText;
                }
                return metalBondColor;
            }

            set
            {
                metalBondColor = value;
                // Assigning Color.Empty stores WindowText instead, so the getter never returns an
                // empty color.
                if (metalBondColor.IsEmpty)
                {
                    metalBondColor = SystemColors.WindowText;
                }
            }
        }


        /// <summary>
        /// Specifies whether arrow heads shall be filled out when drawing arrows for indicating covalent bonds.
        /// </summary>
        [FilterCondition( "!AccordDraw")]
        [Description    ( "Specifies whether arrow heads shall be filled out when drawing arrows for indicating covalent bonds.")]
        [DefaultValue   (false)]
        [Category       ( "Metal bonds" )]
        public bool FillMetalBondArrowHead
        {
            get { return fillMetalBondArrowHead; }
            set { fillMetalBondArrowHead = value; }
        }


        /// <summary>
        /// Specifies the distance between atoms and curves drawn for covalent bonds. Size of unit is point.
        /// </summary>
        [Category       ( "Metal bonds" )]
        [Description    ( "Distance between atoms and curves drawn for covalent bonds. Size of unit is point.")]
        [FilterCondition( "!AccordDraw")]
        [DefaultValue   ( 7f)]
        [RangeCheck     ( Min = 1.0, Max = 20.0 )]
        public float MetalBondCurveDistance
        {
            get
            {
                // A stored distance below 1 is replaced by 7 on read.
                if (metalBondCurveDistance < 1)
                {
                    metalBondCurveDistance = 7f;
                }

                return metalBondCurveDistance;
            }

            set
            {
                // The value is stored first and checked afterwards, so the field never keeps
                // anything below 1. Setting 0.5 results in 7.
                metalBondCurveDistance = value;

                if (metalBondCurveDistance < 1)
                {
                    metalBondCurveDistance = 7f;
                }
            }
        }

        /// <summary>
        /// Specifies the length of longer segments when rendering covalent bond highlights. Size of unit is point.
        /// </summary>
        [FilterCondition( "!AccordDraw")]
        [RangeCheck     ( Min = 0.1, Max = 20.0 )]
        [Description    ( "Length of longer segments when rendering covalent bond highlights.Size of unit is point.")]
        [DefaultValue   ( 3f )]
        [Category       ( "Metal bonds" )]
        public float LongDottedMetalBondLength
        {
            get
            {
                // The float field is compared with the double literal 0.1. 0.1f widens to about
                // 0.10000000149, which is not below 0.1, so exactly 0.1f is kept.
                if (longDottedMetalBondLength < 0.1)
                {
                    longDottedMetalBondLength = 3f;
                }
                return longDottedMetalBondLength;
            }

            set
            {
                longDottedMetalBondLength = value;
                // Stored first, then checked. 0.05 becomes 3, and 0.1f stays, for the widening
                // reason given in the getter.
                if (longDottedMetalBondLength < 0.1)
                {
                    longDottedMetalBondLength = 3f;
                }
            }
        }


        /// <summary>
        /// Specifies the length of spacing between segments whensrendering covalent bond highlights. Size of unit is point.
        /// </summary>
        [Category       ( "Metal bonds" )]
        [Description    ( "Length of space between segments when rendering covalent bond highlights. Size of unit is point.")]
        [FilterCondition( "!AccordDraw")]
        [RangeCheck     ( Min = 0.1, Max = 20.0 )]
        [DefaultValue   ( 3f )]
        public float SpaceDottedMetalBondLength
        {
            get
            {
                // Same floor as LongDottedMetalBondLength: below 0.1 (double) reads as 3.
                if (spaceDottedMetalBondLength < 0.1)
                {
                    spaceDottedMetalBondLength = 3f;
                }
                return spaceDottedMetalBondLength;
            }

            set
            {
                spaceDottedMetalBondLength = value;
                // Stored first, then checked. Values below 0.1 become 3.
                if (spaceDottedMetalBondLength < 0.1)
                {
                    spaceDottedMetalBondLength = 3f;
                }
            }
        }


        /// <summary>
        /// These initializers set the values a new instance starts with. The DefaultValue
        /// attributes above are metadata for designers and serializers and never assign a field.
        /// </summary>
        private Color       bondColor                   = SystemColors.WindowText;
        /// <summary>
        /// The brush is left out of serialization. A deserialized instance has a null field here,
        /// and BondBrush recreates it from bondColor on first read.
        /// </summary>
        [NonSerialized]
        private Brush       bondBrush;
        private float       bondWidth                   = 1f;
        private float       doubleBondDistance          = 4f;
        private float       tripleBondDistance          = 2.25f;
        private float       quadrupleBondDistance       = 2.25f;
        private float       stereoBondWidth             = 6f;
        private float       stereoBondDownDist          = 2f;
        private float       stereoBondEitherDist        = 2f;
        private float       stereoBondFromBothWidth     = 4f;
        private float       longDottedLength            = 3f;
        private float       shortDottedLength           = 1.5f;
        private float       spaceDottedLength           = 1.5f;
        private float       arrowHeadWidth              = 5f;
        private float       arrowHeadLength             = 5f;
        private bool        fillArrowHead               = false;
        private float       atomSymbolDistance          = 0.75f;

        //- output options which can be set through the ChemControl:
        private ReactingCenterViewTypes
                            reactingCenterViewType      = ReactingCenterViewTypes.Hatch;
        private Color       reactingCenterColor         = Color.Red;
        /// <summary>
        /// Each instance creates its own Font. Clone copies it with Font.Clone, so two
        /// configurations never hold the same Font object.
        /// </summary>
        private Font        reactingCenterFont          = new Font("Arial", 12);
        private Color       reactingCenterFontColor     = SystemColors.WindowText;
        private float       centerLineLength            = 8f;
        private float       makeBreakDistance           = 3f;
        private float       makeChangeDistance          = 4.25f;

        //bonds topology values
        private Font        bondTopologyFont            = new Font("Arial", 8);
        private Color       bondTopologyColor           = SystemColors.WindowText;

        //hot spot bond color
        private Color       hotSpotColor                = Color.DarkOrange;
        private float       bondDefaultLength           = 22.5f;

        //the following are renderer for metal bonds:
        private Color       metalBondColor              = SystemColors.WindowText;
        private bool        fillMetalBondArrowHead      = false;
        private float       metalBondCurveDistance     = 10f;
        private float       longDottedMetalBondLength   = 3f;
        private float       spaceDottedMetalBondLength  = 2f;

        /// <summary>
        /// Clones the instance.
        /// </summary>
        public object Clone()
        {
            // Clone copies raw fields, not property values. A field below its property's floor is
            // copied unchanged and corrected on the clone's first property read. The class is
            // sealed, so GetType() is always BondConfiguration and the implicit parameterless
            // constructor is used.
            BondConfiguration b = (BondConfiguration) Activator.CreateInstance(GetType());
            b.atomSymbolDistance            = atomSymbolDistance;
            // Color is a struct, so this and the other color assignments give the copy its own
            // values.
            b.bondColor                     = bondColor;
            b.bondTopologyColor             = bondTopologyColor;
            // The font is cloned rather than shared, so disposing the font of one configuration
            // leaves the other usable.
            b.bondTopologyFont              = (Font) bondTopologyFont.Clone();
            b.bondWidth                     = bondWidth;
            b.centerLineLength              = centerLineLength;
            b.doubleBondDistance            = doubleBondDistance;
            b.hotSpotColor                  = hotSpotColor;
            b.longDottedLength              = longDottedLength;
            b.makeBreakDistance             = makeBreakDistance;
            b.makeChangeDistance            = makeChangeDistance;
            b.reactingCenterColor           = reactingCenterColor;
            // Same rule as the topology font: each copy owns its Font.
            b.reactingCenterFont            = (Font) reactingCenterFont.Clone();
            b.reactingCenterFontColor       = reactingCenterFontColor;
            b.reactingCenterViewType        = reactingCenterViewType;
            b.shortDottedLength             = shortDottedLength;
            b.spaceDottedLength             = spaceDottedLength;
            b.arrowHeadWidth                = arrowHeadWidth;
            b.arrowHeadLength               = arrowHeadLength;
            b.fillArrowHead                 = fillArrowHead;
            b.stereoBondDownDist            = stereoBondDownDist;
            b.stereoBondEitherDist          = stereoBondEitherDist;
            b.stereoBondWidth               = stereoBondWidth;
            b.stereoBondFromBothWidth       = stereoBondFromBothWidth;
            b.tripleBondDistance            = tripleBondDistance;
            b.quadrupleBondDistance         = quadrupleBondDistance;
            b.bondDefaultLength             = bondDefaultLength;
            b.metalBondColor                = metalBondColor;
            b.fillMetalBondArrowHead        = fillMetalBondArrowHead;
            b.metalBondCurveDistance        = metalBondCurveDistance;
            b.longDottedMetalBondLength     = longDottedMetalBondLength;
            b.spaceDottedMetalBondLength    = spaceDottedMetalBondLength;
            // bondBrush is not copied. The copy starts with a null cache and builds its own brush
            // from its own bondColor.
            return b;
        }
    }
}
