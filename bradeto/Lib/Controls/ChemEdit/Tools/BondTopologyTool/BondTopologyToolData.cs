/*
 * Holds the bond topology a tool should apply, which defaults to Ring. The setter rejects Either
 * with ArgumentException, so the stored value is never Either, and Browsable(false) hides it from
 * property grids.
 */
using System;
using System.ComponentModel;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

using bradeto.Lib.Classes.Properties;

using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.Tools.BondTool;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTopologyTool {
  public class BondTopologyToolData : ToolData {
    [Browsable(false)]
    public BondTopologies TargetTopology {
      get {
        return _TargetTopology;
      }
      set {
        if (value == BondTopologies.Either)
          throw new ArgumentException("Target type may not be Either");
        _TargetTopology = value;
      }
    }
    BondTopologies _TargetTopology = BondTopologies.Ring;
  }
}
