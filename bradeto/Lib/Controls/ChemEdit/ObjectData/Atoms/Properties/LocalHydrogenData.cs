/*
 * Per-atom counts of explicitly attached hydrogen, deuterium and tritium, shown as an expandable
 * property group. Every change, whether through a setter, Assign or Read, raises the
 * object-data-changed notification for the parent item. Write and Read persist the three counts in
 * a fixed order. Equals and GetHashCode compare by the counts alone.
 */
using System;
using System.ComponentModel;

using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.Properties
{
	[DefaultProperty("HydrogenCount")]
	[TypeConverter (typeof (ExpandableObjectConverter))]
	public class LocalHydrogenData : AbstractObjectProperty
	{
		#region construction
		public LocalHydrogenData(AbstractObjectData ParentItem) : base (ParentItem)
		{
		}
		#endregion


		#region variables
		private int localHydrogenCount = 0;
		private int localDeuteriumCount = 0;
		private int localTritiumCount = 0;
		#endregion

		#region properties
		[ValueRange (0, 255)]
		public int LocalHydrogenCount
		{
			set
			{
				// A value above 255 throws before the field changes, so a rejected value raises no
				// notification.
				if (value > 255) throw (new ArgumentOutOfRangeException ());
				this.localHydrogenCount = value;
				this.OnObjectDataChanged (new ObjectDataChangedEventArgs (this.ParentDataItem));
			}
			get
			{
				return this.localHydrogenCount;
			}
		}

		[ValueRange (0, 255)]
		public int LocalDeuteriumCount
		{
			set
			{
				if (value > 255) throw (new ArgumentOutOfRangeException ());
				this.localDeuteriumCount = value;
				this.OnObjectDataChanged (new ObjectDataChangedEventArgs (this.ParentDataItem));
			}
			get
			{
				return this.localDeuteriumCount;
			}
		}

		[ValueRange (0, 255)]
		public int LocalTritiumCount
		{
			set
			{
				if (value > 255) throw (new ArgumentOutOfRangeException ());
				this.localTritiumCount = value;
				this.OnObjectDataChanged (new ObjectDataChangedEventArgs (this.ParentDataItem));
			}
			get
			{
				return this.localTritiumCount;
			}
		}

		/// <summary>
		/// The sum of all three isotopes, e.g. 2 H + 1 D + 0 T gives 3. It is hidden from the
		/// property grid.
		/// </summary>
		[Browsable (false)]	
		internal int TotalCount { get { return this.LocalHydrogenCount + this.LocalDeuteriumCount + this.LocalTritiumCount; } }
		
		#endregion

		#region methods

		/// <summary>
		/// Null or another property type is ignored with no notification. Fields are copied
		/// directly, so one change event fires instead of three.
		/// </summary>
		public override void Assign(AbstractObjectProperty Source)
		{
			if (Source == null) return;
			if (!(Source is LocalHydrogenData)) return;
			LocalHydrogenData sourceD = (LocalHydrogenData)Source;
			this.localHydrogenCount = sourceD.localHydrogenCount;
			this.localDeuteriumCount = sourceD.localDeuteriumCount;
			this.localTritiumCount = sourceD.localTritiumCount;

			this.OnObjectDataChanged (new ObjectDataChangedEventArgs (this.ParentDataItem));
		}

		/// <summary>
		/// The order hydrogen, deuterium, tritium must match Read.
		/// </summary>
		internal override void Write (ObjectDataWriter output)
		{
			output.WriteInt (this.localHydrogenCount);
			output.WriteInt (this.localDeuteriumCount);
			output.WriteInt (this.localTritiumCount);
		}

		/// <summary>
		/// Reads back in Write's order and bypasses the setters, so one notification fires after
		/// all three are set.
		/// </summary>
		internal override void Read(ObjectDataReader input)
		{
			this.localHydrogenCount = input.ReadInt ();
			this.localDeuteriumCount = input.ReadInt ();
			this.localTritiumCount = input.ReadInt ();
			this.OnObjectDataChanged (new ObjectDataChangedEventArgs (this.ParentDataItem));
		}

        /// <summary>
        /// Compares the three counts. obj must not be null; Equals ensures this before calling.
        /// </summary>
        internal bool ContentEquals(LocalHydrogenData obj)
        {
            return
                localHydrogenCount.Equals(obj.localHydrogenCount) &&
                localDeuteriumCount.Equals(obj.localDeuteriumCount) &&
                localTritiumCount.Equals(obj.localTritiumCount);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (!(obj is LocalHydrogenData))
                return false;

            return ContentEquals((LocalHydrogenData)obj);
        }

        /// <summary>
        /// Sums the counts' hashes, so equal objects hash alike. Swapped counts such as (1,0,0) and
        /// (0,1,0) collide, which hashing permits.
        /// </summary>
        public override int GetHashCode()
        {
            return
                localHydrogenCount.GetHashCode() +
                localDeuteriumCount.GetHashCode() +
                localTritiumCount.GetHashCode();
        }
    
    #endregion

  }
}
