using bradeto.Lib.Classes.Chem.Data.SGroups;

namespace bradeto.Lib.Classes.Chem.Data.Builders.SGroups
{
    /// <summary>
    /// Acts as a common base class of all SGroupBuilder. Defines a common interface and offers some basic functionality.
    /// </summary>
    public abstract class SGroupBuilder
    {
        /// <summary>
        /// Created once in the constructor. Builders only fill this instance and never replace it.
        /// </summary>
        private SGroup sgroup;

        protected internal SGroupBuilder(SGroup.SGroupTypes type)
        {
            // Derived constructors validate the type only after this call has already created the
            // instance.
            sgroup = CreateInstance(type);
        }

        /// <summary>
        /// Gets the SGroup instance.
        /// </summary>
        public SGroup SGroup
        {
            get
            {
                return sgroup;
            }
        }

        /// <summary>
        /// Adds an atom to the group.
        /// </summary>
        /// <param name="atomID">The ID of the atom.</param>
        public virtual void AddAtom(int atomID)
        {
            // The atom ID is appended as given. Nothing here checks for duplicates or whether the
            // ID exists.
            sgroup.atoms.Add(atomID);
        }

        /// <summary>
        /// Adds a bond to the group that does cross the group bounery.
        /// </summary>
        /// <param name="bondID">The ID of the bond.</param>
        public virtual void AddCrossingBond(int bondID)
        {
            // Records bonds that cross the group boundary. They are kept apart from the group's
            // atom list.
            sgroup.xbonds.Add(bondID);
        }

        /// <summary>
        /// Creates the correct instance depending on the group type.
        /// </summary>
        /// <param name="type">The SGroupType.</param>
        /// <returns></returns>
        private SGroup CreateInstance(SGroup.SGroupTypes type)
        {
            SGroup sgroup = null;

            // Several types share one class. For example, Monomer and Mer both produce a
            // BracketedSGroup.
            switch (type)
            {
                case SGroup.SGroupTypes.Monomer:
                case SGroup.SGroupTypes.Mer:
                case SGroup.SGroupTypes.Mixture:
                case SGroup.SGroupTypes.Formulation:
                case SGroup.SGroupTypes.Generic:
                    sgroup = new BracketedSGroup();
                    break;

                case SGroup.SGroupTypes.Component:
                    sgroup = new ComponentSGroup();
                    break;

                case SGroup.SGroupTypes.Crosslink:
                case SGroup.SGroupTypes.Modification:
                case SGroup.SGroupTypes.Graft:
                case SGroup.SGroupTypes.Any:
                    sgroup = new ConnectivityBracketedSGroup();
                    break;

                case SGroup.SGroupTypes.Copolymer:
                    sgroup = new CopolymerSGroup();
                    break;

                case SGroup.SGroupTypes.SRU:
                    sgroup = new SRUSGroup();
                    break;

                case SGroup.SGroupTypes.Multiple:
                    sgroup = new MultipleSGroup();
                    break;

                case SGroup.SGroupTypes.Data:
                    sgroup = new DataSGroup();
                    break;

                case SGroup.SGroupTypes.Superatom:
                    sgroup = new SuperatomSGroup();
                    break;
            }

            // The type is stored after creation, so groups of the same class can still be told
            // apart by their type.
            sgroup.sgroupType = type;

            return sgroup;
        }
    }
}
