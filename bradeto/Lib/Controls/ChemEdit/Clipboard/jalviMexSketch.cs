/*
 * Moves sketch contents between the Windows clipboard and an ObjectDataContainer. CopyToClipboard
 * writes four registered formats: a serialized form from ObjectDataWriter, the ChemSketchExport
 * XML under two format names, and an OwnerLink record. Reading back, FetchFromClipboard prefers
 * the serialized form and falls back to the XML, fetching either one through the private
 * GetClipboardData(string). SetClipboardData(IntPtr) instead parses the XML straight from a global
 * memory handle. ContainedInClipboard tests for the same two formats that FetchFromClipboard can
 * read, and the Windows Forms based readers turn exceptions into false or null.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.Clipboard
	{
	using Storing;
	using DataTransfer.bradetoXML.Export;
	using DataTransfer.bradetoXML.Import;
	using ObjectData.Containers;

	/// <summary>
	/// Holds only static members, and the private constructor below stops instances from being
	/// created.
	/// </summary>
	internal sealed class jalviMexSketch
		{
		/// <summary>
		/// Formats are registered by name, so any process that registers the same name gets the
		/// same format id. That is how the readers below find the data by name.
		/// </summary>
		private static readonly string CF_INTERNALSK	= "eceSketch";
		public  const string CF_INTERNALXML	= "ECEXML";
		private static readonly string CF_NATIVE		= "Native";
		private static readonly string CF_OWNERLINK		= "OwnerLink";

		private jalviMexSketch()
			{
			}
		
		public static void CopyToClipboard(ObjectDataContainer container)
			{
			// RegisterClipboardFormat returns the existing id when the name is already registered,
			// so calling it on every copy is harmless.
			uint formatSK     = bradeto.Lib.Classes.Windows.WinAPI.RegisterClipboardFormat(jalviMexSketch.CF_INTERNALSK);
			uint formatXML    = bradeto.Lib.Classes.Windows.WinAPI.RegisterClipboardFormat(jalviMexSketch.CF_INTERNALXML);
			uint formatNATIVE = bradeto.Lib.Classes.Windows.WinAPI.RegisterClipboardFormat(jalviMexSketch.CF_NATIVE);
			uint formatLINK   = bradeto.Lib.Classes.Windows.WinAPI.RegisterClipboardFormat(jalviMexSketch.CF_OWNERLINK);
			
			// The container is first serialized to text in memory. This string is what
			// FetchFromClipboard later parses with ObjectDataReader.
			StringWriter stringWriter = new StringWriter();
			ObjectDataWriter writer = new ObjectDataWriter(stringWriter);
			writer.WriteObject(container);
			stringWriter.Close();
			string data = stringWriter.ToString();
			// StringToHGlobalAnsi converts to the system ANSI code page and adds a terminating
			// null. The readers decode with Encoding.Default to match.
			IntPtr ptrDataGlobalAlloc = Marshal.StringToHGlobalAnsi(data);
			bradeto.Lib.Classes.Windows.WinAPI.SetClipboardData(formatSK,ptrDataGlobalAlloc);
			
			string dataXML = ChemSketchExport.Export(container);
			IntPtr ptrDataXMLGlobalAlloc = Marshal.StringToHGlobalAnsi(dataXML);
			bradeto.Lib.Classes.Windows.WinAPI.SetClipboardData(formatXML,ptrDataXMLGlobalAlloc);
			
			// The same XML is placed under the Native name in a separate allocation, because a
			// handle passed to SetClipboardData belongs to the clipboard afterwards.
			IntPtr ptrDataNativeGlobalAlloc = Marshal.StringToHGlobalAnsi(dataXML);
			bradeto.Lib.Classes.Windows.WinAPI.SetClipboardData(formatNATIVE,ptrDataNativeGlobalAlloc);
			
			// OwnerLink data is three null-terminated strings followed by one extra null.
			string ownerLink = "jalvimexEditor.Sketch\0NONE\0Native\0\0";
			IntPtr ptrDataOwnerLinkGlobalAlloc = Marshal.StringToHGlobalAnsi(ownerLink);
			bradeto.Lib.Classes.Windows.WinAPI.SetClipboardData(formatLINK,ptrDataOwnerLinkGlobalAlloc);
			}

		/// <summary>
		/// Returns only the XML text and does not touch the clipboard.
		/// </summary>
		public static string GetCopyData(ObjectDataContainer container)
			{
			return ChemSketchExport.Export(container);
			}

		/// <summary>
		/// Returns a new ANSI global handle holding the XML, for callers that place the data
		/// themselves.
		/// </summary>
		public static IntPtr GetClipboardData(ObjectDataContainer container)
			{
			string dataXML = ChemSketchExport.Export(container);
			return Marshal.StringToHGlobalAnsi(dataXML);
			}

		/// <summary>
		/// Reads XML from a global handle. A zero-size block or a failed lock gives null, and
		/// otherwise the text is handed to ChemSketchImport.
		/// </summary>
		public static ObjectDataContainer SetClipboardData(IntPtr data)
			{
			int intDataLength = bradeto.Lib.Classes.Windows.WinAPI.GlobalSize(data);
			if(intDataLength==0)return null;
			byte[] retByte = null;

			IntPtr intPtr = bradeto.Lib.Classes.Windows.WinAPI.GlobalLock(data);
			if(intPtr!=IntPtr.Zero)
				{
				retByte = new byte[intDataLength];
				Marshal.Copy(intPtr,retByte,0,intDataLength);
				}
			bradeto.Lib.Classes.Windows.WinAPI.GlobalUnlock(data);

			if(retByte==null) return null;

			// The block can be larger than the string and includes its terminator. For example, a
			// 10-byte block holding 7 characters and 3 zero bytes is trimmed to length 7.
			intDataLength = retByte.Length;
			while(intDataLength>0 && retByte[intDataLength-1]==0)intDataLength--;
			Encoding enc = Encoding.Default;
			string strXML = enc.GetString(retByte,0,intDataLength);
			// A block of nothing but zero bytes trims to an empty string and returns null.
			if(strXML==null || strXML.Length==0) return null;
			
			ChemSketchImport import = ChemSketchImport.Create(strXML);
			ObjectDataContainer container = import.Import();

			return container;
			}

		/// <summary>
		/// Only the two formats that FetchFromClipboard reads count here, so Native and OwnerLink
		/// alone give false.
		/// </summary>
		public static bool ContainedInClipboard
			{
			get
				{
				try
					{
					IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();
					if(dataObject!=null)
						{
						if(dataObject.GetDataPresent(jalviMexSketch.CF_INTERNALSK)) return true;
						else if(dataObject.GetDataPresent(jalviMexSketch.CF_INTERNALXML)) return true;
						}
					return false;
					}
				catch
					{
					//Fehler beim ZuGriff auf die Zwischenablage, im Moment keine weiteren Aktionen
					return false;
					}
				}
			}
		
		/// <summary>
		/// Expects Windows Forms to return the registered format as a MemoryStream. Any other type
		/// fails the cast, is caught, and gives null.
		/// </summary>
		private static string GetClipboardData(string format)
			{
			try
				{
				IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();
				if(dataObject==null)return null;
				MemoryStream memoryStream = (MemoryStream)dataObject.GetData(format);
				if(memoryStream==null || memoryStream.Length==0)return null;
				// Rewinds the stream, since its position is not guaranteed to be at the start.
				memoryStream.Position = 0;
				StreamReader reader   = new StreamReader(memoryStream, Encoding.Default);
				return reader.ReadToEnd();
				}
			catch
				{
				return null;
				}
			}

		/// <summary>
		/// Prefers the serialized format written by ObjectDataWriter and falls back to the XML. Any
		/// exception, including a null data object, a failed import or a failed cast, ends in null.
		/// </summary>
		public static ObjectDataContainer FetchFromClipboard()
			{
			ObjectDataContainer container = null;
			try
				{
				IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();
				if(dataObject.GetDataPresent(jalviMexSketch.CF_INTERNALSK))
					{
					string serializableData = GetClipboardData(jalviMexSketch.CF_INTERNALSK);
					if(serializableData==null || serializableData.Length==0)
						{
						return null;
						}
					StringReader stringReader = new StringReader(serializableData);
					ObjectDataReader reader   = new ObjectDataReader(stringReader);
					// If the payload deserializes to another type, this cast throws and the catch
					// below returns null.
					container = (ObjectDataContainer)reader.ReadObject();
					}
				else
					{
					string data = GetClipboardData(jalviMexSketch.CF_INTERNALXML);
					if(data==null || data.Length==0)
						{
						return null;
						}
					ChemSketchImport import = ChemSketchImport.Create(data);
					container = import.Import();
					}
				}
			catch
				{ 
				container=null; 
				}
			return container;
			}
		}
	}
