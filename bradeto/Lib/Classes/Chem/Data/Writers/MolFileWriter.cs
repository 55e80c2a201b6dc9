using System;
using System.Text;
using System.IO;
using bradeto.Lib.Classes.Chem.Data;
 
namespace bradeto.Lib.Classes.Chem.Data.Writers
{
	/// <summary>
	/// Write a molfile. Supports molfiles and queryfiles.
	/// Write V2000 molfiles up to 255 atoms and 255 bonds
	/// and up to 999 atoms and 999 bonds at V3000 molfiles.
	/// </summary>
	public class MolFileWriter
	{
		/// <summary>
		/// Only the static methods create instances. Each instance keeps the writer, result and
		/// molfile of a single write in its fields.
		/// </summary>
		internal MolFileWriter()
		{
		}
		/// <summary>
		/// Write a molfile. V2000 and V3000 molfiles are supported.
		/// </summary>
		/// <param name="fileName">The file name of the molfile to be written out</param>
		/// <param name="molFile">The molfile to be written</param>
		/// <returns>The results of the write action as a WriteResult object</returns>
		public static WriteResult WriteMolFile(string fileName, MolFile molFile)
		{
			// The format follows V3000FormatSuggested on the contable. To force a format, call the
			// V2000 or V3000 methods directly.
			if (molFile.conTable.V3000FormatSuggested)
			{
				return MolFileWriter.WriteV3000MolFile(fileName, molFile);
			}
			else
			{
				return MolFileWriter.WriteV2000MolFile(fileName, molFile);
			}
		}
		/// <summary>
		/// Write a molfile as a molfile string. V2000 and V3000 molfiles are supported.
		/// </summary>
		/// <param name="molString">The molfile as an out string</param>
		/// <param name="molFile">The molfile to be written</param>
		/// <returns>The results of the write action as a WriteResult object</returns>
		public static WriteResult WriteMolString(out string molString, MolFile molFile)
		{
			if (molFile.conTable.V3000FormatSuggested)
			{
				return WriteV3000MolString(out molString, molFile);
			}
			else
			{
				return WriteV2000MolString(out molString, molFile);
			}
			
		}
		/// <summary>
		/// Write a V2000 molfile. This method is also valid for molfiles which
		/// contain up to 255 atoms and 255 bonds
		/// </summary>
		/// <param name="fileName">The name of the file to be written</param>
		/// <param name="molFile">The molfile to be written out</param>
		/// <returns>The results of the write action as a WriteResult object</returns>
		public static WriteResult WriteV2000MolFile(string fileName, MolFile molFile)
		{
			StreamWriter writer;
			try
			{
				// Any exception from creating the stream becomes FileCouldNotBeCreated, with the
				// file name as hint. The original exception is not passed on.
				writer = new StreamWriter(fileName);
			}	
			catch (System.Exception)
			{
				throw new WriterException(WriterException.Exceptions.FileCouldNotBeCreated, fileName);
			}
			MolFileWriter molFileWriter =  new MolFileWriter();
			WriteResult writeResult = new WriteResult();
			molFileWriter.WriteV2000MolStream(writer, molFile, writeResult);	
			writer.Close();
			return writeResult;	
		}
		/// <summary>
		/// Write a V2000 molfile to a molfile string. This method is also valid for molfiles 
		/// which contain up to 255 atoms and 255 bonds
		/// </summary>
		/// <param name="molString">The molfile as out string</param>>
		/// <param name="molFile">The molfile to be written</param>>
		/// <returns>The results of the write action as a WriteResult object</returns>
		public static WriteResult WriteV2000MolString(out string molString, MolFile molFile)
		{
			StringWriter writer = new StringWriter();
			MolFileWriter molFileWriter =  new MolFileWriter();
			WriteResult writeResult = new WriteResult();
			molFileWriter.WriteV2000MolStream(writer, molFile, writeResult);	
			// The string is read only after the header and the whole contable have been written.
			molString = writer.ToString();
			return writeResult;
		}
		/// <summary>
		/// Write a V3000 molfile. This method is also valid for molfiles which
		/// contain up to 999 atoms and 999 bonds and there are atoms, bonds, atomlists and
		/// SGroup blocks
		/// </summary>
		/// <param name="fileName">The name of the file to be written</param>
		/// <param name="molFile">The molfile to be written out</param>
		/// <returns>The results of the write action as a WriteResult object</returns>
		public static WriteResult WriteV3000MolFile(string fileName, MolFile molFile)
		{
			StreamWriter writer;
			try
			{
				writer = new StreamWriter(fileName);
			}	
			catch (System.Exception)
			{
				throw new WriterException(WriterException.Exceptions.FileCouldNotBeCreated, fileName);
			}
			MolFileWriter molFileWriter =  new MolFileWriter();
			WriteResult writeResult = new WriteResult();
			molFileWriter.WriteV3000MolStream(writer, molFile, writeResult);	
			writer.Close();
			return writeResult;	
		}
		/// <summary>
		/// Write a V3000 molfile to a molfile string. This method is also valid for 
		/// molfiles which contain up to 999 atoms and 999 bonds and there are atoms, bonds,
		/// atomlists and SGroup blocks
		/// </summary>
		/// <param name="molString">The molfile as out string</param>>
		/// <param name="molFile">The molfile to be written</param>>
		/// <returns>The results of the write action as a WriteResult object</returns>
		public static WriteResult WriteV3000MolString(out string molString, MolFile molFile)
		{
			StringWriter writer = new StringWriter();
			MolFileWriter molFileWriter =  new MolFileWriter();
			WriteResult writeResult = new WriteResult();
			molFileWriter.WriteV3000MolStream(writer, molFile, writeResult);	
			molString = writer.ToString();
			return writeResult;
		}
		#region local members
		internal void WriteV2000MolStream(TextWriter writer, MolFile molFile, WriteResult result)
		{
			// WriteMolFileHeader and NextLine read these fields, so they must be assigned before
			// the header is written. An instance cannot run two writes at the same time.
			this.writer = writer;
			this.result = result;
			this.molFile = molFile;
			
			this.WriteMolFileHeader();
			ConTableWriter conTableWriter = new ConTableWriter();
			// The contable follows the three header lines on the same writer, and the same result
			// object is passed on.
			conTableWriter.WriteConTableV2000(writer, molFile.conTable, this.result);
		}
		internal void WriteV3000MolStream(TextWriter writer, MolFile molFile, WriteResult result)
		{
			this.writer = writer;
			this.result = result;
			this.molFile = molFile;
			
			this.WriteMolFileHeader();
			ConTableWriter conTableWriter = new ConTableWriter();
			conTableWriter.WriteConTableV3000(writer, molFile.conTable, this.result, true);
		}
		#region local members
		private TextWriter writer;
		private WriteResult result;
		private MolFile molFile;
		#endregion	
		private void WriteMolFileHeader()
		{
			if (molFile.moleculeName != null) 
			{
				writer.Write(molFile.moleculeName);
			}
			this.NextLine();
			StringBuilder line = new StringBuilder();	
			if (molFile.initials != null)
			{
				line.Append(Strings.GetRightSpaceFilledString(molFile.initials, 2));
			}
			else
			{
				line.Append(new String(' ', 2));
			}
			if (molFile.programName != null)
			{
				line.Append(Strings.GetRightSpaceFilledString(molFile.programName, 8));
			}
			else
			{
				line.Append(new String(' ', 8));
			}
			line.Append(new MolRxnFileDate().OldMolRxnFileData);
			if (molFile.dimensionalCode != null)
			{
				line.Append(Strings.GetRightSpaceFilledString(molFile.dimensionalCode, 2));
			}
			else
			{
				line.Append(new String(' ', 2));
			}
			// A real zero cannot be told apart from an absent value, so it is also written as
			// blanks. For example, scalingFactor1 = 1 gives "01".
			if (molFile.scalingFactor1 != 0)
			{
				line.Append(Strings.GetZeroFilledInt(molFile.scalingFactor1, 2));
			}
			else
			{
				line.Append(new String(' ', 2));
			}
			if (molFile.scalingFactor2 != 0)
			{
				line.Append(Strings.GetSpaceFilledDouble(molFile.scalingFactor2, 10, 5));
			}
			else
			{
				line.Append(new String(' ', 10));
			}
			if (molFile.energy != 0)
			{
				line.Append(Strings.GetSpaceFilledDouble(molFile.energy, 12, 5));
			}
			else
			{
				line.Append(new String(' ', 12));
			}
			if (molFile.registryNumber != 0)
			{
				line.Append(Strings.GetSpaceFilledInt(molFile.registryNumber, 6));
			}
			else
			{
				line.Append(new String(' ', 6));
			}
			// Only trailing blanks are removed. If every field after the date is empty, the line
			// ends at the date.
			String outLine = line.ToString().TrimEnd();
			writer.Write(outLine);
			this.NextLine();
			if (molFile.comment != null) 
			{
				writer.Write(molFile.comment);
			}
			this.NextLine();
		}
		/// <summary>
		/// Every line end has to go through here so that result.lastWrittenLine matches the number
		/// of lines written. Calling writer.WriteLine directly would put it out of step.
		/// </summary>
		private void NextLine()
		{
			writer.WriteLine();
			result.lastWrittenLine++;
		}
		#endregion
	}
}
