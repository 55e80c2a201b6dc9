namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
	using System;
	using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;

	/// <summary>
	/// Thrown when an invalid bracket is added to the <see cref="BracketContainer"/> instance
	/// </summary>
	internal class InvalidBracketException : Exception
	{
		/// <summary>
		/// The resource key for the message is kept separate from the exception text so that
		/// callers can look up a localised message.
		/// </summary>
		private string _MessageKey = string.Empty;

		/// <summary>
		/// Initializes a new instance of <see cref="InvalidBracketException"/>.
		/// </summary>
		/// <param name="MessageKey">Message resource key.</param>
		/// <param name="MessageText">Message text</param>
		internal InvalidBracketException(string MessageKey, string MessageText): base (MessageText)
		{
			// MessageText becomes Exception.Message, and the key is exposed only through
			// MessageKey.
			this._MessageKey = MessageKey;
		}
		internal string MessageKey
		{
			get
			{
				return this._MessageKey;
			}
		}
	}
}
