/*
 * Serializes a ConTable as V2000 or V3000 connection-table text on a TextWriter, and adds
 * WriterWarning entries to the caller's WriteResult when V2000 limits are exceeded. WriteConTable
 * picks the format from V3000FormatSuggested. Each format entry point stores the writer, table and
 * result in fields, then calls SetAssignments to number atoms, bonds and sgroups from 1 before any
 * block is written. The block writers run in a fixed order, read those fields and numbering
 * tables, and turn internal ids into 1-based output numbers through the GetXConTableID lookups.
 * Every line break goes through NextLine, which keeps result.lastWrittenLine in step so warnings
 * can point at output lines. Because all per-write state lives in fields, one instance cannot
 * serve two writes at the same time.
 */
namespace bradeto.Lib.Classes.Chem.Data.Writers
{
    using bradeto.Lib.Classes.Chem.Data.Atoms;
    using bradeto.Lib.Classes.Chem.Data.Bonds;
    using bradeto.Lib.Classes.Chem.Data.Extensions;
    using bradeto.Lib.Classes.Chem.Data.SGroups;
    using bradeto.Lib.Classes.Collections;
    using bradeto.Lib.Classes.Math;
    using System;
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// This concrete writer class writes the information of a connection table given as argument to a text writer.
    /// </summary>
    internal class ConTableWriter
    {
        /// <summary>
        /// The WriteResult object to be completed with status information and the written lines.
        /// </summary>
        private WriteResult result;

        /// <summary>
        /// The TextWriter object that the connection table information should be written to.
        /// </summary>
        private TextWriter writer;

        /// <summary>
        /// The ConTable object containing the information to be written.
        /// </summary>
        private ConTable conTable;

        /// <summary>
        /// Warnings produced during writing.
        /// </summary>
        private ArrayList warnings;

        /// <summary>
        /// The number of atoms in the conTable block.
        /// </summary>
        private int atomNo;

        /// <summary>
        /// The number of bonds in the conTable block.
        /// </summary>
        private int bondNo;

        /// <summary>
        /// The number of atomlists in the conTable block.
        /// </summary>
        private int atomlistNo;

        /// <summary>
        /// The number of stexts in the conTable block.
        /// </summary>
        private int stextNo;

        /// <summary>
        /// The number of sgroups in the conTable block.
        /// </summary>
        private int sgroupNo;

        /// <summary>
        /// The table that assigns numbers internally used by ConTable to those used in a Ctable.
        /// </summary>
        /// <remarks>
        /// The index 0 is set to 0 to avoid accidental interchanging of the two id types.
        /// </remarks>
        private int[] atomAssign;

        /// <summary>
        /// The table that assigns numbers internally used by ConTable to those used in a Ctable.
        /// </summary>
        private int[] bondAssign;

        /// <summary>
        /// The table that assigns numbers internally used by ConTable to those used in a Ctable.
        /// </summary>
        private int[] sgroupAssign;

