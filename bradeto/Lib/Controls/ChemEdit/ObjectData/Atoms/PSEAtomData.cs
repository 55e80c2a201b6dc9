using System;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Classes.Chem.Data.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Storing;

using ChemAtom = bradeto.Lib.Classes.Chem.Data.Atoms.Atom;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// A PSE atom
	/// </summary>
	/// <remarks>Used for drawing a single PSE atom.
	/// </remarks>
	/// <element cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.PSEAtomData"/>
	/// <element cref="bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.PSEAtom"/>
	[System.ComponentModel.DefaultProperty("Atom")] 
	public class PSEAtomData : AbstractPropAtomBaseData
	{

		/// <summary>
		/// The PSE atom reference type
		/// </summary>
		/// <remarks>
		/// </remarks>
		public class PSEAtom
		{
			/// <summary>
			/// 6 matches DefaultValue and the carbon test in IsHetero.
			/// </summary>
			private int pseIndex = 6;

			/// <summary>
			/// Constructs a PSE atom object.
			/// </summary>
			/// <remarks>
			/// </remarks>
			public PSEAtom()
			{
			}

			/// <summary>
			/// Constructs a PSE atom object with specifying the PSE index
			/// </summary>
			/// <param name="pseIndex">the index of the PSE element</param>
			/// <remarks>
			/// </remarks>
			public PSEAtom(int pseIndex)
			{
				this.PSEIndex = pseIndex;
			}

			/// <summary>
			/// Gets/sets the PSE index
			/// </summary>
			/// <value>Defaults to 6.</value>
			/// <remarks>
			/// </remarks>
			[System.ComponentModel.DefaultValue(6)]
			[System.ComponentModel.Description("The index in the PSE")] 
			[System.ComponentModel.Category("PSE")]
			public int PSEIndex
			{
				get
				{
					return this.pseIndex;
				}
				set
				{
					// There is no range check here. Changing the index does not raise
					// ObjectDataChanged on the owning PSEAtomData; only replacing Atom does.
					this.pseIndex = value;
				}
			}

			/// <summary>
			/// Gets the symbol of the PSE atom
			/// </summary>
			/// <value></value>
			/// <remarks>
			/// </remarks>
			[System.ComponentModel.Browsable(false)]
			public string AtomSymbol
			{
				get
				{
					return PSE.GetAtomSymbol(this.pseIndex);
				}
			}

			/// <summary>
			/// Gets a value indicating whether the objects are equal
			/// </summary>
			/// <param name="obj">object to compare with</param>
			/// <returns>true... the objects are equal
			/// <para>false... otherwise
			/// </para>
			/// </returns>
			/// <remarks>
			/// </remarks>
			public override bool Equals(object obj)
			{
				// Types must match exactly, so subclasses never compare equal.
				if (obj == null || obj.GetType() != GetType()) return false;
				PSEAtom a = obj as PSEAtom;
				return a.PSEIndex == this.PSEIndex;
			}

			/// <summary>
			/// Serves as a hash function for a particular type.
			/// </summary>
			/// <returns>A hash code for the instance.</returns>
			/// <remarks>
			/// </remarks>
			public override int GetHashCode()
			{
				// Uses only PSEIndex, the same field Equals compares.
				return this.PSEIndex.GetHashCode();
			}
		}

		private PSEAtom pseAtom = new PSEAtom();

		/// <summary>
		/// Constructs a PSE atom data object
		/// </summary>
		/// <remarks>
		/// </remarks>
		public PSEAtomData()
		{
		}

		/// <summary>
		/// Gets the atom type identifier
		/// </summary>
		/// <value></value>
		public override AtomTypes AtomType
		{
			get
			{
				return AtomTypes.PSEAtom;
			}
		}


		/// <summary>
		/// Gets/sets the PSEAtom object.
		/// </summary>
		/// <value></value>
		/// <remarks>
		/// </remarks>
		/// <seealso cref="PSEAtom"/>
		[System.ComponentModel.Description("The PSE atom")] 
		[System.ComponentModel.Category("Atom")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public PSEAtom Atom
		{
			get
			{
				return this.pseAtom;
			}
			set
			{
				this.pseAtom = value;
				// Only a replacement raises the event; editing Atom.PSEIndex in place does not.
				this.OnObjectDataChanged();
			}
		}

		internal override void Write(ObjectDataWriter output)
		{
			base.Write (output);
			output.WriteInt(this.Atom.PSEIndex);
		}

		internal override void Read(ObjectDataReader input)
		{
			base.Read (input);
			// Read creates a new PSEAtom rather than changing the current one, so holders of the
			// old instance keep their index.
			this.pseAtom = new PSEAtom(input.ReadInt());
			this.OnObjectDataChanged();
		}


		internal bool IsHetero
		{
			get 
			{
				// True when anything differs from a plain carbon with all default settings: index
				// 6, valence -1, no charge, isotope or radical, default query counts, and no
				// flags.
				return  this.Atom.PSEIndex != 6 ||
					this.Isotope != 0 ||
					this.NoImplicitH ||
					this.Charge != 0 ||
					this.RadicalType != RadicalTypes.None ||
					this.Valence != -1 ||
					this.RingBondCount != RingBondCounts.Default ||
					this.SubstitutionCount != SubstitutionCounts.Default ||
					this.Unsaturated ||
					this.InvRetConfig != InvRetConfigs.None ||
					this.ExactChange;
			}
		}

		private ChemAtom.RadicalTypes ConvertRadicalType(RadicalTypes radicalType)
		{
			RadicalTypes c = radicalType;
			switch (c)
			{
				case RadicalTypes.Singlet:
					return ChemAtom.RadicalTypes.Singlet;

				case RadicalTypes.Doublet:
					return ChemAtom.RadicalTypes.Doublet;

				case RadicalTypes.Triplet:
					return ChemAtom.RadicalTypes.Triplet;

				case RadicalTypes.None:
				// Unknown values also map to None.
				default:
					return ChemAtom.RadicalTypes.None;
			}
		}

		internal int HydrogenCount
		{
			get
			{
				// NoImplicitH forces zero only under the AccordDraw style. Other styles still
				// compute a count.
				if (EditorStyle.Current.Style == EditorStyles.AccordDraw && this.NoImplicitH) return 0;

				if (this.Valence != -1) 
				{
					// With an explicit valence, the count is valence minus bonded valence, floored
					// at 0. Valence 4 with bonds 3 gives 1; with bonds 5 it gives 0.
					int h = this.Valence - this.ConnectedBondValence;
					if (h < 0) h = 0;

					return h;
				}

				int pseIndex = this.Atom.PSEIndex;
				// An index of 0 or below always yields no hydrogens.
				if (pseIndex > 0) 
				{
					return PSE.GetHydrogenCount(pseIndex, this.ConnectedBondValence, this.Charge, this.ConvertRadicalType(this.RadicalType));
				}
								
				return 0;
			}
		}
      
		internal override bool ContentEquals(AbstractObjectData obj)
		{
			if (!base.ContentEquals (obj)) return false;

			PSEAtomData p = (PSEAtomData)obj;
			// Beyond the base fields, only the PSE index is compared.
			return this.pseAtom.Equals(p.Atom);
		}


	}
}
