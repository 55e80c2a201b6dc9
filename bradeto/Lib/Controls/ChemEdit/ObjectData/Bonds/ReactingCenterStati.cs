using bradeto.Lib.Classes.Properties;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds
{
    /// <summary>
    /// This enumeration lists the reacting center markings of a bond.
    /// </summary>
    [EnumFilterCondition( "AccordDraw", "Unmarked, NotCenter, Center, BondMadeBroken, BondOrderChanges" )]
    [EnumFilterCondition( "!AccordDraw", "Unmarked, NotCenter, Center, NoChange, BondMadeBroken, BondOrderChanges, BondMadeBrokenAndOrderChanges, CenterAndBondMadeBroken, CenterAndBondOrderChanges, CenterBondMadeBrokenAndOrderChanges" )]
	public enum ReactingCenterStati
	{
		Unmarked,
		NotCenter,
		Center,
		/// <summary>
		/// The AccordDraw filter hides NoChange and every combined marking after BondOrderChanges;
		/// other styles show them all.
		/// </summary>
		NoChange,
		BondMadeBroken,
		BondOrderChanges,
		BondMadeBrokenAndOrderChanges,
		CenterAndBondMadeBroken,
		CenterAndBondOrderChanges,
		CenterBondMadeBrokenAndOrderChanges,
		NumberOfReactingCenterStatis // the count of stati; stands for none
	}
}
