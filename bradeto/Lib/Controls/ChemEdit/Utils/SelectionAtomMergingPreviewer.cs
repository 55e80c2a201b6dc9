/*
 * Feeds the base merging previewer with the atom pairs that AtomMerging finds between the main
 * container and a selection, within the maximum distance.
 */
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Tools;

namespace bradeto.Lib.Controls.ChemEdit.Utils
{
	/// <summary>
	/// Preview the atom-merging for an abstract object container.
	/// </summary>
	internal class SelectionAtomMergingPreviewer : AtomMergingPreviewerBase
	{
		private ObjectDataContainer mainContainer;
		private ObjectDataContainer selection;
		
		public SelectionAtomMergingPreviewer(IEditor editor, ObjectDataContainer mainContainer, ObjectDataContainer selection, float maxDist) : base(editor, maxDist)
		{
			this.mainContainer = mainContainer;
			this.selection = selection;
		}

		/// <summary>
		/// The pairs are recomputed from both containers on every call, so changes in either
		/// container are picked up.
		/// </summary>
		protected override List<AtomMergePair> GetAtomMergePairs()
		{
			return AtomMerging.GetAtomsToMerge(this.mainContainer, this.selection, this.MaxDist);
		}
	}
}
