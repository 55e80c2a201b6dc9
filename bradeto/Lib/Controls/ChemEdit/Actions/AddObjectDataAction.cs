/*
 * Adds one sketch object and returns the actions that undo the addition. Do checks the object's
 * runtime type and hands atoms, bonds, metal bonds and fragments to their specialised add actions.
 * It runs those actions at once and passes on their undo actions. Any other object goes straight
 * into the sketch's main container, with a RemoveObjectDataAction as its undo. The object is fixed
 * at construction and cannot be null.
 */
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	#region AddObjectAction

	/// <summary>
	/// Adds an object to the sketch.
	/// </summary>
	internal class AddObjectDataAction : AbstractAction
    {
        /// <summary>
        /// The object to add; set once in the constructor and never null after it.
        /// </summary>
        private AbstractObjectData objectData;

        #region class AddObjectDataAction

        /// <summary>
        /// Initializes an AddObjectAction-Object
        /// </summary>
        /// <param name="target">The target the <see cref="Sketch">Sketch</see> to which the action is applied.</param>
        /// <param name="objectData">The object which shall be added to the sketch.</param>
        public AddObjectDataAction(Sketch target, AbstractObjectData objectData)
            : base(target)
        {
            if (objectData == null)
            {
                throw new System.ArgumentNullException("Data to be added may not be null");
            }
            this.objectData = objectData;
        }

        #endregion  // AddObjectDataAction 
        #region method Do
        /// <summary>
        /// Adds the object to the sketch.
        /// </summary>
        /// <returns>The actions which undo the addition.</returns>
        public override IEnumerable<IAction> Do()
        {
            // The checks run in this order and the first match wins, so an object matching more
            // than one type goes to the earliest branch. Each branch builds its action and calls
            // Do immediately, so the addition happens here and the returned sequence is that
            // action's undo.
            if (this.objectData is AbstractAtomBaseData)
            {
                IAction action = new AddAtomDataAction(Target, (AbstractAtomBaseData)objectData);
                return action.Do();
            }
            else if (this.objectData is BondData)
            {
                BondData bondData = (BondData)objectData;
                // The end atoms are read from the bond data itself and passed as the atoms the
                // bond connects; the metal bond branch does the same with LinkAtom and AtomList.
                IAction action = new AddBondDataAction(Target, bondData, bondData.FirstAtom, bondData.SecondAtom);
                return action.Do();
            }
            else if (this.objectData is MetalBondData)
            {
                MetalBondData metalBondData = (MetalBondData)objectData;
                IAction action = new AddMetalBondDataAction(Target, metalBondData, metalBondData.LinkAtom, metalBondData.AtomList);
                return action.Do();
            }
            else if (this.objectData is FragmentData)
            {
                IAction action = new AddFragmentDataAction(Target, (FragmentData)objectData);
                return action.Do();
            }
            return AddObjectToContainer();
        }
        #endregion // method Do
        #region method AddObjectToContainer
        /// <summary>
        /// Fallback for types without a specialised action: the single returned undo action removes
        /// the same instance again.
        /// </summary>
        private IEnumerable<IAction> AddObjectToContainer()
        {
            Target.MainDataObjectContainer.Add(this.objectData);
            return new IAction[] {new RemoveObjectDataAction(Target, this.objectData)};
        }
        #endregion // method AddObjectToContainer
    }
    #endregion
}
