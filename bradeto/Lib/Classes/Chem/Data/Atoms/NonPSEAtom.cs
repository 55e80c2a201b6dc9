namespace bradeto.Lib.Classes.Chem.Data.Atoms
{
    /// <summary>
    /// The atom type for non PSE atoms. Can be used to store atoms that do not exist in the PSE.
    /// </summary>
    public class NonPSEAtom : Atom
    {
        /// <summary>
        /// Set directly by the constructor and by Clone, which skips the PSE check in the Symbol
        /// setter.
        /// </summary>
        internal string symbol;

        public NonPSEAtom()
        {
            // The default symbol is assigned to the field, not through Symbol, so it is never run
            // through PSE.GetPSEIndex.
            symbol = "Ukw";

            atomType = AtomTypes.NonPSEAtom;
        }

        /// <summary>
        /// Gets or sets the atom symbol.
        /// </summary>
        public string Symbol
        {
            get
            {
                return symbol;
            }
            set
            {
                // Any symbol for which PSE.GetPSEIndex returns a non-zero index is rejected. Null
                // is accepted and skips the lookup.
                if (value != null && PSE.GetPSEIndex(value) != 0)
                    throw new System.ArgumentException("Symbol must not exist in the PSE", "value");

                symbol = value;
            }
        }

        /// <summary>
        /// Gets a string representation of this instance give the current settings.
        /// </summary>
        /// <returns>A string representation of this instance.</returns>
        public override string ToString()
        {
            return symbol;
        }

        /// <summary>
        /// Gets the hydrogen count.
        /// </summary>
        public override int? HydrogenCount
        {
            get
            {
                return
                    base.HydrogenCount == null ?
                    PSE.GetSpecialHydrogenCount(symbol, BondCount, Charge, RadicalType) :          // We cannot calculate the hydrogen count in this case.
                    base.HydrogenCount;
            }
        }

        /// <summary>
        /// Gets the mass.
        /// </summary>
        public override double Mass
        {
            get
            {
                return
                    base.Mass == 0 ?
                    PSE.GetSpecialMass(symbol) :            // We cannot calculate the mass in this case.
                    base.Mass;
            }
        }

        public override object Clone()
        {
            NonPSEAtom atom = (NonPSEAtom)base.Clone();

            atom.symbol = symbol;

            return atom;
        }
    }
}
