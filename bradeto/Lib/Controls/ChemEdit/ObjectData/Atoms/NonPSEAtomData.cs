/*
 * Atom data carrying a free-text symbol, default "?", and reported as AtomTypes.NonPSEAtom; the
 * symbol is written after the base fields, read back through its setter and compared in
 * ContentEquals.
 */
using System;
using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.Storing;


namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
    [DefaultProperty("AtomSymbol")]
	public class NonPSEAtomData : AbstractPropAtomBaseData
	{
        private string atomSymbol = "?";


		public NonPSEAtomData()
		{
		}


        public override AtomTypes AtomType
        {
            get { return AtomTypes.NonPSEAtom; }
        }


        [System.ComponentModel.Description("The symbol of the atom")]
        [System.ComponentModel.DefaultValue("?"), System.ComponentModel.Category("Atom")]
        public string AtomSymbol
        {
            get { return atomSymbol; }
            set
            {
                // Null, empty and whitespace-only values are ignored and keep the old symbol;
                // other values are trimmed, so " X " is stored as "X", and each accepted value
                // raises ObjectDataChanged even when it equals the old one.
                if (value == null)
                {
                    return;
                }

                value = value.Trim();

                if (value.Length > 0)
                {
                    atomSymbol = value;
                    OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
                }
            }
        }

        #region IO
        internal override void Write(ObjectDataWriter output)
        { 
            base.Write(output);
            output.WriteString(AtomSymbol);
        }

        internal override void Read(ObjectDataReader input)
        {
            base.Read(input);
            // Going through the setter means a blank stored symbol keeps the current one, and a
            // loaded symbol raises the change event.
            AtomSymbol = input.ReadString();
        }
        #endregion
    

        #region Content Equality
        internal override bool ContentEquals(AbstractObjectData obj)
        {
            if (!base.ContentEquals(obj)) 
            {
                return false;
            }

            NonPSEAtomData o = (NonPSEAtomData)obj;

            return o.AtomSymbol == this.AtomSymbol;
        }
        #endregion
	}
}
