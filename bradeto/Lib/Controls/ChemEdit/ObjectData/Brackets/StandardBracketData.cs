using System;
using System.ComponentModel;
using bradeto.Lib.Classes;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
	/// <summary>
	/// Class to manage the ObjectData specific to standard bracket property data
	/// </summary>
	public class StandardBracketData : AbstractBracketData
	{
// private fields
		private StandardBracketTypes  standardBracketType = StandardBracketTypes.Generic;

/// <summary>
/// Constructor
/// </summary>
		public StandardBracketData()
		{
		}

#region overrides
		/// <summary>
		/// the bracket type
		/// </summary>
		/// <remarks>		/// <see cref="AbstractBracketData"/> for overridden get.	/// </remarks>
		public override BracketTypes BracketType
		{
			get
			{
				// Each standard type is mapped by name to the BracketTypes member. A plain cast
				// between the two enums would pick another member, because their integer values
				// differ (Mer is 1 here, 3 in BracketTypes).
				switch (this.StandardBracketType)
				{
					case StandardBracketTypes.Monomer:
						return BracketTypes.Monomer;
					case StandardBracketTypes.Mer:
						return BracketTypes.Mer;
					case StandardBracketTypes.Mixture:
						return BracketTypes.Mixture;
					case StandardBracketTypes.Formulation:
						return BracketTypes.Formulation;
					case StandardBracketTypes.Generic:
						return BracketTypes.Generic;

					// A value outside the enum, such as an unknown integer read from storage,
					// falls back to Generic.
					default:
						return BracketTypes.Generic;
				}
			}
		}
#endregion //overrides

#region own properties

		/// <summary>
		/// The bracket type
		/// </summary>
		[Description("The bracket type")]
		[Category("Bracket type")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(StandardBracketTypes.Generic)]
		[Browsable(false)]
		public StandardBracketTypes StandardBracketType
		{
			get { return this.standardBracketType; }
			set
			{
				// The change event is raised on every assignment, even when the value does not
				// change.
				this.standardBracketType = value;
				OnObjectDataChanged(new ObjectDataChangedEventArgs(this)) ;
			}
		}

		#endregion //own properties

#region own methods

		/// <summary>
		/// ObjectData <--> StorageModel conversion
		/// </summary>
		/// <param name="output">target, the object to write to</param>
		internal override void Write(Storing.ObjectDataWriter output) 
		{
			base.Write(output) ;
			// The type is written after the base data, and Read must read in the same order.
			output.WriteInt((int) this.StandardBracketType);
		}
		
		/// <summary>
		/// ObjectData <--> StorageModel conversion
		/// </summary>
		/// <param name="input">source, the object to read from</param>
		internal override void Read(Storing.ObjectDataReader input) 
		{
			base.Read(input);
			// The cast accepts any integer. A value outside the enum is kept as it is, and
			// BracketType reports it as Generic.
			this.StandardBracketType = (StandardBracketTypes) input.ReadInt();
		}

		/// <summary>
		/// internal (used by AbstractControlDocument) comparison of two objects contents, NOT their references !
		/// </summary>
		internal override bool ContentEquals(AbstractObjectData obj)
		{	
			if (!base.ContentEquals(obj))
			{	return false;
			}
			// Once the base comparison passes, obj is taken to be a StandardBracketData. Any other
			// type throws InvalidCastException here.
			StandardBracketData comp = (StandardBracketData) obj ;

			return this.StandardBracketType.Equals(comp.StandardBracketType);
		}

#endregion //own methods

	}
}
