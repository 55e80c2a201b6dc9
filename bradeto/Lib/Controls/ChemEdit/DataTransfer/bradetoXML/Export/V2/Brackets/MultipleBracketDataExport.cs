#region Using Directives

using System.Collections;
using System.Xml;

using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

#endregion

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Brackets
{
	/// <summary>
	/// Exports a MultipleBracketData: the shared bracket content written by the base class,
	/// followed by its repeat count.
	/// </summary>
	internal class MultipleBracketDataExport : AbstractBracketDataExport
	{
		#region AbstractObjectDataExport overrides

		#region protected override string XMLElementName

		/// <summary>
		/// Returns the xml element name that shall be used to export the <see cref="MultipleBracketData"/>.
		/// </summary>
		protected override string XMLElementName
		{
			get
			{
				return Identifiers.ObjectElementNames.MultipleBracket;
			}
		}

		#endregion

		#region protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)

		/// <summary>
		/// Actually performs export operation.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to use for exporting.</param>
		/// <param name="objectData">The object data to export.</param>
		/// <param name="objectData2ID">A map that maps <see cref="AbstractObjectData"/>s to their associated XML identifiers.</param>
		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			// The base content is written first, so RepeatCount always follows it inside the same
			// element.
			base.Export(writer, objectData, objectData2ID);

			// Throws InvalidCastException if objectData is not a MultipleBracketData.
			MultipleBracketData multipleBracketData = (MultipleBracketData) objectData;
			writer.WriteElementString(Identifiers.MultipleBracketData.RepeatCount, XmlConvert.ToString(multipleBracketData.RepeatCount));
		}

		#endregion

		#endregion
	}
}
