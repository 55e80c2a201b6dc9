/*
 * Converts editor object data to and from a clipboard payload holding MDL CTfile text. A container
 * with arrows is exported as a reaction string, and any other container as a molfile string.
 * ToCTfileFormat packs that text into length-prefixed ASCII lines, and FromCTfileFormat unpacks it
 * before parsing. On import the reaction parser is tried first and the molfile parser second. Many
 * failures end as IntPtr.Zero, an empty container or an empty string rather than an exception.
 * Clipboard access uses both Win32 global-memory handles and the Windows Forms clipboard.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Windows;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Writers;
using bradeto.Lib.Classes.Chem.Data.Parsers;

using bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Export;
using bradeto.Lib.Controls.ChemEdit.DataTransfer.MDL.Import;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using System.Windows.Forms;

namespace bradeto.Lib.Controls.ChemEdit.Clipboard
{
	/// <summary>
	/// Provides functions for exchanging object data through a clipboard format for CTfiles used as clipboard format
	/// within ChemControl.
	/// </summary>
	public sealed class CTfile
	{
		/// <summary>
		/// Scale values for the MDL converters: export uses EXPORTBONDLENGTH, and import uses the
		/// other three.
		/// </summary>
		private static readonly float EXPORTBONDLENGTH     = 0.825f;
		private static readonly float IMPORTBONDLENGTH     = 22.5f;
		private static readonly float COMPONENTDISTANCE    = 35f;
		private static readonly float ARROWLENGTH          = 60;

		/// <summary>
		/// The name used for the clipboard format for CTfiles.
		/// </summary>
		public const string CF_MDLCT = "MDLCT";



		// CTfile is not instantiable, all the members ar static
		private CTfile()
		{
		}


		private static IntPtr CopyRxnToHandle(ObjectDataContainer container)
		{
			try
			{
				ObjectDataContainer     validObjectData;
				RxnFile                 rxnFile  = RxnFileExport.Export(container, EXPORTBONDLENGTH, PointF.Null, out validObjectData);
				string                  rxnString;

				// The reaction text is not stored as plain text; CopyToHandle first re-encodes it
				// into the length-prefixed layout.
				RxnFileWriter.WriteRxnString(out rxnString, rxnFile);
				return CopyToHandle(rxnString);
			}
			catch
			{
                // Any exception from export, writing or encoding becomes IntPtr.Zero, which
                // CopyToClipboard takes to mean there is nothing to copy.
                return IntPtr.Zero;
			}
		}



		private static IntPtr CopyMolToHandle(ObjectDataContainer container)
		{
			try
			{
				ObjectDataContainer     validObjectData;
				MolFile                 molFile  = MolFileExport.Export(container, EXPORTBONDLENGTH, PointF.Null, out validObjectData);
				string                  molString;

				MolFileWriter.WriteMolString(out molString, molFile);

                return CopyToHandle(molString);
			}
			catch
			{
                return IntPtr.Zero;
			}
		}



		/// <summary>
		/// Packs the text with ToCTfileFormat, rewinds and reads the packed bytes back as a string,
		/// then copies that string as ANSI into newly allocated global memory.
		/// </summary>
		private static IntPtr CopyToHandle(string ctData)
		{
			try
			{
                MemoryStream    stream;
				stream                      = ToCTfileFormat(ctData);
				if (stream == null)
				{
                    return IntPtr.Zero;
				}
				else
				{
                    // ToCTfileFormat leaves the stream positioned at its end, so without this
                    // rewind ReadToEnd would return nothing.
                    stream.Position         = 0;
                    StreamReader    reader  = new StreamReader(stream);
                    string          s       = reader.ReadToEnd();
					// Empty input produces an empty stream, so no memory is allocated for it.
					if(s == null || s.Length == 0)
					{
                        return IntPtr.Zero;
					}
					else
					{
						return Marshal.StringToHGlobalAnsi(s);
					}
				}
			}
			catch
			{
                return IntPtr.Zero;
			}
		}



		/// <summary>
		/// Copies object data from an object data container to the global clipboard.
		/// </summary>
		/// <param name="container">The object data container containing the object data.</param>
		public static void CopyToClipboard(ObjectDataContainer container)
		{
			// One arrow is enough to switch to reaction export, e.g. two molecules plus one arrow
			// are written as a reaction.
			IntPtr handle = container.Arrows.Length > 0 ? CopyRxnToHandle(container) : CopyMolToHandle(container);
			if (handle == IntPtr.Zero)
			{
                return;
			}
			// RegisterClipboardFormat returns the same id for the same name, so registering on
			// every copy is harmless.
			uint    format  = WinAPI.RegisterClipboardFormat(CF_MDLCT);
            WinAPI.SetClipboardData(format, handle);
		}



		/// <summary>
		/// Gets object data from an object data container as global memory handle.
		/// </summary>
		/// <returns>A IntPtr.</returns>
		internal static MemoryStream GetCopyData(ObjectDataContainer container)
		{
			// Unlike the handle-based path, exceptions here reach the caller, and the returned
			// stream is rewound so it can be read from the start.
			ObjectDataContainer     validObjectData;
			string                  ctData;
			if (container.Arrows.Length > 0)
				RxnFileWriter.WriteRxnString(out ctData, RxnFileExport.Export(container, EXPORTBONDLENGTH, PointF.Null, out validObjectData));
			else
				MolFileWriter.WriteMolString(out ctData, MolFileExport.Export(container, EXPORTBONDLENGTH, PointF.Null, out validObjectData));
			MemoryStream            stream  = ToCTfileFormat(ctData);
			stream.Position                 = 0;
			return stream;
		}



		public static IntPtr GetClipboardData(ObjectDataContainer container)
		{
			var handle = container.Arrows.Length > 0 ? CopyRxnToHandle(container) : CopyMolToHandle(container);
			return handle;
		}



		/// <summary>
		/// Fetches data from the Windows clipboard into an object data container.
		/// </summary>
		/// <param name="data">The handle of the clipboard data.</param>
		public static ObjectDataContainer SetClipboardData(IntPtr data)
		{
            // Reads a global-memory block: a zero size gives null, otherwise the block is locked,
            // all its bytes are copied out, and it is unlocked again.
            int      size        = WinAPI.GlobalSize(data);
			if (size == 0)
			{
                return null;
			}
            byte[]    bytes      = null;
            IntPtr    ptr        = WinAPI.GlobalLock(data);
			if (ptr != IntPtr.Zero)
			{
				bytes = new byte[size];
				Marshal.Copy(ptr, bytes, 0, size);
			}
            // Unlock runs even when GlobalLock returned zero and nothing was copied.
            WinAPI.GlobalUnlock(data);
			if (bytes == null)
			{
                return null;
			}

            MemoryStream stream  = new MemoryStream(bytes);
			// The bytes must already be in the length-prefixed layout that FromCTfileFormat
			// expects.
			return FetchFromStream(stream);
		}



		/// <summary>
		/// Determines if the global clipboard contains a ctfile.
		/// </summary>
		public static bool ContainedInClipboard
		{
			get
			{
				try
				{
                    // Checks only whether the format name is offered, not whether its data parses,
                    // and any clipboard exception yields false.
                    IDataObject     data    = System.Windows.Forms.Clipboard.GetDataObject();
					if(data == null)
					{
                        return false;
					}
					if(!data.GetDataPresent(CF_MDLCT))
					{
                        return false;
					}
					return true;
				}
				catch
				{
                    return false;
				}
			}
		}



		/// <summary>
		/// Empty decoded text, or text that neither parser and importer can handle, yields an empty
		/// container rather than null. An exception while reading the reaction is swallowed, and
		/// the molfile path is tried next.
		/// </summary>
		private static ObjectDataContainer FetchFromStream(MemoryStream stream)
		{
            string  s       = FromCTfileFormat(stream);
			if (s == null || s.Length == 0)
			{
				return new ObjectDataContainer();
			}

			try
			{
                RxnFileParseResult  parseResult     = RxnFileParser.ParseRxnString(s);
                RxnFile             rxnFile         = parseResult.rxnFile;

				return RxnFileImport.Import(rxnFile, IMPORTBONDLENGTH, PointF.Null, COMPONENTDISTANCE, ARROWLENGTH);
			}
			catch{}

			try
			{
                MolFileParseResult  parseResult     = MolFileParser.ParseMolString(s);
                MolFile             molFile         = parseResult.molFile;

				return MolFileImport.Import(molFile, IMPORTBONDLENGTH, PointF.Null);
			}
			catch{}

			return new ObjectDataContainer();
		}




		/// <summary>
		/// Uses the same reaction-then-molfile order but returns the parsed file's OriginalString.
		/// If a parse succeeds with any warnings, it returns an empty string at once, and the
		/// molfile parser is not tried after a reaction parse that produced warnings.
		/// </summary>
		private static string CTFileFromStream(MemoryStream stream)
		{
            string  s       = FromCTfileFormat(stream);
			if (s == null || s.Length == 0)
			{
				return string.Empty;
			}

			try
			{
                RxnFileParseResult  parseResult     = RxnFileParser.ParseRxnString(s);
				if(parseResult.warnings.Count > 0)
				{
					return string.Empty;
				}
				else
				{
                    RxnFile             rxnFile         = parseResult.rxnFile;

                    return rxnFile.OriginalString;
				}
			}
			catch{}

			try
			{
                MolFileParseResult  parseResult     = MolFileParser.ParseMolString(s);
				if(parseResult.warnings.Count > 0)
				{
					return string.Empty;
				}
				else
				{
                    MolFile             molFile         = parseResult.molFile;
                    return molFile.OriginalString;
                }
			}
			catch{}

			return string.Empty;
		}



		/// <summary>
		/// Fetches a ctfile-formatted object data from the global clipboard and returns them as object data container.
		/// </summary>
		public static ObjectDataContainer FetchFromClipboard()
		{
			try
			{
                DataFormats.Format format = DataFormats.GetFormat(CF_MDLCT);
                IDataObject data   = System.Windows.Forms.Clipboard.GetDataObject();
				if(data == null)
				{
					return new ObjectDataContainer();
				}

                // If the data is not a MemoryStream, the cast throws, and the catch below returns
                // an empty container. If it is null, FetchFromStream fails on it and the result is
                // also an empty container.
                MemoryStream         stream = (MemoryStream) data.GetData(format.Name);

				return FetchFromStream(stream);
			}
			catch
			{
				return new ObjectDataContainer();
			}
		}



		/// <summary>
		/// Fetches a ctfile-formatted object data from the global clipboard and returns the raw ctfile.
		/// </summary>
		public static string FetchCTFileFromClipboard()
		{
			try
			{
                DataFormats.Format format = DataFormats.GetFormat(CF_MDLCT);
                IDataObject data   = System.Windows.Forms.Clipboard.GetDataObject();
				if(data == null)
				{
					return string.Empty;
				}

                MemoryStream         stream = (MemoryStream) data.GetData(format.Name);
				if(stream == null)
				{
					return string.Empty;
				}

				return CTFileFromStream(stream);
			}
			catch
			{
				return string.Empty;
			}
        }





        /// <summary>
        /// Writes each line as one length byte followed by its ASCII bytes, dropping the line
        /// terminators. For example, "C1\nX" becomes 02 43 31 01 58. The ASCII encoder turns
        /// non-ASCII characters into '?'.
        /// </summary>
        private static MemoryStream ToCTfileFormat(string s)
		{
            StringReader    reader  = new StringReader(s);
            MemoryStream    stream  = new MemoryStream();
            ASCIIEncoding   encoder = new ASCIIEncoding();
            string          line;

            while ((line = reader.ReadLine()) != null)
			{
                byte[]     bytes   = encoder.GetBytes(line);
				stream.WriteByte((byte)bytes.Length);
				stream.Write(bytes, 0, bytes.Length);
			}
			return stream;
		}



		/// <summary>
		/// Reverses ToCTfileFormat starting from the stream's current position and appends
		/// Environment.NewLine after every line. For example, 02 43 31 01 58 becomes "C1", a
		/// newline, "X" and a newline.
		/// </summary>
		private static string FromCTfileFormat(MemoryStream ctfile)
		{
            StringBuilder   builder = new StringBuilder();
            ASCIIEncoding   encoder = new ASCIIEncoding();

            while (ctfile.Position < ctfile.Length)
			{
                // The length byte gives the count of bytes that make up the following line.
                int    length  = ctfile.ReadByte();
                byte[] bytes   = new byte[length];
				ctfile.Read(bytes, 0, length);
                string line    = encoder.GetString(bytes);
				builder.Append(line);
				builder.Append(Environment.NewLine);
			}

			return builder.ToString();
		}
	}
}
