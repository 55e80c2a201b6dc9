/*
 * Holds the fixed lower camel-case string tokens used by the AccordXML data-transfer code, grouped
 * into nested classes by what they describe. The groups cover reaction roles and types, bond
 * orders and order combinations, stereo and dative bond kinds, bond geometry, reacting-centre
 * status, stereo configuration and bracket kinds. No class here has any logic. Code elsewhere
 * compares against or emits these exact strings, so changing a value changes what is read or
 * written. A renamed constant, by contrast, leaves the data untouched.
 */
namespace bradeto.Lib.Controls.ChemEdit.DataTransfer.AccordXML {
    internal static class AccordXml {
        internal class ReactionRoles {
            internal const string Reactant = "reactant";
            internal const string Product = "product";
        }
        internal class ReactionTypes {
            internal const string Synthetic = "synthetic";
        }
        /// <summary>
        /// Combined orders are named by joining the single orders with "Or", always listed in the
        /// order single, double, triple, quadruple. For example, single plus triple is
        /// "singleOrTriple", never "tripleOrSingle". Aromatic mixes only pair with single or
        /// double.
        /// </summary>
        internal class BondTypes {
            internal const string Single = "single";
            internal const string Double = "double";
            internal const string Triple = "triple";
            internal const string Quadruple = "quadruple";
            internal const string SingleOrDouble = "singleOrDouble";
            internal const string SingleOrTriple = "singleOrTriple";
            internal const string SingleOrQuadruple = "singleOrQuadruple";
            internal const string DoubleOrTriple = "doubleOrTriple";
            internal const string DoubleOrQuadruple = "doubleOrQuadruple";
            internal const string TripleOrQuadruple = "tripleOrQuadruple";
            internal const string SingleOrDoubleOrTriple = "singleOrDoubleOrTriple";
            internal const string SingleOrDoubleOrQuadruple = "singleOrDoubleOrQuadruple";
            internal const string SingleOrTripleOrQuadruple = "singleOrTripleOrQuadruple";
            internal const string DoubleOrTripleOrQuadruple = "doubleOrTripleOrQuadruple";
            internal const string SingleOrDoubleOrTripleOrQuadruple = "singleOrDoubleOrTripleOrQuadruple";
            internal const string Wildcard = "wildcard";
            internal const string Aromatic = "aromatic";
            internal const string SingleOrAromatic = "singleOrAromatic";
            internal const string DoubleOrAromatic = "doubleOrAromatic";
        }
        /// <summary>
        /// The suffix tells which end the wedge or hash starts from: Atom1, Atom2 or both. The
        /// Hollow variants exist only for "up" from Atom1 and Atom2, and the Dashed variant exists
        /// only for "down" from both.
        /// </summary>
        internal class StereoBondTypes {
            internal const string UpFromAtom1 = "upFromAtom1";
            internal const string DownFromAtom1 = "downFromAtom1";
            internal const string EitherFromAtom1 = "eitherFromAtom1";
            internal const string UpFromBoth = "upFromBoth";
            internal const string DownFromBoth = "downFromBoth";
            internal const string EitherFromBoth = "eitherFromBoth";
            internal const string UpFromAtom1Hollow = "upFromAtom1Hollow";
            internal const string DownFromBothDashed = "downFromBothDashed";
            internal const string UpFromAtom2 = "upFromAtom2";
            internal const string DownFromAtom2 = "downFromAtom2";
            internal const string EitherFromAtom2 = "eitherFromAtom2";
            internal const string UpFromAtom2Hollow = "upFromAtom2Hollow";
        }
        internal class BondGeometryTypes {
            internal const string Either = "either";
            internal const string PureUnknown = "pureUnknown";
        }
        /// <summary>
        /// The constant names are Tail and Head, but the stored strings carry a "dative" prefix, so
        /// match on the values rather than the names.
        /// </summary>
        internal class DativeBondTypes {
            internal const string Tail = "dativeTail";
            internal const string Head = "dativeHead";
        }
        /// <summary>
        /// NotChanged, Changed, MadeOrBroken, OrderChanged and AromaticityOrOrderChanged are
        /// separate tokens. None is its own token as well.
        /// </summary>
        internal class ReactingCenterStatus {
            internal const string None = "none";
            internal const string NotChanged = "notChanged";
            internal const string Changed = "changed";
            internal const string MadeOrBroken = "madeOrBroken";
            internal const string OrderChanged = "orderChanged";
            internal const string AromaticityOrOrderChanged = "aromaticityOrOrderChanged";
        }
        internal class StereoConfigurationTypes {
            internal const string Absolute = "absolute";
            internal const string Relative = "relative";
            internal const string AbsoluteUnknown = "absoluteUnknown";
            internal const string Unknown = "unknown";
        }
        /// <summary>
        /// Four of these constant names differ from their strings: Component is "fragment", Monomer
        /// is "monomerHomo", Mer is "monomerNonHomo" and Copolymer is "polymer". Only Mixture
        /// matches its value, so mapping code must use the strings shown here.
        /// </summary>
        internal class MoleculeBracketTypes {
            internal const string Component = "fragment";
            internal const string Monomer = "monomerHomo";
            internal const string Mer = "monomerNonHomo";
            internal const string Copolymer = "polymer";
            internal const string Mixture = "mixture";
        }
    }
}
