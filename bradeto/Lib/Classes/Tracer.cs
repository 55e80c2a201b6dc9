/*
 * Writes trace records to a file when a .tracing XML config enables it. A constructor locates the
 * config (beside the executable, beside the caller's assembly, or at a given path), and Init
 * copies the attributes of the first bradetoTrace element into flags. CheckSettings then turns
 * tracing off unless it is enabled, has a mode and names a file. Each Trace call builds a header
 * from the level, time, thread and user names, prefixes Proc with the caller's class, adds
 * optional class details, and TraceOut appends the record as plain text or in BuildLine's encoded
 * form.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using bradeto.Lib.Classes;

namespace bradeto.Lib.Classes
{
	public class Tracer
	{
		/// <summary>
		/// All flags start false, so a missing config, or one without a bradetoTrace element,
		/// writes nothing.
		/// </summary>
		private bool FValid = false;
		private string FFile = "";
		private bool FTrace = false;
		private bool FDebug = false;
		private bool FFatal = false;
		private bool FError = false;
		private bool FWarning = false;
		private bool FSuccess = false;
		private bool FInfo = false;
		private bool FClassInfo = false;
		private bool FSingleLine = false;
		/// <summary>
		/// Chooses between plain and encoded output in BuildLine. Only SetupMode sets it.
		/// </summary>
		private bool FMode = false;
		private string FUser = "";
		private string FDbUser = "";
		
		/// <summary>
		/// Looks for the config beside the running executable, with .tracing appended to its path.
		/// If that file is missing, the tracer stays not Valid and silent.
		/// </summary>
		public Tracer()
		{
			string pName = Application.ExecutablePath;
			string pConfig = pName + ".tracing";
			if (File.Exists(pConfig))
			{
            	Init(pConfig);
			}
		}
		
		public Tracer(object Caller)
		{
			string pName = Caller.GetType().Assembly.CodeBase.ToString().ToLower();
			pName = pName.Replace("file:///", "");
			string pConfig = pName + ".tracing";
			if (File.Exists(pConfig))
			{
            	Init(pConfig);
			}
		}
		
		public Tracer(string FileName)
		{
			if (File.Exists(FileName))
			{
				Init(FileName);
			}
		}
	
		public string UserName
		{
			get { return FUser; }
			set { FUser = value; }
		}
		
		public string DatabaseUserName
		{
			get { return FDbUser; }
			set { FDbUser = value; }
		}
		
		public bool Valid
		{
			get { return FValid; }
		}

		/// <summary>
		/// Only the exact value "1" enables the setting; any other value disables it. A missing
		/// attribute arrives as null and keeps the current value, and the same rule applies to
		/// ClassInfo and SingleLine.
		/// </summary>
		private void SetupEnabled(string Setting)
		{
			if (Setting != null)
			{
				FTrace = Setting.Equals("1");
			}
		}
		
		private void SetupClassInfo(string Setting)
		{
			if (Setting != null)
			{
				FClassInfo = Setting.Equals("1");
			}
		}
		
		private void SetupSingleLine(string Setting)
		{
			if (Setting != null)
			{
				FSingleLine = Setting.Equals("1");
			}
		}

		private void SetupMode(string Setting)
		{
			if (Setting != null)
			{
				// FMode becomes true only when the value's string hash, read as unsigned, equals
				// one of two fixed numbers. Any other non-null value sets it false.
				uint Code = (uint)Setting.GetHashCode();
				FMode	= (Code == 1415490286) || (Code == 3554489344);
			}
		}

		/// <summary>
		/// Items are comma-separated, case-insensitive and trimmed. Unknown items are ignored, and
		/// items only turn flags on. "all" sets every level except debug, so debug must be listed
		/// as well.
		/// </summary>
		private void SetupModes(string Setting)
		{
			if (Setting == null) {return;}
			string SetupModes = Setting.ToLower();
			
			string[] SetupModeArray = SetupModes.Split(',');
			foreach (string pModeItem in SetupModeArray)
			{
				string pModeItemTrim = pModeItem.Trim();
				
				if (pModeItemTrim.Equals("all"))
				{
					FFatal		= true;
					FError		= true;
					FWarning	= true;
					FSuccess	= true;
					FInfo		= true;
				}
				else if (pModeItemTrim.Equals("debug"))
				{
					FDebug		= true;
				}
				else if (pModeItemTrim.Equals("fatalerror"))
				{
					FFatal		= true;
				}
				else if (pModeItemTrim.Equals("error"))
				{
					FError		= true;
				}
				else if (pModeItemTrim.Equals("warning"))
				{
					FWarning	= true;
				}
				else if (pModeItemTrim.Equals("success"))
				{
					FSuccess	= true;
				}
				else if (pModeItemTrim.Equals("information"))
				{
					FInfo		= true;
				}
			}
		}

		private void SetupFile(string Setting)
		{
			if (Setting != null)
			{
				FFile = Setting;
			}
		}
		
		/// <summary>
		/// Tracing stays on only if Enabled was "1", at least one mode is set and a file name was
		/// given.
		/// </summary>
		private void CheckSettings()
		{
			FTrace = FTrace && (FDebug || FFatal || FError || FWarning || FSuccess || FInfo) && (!FFile.Equals(""));;
		}
		
		/// <summary>
		/// Each GetTag overload builds a string from a byte table by subtracting a position-based
		/// offset from every byte. The int and bool arguments only select the overload.
		/// </summary>
		private string GetTag(byte[] buf)
		{
			string s = "";
			for (int i=0; i < buf.Length; i++)
			{
				s = s + (char)(buf[i] - (i * 16));
			}
			return s;
		}
		
		private string GetTag(byte[] buf, int Key)
		{
			string s = "";
			for (int i=0; i < buf.Length; i++)
			{
				s = s + (char)(buf[i] - ((i+1) * 36));
			}
			return s;
		}
		
		private string GetTag(byte[] buf, bool Key)
		{
			string s = "";
			for (int i=0; i < buf.Length; i++)
			{
				s = s + (char)(buf[i] - ((i+2) * 23));
			}
			return s;
		}

		private string GetTag()
		{
			byte[] buf = new byte[] { 80, 124, 129, 153, 174, 164, 197, 232, 244 };
			return GetTag(buf);
		}
		
		private string GetTag(int Key)
		{
			byte[] buf =  new byte[] { 156, 122 };
			return GetTag(buf, Key);
		}

		private string GetTag(bool Key)
		{
			byte[] buf =  new byte[] { 166, 121 };
			return GetTag(buf, Key);
		}

		private void Init(string FileName)
		{
			// Init runs only when the config file exists, so this default UserName is set only in
			// that case.
			FUser = Environment.UserName;
			
			try
			{
				XmlDocument pXmlDoc = new XmlDocument();
				// A null XmlResolver stops Load from fetching external resources that the file
				// refers to.
				pXmlDoc.XmlResolver = null;
				pXmlDoc.Load(FileName);

				XmlNodeReader pDocument = new XmlNodeReader(pXmlDoc);
				while (pDocument.Read())
				{
					// Only the first bradetoTrace element is read, and reading stops after it.
					if (pDocument.Name.Equals("bradetoTrace"))
					{
						SetupEnabled(pDocument.GetAttribute("Enabled"));
						SetupClassInfo(pDocument.GetAttribute("ClassInfo"));
						SetupSingleLine(pDocument.GetAttribute("SingleLine"));
						SetupModes(pDocument.GetAttribute("Modes"));
						SetupFile(pDocument.GetAttribute("File"));
						SetupMode(pDocument.GetAttribute(GetTag()));
						break;
					}
				}
				pDocument.Close();
				
				// Valid is set even when no bradetoTrace element was found; FTrace is then still
				// false, so nothing is written.
				FValid = true;
			}
			catch
			{
			}
			
			// A load error leaves Valid false and skips CheckSettings, and
			// TracingClass.InitTracing then drops this tracer.
			if (!FValid) {return;}
			CheckSettings();
		}
		
		/// <summary>
		/// Returns "" for a mode that is not enabled, which makes GetHeader return "" and Trace
		/// skip the message.
		/// </summary>
		private string GetModeString(TraceModes Mode)
		{
			string Setting = "";
			switch (Mode)
			{
				case TraceModes.Debug:
					if (FDebug) {Setting = "$DEBUG";}
					break;
				case TraceModes.Fatal:
					if (FFatal)	{Setting = "$FATALERROR";}
					break;
				case TraceModes.Error:
					if (FError)	{Setting = "$ERROR";}
					break;
				case TraceModes.Warning:
					if (FWarning) {Setting = "$WARNING";}
					break;
				case TraceModes.Success:
					if (FSuccess) {Setting = "$SUCCESS";}
					break;
				case TraceModes.Info:
					if (FInfo) {Setting = "$INFORMATION";}
					break;
			}
			return Setting;
		}
		
		private string GetDateTime()
		{
			DateTime pCurrDateTime = DateTime.Now;
			DateTimeFormatInfo pDateTimeFmt = new DateTimeFormatInfo();
			pDateTimeFmt.ShortDatePattern = "yyyy.MM.dd";
			pDateTimeFmt.ShortTimePattern = "HH:mm:ss";
			// The "g" format joins the short date and short time patterns set above, giving
			// yyyy.MM.dd HH:mm:ss.
			return pCurrDateTime.ToString("g", pDateTimeFmt);
		}
		
		private string GetHeader(TraceModes Mode)
		{
			string pMode = GetModeString(Mode);
			if (pMode.Length == 0) {return pMode;}
			string pDateTime = GetDateTime();
			string pThreadID = Thread.CurrentThread.ManagedThreadId.ToString();
			if (FDbUser.Length > 0)
			{
				// The header looks like "$ERROR (date time) (12) (user) (dbuser)", and the last
				// group appears only when DatabaseUserName is not empty.
				return string.Format("{0} ({1}) ({2}) ({3}) ({4})", pMode, pDateTime, pThreadID, FUser, FDbUser);
			}
			else
			{
				return string.Format("{0} ({1}) ({2}) ({3})", pMode, pDateTime, pThreadID, FUser);
			}
		}
		
		/// <summary>
		/// Outputs start empty, so a reflection failure partway through leaves the later ones
		/// empty, and Trace simply omits those lines.
		/// </summary>
		private void GetClassInfo(object Sender, out string Assembly, out string CodeBase, out string Module, out string ClassName, out string FullClassName) 
		{
			Assembly		= "";
			CodeBase		= "";
			Module			= "";
			ClassName		= "";
			FullClassName	= "";

			try
			{
				if (Sender != null)
				{
					Type pType		= Sender.GetType();
					Assembly		= pType.AssemblyQualifiedName.ToString();
					CodeBase		= pType.Module.Assembly.CodeBase.ToString();
					Module			= pType.Module.ToString();
					ClassName		= pType.Name.ToString();
					FullClassName	= pType.FullName.ToString();
				}
			}
			catch
			{
			}
		}
		
		private string BuildItem(int IntC, int IntX)
		{
			return (IntC ^ IntX).ToString(GetTag(114));
		}
		
		/// <summary>
		/// In the encoded form, a record starts with the line length formatted by GetTag(true).
		/// Each character's low byte is then XORed with a counter that runs from 1 to 255 and
		/// restarts at 1, and the result is formatted by GetTag(114), so "Hi" uses 1 and 2. No line
		/// break is added, so encoded records follow one another directly.
		/// </summary>
		private string BuildLine(string Line)
		{
			if (FMode)
			{
				return Line + "\r\n";
			}

			string Result = Line.Length.ToString(GetTag(true));
			int Index = 0;
			for (int i=0; i < Line.Length; i++)
			{
				Index++;
				if (Index > 255)
					Index = 1;
					
				Result = Result + BuildItem((byte)Line[i], Index);
			}
			return Result;
		}
		
		private void TraceOut(string Message)
		{
			try
			{
				// Opens, appends to and closes the file for every record, sharing it for reading
				// and writing. Any I/O error drops the record silently.
				FileStream fs = new FileStream(FFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
				StreamWriter pWriter = new StreamWriter(fs);
				pWriter.Write(BuildLine(Message));
				pWriter.Close();
				fs.Close();
			}
			catch
			{
			}
		}

		public void Trace(object Sender, TraceModes Mode, string Proc, string Message, params object[] Params)
		{
			string pAssembly, pCodeBase, pModule, pClassName, pFullClassName = "";
			string pHeader = "";
			string pMessage = "";
			string pOut = "";
			if (!( FValid && FTrace )) return;
			
			pHeader = GetHeader(Mode);
			if (pHeader.Length == 0) {return;}

			GetClassInfo(Sender, out pAssembly, out pCodeBase, out pModule, out pClassName, out pFullClassName);
			if (pClassName.Length > 0)
			{
				Proc = pClassName + "." + Proc;
			}

			// string.Format throws when placeholders do not match Params. Trace does not catch
			// this, but TracingClass's wrappers do.
			if (Params != null)
			{
				pMessage = string.Format(Message, Params);
			}
			else
			{
				pMessage = Message;
			}
			
			// SingleLine produces "header - [Class.Proc], message"; otherwise From and Message go
			// on indented lines below the header.
			if (FSingleLine)
			{
				pOut = pHeader + " - [" + Proc + "], " + pMessage;
			}
			else
			{
				pOut = pHeader + "\r\n    From:     " + Proc + "\r\n    Message:  " + pMessage;
			}

			if (FClassInfo)
			{
				if (pFullClassName.Length > 0)
				{
					pOut = pOut + "\r\n    Class  :  " + pFullClassName;
				}
				if (pModule.Length > 0)
				{
					pOut = pOut + "\r\n    Module:   " + pModule;
				}
				if (pAssembly.Length > 0)
				{
					pOut = pOut + "\r\n    Assembly: " + pAssembly;
				}
				if (pCodeBase.Length > 0)
				{
					pOut = pOut + "\r\n    Codebase: " + pCodeBase;
				}
			}
			
			TraceOut(pOut);
		}
		
		/// <summary>
		/// Writes an indented line under the previous record with no header and no level check, so
		/// it appears whenever tracing is on at all.
		/// </summary>
		public void Append(string Message, params object[] Params)
		{
			if (!(FValid && FTrace)) return;

			string pMessage = "              - ";
			if (Params != null)
			{
				pMessage += string.Format(Message, Params);
			}
			else
			{
				pMessage += Message;
			}

			TraceOut(pMessage);
		}
		
		public void Trace(object Sender, string Proc, Exception Except)
		{
			// Exceptions are always logged at Error level.
			this.Trace(Sender, TraceModes.Error, Proc, "Exception of type '{0}', message: '{1}'", Except.GetType().ToString(), Except.Message);
		}
	}
}
