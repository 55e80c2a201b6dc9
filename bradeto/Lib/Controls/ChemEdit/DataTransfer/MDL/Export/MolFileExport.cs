using System;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.ObjectData.SpecialElements;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Builders;
using bradeto.Lib.Classes;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export {
	/// <summary>
	/// Static helper with a private constructor; it is never instantiated.
	/// </summary>
	internal sealed class MolFileExport {

		#region Constructors (1)

		private MolFileExport() {
		}

		#endregion

		#region Methods (3)

		/// <summary>
		/// Exports the given container into a MolFile. All elements of the container
		/// must provide an appropriate mol-file conversion!
		/// </summary>
		/// <param name="container">Container to export.</param>
		/// <returns>The generated mol-file.</returns>
		/// <exception cref="ExportException">thrown if something goes wrong.</exception>
		public static MolFile Export(ObjectDataContainer container) {
			// set up fluent interface for mol file creation
			MolFileBuilder builder = new MolFileBuilder();

			// add contents
			builder.SetConTable(ConTableExport.Export(container));
			return builder.MolFile;
		}

		/// <summary>
		/// Exports a datacontainer into a MolFile.
		/// Fits the molecule to the given geometry.
		/// </summary>
		public static MolFile Export(ObjectDataContainer container, float molFileBondLength, PointF molFileUpperLeft, out ObjectDataContainer filteredObjects) {
            //filter container to get no objects that arent exportable
			ObjectDataContainer exportable;
			// Every item lands in exactly one of the two containers. Items of other types are
			// handed back to the caller through filteredObjects.
			FilterContainer(container, out exportable, out filteredObjects);

            //clone the exportable data container for transforming
			ObjectDataContainer cloned = (ObjectDataContainer)exportable.Clone();

			// fit bond length
			if (cloned.BondCount > 0) {
				// avoid division by 0
				float temp = cloned.AverageBondLength;
				// An average bond length of 0 would make the scale infinite, so scaling is skipped
				// and the original size is kept.
				if (temp > 0) {
					// For example, a target length of 1.5 with an average of 30 gives a scale of
					// 0.05.
					float scale = molFileBondLength / temp;
					TransformationF t = new TransformationF();
					t.Scale(scale, scale);
					cloned.Transform(t);
				}
			}

			// fit position
			if (cloned.ProvidesPositions) {
				// This runs after scaling because scaling moves the top-left corner. For example,
				// a corner at (40, 20) scaled by 0.05 ends at (2, 1), and is then shifted onto
				// molFileUpperLeft.
				VectorF v = molFileUpperLeft - cloned.TopLeftPosition;
				TransformationF t = new TransformationF();
				t.Translate(v);
				cloned.Transform(t);
			}

			// perform export
			try {
				Export(container);
			} catch (ExportException e) {
				throw e;
			} catch (Exception e) {
				throw new ExportException(e);
			}

			try {
				// Any other exception is wrapped, so callers only need to handle ExportException.
				return Export(cloned);
			} catch (ExportException e) {
				throw e;
			} catch (Exception e) {
				throw new ExportException(e);
			}
		}

        /// <summary>
        /// Atoms, bonds, brackets, chiral flags and metal bonds are exportable. The continue skips
        /// the add to the filtered container.
        /// </summary>
        private static void FilterContainer(ObjectDataContainer container, out ObjectDataContainer exportable, out ObjectDataContainer filtered) {
            exportable = new ObjectDataContainer();
            filtered = new ObjectDataContainer();

            foreach (ObjectData.AbstractObjectData item in container) {
                switch (item.MainObjectType) {
                    case ObjectData.MainObjectTypes.Atom:
                    case ObjectData.MainObjectTypes.Bond:
                    case ObjectData.MainObjectTypes.Bracket:
                    case ObjectData.MainObjectTypes.ChiralFlag:
                    case ObjectData.MainObjectTypes.MetalBond:
                        exportable.Add(item);
                        continue;
                }
                filtered.Add(item);
            }
        }
		#endregion
	}
}
