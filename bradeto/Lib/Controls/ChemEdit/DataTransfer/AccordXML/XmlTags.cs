/*
 * Holds XML tag names; Root is the chemistry document's root element name.
 */
namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.AccordXML
{
    class XmlTags
    {
        internal const string Root = "chemistryDoc";
    }
}
