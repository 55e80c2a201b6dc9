/*
 * Holds a 2D affine map, x' = a·x + b·y + c and y' = d·x + e·y + f, and changes it in place.
 * Prepend steps left-multiply and act on the output of the current map; Append steps
 * right-multiply and act on input points before it. Overloads without an order use Prepend, and
 * DrawingMatrix converts to and from a GDI+ Matrix.
 */
using System;
using System.Drawing.Drawing2D;

namespace bradeto.Lib.Classes.Math.Math2D {
	public sealed class Transformation : ICloneable {
		/// <summary>
		/// a, b, d, e form the linear part and c, f the shift; the parameterless constructor sets
		/// the identity.
		/// </summary>
		private double a;
		private double b;
		private double c;
		private double d;
		private double e;
		private double f;

		public Transformation () {
			a = 1;
			b = 0;
			c = 0;
			d = 0;
			e = 1;
			f = 0;
		}
		public Transformation(Matrix m) {
			DrawingMatrix = m;
		}
		private Transformation (double a, double b, double c, double d, double e, double f) {
			this.a = a;
			this.b = b;
			this.c = c;
			this.d = d;
			this.e = e;
			this.f = f;
		}
		public Matrix DrawingMatrix {
			get {
				// GDI+ orders elements m11, m12, m21, m22, dx, dy with x' = m11·x + m21·y + dx,
				// hence b goes to m21 and d to m12; each get builds a new float Matrix, which the
				// caller should dispose.
				return new Matrix((float) a, (float) d, (float) b, (float) e, (float) c, (float) f);
			}
			set {
				float[] el = value.Elements;
				a = el[0];
				b = el[2];
				c = el[4];
				d = el[1];
				e = el[3];
				f = el[5];
			}
		}
		public double Determinant {
			get {
				return a * e - d * b;
			}
		}
		public bool CanInvert {
			get {
				return (Determinant != 0);
			}
		}
		public Transformation Inverse {
			get {
				// With a zero determinant 1/0 gives infinity and the fields become infinities or
				// NaN rather than an exception, so test CanInvert first. Example: a = 2, e = 4,
				// the rest 0 gives det 8 and an inverse with a = 0.5, e = 0.25.
				double det = 1 / Determinant;
				double ra = det * e;
				double rb = -det * b;
				double rc = det * (b * f - c * e);
				double rd = -det * d;
				double re = det * a;
				double rf = det * (c * d - a * f);
				return new Transformation(ra, rb, rc, rd, re, rf);
			}
		}
		/// <summary>
		/// Left-multiplies by [cos −sin; sin cos] with the angle in radians, so the shift (c, f) is
		/// rotated too; temporaries keep each row reading the old values.
		/// </summary>
		private void RotatePrepend (double angle) {
			double sin = System.Math.Sin(angle);
			double cos = System.Math.Cos(angle);
			double ra = cos * a - sin*d;
			double rb = cos * b - sin*e;
			double rc = cos * c - sin*f;
			double rd = sin * a + cos*d;
			double re = sin * b + cos*e;
			double rf = sin * c + cos*f;
			a = ra;
			b = rb;
			c = rc;
			d = rd;
			e = re;
			f = rf;
		}
		/// <summary>
		/// Right-multiplication only mixes the columns of the linear part, so c and f stay put.
		/// </summary>
		private void RotateAppend (double angle) {
			double sin = System.Math.Sin(angle);
			double cos = System.Math.Cos(angle);
			double ra = a * cos + b * sin;
			double rb = -a * sin + b * cos;
			double rd = d * cos + e * sin;
			double re = -d * sin + e * cos;
			a = ra;
			b = rb;
			d = rd;
			e = re;
		}
		public void Rotate (double angle) {
			RotatePrepend(angle);
		}
		/// <summary>
		/// An order value matching neither case leaves the map unchanged.
		/// </summary>
		public void Rotate (double angle, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					RotatePrepend(angle);
					break;
				case TransformationOrders.Append:
					RotateAppend(angle);
					break;
			}
		}
		private void TranslatePrepend (double tx, double ty) {
			c = c + tx;
			f = f + ty;
		}
		/// <summary>
		/// The shift passes through the linear part: with a = e = 2, TranslateAppend(1, 0) adds 2
		/// to c where TranslatePrepend(1, 0) adds 1.
		/// </summary>
		private void TranslateAppend (double tx, double ty) {
			c = a * tx + b * ty + c;
			f = d * tx + e * ty + f;
		}
		public void Translate (double tx, double ty) {
			TranslatePrepend(tx, ty);
		}
		public void Translate (Vector v) {
			TranslatePrepend(v.X, v.Y);
		}
		public void Translate (double tx, double ty, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					TranslatePrepend(tx, ty);
					break;
				case TransformationOrders.Append:
					TranslateAppend(tx, ty);
					break;
			}
		}
		public void Translate (Vector v, TransformationOrders order) {
			Translate(v.X, v.Y, order);
		}
		/// <summary>
		/// Scaling rows also scales the existing shift c, f.
		/// </summary>
		private void ScalePrepend (double sx, double sy) {
			a = a * sx;
			b = b * sx;
			c = c * sx;
			d = d * sy;
			e = e * sy;
			f = f * sy;
		}
		private void ScaleAppend (double sx, double sy) {
			a = a * sx;
			b = b * sy;
			d = d * sx;
			e = e * sy;
		}
		public void Scale (double sx, double sy) {
			ScalePrepend(sx, sy);
		}
		public void Scale (double sx, double sy, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					ScalePrepend(sx, sy);
					break;
				case TransformationOrders.Append:
					ScaleAppend(sx, sy);
					break;
			}
		}
		/// <summary>
		/// Left-multiplies by [1 sx; sy 1]: row one gains sx times row two, and row two gains sy
		/// times the old row one.
		/// </summary>
		private void ShearPrepend (double sx, double sy) {
			double ra = a + d * sx;
			double rb = b + e * sx;
			double rc = c + f * sx;
			double rd = a * sy + d;
			double re = b * sy + e;
			double rf = c * sy + f;
			a = ra;
			b = rb;
			c = rc;
			d = rd;
			e = re;
			f = rf;
		}
		private void ShearAppend (double sx, double sy) {
			double ra = a + b * sy;
			double rb = a * sx + b;
			double rd = d + e * sy;
			double re = d * sx + e;
			a = ra;
			b = rb;
			d = rd;
			e = re;
		}
		public void Shear (double sx, double sy) {
			ShearPrepend(sx, sy);
		}
		public void Shear (double sx, double sy, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					ShearPrepend(sx, sy);
					break;
				case TransformationOrders.Append:
					ShearAppend(sx, sy);
					break;
			}
		}
		/// <summary>
		/// The result is tm · this, so tm acts after this map and its own shift is added last;
		/// TransformAppend forms this · tm.
		/// </summary>
		private void TransformPrepend (Transformation tm) {
			double ra = tm.a * a + tm.b * d;
			double rb = tm.a * b + tm.b * e;
			double rc = tm.a * c + tm.b * f + tm.c;
			double rd = tm.d * a + tm.e * d;
			double re = tm.d * b + tm.e * e;
			double rf = tm.d * c + tm.e * f + tm.f;
			a = ra;
			b = rb;
			c = rc;
			d = rd;
			e = re;
			f = rf;
		}
		private void TransformAppend (Transformation tm) {
			double ra = a * tm.a + b * tm.d;
			double rb = a * tm.b + b * tm.e;
			double rc = a * tm.c + b * tm.f + c;
			double rd = d * tm.a + e * tm.d;
			double re = d * tm.b + e * tm.e;
			double rf = d * tm.c + e * tm.f + f;
			a = ra;
			b = rb;
			c = rc;
			d = rd;
			e = re;
			f = rf;
		}
		public void Transform (Transformation tm) {
			TransformPrepend(tm);
		}
		public void Transform (Transformation tm, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					TransformPrepend(tm);
					break;
				case TransformationOrders.Append:
					TransformAppend(tm);
					break;
			}
		}
		public Point Transform (Point p) {
			return new Point(a * p.X + b * p.Y + c, d * p.X + e * p.Y + f);
		}
		/// <summary>
		/// Vectors skip c and f, because a shift does not change a direction.
		/// </summary>
		public Vector Transform (Vector v) {
			return new Vector(a * v.X + b * v.Y, d * v.X + e * v.Y);
		}
		public object Clone () {
			return new Transformation(a, b, c, d, e, f);
		}
	}
}
