#region Using directives

using System.Collections;
using System.Xml;

using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import.V2.Atoms
{
	#region Class AtomListDataImport

	/// <summary>An importer class for AtomListData.</summary>
	internal class AtomListDataImport : AbstractAtomBaseDataImport
	{
		// Protected Methods (1) 

		#region Methods (4)

		/// <summary>Creates a new, empty instance of the corresponding AbstractObjectData.</summary>
		/// <returns>A new instance of the corresponding AbstractObjectData.</returns>
		/// <remarks>Documented by Dev01, 2007-09-21</remarks>
		protected override AbstractObjectData CreateInstance()
		{
			return new AtomListData();
		}

		/// <summary>Imports a AtomListData object from the given XmlElement.</summary>
		/// <param name="element">The XmlElement to import the object from.</param>
		/// <param name="importInfo">A helper object providing additional, import relevant information.</param>
		/// <returns>An AbstractObjectData object, containing all relevant data.</returns>
		/// <remarks>Documented by Dev01, 2007-09-21</remarks>
		public override AbstractObjectData Import(XmlElement element, ImportInfo importInfo)
		{
			AtomListData atomListData = (AtomListData)base.Import(element, importInfo);

			// Unlike the optional property elements, the list type and the members element are
			// both required. A missing one aborts the import with InvalidContent.
			XmlElement atomListTypeElement = GetChildElement(element, Identifiers.AtomListData.AtomListType);
			if (atomListTypeElement == null)
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}
			atomListData.AtomListType = ParseAtomListType(atomListTypeElement.InnerText);

			XmlElement atomListMembersElement = GetChildElement(element, Identifiers.AtomListData.AtomListMembers);
			if (atomListMembersElement == null)
			{
				throw new ImportException(ImportReasons.InvalidContent);
			}

			ArrayList indexes = new ArrayList();
			// Only child elements named AtomListMember count, and their order is kept. Text,
			// comments and other elements are skipped. An empty members element gives an empty
			// list, which is accepted.
			foreach (XmlNode atomListMemberNode in atomListMembersElement.ChildNodes)
			{
				if (atomListMemberNode is XmlElement && atomListMemberNode.Name.Equals(Identifiers.AtomListData.AtomListMember))
				{
					XmlElement atomListMemberElement = (XmlElement)atomListMemberNode;
					int index = PSE.GetPSEIndex(atomListMemberElement.InnerText);
					// An index of 0 is rejected, so one such member aborts the whole import.
					if (index == 0)
					{
						throw new ImportException(ImportReasons.InvalidContent);
					}
					indexes.Add(index);
				}
			}

			// The ArrayList holds boxed ints, so they are copied into a plain array for
			// AtomListMembers.
			int[] members = new int[indexes.Count];
			for (int i = 0; i < indexes.Count; i++)
			{
				members[i] = (int)indexes[i];
			}
			atomListData.Members = new AtomListData.AtomListMembers(members);

			return atomListData;
		}

		/// <summary>Parses list type.</summary>
		/// <param name="type">The list type as string.</param>
		/// <returns>The list type as AtomListTypes value.</returns>
		/// <remarks>Documented by Dev02, 2007-09-29</remarks>
		private static AtomListTypes ParseAtomListType(string type)
		{
			// Any text other than the NotList string, including unknown text, gives NormalList.
			if (type == Identifiers.AtomListData.AtomListTypes.NotList)
			{
				return AtomListTypes.NotList;
			}
			return AtomListTypes.NormalList;		// Default.
		}

		#endregion Methods
	}

	#endregion
}
