/*
 * Represents a lone pair as an atom whose type is fixed to LonePair and which stores and compares
 * nothing beyond the base atom data.
 */
using System;
using System.ComponentModel;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Storing;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
  /// <summary>
  /// Data associated with a Lone Pair
  /// </summary>
  [DefaultProperty ("AtomType")]
  public class LonePairAtomData : AbstractAtomBaseData
  {

    #region Construction

    /// <summary>
    /// Create
    /// </summary>
    public LonePairAtomData () { }

    #endregion

    #region Defered Properties

    ///<summary>
    ///Type of atom
    /// </summary>
    public override AtomTypes AtomType
    {
      get
      {
        // The type is a constant, so every instance reports LonePair regardless of the state held
        // by the base.
        return AtomTypes.LonePair;
      }
    }

    #endregion

    #region Storing

    /// <summary>
    /// This type adds no fields, so writing defers entirely to the base and Read mirrors it.
    /// </summary>
    internal override void Write (ObjectDataWriter output)
    {
      base.Write (output);
    }

    internal override void Read (ObjectDataReader input)
    {
      base.Read (input);
    }

    #endregion

    #region Content equality

    /// <summary>
    /// Equality rests on the base comparison alone, since this type keeps no state of its own.
    /// </summary>
    internal override bool ContentEquals (AbstractObjectData obj)
    {
      if (!base.ContentEquals (obj)) { return false; }
      return true;
    }

    #endregion
  }
}
