/*
 * Holds a float affine map, x' = a·x + b·y + c and y' = d·x + e·y + f, edited in place by rotate,
 * translate, scale, shear and transform steps. Prepend steps left-multiply and act after the
 * current map, Append steps right-multiply and act on inputs before it, and the overloads without
 * an order prepend.
 */
using System;
using System.Drawing.Drawing2D;

namespace bradeto.Lib.Classes.Math.Math2D {
	public sealed class TransformationF : ICloneable {
		private float a;
		private float b;
		private float c;
		private float d;
		private float e;
		private float f;

		public TransformationF () {
			a = 1f;
			b = 0f;
			c = 0f;
			d = 0f;
			e = 1f;
			f = 0f;
		}
		public TransformationF(Matrix m) {
			DrawingMatrix = m;
		}
		private TransformationF (float a, float b, float c, float d, float e, float f) {
			this.a = a;
			this.b = b;
			this.c = c;
			this.d = d;
			this.e = e;
			this.f = f;
		}
		public Matrix DrawingMatrix {
			get {
				// Matrix takes m11, m12, m21, m22, dx, dy, so b and d swap places relative to
				// field order; the fields are already float, so nothing is narrowed, and the new
				// Matrix is the caller's to dispose.
				return new Matrix(a, d, b, e, c, f);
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
		public float Determinant {
			get {
				return a * e - d * b;
			}
		}
		public bool CanInvert {
			get {
				return (Determinant != 0);
			}
		}
		public TransformationF Inverse {
			get {
				// Float division by zero yields infinity, so a singular map gives infinite or NaN
				// fields instead of an exception; check CanInvert first. For a pure shift c = 3, f
				// = 5 the inverse shift is −3, −5.
				float det = 1f / Determinant;
				float ra = det * e;
				float rb = -det * b;
				float rc = det * (b * f - c * e);
				float rd = -det * d;
				float re = det * a;
				float rf = det * (c * d - a * f);
				return new TransformationF(ra, rb, rc, rd, re, rf);
			}
		}
		private void RotatePrepend (float angle) {
			// Sine and cosine are computed in double, then narrowed to float before the rotation
			// multiplies from the left, turning the shift as well.
			float sin = (float) System.Math.Sin(angle);
			float cos = (float) System.Math.Cos(angle);
			float ra = cos * a - sin*d;
			float rb = cos * b - sin*e;
			float rc = cos * c - sin*f;
			float rd = sin * a + cos*d;
			float re = sin * b + cos*e;
			float rf = sin * c + cos*f;
			a = ra;
			b = rb;
			c = rc;
			d = rd;
			e = re;
			f = rf;
		}
		private void RotateAppend (float angle) {
			float sin = (float) System.Math.Sin(angle);
			float cos = (float) System.Math.Cos(angle);
			// Right-multiplication touches only the linear part, rotating inputs before the map.
			float ra = a * cos + b * sin;
			float rb = -a * sin + b * cos;
			float rd = d * cos + e * sin;
			float re = -d * sin + e * cos;
			a = ra;
			b = rb;
			d = rd;
			e = re;
		}
		public void Rotate (float angle) {
			RotatePrepend(angle);
		}
		public void Rotate (float angle, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					RotatePrepend(angle);
					break;
				case TransformationOrders.Append:
					RotateAppend(angle);
					break;
			}
		}
		private void TranslatePrepend (float tx, float ty) {
			c = c + tx;
			f = f + ty;
		}
		private void TranslateAppend (float tx, float ty) {
			// Append maps the shift through a, b, d, e first: with a = e = 2, a shift of (1, 0)
			// raises c by 2 rather than 1.
			c = a * tx + b * ty + c;
			f = d * tx + e * ty + f;
		}
		public void Translate (float tx, float ty) {
			TranslatePrepend(tx, ty);
		}
		public void Translate (VectorF v) {
			TranslatePrepend(v.X, v.Y);
		}
		public void Translate (float tx, float ty, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					TranslatePrepend(tx, ty);
					break;
				case TransformationOrders.Append:
					TranslateAppend(tx, ty);
					break;
			}
		}
		public void Translate (VectorF v, TransformationOrders order) {
			Translate(v.X, v.Y, order);
		}
		private void ScalePrepend (float sx, float sy) {
			a = a * sx;
			b = b * sx;
			c = c * sx;
			d = d * sy;
			e = e * sy;
			f = f * sy;
		}
		private void ScaleAppend (float sx, float sy) {
			// Column scaling stretches inputs before the map, and c, f are untouched.
			a = a * sx;
			b = b * sy;
			d = d * sx;
			e = e * sy;
		}
		public void Scale (float sx, float sy) {
			ScalePrepend(sx, sy);
		}
		public void Scale (float sx, float sy, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					ScalePrepend(sx, sy);
					break;
				case TransformationOrders.Append:
					ScaleAppend(sx, sy);
					break;
			}
		}
		private void ShearPrepend (float sx, float sy) {
			// Each new value comes from the old fields through temporaries; writing a before
			// computing rd would corrupt the second row.
			float ra = a + d * sx;
			float rb = b + e * sx;
			float rc = c + f * sx;
			float rd = a * sy + d;
			float re = b * sy + e;
			float rf = c * sy + f;
			a = ra;
			b = rb;
			c = rc;
			d = rd;
			e = re;
			f = rf;
		}
		private void ShearAppend (float sx, float sy) {
			float ra = a + b * sy;
			float rb = a * sx + b;
			float rd = d + e * sy;
			float re = d * sx + e;
			a = ra;
			b = rb;
			d = rd;
			e = re;
		}
		public void Shear (float sx, float sy) {
			ShearPrepend(sx, sy);
		}
		public void Shear (float sx, float sy, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					ShearPrepend(sx, sy);
					break;
				case TransformationOrders.Append:
					ShearAppend(sx, sy);
					break;
			}
		}
		private void TransformPrepend (TransformationF tm) {
			float ra = tm.a * a + tm.b * d;
			float rb = tm.a * b + tm.b * e;
			float rc = tm.a * c + tm.b * f + tm.c;
			float rd = tm.d * a + tm.e * d;
			float re = tm.d * b + tm.e * e;
			float rf = tm.d * c + tm.e * f + tm.f;
			a = ra;
			b = rb;
			c = rc;
			d = rd;
			e = re;
			f = rf;
		}
		private void TransformAppend (TransformationF tm) {
			// this · tm: tm runs first on input points, and its shift is mapped through this map's
			// linear part.
			float ra = a * tm.a + b * tm.d;
			float rb = a * tm.b + b * tm.e;
			float rc = a * tm.c + b * tm.f + c;
			float rd = d * tm.a + e * tm.d;
			float re = d * tm.b + e * tm.e;
			float rf = d * tm.c + e * tm.f + f;
			a = ra;
			b = rb;
			c = rc;
			d = rd;
			e = re;
			f = rf;
		}
		public void Transform (TransformationF tm) {
			TransformPrepend(tm);
		}
		public void Transform (TransformationF tm, TransformationOrders order) {
			switch (order) {
				case TransformationOrders.Prepend:
					TransformPrepend(tm);
					break;
				case TransformationOrders.Append:
					TransformAppend(tm);
					break;
			}
		}
		public PointF Transform (PointF p) {
			return new PointF(a * p.X + b * p.Y + c, d * p.X + e * p.Y + f);
		}
		public VectorF Transform (VectorF v) {
			// Translation is left out for vectors, which are differences of points.
			return new VectorF(a * v.X + b * v.Y, d * v.X + e * v.Y);
		}
		public object Clone () {
			// Copies all six fields into a new object, so later edits to either one leave the
			// other unchanged.
			return new TransformationF(a, b, c, d, e, f);
		}
	}
}
