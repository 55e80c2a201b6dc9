/*
 * Plain double bond. Both lines are drawn solid, and each instance holds its own two drawing
 * objects. Layout, side choice and clipping all come from AbstractDoubleBond.
 */
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
    class DoubleBond : AbstractDoubleBond
    {
        ILineDrawing primaryLineDrawing = new SolidLineDrawing();
        ILineDrawing secondaryLineDrawing = new SolidLineDrawing();
        
        public DoubleBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
            : base(owner, bondData, firstAtom, secondAtom)
        {   
        }

        protected override ILineDrawing PrimaryLineDrawing { get { return this.primaryLineDrawing; } }
        protected override ILineDrawing SecondaryLineDrawing { get { return this.secondaryLineDrawing; } }
    }
}
