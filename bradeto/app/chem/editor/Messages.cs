/*
 * Shows message boxes captioned with the application name, whose text is looked up in
 * StringResources by key. The public ShowError, ShowWarning and ShowInfo overloads differ only in
 * icon and forward to private Show overloads, which optionally fill {0}-style placeholders from
 * extra arguments with String.Format and append a localized line describing an exception. Ask
 * works the same way with the Question icon and returns the button the user pressed.
 */
using System;
using System.Windows.Forms;

namespace bradeto.app.chem.editor
{
	public sealed class Messages
	{
		private Messages()
		{
		}

		/// <summary>
		/// The "Error.Label" resource is a format string that takes the exception message as {0};
		/// if formatting throws, for instance because the label is null or malformed, the bare
		/// message is shown instead.
		/// </summary>
		private static string FormatException(Exception e)
		{
			string label = StringResources.Get("Error.Label");
			try {
				return String.Format(label, e.Message);
			}
			catch {
				return e.Message;
			}
		}

		private static void Show(MessageBoxIcon Icon, string Message)
		{
			string caption = GlobalStrings.ApplicationName;
			string text = StringResources.Get(Message);
			MessageBox.Show(text, caption, MessageBoxButtons.OK, Icon);
		}

		private static void Show(MessageBoxIcon Icon, string Message, Exception e)
		{
			string caption = GlobalStrings.ApplicationName;
			string text = StringResources.Get(Message) + "\n" + FormatException(e);
			MessageBox.Show(text, caption, MessageBoxButtons.OK, Icon);
		}

		private static void Show(MessageBoxIcon Icon, string Message, params object[] Params)
		{
			string caption = GlobalStrings.ApplicationName;
			string text = StringResources.Get(Message);
			text = String.Format(text, Params);
			MessageBox.Show(text, caption, MessageBoxButtons.OK, Icon);
		}

		private static void Show(MessageBoxIcon Icon, string Message, Exception e, params object[] Params)
		{
			string caption = GlobalStrings.ApplicationName;
			string text = StringResources.Get(Message);
			text = String.Format(text, Params) + "\n" + FormatException(e);
			MessageBox.Show(text, caption, MessageBoxButtons.OK, Icon);
		}

		public static void ShowError(string Message)
		{
			Show(MessageBoxIcon.Hand, Message);
		}

		public static void ShowError(string Message, Exception e)
		{
			Show(MessageBoxIcon.Hand, Message, e);
		}

		/// <summary>
		/// A call with exactly one Exception argument binds to the Exception overload instead of
		/// this one, because C# prefers a match without params expansion.
		/// </summary>
		public static void ShowError(string Message, params object[] Params)
		{
			Show(MessageBoxIcon.Hand, Message, Params);
		}

		public static void ShowError(string Message, Exception e, params object[] Params)
		{
			Show(MessageBoxIcon.Hand, Message, e, Params);
		}

		public static void ShowWarning(string Message)
		{
			Show(MessageBoxIcon.Exclamation, Message);
		}

		public static void ShowWarning(string Message, Exception e)
		{
			Show(MessageBoxIcon.Exclamation, Message, e);
		}

		public static void ShowWarning(string Message, params object[] Params)
		{
			Show(MessageBoxIcon.Exclamation, Message, Params);
		}

		public static void ShowInfo(string Message)
		{
			Show(MessageBoxIcon.Asterisk, Message);
		}

		public static void ShowInfo(string Message, Exception e)
		{
			Show(MessageBoxIcon.Asterisk, Message, e);
		}

		public static void ShowInfo(string Message, params object[] Params)
		{
			Show(MessageBoxIcon.Asterisk, Message, Params);
		}

		public static DialogResult Ask(string Message, MessageBoxButtons Buttons)
		{
			string caption = GlobalStrings.ApplicationName;
			string text = StringResources.Get(Message);
			return MessageBox.Show(text, caption, Buttons, MessageBoxIcon.Question);
		}

		/// <summary>
		/// The formatted text is passed to Ask(string, MessageBoxButtons), which runs it through
		/// StringResources.Get a second time before showing it.
		/// </summary>
		public static DialogResult Ask(string Message, MessageBoxButtons Buttons, params object[] Params)
		{
			string text = StringResources.Get(Message);
			text = String.Format(text, Params);
			return Ask(text, Buttons);
		}
	}
}
