/*
 * Tests the data transfer formats by writing a sample container and reading it back. This covers
 * the sketch XML, both current and a hand-built version 1.0 file, as well as AccordXML, MDL
 * molfiles, MDL rxn files and the internal clipboard text. The tests compare atoms and bonds in
 * order through Describe, and they check each format's own extras: brackets, texts, arrows,
 * plusses, charges, isotopes, wedges and S-groups. The error tests check the Reason carried by
 * ImportException, ExportException and a SerializationException for clipboard data that holds
 * another serialized type.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Parsers;
using bradeto.Lib.Classes.Chem.Data.Writers;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.DataTransfer;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.AccordXML.Export;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.AccordXML.Import;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Import;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.Storing;
using Xunit;
using V1Export = bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V1;

namespace drataTix.Tests
{
    // 009 DataTransfer: the program's sketch XML (.ecsk), AccordXML and the MDL export, with their error paths.
    public class DataTransferTests
    {
        // ethanol with N+ for the O, a 13C, a wedge, a multiple bracket around it, a text, an arrow and a plus
        private static ObjectDataContainer Sketch()
        {
            // Atoms are placed 10 units apart on the X axis: the first carbon carries isotope 13
            // and the N a charge of +1. The bracket's corners at X 5 and 15 enclose only the
            // middle carbon. The arrow and plus are not added here; the round-trip test adds them.
            ObjectDataContainer container = new ObjectDataContainer();
            PSEAtomData c1 = ModelTests.Atom(6, 0, 0), c2 = ModelTests.Atom(6, 10, 0), n = ModelTests.Atom(7, 20, 0);
            c1.Isotope = 13;
            n.Charge = 1;
            foreach (PSEAtomData atom in new[] { c1, c2, n })
                container.Add(atom);
            ModelTests.Bond(container, c1, c2).BondType = BondTypes.SingleUp;
            ModelTests.Bond(container, c2, n).BondType = BondTypes.Double;
            MultipleBracketData bracket = new MultipleBracketData();
            bracket.SetBracketPositions(new PointF(5, -5), new PointF(5, 5), new PointF(15, -5), new PointF(15, 5));
            bracket.RepeatCount = 3;
            container.Add(bracket);
            MultiTextData text = new MultiTextData();
            text.Text = "ethyl";
            text.Position = new PointF(0, 20);
            container.Add(text);
            // Fragments are built from the atoms and bonds added above, so the readers' output can
            // be checked for the same single fragment.
            container.InitializeFragments();
            return container;
        }

        private static string Describe(ObjectDataContainer container)
        {
            // Lists each atom as symbol, position, charge and isotope, then after a bar the bond
            // types, all in container order. Two containers only compare equal if their atoms and
            // bonds come in the same order.
            return string.Join(";", container.Atoms.Select(a => ((PSEAtomData)a).Atom.AtomSymbol + a.Position + "/" + ((PSEAtomData)a).Charge + "/" + ((PSEAtomData)a).Isotope))
                + "|" + string.Join(";", container.Bonds.Select(b => b.BondType.ToString()));
        }

        [Fact]
        public void SketchXmlRoundTripKeepsAllKindsOfObjects()
        {
            ObjectDataContainer container = Sketch();
            ArrowData arrow = new ArrowData();
            arrow.EndPosition = new PointF(30, 0);
            arrow.HeadPosition = new PointF(50, 0);
            container.Add(arrow);
            PlusData plus = new PlusData();
            plus.Position = new PointF(-10, 0);
            container.Add(plus);

            // The sketch XML is written to a string and read back through Create, then Import.
            string xml = ChemSketchExport.Export(container);
            ObjectDataContainer read = ChemSketchImport.Create(xml).Import();

            Assert.Equal(Describe(container), Describe(read));
            Assert.Single(read.Fragments);
            MultipleBracketData bracket = (MultipleBracketData)read.Brackets.Single();
            Assert.Equal(3, bracket.RepeatCount);
            Assert.Equal(new PointF(15, 5), bracket.BottomRight);
            Assert.Equal("ethyl", read.GetFirstText());
            // The text's colour is read back as black.
            Assert.Equal(System.Drawing.Color.Black.ToArgb(), read.Texts.Single().Color.ToArgb()); // the background colour stays the background's
            Assert.Equal(new PointF(50, 0), read.Arrows.Single().HeadPosition);
            Assert.Equal(new PointF(-10, 0), read.Plusses.Single().Position);
        }

        [Fact]
        public void LegacyVersionOneSketchIsRead()
        {
            ObjectDataContainer container = Sketch();
            StringWriter text = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(text);
            // Builds a version 1.0 sketch by hand with the V1 writers: atoms are numbered from 1,
            // and bonds get ids starting at 10 and name their atoms by 1-based position.
            writer.WriteStartElement(Identifiers.JalviMexSketch.RootNode);
            writer.WriteAttributeString(Identifiers.JalviMexSketch.VersionAttribute, "1.0");
            writer.WriteStartElement(Identifiers.AtomBlock.RootNode);
            for (int i = 0; i < container.Atoms.Count; i++)
                V1Export.AtomExport.Export(writer, container.Atoms[i], i + 1);
            writer.WriteEndElement();
            writer.WriteStartElement(Identifiers.BondBlock.RootNode);
            for (int i = 0; i < container.Bonds.Count; i++)
                V1Export.BondExport.Export(writer, container.Bonds[i], 10 + i, container.Atoms.IndexOf(container.Bonds[i].FirstAtom) + 1, container.Atoms.IndexOf(container.Bonds[i].SecondAtom) + 1);
            writer.WriteEndElement();
            // Only atoms and bonds are written, so Describe alone is compared below, not the
            // bracket or the text.
            writer.WriteStartElement(Identifiers.TextBlock.RootNode); // an empty block is passed over
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Flush();

            ObjectDataContainer read = null;
            // The import runs on a worker task with a 10 second limit, so a reader that never
            // finishes fails the test instead of blocking the run.
            Assert.True(System.Threading.Tasks.Task.Run(() => read = ChemSketchImport.Create(text.ToString()).Import()).Wait(10000));

            Assert.Equal(Describe(container), Describe(read));
            Assert.Single(read.Fragments);
        }

        [Fact]
        public void BrokenSketchXmlGivesItsImportReason()
        {
            // An unclosed root element already fails in Create, wrapped as InnerException. A wrong
            // root name, or an unknown version such as 3.0, passes Create but fails in Import.
            Assert.Equal(ImportReasons.InnerException, Assert.Throws<ImportException>(() => ChemSketchImport.Create("<jalvimexsketch version=\"2.1\">")).Reason);
            Assert.Equal(ImportReasons.InvalidContent, Assert.Throws<ImportException>(() => ChemSketchImport.Create("<sketch version=\"2.1\"/>").Import()).Reason);
            Assert.Equal(ImportReasons.VersionNotSupported, Assert.Throws<ImportException>(() => ChemSketchImport.Create("<jalvimexsketch version=\"3.0\"/>").Import()).Reason);
            // A current export whose bracket has lost its repeat-count element is rejected as
            // InvalidContent.
            string xml = ChemSketchExport.Export(Sketch()).Replace("<repeat-count>3</repeat-count>", "");
            Assert.Equal(ImportReasons.InvalidContent, Assert.Throws<ImportException>(() => ChemSketchImport.Create(xml).Import()).Reason);
        }

        [Fact]
        public void AccordXmlExportThenImportKeepsTheStructure()
        {
            ObjectDataContainer container = Sketch();

            string xml = AccordXmlExport.Export(container);
            ObjectDataContainer read = AccordXmlImport.Import(xml, new SketchConfiguration(), new PointF(0, 0));

            // The read container must have the same formula, the same three atoms and the same two
            // bond types, compared after sorting.
            Assert.Equal(container.GetFormula(), read.GetFormula());
            Assert.Equal(3, read.Atoms.Count);
            Assert.Equal(new[] { BondTypes.Double, BondTypes.SingleUp }, read.Bonds.Select(b => b.BondType).OrderBy(t => t).ToArray());
            // other programs name the wedge's bond type too
            read = AccordXmlImport.Import(xml.Replace("stereo=", "bondType=\"single\" stereo="), new SketchConfiguration(), new PointF(0, 0));
            Assert.Contains(BondTypes.SingleUp, read.Bonds.Select(b => b.BondType));
        }

        [Fact]
        public void MolfileExportKeepsChargesIsotopesStereoAndBracket()
        {
            string text;
            // The container is changed into the MDL model, written as a V2000 string and parsed
            // again, so the checks run on what a reader of the text sees.
            MolFileWriter.WriteV2000MolString(out text, MolFileExport.Export(Sketch()));
            ConTable table = MolFileParser.ParseMolString(text).molFile.ConTable;

            // a multiple group holds its repeated atoms: the bracketed C three times
            Assert.Equal(5, table.AtomCount);
            Assert.Contains(table.AtomIDs.Cast<int>(), id => table.GetAtom(id).Charge == 1 && table.GetAtom(id).ToString() == "N");
            Assert.Contains(table.AtomIDs.Cast<int>(), id => table.GetAtom(id).Isotope == 13);
            Assert.Contains(table.BondIDs.Cast<int>(), id => table.GetBond(id).StereoConfiguration == bradeto.Lib.Classes.Chem.Data.Bonds.Bond.StereoConfigurations.Up);
            Assert.Equal(1, table.SGroupCount);
            // The bracket is written as one S-group, and its repeat count shows up as an M  SMT
            // line.
            Assert.Contains("M  SMT", text);
        }

        [Fact]
        public void MolfileImportThenExportKeepsTheStructure()
        {
            string text;
            MolFileWriter.WriteV2000MolString(out text, MolFileExport.Export(Sketch()));

            // Reading the molfile back folds the repeated atoms into one, so the editor again
            // holds 3 atoms and a bracket with a repeat count of 3.
            ObjectDataContainer read = MolFileImport.Import(MolFileParser.ParseMolString(text).molFile, new SketchConfiguration());
            string again;
            MolFileWriter.WriteV2000MolString(out again, MolFileExport.Export(read));

            // the repeated atoms of the multiple group are one atom in the editor again
            Assert.Equal(3, read.Atoms.Count);
            Assert.Contains(read.Atoms, a => ((PSEAtomData)a).Charge == 1);
            Assert.Contains(read.Atoms, a => ((PSEAtomData)a).Isotope == 13);
            Assert.Contains(read.Bonds, b => b.BondType == BondTypes.SingleUp);
            Assert.Equal(3, ((MultipleBracketData)read.Brackets.Single()).RepeatCount);
            // The first three lines, the molfile header, are skipped; every line from the counts
            // line on must be the same after the second export.
            Assert.Equal(text.Split('\n').Skip(3), again.Split('\n').Skip(3));
        }

        [Fact]
        public void RxnFileImportThenExportKeepsReactantsAndProducts()
        {
            // An rxn text with a counts line of 2 reactants and 1 product, followed by three
            // molfiles in that order.
            string rxn = "$RXN\n\n  test\n\n  2  1\n$MOL\n" + SketchTests.Chain(2) + "$MOL\n" + SketchTests.Chain(1) + "$MOL\n" + SketchTests.Chain(4);
            ObjectDataContainer read = RxnFileImport.Import(RxnFileParser.ParseRxnString(rxn).rxnFile, new SketchConfiguration(), new PointF(0, 0));

            // The import lays the reaction out with one arrow and one plus between the two
            // reactants.
            Assert.Single(read.Arrows);
            Assert.Single(read.Plusses);
            RxnFile written = RxnFileExport.Export(read);
            Assert.Equal(2, written.ReactantCount);
            Assert.Equal(1, written.ProductCount);
            // The reactant formulas are sorted before comparing, so their order in the written
            // file does not matter.
            Assert.Equal(new[] { "C2H6O", "CH4O" }, new[] { written.GetReactant(0).Formula, written.GetReactant(1).Formula }.OrderBy(f => f).ToArray());
            Assert.Equal("C4H10O", written.GetProduct(0).Formula);
        }

        [Fact]
        public void RxnExportNeedsExactlyOneArrow()
        {
            // The plain sketch has no arrow and is rejected; the copy with two arrows fails for
            // the same reason.
            Assert.Equal(ExportReasons.NeedExactlyOneArrow, Assert.Throws<ExportException>(() => RxnFileExport.Export(Sketch())).Reason);

            ObjectDataContainer twoArrows = Sketch();
            twoArrows.Add(new ArrowData());
            twoArrows.Add(new ArrowData());
            Assert.Equal(ExportReasons.NeedExactlyOneArrow, Assert.Throws<ExportException>(() => RxnFileExport.Export(twoArrows)).Reason);
        }

        // a type the clipboard data may not make: deserializing it marks it as made
        [Serializable]
        private class Marker
        {
            /// <summary>
            /// Static, so the flag stays set after the object it came from is gone; the test checks
            /// that it is still false.
            /// </summary>
            internal static bool Made;
            /// <summary>
            /// Runs once the BinaryFormatter has rebuilt a Marker, which records that one was made.
            /// </summary>
            [System.Runtime.Serialization.OnDeserialized]
            private void Deserialized(System.Runtime.Serialization.StreamingContext context) { Made = true; }
        }

        [Fact]
        public void InternalClipboardDataKeepsTheTextsFontAndMakesNoOtherType()
        {
            StringWriter text = new StringWriter();
            // The container is written as clipboard text and read back: formula, and the text's
            // font compared with a new MultiTextData's default font.
            new ObjectDataWriter(text).WriteObject(Sketch());
            ObjectDataContainer read = (ObjectDataContainer)new ObjectDataReader(new StringReader(text.ToString())).ReadObject();
            Assert.Equal("C2H6N", bradeto.Lib.Controls.ChemEdit.Sketch.GetFormula(read));
            Assert.Equal(new MultiTextData().Font, read.Texts.Single().Font);

            // the same data with another serialized type where the text's font stands
            MemoryStream other = new MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(other, new Marker());
            string font = System.Text.RegularExpressions.Regex.Match(text.ToString(), "\"([A-Za-z0-9+/=]{100,})\"").Groups[1].Value;
            string changed = text.ToString().Replace(font, Convert.ToBase64String(other.ToArray()));
            // Reading the changed text must fail with a SerializationException without ever
            // building the Marker.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => new ObjectDataReader(new StringReader(changed)).ReadObject());
            Assert.False(Marker.Made);
        }
    }
}
