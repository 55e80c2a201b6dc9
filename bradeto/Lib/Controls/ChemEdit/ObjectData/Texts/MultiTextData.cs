/*
 * Stores a text box for the editor: the string, an anchor position, width, orientation in degrees,
 * alignments, font, background and an auto-size flag. Each public setter raises ObjectDataChanged
 * unless ignoreChangeEvent is set, which Transform uses to fold several updates into one event.
 * The horizontal vector, derived from width and orientation, drives the alignment-shifted
 * baseline, the reported corner positions and content comparison. Two property-grid converters are
 * included: one shows and parses angles with a degree sign, the other shows the text only up to
 * its first line break or tab.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Texts
{
	/// <summary>
	/// Summary description for MultiTextData.
	/// </summary>
	[
	DefaultProperty("Text")
	]
	public class MultiTextData : AbstractObjectData
	{
		#region Fields

		/// <summary>
		/// True only while Transform runs, so its setter calls stay silent until the one event at
		/// the end.
		/// </summary>
		private bool ignoreChangeEvent;
		private float angle;
		private XAlignments xAlignment;
		private YAlignments yAlignment;
		private bool autoSize;
		private string text = "";
		private PointF position = PointF.Null;
		private float width = 100f;
		private Font font = new Font("Arial", 12f);
		private Color backgroundColor = Color.Transparent;

		#endregion

		#region Constructor

		public MultiTextData()
		{
			// Default color for texts
			this.Color = Color.Black;
		}

		#endregion

		#region Public properties

		[
		Browsable        (false),
		]
		public override MainObjectTypes MainObjectType
		{
			get { return MainObjectTypes.Text; }
		}

		[
		Category           ("Text"),
		Description        ("The text."),
		TypeConverter      (typeof(MultiTextConverter)),
		]
		public MultiTextDataText MultiText
		{
			// Returns a fresh wrapper on each read. Setting it copies the wrapped string into
			// Text, which raises the change event.
			get { return new MultiTextDataText(this.text); }
			set { this.Text = value.Text; }
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		[
		Category     ("Text"),
		Description  ("The text."),
		DefaultValue (""),
		Browsable    (false),
		]
		public string Text
		{
			get { return this.text; }
			set
			{
				this.text = value;
				if (!this.ignoreChangeEvent) this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		[
		Category       ("Position"),
		Description    ("The position of the text"),
		DefaultValue   (typeof(PointF), "0, 0"),
		FilterCondition("!NoPositions"),
		]
		public PointF Position
		{
			get { return this.position; }
			set
			{
				// Every assigned position passes through ClampPoint before it is stored, including
				// values loaded by Read or produced by Transform.
				this.position = this.ClampPoint(value);
				if (!this.ignoreChangeEvent) this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		[
		Browsable(false),
		]
		public VectorF Horizontal
		{
			get 
			{
				// Combines orientation and width into one vector: a vector at the orientation
				// angle, converted from degrees to radians, scaled to the width. A width of 0
				// gives the zero vector.
				if (this.width == 0) return new VectorF(0, 0);
				return VectorF.AngleVectorE0(MathRoutines.Deg2Rad(this.angle)).LengthVector(this.width);
			}
		}

		[
		Category        ("Position"),
		Description     ("The width of the text"),
		TypeConverter   (typeof(bradeto.Lib.Classes.Properties.FixedSingleConverter))
		]
		public float Width
		{
			get { return this.width; }
			set
			{
				// A width of exactly 0 is stored as 0.01. Other values, negatives included, are
				// kept as given.
				if (value == 0) this.width = 0.01f;
				else this.width = value;
				if (!this.ignoreChangeEvent) this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		/// <summary>
		/// Sets the width directly, without the 0 replacement and without a change event.
		/// </summary>
		internal void SetAutoSizeWidth(float NewWidth)
		{
			this.width = NewWidth;
		}

		[
		Category     ("Position"),
		Description  ("The orientation of the text"),
		TypeConverter(typeof(AngleConverter))
		]
		public float Orientation
		{
			get { return this.angle; }
			set
			{
				// The C# remainder keeps the sign of the dividend, so 400 becomes 40 and -30 stays
				// -30.
				this.angle = value % 360;
				if (!this.ignoreChangeEvent) this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		[
		Category     ("Alignment"),
		DefaultValue (XAlignments.Left),
		Description  ("The horizontal alignment of the text.")
		]
		public XAlignments XAlignment
		{
			get { return this.xAlignment; }
			set
			{
				this.xAlignment = value;
				if (!this.ignoreChangeEvent) this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		[
		Category    ("Alignment"),
		DefaultValue(YAlignments.Top),
		Description ("The vertical alignment of the text.")
		]
		public YAlignments YAlignment
		{
			get { return this.yAlignment; }
			set
			{
				this.yAlignment = value;
				if (!this.ignoreChangeEvent) this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		[
		Category    ("Appearance"),
		Description ("The font to use to render the text"),
		DefaultValue(typeof(Font), "Arial, 12pt"),
		]
		public Font Font
		{
			get { return this.font; }
			set
			{
				this.font = value;
				if (!this.ignoreChangeEvent) this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		[
		Category    ("Appearance"),
		Description ("Specifies whether to automatically set the element size to match the content"),
		DefaultValue(false)
		]
		public bool AutoSize
		{
			get { return this.autoSize; }
			set
			{
				this.autoSize = value;
				if (!this.ignoreChangeEvent) this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		[
		Category    ("Appearance"),
		Description ("Specifies the background color for the text box"),
		DefaultValue(typeof(Color), "Color.Transparent"),
		]
		public Color BackgroundColor
		{
			get { return this.backgroundColor; }
			set
			{
				this.backgroundColor = value;
				if (!this.ignoreChangeEvent) this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}

		#endregion

		#region Internals

		public class MultiTextDataText
		{
			private string text;

			public MultiTextDataText(string text)
			{
				this.text = text;
			}

			public string Text
			{
				get {return text;}
				set {this.text = value;}
			}

			public override bool Equals(object obj)
			{
				// Two wrappers are equal when their strings are equal. GetHashCode uses the same
				// string, so the two stay consistent.
				if (obj is MultiTextDataText) return ((MultiTextDataText)obj).Text.Equals(this.Text);
				return base.Equals (obj);
			}
			
			public override int GetHashCode()
			{
				return this.Text.GetHashCode ();
			}
		}

		#region Overridden properties and methods

		internal override bool ProvidesPositions
		{
			get { return true; }
		}

		/// <summary>
		/// Turns the anchor into the left end of the baseline, which runs from Position in the
		/// Horizontal direction. For Left nothing moves; for Center PointFromP1 gets -Width/2 (for
		/// example -50 for a width of 100); for Right it gets -Width.
		/// </summary>
		PointF getOrientedLeftPosition()
		{
			PointF OrientedLeftPosition = new PointF();
			OrientedLeftPosition.X = this.position.X;
			OrientedLeftPosition.Y = this.position.Y;			
			LineF BaseLine = new LineF(OrientedLeftPosition, this.Horizontal);

			switch (this.xAlignment)
			{
				case XAlignments.Center:
					OrientedLeftPosition = BaseLine.PointFromP1(-Width / 2);
					break;
				case XAlignments.Right:
					OrientedLeftPosition = BaseLine.PointFromP1(-Width);
					break;
				default:
					break;
			}

			return OrientedLeftPosition;
		}

		/// <summary>
		/// Returns the top left position
		/// </summary>
		internal override PointF TopLeftPosition
		{
			get
			{
				// The box spans only the baseline segment, from its left end to the left end plus
				// Horizontal, taking the smaller coordinate on each axis. For example, ends (0,0)
				// and (0,100) give (0,0). Font height is not included.
				if (this.Width == 0) return this.Position;
				PointF OrientedLeftPosition = this.getOrientedLeftPosition();
				PointF OrientedRightPosition = new PointF();
				VectorF Delta = this.Horizontal;
				OrientedRightPosition.X = OrientedLeftPosition.X + Delta.X;
				OrientedRightPosition.Y = OrientedLeftPosition.Y + Delta.Y;
				
				float X = System.Math.Min(OrientedRightPosition.X, OrientedLeftPosition.X);
				float Y = System.Math.Min(OrientedRightPosition.Y, OrientedLeftPosition.Y);

				PointF OrientedTopLeftPosition = new PointF();
				OrientedTopLeftPosition.X = X;
				OrientedTopLeftPosition.Y = Y;

				return OrientedTopLeftPosition;
			}
		}

		/// <summary>
		/// Returns the bottom right position
		/// </summary>
		internal override PointF BottomRightPosition
		{
			get
			{
				// Uses the same segment as TopLeftPosition but takes the larger coordinates, so
				// ends (0,0) and (0,100) give (0,100).
				if (this.Width == 0) return this.Position;
				PointF OrientedLeftPosition = this.getOrientedLeftPosition();
				PointF OrientedRightPosition = new PointF();
				VectorF Delta = this.Horizontal;
				OrientedRightPosition.X = OrientedLeftPosition.X + Delta.X;
				OrientedRightPosition.Y = OrientedLeftPosition.Y + Delta.Y;
				
				float X = System.Math.Max(OrientedRightPosition.X, OrientedLeftPosition.X);
				float Y = System.Math.Max(OrientedRightPosition.Y, OrientedLeftPosition.Y);

				PointF OrientedBottomRightPosition = new PointF();
				OrientedBottomRightPosition.X = X;
				OrientedBottomRightPosition.Y = Y;

				return OrientedBottomRightPosition;
			}
		}

		internal override bool IsContainedIn(IEdgeShaped Shape)
		{
			// Only the anchor position is tested, not the extent of the baseline.
			return Shape.Contains(this.Position);
		}

		internal override void Write(ObjectDataWriter output)
		{
			base.Write(output);
			if (output == null)	return;

			// The field order must match Read: text, position, width, auto-size, orientation, both
			// alignments as ints, then font and background as serialized objects.
			output.WriteString(this.Text);
			output.WritePointF2D(this.Position);
			output.WriteFloat(this.Width);
			output.WriteBool(this.AutoSize);
			output.WriteFloat(this.Orientation);
			output.WriteInt((int) this.XAlignment);
			output.WriteInt((int) this.YAlignment);
			output.WriteSerializableObject(this.Font);
			output.WriteSerializableObject(this.BackgroundColor);
		}

		internal override void Read(ObjectDataReader input)
		{
			base.Read(input);
			if (input == null)	return;

			// Unlike BondData.Read, this goes through the setters. Each field therefore raises its
			// own change event, the position is clamped, and a stored width of 0 becomes 0.01.
			this.Text = input.ReadString();
			this.Position = input.ReadPointF2D();
			this.Width = input.ReadFloat();
			this.AutoSize = input.ReadBool();
			this.Orientation = input.ReadFloat();
			this.XAlignment = (XAlignments) input.ReadInt();
			this.YAlignment = (YAlignments) input.ReadInt();
			this.Font = (Font) input.ReadSerializableObject();
			this.BackgroundColor = (Color)input.ReadSerializableObject();
		}

		internal override bool CanBeScaled
		{
			get { return !this.autoSize; }
		}

		/// <summary>
		/// Translates and rotates the text.
		/// </summary>
		/// <param name="tm">TransformationMatrix</param>
		internal override void Transform(TransformationF tm)
		{
			base.Transform (tm);

			// Change events are held back while width, orientation and position are rewritten, and
			// a single event is raised at the end.
			ignoreChangeEvent = true;
			// Transforming the horizontal vector yields the new width as its length and the new
			// orientation as its angle to the x-axis in degrees. This is how the matrix's rotation
			// and scaling carry over to the text.
			VectorF NewHorizontal = tm.Transform(this.Horizontal);
			this.Width = NewHorizontal.Length;
			this.Orientation = Width == 0 ? 0 : MathRoutines.Rad2Deg(NewHorizontal.AngleToE0);
			this.Position = tm.Transform(this.Position);
		
			ignoreChangeEvent = false;
			this.OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
		}
		
		internal override int HandleCount {get {return 1;}}
		/// <summary>
		/// There is one handle at the anchor, and index is ignored. Moving the handle moves the
		/// anchor through the clamping Position setter.
		/// </summary>
		internal override PointF GetHandlePosition(int index)
		{
			return this.Position;
		}
		
		internal override void SetHandlePosition(int index, PointF p)
		{
			this.Position = p;
		}
		
		internal override float CenterDistance(PointF p)
		{
			return (p-this.Position).Length;
		}

		internal override bool ContentEquals(AbstractObjectData obj)
		{
			if (!base.ContentEquals(obj))
				return false;
			
			MultiTextData otherMultiTextData = (MultiTextData) obj;

			// Horizontal stands in for width and orientation together, so two boxes match only
			// when both agree.
			if ( ( ! this.AutoSize.Equals(otherMultiTextData.AutoSize) ) ||
					( ! this.Font.Equals(otherMultiTextData.Font) ) ||
					( ! this.Position.Equals(otherMultiTextData.Position) ) ||
					( ! this.Horizontal.Equals(otherMultiTextData.Horizontal) ) ||
					( ! this.Text.Equals(otherMultiTextData.Text) ) ||
					( ! this.XAlignment.Equals(otherMultiTextData.XAlignment) ) ||
					( ! this.YAlignment.Equals(otherMultiTextData.YAlignment) ) ||
					( ! this.BackgroundColor.Equals(otherMultiTextData.BackgroundColor) ) )
				return false;

			return true;
		}

		#endregion

		#endregion
	}

	#region Converter

	/// <summary>
	/// Shows angles with one decimal and a degree sign, and parses edited strings back to float
	/// using the given culture or, if none is given, the current one.
	/// </summary>
	class AngleConverter : TypeConverter 
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertFrom(context, sourceType);
		}
			
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			if (destinationType == typeof(string)) return true;
			return base.CanConvertTo(context, destinationType);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value) 
		{
			if (value is string) 
			{
				if (culture == null) culture = System.Globalization.CultureInfo.CurrentCulture;
				string s = (string)value;
				// The degree sign added by ConvertTo is removed before parsing, so values shown in
				// the grid can be edited back. For example, "45.0°" parses as 45 in a culture with
				// a period decimal separator.
				s = s.Replace("°", "");
				s = s.Trim();
				try 
				{
					System.Globalization.NumberFormatInfo numberFormat = culture.NumberFormat;
					return (float)float.Parse(s, numberFormat);
				}
				catch
				{
					// An unparsable entry keeps the property's current value instead of failing.
					// Only when that value is null does it defer to the base converter.
					PropertyDescriptor p = context.PropertyDescriptor;
					object oldValue = p.GetValue(context.Instance);
					if (oldValue == null)
					{
						return base.ConvertFrom(context, culture, value);
					}
					else return oldValue;
				}
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
		{
			if (culture == null) culture = System.Globalization.CultureInfo.CurrentCulture;
			if (value is float) 
			{
				float f = (float)value;
				System.Globalization.NumberFormatInfo numberFormat = culture.NumberFormat;
				// For example, 45 gives "45.0°" in a culture whose decimal separator is a period.
				// For float values the destination type is not checked.
				return f.ToString("N1", numberFormat) + "°";
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	internal class MultiTextConverter : TypeConverter 
	{	
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			if (destinationType == typeof(string)) return true;
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destinationType) 
		{
			if (value == null) return "";
			if (value is MultiTextData.MultiTextDataText)
			{
				string s = ((MultiTextData.MultiTextDataText)value).Text;
				// Only the first line is shown in the grid: the text is cut at the first newline,
				// carriage return or tab. For example, abc followed by a newline and def shows as
				// abc.
				int indexOfNewline = s.IndexOfAny(new char[] {'\n', '\r', '\t'});
				if (indexOfNewline == -1) return s;
				return s.Substring(0, indexOfNewline);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}	
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value) 
		{
			// A null value yields a wrapper around an empty string.
			string Text = (string)value;
			if (Text == null) Text = "";
			return new MultiTextData.MultiTextDataText(Text);
		}
	}

	#endregion
}
