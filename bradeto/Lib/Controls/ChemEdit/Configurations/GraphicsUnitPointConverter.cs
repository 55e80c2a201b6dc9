namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
    using System.Drawing;
    using bradeto.Lib.Drawing.DrawingHelpers;

    /// <summary>
    /// Class to convert from a unit to points unit and vice versa
    /// </summary>
    internal class GraphicsUnitPointConverter : IConverter
    {
        /// <summary>
        /// Both factors are the size of one point, cached when the graphics is set. A conversion is
        /// then one multiply: with a factor of 2, a size of 10 becomes 20.
        /// </summary>
        private float convertRelationGet;
        private float convertRelationSet;
        private Graphics g;

        /// <summary>
        /// Takes the actual graphics to convert
        /// </summary>
        /// <param name="calcGraphics"></param>
        public GraphicsUnitPointConverter(Graphics calcGraphics)
        {
            // Goes through the property so that both factors are valid from construction.
            CalcGraphics = calcGraphics;
        }

        /// <summary>
        /// Get and Set the current graphics, the size will change if set for new one
        /// </summary>
        public Graphics CalcGraphics
        {
            get
            {
                return this.g;
            }
            set
            {
                // The factors are only recomputed here. A later change to the page unit or scale
                // of the same Graphics has no effect until the property is assigned again.
                this.g = value;
                this.convertRelationGet = UnitConverter.ConvertXToGraphicsPage(this.g, 1.0F, GraphicsUnit.Point);
                this.convertRelationSet = UnitConverter.ConvertXFromGraphicsPage(this.g, 1.0F, GraphicsUnit.Point);
            }
        }

        /// <summary>
        /// Converts from a graphics unit to point
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public float GetConvert(float size)
        {
            return size * this.convertRelationGet;
        }

        /// <summary>
        /// Converts from a point to graphics unit
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public float SetConvert(float size)
        {
            return size * this.convertRelationSet;
        }
    }
}
