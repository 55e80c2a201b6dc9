/*
 * Declares a three-value enum, Always, Expanded or Never, with no behavior of its own.
 */
using System.Windows.Forms;

namespace bradeto.Lib.Controls {
	public enum DialogInfoShowLine { Always, Expanded, Never };
}
