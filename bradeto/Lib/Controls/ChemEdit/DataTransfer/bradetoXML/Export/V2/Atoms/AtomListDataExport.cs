using System.Xml;
using bradeto.Lib.Classes;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Atoms
{
	/// <summary>
	/// ChemSketchDataStorage implementation for the AtomListData class.
	/// 
	/// </summary>
	internal class AtomListDataExport : AbstractAtomBaseDataExport
	{
		#region OME overrides

		/// <summary> 
		/// The Tagname for this class. </summary>
		/// <remarks> See bradeto.framework.Base.WriteElement. </remarks>
		protected override string XMLElementName
		{
			get
			{	return Identifiers.ObjectElementNames.AtomList;
			}
		}

		/// <summary> 
		/// Implements writing the ATOMLIST ObjectData in ChemSketch format.
		/// </summary>
		/// <remarks> See bradeto.framework.Base.WriteElement. </remarks>
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, System.Collections.Hashtable objectData2ID)
		{
			// The base class output comes first, so the list type and members follow it inside the
			// same element.
			base.Export (writer, objectData, objectData2ID);
			
			AtomListData atomListData = (AtomListData) objectData;

			writer.WriteElementString(Identifiers.AtomListData.AtomListType, GetAtomListTypeString(atomListData.AtomListType));

			writer.WriteStartElement(Identifiers.AtomListData.AtomListMembers);

			// Members are written in array order as atom symbols. An empty array gives an empty
			// members element.
			int[] members = atomListData.Members.Members;
			foreach (int atomType in members)
			{
				writer.WriteElementString(Identifiers.AtomListData.AtomListMember, PSE.GetAtomSymbol(atomType));
			}

			writer.WriteEndElement();
		}

		#endregion // OME overrides

		#region Helper

		/// <summary> 
		/// Converts atom list type to bradetoXML representation. </summary>
		/// <param name="type"> AtomListDataTypes.</param>
		/// <returns> representation. </returns>
		private string GetAtomListTypeString(AtomListTypes type)
		{
			switch (type)
			{
				case(AtomListTypes.NotList):
					return Identifiers.AtomListData.AtomListTypes.NotList;
				// Only NotList is told apart; every other list type is written as Normal.
				default:
					return Identifiers.AtomListData.AtomListTypes.Normal;
			}
		}
		
		#endregion // Helper

	}
}
