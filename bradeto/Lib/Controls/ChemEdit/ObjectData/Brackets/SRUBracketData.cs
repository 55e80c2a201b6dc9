using System;
using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
	/// <summary>
	/// <see cref="AbstractObjectData"/> for SRU <see cref="EditObjects.Brackets"/>.
	/// </summary>
	public class SRUBracketData : AbstractConnectableBracketData
	{
		#region Members
		/// <summary>
		/// Keep this initial value equal to the DefaultValue("n") on SRULabel, so the property
		/// grid's reset and default detection agree with a fresh instance.
		/// </summary>
		private string sruLabel = "n";
		#endregion

		/// <summary>
		/// Constructs a new <see cref="SRUBracketData"/> instance.
		/// </summary>
		public SRUBracketData() {}

		/// <summary>
		/// Gets the bracket type, which is <see cref="BracketTypes.SRU"/> for this class.
		/// </summary>
		/// <value></value>
		public override BracketTypes BracketType { get {return BracketTypes.SRU;} }

		/// <summary>
		/// Gets or sets the SRU label
		/// </summary>
		/// <value>The SRU label.</value>
		[Category("SRU"), Description("The SRU label."), DefaultValue("n")]
		public string SRULabel
		{
			get {return sruLabel;}
			set
			{
				sruLabel = value;
				// Raised on every assignment, even when the value is unchanged.
				OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}


		#region Storage
		#region Write
		/// <summary>
		/// Writes the <see cref="SRUBracketData"/>  instance to a stream.
		/// </summary>
        internal override void Write(ObjectDataWriter output)
		{
			// Base fields go first, then the label; Read must consume them in this same order.
			base.Write(output);
            output.WriteString(SRULabel);
		}
		#endregion

		#region Read
		/// <summary>
		/// Reads a <see cref="SRUBracketData"/> instance from a stream.
		/// </summary>
        internal override void Read(ObjectDataReader input)
		{
            base.Read(input);
            // Assigning through the property also raises ObjectDataChanged while loading.
            SRULabel = input.ReadString();
		}
		#endregion

		#region Other
		internal override bool ContentEquals(AbstractObjectData obj)
		{
			if (!base.ContentEquals(obj))
				return false;

			// The label comparison is ordinal and case-sensitive, and runs only after the base
			// content matches.
			return this.SRULabel.Equals(((SRUBracketData)obj).SRULabel);
		}
		#endregion
		#endregion
	}
}