        /// <summary>
        /// Initializes an instance of a ConTableWriter.
        /// </summary>
        internal ConTableWriter()
        {
            // Clears the per-write references, so a new instance holds no writer, table or result
            // until a write method supplies them.
            this.InitWriter();
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        internal void InitWriter()
        {
            // Only the four object references are reset here. The counts and assignment arrays
            // keep their values from the previous write until SetAssignments overwrites them, so
            // SetAssignments must run before any block writer.
            this.writer = null;
            this.conTable = null;
            this.result = null;
            this.warnings = null;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="writer">For internal use only.</param>
        /// <param name="conTable">For internal use only.</param>
        /// <param name="result">For internal use only.</param>
        internal void WriteConTable(TextWriter writer, ConTable conTable, WriteResult result)
        {
            // V3000FormatSuggested is the only switch between the two formats. The V3000 path is
            // always called with writeFrame true, so it gets the framing counts line before the
            // CTAB block and an M  END after it.
            if (conTable.V3000FormatSuggested)
            {
                this.WriteConTableV3000(writer, conTable, result, true);
                return;
            }

            // Otherwise the whole V2000 table is written, from the counts line through the
            // property block and its closing M  END.
            this.WriteConTableV2000(writer, conTable, result);
        }

        /// <summary>
        /// Writes the V2000 form whatever V3000FormatSuggested says, so callers can call it
        /// directly to get that layout. Each call fully rebinds the instance's state before
        /// writing.
        /// </summary>
        internal void WriteConTableV2000(TextWriter writer, ConTable conTable, WriteResult result)
        {
            // Resetting first drops references left by an earlier call, and then the fields are
            // bound to this call's arguments. The warnings field refers to the same list object as
            // result.warnings, so warnings added during writing land in the caller's WriteResult.
            this.InitWriter();

            this.writer = writer;
            this.conTable = conTable;
            this.result = result;
            this.warnings = result.warnings;

            // The numbering must exist before the counts line, because every block below finds
            // atoms, bonds and sgroups through atomAssign, bondAssign and sgroupAssign.
            this.SetAssignments();

            // The call order follows the V2000 layout: counts line, atom lines, bond lines, the
            // atom list block, text blocks, then the M-line property block that ends with M  END.
            // WriteAtomlistBlock and the property writers depend on atomNo and the other counts
            // that are set before them.
            this.WriteCountsLine();
            this.WriteAtomBlock();
            this.WriteBondBlock();
            this.WriteAtomlistBlock();
            this.WriteStextBlock();
            this.WritePropertiesBlock();
        }

        /// <summary>
        /// Writes the V3000 form. With writeFrame false, only the M  V30 lines from BEGIN CTAB to
        /// END CTAB are produced, with no leading counts line and no M  END, and the caller must
        /// write any surrounding lines itself.
        /// </summary>
        internal void WriteConTableV3000(TextWriter writer, ConTable conTable, WriteResult result, bool writeFrame)
        {
            this.InitWriter();

            this.writer = writer;
            this.conTable = conTable;
            this.result = result;
            this.warnings = result.warnings;

            this.SetAssignments();

            if (writeFrame)
            {
                // The framing counts line carries only zero counts and the V3000 marker. The real
                // counts are written later, inside the CTAB block, by WriteV3000NewCountsLine.
                this.WriteV3000CountsLine();
            }

            this.WriteV3000Line("BEGIN CTAB");
            // Inside the frame the blocks follow a fixed order: COUNTS, atoms, bonds, sgroups
            // (including the extended ESF, EBT, EBS and EDS entries), then LINKNODE lines. The
            // atom, bond and sgroup blocks each leave out their BEGIN/END pair when they have
            // nothing to write.
            this.WriteV3000NewCountsLine();
            this.WriteV3000AtomBlock();
            this.WriteV3000BondBlock();
            this.WriteV3000SgroupBlock();
            this.WriteV3000LinkAtomLines();
            this.WriteV3000Line("END CTAB");

            if (writeFrame)
            {
                this.WriteEnd();
            }
        }

        /// <summary>
        /// Builds the 1-based numbering used in the output. Slot i of each array holds the internal
        /// id of the i-th key returned by the table's Keys enumeration, so output numbers follow
        /// the enumeration order and not the id values. Example: atom keys enumerated as 17, 4, 9
        /// give atomAssign = [0, 17, 4, 9], so internal atom 4 is written as atom 2.
        /// </summary>
        private void SetAssignments()
        {
            this.atomNo = this.conTable.atoms.Count;
            this.bondNo = this.conTable.bonds.Count;
            this.sgroupNo = this.conTable.sgroups.Count;

            // Each array is one longer than its count, so slots 1..n line up with output numbers
            // and slot 0 keeps its default 0. An empty table gives a one-element array, and every
            // loop over it runs zero times.
            this.atomAssign = new int[this.atomNo + 1];
            this.bondAssign = new int[this.bondNo + 1];
            this.sgroupAssign = new int[this.sgroupNo + 1];

            // The counter is reset before each of the three loops, so atoms, bonds and sgroups are
            // numbered separately and each list starts at 1.
            int i = 1;

            foreach (int id in this.conTable.atoms.Keys)
            {
                this.atomAssign[i] = id;
                i++;
            }

            i = 1;

            foreach (int id in this.conTable.bonds.Keys)
            {
                this.bondAssign[i] = id;
                i++;
            }

            i = 1;

            foreach (int id in this.conTable.sgroups.Keys)
            {
                this.sgroupAssign[i] = id;
                i++;
            }
        }

        /// <summary>
        /// Writes the first V2000 counts line. Each count is written even when it exceeds a limit;
        /// the checks only append warnings, so an oversized table still produces output and the
        /// caller decides what to do with the warnings.
        /// </summary>
        private void WriteCountsLine()
        {
            // atomNo is read again here instead of reusing the value from SetAssignments. Both
            // read atoms.Count, so the values agree as long as the table is not changed between
            // the two calls.
            this.atomNo = this.conTable.atoms.Count;
            this.writer.Write(Strings.GetSpaceFilledInt(this.atomNo, 3));

            // An empty table still produces a counts line and the rest of the V2000 output; the
            // missing atoms are only reported as a warning.
            if (this.atomNo <= 0)
            {
                this.warnings.Add(new WriterWarning(WriterWarning.Warnings.NoAtomsPresent));
            }

            if (this.atomNo > 255)
            {
                this.warnings.Add(new WriterWarning(WriterWarning.Warnings.AtomCountExceedsLimit));
            }

            this.bondNo = this.conTable.bonds.Count;
            this.writer.Write(Strings.GetSpaceFilledInt(this.bondNo, 3));

            if (this.bondNo > 255)
            {
                this.warnings.Add(new WriterWarning(WriterWarning.Warnings.BondCountExceedsLimit));
            }

            // The atom list count comes from counting AtomList instances among the atoms.
            // WriteAtomlistBlock uses the same type test to decide which atoms get a list line, so
            // the count and the lines agree.
            this.CountAtomLists();
            this.writer.Write(Strings.GetSpaceFilledInt(this.atomlistNo, 3));

            if (this.atomlistNo > 30)
            {
                this.warnings.Add(new WriterWarning(WriterWarning.Warnings.AtomlistCountExceedsLimit));
            }

            // A fixed zero is written in the column between the atom list count and the chiral
            // flag.
            this.writer.Write("  0");

            // The chiral flag is 1 when conTable.chiral is set and 0 otherwise.
            if (this.conTable.chiral)
            {
                this.writer.Write("  1");
            }
            else
            {
                this.writer.Write("  0");
            }

            // stextNo is set only here and is not read again in this class. WriteStextBlock walks
            // conTable.stexts directly.
            this.stextNo = this.conTable.stexts.Count;
            this.writer.Write(Strings.GetSpaceFilledInt(this.stextNo, 3));
            // The remaining columns are constants: four zero fields, then the literal 999 and the
            // V2000 version tag. NextLine then ends the line.
            this.writer.Write("  0  0  0  0");
            this.writer.Write("999");
            this.writer.Write(" V2000");
            this.NextLine();
        }

        /// <summary>
        /// Counts the atoms whose runtime type is AtomList; a table with no atoms gives zero.
        /// </summary>
        private void CountAtomLists()
        {
            this.atomlistNo = 0;

            foreach (Atom atom in this.conTable.atoms.Values)
            {
                if (atom is AtomList)
                {
                    this.atomlistNo++;
                }
            }
        }

        /// <summary>
        /// Writes one fixed-width line per atom, in output order. The line holds X, Y and Z (width
        /// 10, four decimals), a space, a three-character symbol, then the mass difference, charge,
        /// parity, hydrogen, stereo box, valence and reaction fields. Each field is derived from
        /// the atom's properties below, and out-of-range values are replaced by 0 instead of being
        /// rejected.
        /// </summary>
        private void WriteAtomBlock()
        {
            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;

                // The bool returned by GetAtom is ignored and the atom is used directly. Every id
                // in atomAssign therefore has to be present in conTable.atoms.
                this.GetAtom(this.atomAssign[i], out atom);

                this.writer.Write(Strings.GetSpaceFilledDouble(atom.pos.X, 10, 4));
                this.writer.Write(Strings.GetSpaceFilledDouble(atom.pos.Y, 10, 4));
                this.writer.Write(Strings.GetSpaceFilledDouble(atom.pos.Z, 10, 4));
                this.writer.Write(' ');

                // Atom kinds whose ToString gives a usable symbol have it written three wide.
                // AtomList and RGroupAtom get the fixed three-character strings L and R# instead.
                switch (atom.atomType)
                {
                case Atom.AtomTypes.PSEAtom:
                case Atom.AtomTypes.QueryAtom:
                case Atom.AtomTypes.LonePairAtom:
                case Atom.AtomTypes.StarAtom:
                    this.writer.Write(Strings.GetRightSpaceFilledString(atom.ToString(), 3));
                    break;
                case Atom.AtomTypes.NonPSEAtom:
                    // A non-table atom whose symbol PSE.IsSpecialSymbol accepts is written as
                    // itself; any other symbol is written as C. For exactly this case,
                    // WriteAtomAlias later writes an A  alias line that carries the real symbol.
                    string specialSymbol = atom.ToString();

                    if (PSE.IsSpecialSymbol(specialSymbol))
                    {
                        this.writer.Write(Strings.GetRightSpaceFilledString(specialSymbol, 3));
                    }
                    else
                    {
                        this.writer.Write("C  ");
                    }
                    break;
                case Atom.AtomTypes.AtomList:
                    this.writer.Write("L  ");
                    break;
                case Atom.AtomTypes.RGroupAtom:
                    this.writer.Write("R# ");
                    break;
                }

                // The atom line stores the isotope as a difference from the rounded element mass,
                // limited to -3..4; anything outside that range becomes 0. Example: a rounded mass
                // of 12 with isotope 13 gives 1, while isotope 20 gives 8 and is written as 0.
                // WriteIsotope writes the absolute isotope again in an M  ISO line.
                if (atom.isotope != 0)
                {
                    if (atom is PSEAtom)
                    {
                        int pseIndex = ((PSEAtom)atom).pseIndex;
                        int defaultIsotope = MathRoutines.Round2Int(PSE.GetAtomMass(pseIndex));
                        int relativeIsotope = atom.isotope - defaultIsotope;

                        if (relativeIsotope < (-3) || relativeIsotope > 4)
                        {
                            relativeIsotope = 0;
                        }

                        this.writer.Write(Strings.GetSpaceFilledInt(relativeIsotope, 2));
                    }
                    else if (atom is NonPSEAtom)
                    {
                        // For non-table atoms the reference mass comes from PSE.GetSpecialMass,
                        // and the same -3..4 rule applies.
                        string symbol = ((NonPSEAtom)atom).symbol;
                        int defaultIsotope = MathRoutines.Round2Int(PSE.GetSpecialMass(symbol));
                        int relativeIsotope = atom.isotope - defaultIsotope;

                        if (relativeIsotope < (-3) || relativeIsotope > 4)
                        {
                            relativeIsotope = 0;
                        }

                        this.writer.Write(Strings.GetSpaceFilledInt(relativeIsotope, 2));
                    }
                    else
                    {
                        // Other atom kinds with an isotope get 0 in this column; their isotope
                        // still appears in the M  ISO line.
                        this.writer.Write(" 0");
                    }
                }
                else
                {
                    this.writer.Write(" 0");
                }

                // The charge column holds 4 minus the charge and is valid only in 1..7. Example:
                // charge +1 gives 3, charge -2 gives 6, and charge +4 gives 0, so it is dropped
                // from this column but still written by WriteCharge.
                int chargeValue = 0;

                if (atom.charge != 0)
                {
                    chargeValue = 4 - atom.charge;

                    if (chargeValue < 1 || chargeValue > 7)
                    {
                        chargeValue = 0;
                    }
                }

                // A doublet radical sets the charge column to 4 whatever the charge is, so this
                // assignment must stay after the charge mapping.
                if (atom.radicalType == Atom.RadicalTypes.Doublet)
                {
                    chargeValue = 4;
                }

                this.writer.Write(Strings.GetSpaceFilledInt(chargeValue, 3));

                int stereoParity;

                // Parity codes are Odd 1, Even 2 and EitherOrUmarked 3; anything else is 0.
                switch (atom.stereoParity)
                {
                case Atom.StereoParities.Odd:
                    stereoParity = 1;
                    break;
                case Atom.StereoParities.Even:
                    stereoParity = 2;
                    break;
                case Atom.StereoParities.EitherOrUmarked:
                    stereoParity = 3;
                    break;
                default:
                    stereoParity = 0;
                    break;
                }

                this.writer.Write(Strings.GetSpaceFilledInt(stereoParity, 3));

                // The hydrogen column holds the requested count plus one, with -1 mapped to 1 and
                // results above 5 set to 0. Example: reqHydrogenCount 2 writes 3 and 4 writes 5; 5
                // would give 6 and writes 0; 0 leaves the column at 0.
                int hydrogenCount = 0;

                if (atom.reqHydrogenCount != 0)
                {
                    if (atom.reqHydrogenCount == -1)
                    {
                        hydrogenCount = 1;
                    }
                    else
                    {
                        hydrogenCount = atom.reqHydrogenCount + 1;
                    }

                    if (hydrogenCount > 5)
                    {
                        hydrogenCount = 0;
                    }
                }

                this.writer.Write(Strings.GetSpaceFilledInt(hydrogenCount, 3));

                // The stereo box flag is 1 only for StereoBoxes.Consider.
                int stereoBox = atom.stereoBox == Atom.StereoBoxes.Consider ? 1 : 0;
                this.writer.Write(Strings.GetSpaceFilledInt(stereoBox, 3));

                // Valence -1 becomes 15, values 1..14 pass through unchanged, and anything else,
                // including 0, writes 0. Example: valence 4 writes 4 and valence 20 writes 0.
                int valence = 0;

                if (atom.valence != 0)
                {
                    if (atom.valence == (- 1))
                    {
                        valence = 15;
                    }
                    else
                    {
                        valence = atom.valence;

                        if (valence < 1 || valence > 14)
                        {
                            valence = 0;
                        }
                    }
                }

                this.writer.Write(Strings.GetSpaceFilledInt(valence, 3));

                // This column is 1 only when reqHydrogenCount is -1, the same case that writes 1
                // in the hydrogen column above.
                int zero1 = 0;

                if (atom.reqHydrogenCount == (- 1))
                {
                    zero1 = 1;
                }

                this.writer.Write(Strings.GetSpaceFilledInt(zero1, 3));
                // Two constant zero columns come next, then the atom mapping number written
                // unchanged.
                this.writer.Write("  0  0");
                this.writer.Write(Strings.GetSpaceFilledInt(atom.atomMappingNumber, 3));

                int invRet;

                // Inversion/retention codes are Inverted 1 and Retained 2, otherwise 0. The
                // exact-change flag that follows is 1 or 0.
                switch (atom.invRetConfig)
                {
                case Atom.InvRetConfigs.Inverted:
                    invRet = 1;
                    break;
                case Atom.InvRetConfigs.Retained:
                    invRet = 2;
                    break;
                default:
                    invRet = 0;
                    break;
                }

                this.writer.Write(Strings.GetSpaceFilledInt(invRet, 3));

                int exactChangeFlag = atom.exactChange ? 1 : 0;
                this.writer.Write(Strings.GetSpaceFilledInt(exactChangeFlag, 3));

                this.NextLine();
            }
        }

        /// <summary>
        /// Writes one line per bond in bondAssign order. Each line holds the two atom numbers, the
        /// type code, the stereo code, a zero column, the topology code and the reacting-centre
        /// code, each three wide.
        /// </summary>
        private void WriteBondBlock()
        {
            for (int i = 1; i <= this.bondNo; i++)
            {
                Bond bond;
                this.GetBond(this.bondAssign[i], out bond);

                // Bond endpoints are internal atom ids and must be converted to output numbers. An
                // endpoint that is not in atomAssign is written as 0.
                int firstAtomID = this.GetAtomConTableID(bond.firstAtom);
                int secondAtomID = this.GetAtomConTableID(bond.secondAtom);

                this.writer.Write(Strings.GetSpaceFilledInt(firstAtomID, 3));
                this.writer.Write(Strings.GetSpaceFilledInt(secondAtomID, 3));

                int bondType;

                // Type codes 1..8 follow the cases Single through Any. A type that matches no case
                // falls back to 1, the same as Single.
                switch (bond.bondType)
                {
                case Bond.BondTypes.Single:
                    bondType = 1;
                    break;
                case Bond.BondTypes.Double:
                    bondType = 2;
                    break;
                case Bond.BondTypes.Triple:
                    bondType = 3;
                    break;
                case Bond.BondTypes.Aromatic:
                    bondType = 4;
                    break;
                case Bond.BondTypes.SingleOrDouble:
                    bondType = 5;
                    break;
                case Bond.BondTypes.SingleOrAromatic:
                    bondType = 6;
                    break;
                case Bond.BondTypes.DoubleOrAromatic:
                    bondType = 7;
                    break;
                case Bond.BondTypes.Any:
                    bondType = 8;
                    break;
                default:
                    bondType = 1;
                    break;
                }

                this.writer.Write(Strings.GetSpaceFilledInt(bondType, 3));

                // Stereo codes are set only for single and double bonds: single Up 1, Either 4,
                // Down 6; double CisTrans 3. Every other combination leaves 0; for example, a
                // double bond marked Up writes 0.
                int stereoType = 0;

                if (bond.bondType == Bond.BondTypes.Single)
                {
                    switch (bond.stereoConfiguration)
                    {
                    case Bond.StereoConfigurations.Up:
                        stereoType = 1;
                        break;
                    case Bond.StereoConfigurations.Either:
                        stereoType = 4;
                        break;
                    case Bond.StereoConfigurations.Down:
                        stereoType = 6;
                        break;
                    }
                }

                if (bond.bondType == Bond.BondTypes.Double)
                {
                    switch (bond.stereoConfiguration)
                    {
                    case Bond.StereoConfigurations.CisTrans:
                        stereoType = 3;
                        break;
                    }
                }

                this.writer.Write(Strings.GetSpaceFilledInt(stereoType, 3));
                // A constant zero column sits between the stereo and topology fields.
                this.writer.Write("  0");

                int bondTopology;

                // Topology codes are Ring 1 and Chain 2; anything else is 0.
                switch (bond.bondTopology)
                {
                case Bond.BondTopologies.Ring:
                    bondTopology = 1;
                    break;
                case Bond.BondTopologies.Chain:
                    bondTopology = 2;
                    break;
                default:
                    bondTopology = 0;
                    break;
                }

                this.writer.Write(Strings.GetSpaceFilledInt(bondTopology, 3));

                // Reacting-centre codes are NotCenter -1, Unmarked 0, Center 1, NoChange 2,
                // BondMadeBroken 4 and BondOrderChanges 8. The combined cases are sums of these:
                // CenterAndBondMadeBroken is 1+4 = 5, and CenterBondMadeBrokenAndOrderChanges is
                // 1+4+8 = 13.
                int rxctr;

                switch (bond.reactingCenterStatus)
                {
                case Bond.ReactingCenterStatuses.NotCenter:
                    rxctr = - 1;
                    break;
                case Bond.ReactingCenterStatuses.Unmarked:
                    rxctr = 0;
                    break;
                case Bond.ReactingCenterStatuses.Center:
                    rxctr = 1;
                    break;
                case Bond.ReactingCenterStatuses.NoChange:
                    rxctr = 2;
                    break;
                case Bond.ReactingCenterStatuses.BondMadeBroken:
                    rxctr = 4;
                    break;
                case Bond.ReactingCenterStatuses.BondOrderChanges:
                    rxctr = 8;
                    break;
                case Bond.ReactingCenterStatuses.BondMadeBrokenAndOrderChanges:
                    rxctr = 12;
                    break;
                case Bond.ReactingCenterStatuses.CenterAndBondMadeBroken:
                    rxctr = 5;
                    break;
                case Bond.ReactingCenterStatuses.CenterAndBondOrderChanges:
                    rxctr = 9;
                    break;
                case Bond.ReactingCenterStatuses.CenterBondMadeBrokenAndOrderChanges:
                    rxctr = 13;
                    break;
                default:
                    rxctr = 0;
                    break;
                }

                this.writer.Write(Strings.GetSpaceFilledInt(rxctr, 3));
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes the atom list block, one line per AtomList atom. Each line holds the atom's
        /// output number i, T for a not-list or F otherwise, the entry count, and the element
        /// indices. At most five entries fit on the line; longer lists are cut to five with a
        /// warning. M  ALS in the property block writes the full list.
        /// </summary>
        private void WriteAtomlistBlock()
        {
            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom is AtomList)
                {
                    AtomList atomList = (AtomList)atom;

                    this.writer.Write(Strings.GetSpaceFilledInt(i, 3));

                    if (atomList.notList)
                    {
                        this.writer.Write(" T    ");
                    }
                    else
                    {
                        this.writer.Write(" F    ");
                    }

                    int atomCount = atomList.atoms.Count;

                    // An empty list or one longer than five adds a warning that carries
                    // result.lastWrittenLine and the value 10. Only the long case is clamped, so
                    // an empty list writes a count of 0 and no entries.
                    if (atomCount < 1 || atomCount > 5)
                    {
                        this.warnings.Add(new WriterWarning(WriterWarning.Warnings.InvalidAtomlistEntryNum, this.result.lastWrittenLine, 10));

                        if (atomCount > 5)
                        {
                            atomCount = 5;
                        }
                    }

                    this.writer.Write(Strings.GetSpaceFilledInt(atomCount, 1));

                    for (int j = 0; j < atomCount; j++)
                    {
                        string symbol = atomList.atoms[j];
                        this.writer.Write(' ');
                        // Each symbol is converted to its table index. A result of 0 adds a
                        // warning carrying 14 + 4*j for entry j (22 for the third entry), and
                        // index 6 is written in its place.
                        int pseIndex = PSE.GetPSEIndex(symbol);

                        if (pseIndex == 0)
                        {
                            this.warnings.Add(new WriterWarning(WriterWarning.Warnings.NonPSEAtomInAtomListBlock, this.result.lastWrittenLine, 14 + (j*4)));
                            pseIndex = 6;
                        }

                        this.writer.Write(Strings.GetSpaceFilledInt(pseIndex, 3));
                    }

                    this.NextLine();
                }
            }
        }

        /// <summary>
        /// Writes two lines for each stext: its X and Y (width 10, four decimals), then the text
        /// itself on its own line. An empty stexts collection writes nothing.
        /// </summary>
        private void WriteStextBlock()
        {
            foreach (ConTable.SText stext in this.conTable.stexts)
            {
                this.writer.Write(Strings.GetSpaceFilledDouble(stext.pos.X, 10, 4));
                this.writer.Write(Strings.GetSpaceFilledDouble(stext.pos.Y, 10, 4));
                this.NextLine();
                this.writer.Write(stext.text);
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes the M-line property block in this fixed order and closes it with M  END. Each
        /// writer writes nothing when it has no data, so a table with none of these properties ends
        /// with just the M  END line.
        /// </summary>
        private void WritePropertiesBlock()
        {
            this.WriteAtomAlias();
            this.WriteAtomValue();
            this.WriteGroupAbbreviation();
            this.WriteCharge();
            this.WriteRadical();
            this.WriteIsotope();
            this.WriteRingBondCount();
            this.WriteSubstitutionCount();
            this.WriteUnsaturatedAtom();
            this.WriteLinkAtom();
            this.WriteAtomList();
            this.WriteAttachmentPoint();
            this.WriteAttachmentOrder();
            this.WriteRgroupLabelLocation();
            this.WriteRgroupLogic();
            this.WriteSgroupType();
            this.WriteSgroupLabels();
            this.WriteSgroupSubType();
            this.WriteSgroupConnectivity();
            this.WriteSgroupExpansion();
            this.WriteRemainingSgroupFields();
            this.WriteSgroupHierarchyInfo();
            this.WriteSgroupComponentNumbers();
            this.WriteLargeRegNo();
            this.WriteSgroupBracketStyle();
            this.WriteStoichiometryFactor();
            this.WriteExtendedBondTypes();
            this.WriteExtendedBondingSystems();
            this.WriteExtendedDelocalizedSystems();
            this.WriteEnd();
        }

        /// <summary>
        /// Writes an A  line pair for an atom: the atom number, then the alias text on the next
        /// line. An atom without an alias but with a non-table symbol that PSE does not accept as
        /// special gets its symbol as the alias, matching the C written for it in the atom block.
        /// </summary>
        private void WriteAtomAlias()
        {
            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.atomAlias != null && atom.atomAlias.Length > 0)
                {
                    this.writer.Write("A  ");
                    this.writer.Write(Strings.GetSpaceFilledInt(i, 3));
                    this.NextLine();
                    this.writer.Write(atom.atomAlias);
                    this.NextLine();
                }
                else if (atom.atomType == Atom.AtomTypes.NonPSEAtom)
                {
                    string specialSymbol = atom.ToString();

                    if (!PSE.IsSpecialSymbol(specialSymbol))
                    {
                        this.writer.Write("A  ");
                        this.writer.Write(Strings.GetSpaceFilledInt(i, 3));
                        this.NextLine();
                        this.writer.Write(specialSymbol);
                        this.NextLine();
                    }
                }
            }
        }

        /// <summary>
        /// Writes one V  line, with the atom number and the atom value, for each atom whose value
        /// is non-null and non-empty.
        /// </summary>
        private void WriteAtomValue()
        {
            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.atomValue != null && atom.atomValue.Length > 0)
                {
                    this.writer.Write("V  ");
                    this.writer.Write(Strings.GetSpaceFilledInt(i, 3));
                    this.writer.Write(' ');
                    this.writer.Write(atom.atomValue);
                    this.NextLine();
                }
            }
        }

