/*
 * Swaps one atom data object for another in the sketch's main container. The undo entry is a
 * second AlterAtomDataAction with the two atoms exchanged; it is only created here and runs when
 * the change is undone.
 */
using System;
using System.Collections.Generic;

using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	internal class AlterAtomDataAction : AbstractAction
	{
		private AbstractAtomBaseData _OldAtomData;
		private AbstractAtomBaseData _NewAtomData;

		public AlterAtomDataAction( Sketch target, AbstractAtomBaseData oldAtomData, AbstractAtomBaseData newAtomData )
			: base( target )
		{
			_OldAtomData = oldAtomData;
			_NewAtomData = newAtomData;
		}

		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> UndoStack = new Stack<IEnumerable<IAction>>();

			this.Target.MainDataObjectContainer.Replace( _OldAtomData, _NewAtomData );

			UndoStack.Push( new IAction[] { new AlterAtomDataAction( this.Target, _NewAtomData, _OldAtomData ) } );

			return FlatUndoStack( UndoStack );
		}
	}
}
