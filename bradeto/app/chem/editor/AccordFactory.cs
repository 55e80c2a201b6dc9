/*
 * Builds an IAccordInterface by finding the type bradeto.app.chem.editor.Accord by name at run
 * time and constructing it with the license string; any failure yields null.
 */
using System;

namespace bradeto.app.chem.editor
{
	public sealed class AccordFactory
	{
		private AccordFactory()
		{
		}

		public static IAccordInterface Create(string License)
		{
			Type accordType = Type.GetType("bradeto.app.chem.editor.Accord");
			if (accordType == null) {
				return null;
			}
			object[] args = new object[] { License };
			IAccordInterface result;
			try {
				object instance = Activator.CreateInstance(accordType, args, null);
				result = (IAccordInterface)instance;
			}
			catch {
				result = null;
			}
			return result;
		}
	}
}
