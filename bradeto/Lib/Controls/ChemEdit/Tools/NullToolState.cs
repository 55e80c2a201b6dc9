/*
 * A tool state that adds no behaviour of its own, so every event goes to the AbstractToolState
 * implementation.
 */
using System.Windows.Forms;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Tools {
    internal class NullToolState : AbstractToolState {
        /// <summary>
        /// The constructor only passes the owning tool to the base.
        /// </summary>
        public NullToolState(AbstractTool tool) : base(tool) {
        }
    }
}
