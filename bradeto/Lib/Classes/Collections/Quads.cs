/*
 * Quad bundles four untyped, serializable references; the parameterless constructor leaves all
 * four null.
 */
using System;
namespace bradeto.Lib.Classes.Collections
{
	[Serializable]
	public class Quad
	{
		public object first;
		public object second;
		public object third;
		public object fourth;
		public Quad() : this(null, null, null, null)
		{
		}
		public Quad(object first, object second, object third, object fourth)
		{
			this.first = first;
			this.second = second;
			this.third = third;
			this.fourth = fourth;
		}
	}
}
