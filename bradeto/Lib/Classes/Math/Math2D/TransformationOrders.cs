using System;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Transform order defines which manner the transformation should concatenate with.
	/// </summary>
	public enum TransformationOrders
	{
		/// <summary>
		/// Prepend transformation means this transformation should be applied firstly.
		/// </summary>
		Prepend,

		/// <summary>
		/// Affine transform append means this transform is applied after other transformations.
		/// </summary>
		Append
	}
}
