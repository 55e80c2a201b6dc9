using System;

namespace bradeto.Lib.Classes.Chem.Data
{
    /// <summary>
    /// Represents a complete mol file. Contains all information that can be found in a V2000 mol file.
    /// </summary>
    public class MolFile : System.ICloneable
    {
        /// <summary>
        /// Holds the header text only. OriginalString appends the connection table's original text
        /// to it.
        /// </summary>
        internal string orgString;      // if string from file
        internal string moleculeName;
        internal string initials;
        internal string programName;
        internal MolRxnFileDate date;
        internal string dimensionalCode;
        internal int scalingFactor1;
        internal double scalingFactor2;
        internal double energy;
        internal int registryNumber;
        internal string comment;
        internal ConTable conTable;

        public MolFile()
        {
            comment = null;
            conTable = new ConTable();
            date = new MolRxnFileDate();
            // A new file is 2D by default. Both scaling factors and the energy start at 0.
            dimensionalCode = "2D";
            energy = 0;
            initials = null;
            moleculeName = null;
            orgString = null;
            programName = null;
            registryNumber = 0;
            scalingFactor1 = 0;
            scalingFactor2 = 0;
        }
        /// <summary>
        /// Gets the original string, if any.
        /// </summary>
        public string OriginalString
        {
            get
            {
                // If both parts are null, C# string concatenation gives an empty string, not null.
                return orgString + conTable.orgString;
            }
        }
        /// <summary>
        /// Gets and/or sets the name of the molecule.
        /// </summary>
        public string MoleculeName
        {
            get
            {
                return moleculeName;
            }
            set
            {
                moleculeName = value;
            }
        }
        /// <summary>
        /// Gets and/or sets the initials of the author or the company that has this molecule on record.
        /// </summary>
        public string Initials
        {
            get
            {
                return initials;
            }
            set
            {
                // Null clears the initials. Any non-null value must be exactly 2 characters, so ""
                // is rejected.
                if (null == value)
                {
                    initials = null;
                    return;
                }
                if (2 != value.Length)
                    throw new System.ArgumentException("Length of initials string must be exactly 2", "value");
                initials = value;
            }
        }
        /// <summary>
        /// Gets and/or sets the name of the program that has generated this file.
        /// </summary>
        public string ProgramName
        {
            get
            {
                return programName;
            }
            set
            {
                // Null clears the name. Lengths 0 to 8 are accepted, and 9 or more throws.
                if (null == value)
                {
                    programName = null;
                    return;
                }
                // The limit keeps the name within its fixed-width field in the V2000 header line.
                if (8 < value.Length)
                    throw new System.ArgumentException("Maximal allowed string length is 8 characters", "value");

                programName = value;
            }
        }
        /// <summary>
        /// Gets and/or sets the date this file was generated or used.
        /// </summary>
        public MolRxnFileDate Date
        {
            get
            {
                return date;
            }
            set
            {
                // Unlike the string fields, the date can never be null, because Clone calls
                // date.Clone without a null check.
                if (null == value)
                    throw new ArgumentNullException("value", "value must not be null");

                date = value;
            }
        }
        /// <summary>
        /// Gets and/or sets the dimensional code. The dimensional code describes valid input for the molecule.
        /// </summary>
        public string DimensionalCode
        {
            get
            {
                return dimensionalCode;
            }
            set
            {
                if (null == value)
                {
                    dimensionalCode = null;
                    return;
                }
                // Same rule as Initials: null or exactly 2 characters, such as the default "2D".
                if (2 != value.Length)
                    throw new System.ArgumentException("dimensinal code must be 2 characters long", "value");

                dimensionalCode = value;
            }
        }
        /// <summary>
        /// Gets and/or sets the first scaling factor. The scaling factors describe the magification of 3D structures. The first factor must be an integer.
        /// </summary>
        public int ScalingFactor1
        {
            get
            {
                return scalingFactor1;
            }
            set
            {
                if (0 > value && 99 < value)
                    throw new System.ArgumentOutOfRangeException("value", value, "value must be in the range from 0 to 99");

                scalingFactor1 = value;
            }
        }
        /// <summary>
        /// Gets and/or sets the second scaling factor. The scaling factors describe the magification of 3D structures. The second factor can be any real number.
        /// </summary>
        public double ScalingFactor2
        {
            get
            {
                return scalingFactor2;
            }
            set
            {
                scalingFactor2 = value;
            }
        }
        /// <summary>
        /// Gets and/or sets the calculated energy of the structure.
        /// </summary>
        public double Energy
        {
            get
            {
                return energy;
            }
            set
            {
                energy = value;
            }
        }
        /// <summary>
        /// Gets and/or sets the registry number (e.g. CAS).
        /// </summary>
        public int RegistryNumber
        {
            get
            {
                return registryNumber;
            }
            set
            {
                // Both ends are inclusive, so 0 and 999999 are accepted and 1000000 throws.
                if (0 > value || 999999 < value)
                    throw new ArgumentOutOfRangeException("value", value, "Registry number must be in the range from 0 to 999,999");

                registryNumber = value;
            }
        }
        /// <summary>
        /// Gets and/or sets the comment.
        /// </summary>
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
            }
        }
        /// <summary>
        /// Gets a reference to the ConTable object this MolFile object contains.
        /// </summary>
        public ConTable ConTable
        {
            get
            {
                return conTable;
            }
        }
        /// <summary>
        /// Gets the formula of the molecule that is defined in this MolFile.
        /// </summary>
        public string Formula
        {
            get
            {
                return conTable.Formula;
            }
        }
        /// <summary>
        /// Gets the formula, divided by a given seperator.
        /// </summary>
        /// <param name="separator">The separator.</param>
        /// <returns>The formula.</returns>
        public string GetFormulaEx(string separator)
        {
            return conTable.GetFormulaEx(separator);
        }
        /// <summary>
        /// Gets the mass of the molecule.
        /// </summary>
        public double Mass
        {
            get
            {
                return conTable.Mass;
            }
        }

        #region ICloneable Members

        /// <summary>
        /// The connection table and date are cloned. Strings are immutable, so sharing them is
        /// enough.
        /// </summary>
        public virtual object Clone()
        {
            MolFile molFile = new MolFile();

            molFile.comment = comment;
            molFile.conTable = (ConTable)conTable.Clone();
            molFile.date = (MolRxnFileDate)date.Clone();
            molFile.dimensionalCode = dimensionalCode;
            molFile.energy = energy;
            molFile.initials = initials;
            molFile.moleculeName = moleculeName;
            molFile.orgString = orgString;
            molFile.programName = programName;
            molFile.registryNumber = registryNumber;
            molFile.scalingFactor1 = scalingFactor1;
            molFile.scalingFactor2 = scalingFactor2;

            return molFile;
        }

        #endregion
    }
}
