/*
 * Holds counts of hydrogen, deuterium and tritium plus one recalculated flag per isotope;
 * TotalCount sums the three counts on each read.
 */
namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Helpers
{
    internal struct HydrogenInfo
    {
        public int HydrogenCount;
        public int DeuteriumCount;
        public int TritiumCount;

        public bool HydrogenRecalced;
        public bool DeuteriumRecalced;
        public bool TritiumRecalced;

        public int TotalCount
        {
            get { return this.HydrogenCount + this.DeuteriumCount + this.TritiumCount; }
        }
    }
}
