/*
 * Describes the end of a bond for drawing. A base class holds the bond, an adaption type, a center
 * ray and a ray width, and three subclasses each add the data for one end shape: extra rays, a
 * front width, or an arrow head with width, length and fill flag. All values are set in
 * constructors and exposed read-only, except that BondEndRays takes further rays through AddRay.
 */
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    internal abstract class BondEnd
    {
        private AbstractBond bond;
        private BondAdaptionType adaptionType;
        private RayF centerRay;
        private float rayWidth;

        protected BondEnd(AbstractBond bond, BondAdaptionType adaptionType, RayF centerRay, float rayWidth)
        {
            this.bond = bond;
            this.adaptionType = adaptionType;
            this.centerRay = centerRay;
            this.rayWidth = rayWidth;
        }

        public AbstractBond Bond
        {
            get { return bond; }
        }

        public BondAdaptionType AdaptionType
        {
            get { return adaptionType; }
        }

        public RayF CenterRay
        {
            get { return (RayF)centerRay.Clone(); }
        }

        public float RayWidth
        {
            get { return rayWidth; }
        }

        /// <summary>
        /// Not stored: this is read from the bond's sketch configuration on each access, so it
        /// follows later configuration changes.
        /// </summary>
        public float FigureDistance
        {
            get { return bond.Sketch.BondConfiguration.AtomSymbolDistance; }
        }
    }

    internal class BondEndRays : BondEnd
    {
        private System.Collections.ArrayList additionalRays = new System.Collections.ArrayList();

        public BondEndRays(AbstractBond bond, BondAdaptionType adaptionType, RayF centerRay, float rayWidth)
            : base(bond, adaptionType, centerRay, rayWidth)
        {
        }

        /// <summary>
        /// Builds a new RayF array in insertion order on each call. AddRay accepts only RayF, so
        /// the typed conversion always succeeds.
        /// </summary>
        public RayF[] AdditionalRays
        {
            get { return (RayF[])additionalRays.ToArray(typeof(RayF)); }
        }

        public void AddRay(RayF ray)
        {
            additionalRays.Add(ray);
        }
    }

    internal class BondEndFront : BondEnd
    {
        private float frontWidth;

        public BondEndFront(AbstractBond bond, BondAdaptionType adaptionType, RayF centerRay, float rayWidth,
                            float frontWidth) : base(bond, adaptionType, centerRay, rayWidth)
        {
            this.frontWidth = frontWidth;
        }

        public float FrontWidth
        {
            get { return frontWidth; }
        }
    }

    internal class BondEndArrow : BondEnd
    {
        private float headWidth;
        private float headLength;
        private bool fillArrowHead;

        public BondEndArrow(AbstractBond bond, BondAdaptionType adaptionType, RayF centerRay, float rayWidth,
                            float headWidth, float headLength, bool fillArrowHead)
            : base(bond, adaptionType, centerRay, rayWidth)
        {
            this.headWidth = headWidth;
            this.headLength = headLength;
            this.fillArrowHead = fillArrowHead;
        }


        public float HeadWidth
        {
            get { return headWidth; }
        }

        public float HeadLength
        {
            get { return headLength; }
        }

        public bool FillArrowHead
        {
            get { return fillArrowHead; }
        }
    }
}
