using System;
using System.Collections.Generic;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// This action is used to add a metal bond to an instance of a <see cref="MetalBondData"/>.
	/// </summary>
	internal class AddMetalBondDataAction:AbstractAction
	{
		/// <summary>
		/// The metal bond this action belongs to.
		/// </summary>
		MetalBondData _MetalBondData;

		/// <summary>
		/// The memorized link atom.
		/// </summary>
		AbstractAtomBaseData _LinkAtom;

		/// <summary>
		/// The memorized atom list.
		/// </summary>
		ICollection<AbstractAtomBaseData> _AtomList;

		/// <summary>
		/// Creates a new action instance.
		/// </summary>
		/// <param name="target"><see cref="Sketch"/> instance in which the action is performed.</param>
		/// <param name="metalBondData">The metal bond to add.</param>
		/// <param name="linkAtom">The link atom.</param>
		/// <param name="atomList">The list of involved atoms.</param>
		public AddMetalBondDataAction(Sketch target, MetalBondData metalBondData, AbstractAtomBaseData linkAtom, ICollection<AbstractAtomBaseData> atomList):base(target)
		{
			// An empty atomList is rejected with the same exception as a null argument. linkAtom
			// is the only argument allowed to be null.
			if ((target == null)||(metalBondData == null)||(atomList == null)||(atomList.Count == 0))
				throw new ArgumentNullException("No null arguments allowed");

			this._MetalBondData = metalBondData;
			this._LinkAtom = linkAtom;
			// Copies the list so later changes to the caller's collection cannot alter what Do
			// applies.
			this._AtomList = new List<AbstractAtomBaseData>(atomList);
		}

		/// <summary>
		/// Executes the action.
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<IAction> Do()
		{
			// The link atom and contained atoms are set before the bond goes into the container,
			// so it is already complete when added.
			this._MetalBondData.LinkAtom = this._LinkAtom;
			this._MetalBondData.SetContainedAtoms(this._AtomList);
			//Add the metal bond to the sketch
			Target.MainDataObjectContainer.Add(this._MetalBondData);
			// The returned action is the undo step for this one.
			return new IAction[]{new RemoveMetalBondDataAction (this.Target,this._MetalBondData)};
		}
	}
}
