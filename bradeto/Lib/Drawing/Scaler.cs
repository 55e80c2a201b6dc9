using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace bradeto.Lib.Drawing
{
	/// <summary>
	/// Calculates destination for scaling.
	/// </summary>
	public sealed class Scaler
	{
		/// <summary>
		/// Default private constructor to prevent instantiation of this class.
		/// </summary>
		private Scaler()
		{
			// Empty
		}

		/// <summary>
		/// The scale mode.
		/// </summary>
		public enum ScaleModes
		{
			/// <summary>
			/// Scale so that destination fits.
			/// </summary>
			Fit, 
			
			/// <summary>
			/// Specify a minimum scaling factor.
			/// </summary>
			MinScale, 
			
			/// <summary>
			/// Specify a maximum scaling factor.
			/// </summary>
			MaxScale, 
			
			/// <summary>
			/// Specify a minimum and maximum scaling factor.
			/// </summary>
			MinMaxScale
		}

		/// <summary>
		/// X alignment.
		/// </summary>
		public enum XAlignments
		{
			/// <summary>
			/// Align left.
			/// </summary>
			Left, 
			
			/// <summary>
			/// Center.
			/// </summary>
			Center, 
			
			/// <summary>
			/// Align right.
			/// </summary>
			Right
		}

		/// <summary>
		/// Y alignment.
		/// </summary>
		public enum YAlignments
		{
			/// <summary>
			/// Align top.
			/// </summary>
			Top, 
			
			/// <summary>
			/// Center.
			/// </summary>
			Center, 
			
			/// <summary>
			/// Align bottom.
			/// </summary>
			Bottom
		}

		/// <summary>
		/// Retrieves the destination rectangle of the scaling.
		/// </summary>
		/// <param name="sourceRect">
		/// Source rectangle of the scaling.
		/// </param>
		/// <param name="destRect">
		/// Destination rectangle of the scaling.
		/// </param>
		/// <param name="scaleMode">
		/// Mode of scaling.
		/// </param>
		/// <param name="minScale">
		/// Minimum scaling factor.
		/// </param>
		/// <param name="maxScale">
		/// Maximum scaling factor.
		/// </param>
		/// <param name="xAlignment">
		/// Horizontal alignment.
		/// </param>
		/// <param name="yAlignment">
		/// Vertical alignment.
		/// </param>
		/// <returns>
		/// Destination rectangle of scaling.
		/// </returns>
		public static RectangleF GetDestinationRectangle(
			RectangleF sourceRect, RectangleF destRect,
			ScaleModes scaleMode, float minScale, float maxScale,
			XAlignments xAlignment, YAlignments yAlignment
			)
		{
			// Width and height are scaled by the same factor, so the source's aspect ratio is
			// kept. For example, a 200x100 source in a 300x300 destination gives a factor of 1.5
			// and a size of 300x150.
			float scaleFactor = GetScaleFactor(sourceRect, destRect,
				scaleMode, minScale, maxScale);

			float newWidth = sourceRect.Width * scaleFactor;
			float newHeight = sourceRect.Height * scaleFactor;

			// Placement uses the scaled size. With Center alignment, the example above gets a top
			// edge of destRect.Top + 0.5 * (300 - 150) = destRect.Top + 75.
			PointF topLeft = GetTopLeft(
				destRect, newWidth, newHeight, xAlignment, yAlignment);

			return new RectangleF(topLeft, new SizeF(newWidth, newHeight));
		} // end GetDestinationRectangle

		/// <summary>
		/// Retrieves the transformation needed for scaling.
		/// </summary>
		/// <param name="sourceRect">
		/// Source rectangle of the scaling.
		/// </param>
		/// <param name="destRect">
		/// Destination rectangle of the scaling.
		/// </param>
		/// <param name="scaleMode">
		/// Mode of scaling.
		/// </param>
		/// <param name="minScale">
		/// Minimum scaling factor.
		/// </param>
		/// <param name="maxScale">
		/// Maximum scaling factor.
		/// </param>
		/// <param name="xAlignment">
		/// Horizontal alignment.
		/// </param>
		/// <param name="yAlignment">
		/// Vertical alignment.
		/// </param>
		/// <returns>
		/// Transformation taking points from source to destination
		/// rectangle.
		/// </returns>
		public static Matrix GetTransformation(
			RectangleF sourceRect, RectangleF destRect,
			ScaleModes scaleMode, float minScale, float maxScale,
			XAlignments xAlignment, YAlignments yAlignment
			)
		{
			float scaleFactor = GetScaleFactor(sourceRect, destRect,
				scaleMode, minScale, maxScale);

			float newWidth = sourceRect.Width * scaleFactor;
			float newHeight = sourceRect.Height * scaleFactor;

			PointF topLeft = GetTopLeft(
				destRect, newWidth, newHeight, xAlignment, yAlignment);

			// Matrix takes exactly three points, mapped in order to the source's upper-left,
			// upper-right and lower-left corners. The fourth corner follows from these three, so
			// this order must stay.
			PointF[] destPoints = new PointF[3];
			destPoints[0] = topLeft;
			destPoints[1] = new PointF(
				topLeft.X + newWidth, topLeft.Y);
			destPoints[2] = new PointF(
				topLeft.X, topLeft.Y + newHeight);

			// Matrix is disposable, so the caller owns the returned instance and disposes it.
			return new Matrix(sourceRect, destPoints);
		} // end GetTransformation

		/// <summary>
		/// Retrieves the scaling factor.
		/// </summary>
		/// <param name="sourceRect">
		/// Source rectangle of the scaling.
		/// </param>
		/// <param name="destRect">
		/// Destination rectangle of the scaling.
		/// </param>
		/// <param name="scaleMode">
		/// Mode of scaling.
		/// </param>
		/// <param name="minScale">
		/// Minimum scaling factor.
		/// </param>
		/// <param name="maxScale">
		/// Maximum scaling factor.
		/// </param>
		/// <returns>
		/// Scaling factor.
		/// </returns>
		public static float GetScaleFactor(
			RectangleF sourceRect, RectangleF destRect,
			ScaleModes scaleMode, float minScale, float maxScale
			)
		{
			// The smaller ratio is taken so that both sides fit inside destRect. A zero source
			// width or height gives an infinite or NaN ratio under float division rather than an
			// exception.
			float scaleFactor = Math.Min(
				destRect.Width / sourceRect.Width,
				destRect.Height / sourceRect.Height);

			// Fit, and any value not listed here, leaves the fitted factor unclamped.
			switch (scaleMode)
			{
				case ScaleModes.MinScale:
					// Raising the factor to minScale can make the result larger than destRect.
					scaleFactor = Math.Max(scaleFactor, minScale);
					break;

				case ScaleModes.MaxScale:
					scaleFactor = Math.Min(scaleFactor, maxScale);
					break;

				case ScaleModes.MinMaxScale:
					// Max is applied before Min, so when minScale exceeds maxScale the result is
					// maxScale.
					scaleFactor = Math.Max(scaleFactor, minScale);
					scaleFactor = Math.Min(scaleFactor, maxScale);
					break;
			}// end switch

			return scaleFactor;
		} // end GetScaleFactor

		/// <summary>
		/// Retrieves the top left position of the destination rectangle
		/// according to the specified alignments.
		/// </summary>
		/// <param name="destRect">
		/// Destination rectangle.
		/// </param>
		/// <param name="newWidth">
		/// Width of scaled image.
		/// </param>
		/// <param name="newHeight">
		/// Height of scaled image.
		/// </param>
		/// <param name="xAlignment">
		/// Horizontal alignment.
		/// </param>
		/// <param name="yAlignment">
		/// Vertical alignment.
		/// </param>
		/// <returns>
		/// Top left point of scaled image.
		/// </returns>
		private static PointF GetTopLeft(
			RectangleF destRect, float newWidth, float newHeight,
			XAlignments xAlignment, YAlignments yAlignment)
		{
			// This stays 0 only for a value outside the defined alignments.
			float newLeft = 0;
			switch (xAlignment)
			{
				case XAlignments.Left:
					newLeft = destRect.Left;
					break;

				case XAlignments.Center:
					// When the scaled width exceeds destRect the difference is negative, and the
					// result overhangs both edges equally.
					newLeft = destRect.Left + 0.5f * (destRect.Width - newWidth);
					break;

				case XAlignments.Right:
					newLeft = destRect.Right - newWidth;
					break;
			} // end switch

			float newTop = 0;
			switch (yAlignment)
			{
				case YAlignments.Top:
					newTop = destRect.Top;
					break;

				case YAlignments.Center:
					// The same overhang rule applies vertically. The 300x150 example sits 75 below
					// the top and 75 above the bottom.
					newTop = destRect.Top + 0.5f * (destRect.Height - newHeight);
					break;

				case YAlignments.Bottom:
					newTop = destRect.Bottom - newHeight;
					break;
			} // end switch

			return new PointF(newLeft, newTop);
		} // end GetTopLeft

	}
}
