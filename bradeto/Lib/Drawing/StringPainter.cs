using System;
using System.Drawing;

namespace bradeto.Lib.Drawing
{
	/// <summary>
	/// String size measurement class.
	/// </summary>
	public abstract class StringPainter
	{

		/// <summary>
		/// Measure metrics of unlimited string.
		/// </summary>
		/// <param name="Graphics">IDevice context where string is drawn.</param>
		/// <param name="Font">Font with which string is drawn.</param>
		/// <param name="String">String to measure.</param>
		/// <returns>Size needed to draw string.</returns>
		public static SizeF GetSize(Graphics Graphics, Font Font, string String)
		{
			// Null or empty text returns a zero size without calling MeasureString, so Graphics
			// and Font are not touched in that case.
			if (String == null || String.Length == 0)
				return new SizeF(0, 0);

			SizeF size = Graphics.MeasureString(String, Font);

			return size;
		} // end GetSize


		/// <summary>
		/// Measure metrics of string limited to a maximum extend.
		/// </summary>
		/// <param name="Graphics">IDevice context where string is drawn.</param>
		/// <param name="Font">Font with which string is drawn.</param>
		/// <param name="MaxWidth">Maximum extend for measurement.</param>
		/// <param name="String">String to measure.</param>
		/// <returns>Size needed to draw string.</returns>
		public static SizeF GetSize(Graphics Graphics, Font Font, int MaxWidth, string String)
		{
			if (String == null || String.Length == 0)
				return new SizeF(0, 0);

			// Text wraps at MaxWidth, so the returned height grows with the number of wrapped
			// lines.
			SizeF size = Graphics.MeasureString(String, Font, MaxWidth);

			return size;
		} // end GetSize

		/// <summary>
		/// Measure with.
		/// </summary>
		/// <param name="Graphics">IDevice context where string is drawn.</param>
		/// <param name="Font">Font with which string is drawn.</param>
		/// <param name="String">String to measure.</param>
		/// <returns>Width need to draw string.</returns>
		public static int GetWidth(Graphics Graphics, Font Font, string String)
		{
			if (String == null || String.Length == 0)
				return 0;
			// The cast truncates toward zero, so a measured width of 12.9 gives 12.
			return (int) GetSize(Graphics, Font, String).Width;
		} // end GetWidth

		/// <summary>
		/// Measure height.
		/// </summary>
		/// <param name="Graphics">IDevice context where string is drawn.</param>
		/// <param name="Font">Font with which string is drawn.</param>
		/// <param name="String">String to measure.</param>
		/// <returns>Height need to draw string.</returns>
		public static int GetHeight(Graphics Graphics, Font Font, string String)
		{
			if (String == null || String.Length == 0)
				return 0;
			// The cast truncates as in GetWidth, so the result can be up to one unit below the
			// measured height.
			return (int) GetSize(Graphics, Font, String).Height;
		} // end GetHeight

		/// <summary>
		/// Measure height.
		/// </summary>
		/// <param name="Graphics">IDevice context where string is drawn.</param>
		/// <param name="Font">Font with which string is drawn.</param>
		/// <param name="MaxWidth">Maximum extend for measurement.</param>
		/// <param name="String">String to measure.</param>
		/// <returns>Height need to draw string.</returns>
		public static int GetHeight(Graphics Graphics, Font Font, int MaxWidth, string String)
		{
			if (String == null || String.Length == 0)
				return 0;
			// The height of the text wrapped at MaxWidth is truncated to an int in the same way.
			return (int) GetSize(Graphics, Font, MaxWidth, String).Height;
		} // end GetHeight
	}
}
