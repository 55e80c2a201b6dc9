/*
 * Holds the drawing settings for reaction plus signs and arrows, along with default spacing, and
 * exposes them as designer-visible properties. The arrow length and component distance are the
 * only two properties that enforce a lower bound. A setter replaces an out-of-range value with the
 * default, and the getter repairs a stored value below the minimum on read. Clone, Equals and
 * GetHashCode all work on the raw fields rather than the properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using bradeto.Lib.Classes.Properties;

namespace bradeto.Lib.Controls.ChemEdit.Configurations {
	[Serializable]
	public class ReactionConfiguration : ICloneable {
		/// <summary>
		/// The fields are internal, so code in the same assembly and the object initializer in
		/// Clone can write them without passing through the setters' checks.
		/// </summary>
		internal Color plusColor = SystemColors.WindowText;
		internal float plusLength = 10.0f;
		internal float plusWidth = 1.5f;
		internal Color arrowColor = SystemColors.WindowText;
		internal float arrowWidth = 1.5f;
		internal float arrowHeadLength = 7.5f;
		internal float arrowHeadWidth = 7.5f;
		internal float arrowLength = 60.0f;
		internal float componentDistance = 35.0f;

		[DefaultValue(typeof(Color), "WindowText")]
		[Description("The color to use to render plusses")]
		[Category("Plus")]
		public Color PlusColor { get { return plusColor; } set { plusColor = value; } }

		/// <summary>
		/// Each read allocates a new SolidBrush from the current plus color, so separate reads
		/// never share a brush instance.
		/// </summary>
		internal Brush PlusBrush { get { return new SolidBrush(plusColor); } }

		[DefaultValue(10.0f)]
		[Description("The length of the two plus lines. Unit of size is point.")]
		[Category("Plus")]
		[RangeCheck(Min = 1, Max = 100)]
		public float PlusLength { get { return plusLength; } set { plusLength = value; } }

		[DefaultValue(1.5f)]
		[Description("The width of the two plus lines. Unit of size is point.")]
		[Category("Plus")]
		[RangeCheck(Min = 0.1, Max = 10)]
		public float PlusWidth { get { return plusWidth; } set { plusWidth = value; } }

		[DefaultValue(typeof(Color), "WindowText")]
		[Description("The color to use to render arrows.")]
		[Category("Arrow")]
		public Color ArrowColor { get { return arrowColor; } set { arrowColor = value; } }

		internal Brush ArrowBrush { get { return new SolidBrush(arrowColor); } }

		[DefaultValue(1.5f)]
		[Description("The width of the arrow line. Unit of size is point.")]
		[Category("Arrow")]
		[RangeCheck(Min = 0.1, Max = 10)]
		public float ArrowWidth { get { return arrowWidth; } set { arrowWidth = value; } }

		[DefaultValue(7.5f)]
		[Description("The length of the arrow head. Unit of size is point.")]
		[Category("Arrow")]
		[RangeCheck(Min = 0.5, Max = 100)]
		public float ArrowHeadLength { get { return arrowHeadLength; } set { arrowHeadLength = value; } }

		[DefaultValue(7.5f)]
		[Description("The width of the arrow head.")]
		[Category("Arrow")]
		[RangeCheck(Min = 0.5, Max = 100)]
		public float ArrowHeadWidth { get { return arrowHeadWidth; } set { arrowHeadWidth = value; } }

		[DefaultValue(60.0f)]
		[Description("The default length of the arrow line. Unit of size is point.")]
		[Category("Defaults")]
		[RangeCheck(Min = 8, Max = 600)]
		public float ArrowLength
		{ 
			get
			{ 
				// Workaround: an arrow can end up with a length below the minimum,
				// in which case the default length is restored.
				if (arrowLength < 8.0f) arrowLength = 60.0f;
				return arrowLength;
			} 
			// Example: setting 5 stores 60, setting 8 stores 8, and setting 600.5 stores 600.5,
			// since only the lower bound is checked here.
			set 
			{ 
				// Lengths below the minimum fall back to the default.
				if (value >= 8.0f) 
					arrowLength = value;
				else
					arrowLength = 60.0f;
			} 
		}

		[DefaultValue(35.0f)]
		[Description("The default distance between components. Unit of size is point.")]
		[Category("Defaults")]
		[RangeCheck(Min = 1, Max = 200)]
		public float ComponentDistance {
			get { 
				// Workaround: restore the default if the distance fell below the minimum.
				if (componentDistance < 1f) componentDistance = 35f;
				return componentDistance; 
			} 
			// Example: setting 0.5 stores 35, while setting 1 is kept as 1.
			set { 
				// Distances below the minimum fall back to the default.
				if (value >= 1f) 
					componentDistance = value; 
				else
					componentDistance = 35f;
			} 
		}

		/// <summary>
		/// All nine fields are value types, so the clone shares no state with this instance. A
		/// field below its minimum is copied as it is and is only repaired when its getter is read.
		/// </summary>
		public object Clone() {
			return new ReactionConfiguration() {
				plusColor = plusColor,
				plusLength = plusLength,
				plusWidth = plusWidth,
				arrowColor = arrowColor,
				arrowWidth = arrowWidth,
				arrowHeadLength = arrowHeadLength,
				arrowHeadWidth = arrowHeadWidth,
				arrowLength = arrowLength,
				componentDistance = componentDistance
			};
		}

		/// <summary>
		/// Equality compares all nine raw fields, with exact float comparison. An instance holding
		/// arrowLength 5 therefore differs from one holding 60, even though both report 60 through
		/// ArrowLength.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj == null || !(obj is ReactionConfiguration)) return false;
			ReactionConfiguration rc = (ReactionConfiguration)obj;
			return (
				arrowHeadLength == rc.arrowHeadLength &&
				arrowHeadWidth == rc.arrowHeadWidth &&
				arrowWidth == rc.arrowWidth &&
				arrowLength == rc.arrowLength &&
				plusLength == rc.plusLength &&
				plusWidth == rc.plusWidth &&
				plusColor == rc.plusColor &&
				arrowColor == rc.arrowColor &&
				componentDistance == rc.componentDistance
			);
		}
		/// <summary>
		/// The hash XORs only the seven float fields and leaves out both colors. Instances that are
		/// equal by Equals still get equal hashes, because Equals checks every field used here.
		/// </summary>
		public override int GetHashCode()
		{
			return (
				arrowHeadLength.GetHashCode() ^
				arrowHeadWidth.GetHashCode() ^
				arrowWidth.GetHashCode() ^
				arrowLength.GetHashCode() ^
				plusLength.GetHashCode() ^
				plusWidth.GetHashCode() ^
				componentDistance.GetHashCode()
			);
		}
	}
}
