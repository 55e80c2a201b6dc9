using System;

namespace bradeto.Lib.Classes.Chem.Data.Atoms
{
	/// <summary>
	/// Special atom used at queries
	/// </summary>
	public class QueryAtom : Atom
	{
		/// <summary>
		/// Query atom types
		/// </summary>
		public enum Types 
		{
			/// <summary>Any atom but hydrogen</summary>
			AnyButH,
			/// <summary>Any atom but hydrogen and carbon</summary>
			AnyButHC,
			/// <summary>A halogen atom</summary>
			Halogens,
			/// <summary>A metal atom</summary>
			Metals
		}
		/// <summary>
		/// Creates a new query atom
		/// </summary>
		public QueryAtom()
		{
			atomType = AtomTypes.QueryAtom;
			// A new query atom defaults to AnyButHC, so ToString returns "Q" until Type is
			// changed.
			type = Types.AnyButHC;
		}
		/// <summary>
		/// Type of the query atom
		/// </summary>
		public Types Type
		{
			get {return this.type;}
			set {this.type=value;}
		}
		/// <summary>
		/// Query string of the query atom
		/// </summary>
		/// <returns>The query atom as a string</returns>
		public override string ToString()
		{
			switch (this.type)
			{
				case Types.AnyButH:
					return "A";
				case Types.AnyButHC:
					return "Q";
				case Types.Halogens:
					return "X";
				case Types.Metals:
					return "M";
				// Only a value outside the four enum members reaches this branch, for example an
				// integer cast to Types. Callers then get null rather than a query letter.
				default: 
					return null;
			}
		}
		/// <summary>
		/// Does this query atom contain query features in a CTAB
		/// </summary>
		public override bool QueryFeaturesPresent 
		{
			get {return true;} // it is always a query atom!
		} 
		/// <summary>
		/// Clone for the QueryAtom object
		/// </summary>
		/// <returns>A cloned QueryAtom</returns>
		public override object Clone()
		{
			// The cast needs base.Clone to build an object of the runtime type. If it builds a
			// plain Atom, this line throws InvalidCastException.
			QueryAtom queryAtom = (QueryAtom) base.Clone();
			queryAtom.type = this.type;
			return queryAtom;
		}
		#region internal members
		internal Types type;
		#endregion
	}
}
