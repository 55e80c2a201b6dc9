using System;

namespace bradeto.Lib.Classes.Math.Math3D
{
	/// <summary>
	/// Represents a 3D-vector with double coordinates.
	/// </summary>
	[Serializable()]
	public struct Vector
	{
		private double x;
		private double y;
		private double z;

		/// <summary>
		/// Initializes a new instance of the <see cref="Vector"/> struct.
		/// </summary>
		public Vector( double x, double y, double z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Gets the x-coordinate.
		/// </summary>
		public double X
		{
			get { return x; }
		}

		/// <summary>
		/// Gets the y-coordinate.
		/// </summary>
		public double Y
		{
			get { return y; }
		}

		/// <summary>
		/// Gets the z-coordinate.
		/// </summary>
		public double Z
		{
			get { return z; }
		}

		/// <summary>
		/// Gets the length.
		/// </summary>
		public double Length
		{
			// Euclidean length: (3, 4, 0) gives 5, and the default struct (0, 0, 0) gives 0.
			// Having only getters, a vector never changes after construction.
			get { return System.Math.Sqrt( x*x + y*y + z*z ); }
		}
	} // struct Vector
} // namespace Math.Math3D
