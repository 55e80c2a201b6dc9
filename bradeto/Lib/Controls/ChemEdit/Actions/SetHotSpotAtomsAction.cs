/*
 * Makes a given set of atoms the sketch's hot spot atoms and returns an action that restores the
 * previous set.
 */
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    class SetHotSpotAtomsAction : AbstractAction
    {
        private AbstractAtomBaseData[] hotSpotAtoms;

        public SetHotSpotAtomsAction(Sketch target, AbstractAtomBaseData[] hotSpotAtoms)
            : base(target)
        {
            this.hotSpotAtoms = hotSpotAtoms;
        }

        #region AbstractAction Member

        public override IEnumerable<IAction> Do()
        {
            // The undo is built from the current hot spot atoms before any flag changes.
            IAction[] result = new IAction[] 
                 { new SetHotSpotAtomsAction(Target, Target.MainDataObjectContainer.HotSpotAtoms ) };

            // Clearing comes first so that an atom in both the old and the new set ends up flagged
            // true.
            foreach (AbstractAtomBaseData atomData in Target.MainDataObjectContainer.HotSpotAtoms)
                atomData.IsHotSpot = false;

            foreach (AbstractAtomBaseData atomData in hotSpotAtoms)
                atomData.IsHotSpot = true;           

            return result;
        }

        #endregion
    }
}
