using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// Contains all data for an atom list.
	/// </summary>
	[DefaultProperty("Members")]
	public class AtomListData : AbstractAtomBaseData
	{
		#region Constructors

		#region AtomListData
		/// <summary>
		/// default constructor of AtomListData
		/// </summary>
		public AtomListData() : base()
		{
		}
		#endregion

		#endregion

		#region Members

		#region AtomType

		/// <summary>
		/// Gets the atom type of the <c>AbstractAtomBaseData</c> object
		/// </summary>
		public override AtomTypes AtomType
		{
			get {return AtomTypes.AtomList;}
		}
		#endregion
		
		#region AtomListType

		private AtomListTypes atomListType;
		/// <summary>
		/// Gets or sets the <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomListTypes" /> value that indicates the type of the atom list.
		/// </summary>
		/// <value>One of the <see cref="bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomListTypes" /> values that indicates the type of the atom list.</value>
		[Category("Atom list"),
		Description("The atom list type."),
		DefaultValue(AtomListTypes.NormalList)]    
		public AtomListTypes AtomListType
		{
			get {return this.atomListType;}
			set 
          {
              this.atomListType = value;
              OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
          }
		}
		#endregion

    #region Members

    /// <summary>
    /// The default list holds the single member 6. The constructor also puts 6 into an empty list,
    /// so a list is never empty.
    /// </summary>
    private AtomListMembers members = new AtomListMembers( new int[] { 6 } ); 

    /// <summary>
    /// This represents the atom list membership
    /// </summary>
    [
        Category ( "Atom list" ),
		Description ( "The members of the atom list." ),
		RefreshProperties(RefreshProperties.All),
	]
    public AtomListMembers Members
    {
        get
        {
            return this.members;
        }
        set
        {
            this.members = value;
            OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
        }
    }

      #endregion

    #endregion

    #region Methods


    #region Write
    /// <summary>
    /// write this <c>AbstractObjectData</c> object
    /// </summary>
    /// <param name="output"><c>ObjectDataWriter</c> object to write onto</param>
    internal override void Write(ObjectDataWriter output)
    {
        base.Write(output);
        // Stream order is base fields, list type as int, member count, then each member. Read must
        // consume them in exactly this order.
        output.WriteInt((int)this.AtomListType);
        
        // Members returns a fresh copy, so writing never touches the stored list.
        int[] members = this.Members.Members;
        
        output.WriteInt(members.Length);

        // WRITE all of the member atom numbers...
        foreach (int member in members)
            output.WriteInt(member);

    }
    #endregion
		
    #region Read
    /// <summary>
    /// read this <c>AbstractObjectData</c> object
    /// </summary>
    /// <param name="input"><c>ObjectDataReader</c> object to read from</param>
    internal override void Read(ObjectDataReader input)
    {
        base.Read(input);
        // Assigning through the properties raises ObjectDataChanged for the type and again for the
        // members.
        this.AtomListType = (AtomListTypes)input.ReadInt();
        int howMany = input.ReadInt();

        // READ all members...
        int[] members = new int[howMany];
        for (int i = 0; i < howMany; i++)
            members[i] = input.ReadInt();

        // A stored count of zero reads back as the list {6}, because the constructor replaces
        // empty input.
        this.Members = new AtomListMembers( members );
    }
		#endregion

    #region ContentEquals

    /// <summary>
    /// performs a comparison of the content of two atom list representations in the object model
    /// </summary>
    /// <param name="obj">
    /// atom list representation in the object model to compare with this.
    /// </param>
    /// <returns>
    /// true if content is equal
    /// </returns>
    internal override bool ContentEquals(AbstractObjectData obj)
        {
            if (!base.ContentEquals(obj))
                return false;
            else
            {
                // obj must be an AtomListData by this point, or the cast throws
                // InvalidCastException.
                AtomListData data = (AtomListData)obj;

                // Member order is ignored but duplicates count, so {6,7} equals {7,6} but not
                // {6,6,7}.
                return ((this.AtomListType.Equals(data.AtomListType)) && (this.members.Equals( data.Members )));
            }
        }

        #endregion


    #region class AtomListMembers
    /// <summary>
    /// Holds the atom numbers that are members of an atom list
    /// </summary>
    public class AtomListMembers
    {
        private System.Collections.ArrayList members;
        /// <summary>
        /// members must not be null. The ArrayList copies the array, so later changes to the
        /// caller's array do not reach the list.
        /// </summary>
        public AtomListMembers( int[] members )
        {
            if ( members.Length == 0 )
            {
                this.members = new System.Collections.ArrayList();
                this.members.Add( 6 );
            }else
                this.members = new System.Collections.ArrayList ( members );
        }


        public int[] Members
        {
            get
            {
                // Each call returns a new array, so callers may sort or change it freely.
                int[] arrayMembers = new int[ members.Count ];
                members.CopyTo( arrayMembers );
                return arrayMembers;
            }
        }


        /// <summary>
        /// Performs data comparison...
        /// </summary>
        public override bool Equals( object obj )
        {
            // Types must match exactly, so an instance of a subclass never equals this type.
            if ( null == obj || obj.GetType() != this.GetType() )
                return false;

            AtomListMembers other = ( AtomListMembers )obj;
            int[] leftData = this.Members;
            int[] rightData = other.Members;

            // Eassssiest compare is to compare the lenth first...
            if ( leftData.Length != rightData.Length )
                return false;

            // Sorting the copies makes the comparison order-independent and leaves the stored
            // order unchanged.
            System.Array.Sort( leftData );
            System.Array.Sort( rightData );

            // compare all the data in the array...
            for( int i = 0; i < leftData.Length; i++ )
            {
                if ( leftData[ i ] != rightData[ i ] )
                    return false;
            }

            // If we reach this, we are guaranteed to have equal data...
            return true;
        }

        public override int GetHashCode()
        {
            // XOR ignores order, which keeps the hash consistent with Equals. For example, {6,7}
            // gives 2^6^7 = 3, and {7,6} gives the same.
            int hash = members.Count;
            foreach ( int key in members )
                hash ^= key;

            return hash;
        }
    }
    #endregion


    #endregion
	}
}