        /// <summary>
        /// Writes a G  line pair for each atom with a non-empty abbreviation label. The first line
        /// holds the atom number and the output number that GetAtomConTableID gives for abbr.p; the
        /// label follows on its own line.
        /// </summary>
        private void WriteGroupAbbreviation()
        {
            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.abbr != null && atom.abbr.label.Length > 0)
                {
                    this.writer.Write("G  ");
                    this.writer.Write(Strings.GetSpaceFilledInt(i, 3));
                    int attachedAtomID = this.GetAtomConTableID(atom.abbr.p);
                    this.writer.Write(Strings.GetSpaceFilledInt(attachedAtomID, 3));
                    this.NextLine();
                    this.writer.Write(atom.abbr.label);
                    this.NextLine();
                }
            }
        }

        /// <summary>
        /// Collects (atom number, charge) pairs for every charged atom, then writes them eight
        /// pairs per M  CHG line until the queue is empty. Example: 19 charged atoms give three
        /// lines holding 8, 8 and 3 pairs; no charged atoms give no line. The charge is written as
        /// stored, so a +4 charge dropped from the atom block appears here.
        /// </summary>
        private void WriteCharge()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.charge != 0)
                {
                    pairs.Enqueue(new Pair(i, atom.charge));
                }
            }

            // The loop ends because WriteValuePairs dequeues every entry it writes. Every
            // queue-based M-line writer below uses the same pattern.
            while (pairs.Count > 0)
            {
                this.writer.Write("M  CHG");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Radical codes are Singlet 1, Doublet 2 and Triplet 3; atoms with any other radical type
        /// add no pair.
        /// </summary>
        private void WriteRadical()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                switch (atom.radicalType)
                {
                case Atom.RadicalTypes.Singlet:
                    pairs.Enqueue(new Pair(i, 1));
                    break;
                case Atom.RadicalTypes.Doublet:
                    pairs.Enqueue(new Pair(i, 2));
                    break;
                case Atom.RadicalTypes.Triplet:
                    pairs.Enqueue(new Pair(i, 3));
                    break;
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  RAD");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes the absolute isotope of every atom with a non-zero isotope, eight per M  ISO
        /// line. This includes values outside the -3..4 range that the atom block replaced by 0.
        /// </summary>
        private void WriteIsotope()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.isotope != 0)
                {
                    pairs.Enqueue(new Pair(i, atom.isotope));
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  ISO");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Ring bond counts, and the substitution counts in the next method, are written as stored
        /// for every atom with a non-zero value, eight pairs per line.
        /// </summary>
        private void WriteRingBondCount()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.ringBondCount != 0)
                {
                    pairs.Enqueue(new Pair(i, atom.ringBondCount));
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  RBC");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        private void WriteSubstitutionCount()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.querySubstCount != 0)
                {
                    pairs.Enqueue(new Pair(i, atom.querySubstCount));
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  SUB");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Each unsaturated atom adds the pair (atom number, 1), eight per M  UNS line.
        /// </summary>
        private void WriteUnsaturatedAtom()
        {
            Queue list = new Queue();

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.unsaturated)
                {
                    list.Enqueue(new Pair(i, 1));
                }
            }

            while (list.Count > 0)
            {
                this.writer.Write("M  UNS");
                this.WriteValuePairs(8, list);
                this.NextLine();
            }
        }

        /// <summary>
        /// Each atom with a linkNode adds four values: its number, the repeat count, and the output
        /// numbers of linkNode.b and linkNode.c. WriteValueQuads takes at most four such entries
        /// per M  LIN line.
        /// </summary>
        private void WriteLinkAtom()
        {
            Queue quads = new Queue();

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.linkNode != null)
                {
                    quads.Enqueue(new Quad(i, atom.linkNode.repeats, this.GetAtomConTableID(atom.linkNode.b), this.GetAtomConTableID(atom.linkNode.c)));
                }
            }

            while (quads.Count > 0)
            {
                this.writer.Write("M  LIN");
                this.WriteValueQuads(4, quads);
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes M  ALS lines carrying the full atom list, sixteen symbols per line, with each
        /// symbol four wide. Each line repeats the atom number, the count of symbols on that line,
        /// and T or F for the not-list flag. Example: 20 symbols give one line with 16 and one with
        /// 4; exactly 16 give a single line.
        /// </summary>
        private void WriteAtomList()
        {
            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;

                this.GetAtom(this.atomAssign[i], out atom);

                if (atom is AtomList)
                {
                    AtomList atomList = (AtomList)atom;

                    for (int j = 0; j < atomList.atoms.Count; j++)
                    {
                        // A header starts at j = 0, 16, 32 and so on. Its count is the number of
                        // remaining symbols capped at 16, so it matches the symbols written before
                        // the next break.
                        if ((j%16) == 0)
                        {
                            this.writer.Write("M  ALS ");
                            this.writer.Write(Strings.GetSpaceFilledInt(i, 3));

                            int count = atomList.atoms.Count - j;

                            if (count > 16)
                            {
                                count = 16;
                            }

                            this.writer.Write(Strings.GetSpaceFilledInt(count, 3));

                            if (atomList.notList)
                            {
                                this.writer.Write(" T ");
                            }
                            else
                            {
                                this.writer.Write(" F ");
                            }
                        }

                        this.writer.Write(Strings.GetRightSpaceFilledString(atomList.atoms[j], 4));

                        // The break after the sixteenth symbol of a line is written inside the
                        // loop. The check after the loop closes a partial last line and is skipped
                        // when the total is a multiple of 16, so no empty line appears. An empty
                        // list writes nothing.
                        if ((j%16) == 15)
                        {
                            this.NextLine();
                        }
                    }

                    if ((atomList.atoms.Count%16) != 0)
                    {
                        this.NextLine();
                    }
                }
            }
        }

        /// <summary>
        /// Attachment point codes are FirstOnly 1, SecondOnly 2 and FirstAndSecond 3. M  APO lines
        /// hold at most two pairs each, unlike the eight used for most other pair lines.
        /// </summary>
        private void WriteAttachmentPoint()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                switch (atom.attachmentPoint)
                {
                case Atom.AttachmentPoints.FirstOnly:
                    pairs.Enqueue(new Pair(i, 1));
                    break;
                case Atom.AttachmentPoints.SecondOnly:
                    pairs.Enqueue(new Pair(i, 2));
                    break;
                case Atom.AttachmentPoints.FirstAndSecond:
                    pairs.Enqueue(new Pair(i, 3));
                    break;
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  APO");
                this.WriteValuePairs(2, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// For each RGroupAtom, writes the attachment order as M  AAL lines: the atom number, then
        /// up to two (neighbour atom number, bond number) pairs built from firstAttachOrder and
        /// secondAttachOrder. The queue named triples holds Pair objects. With at most two entries
        /// and a limit of two per line, one line results, and none when both orders are null.
        /// </summary>
        private void WriteAttachmentOrder()
        {
            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom is RGroupAtom)
                {
                    RGroupAtom rgroupAtom = (RGroupAtom)atom;
                    Queue triples = new Queue();

                    if (rgroupAtom.firstAttachOrder != null)
                    {
                        int neightbourInternID = rgroupAtom.firstAttachOrder.neighbour;
                        int orderInternID = rgroupAtom.firstAttachOrder.order;
                        triples.Enqueue(new Pair(this.GetAtomConTableID(neightbourInternID), this.GetBondConTableID(orderInternID)));
                    }

                    if (rgroupAtom.secondAttachOrder != null)
                    {
                        int neightbourInternID = rgroupAtom.secondAttachOrder.neighbour;
                        int orderInternID = rgroupAtom.secondAttachOrder.order;
                        triples.Enqueue(new Pair(this.GetAtomConTableID(neightbourInternID), this.GetBondConTableID(orderInternID)));
                    }

                    while (triples.Count > 0)
                    {
                        this.writer.Write("M  AAL ");
                        this.writer.Write(Strings.GetSpaceFilledInt(i, 3));
                        this.WriteValuePairs(2, triples);
                        this.NextLine();
                    }
                }
            }
        }

        /// <summary>
        /// Every RGroupAtom adds the pair (atom number, rgroupNum), eight per M  RGP line.
        /// </summary>
        private void WriteRgroupLabelLocation()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom is RGroupAtom)
                {
                    RGroupAtom rgroupAtom = (RGroupAtom)atom;
                    pairs.Enqueue(new Pair(i, rgroupAtom.rgroupNum));
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  RGP");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes one M  LOG line per entry of conTable.rgrouplogics. The r and i fields are
        /// written three wide, h as 1 or 0, and occurenceRequired as it stands.
        /// </summary>
        private void WriteRgroupLogic()
        {
            foreach (ConTable.RGroupLogic rgroupLogic in this.conTable.rgrouplogics)
            {
                this.writer.Write("M  LOG  1 ");
                this.writer.Write(Strings.GetSpaceFilledInt(rgroupLogic.r, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt(rgroupLogic.i, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt(rgroupLogic.h ? 1 : 0, 3));
                this.writer.Write(' ');
                this.writer.Write(rgroupLogic.occurenceRequired);
                this.NextLine();
            }
        }

        /// <summary>
        /// Every sgroup adds a pair of its number and a three-letter type code, eight per M  STY
        /// line. A type that matches no case keeps the empty string, and that pair is still
        /// written.
        /// </summary>
        private void WriteSgroupType()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.sgroupNo; i++)
            {
                SGroup sgroup;
                this.GetSGroup(this.sgroupAssign[i], out sgroup);

                string value = "";

                switch (sgroup.sgroupType)
                {
                case SGroup.SGroupTypes.Superatom:
                    value = "SUP";
                    break;
                case SGroup.SGroupTypes.Multiple:
                    value = "MUL";
                    break;
                case SGroup.SGroupTypes.SRU:
                    value = "SRU";
                    break;
                case SGroup.SGroupTypes.Monomer:
                    value = "MON";
                    break;
                case SGroup.SGroupTypes.Mer:
                    value = "MER";
                    break;
                case SGroup.SGroupTypes.Copolymer:
                    value = "COP";
                    break;
                case SGroup.SGroupTypes.Crosslink:
                    value = "CRO";
                    break;
                case SGroup.SGroupTypes.Modification:
                    value = "MOD";
                    break;
                case SGroup.SGroupTypes.Graft:
                    value = "GRA";
                    break;
                case SGroup.SGroupTypes.Component:
                    value = "COM";
                    break;
                case SGroup.SGroupTypes.Mixture:
                    value = "MIX";
                    break;
                case SGroup.SGroupTypes.Formulation:
                    value = "FOR";
                    break;
                case SGroup.SGroupTypes.Data:
                    value = "DAT";
                    break;
                case SGroup.SGroupTypes.Any:
                    value = "ANY";
                    break;
                case SGroup.SGroupTypes.Generic:
                    value = "GEN";
                    break;
                }

                pairs.Enqueue(new Pair(i, value));
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  STY");
                this.WriteValueStringPairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Each sgroup is labelled with its own output number, giving pairs (1,1), (2,2) and so on,
        /// eight per M  SLB line.
        /// </summary>
        private void WriteSgroupLabels()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.sgroupNo; i++)
            {
                pairs.Enqueue(new Pair(i, i));
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  SLB");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Only copolymer sgroups with subtype Alternate, Random or Block add a pair to M  SST; all
        /// others add nothing.
        /// </summary>
        private void WriteSgroupSubType()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.sgroupNo; i++)
            {
                SGroup sgroup;
                this.GetSGroup(this.sgroupAssign[i], out sgroup);

                if (sgroup is CopolymerSGroup)
                {
                    CopolymerSGroup copSgroup = (CopolymerSGroup)sgroup;

                    switch (copSgroup.copolymerSubType)
                    {
                    case CopolymerSGroup.CopolymerSubTypes.Alternate:
                        pairs.Enqueue(new Pair(i, "ALT"));
                        break;
                    case CopolymerSGroup.CopolymerSubTypes.Random:
                        pairs.Enqueue(new Pair(i, "RAN"));
                        break;
                    case CopolymerSGroup.CopolymerSubTypes.Block:
                        pairs.Enqueue(new Pair(i, "BLO"));
                        break;
                    }
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  SST");
                this.WriteValueStringPairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Only ConnectivityBracketedSGroup instances with HH or HT connectivity appear in M  SCN;
        /// any other value is left out.
        /// </summary>
        private void WriteSgroupConnectivity()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.sgroupNo; i++)
            {
                SGroup sgroup;
                this.GetSGroup(this.sgroupAssign[i], out sgroup);

                if (sgroup is ConnectivityBracketedSGroup)
                {
                    ConnectivityBracketedSGroup cbSgroup = (ConnectivityBracketedSGroup)sgroup;

                    switch (cbSgroup.connectivity)
                    {
                    case ConnectivityBracketedSGroup.Connectivities.HH:
                        pairs.Enqueue(new Pair(i, "HH"));
                        break;
                    case ConnectivityBracketedSGroup.Connectivities.HT:
                        pairs.Enqueue(new Pair(i, "HT"));
                        break;
                    }
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  SCN");
                this.WriteValueStringPairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Collects the numbers of expanded superatom sgroups and writes them fifteen per M  SDS
        /// EXP line. Example: 20 expanded sgroups give lines of 15 and 5.
        /// </summary>
        private void WriteSgroupExpansion()
        {
            Queue expandedSGroups = new Queue();

            for (int i = 1; i <= this.sgroupNo; i++)
            {
                SGroup sgroup;
                this.GetSGroup(this.sgroupAssign[i], out sgroup);

                if ((sgroup is SuperatomSGroup) && (((SuperatomSGroup)sgroup).expanded))
                {
                    expandedSGroups.Enqueue(i);
                }
            }

            while (expandedSGroups.Count > 0)
            {
                this.writer.Write("M  SDS EXP");
                this.WriteValueList(15, expandedSGroups);
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes every per-sgroup field of one sgroup before moving to the next, so the output
        /// groups these lines by sgroup number. Each helper checks the sgroup's runtime type and
        /// returns early when its field does not apply.
        /// </summary>
        private void WriteRemainingSgroupFields()
        {
            for (int i = 1; i <= this.sgroupNo; i++)
            {
                SGroup sgroup;
                this.GetSGroup(this.sgroupAssign[i], out sgroup);

                this.WriteSgroupAtomList(i, sgroup);
                this.WriteSgroupBondlist(i, sgroup);
                this.WriteMultipleGroupParentAtomList(i, sgroup);
                this.WriteSgroupSubscript(i, sgroup);
                this.WriteSgroupCorrespondence(i, sgroup);
                this.WriteSgroupDisplayInfo(i, sgroup);
                this.WriteSuperAtomBondVectorInfo(i, sgroup);
                this.WriteDataSgroupFieldDesc(i, sgroup);
                this.WriteDataSgroupDisplayInfo(i, sgroup);
                this.WriteDataSgroupData(i, sgroup);
                this.WriteSuperatomAttachPoint(i, sgroup);
                this.WriteSuperatomClass(i, sgroup);
            }
        }

        /// <summary>
        /// Writes the sgroup's atoms as output atom numbers, fifteen per M  SAL line, repeating the
        /// sgroup number on each line. An sgroup with no atoms writes nothing.
        /// </summary>
        private void WriteSgroupAtomList(int id, SGroup sgroup)
        {
            Queue values = new Queue();

            foreach (int internID in sgroup.atoms)
            {
                values.Enqueue(this.GetAtomConTableID(internID));
            }

            while (values.Count > 0)
            {
                this.writer.Write("M  SAL ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.WriteValueList(15, values);
                this.NextLine();
            }
        }

        private void WriteSgroupBondlist(int id, SGroup sgroup)
        {
            Queue values = new Queue();

            // Data sgroups list their cbonds here, and every other sgroup type lists its xbonds.
            // The bond numbers are written fifteen per M  SBL line.
            if (sgroup is DataSGroup)
            {
                DataSGroup dataSgroup = (DataSGroup)sgroup;

                foreach (int internID in dataSgroup.cbonds)
                {
                    values.Enqueue(this.GetBondConTableID(internID));
                }
            }
            else
            {
                foreach (int internID in sgroup.xbonds)
                {
                    values.Enqueue(this.GetBondConTableID(internID));
                }
            }

            while (values.Count > 0)
            {
                this.writer.Write("M  SBL ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.WriteValueList(15, values);
                this.NextLine();
            }
        }

        /// <summary>
        /// Only MultipleSGroup instances are handled here; their patoms are written fifteen per M
        /// SPA line.
        /// </summary>
        private void WriteMultipleGroupParentAtomList(int id, SGroup sgroup)
        {
            if (!(sgroup is MultipleSGroup))
            {
                return;
            }

            MultipleSGroup msgroup = (MultipleSGroup)sgroup;

            Queue values = new Queue();

            foreach (int internID in msgroup.patoms)
            {
                values.Enqueue(this.GetAtomConTableID(internID));
            }

            while (values.Count > 0)
            {
                this.writer.Write("M  SPA ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.WriteValueList(15, values);
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes at most one M  SMT line. An SRU sgroup gets a line only when its label is not
        /// exactly "n"; multiple groups write their repeat count, and superatoms write their
        /// abbreviation. The checks run in this order, and only the first match writes a line.
        /// </summary>
        private void WriteSgroupSubscript(int id, SGroup sgroup)
        {
            if (sgroup is SRUSGroup && ((SRUSGroup)sgroup).sruLabel != "n")
            {
                this.writer.Write("M  SMT ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.writer.Write(' ');
                this.writer.Write(((SRUSGroup)sgroup).sruLabel);
                this.NextLine();
            }
            else if (sgroup is MultipleSGroup)
            {
                this.writer.Write("M  SMT ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.writer.Write(' ');
                this.writer.Write(((MultipleSGroup)sgroup).repeatCount.ToString());
                this.NextLine();
            }
            else if (sgroup is SuperatomSGroup)
            {
                this.writer.Write("M  SMT ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.writer.Write(' ');
                this.writer.Write(((SuperatomSGroup)sgroup).abbreviation);
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes one M  CRS line per bracket correspondence of a bracketed sgroup. Each of xb1,
        /// xb2 and xb3 is converted to its bond number, and a bond that is not found writes 0.
        /// </summary>
        private void WriteSgroupCorrespondence(int id, SGroup sgroup)
        {
            if (!(sgroup is BracketedSGroup))
            {
                return;
            }

            BracketedSGroup bsgroup = (BracketedSGroup)sgroup;

            foreach (BracketedSGroup.SGroupCorrespondence sgroupCor in bsgroup.sgroupCorrespondences)
            {
                this.writer.Write("M  CRS ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt(this.GetBondConTableID(sgroupCor.xb1), 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt(this.GetBondConTableID(sgroupCor.xb2), 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt(this.GetBondConTableID(sgroupCor.xb3), 3));
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes one M  SDI line per bracket position: the constant 4, then X and Y of pos1 and
        /// pos2. The Z values and pos3 are not part of this line.
        /// </summary>
        private void WriteSgroupDisplayInfo(int id, SGroup sgroup)
        {
            if (!(sgroup is BracketedSGroup))
            {
                return;
            }

            BracketedSGroup bsgroup = (BracketedSGroup)sgroup;

            foreach (BracketedSGroup.BracketPosition bracket in bsgroup.bracketPositions)
            {
                this.writer.Write("M  SDI ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.writer.Write("  4");
                this.writer.Write(Strings.GetSpaceFilledDouble(bracket.pos1.X, 10, 4));
                this.writer.Write(Strings.GetSpaceFilledDouble(bracket.pos1.Y, 10, 4));
                this.writer.Write(Strings.GetSpaceFilledDouble(bracket.pos2.X, 10, 4));
                this.writer.Write(Strings.GetSpaceFilledDouble(bracket.pos2.Y, 10, 4));
                this.NextLine();
            }
        }

        /// <summary>
        /// For a superatom with connection states, writes one M  SBV line per state: the bond
        /// number of its xbond, then the vector's X and Y. Z is not written.
        /// </summary>
        private void WriteSuperAtomBondVectorInfo(int id, SGroup sgroup)
        {
            if (!(sgroup is SuperatomSGroup))
            {
                return;
            }

            SuperatomSGroup ssgroup = (SuperatomSGroup)sgroup;

            if (ssgroup.cstates.Count == 0)
            {
                return;
            }

            foreach (SuperatomSGroup.CState cstate in ssgroup.cstates)
            {
                this.writer.Write("M  SBV ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt(this.GetBondConTableID(cstate.xbond), 3));
                this.writer.Write(Strings.GetSpaceFilledDouble(cstate.vector.X, 10, 4));
                this.writer.Write(Strings.GetSpaceFilledDouble(cstate.vector.Y, 10, 4));
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes the M  SDT field description as fixed-width text: field name to 30 characters,
        /// type to 2, info to 20, query type to 2, then at most 15 characters of the query
        /// operator.
        /// </summary>
        private void WriteDataSgroupFieldDesc(int id, SGroup sgroup)
        {
            if (!(sgroup is DataSGroup))
            {
                return;
            }

            DataSGroup dsgroup = (DataSGroup)sgroup;

            this.writer.Write("M  SDT ");
            this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
            this.writer.Write(' ');
            this.writer.Write(Strings.GetRightSpaceFilledString(dsgroup.dataSGroupFieldDesc.fieldName, 30));
            this.writer.Write(Strings.GetRightSpaceFilledString(dsgroup.dataSGroupFieldDesc.fieldType, 2));
            this.writer.Write(Strings.GetRightSpaceFilledString(dsgroup.dataSGroupFieldDesc.fieldInfo, 20));
            this.writer.Write(Strings.GetRightSpaceFilledString(dsgroup.dataSGroupFieldDesc.queryType, 2));
            this.writer.Write(Strings.Substring(dsgroup.dataSGroupFieldDesc.queryOperator, 0, 15));
            this.NextLine();
        }

        /// <summary>
        /// Writes the M  SDD display line. It holds the position, one character each for attached
        /// or detached display and absolute or relative placement, U when units are shown or a
        /// space, the character count (ALL when it is 0), a constant 1, the tag character, and
        /// daspPos one wide. The V3000 FIELDDISP value reuses this layout.
        /// </summary>
        private void WriteDataSgroupDisplayInfo(int id, SGroup sgroup)
        {
            if (!(sgroup is DataSGroup))
            {
                return;
            }

            DataSGroup dsgroup = (DataSGroup)sgroup;

            this.writer.Write("M  SDD ");
            this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
            this.writer.Write(' ');
            this.writer.Write(Strings.GetSpaceFilledDouble(dsgroup.dataSGroupDisplayInfo.pos.X, 10, 4));
            this.writer.Write(Strings.GetSpaceFilledDouble(dsgroup.dataSGroupDisplayInfo.pos.Y, 10, 4));
            this.writer.Write("    ");

            switch (dsgroup.dataSGroupDisplayInfo.dataDisplayType)
            {
            case DataSGroup.DataSGroupDisplayInformation.DataDisplayTypes.Attached:
                this.writer.Write('A');
                break;
            case DataSGroup.DataSGroupDisplayInformation.DataDisplayTypes.Detached:
                this.writer.Write('D');
                break;
            }

            switch (dsgroup.dataSGroupDisplayInfo.placementType)
            {
            case DataSGroup.DataSGroupDisplayInformation.PlacementTypes.Absolute:
                this.writer.Write('A');
                break;
            case DataSGroup.DataSGroupDisplayInformation.PlacementTypes.Relative:
                this.writer.Write('R');
                break;
            }

            if (dsgroup.dataSGroupDisplayInfo.displayUnits)
            {
                this.writer.Write('U');
            }
            else
            {
                this.writer.Write(' ');
            }

            this.writer.Write("   ");

            if (dsgroup.dataSGroupDisplayInfo.numberOfCharacters == 0)
            {
                this.writer.Write("ALL");
            }
            else
            {
                this.writer.Write(Strings.GetSpaceFilledInt(dsgroup.dataSGroupDisplayInfo.numberOfCharacters, 3));
            }

            this.writer.Write("  1    ");
            this.writer.Write(dsgroup.dataSGroupDisplayInfo.tagCharacter);
            this.writer.Write("  ");
            this.writer.Write(Strings.GetSpaceFilledInt(dsgroup.dataSGroupDisplayInfo.daspPos, 1));
            this.NextLine();
        }

        /// <summary>
        /// Splits the data into 69-character pieces. While more than 69 characters remain, a full
        /// piece goes on an M  SCD line; the rest ends on an M  SED line. Example: 150 characters
        /// give SCD 69, SCD 69, SED 12, and exactly 138 give one SCD and an SED of 69. Empty data
        /// writes neither line.
        /// </summary>
        private void WriteDataSgroupData(int id, SGroup sgroup)
        {
            if (!(sgroup is DataSGroup))
            {
                return;
            }

            DataSGroup dsgroup = (DataSGroup)sgroup;

            if (dsgroup.sGroupData.Length > 0)
            {
                string remainingData = dsgroup.sGroupData;

                while (remainingData.Length > 69)
                {
                    this.writer.Write("M  SCD ");
                    this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                    this.writer.Write(' ');
                    this.writer.Write(Strings.Substring(remainingData, 0, 69));

                    if (remainingData.Length > 69)
                    {
                        remainingData = Strings.Substring(remainingData, 69);
                    }
                    else
                    {
                        remainingData = "";
                    }

                    this.NextLine();
                }

                this.writer.Write("M  SED ");
                this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
                this.writer.Write(' ');
                this.writer.Write(remainingData);
                this.NextLine();
            }
        }

        /// <summary>
        /// Writes all attachment points of a superatom on a single M  SAP line: the sgroup number,
        /// the point count, then aidx, lvidx and a two-wide id for each point. The points are never
        /// split across several lines.
        /// </summary>
        private void WriteSuperatomAttachPoint(int id, SGroup sgroup)
        {
            if (!(sgroup is SuperatomSGroup))
            {
                return;
            }

            SuperatomSGroup ssgroup = (SuperatomSGroup)sgroup;

            if (ssgroup.saps.Count == 0)
            {
                return;
            }

            this.writer.Write("M  SAP ");
            this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
            this.writer.Write(Strings.GetSpaceFilledInt(ssgroup.saps.Count, 3));

            foreach (SuperatomSGroup.SuperatomAttachPoint sap in ssgroup.saps)
            {
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt(sap.aidx, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt(sap.lvidx, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetRightSpaceFilledString(sap.id, 2));
            }

            this.NextLine();
        }

        /// <summary>
        /// Superatoms whose class is null are skipped; a non-null class is written as it stands on
        /// an M  SCL line.
        /// </summary>
        private void WriteSuperatomClass(int id, SGroup sgroup)
        {
            if (!(sgroup is SuperatomSGroup))
            {
                return;
            }

            SuperatomSGroup ssgroup = (SuperatomSGroup)sgroup;

            if (ssgroup.superatomClass == null)
            {
                return;
            }

            this.writer.Write("M  SCL ");
            this.writer.Write(Strings.GetSpaceFilledInt(id, 3));
            this.writer.Write(' ');
            this.writer.Write(ssgroup.superatomClass);
            this.NextLine();
        }

        /// <summary>
        /// Sgroups with a positive parentIndex add the pair (sgroup number, parentIndex), eight per
        /// M  SPL line.
        /// </summary>
        private void WriteSgroupHierarchyInfo()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.sgroupNo; i++)
            {
                SGroup sgroup;
                this.GetSGroup(this.sgroupAssign[i], out sgroup);

                if (sgroup.parentIndex > 0)
                {
                    pairs.Enqueue(new Pair(i, sgroup.parentIndex));
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  SPL");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// Component sgroups with a non-zero componentNumber add a pair, eight per M  SNC line.
        /// </summary>
        private void WriteSgroupComponentNumbers()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.sgroupNo; i++)
            {
                SGroup sgroup;
                this.GetSGroup(this.sgroupAssign[i], out sgroup);

                if (sgroup is ComponentSGroup)
                {
                    ComponentSGroup comSgroup = (ComponentSGroup)sgroup;

                    if (comSgroup.componentNumber != 0)
                    {
                        pairs.Enqueue(new Pair(i, comSgroup.componentNumber));
                    }
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  SNC");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// M  REG is written only when the registry number exceeds 999999; smaller numbers give no
        /// line in this format. The V3000 counts line, by contrast, writes any non-zero number as
        /// REGNO.
        /// </summary>
        private void WriteLargeRegNo()
        {
            if (this.conTable.registryNumber > 999999)
            {
                this.writer.Write("M  REG ");
                this.writer.Write(this.conTable.registryNumber);
                this.NextLine();
            }
        }

        /// <summary>
        /// Only bracketed sgroups that use parentheses appear in M  SBT, each with the value 1;
        /// other bracket types add nothing.
        /// </summary>
        private void WriteSgroupBracketStyle()
        {
            Queue pairs = new Queue();

            for (int i = 1; i <= this.sgroupNo; i++)
            {
                SGroup sgroup;
                this.GetSGroup(this.sgroupAssign[i], out sgroup);

                if (sgroup is BracketedSGroup)
                {
                    BracketedSGroup bsgroup = (BracketedSGroup)sgroup;
                    if (bsgroup.bracketType == BracketedSGroup.BracketTypes.Parenthesis)
                    {
                        pairs.Enqueue(new Pair(i, 1));
                    }
                }
            }

            while (pairs.Count > 0)
            {
                this.writer.Write("M  SBT");
                this.WriteValuePairs(8, pairs);
                this.NextLine();
            }
        }

        /// <summary>
        /// A factor of zero writes nothing. Otherwise the StoichiometryFactor property is written
        /// ten wide with four decimals.
        /// </summary>
        private void WriteStoichiometryFactor()
        {
            if (this.conTable.stoichiometryFactor == 0)
            {
                return;
            }

            this.writer.Write("M  ESF ");
            this.writer.Write(Strings.GetSpaceFilledDouble(this.conTable.StoichiometryFactor, 10, 4));
            this.NextLine();
        }

        /// <summary>
        /// This method walks extbonds once for the non-virtual entries, and
        /// WriteExtendedBondingSystems walks them again for the virtual ones, so all M  EBT lines
        /// come before all M  EBS lines. Null entries are skipped in both passes. Each EBT line
        /// carries the bond number and the name from ExtBond.CreateNameForExtBondType.
        /// </summary>
        private void WriteExtendedBondTypes()
        {
            foreach (ExtBond extBond in this.conTable.extbonds)
            {
                if ((extBond != null) && (!extBond.VirtualBonding))
                {
                    int bondId = this.GetBondConTableID(extBond.BondId);

                    this.writer.Write("M  EBT ");
                    this.writer.Write(Strings.GetSpaceFilledInt(bondId, 3));
                    this.writer.Write(' ');
                    this.writer.Write(ExtBond.CreateNameForExtBondType(extBond.extbondType));
                    this.NextLine();
                }
            }
        }

        /// <summary>
        /// Virtual entries are identified by their two atom numbers instead of a bond number.
        /// </summary>
        private void WriteExtendedBondingSystems()
        {
            foreach (ExtBond extBond in this.conTable.extbonds)
            {
                if ((extBond != null) && extBond.VirtualBonding)
                {
                    int atomId1 = this.GetAtomConTableID(extBond.AtomFirstId);
                    int atomId2 = this.GetAtomConTableID(extBond.AtomSecondId);

                    this.writer.Write("M  EBS ");
                    this.writer.Write(Strings.GetSpaceFilledInt(atomId1, 3));
                    this.writer.Write(' ');
                    this.writer.Write(Strings.GetSpaceFilledInt(atomId2, 3));
                    this.writer.Write(' ');
                    this.writer.Write(ExtBond.CreateNameForExtBondType(extBond.extbondType));
                    this.NextLine();
                }
            }
        }

        /// <summary>
        /// Writes one M  EDS line per non-null delocalized system: the number of its link atom,
        /// then a count and the numbers of the linked atoms. WriteValueList writes at most fifteen
        /// of those atoms.
        /// </summary>
        private void WriteExtendedDelocalizedSystems()
        {
            foreach (ExtDelocalized extDeloc in this.conTable.extdelocalizeds)
            {
                if (extDeloc != null)
                {
                    int linkedAtomId = this.GetAtomConTableID(extDeloc.LinkAtomId);

                    this.writer.Write("M  EDS ");
                    this.writer.Write(Strings.GetSpaceFilledInt(linkedAtomId, 3));

                    Queue linkedAtomIds = new Queue();

                    foreach (int atomId in extDeloc.LinkedAtomIds)
                    {
                        linkedAtomIds.Enqueue(this.GetAtomConTableID(atomId));
                    }

                    this.WriteValueList(15, linkedAtomIds);
                    this.NextLine();
                }
            }
        }

        /// <summary>
        /// Ends the V2000 property block and, when writeFrame is set, the V3000 frame.
        /// </summary>
        private void WriteEnd()
        {
            this.writer.Write("M  END");
            this.NextLine();
        }

        /// <summary>
        /// Writes the fixed counts line for the V3000 frame; it holds no real counts.
        /// </summary>
        private void WriteV3000CountsLine()
        {
            this.writer.Write("  0  0  0     0  0              0 V3000");
            this.NextLine();
        }

        /// <summary>
        /// Builds the V3000 COUNTS line: atoms, bonds, the sgroup total, a constant 0, the chiral
        /// flag, and REGNO when the registry number is non-zero. The sgroup total adds the ESF,
        /// extended-bond and delocalized entries to the regular sgroups, because
        /// WriteV3000SgroupBlock numbers those entries as sgroups too. Example: 2 sgroups, a
        /// stoichiometry factor, ExtBondCount 3 and ExtDelocalizedCount 1 give 7.
        /// </summary>
        private void WriteV3000NewCountsLine()
        {
            this.atomNo = this.conTable.atoms.Count;
            this.bondNo = this.conTable.bonds.Count;
            this.sgroupNo = this.conTable.sgroups.Count;

            int unknown = this.sgroupNo;
            
            if (this.conTable.stoichiometryFactor != 0)
            {
                unknown++;
            }

            unknown += this.conTable.ExtBondCount;
            unknown += this.conTable.ExtDelocalizedCount;

            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(NumberFormatInfo.InvariantInfo, "COUNTS {0} {1} {2} {3}", this.atomNo, this.bondNo, unknown, 0);

            if (this.conTable.chiral)
            {
                sb.Append(" 1");
            }
            else
            {
                sb.Append(" 0");
            }

            if (this.conTable.registryNumber != 0)
            {
                sb.AppendFormat(NumberFormatInfo.InvariantInfo, " REGNO={0}", this.conTable.registryNumber);
            }

            this.WriteV3000Line(sb.ToString());
        }

        /// <summary>
        /// Writes each atom as one logical V3000 line: its number, symbol, X Y Z and mapping
        /// number, followed by KEY=value entries only for properties that differ from their
        /// defaults. Unlike the V2000 atom line, charge, mass, valence and hydrogen count are
        /// written as stored, with no range mapping. An empty table writes no ATOM block at all.
        /// </summary>
        private void WriteV3000AtomBlock()
        {
            if (this.atomNo == 0)
            {
                return;
            }

            this.WriteV3000Line("BEGIN ATOM");

            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0} ", i);

                // Every atom kind except RGroupAtom writes its ToString here, including atom
                // lists; RGroupAtom writes R#.
                switch (atom.atomType)
                {
                case Atom.AtomTypes.PSEAtom:
                case Atom.AtomTypes.NonPSEAtom:
                case Atom.AtomTypes.QueryAtom:
                case Atom.AtomTypes.AtomList:
                case Atom.AtomTypes.LonePairAtom:
                case Atom.AtomTypes.StarAtom:
                    sb.Append(atom.ToString());
                    break;
                case Atom.AtomTypes.RGroupAtom:
                    sb.Append("R#");
                    break;
                }

                sb.Append(' ');
                // Coordinates use the invariant culture, so the decimal separator is a dot
                // whatever the current culture is.
                sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0} {1} {2} ", atom.pos.X, atom.pos.Y, atom.pos.Z);
                sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0}", atom.atomMappingNumber);

                if (atom.charge != 0)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " CHG={0}", atom.charge);
                }

                // Radical codes are Singlet 1, Doublet 2 and Triplet 3; any other type that is not
                // None still writes RAD=0.
                if (atom.radicalType != Atom.RadicalTypes.None)
                {
                    int radical = 0;

                    switch (atom.radicalType)
                    {
                    case Atom.RadicalTypes.Singlet:
                        radical = 1;
                        break;
                    case Atom.RadicalTypes.Doublet:
                        radical = 2;
                        break;
                    case Atom.RadicalTypes.Triplet:
                        radical = 3;
                        break;
                    }

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " RAD={0}", radical);
                }

                // Parity codes are the same as in the V2000 atom line, and CFG is written only
                // when the atom is not NotStereo.
                if (atom.stereoParity != Atom.StereoParities.NotStereo)
                {
                    int cfg = 0;

                    switch (atom.stereoParity)
                    {
                    case Atom.StereoParities.Odd:
                        cfg = 1;
                        break;
                    case Atom.StereoParities.Even:
                        cfg = 2;
                        break;
                    case Atom.StereoParities.EitherOrUmarked:
                        cfg = 3;
                        break;
                    }

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " CFG={0}", cfg);
                }

                if (atom.isotope != 0)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " MASS={0}", atom.isotope);
                }

                if (atom.valence != 0)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " VAL={0}", atom.valence);
                }

                if (atom.reqHydrogenCount != 0)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " HCOUNT={0}", atom.reqHydrogenCount);
                }

                if (atom.stereoBox == Atom.StereoBoxes.Consider)
                {
                    sb.Append(" STBOX=1");
                }

                if (atom.invRetConfig != Atom.InvRetConfigs.None)
                {
                    int invregon = 0;

                    switch (atom.invRetConfig)
                    {
                    case Atom.InvRetConfigs.Inverted:
                        invregon = 1;
                        break;
                    case Atom.InvRetConfigs.Retained:
                        invregon = 2;
                        break;
                    }

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " INVRET={0}", invregon);
                }

                if (atom.exactChange)
                {
                    sb.Append(" EXACHG=1");
                }

                if (atom.querySubstCount != 0)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " SUBST={0}", atom.querySubstCount);
                }

                if (atom.unsaturated)
                {
                    sb.Append(" UNSAT=1");
                }

                if (atom.ringBondCount != 0)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " RBCNT={0}", atom.ringBondCount);
                }

                // FirstAndSecond is written as -1 here, while the V2000 M  APO line uses 3 for the
                // same case.
                if (atom.attachmentPoint != Atom.AttachmentPoints.Unspecified)
                {
                    int attchpt = 0;

                    switch (atom.attachmentPoint)
                    {
                    case Atom.AttachmentPoints.FirstOnly:
                        attchpt = 1;
                        break;
                    case Atom.AttachmentPoints.SecondOnly:
                        attchpt = 2;
                        break;
                    case Atom.AttachmentPoints.FirstAndSecond:
                        attchpt = - 1;
                        break;
                    }

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " ATTCHPT={0}", attchpt);
                }

                // An R-group atom carries its single rgroupNum as a one-element list; for example,
                // rgroupNum 2 gives RGROUPS=(1 2).
                if (atom is RGroupAtom)
                {
                    RGroupAtom rgroupAtom = (RGroupAtom)atom;
                    IntCollection values = new IntCollection();
                    values.Add(rgroupAtom.rgroupNum);
                    sb.Append(" RGROUPS=");
                    this.WriteV3000IntList(sb, values);
                }

                // ATTCHORD lists neighbour/order pairs: each neighbour is converted to an atom
                // number and each order value is added as stored. With both orders set the list
                // holds four values; with neither it is written as (0).
                if (atom is RGroupAtom)
                {
                    RGroupAtom rgroupAtom = (RGroupAtom)atom;
                    IntCollection values = new IntCollection();

                    if (rgroupAtom.firstAttachOrder != null)
                    {
                        int neightbourInternID = rgroupAtom.firstAttachOrder.neighbour;
                        int orderInternID = rgroupAtom.firstAttachOrder.order;
                        values.Add(this.GetAtomConTableID(neightbourInternID));
                        values.Add(orderInternID);
                    }

                    if (rgroupAtom.secondAttachOrder != null)
                    {
                        int neightbourInternID = rgroupAtom.secondAttachOrder.neighbour;
                        int orderInternID = rgroupAtom.secondAttachOrder.order;
                        values.Add(this.GetAtomConTableID(neightbourInternID));
                        values.Add(orderInternID);
                    }

                    sb.Append(" ATTCHORD=");
                    this.WriteV3000IntList(sb, values);
                }

                // WriteV3000Line wraps the assembled line when it is long, so an atom with many
                // keywords can span several M  V30 lines.
                this.WriteV3000Line(sb.ToString());
            }

            this.WriteV3000Line("END ATOM");
        }

        /// <summary>
        /// Writes each bond as its number, type code and two atom numbers, followed by optional
        /// CFG, TOPO, RXCTR and STBOX keywords. No block is written when there are no bonds.
        /// </summary>
        private void WriteV3000BondBlock()
        {
            if (this.bondNo <= 0)
            {
                return;
            }

            this.WriteV3000Line("BEGIN BOND");

            for (int i = 1; i <= this.bondNo; i++)
            {
                Bond bond;
                this.GetBond(this.bondAssign[i], out bond);

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0} ", i);

                // type starts at 1, so a bond type that matches no case is written as 1, like
                // Single.
                int type = 1;

                switch (bond.bondType)
                {
                case Bond.BondTypes.Single:
                    type = 1;
                    break;
                case Bond.BondTypes.Double:
                    type = 2;
                    break;
                case Bond.BondTypes.Triple:
                    type = 3;
                    break;
                case Bond.BondTypes.Aromatic:
                    type = 4;
                    break;
                case Bond.BondTypes.SingleOrDouble:
                    type = 5;
                    break;
                case Bond.BondTypes.SingleOrAromatic:
                    type = 6;
                    break;
                case Bond.BondTypes.DoubleOrAromatic:
                    type = 7;
                    break;
                case Bond.BondTypes.Any:
                    type = 8;
                    break;
                }

                sb.AppendFormat("{0} ", type);

                int id1 = this.GetAtomConTableID(bond.firstAtom);
                int id2 = this.GetAtomConTableID(bond.secondAtom);

                sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0} {1} ", id1, id2);

                // The V3000 stereo codes differ from the V2000 ones: single Up 1, Either 2, Down
                // 3, and double CisTrans 2. A code of 0 means CFG is left out.
                int cfg = 0;

                if (bond.bondType == Bond.BondTypes.Single)
                {
                    switch (bond.stereoConfiguration)
                    {
                    case Bond.StereoConfigurations.Up:
                        cfg = 1;
                        break;
                    case Bond.StereoConfigurations.Either:
                        cfg = 2;
                        break;
                    case Bond.StereoConfigurations.Down:
                        cfg = 3;
                        break;
                    }
                }

                if (bond.bondType == Bond.BondTypes.Double)
                {
                    switch (bond.stereoConfiguration)
                    {
                    case Bond.StereoConfigurations.CisTrans:
                        cfg = 2;
                        break;
                    }
                }

                if (cfg != 0)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " CFG={0}", cfg);
                }

                // Topology is written only when it is not Either: Ring 1, Chain 2, and any other
                // value 0.
                if (bond.bondTopology != Bond.BondTopologies.Either)
                {
                    int topo = 0;

                    switch (bond.bondTopology)
                    {
                    case Bond.BondTopologies.Ring:
                        topo = 1;
                        break;
                    case Bond.BondTopologies.Chain:
                        topo = 2;
                        break;
                    }

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " TOPO={0}", topo);
                }

                // Reacting-centre codes match the V2000 bond line. Unmarked, which is written
                // there as 0, is left out here.
                if (bond.reactingCenterStatus != Bond.ReactingCenterStatuses.Unmarked)
                {
                    int rxctr = 0;

                    switch (bond.reactingCenterStatus)
                    {
                    case Bond.ReactingCenterStatuses.NotCenter:
                        rxctr = - 1;
                        break;
                    case Bond.ReactingCenterStatuses.Center:
                        rxctr = 1;
                        break;
                    case Bond.ReactingCenterStatuses.NoChange:
                        rxctr = 2;
                        break;
                    case Bond.ReactingCenterStatuses.BondMadeBroken:
                        rxctr = 4;
                        break;
                    case Bond.ReactingCenterStatuses.BondOrderChanges:
                        rxctr = 8;
                        break;
                    case Bond.ReactingCenterStatuses.CenterAndBondOrderChanges:
                        rxctr = 9;
                        break;
                    case Bond.ReactingCenterStatuses.CenterAndBondMadeBroken:
                        rxctr = 5;
                        break;
                    case Bond.ReactingCenterStatuses.BondMadeBrokenAndOrderChanges:
                        rxctr = 12;
                        break;
                    case Bond.ReactingCenterStatuses.CenterBondMadeBrokenAndOrderChanges:
                        rxctr = 13;
                        break;
                    }

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " RXCTR={0}", rxctr);
                }

                // The V2000 bond writer in this class has no column for this flag.
                if (bond.stereoBox == Bond.StereoBoxes.Consider)
                {
                    sb.Append(" STBOX=1");
                }

                this.WriteV3000Line(sb.ToString());
            }

            this.WriteV3000Line("END BOND");
        }

        /// <summary>
        /// Writes the SGROUP block when there is at least one regular sgroup, a stoichiometry
        /// factor, an extended bond or a delocalized system; otherwise the block is left out.
        /// Regular sgroups come first, numbered 1..sgroupNo, and the extended entries are numbered
        /// on from sgroupNo + 1.
        /// </summary>
        private void WriteV3000SgroupBlock()
        {
            if (this.sgroupNo <= 0 && this.conTable.stoichiometryFactor == 0 && this.conTable.extbonds.Count <= 0 && this.conTable.ExtDelocalizedCount <= 0)
            {
                return;
            }

            this.WriteV3000Line("BEGIN SGROUP");

            for (int i = 1; i <= this.sgroupNo; i++)
            {
                StringBuilder sb = new StringBuilder();
                SGroup sgroup;
                this.GetSGroup(this.sgroupAssign[i], out sgroup);

                // Each line starts with the sgroup number, the three-letter type and a constant 0,
                // followed by optional keywords. A type that matches no case leaves an empty type
                // string.
                sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0} ", i);

                string type = "";

                switch (sgroup.sgroupType)
                {
                case SGroup.SGroupTypes.Superatom:
                    type = "SUP";
                    break;
                case SGroup.SGroupTypes.Multiple:
                    type = "MUL";
                    break;
                case SGroup.SGroupTypes.SRU:
                    type = "SRU";
                    break;
                case SGroup.SGroupTypes.Monomer:
                    type = "MON";
                    break;
                case SGroup.SGroupTypes.Mer:
                    type = "MER";
                    break;
                case SGroup.SGroupTypes.Copolymer:
                    type = "COP";
                    break;
                case SGroup.SGroupTypes.Crosslink:
                    type = "CRO";
                    break;
                case SGroup.SGroupTypes.Modification:
                    type = "MOD";
                    break;
                case SGroup.SGroupTypes.Graft:
                    type = "GRA";
                    break;
                case SGroup.SGroupTypes.Component:
                    type = "COM";
                    break;
                case SGroup.SGroupTypes.Mixture:
                    type = "MIX";
                    break;
                case SGroup.SGroupTypes.Formulation:
                    type = "FOR";
                    break;
                case SGroup.SGroupTypes.Data:
                    type = "DAT";
                    break;
                case SGroup.SGroupTypes.Any:
                    type = "ANY";
                    break;
                case SGroup.SGroupTypes.Generic:
                    type = "GEN";
                    break;
                }

                sb.Append(type);
                sb.Append(' ');
                sb.Append('0');

                // The atom, bond, crossing-bond and parent-atom lists are written only when
                // non-empty, each as (count ids...) with the ids converted to output numbers.
                // Unlike the V2000 M  SBL line, a data sgroup writes both XBONDS and CBONDS here.
                if (sgroup.atoms.Count > 0)
                {
                    sb.Append(" ATOMS=");
                    IntCollection values = new IntCollection();

                    foreach (int internID in sgroup.atoms)
                    {
                        values.Add(this.GetAtomConTableID(internID));
                    }

                    this.WriteV3000IntList(sb, values);
                }

                if (sgroup.xbonds.Count > 0)
                {
                    sb.Append(" XBONDS=");
                    IntCollection values = new IntCollection();

                    foreach (int internID in sgroup.xbonds)
                    {
                        values.Add(this.GetBondConTableID(internID));
                    }

                    this.WriteV3000IntList(sb, values);
                }

                if (sgroup is DataSGroup && ((DataSGroup)sgroup).cbonds.Count > 0)
                {
                    sb.Append(" CBONDS=");
                    IntCollection values = new IntCollection();

                    foreach (int internID in ((DataSGroup)sgroup).cbonds)
                    {
                        values.Add(this.GetBondConTableID(internID));
                    }

                    this.WriteV3000IntList(sb, values);
                }

                if (sgroup is MultipleSGroup && ((MultipleSGroup)sgroup).patoms.Count > 0)
                {
                    sb.Append(" PATOMS=");
                    IntCollection values = new IntCollection();

                    foreach (int internID in ((MultipleSGroup)sgroup).patoms)
                    {
                        values.Add(this.GetAtomConTableID(internID));
                    }

                    this.WriteV3000IntList(sb, values);
                }

                if (sgroup is CopolymerSGroup)
                {
                    CopolymerSGroup copSgroup = (CopolymerSGroup)sgroup;

                    switch (copSgroup.copolymerSubType)
                    {
                    case CopolymerSGroup.CopolymerSubTypes.Alternate:
                        sb.Append(" SUBTYPE=ALT");
                        break;
                    case CopolymerSGroup.CopolymerSubTypes.Random:
                        sb.Append(" SUBTYPE=RAN");
                        break;
                    case CopolymerSGroup.CopolymerSubTypes.Block:
                        sb.Append(" SUBTYPE=BLO");
                        break;
                    }
                }

                if (sgroup is MultipleSGroup)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " MULT={0}", ((MultipleSGroup)sgroup).repeatCount);
                }

                if (sgroup is ConnectivityBracketedSGroup)
                {
                    ConnectivityBracketedSGroup cbSgroup = (ConnectivityBracketedSGroup)sgroup;

                    switch (cbSgroup.connectivity)
                    {
                    case ConnectivityBracketedSGroup.Connectivities.HH:
                        sb.Append(" CONNECT=HH");
                        break;
                    case ConnectivityBracketedSGroup.Connectivities.HT:
                        sb.Append(" CONNECT=HT");
                        break;
                    }
                }

                if (sgroup.parentIndex > 0)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " PARENT={0}", sgroup.parentIndex);
                }

                if (sgroup is ComponentSGroup && ((ComponentSGroup)sgroup).componentNumber > 0)
                {
                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, " COMPNO={0}", ((ComponentSGroup)sgroup).componentNumber);
                }

                // For bracketed sgroups with correspondences, XBHEAD lists every xb3 but is
                // written only when at least one xb3 is non-zero, and XBCORR lists the xb1, xb2
                // pairs. Example: correspondences (3,4,0) and (5,6,0) give no XBHEAD and XBCORR=(4
                // 3 4 5 6).
                if (sgroup is BracketedSGroup)
                {
                    BracketedSGroup bsgroup = (BracketedSGroup)sgroup;

                    if (bsgroup.sgroupCorrespondences.Count > 0)
                    {
                        IntCollection values = new IntCollection();
                        bool onlySingle = true;

                        foreach (BracketedSGroup.SGroupCorrespondence sgroupCor in bsgroup.sgroupCorrespondences)
                        {
                            if (sgroupCor.xb3 != 0)
                            {
                                onlySingle = false;
                            }

                            values.Add(sgroupCor.xb3);
                        }

                        if (!onlySingle)
                        {
                            sb.Append(" XBHEAD=");
                            this.WriteV3000IntList(sb, values);
                        }

                        values = new IntCollection();

                        foreach (BracketedSGroup.SGroupCorrespondence sgroupCor in bsgroup.sgroupCorrespondences)
                        {
                            values.Add(sgroupCor.xb1);
                            values.Add(sgroupCor.xb2);
                        }

                        sb.Append(" XBCORR=");
                        this.WriteV3000IntList(sb, values);
                    }
                }

                // Superatoms always write LABEL with their abbreviation; SRU groups write it only
                // when their label is not exactly "n".
                if (sgroup is SuperatomSGroup)
                {
                    SuperatomSGroup ssgroup = (SuperatomSGroup)sgroup;
                    sb.Append(" LABEL=");
                    sb.Append(ssgroup.abbreviation);
                }
                else if (sgroup is SRUSGroup)
                {
                    SRUSGroup srusgroup = (SRUSGroup)sgroup;

                    if (srusgroup.sruLabel != "n")
                    {
                        sb.Append(" LABEL=");
                        sb.Append(srusgroup.sruLabel);
                    }
                }

                if (sgroup is BracketedSGroup)
                {
                    BracketedSGroup bsgroup = (BracketedSGroup)sgroup;

                    // Each bracket adds one BRKXYZ entry: a counted list of the nine coordinates
                    // of pos1, pos2 and pos3.
                    foreach (BracketedSGroup.BracketPosition bracket in bsgroup.bracketPositions)
                    {
                        sb.AppendFormat(NumberFormatInfo.InvariantInfo, " BRKXYZ=(9 {0} {1} {2} {3} {4} {5} {6} {7} {8})", bracket.pos1.X, bracket.pos1.Y, bracket.pos1.Z, bracket.pos2.X, bracket.pos2.Y, bracket.pos2.Z, bracket.pos3.X, bracket.pos3.Y, bracket.pos3.Z);
                    }
                }

                // An expanded superatom adds ESTATE=E. Each connection state adds a CSTATE entry
                // with the bond number and the three components of its vector.
                if (sgroup is SuperatomSGroup)
                {
                    SuperatomSGroup ssgroup = (SuperatomSGroup)sgroup;
                    
                    if (ssgroup.expanded)
                    {
                        sb.Append(" ESTATE=E");
                    }

                    foreach (SuperatomSGroup.CState cstate in ssgroup.cstates)
                    {
                        sb.AppendFormat(NumberFormatInfo.InvariantInfo, " CSTATE=(4 {0} {1} {2} {3})", this.GetBondConTableID(cstate.xbond), cstate.vector.X, cstate.vector.Y, cstate.vector.Z);
                    }
                }

                // Data sgroup values are quoted. FIELDNAME, FIELDINFO, QUERYTYPE, QUERYOP and
                // FIELDDATA are written only when non-empty, while FIELDDISP is always written,
                // using the same fixed layout as the V2000 M  SDD line. The data string goes out
                // in one piece with no 69-character split; only WriteV3000Line wraps it.
                if (sgroup is DataSGroup)
                {
                    DataSGroup dsgroup = (DataSGroup)sgroup;

                    string fieldName = dsgroup.dataSGroupFieldDesc.fieldName;

                    if (fieldName.Length > 0)
                    {
                        sb.Append(" FIELDNAME=\"");
                        sb.Append(fieldName);
                        sb.Append("\"");
                    }

                    string fieldInfo = dsgroup.dataSGroupFieldDesc.fieldInfo;

                    if (fieldInfo.Length > 0)
                    {
                        sb.Append(" FIELDINFO=\"");
                        sb.Append(fieldInfo);
                        sb.Append("\"");
                    }

                    sb.Append(" FIELDDISP=\"");
                    sb.Append(Strings.GetSpaceFilledDouble(dsgroup.dataSGroupDisplayInfo.pos.X, 10, 4));
                    sb.Append(Strings.GetSpaceFilledDouble(dsgroup.dataSGroupDisplayInfo.pos.Y, 10, 4));
                    sb.Append("    ");

                    switch (dsgroup.dataSGroupDisplayInfo.dataDisplayType)
                    {
                    case DataSGroup.DataSGroupDisplayInformation.DataDisplayTypes.Attached:
                        sb.Append('A');
                        break;
                    case DataSGroup.DataSGroupDisplayInformation.DataDisplayTypes.Detached:
                        sb.Append('D');
                        break;
                    }

                    switch (dsgroup.dataSGroupDisplayInfo.placementType)
                    {
                    case DataSGroup.DataSGroupDisplayInformation.PlacementTypes.Absolute:
                        sb.Append('A');
                        break;
                    case DataSGroup.DataSGroupDisplayInformation.PlacementTypes.Relative:
                        sb.Append('R');
                        break;
                    }

                    if (dsgroup.dataSGroupDisplayInfo.displayUnits)
                    {
                        sb.Append('U');
                    }
                    else
                    {
                        sb.Append(' ');
                    }

                    sb.Append("   ");

                    if (dsgroup.dataSGroupDisplayInfo.numberOfCharacters == 0)
                    {
                        sb.Append("ALL");
                    }
                    else
                    {
                        sb.Append(Strings.GetSpaceFilledInt(dsgroup.dataSGroupDisplayInfo.numberOfCharacters, 3));
                    }

                    sb.Append("  1    ");
                    sb.Append(dsgroup.dataSGroupDisplayInfo.tagCharacter);
                    sb.Append("  ");
                    sb.Append(Strings.GetSpaceFilledInt(dsgroup.dataSGroupDisplayInfo.daspPos, 1));
                    sb.Append("\"");

                    string queryType = dsgroup.dataSGroupFieldDesc.queryType;

                    if (queryType.Length > 0)
                    {
                        sb.Append(" QUERYTYPE=\"");
                        sb.Append(queryType);
                        sb.Append("\"");
                    }

                    string queryOp = dsgroup.dataSGroupFieldDesc.queryOperator;

                    if (queryOp.Length > 0)
                    {
                        sb.Append(" QUERYOP=\"");
                        sb.Append(queryOp);
                        sb.Append("\"");
                    }

                    string data = dsgroup.sGroupData;

                    if (data.Length > 0)
                    {
                        sb.Append(" FIELDDATA=\"");
                        sb.Append(data);
                        sb.Append("\"");
                    }
                }

                // A superatom writes CLASS only when its class is non-empty, and one SAP=(3 ...)
                // entry per attachment point, with aidx and lvidx converted to atom numbers.
                if (sgroup is SuperatomSGroup)
                {
                    SuperatomSGroup ssgroup = (SuperatomSGroup)sgroup;
                    
                    if (ssgroup.superatomClass != null && ssgroup.superatomClass.Length > 0)
                    {
                        sb.Append(" CLASS=");
                        sb.Append(ssgroup.superatomClass);
                    }

                    foreach (SuperatomSGroup.SuperatomAttachPoint sap in ssgroup.saps)
                    {
                        sb.AppendFormat(NumberFormatInfo.InvariantInfo, " SAP=(3 {0} {1} {2})", this.GetAtomConTableID(sap.aidx), this.GetAtomConTableID(sap.lvidx), sap.id);
                    }
                }

                // BRKTYP=PAREN is written only for parenthesis brackets, as with M  SBT in V2000.
                if (sgroup is BracketedSGroup)
                {
                    BracketedSGroup bsgroup = (BracketedSGroup)sgroup;

                    if (bsgroup.bracketType == BracketedSGroup.BracketTypes.Parenthesis)
                    {
                        sb.Append(" BRKTYP=PAREN");
                    }
                }

                this.WriteV3000Line(sb.ToString());
            }

            // Extended entries are numbered after the regular sgroups, and the counter advances
            // after each line. Example: with 3 sgroups, a stoichiometry factor and one non-virtual
            // extended bond, ESF gets 4 and EBT gets 5.
            int extSgroupIndex = this.sgroupNo + 1;

            if (this.conTable.stoichiometryFactor != 0)
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0} ESF 0 LABEL={1}", extSgroupIndex++, this.conTable.stoichiometryFactor);

                this.WriteV3000Line(sb.ToString());
            }

            // Non-virtual extended bonds are written in a first pass and virtual ones in a second,
            // so EBT lines always come before EBS lines, in the same order as in V2000.
            foreach (ExtBond extbond in this.conTable.extbonds)
            {
                if ((extbond != null) && (!extbond.VirtualBonding))
                {
                    StringBuilder sb = new StringBuilder();

                    int bondId = this.GetBondConTableID(extbond.BondId);

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0} EBT {1} LABEL={2}", extSgroupIndex++, bondId, ExtBond.CreateNameForExtBondType(extbond.extbondType));

                    this.WriteV3000Line(sb.ToString());
                }
            }

            foreach (ExtBond extbond in this.conTable.extbonds)
            {
                if ((extbond != null) && extbond.VirtualBonding)
                {
                    StringBuilder sb = new StringBuilder();

                    int atomId1 = this.GetAtomConTableID(extbond.AtomFirstId);
                    int atomId2 = this.GetAtomConTableID(extbond.AtomSecondId);

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0} EBS {1} {2} LABEL={3}", extSgroupIndex++, atomId1, atomId2, ExtBond.CreateNameForExtBondType(extbond.extbondType));

                    this.WriteV3000Line(sb.ToString());
                }
            }

            // Each delocalized system writes its link atom number and an ATOMS list holding all of
            // its linked atom numbers, with no fifteen-entry limit as in the V2000 line.
            foreach (ExtDelocalized extdel in this.conTable.extdelocalizeds)
            {
                if (extdel != null)
                {
                    StringBuilder sb = new StringBuilder();

                    int linkedAtomId = this.GetAtomConTableID(extdel.LinkAtomId);

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0} EDS {1} ATOMS=", extSgroupIndex++, linkedAtomId);

                    IntCollection linkedAtomIds = new IntCollection();

                    foreach (int atomId in extdel.LinkedAtomIds)
                    {
                        linkedAtomIds.Add(this.GetAtomConTableID(atomId));
                    }

                    this.WriteV3000IntList(sb, linkedAtomIds);

                    this.WriteV3000Line(sb.ToString());
                }
            }

            this.WriteV3000Line("END SGROUP");
        }

        /// <summary>
        /// For each atom with a linkNode, writes a LINKNODE line whose two atom pairs both start
        /// with the atom's own number. The values of linkNode.b and linkNode.c are converted to
        /// output numbers.
        /// </summary>
        private void WriteV3000LinkAtomLines()
        {
            for (int i = 1; i <= this.atomNo; i++)
            {
                Atom atom;
                this.GetAtom(this.atomAssign[i], out atom);

                if (atom.linkNode != null)
                {
                    StringBuilder sb = new StringBuilder();

                    sb.AppendFormat(NumberFormatInfo.InvariantInfo, "LINKNODE 1 {0} 2 {1} {2} {3} {4}", atom.linkNode.repeats, i, this.GetAtomConTableID(atom.linkNode.b), i, this.GetAtomConTableID(atom.linkNode.c));

                    this.WriteV3000Line(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Writes a logical V3000 line as one or more physical M  V30 lines. While more than 73
        /// characters remain, 72 are written followed by a '-' continuation mark, and the rest is
        /// carried on. Example: a 100-character line becomes 72 characters plus '-', then 28. A
        /// line of exactly 73 characters is written whole, and an empty string writes nothing.
        /// </summary>
        private void WriteV3000Line(string line)
        {
            while (line.Length > 73)
            {
                this.writer.Write("M  V30 ");
                this.writer.Write(Strings.Substring(line, 0, 72));
                this.writer.Write('-');
                this.NextLine();
                line = Strings.Substring(line, 72);
            }

            if (line.Length > 0)
            {
                this.writer.Write("M  V30 ");
                this.writer.Write(line);
                this.NextLine();
            }
        }

        /// <summary>
        /// Appends a counted list in the form (count v1 v2 ...). Example: the values 4 and 7 append
        /// (2 4 7), and an empty collection appends (0).
        /// </summary>
        private void WriteV3000IntList(StringBuilder sb, IntCollection values)
        {
            sb.Append('(');
            sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0}", values.Count);

            foreach (int internID in values)
            {
                sb.AppendFormat(" {0}", internID);
            }

            sb.Append(')');
        }

        /// <summary>
        /// Writes the same counted-list layout straight to a TextWriter instead of a StringBuilder.
        /// </summary>
        private void WriteV3000IntList(TextWriter writer, IntCollection values)
        {
            writer.Write('(');
            writer.Write(values.Count);

            foreach (int internID in values)
            {
                writer.Write(' ');
                writer.Write(internID);
            }

            writer.Write(')');
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="maxEntryCount">For internal use only.</param>
        /// <param name="pairs">For internal use only.</param>
        private void WriteValuePairs(int maxEntryCount, Queue pairs)
        {
            // Writes up to maxEntryCount pairs from the front of the queue, preceded by how many
            // are on this line, and leaves the rest for the caller's next line. Both members are
            // cast to int, so only integer pairs may be queued here; string values go through
            // WriteValueStringPairs. Example: 10 pairs with maxEntryCount 8 write a count of 8 now
            // and leave 2.
            int count = Math.Min(maxEntryCount, pairs.Count);
            this.writer.Write(Strings.GetSpaceFilledInt(count, 3));

            for (int i = 1; i <= count; i++)
            {
                Pair pair = (Pair)pairs.Dequeue();
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt((int)pair.first, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt((int)pair.second, 3));
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="maxEntryCount">For internal use only.</param>
        /// <param name="quads">For internal use only.</param>
        private void WriteValueQuads(int maxEntryCount, Queue quads)
        {
            // Works like WriteValuePairs but for four-value entries; each member of each Quad must
            // hold an int.
            int count = Math.Min(maxEntryCount, quads.Count);
            this.writer.Write(Strings.GetSpaceFilledInt(count, 3));

            for (int i = 1; i <= count; i++)
            {
                Quad quad = (Quad)quads.Dequeue();
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt((int)quad.first, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt((int)quad.second, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt((int)quad.third, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt((int)quad.fourth, 3));
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="maxEntryCount">For internal use only.</param>
        /// <param name="pairs">For internal use only.</param>
        private void WriteValueStringPairs(int maxEntryCount, Queue pairs)
        {
            // Handles pairs whose second member is a string, written three wide; the type, subtype
            // and connectivity codes use this path.
            int count = Math.Min(maxEntryCount, pairs.Count);
            this.writer.Write(Strings.GetSpaceFilledInt(count, 3));

            for (int i = 1; i <= count; i++)
            {
                Pair pair = (Pair)pairs.Dequeue();
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt((int)pair.first, 3));
                this.writer.Write(' ');
                this.writer.Write(Strings.GetRightSpaceFilledString((string)pair.second, 3));
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="pairs">For internal use only.</param>
        private void WriteValueStringPair(Queue pairs)
        {
            // Writes exactly one string pair, with no leading count and no line break. The queue
            // must hold at least one entry, because Dequeue on an empty Queue throws.
            Pair pair = (Pair)pairs.Dequeue();
            this.writer.Write(Strings.GetSpaceFilledInt((int)pair.first, 3));
            this.writer.Write(' ');
            this.writer.Write(Strings.GetRightSpaceFilledString((string)pair.second, 3));
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="maxEntryCount">For internal use only.</param>
        /// <param name="values">For internal use only.</param>
        private void WriteValueList(int maxEntryCount, Queue values)
        {
            // Writes up to maxEntryCount integers from the queue, preceded by the number written;
            // any values left in the queue are for the caller's next line. The entries must be
            // boxed ints.
            int count = Math.Min(maxEntryCount, values.Count);
            this.writer.Write(Strings.GetSpaceFilledInt(count, 3));

            for (int i = 1; i <= count; i++)
            {
                int value = (int)values.Dequeue();
                this.writer.Write(' ');
                this.writer.Write(Strings.GetSpaceFilledInt(value, 3));
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="internID">For internal use only.</param>
        /// <param name="atom">For internal use only.</param>
        /// <returns>For internal use only.</returns>
        private bool GetAtom(int internID, out Atom atom)
        {
            // Looks up the atom by internal id and returns false when the indexer yields null. The
            // callers in this class ignore the result and use the atom directly.
            atom = (Atom)this.conTable.atoms[internID];
            return atom != null;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="internID">For internal use only.</param>
        /// <param name="bond">For internal use only.</param>
        /// <returns>For internal use only.</returns>
        private bool GetBond(int internID, out Bond bond)
        {
            // Does the same lookup for bonds.
            bond = (Bond)this.conTable.bonds[internID];
            return bond != null;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="internID">For internal use only.</param>
        /// <param name="sgroup">For internal use only.</param>
        /// <returns>For internal use only.</returns>
        private bool GetSGroup(int internID, out SGroup sgroup)
        {
            // Does the same lookup for sgroups.
            sgroup = (SGroup)this.conTable.sgroups[internID];
            return sgroup != null;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="internID">For internal use only.</param>
        /// <returns>For internal use only.</returns>
        private int GetAtomConTableID(int internID)
        {
            // Reverse lookup by linear scan of atomAssign. Returns the 1-based output number, or 0
            // when the id has not been assigned. Example: with atomAssign = [0, 17, 4, 9], id 9
            // gives 3 and id 5 gives 0. Slot 0 is never scanned. Each call costs up to atomNo
            // comparisons, and it runs for every bond endpoint and list entry.
            for (int i = 1; i <= this.atomNo; i++)
            {
                if (this.atomAssign[i] == internID)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="internID">For internal use only.</param>
        /// <returns>For internal use only.</returns>
        private int GetBondConTableID(int internID)
        {
            // Does the same reverse lookup over bondAssign; an unknown bond id gives 0.
            for (int i = 1; i <= this.bondNo; i++)
            {
                if (this.bondAssign[i] == internID)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="internID">For internal use only.</param>
        /// <returns>For internal use only.</returns>
        private int GetSGroupConTableID(int internID)
        {
            // Does the same reverse lookup over sgroupAssign.
            for (int i = 1; i <= this.sgroupNo; i++)
            {
                if (this.sgroupAssign[i] == internID)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        private void NextLine()
        {
            // Every line break has to go through here so result.lastWrittenLine counts the lines
            // written. Warnings record that counter while a line is still being built, so writing
            // a newline directly would shift their positions.
            this.writer.WriteLine();
            this.result.lastWrittenLine++;
        }
    }
}
