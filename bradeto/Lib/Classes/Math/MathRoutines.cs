using System;
using System.Collections;

namespace bradeto.Lib.Classes.Math
{
	public sealed class MathRoutines
	{	
		public static int Round2Int ( double d )
		{
			// Math.Round rounds halves to even (2.5 gives 2, 3.5 gives 4). Results outside the int
			// range are clamped to Int32.MinValue or Int32.MaxValue.
			d = System.Math.Round( d );
			if ( d > System.Int32.MaxValue ) return System.Int32.MaxValue;
			if ( d < System.Int32.MinValue ) return System.Int32.MinValue;
			return ( int ) d;
		}
		
		public static double Rad2Deg ( double rad )
		{
			return rad * 180 / System.Math.PI;
		}
		
		public static float Rad2Deg ( float rad )
		{
			return rad * 180 / ( float ) System.Math.PI;
		}
		
		public static double Deg2Rad ( double deg )
		{
			return deg * System.Math.PI / 180;
		}
		
		public static float Deg2Rad ( float deg )
		{
			return deg * ( float ) System.Math.PI / 180;
		}
		
		public static double Det3x3
			( double a, double b, double c,
			  double d, double e, double f,
			  double g, double h, double i )
		{
			// Rule of Sarrus for the rows (a b c), (d e f), (g h i). The identity matrix gives 1.
			return  (  a * e * i
					 + b * f * g
					 + c * d * h
					 - g * e * c
					 - h * f * a
					 - i * d * b );
		}
		
		public static float Det3x3
			( float a, float b, float c,
			  float d, float e, float f,
			  float g, float h, float i )
		{
			return  (  a * e * i
					 + b * f * g
					 + c * d * h
					 - g * e * c
					 - h * f * a
					 - i * d * b );
		}

		/// <summary>
		/// Both ends are included. There is no swap, so start &gt; end always returns false.
		/// </summary>
		public static bool InRangeClosed ( float start, float end, float value )
		{
			return ( (value>=start) && (value<=end) );
		}
		
		public static bool InRangeClosed ( double start, double end, double value )
		{
			return ( (value>=start) && (value<=end) );
		}
		
		/// <summary>
		/// Both ends are excluded, so a value equal to start or end returns false.
		/// </summary>
		public static bool InRangeOpen ( float start, float end, float value )
		{
			return ( (value>start) && (value<end) );
		}

		public static bool InRangeOpen ( double start, double end, double value )
		{
			return ( (value>start) && (value<end) );
		}

		public static bool IsSubset ( ICollection set1, ICollection set2 )
		{
			// A single forward pass, which works only when both collections enumerate in the same
			// ascending order.
			if ( set1.Count > set2.Count ) return false;

			IEnumerator	e1 = set1.GetEnumerator();
			IEnumerator	e2 = set2.GetEnumerator();
			
			// 1st, attempt to move to the 1st elements in both sets...
			bool	e1_Okay,e2_Okay;
			
			e1_Okay = e1.MoveNext();
			e2_Okay = e2.MoveNext();

			while ( e1_Okay )
			{
				if ( ! e2_Okay ) return false;

				object obj1 = e1.Current;
				object obj2 = e2.Current;
				
				// ignore any identical objects in set 2...
				while ( e2_Okay && ( ! obj1.Equals( obj2 ) ) )
				{
					if ( e2_Okay = e2.MoveNext() )
						obj2 = e2.Current;
				}
				
				// if e2 reached the end of the set, but no matching element, all obj1, hence set 1, aren't subset of set 2...
				if ( ! obj1.Equals( obj2 ) ) return false;
				
				// ignore any identical objects in set 1...
				bool Equals = false;
				// Skip repeats of the matched value in set1 so they need no second match in set2.
				do
				{
					if ( e1_Okay = e1.MoveNext() )
					{
						Equals = obj1.Equals( e1.Current );
						obj1 = e1.Current;
					}
				}
				while ( e1_Okay && Equals );
				
				// ignore any duplicate objects in set 2...
				do
				{
					if ( ! ( e2_Okay = e2.MoveNext() ) )
						break;
					Equals = obj2.Equals( e2.Current );
					obj2 = e2.Current;
				}
				while ( Equals );
			}
			return true;
		}
		
		/// <summary>
		/// A merge-style walk over two ascending sequences of IComparable elements, stepping past
		/// the smaller element each time. Example: {1,4,7} and {2,4} meet at 4.
		/// </summary>
		public static bool Intersects ( IEnumerable set1, IEnumerable set2 )
		{
			// 1st, attempt to move to the 1st elements in both sets...
			IEnumerator	e1 = set1.GetEnumerator();
			IEnumerator	e2 = set2.GetEnumerator();
			
			// An empty sequence on either side has no common element.
			if ( ! e1.MoveNext() ) return false;
			if ( ! e2.MoveNext() ) return false;

			while ( true )
			{
				IComparable obj1 = ( IComparable ) e1.Current;
				IComparable obj2 = ( IComparable ) e2.Current;
				int         c    = obj1.CompareTo( obj2 );

				// if objects are identical...
				if ( c == 0 ) return true;

				if ( c < 0 )
				{
					// skip to the next object in set 1...
					if ( ! e1.MoveNext() ) return false;
					continue;
				}

				if ( c > 0 )
				{
					// skip to the next object in set 2...
					if ( ! e2.MoveNext() ) return false;
					continue;
				}
			}
		}
	}
}
