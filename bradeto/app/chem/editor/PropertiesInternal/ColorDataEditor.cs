using System;
using System.ComponentModel;
using System.Resources;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms.Design;
using static bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractObjectData;

namespace bradeto.app.chem.editor.PropertiesInternal
{
	/// <summary>
	/// Der Editor für bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractObjectData.ColorData
	/// </summary>
	internal class ColorDataEditor : ColorEditor
	{
		/// <summary>
		/// Gets a value indicating whether this editor supports painting a representation of an object's value.
		/// </summary>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			// Without an instance there is no value to read, so no swatch is painted.
			if (context.Instance == null)
			{
				return false; // not sure why, but this happens occasionly, if so we can't paint.
			}

			object o = context.PropertyDescriptor.GetValue(context.Instance);
			if (o == null)
			{
				return false; // can't paint null!
			}

			if (o is ColorData)
			{
				var cd = (ColorData)o;
				// The empty default colour gets no swatch, so the grid shows its text only.
				return !cd.Color.IsEmpty;
			}
			return false;

		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is ColorData)
			{
				var c = ((ColorData)e.Value).Color;
				var b = new SolidBrush(c);
				e.Graphics.FillRectangle(b, e.Bounds);
				// The brush is disposed once the swatch is filled.
				b.Dispose();
			}
			else
			{
				base.PaintValue(e);
			}

		}

		/// <summary>
		/// EditValue
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Color c;
			if (value is ColorData)
			{
				var cd = (ColorData)value;
				// The colour editor works on plain Color; the result is wrapped again below.
				c = (Color)base.EditValue(context, provider, cd.Color);
			}
			else
			{
				c = (Color)base.EditValue(context, provider, value);
			}
			// Always a new ColorData, even when the colour did not change.
			return new ColorData(c);
		}
	}
}
