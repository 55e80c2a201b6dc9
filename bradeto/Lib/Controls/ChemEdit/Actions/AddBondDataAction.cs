/*
 * Adds a bond between two atoms to the sketch as an undoable step and joins the atoms' fragments
 * when needed. Do attaches the atoms, may force the bond type to DoublePureUnknown, adds the bond
 * to the main container, then moves either a fragmentless atom or every atom of the other fragment
 * into the leading fragment. Each sub-action's undo list is pushed onto one stack, with the bond
 * removal pushed first, and the stack is flattened into the returned list.
 */
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Summary description for AddBondDataAction.
	/// </summary>
	internal class AddBondDataAction : AbstractAction
	{
		private BondData bondData;
		private AbstractAtomBaseData firstAtom;
		private AbstractAtomBaseData secondAtom;
		private FragmentData leadingFragment;

		/// <summary>
		/// Runs the four-argument constructor first, so the fragment derived there is computed and
		/// then replaced by the one given here.
		/// </summary>
		public AddBondDataAction(Sketch target, BondData bondData, AbstractAtomBaseData firstAtom, AbstractAtomBaseData secondAtom, FragmentData leadingFragment)
			:this(target, bondData, firstAtom, secondAtom)
		{
			this.leadingFragment = leadingFragment;
		}

		public AddBondDataAction(Sketch target, BondData bondData, AbstractAtomBaseData firstAtom, AbstractAtomBaseData secondAtom) : base(target)
		{
			this.bondData = bondData;
			this.firstAtom = firstAtom;
			this.secondAtom = secondAtom;

			// When this constructor is called directly the field is still null here, so the
			// leading fragment defaults to the first atom's fragment, or to the second's if the
			// first has none.
			if(null == leadingFragment)
			{
				leadingFragment = firstAtom.Fragment;
				if(null == leadingFragment)
					leadingFragment = secondAtom.Fragment;
			}
		}

		#region IAction members
		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> undoStack = null;
			undoStack = new Stack<IEnumerable<IAction>>();

			bondData.SetAtoms(firstAtom, secondAtom);

			// Runs before any fragment reassignment, so the check sees the fragments the atoms had
			// before the bond was added.
			CheckBondType();

			Target.MainDataObjectContainer.Add(bondData);

			undoStack.Push(new IAction[]{new RemoveBondDataAction(Target, bondData, leadingFragment)});

			CheckFragmentConnection(undoStack);

			return FlatUndoStack(undoStack);
		}
		#endregion

		private void CheckBondType()
		{
			FragmentData fragment = GetNewBondFragment();
			if(null != fragment)
				if(BondActionHelper.BondMustBeChangedDueToFragmentProperties(bondData, fragment))
					bondData.BondType = ObjectData.Bonds.BondTypes.DoublePureUnknown;
		}

		private FragmentData GetNewBondFragment()
		{
			if(null != firstAtom.Fragment)
				return firstAtom.Fragment;

			return secondAtom.Fragment;
		}

		private void CheckFragmentConnection(Stack<IEnumerable<IAction>> UndoStack)
		{
			if(null == UndoStack)
				return;

			// Equal fragments, including both atoms having none, need no merge.
			if(firstAtom.Fragment == secondAtom.Fragment)
				return;

			FragmentData Lead = null;
			FragmentData Slave = null;

			if(firstAtom.Fragment == leadingFragment)
			{
				Lead = firstAtom.Fragment;
				Slave = secondAtom.Fragment;
				if(null == Slave)
				{
					IAction action;
					action = new AlterAtomFragmentAction(Target, secondAtom, Lead);
					UndoStack.Push(action.Do());
				}
			}
			else
			{
				Slave = firstAtom.Fragment;
				Lead = secondAtom.Fragment;
				if(null == Slave)
				{
					IAction action;
					action = new AlterAtomFragmentAction(Target, firstAtom, Lead);
					UndoStack.Push(action.Do());
				}
			}

			// After a loose atom is adopted, Slave is still null and nothing more moves; with the
			// first atom in leading fragment A and the second in B, every atom of B joins A.
			ConnectFragments(Lead, Slave, UndoStack);
		}

		private void ConnectFragments(FragmentData Fragment1, FragmentData Fragment2, Stack<IEnumerable<IAction>> UndoStack)
		{
			if(null == Fragment1 || null == Fragment2 || null == UndoStack)
				return;

			if(Fragment1 == Fragment2)
				return;

			List<AbstractAtomBaseData> Fragment2Atoms = Fragment2.FragmentAtoms;
			if(null == Fragment2Atoms)
				return;

			foreach(AbstractAtomBaseData aad in Fragment2Atoms)
			{
				IAction action;
				action = new AlterAtomFragmentAction(Target, aad, Fragment1);
				UndoStack.Push(action.Do());
			}
		}
	}
}
