/*
 * Adds per-atom chemical and query settings to the base atom data: isotope, charge, radical,
 * valence, hydrogens, ring and substitution counts, unsaturation, inversion/retention, exact
 * change and the atom-atom mapping number. Every property setter stores its value and then raises
 * OnObjectDataChanged, even when the value is unchanged. The owned LocalHydrogenData is created
 * with this atom as its owner, and its change events are forwarded so edits to it look like edits
 * to the atom. Write and Read serialize the fields in one fixed order after the base data, and
 * ContentEquals compares the same set.
 */
using System;
using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.Properties;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms {
    public abstract class AbstractPropAtomBaseData : AbstractAtomBaseData {
        private int isotope;
        private LocalHydrogenData localHydrogenCount;
        private bool noImplicitH;
        private int charge;
        private RadicalTypes radicalType;
        /// <summary>
        /// Starts at -1, the marker for default valence, which matches the DefaultValue on Valence.
        /// All other fields start at their type defaults: zero, false or the first enum value.
        /// </summary>
        private int valence = -1;
        private RingBondCounts ringBondCount;
        private SubstitutionCounts substitutionCount;
        private bool unsaturated;
        private InvRetConfigs invRetConfig;
        private bool exactChange;
        private int atomAtomMappingNumber;

        /// <summary>
        /// Creates the hydrogen object before anything else, so LocalHydrogenCount is non-null from
        /// construction onward.
        /// </summary>
        protected AbstractPropAtomBaseData() {
            localHydrogenCount = new LocalHydrogenData(this);
            SetLocalHydrogenCountEvents();
        }

        /// <summary>
        /// Must run each time localHydrogenCount is replaced (constructor, setter, Read). Without
        /// it, changes to the new instance would not reach this atom's listeners.
        /// </summary>
        private void SetLocalHydrogenCountEvents() {
            localHydrogenCount.ObjectDataChanged += new ObjectDataChangedEventHandler(localHydrogenCount_ObjectDataChanged);
        }

        /// <summary>
        /// Re-raises the hydrogen object's event with the same arguments, so listeners see one
        /// change source.
        /// </summary>
        private void localHydrogenCount_ObjectDataChanged(object sender, ObjectDataChangedEventArgs e) {
            OnObjectDataChanged(e);
        }

        #region Properties

        [Category("Atom properties")]
        [Description("The isotope of the atom (0 for default).")]
        [ValueRange(0, Int32.MaxValue)]
        [DefaultValue(0)]
        public int Isotope {
            get {
                return isotope;
            }
            set {
                isotope = value;
                OnObjectDataChanged();
            }
        }

        [Category("Atom properties")]
        [Description("The count of manually specified hydrogens.")]
        [DefaultValue(typeof(LocalHydrogenData), "H: 0, D: 0, T: 0")]
        public LocalHydrogenData LocalHydrogenCount {
            get {
                return localHydrogenCount;
            }
            // Assigning null does not store null. It installs a fresh, empty LocalHydrogenData
            // owned by this atom, so the getter keeps returning an object.
            set {
                if (value == null) {
                    localHydrogenCount = new LocalHydrogenData(this);
                }
                else {
                    localHydrogenCount = value;
                }
                SetLocalHydrogenCountEvents();
                OnObjectDataChanged();
            }
        }

        [Category("Query atom properties")]
        [Description("Set to true if no implicit hydrogens are to be added")]
        [DefaultValue(false)]
        public bool NoImplicitH {
            get {
                return noImplicitH;
            }
            set {
                noImplicitH = value;
                OnObjectDataChanged();
            }
        }

        [Category("Atom properties")]
        [Description("Charge of the atom")]
        [ValueRange(-15, 15)]
        [DefaultValue(0)]
        public int Charge {
            get {
                return charge;
            }
            set {
                charge = value;
                OnObjectDataChanged();
            }
        }

        [Category("Atom properties")]
        [Description("Radical type of the atom.")]
        [DefaultValue(RadicalTypes.None)]
        public RadicalTypes RadicalType {
            get {
                return radicalType;
            }
            set {
                radicalType = value;
                OnObjectDataChanged();
            }
        }

        [Category("Atom properties")]
        [Description("The valence of the atom. -1 means default valence, otherwise as specified.")]
        [ValueRange(-1, 15)]
        [DefaultValue(-1)]
        public int Valence {
            get {
                return valence;
            }
            set {
                valence = value;
                OnObjectDataChanged();
            }
        }

        [Category("Query atom properties")]
        [Description("The query ring bond count")]
        [DefaultValue(RingBondCounts.Default)]
        public RingBondCounts RingBondCount {
            get {
                return ringBondCount;
            }
            set {
                ringBondCount = value;
                OnObjectDataChanged();
            }
        }

        [Category("Query atom properties")]
        [Description("Number of substitutions allowed.")]
        [DefaultValue(SubstitutionCounts.Default)]
        public SubstitutionCounts SubstitutionCount {
            get {
                return substitutionCount;
            }
            set {
                // Under the AccordDraw editor style, a value greater than SevenOrMore (compared by
                // underlying enum value) is dropped and the old value is kept. In any other style
                // every value is stored. The change event is raised in both cases.
                if (EditorStyle.Current.Style != EditorStyles.AccordDraw || value <= SubstitutionCounts.SevenOrMore) {
                    substitutionCount = value;
                }
                OnObjectDataChanged();
            }
        }

        [Category("Query atom properties")]
        [Description("True if the atom is to be unsaturated")]
        [DefaultValue(false)]
        public bool Unsaturated {
            get {
                return unsaturated;
            }
            set {
                unsaturated = value;
                OnObjectDataChanged();
            }
        }

        [Category("Query atom properties")]
        [Description("The inversion/retention configuration of the atom.")]
        [DefaultValue(InvRetConfigs.None)]
        [FilterCondition("!AccordDraw")]
        public InvRetConfigs InvRetConfig {
            get {
                return invRetConfig;
            }
            set {
                invRetConfig = value;
                OnObjectDataChanged();
            }
        }

        [Category("Query atom properties")]
        [Description("Exact change flag")]
        [DefaultValue(false)]
        [FilterCondition("!AccordDraw")]
        public bool ExactChange {
            get {
                return exactChange;
            }
            set {
                exactChange = value;
                OnObjectDataChanged();
            }
        }


        [Category("Atom-atom mapping number")]
        [Description("Atom-atom mapping number")]
        [DefaultValue(0)]
        public int AtomAtomMappingNumber {
            get {
                return atomAtomMappingNumber;
            }
            set {
                atomAtomMappingNumber = value;
                OnObjectDataChanged();
            }
        }

        #endregion

        /// <summary>
        /// Writes base data first, then each field in a fixed sequence, with enums written as their
        /// int values. Read consumes exactly this sequence, so adding, removing or reordering a
        /// field here requires the same change in Read.
        /// </summary>
        internal override void Write(ObjectDataWriter output) {
            base.Write(output);
            output.WriteInt(Isotope);
            output.WriteProperty(LocalHydrogenCount);
            output.WriteBool(NoImplicitH);
            output.WriteInt(Charge);
            output.WriteInt((int)RadicalType);
            output.WriteInt(Valence);
            output.WriteInt((int)RingBondCount);
            output.WriteInt((int)SubstitutionCount);
            output.WriteBool(Unsaturated);
            output.WriteInt((int)InvRetConfig);
            output.WriteBool(ExactChange);
            output.WriteInt(AtomAtomMappingNumber);
        }

        /// <summary>
        /// Assigns the backing fields directly instead of using the setters. This avoids one change
        /// event per field, and it also means the AccordDraw limit on SubstitutionCount is not
        /// applied to loaded values.
        /// </summary>
        internal override void Read(ObjectDataReader input) {
            base.Read(input);
            isotope = input.ReadInt();
            // ReadProperty receives this atom and returns the hydrogen object, which replaces the
            // one made by the constructor.
            localHydrogenCount = (LocalHydrogenData) input.ReadProperty(this);
            noImplicitH = input.ReadBool();
            charge = input.ReadInt();
            radicalType = (RadicalTypes)input.ReadInt();
            valence = input.ReadInt();
            ringBondCount = (RingBondCounts)input.ReadInt();
            substitutionCount = (SubstitutionCounts)input.ReadInt();
            unsaturated = input.ReadBool();
            invRetConfig = (InvRetConfigs)input.ReadInt();
            exactChange = input.ReadBool();
            atomAtomMappingNumber = input.ReadInt();
            // The replacement object has no subscription yet, so it must be hooked up before the
            // single change notification below is raised.
            SetLocalHydrogenCountEvents();
            OnObjectDataChanged();
        }

        /// <summary>
        /// Checks the base content first and returns false if it differs. The cast that follows
        /// throws if obj is not an AbstractPropAtomBaseData. Every property is compared, and the
        /// &amp;&amp; chain stops at the first difference.
        /// </summary>
        internal override bool ContentEquals(AbstractObjectData obj) {
            if (!base.ContentEquals(obj)) {
                return false;
            }
            AbstractPropAtomBaseData other = (AbstractPropAtomBaseData)obj;
            return (
                this.AtomAtomMappingNumber.Equals(other.AtomAtomMappingNumber) &&
                this.Charge.Equals(other.Charge) &&
                this.ExactChange.Equals(other.ExactChange) &&
                this.InvRetConfig.Equals(other.InvRetConfig) &&
                this.Isotope.Equals(other.Isotope) &&
                this.LocalHydrogenCount.Equals(other.LocalHydrogenCount) &&
                this.NoImplicitH.Equals(other.NoImplicitH) &&
                this.RadicalType.Equals(other.RadicalType) &&
                this.RingBondCount.Equals(other.RingBondCount) &&
                this.SubstitutionCount.Equals(other.SubstitutionCount) &&
                this.Unsaturated.Equals(other.Unsaturated) &&
                this.Valence.Equals(other.Valence)
            );
        }
    }
}
