/*
 * Declares read-only access to the bond create operation held by an add-bond state.
 */
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Tools.BondTool
{
    interface IAddBondState
    {
        BondCreateOperation LastOperation { get; }
    }
}
