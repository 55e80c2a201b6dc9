/*
 * Commits the edited copies held in a selection to the sketch, one undoable change per item marked
 * as changed, and keeps atom-atom mapping numbers paired across a reaction. For atom items with
 * mapping data, CheckMapping runs first against the container as it still stands. It may reject
 * the new number by setting the edited copy back to the old one and showing a message, or it may
 * update the partner atom on the other side. The undo actions of each item and of any mapping
 * change are stacked and then flattened into one result.
 */
namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	using System.Collections.Generic;
	using bradeto.Lib.Controls.ChemEdit.ObjectData;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
	using bradeto.Lib.Controls.ChemEdit.Selections;

	/// <summary>
	/// Alters all objects in a selection.
	/// </summary>
	internal class AlterSelectionObjectDataAction : AbstractAction
	{
		private Selection selection;


		/// <summary>
		/// Initializes a new instance of <see cref="AlterSelectionObjectDataAction"/>.
		/// </summary>
		/// <param name="target">Sketch.</param>
		/// <param name="selection">Selection.</param>
		public AlterSelectionObjectDataAction(Sketch target, Selection selection) : base(target)
		{
			this.selection = selection;
		}


		/// <summary>
		/// Initializes a new instance of <see cref="AlterSelectionObjectDataAction"/>.
		/// </summary>
		/// <param name="target">Sketch.</param>
		/// <param name="selection">Selection.</param>
		/// <param name="onShowMessage">Event handler for an <see cref="ShowMessageEvent"/> event.</param>
		public AlterSelectionObjectDataAction(Sketch target, Selection selection, ShowMessageEvent onShowMessage) 
			: base(target, onShowMessage)
		{
			this.selection = selection;
		}

		/// <summary>
		/// Counts atoms in the container that hold the given number, ignoring atoms without mapping
		/// data; a missing sketch gives 0. CheckMapping calls it only with a non-zero number.
		/// </summary>
		private int GetCountOfMappedAtoms(int AtomMappingNumber) 
		{
			if (Target == null)
			{
				return 0;
			}
			int Count = 0;
			foreach (AbstractAtomBaseData Atom in Target.MainDataObjectContainer.Atoms) 
			{
				if (Atom is AbstractPropAtomBaseData)
				{
					AbstractPropAtomBaseData PropAtom = (AbstractPropAtomBaseData)Atom;
					if (PropAtom.AtomAtomMappingNumber == AtomMappingNumber)
					{
						Count++;
					}
				}
			}
			return Count;
		}

		/// <summary>
		/// Returns the first mapping atom holding the number, other than the excluded one (compared
		/// by reference), or null; 0 means unmapped and never matches.
		/// </summary>
		private AbstractPropAtomBaseData GetMatchingAtom(AbstractPropAtomBaseData ExcludeAtom, int AtomMappingNumber)
		{
			if (Target == null)
			{
				return null;
			}
			if (AtomMappingNumber == 0)
			{
				return null;
			}
			foreach (AbstractAtomBaseData Atom in Target.MainDataObjectContainer.Atoms) 
			{
				if (Atom != ExcludeAtom)
				{
					if (Atom is AbstractPropAtomBaseData)
					{
						AbstractPropAtomBaseData PropAtom = (AbstractPropAtomBaseData)Atom;
						if (PropAtom.AtomAtomMappingNumber == AtomMappingNumber)
						{
							return PropAtom;
						}
					}
				}
			}
			return null;
		}

		private AbstractPropAtomBaseData GetMatchingAtom(AbstractPropAtomBaseData ExcludeAtom)
		{
			return GetMatchingAtom(ExcludeAtom, ExcludeAtom.AtomAtomMappingNumber);
		}

		private IEnumerable<IAction> ChangeMappingNumber(AbstractPropAtomBaseData Atom, int NewNumber)
		{
			// A partner that is itself in the selection is not altered here: the number is written
			// into its pending edited copy instead, and null is returned, so no separate undo
			// entry arises.
			if (this.selection.IsObjectInSelection(Atom))
			{
				foreach (ObjectDataItem ObjItem in this.selection)
				{
					if (ObjItem.OriginalObjectData == Atom)
					{
						if (ObjItem.ObjectData is AbstractPropAtomBaseData)
						{
							AbstractPropAtomBaseData SelObjected = (AbstractPropAtomBaseData)ObjItem.ObjectData;
							SelObjected.AtomAtomMappingNumber = NewNumber;
						}
						else
						{
							return null;
						}
					}
				}
				return null;
			}

			// For a partner outside the selection, a clone carrying the new number replaces it
			// through AlterObjectDataAction, and that action's undo actions are returned.
			AbstractPropAtomBaseData OrgAtomClone = (AbstractPropAtomBaseData)Atom.Clone();
			OrgAtomClone.AtomAtomMappingNumber = NewNumber;
			IAction action = new AlterObjectDataAction(Target, Atom, OrgAtomClone);
			IEnumerable<IAction> actions = action.Do();
			return actions;
		}

		private IEnumerable<IAction> CheckMapping(AbstractPropAtomBaseData OrgAtom, AbstractPropAtomBaseData NewAtom)
		{
			// Mapping is kept in step only for a reaction with at most one arrow; otherwise, or
			// when the number is unchanged, the edit goes through as typed.
			if (!Target.IsReaction())
			{
				return null;
			}
			if (Target.MainDataObjectContainer.Arrows.Length > 1)
			{
				return null;
			}
			if (OrgAtom.AtomAtomMappingNumber == NewAtom.AtomAtomMappingNumber)
			{
				return null;
			}
			int OrgNumber = OrgAtom.AtomAtomMappingNumber;
			int NewNumber = NewAtom.AtomAtomMappingNumber;
			//Check if the newly set Number is already in the map
			AbstractPropAtomBaseData CurrentMatchingAtom = GetMatchingAtom(OrgAtom, OrgNumber);
			AbstractPropAtomBaseData NewMatchingAtom = GetMatchingAtom(OrgAtom, NewNumber);
			// Setting 0 unmaps the atom, so its old partner, if any, is also set to 0.
			if (NewNumber == 0)
			{
				//Belibig das eingebundene Mapping löschen
				if (CurrentMatchingAtom != null)
				{
					return ChangeMappingNumber(CurrentMatchingAtom, 0);
				}
				return null;
			}
			int MapUsed = GetCountOfMappedAtoms(NewNumber);
			// The count is taken before this item is committed, so the edited atom still holds its
			// old number and is not counted. Two other holders mean the pair is full, and the
			// edited copy is set back to the old number before Do commits it.
			if (MapUsed > 1)
			{
				ShowMessage(this, "MappingNoAlreadyAssigned");
				NewAtom.AtomAtomMappingNumber = OrgNumber;
				return null;
			}
			
			Reactions ReactionContainer;
			// If the reaction roles cannot be worked out, any exception ends the check and the
			// edit stands.
			try
			{
				ReactionContainer = new Reactions(Target.MainDataObjectContainer);
			}
			catch
			{
				return null;
			}
			Reactions.Roles AltAtomRole = ReactionContainer.FindRole(OrgAtom);
			Reactions.Roles CurrentMatchingAtomRole = Reactions.Roles.Unknown;
			if (CurrentMatchingAtom != null)
			{
				CurrentMatchingAtomRole = ReactionContainer.FindRole(CurrentMatchingAtom);
			}
			Reactions.Roles NewMatchingAtomRole = Reactions.Roles.Unknown;
			if (NewMatchingAtom != null)
			{
				NewMatchingAtomRole = ReactionContainer.FindRole(NewMatchingAtom);
			}
			// A number may appear only once per side: if its single holder is on the same side as
			// the edited atom, the edit is rejected in the same way.
			if ((MapUsed == 1) && (NewMatchingAtom != null) && (AltAtomRole == NewMatchingAtomRole))
			{
				if (NewMatchingAtomRole == Reactions.Roles.Reactant)
				{
					ShowMessage(this, "MappingNoAlreadyExistInReactant");
				}
				else
				{
					ShowMessage(this, "MappingNoAlreadyExistInProduct");
				}
				NewAtom.AtomAtomMappingNumber = OrgNumber;
				return null;
			}
			if (OrgNumber == 0)
			{
				return null;
			}
			if (CurrentMatchingAtom == null)
			{
				return null;
			}
			if (OrgNumber == NewNumber)
			{
				return null;
			}
			if (AltAtomRole == CurrentMatchingAtomRole)
			{
				//es gibt einen alten Match und der ist auf der selben Seite wie der aktuelle Atom
				return null;
			}

			// Example: reactant atom 3, paired with product atom 3, is set to 5. If no atom holds
			// 5, the product partner becomes 5 as well. If a product atom already holds 5, that
			// atom becomes the new partner and the old partner is set to 0.
			if ((NewMatchingAtom != null) && (NewMatchingAtom != CurrentMatchingAtom))
			{
				return ChangeMappingNumber(CurrentMatchingAtom, 0);
			}
			return ChangeMappingNumber(CurrentMatchingAtom, NewNumber);
		}

		/// <summary>
		/// Executes an <see cref="AlterSelectionObjectDataAction"/>.
		/// </summary>
		/// <returns>An enumarable collection with actions for undo/redo.</returns>
		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> undoActionsStack = new Stack<IEnumerable<IAction>>();
			foreach (ObjectDataItem objItem in this.selection)
			{
				if (objItem.Changed)
				{
					IEnumerable<IAction> MappingActions = null;
					if ((objItem.ObjectData.MainObjectType == MainObjectTypes.Atom) 
						&& (objItem.OriginalObjectData is AbstractPropAtomBaseData)
						&& (objItem.ObjectData is AbstractPropAtomBaseData))
					{
						AbstractPropAtomBaseData OrgAtom = (AbstractPropAtomBaseData)objItem.OriginalObjectData;
						AbstractPropAtomBaseData NewAtom = (AbstractPropAtomBaseData)objItem.ObjectData;
						// This runs before the item is committed, because CheckMapping may reset
						// the number on the very copy that is committed next.
						MappingActions = CheckMapping(OrgAtom, NewAtom);
					}
					IAction action = new AlterObjectDataAction(Target, objItem.OriginalObjectData, objItem.ObjectData);
					undoActionsStack.Push(action.Do());
					if (MappingActions != null) 
					{
						// Pushed after the item's own undo entry, so it sits above that entry on
						// the stack.
						undoActionsStack.Push(MappingActions);
					}
				}
			}
			return FlatUndoStack(undoActionsStack);
		}
	}
}
