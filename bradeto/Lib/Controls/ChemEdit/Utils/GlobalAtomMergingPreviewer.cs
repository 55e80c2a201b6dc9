using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Tools;

namespace bradeto.Lib.Controls.ChemEdit.Utils {
	/// <summary>
	/// Provides highlighting and logic of atoms to be merged within the complete IObjectDataContainer.
	/// </summary>
	internal class GlobalAtomMergingPreviewer : AtomMergingPreviewerBase {
		//
		private ObjectDataContainer container;
		//
		public GlobalAtomMergingPreviewer(IEditor editor, ObjectDataContainer container, float maxDist)
			: base(editor, maxDist) { this.container = container; }
		//
		protected override System.Collections.Generic.List<AtomMergePair> GetAtomMergePairs() {
			// Searches the whole container with the distance passed at construction; it runs on
			// every SetMergePairs, so the result reflects the container's current atoms.
			return AtomMerging.GetAtomsToMerge(container, MaxDist);
		}
	}
}
