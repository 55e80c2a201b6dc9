using System;
using System.Collections;
using System.Reflection;
using System.Drawing;

namespace bradeto.Lib.Drawing
{
	/// <summary>
	/// Sets recursively Color members of a given object.
	/// </summary>
	public sealed class ColorMemberManipulator
	{

		/// <summary>
		/// Private default constructor to prevent instantiation.
		/// </summary>
		private ColorMemberManipulator()
		{
			// Empty.
		}

		/// <summary>
		/// Manipualte the member colors of the given object.
		/// </summary>
		/// <param name="obj">
		/// Object that is recursively check on colors. For color members the 
		/// given operation is performed.
		/// </param>
		/// <param name="refColor">
		/// Reference color for the performed operation.
		/// </param>
		/// <param name="op">
		/// The operation to perform.
		/// </param>
		public static void ManipulateRecursive(
			object obj, Color refColor,
			Operation op)
		{
			// Each public call starts with an empty visited list, so nothing carries over between
			// calls.
			ManipulateRecursive(obj, refColor, op, new ArrayList());
		} // end ManipulateRecursive

		private static void ManipulateRecursive(
			object obj, Color refColor,
			Operation op, ArrayList visited)
		{
			// Identity, not Equals, decides whether an object was already seen. Two distinct
			// objects that compare equal are each walked, and a cycle back to an earlier object
			// ends here instead of recursing forever.
			foreach(object seen in visited)
			{
				if(object.ReferenceEquals(seen, obj))
					return;
			}
			// The object is recorded before its fields are walked, so a field that points back to
			// it stops at the check above.
			visited.Add(obj);

			FieldInfo[] fieldInfos = obj.GetType().GetFields(
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

			foreach(FieldInfo fieldInfo in fieldInfos)
			{
				object value = fieldInfo.GetValue(obj);

				if(value == null)
					continue;

				// Only fields whose runtime type is exactly Color are changed.
				if(value.GetType() == typeof(Color))
				{
					Color color = (Color)value;
					color = ManipulateColor(color, refColor, op);
					fieldInfo.SetValue(obj, color);
				} // end if
				else if(!value.GetType().IsPrimitive)
				{
					ManipulateRecursive(value, refColor, op, visited);
					// A struct field comes back as a boxed copy. The recursion changed that box,
					// so it must be written back or the changes are lost.
					if(value.GetType().IsValueType)
						fieldInfo.SetValue(obj, value);
				} // end else if
			} // end foreach

		} // end ManipulateRecursive
		
		/// <summary>
		/// Manipulate the given color.
		/// </summary>
		/// <param name="color">
		/// The color to manipulate.
		/// </param>
		/// <param name="refColor">
		/// Reference color for the manipulation.
		/// </param>
		/// <param name="op">
		/// The operation to perform.
		/// </param>
		/// <returns>
		/// Manipulated color.
		/// </returns>
		private static Color ManipulateColor(
			Color color, Color refColor, Operation op)
		{

			switch (op)
			{
				case Operation.Set:
					return refColor;

				case Operation.Invert:
				{
					// The three-argument FromArgb sets alpha to 255, so these operations drop the
					// original alpha.
					return Color.FromArgb(
						255 - color.R, 255 - color.G, 255 - color.B);
				}

				case Operation.And:
				{
					return Color.FromArgb(color.R & refColor.R,
						color.G & refColor.G, color.B & refColor.B);
				}

				case Operation.Or:
				{
					return Color.FromArgb(color.R | refColor.R,
						color.G | refColor.G, color.B | refColor.B);
				}

				case Operation.Xor:
				{
					// Each channel is combined bit by bit, e.g. (200,100,0) Xor (255,0,0) gives
					// (55,100,0).
					return Color.FromArgb(color.R ^ refColor.R,
						color.G ^ refColor.G, color.B ^ refColor.B);
				}

				// An operation outside the enum leaves the color unchanged.
				default:
					return color;
			} // end switch
		} // end ManipulateColor

		/// <summary>
		/// Possible operation for manipulation.
		/// </summary>
		public enum Operation
		{
			Set,
			Invert,
			And,
			Or,
			Xor
		} // end enum Operation

	} // end class ColorMemberManipulator
} // end namespace bradeto.Lib.Drawing
