/*
 * Lets component-model tooling such as property grids and designer serializers turn this library's
 * PointF into text like "1.5, 2" and back. It also builds an InstanceDescriptor for the two-float
 * constructor and exposes X and Y as editable subproperties. Parsing and formatting both take the
 * list separator from the given culture, or from the current culture when none is given. Text that
 * cannot be parsed falls back to the base converter and then to the property's current value.
 */
using System;
using System.Reflection;

using System.Collections;     
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Point converter, converts points to and from strings and instance descriptors.
	/// </summary>
	public class PointFConverter : TypeConverter
	{
		//================================================================================
		//
		//	Operations ( TypeConverter overrides )
		//
		//================================================================================

		public override bool CanConvertFrom ( ITypeDescriptorContext context, Type sourceType )
		{
			if ( sourceType == typeof( string ) )
				return true;

			return base.CanConvertFrom( context, sourceType );
		}

		public override bool CanConvertTo ( ITypeDescriptorContext context, Type destinationType )
		{
			if ( destinationType == typeof( string ) ||
				 destinationType == typeof( InstanceDescriptor ) )
				return true;

			return base.CanConvertTo( context, destinationType );
		}

		public override object ConvertFrom
			( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			if ( ! ( value is string ) )
				return base.ConvertFrom( context, culture, value );
			
			// Blank or whitespace-only text yields null rather than a point.
			string s = ( ( string ) value ).Trim();
			if ( s.Length == 0 )
				return null;
			
			if ( culture == null )
				culture = CultureInfo.CurrentCulture;
			
			try
			{
				// Only the first character of the list separator is used for splitting, so "3, 4"
				// under a comma separator gives the items "3" and " 4". Each item is parsed with
				// the culture-aware float converter.
				char sep = culture.TextInfo.ListSeparator[ 0 ];
				char[] sepArray = new char[ 1 ] { sep };
				string[] items = s.Split( sepArray );
				
				float[] pItems = new float[ items.Length ];
				TypeConverter conv = TypeDescriptor.GetConverter( typeof( float ) );
				for ( int i = 0; i < pItems.Length; i++ )
					pItems[ i ] = ( float ) conv.ConvertFromString( context, culture, items[ i ] );
				
				// Any item count other than two, or a parse error swallowed by the empty catch,
				// drops through to the fallbacks below.
				if ( pItems.Length == 2 )
					return  new PointF( pItems[ 0 ], pItems[ 1 ] );
			}
			catch
			{
			}

			try
			{
				return base.ConvertFrom( context, culture, value );
			}
			catch
			{
				// When the base converter rejects the string, the value the edited property
				// already holds is returned, so bad input in an editor leaves the point unchanged.
				if ( context != null )
				{
					PropertyDescriptor prop = context.PropertyDescriptor;
					if ( prop != null )
					{
						object val = prop.GetValue( context.Instance );
						if ( val != null )
							return val;
					}
				}
			}
			
			// This is reached only when the fallback found no current value, and it repeats the
			// base call so that its failure reaches the caller.
			return base.ConvertFrom( context, culture, value );
		}

		public override object ConvertTo
			( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
		{
			if ( destinationType == null )
				throw new ArgumentNullException( "destinationType" );

			if ( destinationType == typeof( string ) && value is PointF )
			{
				PointF pt = ( PointF ) value;
				
				if ( culture == null )
					culture = CultureInfo.CurrentCulture;
				
				// The added space gives output like "1.5, 2". ConvertFrom splits on the separator
				// character alone.
				string sep = culture.TextInfo.ListSeparator + " ";
				TypeConverter conv = TypeDescriptor.GetConverter( typeof( float ) );
				string[] items = new string[ 2 ];
				int i = 0;

				items[ i++ ] = conv.ConvertToString( context, culture, pt.X );
				items[ i++ ] = conv.ConvertToString( context, culture, pt.Y );
				return string.Join( sep, items );
			}

			// The InstanceDescriptor lets designer code generation rebuild the value as a call to
			// the PointF(float, float) constructor.
			if ( destinationType == typeof( InstanceDescriptor ) && value is PointF )
			{
				PointF pt = ( PointF ) value;
				
				Type[] types = new Type[ 2 ] { typeof( float ), typeof( float ) };
				ConstructorInfo ctor = typeof( PointF ).GetConstructor( types );
				if ( ctor != null )
					return new InstanceDescriptor( ctor, new object[] { pt.X, pt.Y } );
			}

			return base.ConvertTo( context, culture, value, destinationType );
		}

		/// <summary>
		/// Because GetCreateInstanceSupported returns true, editors build a new point from the
		/// edited "X" and "Y" entries instead of changing the existing value.
		/// </summary>
		public override object CreateInstance ( ITypeDescriptorContext context, IDictionary propertyValues )
		{
			return new PointF( (float) propertyValues[ "X" ], (float) propertyValues[ "Y" ] );
		}

		public override bool GetCreateInstanceSupported ( ITypeDescriptorContext context )
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties 
			( ITypeDescriptorContext context, object value, Attribute[] attributes )
		{
			// Sort the property descriptors so that X precedes Y.
			return TypeDescriptor.GetProperties( typeof( PointF ), attributes ).Sort(
				new string[] { "X", "Y" } );
		}

		public override bool GetPropertiesSupported ( ITypeDescriptorContext context )
		{
			return true;
		}
	}
}
