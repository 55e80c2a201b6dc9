using bradeto.Lib.Classes.Properties;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties
{
    /// <summary>
    /// This enumeration lists the chiral classifications of a structure.
    /// </summary>
    [EnumFilterCondition( "AccordDraw", "Unspecified, Abs, AbsUnk, Rac" )]
    [EnumFilterCondition( "!AccordDraw", "Unspecified" )]
	public enum ChiralClassifications
	{
		/// <summary>
		/// Filters name members as text, so renaming one means editing the EnumFilterCondition
		/// strings.
		/// </summary>
		Unspecified,
		Abs,
		AbsUnk,
		Rac,
		/// <summary>
		/// Named in neither filter list.
		/// </summary>
		Dia
	}

    /// <summary>
    /// This enumeration lists the geometric classifications of a structure.
    /// </summary>
    [EnumFilterCondition( "AccordDraw", "Unspecified, GeoUnk" )]
    [EnumFilterCondition( "!AccordDraw", "Unspecified" )]
	public enum GeometricClassifications
	{
		Unspecified,
		Geo,
		GeoUnk,
		Dia
	}
}
