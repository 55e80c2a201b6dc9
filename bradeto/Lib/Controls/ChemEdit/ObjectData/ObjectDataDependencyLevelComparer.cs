/*
 * Orders object data by ascending DependencyLevel through subtraction, so sorting with it places
 * lower-level objects before higher ones.
 */
using System.Collections.Generic;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData
{
	/// <summary>
	/// ObjectDataDependencyLevelComparer.
	/// </summary>
	internal class ObjectDataDependencyLevelComparer : IComparer<AbstractObjectData>
	{
		#region IComparer Members

		public int Compare(AbstractObjectData x, AbstractObjectData y)
		{
			return x.DependencyLevel - y.DependencyLevel;
		}

		#endregion
	}
}
