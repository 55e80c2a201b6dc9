/*
 * Defines two event argument types for atom typing: one lets handlers supply the atoms to type and
 * mark the request handled, the other reports whether the operation was cancelled and maps atoms
 * to other atoms.
 */
using System;
using System.Resources;

namespace bradeto.Lib.Controls.ChemEdit.Tools.AtomTypingTool
{
	#region class GetAtomsForTypingEventArgs

	/// <summary>
	/// Event arguments for the GetAtomsForTyping event
	/// </summary>
	internal class GetAtomsForTypingEventArgs : EventArgs
	{
		#region Member-Variables

		private bool _Handled = false;

		#endregion

		#region Events

		#region AtomsForTyping

		/// <summary>
		/// Has no setter, so handlers add to this same list instance through the getter.
		/// </summary>
		private System.Collections.Generic.List<bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData> _AtomsForTyping =
			new System.Collections.Generic.List<bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData>();

		public System.Collections.Generic.List<bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData> AtomsForTyping
		{
			get { return this._AtomsForTyping; }
		}
		#endregion

		#region Handled

		/// <summary>
		/// Starts false and changes only through its setter.
		/// </summary>
		public bool Handled
		{
			get { return _Handled;}
			set { _Handled = value;}
		}
		#endregion

		#endregion
	}
	#endregion

	#region class AtomTypingEndedEventArgs

	/// <summary>
	/// Event arguments for the AtomTypingEnded event
	/// </summary>
	internal class AtomTypingEndedEventArgs : EventArgs
	{
		#region Constructors

		#region AtomTypingEndedEventArgs

		/// <summary>
		/// Both arguments overwrite the field initializers, so the default true and the empty
		/// dictionary are never seen; a null dictionary passed here comes back as null from
		/// AtomReplacements.
		/// </summary>
		public AtomTypingEndedEventArgs(bool OperationCancelled, 
			System.Collections.Generic.Dictionary
			<bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData,
			bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData>
			AtomReplacements)
		{			
			_OperationCancelled = OperationCancelled;
			_AtomReplacements = AtomReplacements;
		}
		#endregion

		#endregion

		#region Events

		#region OperationCancelled

		private bool _OperationCancelled = true;

		public bool OperationCancelled { get { return _OperationCancelled; } }
		#endregion

		#region AtomReplacements

		private System.Collections.Generic.Dictionary
			<bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData, 
			bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData> _AtomReplacements =
			new System.Collections.Generic.Dictionary	
			<bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData,
			bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData>();
			
		public System.Collections.Generic.Dictionary
			<bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData, 
			bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AbstractAtomBaseData> AtomReplacements 
		{
			// Returns the constructor's dictionary itself, not a copy, so changes by one reader
			// are visible to every other handler of the event.
			get { return _AtomReplacements; }
		}
		#endregion

		#endregion
	}
	#endregion
}
