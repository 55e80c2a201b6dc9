/*
 * Plain holder for the result of creating one bond in the bond tool, storing the new bond and one
 * flag for each of its two atoms. It has no logic, and each property just reads or writes its
 * backing field.
 */
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTool {
  /// <summary>
  /// Helper class for bond tool.
  /// </summary>
  internal class BondCreateOperation {
    private bool _Atom1Created;
    private bool _Atom2Created;
    private BondData _NewBond;

    public bool Atom1Created {
      get {
        return _Atom1Created;
      }
      set {
        _Atom1Created = value;
      }
    }

    public bool Atom2Created {
      get {
        return _Atom2Created;
      }
      set {
        _Atom2Created = value;
      }
    }

    public BondData NewBond {
      get {
        return _NewBond;
      }
      set {
        _NewBond = value;
      }
    }
  }
}
