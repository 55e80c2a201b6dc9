using System;

namespace bradeto.Lib.Classes.Chem.Data.SGroups
{
	/// <summary>
	/// Component group
	/// </summary>
	/// <remarks>
	/// Only in 3000 ctab
	/// </remarks>
	public class ComponentSGroup: BracketedSGroup, System.ICloneable
	{
		/// <summary>
		/// Component number
		/// </summary>
		internal int componentNumber;

		/// <summary>
		/// Constructor
		/// </summary>
		internal ComponentSGroup()
		{
			// The starting value is 1, the lowest value the setter accepts.
			componentNumber = 1;
		}

		/// <summary>
		/// Component number
		/// </summary>
		public int ComponentNumber
		{
			get
			{
				return componentNumber;
			}
			set
			{
				if ( value < 1 )
				{
					throw new ArgumentOutOfRangeException( "value", value, "Number must be >= 1" );
				}

				componentNumber = value;
			}
		}

		/// <summary>
		/// Clone current object
		/// </summary>
		/// <returns>Copy</returns>
		#region ICloneable Members

		public override Object Clone()
		{
			// The cast requires the base clone to create a ComponentSGroup instance. Only the
			// component number is copied here.
			ComponentSGroup csg 	= (ComponentSGroup) base.Clone();
			csg.componentNumber 	= componentNumber;
			return csg;
		}

		#endregion
	}
}
