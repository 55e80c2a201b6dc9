/*
 * Serializes a clone of a container into an indented XML string. The string has a root element
 * with a version attribute, then optional blocks for atoms, bonds, brackets, reaction elements and
 * texts, in that order. A single running counter hands out IDs starting at 1 across all blocks, so
 * every object in one document gets a distinct ID. The atom block must be written before the bond
 * block, because bonds look up their atoms' IDs in the map that the atom pass fills.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;

namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.bradetoXML.Export.V1
{
  internal sealed class ChemSketchExport
  {
    /// <summary>
    /// The decimal constructor gives 10 scaled by one decimal place, that is the value 1.0. The
    /// attribute keeps that scale when it is converted to a string.
    /// </summary>
    private static readonly decimal VERSION = new decimal(10, 0, 0, false, 1);
    private ObjectDataContainer container;
    private XmlTextWriter writer;
    /// <summary>
    /// Shared by all Write methods and never reset, so the IDs continue across blocks. For example,
    /// 3 atoms get 1 to 3, and 2 bonds then get 4 and 5.
    /// </summary>
    private int actualID = 1;
    private Hashtable atomData2ID = new Hashtable();
    private Hashtable bondData2ID = new Hashtable();
    private Hashtable bracketData2ID = new Hashtable();
    private Hashtable reactionElement2ID = new Hashtable();
    private Hashtable textData2ID = new Hashtable();

    /// <summary>
    /// Private, so each export runs on a fresh instance with empty ID maps and the counter at 1.
    /// </summary>
    private ChemSketchExport(ObjectDataContainer container)
    {
      this.container = container;
    }

    public static string Export(ObjectDataContainer container)
    {
      //Clone das Objekt und arbeite mit dieser Kopie die folgenden Aktionen ab
      ChemSketchExport exporter = new ChemSketchExport((ObjectDataContainer)container.Clone());
      return exporter.Export();
    }

    private string Export()
    {
      StringWriter stringWriter = new StringWriter();
      // Every Write helper writes through this field, so it must be set before any of them runs.
      writer = new XmlTextWriter(stringWriter);
      writer.Formatting = Formatting.Indented;

      //write beginning of document
      writer.WriteStartDocument(true);
      writer.WriteStartElement(Identifiers.JalviMexSketch.RootNode);
      writer.WriteAttributeString("version",
        XmlConvert.ToString(VERSION));

      //write content
      WriteAtomBlock();
      WriteBondBlock();
      WriteBracketBlock();
      WriteReactionElementBlock();
      WriteTextBlock();

      //terminate document
      writer.WriteEndElement();
      writer.WriteEndDocument();

      // Closing the writer flushes any buffered output into the StringWriter before its text is
      // read below.
      writer.Close();

      return stringWriter.ToString();
    }

    private void WriteAtomBlock()
    {
      List<AbstractAtomBaseData> atoms = container.Atoms;
      // An empty list writes no block element at all, not an empty one; the other blocks do the
      // same.
      if (atoms.Count == 0) return;

      writer.WriteStartElement(Identifiers.AtomBlock.RootNode);
      foreach (AbstractAtomBaseData atomData in atoms)
      {
        AtomExport.Export(writer, atomData, actualID);
        atomData2ID.Add(atomData, actualID);
        actualID++;
      }
      writer.WriteEndElement();
    }

    private void WriteBondBlock()
    {
      List<BondData> bonds = container.Bonds;
      if (bonds.Count == 0) return;

      writer.WriteStartElement(Identifiers.BondBlock.RootNode);
      foreach (BondData bondData in bonds)
      {
        // Both atoms of every bond must be in the container's atom list. A missing atom makes the
        // lookup return null, and the unboxing cast then throws.
        int firstAtom = (int)atomData2ID[bondData.FirstAtom];
        int secondAtom = (int)atomData2ID[bondData.SecondAtom];
        BondExport.Export(writer, bondData, actualID, firstAtom, secondAtom);
        bondData2ID.Add(bondData, actualID);
        actualID++;
      }
      writer.WriteEndElement();
    }

    private void WriteBracketBlock()
    {
      AbstractBracketData[] brackets = container.Brackets;
      if (brackets.Length == 0) return;

      writer.WriteStartElement(Identifiers.BracketBlock.RootNode);
      foreach (AbstractBracketData bracketData in brackets)
      {
        BracketExport.Export(writer, bracketData, actualID);
        bracketData2ID.Add(bracketData, actualID);
        actualID++;
      }
      writer.WriteEndElement();
    }

    private void WriteReactionElementBlock()
    {
      PlusData[] plusses = container.Plusses;
      ArrowData[] arrows = container.Arrows;
      // One reaction block holds both kinds: all plusses come first, then all arrows. The block is
      // written when either list has entries.
      if (plusses.Length == 0 && arrows.Length == 0) return;

      writer.WriteStartElement(Identifiers.ReactionBlock.RootNode);
      foreach (PlusData plusData in plusses)
      {
        ReactionElementExport.Export(writer, plusData, actualID);
        reactionElement2ID.Add(plusData, actualID);
        actualID++;
      }
      foreach (ArrowData arrowData in arrows)
      {
        ReactionElementExport.Export(writer, arrowData, actualID);
        reactionElement2ID.Add(arrowData, actualID);
        actualID++;
      }
      writer.WriteEndElement();
    }

    private void WriteTextBlock()
    {
      List<MultiTextData> texts = container.Texts;
      if (texts.Count == 0) return;

      writer.WriteStartElement(Identifiers.TextBlock.RootNode);
      foreach (MultiTextData textData in texts)
      {
        TextExport.Export(writer, textData, actualID);
        textData2ID.Add(textData, actualID);
        actualID++;
      }
      writer.WriteEndElement();
    }
  }
}
