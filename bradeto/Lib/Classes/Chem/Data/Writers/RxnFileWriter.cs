namespace bradeto.Lib.Classes.Chem.Data.Writers
{
	using System;
	using System.Globalization;
	using System.IO;

	/// <summary>RxnFileWriter writes a RxnFile object, i.e. a data structure for the representation of a Reaction in RxnFile format.</summary>
	public class RxnFileWriter
	{
		#region Variables

		/// <summary>Text writer for writing the RxnFile object data .</summary>
		private TextWriter writer;

		/// <summary>Results of write operation.</summary>
		private WriteResult result;

		/// <summary>RxnFile object to be written by this RxnFileWriter.</summary>
		private RxnFile rxnFile;
		#endregion

		#region Constructors

		/// <summary>Default constructor.</summary>
		internal RxnFileWriter()
		{
		}
		#endregion   

		#region Class methods

		/// <summary>Tests if a V3000 formatted rxn file is written. This applies if at least one of the molecules is based on a V3000 connection table.</summary>
		/// <param name="rxnFile"></param>
		/// <returns>true if a V3000 formatted file should be written.</returns>
		internal static bool V3000FormatSuggested(RxnFile rxnFile) 
		{
			// One molecule needing V3000 is enough to write the whole reaction as V3000. Products
			// are checked only if no reactant needs it.
			foreach (MolFile molFile in rxnFile.reactants) 
			{
				if (molFile.conTable.V3000FormatSuggested) 
				{
					return true;
				}
			}
			foreach (MolFile molFile in rxnFile.products) 
			{
				if (molFile.conTable.V3000FormatSuggested) 
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Writes specified RxnFile object to a file in accordance with RxnFile format. The resulting output file conforms to V 2000 rxn file format if no v3000 entries or features are required. Otherwise, V3000 format is used.</summary>
		/// <param name="fileName">File to be written </param>
		/// <param name="rxnFile">RxnFile object to be written</param>
		/// <returns>Last lines that were written into the file return a WriterResult object together with a list of warnings.</returns>
		public static WriteResult WriteRxnFile(string fileName, RxnFile rxnFile)
		{
			// The format is chosen once for the whole reaction, so V2000 and V3000 molecules are
			// never mixed in one file.
			if (V3000FormatSuggested(rxnFile))
			{
				return WriteV3000RxnFile(fileName, rxnFile);
			}
			else
			{
				return WriteV2000RxnFile(fileName, rxnFile);
			}
		}

		/// <summary>Writes specified RxnFile object to a string in accordance with RxnFile format. The resulting output file conforms to V 2000 rxn file format if no v3000 entries or features are required. Otherwise, V3000 format is used.</summary>
		/// <param name="rxnFile">RxnFile object to be written</param>
		/// <returns>Last lines that were written into the file return a WriterResult object together with a list of warnings.</returns>
		public static WriteResult WriteRxnString(out string rxnString, RxnFile rxnFile)
		{
			if (V3000FormatSuggested(rxnFile))
			{
				return WriteV3000RxnString(out rxnString, rxnFile);
			}
			else
			{
				return WriteV2000RxnString(out rxnString ,rxnFile);
			}
		}

		/// <summary>Write specified conTable in accordance with the V 2000 rxn file format..</summary>
		/// <param name="fileName">File to be written. </param>
		/// <param name="rxnFile">RxnFile object to be written</param>
		/// <returns>Last lines written into file return a WriterResult object together with a list of warnings.</returns>
		public static WriteResult WriteV2000RxnFile(string fileName, RxnFile rxnFile)
		{
			StreamWriter writer;
			try
			{
				writer = new StreamWriter(fileName);
			}
			catch (Exception)
			{
				// Any failure to open the file becomes a WriterException carrying the file name.
				// The original exception is not passed on.
				throw new WriterException(WriterException.Exceptions.FileCouldNotBeCreated, fileName);
			}
			RxnFileWriter molFileWriter = new RxnFileWriter();
			WriteResult fileResult = new WriteResult();
			molFileWriter.WriteV2000RxnStream(writer, rxnFile, fileResult);
			writer.Close();
			return fileResult;
		}

		/// <summary>Write rxn file in accordance with V2000 rxn file format into a string.</summary>
		/// <param name="rxnString">String to be written. </param>
		/// <param name="rxnFile">RxnFile object to be written.</param>
		/// <returns>Last lines written into string return a WriterResult object together with a list of warnings.</returns>
		public static WriteResult WriteV2000RxnString(out string rxnString, RxnFile rxnFile)
		{
			StringWriter writer = new StringWriter();
			RxnFileWriter molFileWriter = new RxnFileWriter();
			WriteResult fileResult = new WriteResult();
			molFileWriter.WriteV2000RxnStream(writer, rxnFile, fileResult);
			// Read only after the whole reaction has been written to the StringWriter.
			rxnString = writer.ToString();
			return fileResult;
		}

		/// <summary>Write rxn file in accordance with V3000 rxn file format.</summary>
		/// <param name="fileName">File to be written. </param>
		/// <param name="rxnFile">RxnFile object to be written</param>
		/// <returns>Last lines written into file return a WriterResult object together with a list of warnings.</returns>
		public static WriteResult WriteV3000RxnFile(string fileName, RxnFile rxnFile)
		{
			StreamWriter writer;
			try
			{
				writer = new StreamWriter(fileName);
			}
			catch (Exception)
			{
				throw new WriterException(WriterException.Exceptions.FileCouldNotBeCreated, fileName);
			}
			RxnFileWriter molFileWriter = new RxnFileWriter();
			WriteResult fileResult = new WriteResult();
			molFileWriter.WriteV3000RxnStream(writer, rxnFile, fileResult);
			writer.Close();
			return fileResult;
		}

		/// <summary>Write rxn file in accordance with V3000 rxn file format into a string.</summary>
		/// <param name="rxnString">String to be written. </param>
		/// <param name="rxnFile">RxnFile object to be written.</param>
		/// <returns>Last lines written into string return a WriterResult object together with a list of warnings.</returns>
		public static WriteResult WriteV3000RxnString(out string rxnString, RxnFile rxnFile)
		{
			StringWriter writer = new StringWriter();
			RxnFileWriter rxnFileWriter = new RxnFileWriter();
			WriteResult fileResult = new WriteResult();
			rxnFileWriter.WriteV3000RxnStream(writer, rxnFile, fileResult);
			rxnString = writer.ToString();
			return fileResult;
		}

		/// <summary>Write rxn file in accordance with V 2000 rxn file format using a text writer.</summary>
		/// <param name="writer">Rxn file will be written using this text writer.</param>
		/// <param name="rxnFile">RxnFile object to be written.</param>
		/// <param name="result">Write result object where last lines written into file are stored.</param>
		internal void WriteV2000RxnStream(TextWriter writer, RxnFile rxnFile, WriteResult result) 
		{
			// The header and body helpers read these fields, so they must be set first. Each
			// public entry point creates a new instance for each write.
			this.writer = writer;
			this.result = result;
			this.rxnFile = rxnFile;

			// The header carries the reactant and product counts, so it must come before the
			// molecule blocks.
			WriteRxnHeader();
			WriteRxnBody();
		}

		/// <summary>Write rxn file in accordance with V3000 rxn file format using a text writer.</summary>
		/// <param name="writer">Rxn file will be written using this text writer.</param>
		/// <param name="rxnFile">Rxn file written using this text writer.</param>
		/// <param name="result">Write result object where last lines written into file are stored.</param>
		internal void WriteV3000RxnStream(TextWriter writer, RxnFile rxnFile, WriteResult result) 
		{
			this.writer = writer;
			this.result = result;
			this.rxnFile = rxnFile;

			WriteV3000RxnHeader();
			WriteV3000RxnBody();
		}
		#endregion

		#region Methods

		/// <summary>Actually writes the header block of the rxn file. This applies to the reaction name, comments, date, program name, reference number and number of reactant and prpoduct molecules.</summary>
		private void WriteRxnHeader()
		{   
			// First line with $RXN
			this.writer.Write("$RXN");
			NextLine();

			// Name of reaction
			if (rxnFile.reactionName != null)
			{   
				writer.Write(rxnFile.reactionName);
			}
			NextLine();

			// The two-letter initials of the user who created the file
			if (rxnFile.initials != null)
			{   
				// Initials take 6 columns and the program name 9. Null values are padded to the
				// same width so the date that follows stays in its columns.
				writer.Write(Strings.GetRightSpaceFilledString(rxnFile.initials, 6)); 
			}
			else
			{
				writer.Write("      ");
			}

			// The program name
			if (rxnFile.programName != null)
			{   
				writer.Write(Strings.GetRightSpaceFilledString(rxnFile.programName, 9)); 
			}
			else
			{
				writer.Write("         ");
			}

			//The date information
			writer.Write(new MolRxnFileDate().NewMolRxnFileData);

			// An eight character field reserved for RN numbers
			if (rxnFile.registryNumber != 0)
			{
				// Zero means no registry number, and the field is left empty.
				writer.Write(Strings.GetSpaceFilledInt(rxnFile.registryNumber, 7));
			}
			NextLine();

			// The comment
			if (rxnFile.comment != null)
			{   
				writer.Write(rxnFile.comment);
			}
			NextLine();

			// Counts header
			writer.Write(Strings.GetSpaceFilledInt(rxnFile.reactants.Count, 3));
			writer.Write(Strings.GetSpaceFilledInt(rxnFile.products.Count, 3));
			if (rxnFile.reactants.Count == 0 && rxnFile.products.Count == 0)
			{   
				// Writing goes on after this warning. lastWrittenLine is read before NextLine, so
				// it counts only the lines finished before the counts line.
				this.result.warnings.Add(new WriterWarning(WriterWarning.Warnings.NeitherReactantsNorProducts, result.lastWrittenLine, 1));
			}
			NextLine();
		}

		/// <summary>
		/// Same layout as the V2000 header except for the first line and the counts line.
		/// </summary>
		private void WriteV3000RxnHeader() 
		{
			// First line with $RXN V3000
			this.writer.Write("$RXN V3000");
			NextLine();

			// Name of reaction
			if (rxnFile.reactionName != null)
			{   
				writer.Write(rxnFile.reactionName);
			}
			NextLine();

			// The two-letter initials of the user who created the file
			if (rxnFile.initials != null)
			{   
				writer.Write(Strings.GetRightSpaceFilledString(rxnFile.initials, 6)); 
			}
			else
			{
				writer.Write("      ");
			}

			// The program name
			if (rxnFile.programName != null)
			{   
				writer.Write(Strings.GetRightSpaceFilledString(rxnFile.programName, 9)); 
			}
			else
			{
				writer.Write("         ");
			}

			//The date information
			writer.Write(new MolRxnFileDate().NewMolRxnFileData);

			// An eight character field reserved for RN numbers
			if (rxnFile.registryNumber != 0)
			{
				writer.Write(Strings.GetSpaceFilledInt(rxnFile.registryNumber, 7));
			}
			NextLine();

			// The comment
			if (rxnFile.comment != null)
			{   
				writer.Write(rxnFile.comment);
			}
			NextLine();

			// Counts header
			NumberFormatInfo numberFormatInfo = NumberFormatInfo.InvariantInfo;
			string headerLine = "M  V30 COUNTS {0} {1}";
			// The invariant culture keeps the counts as plain digits whatever the locale. For
			// example, "M  V30 COUNTS 2 1".
			string mLine = string.Format(numberFormatInfo, headerLine, rxnFile.reactants.Count, rxnFile.products.Count); 
			writer.Write(mLine);
			if (rxnFile.reactants.Count == 0 && rxnFile.products.Count == 0)
			{   
				this.result.warnings.Add(new WriterWarning(WriterWarning.Warnings.NeitherReactantsNorProducts, result.lastWrittenLine, 1));
			}
			NextLine();
		}

		/// <summary>Writes the body of the rxn file.</summary>
		private void WriteRxnBody()
		{
			foreach (MolFile molFile in rxnFile.reactants) 
			{
				// Reactants are written before products, the same order as the counts line. Each
				// molecule gets its own $MOL line.
				writer.Write("$MOL");
				NextLine();	

				MolFileWriter fileWriter = new MolFileWriter();
				// The shared result object gathers warnings from every molecule alongside the
				// reaction's own.
				fileWriter.WriteV2000MolStream(writer, molFile, this.result);
			}
			foreach (MolFile molFile in rxnFile.products) 
			{
				writer.Write("$MOL");
				NextLine();	

				MolFileWriter fileWriter = new MolFileWriter();
				fileWriter.WriteV2000MolStream(writer, molFile, this.result);
			}
		}

		/// <summary>
		/// Writes each non-empty list as a REACTANT or PRODUCT block of V3000 connection tables,
		/// then the closing line.
		/// </summary>
		private void WriteV3000RxnBody() 
		{
			// The BEGIN and END lines are written only for a non-empty list, so an empty list
			// leaves no block at all.
			if (rxnFile.reactants.Count > 0) 
			{
				writer.Write("M  V30 BEGIN REACTANT");
				NextLine();	
			}
			foreach (MolFile molFile in rxnFile.reactants) 
			{
				ConTableWriter fileWriter = new ConTableWriter();
				fileWriter.WriteConTableV3000(writer, molFile.conTable, result, false);
			}
			if (rxnFile.reactants.Count > 0) 
			{
				writer.Write("M  V30 END REACTANT");
				NextLine();	
			}

			if (rxnFile.products.Count > 0) 
			{
				writer.Write("M  V30 BEGIN PRODUCT");
				NextLine();	
			}
			foreach (MolFile molFile in rxnFile.products) 
			{
				ConTableWriter fileWriter = new ConTableWriter();
				fileWriter.WriteConTableV3000(writer, molFile.conTable, result, false);
			}
			if (rxnFile.products.Count > 0) 
			{
				writer.Write("M  V30 END PRODUCT");
				NextLine();	
			}
			// Always written exactly once, even when both lists are empty.
			writer.Write("M  END");
			NextLine();
		}

		/// <summary>Goes to next line.</summary>
		private void NextLine()
		{
			this.writer.WriteLine();
			// Every line break written by this class goes through here, so lastWrittenLine stays
			// in step with those lines.
			this.result.lastWrittenLine++;
		}
		#endregion
	}
}
