using System;

namespace bradeto.Lib.Classes.Chem.Data.Bonds
{
	/// <summary>
	/// Base class for handling bond data.
	/// For high performance purposes the bond members are  declared as internal and not
	/// as private.
	/// </summary>
	public class Bond : ICloneable
	{
		/// <summary>
		/// Bond types
		/// </summary>
		public enum BondTypes 
		{
			/// <summary>Single bond</summary>
			Single, 
			/// <summary>Double bond</summary>
			Double, 
			/// <summary>Triple bond</summary>
			Triple, 
			/// <summary>Aromatic bond</summary>
			Aromatic,
			/// <summary>Single or double bond</summary>
			SingleOrDouble,
			/// <summary>Single or aromatic bond</summary>
			SingleOrAromatic,
			/// <summary>Double or aromatic bond</summary>
			DoubleOrAromatic,
			/// <summary>Any bond</summary>
			Any
		}
		/// <summary>
		/// Stereo configurations
		/// </summary>
		public enum StereoConfigurations 
		{
			/// <summary>No stereo configuration</summary>
			None, 
			/// <summary>Up</summary>
			Up, 
			/// <summary>Either up or down</summary>
			Either, 
			/// <summary>Down</summary>
			Down, 
			/// <summary>Cis trans configuration</summary>
			CisTrans
		}
		/// <summary>
		/// Bond topologies for query structures
		/// </summary>
		public enum BondTopologies
		{
			/// <summary>Either or both topologies</summary>
			Either,
			/// <summary>Ring bond only</summary>
			Ring, 
			/// <summary>Chain bond only</summary>
			Chain
		}
		/// <summary>
		/// Reacting center statuses
		/// </summary>
		public enum ReactingCenterStatuses
		{
			/// <summary>Not the reaction center</summary>
			NotCenter,
			/// <summary>Unmarked</summary>
			Unmarked, 
			/// <summary>Center</summary>
			Center, 
			/// <summary>No changes</summary>
			NoChange,
			/// <summary>Bond made or broken</summary>
			BondMadeBroken,
			/// <summary>Bond order changes</summary>
			BondOrderChanges,
			/// <summary>Bond made or broken and its order changes</summary>
			BondMadeBrokenAndOrderChanges,
			/// <summary>It is a center and a bond is made or broken</summary>
			CenterAndBondMadeBroken,
			/// <summary>It is a center and the bond order changes </summary>
			CenterAndBondOrderChanges,
			/// <summary>It is a center and a bond is made or broken and the bond order changes</summary>
			CenterBondMadeBrokenAndOrderChanges
		}
		/// <summary>
		/// Stereo boxes
		/// </summary>
		public enum StereoBoxes
		{
			/// <summary>Ignore box</summary>
			Ignore,
			/// <summary>Consider box</summary>
			Consider
		}
		/// <summary>
		/// Creates a new Bond object
		/// </summary>
		public Bond()
		{
			// The atom and bond IDs start at -1, which means none has been assigned yet. ID,
			// FirstAtom and SecondAtom have no setters, so these values can only be set through
			// the internal fields.
			this.bondTopology = BondTopologies.Either;
			this.bondType = BondTypes.Single;
			this.firstAtom = -1;
			this.id = -1;
			this.reactingCenterStatus = ReactingCenterStatuses.Unmarked;
			this.secondAtom = -1;
			this.stereoBox = StereoBoxes.Ignore;
			this.stereoConfiguration = StereoConfigurations.None;
		}
		/// <summary>
		/// The unique ID of the bond in the contable resides in.
		/// </summary>
		public int ID
		{
			get {return this.id;}
		} 
		/// <summary>
		/// ID of the first atom of the bond.
		/// </summary>
		public int FirstAtom
		{
			get {return this.firstAtom;}
		} 
		/// <summary>
		/// ID of the second atom of the bond.
		/// </summary>
		public int SecondAtom
		{
			get {return this.secondAtom;}
		} 
		/// <summary>
		/// Bond type
		/// </summary>
		public BondTypes BondType
		{
			get {return this.bondType;}
			set {this.bondType=value;}
		} 
		/// <summary>
		/// Stereo configuration
		/// </summary>
		public StereoConfigurations StereoConfiguration
		{
			get {return this.stereoConfiguration;}
			set 
			{
				// The allowed values depend on the bond type at the time of the call, so set
				// BondType before StereoConfiguration. Changing BondType later neither rechecks
				// nor resets a stored configuration.
				if (this.bondType == BondTypes.Single)
				{
					// A single bond accepts None, Up, Either and Down. CisTrans throws
					// ArgumentException and leaves the old value unchanged.
					switch (value)
					{
						case StereoConfigurations.None:
						case StereoConfigurations.Up:
						case StereoConfigurations.Either:
						case StereoConfigurations.Down:	
							this.stereoConfiguration = value;
							break;
						default:
							throw new ArgumentException("Stereo configuration not allowed at this type of bond.", "value");
					}
				}
				else if (this.bondType == BondTypes.Double)
				{
					// A double bond accepts only None and CisTrans.
					switch (value)
					{
						case StereoConfigurations.None:
						case StereoConfigurations.CisTrans:	
							this.stereoConfiguration = value;
							break;
						default:
							throw new ArgumentException("Stereo configuration not allowed at this type of bond.", "value");
					}
				}
				else if (value != StereoConfigurations.None)
				{
					throw new ArgumentException("No stereo configuration allowed at this type of bond.", "value");
				}
			}
		} 
		/// <summary>
		/// Bond topology
		/// </summary>
		public BondTopologies BondTopology
		{
			get {return this.bondTopology;}
			set {this.bondTopology=value;}
		} 
		/// <summary>
		/// Sattus of the reaction center
		/// </summary>
		public ReactingCenterStatuses ReactingCenterStatus
		{
			get {return this.reactingCenterStatus;}
			set {this.reactingCenterStatus=value;}
		}
		/// <summary>
		/// Stereo box
		/// </summary>
		public StereoBoxes StereoBox
		{
			get {return this.stereoBox;}
			set {this.stereoBox=value;}
		}
		/// <summary>
		/// Query features present at a CTAB of this bond?
		/// </summary>
		public virtual bool QueryFeaturesPresent
		{
			get 
			{
				// The five query bond types always count as query features. For Single, Double and
				// Triple, only a non-Either topology or a Consider stereo box makes this true.
				// Stereo configuration and reacting center status are never checked.
				switch (this.bondType)
				{
					case BondTypes.Aromatic:
					case BondTypes.SingleOrDouble:
					case BondTypes.SingleOrAromatic:
					case BondTypes.DoubleOrAromatic:
					case BondTypes.Any:
						return true;
					default:
						if (this.bondTopology != BondTopologies.Either) return true;
						if (this.stereoBox != StereoBoxes.Ignore) return true;
						return false;
				}
			}
		} 
		#region internal feature
		internal int id;
		internal int firstAtom;
		internal int secondAtom;
		internal BondTypes bondType;
		internal StereoConfigurations stereoConfiguration;
		internal BondTopologies bondTopology;
		internal ReactingCenterStatuses reactingCenterStatus;
		internal StereoBoxes stereoBox;
		#endregion
		#region protected members
		/// <summary>
		/// Copy the bond to the bond provided
        /// </summary>
        /// <param name="bond">The bond to use as a target for the copy</param>
        protected void CopyTo(Bond bond)
        {
            // Every field is copied, including the bond ID and both atom IDs, so the copy points
            // at the same atoms. A new field must be added here or clones will silently lose it.
            bond.bondTopology = this.bondTopology;
            bond.bondType = this.bondType;
            bond.firstAtom = this.firstAtom;
            bond.id = this.id;
            bond.reactingCenterStatus = this.reactingCenterStatus;
            bond.secondAtom = this.secondAtom;
            bond.stereoBox = this.stereoBox;
            bond.stereoConfiguration = this.stereoConfiguration;
        }
		#endregion
		#region public members
		/// <summary>
		/// Clone for the Bond object
		/// </summary>
		/// <returns>A cloned Bond</returns>
		public virtual object Clone()
		{			
            // This always creates a plain Bond. A subclass has to override Clone, for example by
            // using CopyTo, or its clones lose their runtime type.
            Bond bond = new Bond();
            CopyTo(bond);
            return bond;
		}
		#endregion       
    }
}
