/*
 * Declares bond side and adaption options, and a strategy that yields connection info for an atom
 * at a given bond end.
 */
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	enum DoubleBondSide { Center, Left, Right }
	enum BondAdaptionType { None, ToBond, Bisector }

	interface IConnectorStrategy
	{
		ConnectingInfo GetConnectionInfo(AbstractAtom atom, BondEnd bondEnd);
	}
}
