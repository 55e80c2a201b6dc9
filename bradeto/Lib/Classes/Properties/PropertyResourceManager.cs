using System;
using System.Resources;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// The resources (texts for the property grid) of a type, in the current UI culture.
	/// A text the type has no resource for is null.
	/// </summary>
	public class PropertyResourceManager : ResourceManager
	{
		public PropertyResourceManager(Type resourceSource) : base(resourceSource)
		{
		}

		/// <summary>
		/// Returns null instead of throwing when no resource file exists for the type in the
		/// current UI culture or any fallback culture.
		/// </summary>
		public override string GetString(string name)
		{
			try
			{
				return base.GetString(name);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
	}
}
