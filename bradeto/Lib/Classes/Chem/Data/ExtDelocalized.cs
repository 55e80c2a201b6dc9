/*
 * Pairs a link atom id with a collection of linked atom ids; the first constructor and Clone store
 * the result of cloning the given collection, while the id-only constructor starts with an empty
 * one.
 */
using System;
using bradeto.Lib.Classes.Collections;

namespace bradeto.Lib.Classes.Chem.Data
{
    namespace Extensions
    {
        public class ExtDelocalized : ICloneable
        {
            #region Fields
            internal int linkAtomId;
            internal IntCollection linkedAtomIds;
            #endregion Fields

            #region Constructors
            public ExtDelocalized(int linkId, IntCollection linkedIds)
            {
                linkAtomId = linkId;
                linkedAtomIds = (IntCollection)linkedIds.Clone();
            }
            public ExtDelocalized(int linkId)
            {
                linkAtomId = linkId;
                linkedAtomIds = new IntCollection();
            }
        #endregion Constructors

        #region Properties
        public int LinkAtomId
            { get { return linkAtomId; } }
        /// <summary>
        /// Returns the stored collection itself, not a clone, so callers can change it in place.
        /// </summary>
        public IntCollection LinkedAtomIds
            { get { return linkedAtomIds; } }
        #endregion Properties

        #region Methods
        public virtual object Clone()
            {
                // Goes through the first constructor, so the new instance holds its own
                // IntCollection.Clone result rather than this field.
                ExtDelocalized result
                    = new ExtDelocalized(this.linkAtomId, this.linkedAtomIds);
                return result;
            }
        #endregion Methods
        }
    }
}
