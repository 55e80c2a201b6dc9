using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Classes.Chem.Data.Bonds;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// An RGroup atom.
	/// </summary>
	/// <remarks>Used for drawing an RGroup atom.
	/// </remarks>
	/// <element cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.RGroupAtomData"/>
	/// <element cref="bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.RGroup"/>
	[System.ComponentModel.DefaultProperty("RGroupNumber")] 
	public class RGroupAtomData : AbstractAtomBaseData
	{
		/// <summary>
		/// The default of 1 is the low end of the 1 to 32 ValueRange.
		/// </summary>
		private int rgroupNumber = 1;

		/// <summary>
		/// Constructs a standard RGroup atom data
		/// </summary>
		/// <remarks>
		/// </remarks>
		public RGroupAtomData()
		{
		}

		/// <summary>
		/// Gets the atom type enumeration item
		/// </summary>
		/// <value></value>
		public override AtomTypes AtomType
		{
			get
			{
				return AtomTypes.RGroup;
			}
		}


		/// <summary>
		/// Gets/sets RGroup number of the atom
		/// </summary>
		/// <value>Defaults to 1
		/// </value>
		/// <remarks>
		/// </remarks>
		[System.ComponentModel.Category("RGroup")]
		[System.ComponentModel.DefaultValue(1)]
		[ValueRange(1, 32)]
		[System.ComponentModel.Description("The RGroup number in the range from 1 to 32.")] 
		public int RGroupNumber
		{
			get
			{
				return this.rgroupNumber;
			}
			set
			{
				// No range check is made here, so a value outside 1 to 32 is stored as given.
				this.rgroupNumber = value;
				this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		internal override void Write(ObjectDataWriter output)
		{
			base.Write (output);

			// Written after the base fields; Read takes it in the same position.
			output.WriteInt(this.RGroupNumber);
		}

		internal override void Read(ObjectDataReader input)
		{
			base.Read (input);
			
			// Assigned through the setter, so reading raises ObjectDataChanged.
			this.RGroupNumber = input.ReadInt();
		}

		internal override bool ContentEquals(AbstractObjectData obj)
		{
			if (!base.ContentEquals (obj)) return false;

			RGroupAtomData r = (RGroupAtomData)obj;
			return r.RGroupNumber == this.RGroupNumber;
		}
	}
}
