/*
 * Holds the data of a query atom: the shared atom properties from the base class plus one query
 * atom type. It always reports its atom type as QueryAtom. It writes and reads the query type
 * after the base fields. ContentEquals compares the query type only after the base comparison
 * passes.
 */
using System;
using System.ComponentModel;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.Visualization;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
	{
	[DefaultProperty("QueryAtomType")]
	public class QueryAtomData : AbstractPropAtomBaseData
		{
		private QueryAtomTypes queryAtomType=0;
		public QueryAtomData() : base()
			{
			}

		public override AtomTypes AtomType
			{
			get
				{
				return AtomTypes.QueryAtom;
				}
			}

		[Category("Atom symbol")]
		[DefaultValue(QueryAtomTypes.AnyButHC)]
		[Description("The query atom type.")]
		public QueryAtomTypes QueryAtomType
			{
			get
				{
				return queryAtomType;
				}
			// In ISIS editor style, any value above zero is ignored and the previous type is kept.
			// The change event fires in both cases.
			set
				{
				// Do not allow a wildfcard in ISIS mode (currently not stored)
				if(EditorStyle.Current.Style != EditorStyles.ISIS || value <= 0)
					queryAtomType=value;

				OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
				}
			}

		internal override void Write(ObjectDataWriter output)
			{
			base.Write (output);

			output.WriteInt((int)QueryAtomType);
			}
		internal override void Read(ObjectDataReader input)
			{
			base.Read (input);

			// This goes through the property setter, so the ISIS-style filter also applies to
			// loaded values. It must come after base.Read to match the order used in Write.
			QueryAtomType=(QueryAtomTypes)input.ReadInt();
			}
		internal override bool ContentEquals(AbstractObjectData obj)
			{
			if(!base.ContentEquals (obj))
				return false;
			
			QueryAtomData qad=(QueryAtomData)obj;

			return QueryAtomType.Equals(qad.QueryAtomType);
			}
		}
	}
