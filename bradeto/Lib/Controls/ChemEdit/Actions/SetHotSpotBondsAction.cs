/*
 * Makes a given set of bonds the sketch's hot spot bonds and returns an action that restores the
 * previous set.
 */
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    class SetHotSpotBondsAction : AbstractAction
    {
        private BondData[] hotSpotBonds;

        public SetHotSpotBondsAction(Sketch target, BondData[] hotSpotBonds)
            : base(target)
        {
            this.hotSpotBonds = hotSpotBonds;
        }

        public override IEnumerable<IAction> Do()
        {
            // Captures the current hot spot bonds for the undo before any flag changes.
            IAction[] result = new IAction[] 
                 { new SetHotSpotBondsAction(Target, Target.MainDataObjectContainer.HotSpotBonds) };

            // Old flags are cleared before new ones are set, so bonds present in both sets stay
            // hot spots.
            foreach (BondData bondData in Target.MainDataObjectContainer.HotSpotBonds)
                bondData.IsHotSpot = false;

            foreach(BondData bondData in hotSpotBonds)
                bondData.IsHotSpot = true;

            return result;
        }
    }
}
