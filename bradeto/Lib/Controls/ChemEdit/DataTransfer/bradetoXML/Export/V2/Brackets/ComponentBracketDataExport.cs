/*
 * Writes a component bracket as XML: the base class writes the shared bracket content, then the
 * component number is added as its own child element.
 */
using System.Xml;
using System.Collections;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML;


namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V2.Brackets
{
	internal class ComponentBracketDataExport : AbstractBracketDataExport
	{
		protected override string XMLElementName 
		{
			get { return Identifiers.ObjectElementNames.Component; }
		}

		protected override void Export(XmlWriter writer, AbstractObjectData objectData, Hashtable objectData2ID)
		{
			base.Export(writer, objectData, objectData2ID);

			ComponentBracketData componentBracketData = (ComponentBracketData)objectData;
			// XmlConvert formats the number independently of the current culture, so the written
			// text does not depend on locale.
			writer.WriteElementString(Identifiers.ComponentBracketData.ComponentNumber, 
				System.Xml.XmlConvert.ToString(componentBracketData.ComponentNumber));
		}
	}
}
