namespace bradeto.Lib.Classes.Chem.Data.Builders
{
    /// <summary>
    /// Builds a mol file from a connection table
    /// </summary>
    public class MolFileBuilder
    {
        private MolFile molFile = new MolFile();

        public MolFileBuilder()
        {

        }
        public MolFile MolFile
        {
            get { return molFile; }
        }

        public void SetConTable(ConTable conTable)
        {
            // The table is stored by reference, so later edits to it show through MolFile.
            molFile.conTable = conTable;
        }
    }
}
