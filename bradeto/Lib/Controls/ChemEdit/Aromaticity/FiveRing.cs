/*
 * Copies a ring's bonds into a list so that two rings can be compared by which bonds they hold,
 * whatever order the bonds came in.
 */
using System;
using System.Collections;

namespace bradeto.Lib.Controls.ChemEdit.Aromaticity {
	internal class FiveRing{
        ArrayList bonds = new ArrayList();
		public FiveRing(System.Collections.IEnumerable bonds){
			foreach(Bond b in bonds)
                this.bonds.Add(b);
		}
		public override bool Equals(object obj) {
			if (obj == null || GetType() != obj.GetType())
				return false;
			FiveRing pb = (FiveRing)obj;
			
            foreach(Bond b in pb.bonds){
                if (!bonds.Contains(b))
                    return false;
            }
            return true;
		}
		public override int GetHashCode(){
			int res = 0;
            // XOR of the bond hashes gives the same value for the same bonds in any order.
            foreach(Bond b in bonds)
                res ^= b.GetHashCode();
            return res;
		}
	}
}
