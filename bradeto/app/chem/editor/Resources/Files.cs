/*
 * Looks up a resource string by ID; a missing or empty entry returns the ID itself, and a lookup
 * that throws returns null.
 */
using System;
using System.Resources;

namespace bradeto.app.chem.editor.Resources
{
	internal class Files
	{
		public static string Get(string ID)
		{
			string result = null;
			try {
				ResourceManager resources = new ResourceManager(typeof(Files));
				result = resources.GetString(ID);
				if (String.IsNullOrEmpty(result)) {
					result = ID;
				}
			}
			catch {
			}
			return result;
		}
	}
}
