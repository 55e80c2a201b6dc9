/*
 * Base class that gives derived classes one-call tracing and error recording through an Error
 * object and an optional Tracer. Every Trace, TraceSuccess, TraceInfo, TraceWarning, TraceError
 * and TraceAppend method does nothing when no Tracer is set and swallows any exception, so tracing
 * cannot interrupt the caller. AddError, InsertError and OnException first trace an entry and then
 * pass the same data to Error when one exists. A tracer is attached through a constructor or
 * through InitTracing.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace bradeto.Lib.Classes
{
	public class TracingClass
	{
		private Error FError = null;
		private Tracer FTracer = null;
		
		/// <summary>
		/// Uses the error tag "TRCBASE" and no tracer.
		/// </summary>
		public TracingClass() : this("TRCBASE") {}
		
		public TracingClass(string ErrorTag)
		{
			FError = new Error(ErrorTag);
		}

		public TracingClass(string ErrorTag, Tracer Tracer) : this(ErrorTag)
		{
			FTracer = Tracer;
		}

		/// <summary>
		/// Either argument may be null, because the members check for null before using them.
		/// </summary>
		public TracingClass(Error Error, Tracer Tracer)
		{
			FError = Error;
			FTracer = Tracer;
		}

		protected Tracer Tracer
		{
			get { return FTracer; }
		}
		
		public Error Error
		{
			get { return FError; }
		}
		
		protected int ErrorCode
		{
			// Ignored when no Error object is set.
			set { if (FError != null) { FError.Code = value; } }
		}
		
		protected bool HasErrors
		{
			// False when there is no Error object.
			get { return (FError == null) ? false : !FError.OK; }
		}
		
		protected static string MethodName
		{
			get 
			{
				// Frame 1 is the method that read this property, so inside Foo.Bar the result is
				// "Foo.Bar", because Type.Delimiter is the dot.
				StackFrame pFrame = new StackFrame(1);
				MethodBase pMethod = pFrame.GetMethod();
				string pMethodName = pMethod.ReflectedType.Name + Type.Delimiter + pMethod.Name;
				return pMethodName; 
			}
		}
		
		protected static string FullMethodName
		{
			get 
			{
				// Same as MethodName, but with the namespace-qualified type name.
				StackFrame pFrame = new StackFrame(1);
				MethodBase pMethod = pFrame.GetMethod();
				string pMethodName = pMethod.ReflectedType.FullName + Type.Delimiter + pMethod.Name;
				return pMethodName;
			}
		}
		
		protected void InitTracing(string FileName)
		{
			FTracer = new Tracer(FileName);
			// A tracer whose config file was missing or failed to load is dropped, which turns
			// every later Trace call into a no-op.
			if ((FTracer != null) && (!FTracer.Valid)) {FTracer = null;}
		}
		
		protected void InitTracing(object Caller)
		{
			FTracer = new Tracer(Caller);
			if ((FTracer != null) && (!FTracer.Valid)) {FTracer = null;}
		}
		
		/// <summary>
		/// Without a mode, the entry is logged at Error level. Passing null as Params makes Tracer
		/// use Message as it is, so braces in it are not read as placeholders.
		/// </summary>
		protected virtual void Trace(string Proc, string Message)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Error, Proc, Message, null);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void Trace(TraceModes Mode, string Proc, string Message)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, Mode, Proc, Message, null);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void Trace(string Proc, string Message, params object[] Params)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Error, Proc, Message, Params);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void Trace(TraceModes Mode, string Proc, string Message, params object[] Params)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, Mode, Proc, Message, Params);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void Trace(string Proc, Exception Except)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, Proc, Except);
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Writes the exception entry and then Message as an indented continuation line below it.
		/// </summary>
		protected virtual void Trace(string Proc, string Message, Exception Except)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, Proc, Except);
					TraceAppend(Message);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void Trace(string Proc, string Message, Exception Except, params object[] Params)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, Proc, Except);
					TraceAppend(Message, Params);
				}
			}
			catch
			{
			}
		}

		protected virtual void TraceSuccess(string Proc, string Message, params object[] Params)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Success, Proc, Message, Params);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void TraceSuccess(string Proc, string Message)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Success, Proc, Message, null);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void TraceInfo(string Proc, string Message, params object[] Params)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Info, Proc, Message, Params);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void TraceInfo(string Proc, string Message)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Info, Proc, Message, null);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void TraceWarning(string Proc, string Message, params object[] Params)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Warning, Proc, Message, Params);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void TraceWarning(string Proc, string Message)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Warning, Proc, Message, null);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void TraceError(string Proc, string Message, params object[] Params)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Error, Proc, Message, Params);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void TraceError(string Proc, string Message)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Trace(this, TraceModes.Error, Proc, Message, null);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void TraceAppend(string Message, params object[] Params)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Append(Message, Params);
				}
			}
			catch
			{
			}
		}
		
		protected virtual void TraceAppend(string Message)
		{
			try
			{
				if (FTracer != null)
				{
					FTracer.Append(Message, null);
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Follows the same steps as InsertError(Proc, Except).
		/// </summary>
		protected virtual void OnException(string Proc, Exception Except)
		{
			this.Trace(Proc, Except);
			if (this.FError != null)
			{
				this.FError.Insert(this, Proc, Except);
			}
		}
		
		protected virtual void InitError(int ErrorCode)
		{
			if (this.FError != null)
			{
				this.FError.Init(ErrorCode);
			}
		}
		
		protected virtual void AddError(string Proc, Exception Except)
		{
			this.Trace(Proc, Except);
			if (this.FError != null)
			{
				this.FError.Add(this, Proc, Except);
			}
		}

		/// <summary>
		/// Message reaches the trace as a continuation line, but Error receives it together with
		/// the exception.
		/// </summary>
		protected virtual void AddError(string Proc, string Message, Exception Except)
		{
			this.Trace(Proc, Except);
			this.TraceAppend(Message);
			if (this.FError != null)
			{
				this.FError.Add(this, Proc, Message, Except);
			}
		}

		protected void AddError(string Proc, string Message)
		{
			this.Trace(TraceModes.Error, Proc, Message, null);
			if (this.FError != null)
			{
				this.FError.Add(this, Proc, Message);
			}
		}
		
		/// <summary>
		/// Formats once so Tracer and Error get the same text. Passing null Params afterwards keeps
		/// Tracer from formatting the result a second time, which would fail on any braces left in
		/// it.
		/// </summary>
		protected void AddError(string Proc, string Message, params object[] Params)
		{
			string pMessage;
			if (Params != null)
			{
				pMessage = string.Format(Message, Params);
			}
			else
			{
				pMessage = Message;
			}

			this.Trace(TraceModes.Error, Proc, pMessage, null);
			if (this.FError != null)
			{
				this.FError.Add(this, Proc, pMessage);
			}
		}
		
		protected virtual void InsertError(string Proc, Exception Except)
		{
			this.Trace(Proc, Except);
			if (this.FError != null)
			{
				this.FError.Insert(this, Proc, Except);
			}
		}
		
		protected virtual void InsertError(string Proc, string Message, Exception Except)
		{
			this.Trace(Proc, Except);
			this.TraceAppend(Message);
			if (this.FError != null)
			{
				this.FError.Insert(this, Proc, Message, Except);
			}
		}

		protected void InsertError(string Proc, string Message)
		{
			this.Trace(TraceModes.Error, Proc, Message, null);
			if (this.FError != null)
			{
				this.FError.Insert(this, Proc, Message);
			}
		}
		
		/// <summary>
		/// Formats the message the same way as the matching AddError overload.
		/// </summary>
		protected void InsertError(string Proc, string Message, params object[] Params)
		{
			string pMessage;
			if (Params != null)
			{
				pMessage = string.Format(Message, Params);
			}
			else
			{
				pMessage = Message;
			}

			this.Trace(TraceModes.Error, Proc, pMessage, null);
			if (this.FError != null)
			{
				this.FError.Insert(this, Proc, pMessage);
			}
		}
		
	}
}
