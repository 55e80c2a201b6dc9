/*
 * Serializable, cloneable settings for drawing brackets: line width, the ratio of the short to the
 * long bracket part, the colours, the font for bracket texts and the gap between text and bracket.
 * The attributes serve a property grid, and each DefaultValue matches its field's initializer, so
 * reset and default detection agree. Clone produces an independent copy that has its own font.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
    [Serializable]
    public sealed class BracketConfiguration : ICloneable
    {
        #region Public properties
        private float bracketWidth = 1f;
        [Category("Brackets")]
        [DefaultValue(1.0f)]
        [Description("The width of brackets. Size of unit is point")]
        public float BracketWidth
        {
            get { return this.bracketWidth; }
            set { this.bracketWidth = value; }
        }
        
        private float bracketRelation = 0.1f;
        [Category("Brackets")]
        [DefaultValue(0.1f)]
        [Description("Relation of the short horizontal part to the long vertical part of the bracket.")]
        public float BracketRelation
        {
            get { return this.bracketRelation; }
            set { this.bracketRelation = value; }
        }
        
        private Color bracketColor = SystemColors.WindowText;
        [Category("Brackets")]
        [DefaultValue(typeof(Color), "WindowText")]
        [Description("Color that is used to render brackets.")]
        public Color BracketColor
        {
            get { return this.bracketColor; }
            set { this.bracketColor = value; }
        }

        /// <summary>
        /// Each read creates a new SolidBrush from the current colour, and the caller owns it.
        /// Later colour changes do not affect brushes already handed out.
        /// </summary>
        internal Brush BracketBrush
        {
            get { return new SolidBrush(this.bracketColor); }
        }

        /// <summary>
        /// Font is a reference type, so everyone who reads BracketFont shares this one instance
        /// until Clone makes a copy.
        /// </summary>
        private Font bracketFont = new Font("Arial", 8);
        [Category("Brackets")]
        [DefaultValue(typeof(Font), "Arial, 8pt")]
        [Description("Font used to render bracket texts")]
        public Font BracketFont
        {
            get { return this.bracketFont; }
            set { this.bracketFont = value; }
        }
        
        private Color bracketFontColor = SystemColors.WindowText;
        [Category("Brackets")]
        [DefaultValue(typeof(Color), "WindowText")]
        [Description("Color used to render bracket texts.")]
        public Color BracketFontColor
        {
            get { return this.bracketFontColor; }
            set { this.bracketFontColor = value; }
        }

        /// <summary>
        /// Like BracketBrush, each read returns a fresh brush that the caller owns.
        /// </summary>
        internal Brush BracketFontBrush
        {
            get { return new SolidBrush (this.bracketFontColor); }
        }

        private float textDistance = 4f;
        [Category("Brackets")]
        [DefaultValue(4f)]
        [Description("Distance of bracket texts to the bracket. Size of unit is point.")]
        public float TextDistance
        {
            get { return this.textDistance; }
            set { this.textDistance = value; }
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Copies the fields directly rather than through the setters. The font is cloned, so
        /// changing or disposing one configuration's font leaves the other intact, while colours
        /// and floats are value types and copy as they are.
        /// </summary>
        public object Clone()
        {
            BracketConfiguration nc = new BracketConfiguration();
            nc.bracketColor = this.bracketColor;
            nc.bracketFont = (Font)this.bracketFont.Clone();
            nc.bracketFontColor = this.bracketFontColor;
            nc.bracketWidth = this.bracketWidth;
            nc.bracketRelation = this.bracketRelation;
            nc.textDistance = this.textDistance;
            
            return nc;
        }
        #endregion
    }
}
