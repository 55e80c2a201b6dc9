using System;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// The dialogs' texts: a string resource, or the given English text while there is none.
	/// </summary>
	internal static class DialogTexts
	{
		internal static string Get(string ID, string Default)
		{
			string text = StringResources.Get(ID);
			// An empty text, or the ID itself returned, counts as missing.
			if (String.IsNullOrEmpty(text) || text.Equals(ID))
				return Default;
			return text;
		}
	}
}
