namespace bradeto.Lib.Classes.Windows {
	/// <summary>
	/// Constants of the Windows API.
	/// </summary>
	public static class WinAPIConstants {
		#region Window messages

		/// <summary>Copies the current selection of an edit control to the clipboard.</summary>
		public const int WM_COPY = 0x0301;
		/// <summary>Pastes the clipboard contents into an edit control.</summary>
		public const int WM_PASTE = 0x0302;
		/// <summary>Undoes the last operation of an edit control.</summary>
		public const int WM_UNDO = 0x0304;

		#endregion
	}
}
