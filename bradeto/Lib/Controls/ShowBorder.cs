/*
 * Declares a three-value enum, Always, MouseOver or Never, with no behavior of its own.
 */
namespace bradeto.Lib.Controls {
	public enum ShowBorder { Always, MouseOver, Never };

}
