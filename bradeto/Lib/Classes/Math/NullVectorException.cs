using System;

namespace bradeto.Lib.Classes.Math
{
	/// <summary>
	/// Exception that is thrown when an action on a null-vector would fail
	/// </summary>
	[Serializable()]
	public class NullVectorException : System.ArithmeticException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NullVectorException"/> class.
		/// </summary>
		public NullVectorException() : base( "Null vector exception" ) 	{}
	}

	/// <summary>
	/// Exception that is thrown when something wironly assumes tow relativley straight lines intersect.
	/// </summary>
	[Serializable()]
	public class NoIntersectionException : System.ArithmeticException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NoIntersectionException"/> class.
		/// </summary>
		public NoIntersectionException() : base( "No intersection exists" ) 	{}
	}
}
