/*
 * Holds a 3D affine transform as three rows, each with x, y and z coefficients plus an offset, so
 * that x' = xx*x + xy*y + xz*z + xo, and y' and z' work the same way. It starts as the identity.
 * scale, translate, the rotations and mult each add a step that is applied after whatever the
 * matrix already does, so calls take effect in the order they are made. The transform overloads
 * push vertex triples through it, either in place as floats or out to integers with depth scaled
 * up, while scale_f keeps a scalar for distances.
 */
using System;

namespace Infragistics.UltraChart.Core.Util
{
	public class Matrix3D
	{
		private float xx;
		private float xy;
		private float xz;
		private float xo;
	
		private float yx;
		private float yy;
		private float yz;
		private float yo;
	
		private float zx;
		private float zy;
		private float zz;
		private float zo;

		/// <summary>
		/// The scalar used by transform(float). Only the scale overloads and unit change it, so
		/// rotations and mult leave it as it is.
		/// </summary>
		private float scale_f = 1.0f;

		public Matrix3D()
		{
			// Only the diagonal is set; the other floats default to zero, which gives the
			// identity.
			this.xx = 1.0f;
			this.yy = 1.0f;
			this.zz = 1.0f;
			this.scale_f = 1.0f;
		}

		public void scale(float f)
		{
			// Multiplying every row, offsets included, scales points after the existing transform;
			// e.g. translate(10,0,0) followed by scale(2) moves a point at the origin to x 20.
			this.xx *= f;
			this.xy *= f;
			this.xz *= f;
			this.xo *= f;
			this.yx *= f;
			this.yy *= f;
			this.yz *= f;
			this.yo *= f;
			this.zx *= f;
			this.zy *= f;
			this.zz *= f;
			this.zo *= f;
			// Need to keep track of the scale applied as
			// well in case someone wants to get it out
			this.scale_f *= f;
		}

		public void scale(float xf, float yf, float zf)
		{
			// Each row takes its own axis factor, so this scaling also comes after the current
			// transform.
			this.xx *= xf;
			this.xy *= xf;
			this.xz *= xf;
			this.xo *= xf;
			this.yx *= yf;
			this.yy *= yf;
			this.yz *= yf;
			this.yo *= yf;
			this.zx *= zf;
			this.zy *= zf;
			this.zz *= zf;
			this.zo *= zf;
			// For this we'll use the x scale for our
			// scale_f so that the actual scale value applied
			// is accurate when this overloaded method is used
			this.scale_f *= xf;
		}

		public void translate(float x, float y, float z)
		{
			// Only the offsets change, so the shift lands after any earlier scale or rotation, and
			// a later scale scales it too.
			this.xo += x;
			this.yo += y;
			this.zo += z;
		}

		public void yrot(double theta)
		{
			// Angles come in degrees. The new x and z rows mix the old x and z rows. E.g. at 90
			// degrees on a fresh matrix, the x row becomes the old z row and the z row becomes the
			// negated old x row, so (1,0,0) goes to z of -1.
			theta *= Math.PI / 180.0;
			double ctheta = Math.Cos(theta);
			double stheta = Math.Sin(theta);
			// All temporaries are computed before any field is written, because each new row needs
			// both old rows.
			float tx = (float)(this.xx * ctheta + this.zx * stheta);
			float ty = (float)(this.xy * ctheta + this.zy * stheta);
			float tz = (float)(this.xz * ctheta + this.zz * stheta);
			float to = (float)(this.xo * ctheta + this.zo * stheta);
			float tzx = (float)(this.zx * ctheta - this.xx * stheta);
			float tzy = (float)(this.zy * ctheta - this.xy * stheta);
			float tzz = (float)(this.zz * ctheta - this.xz * stheta);
			float tzo = (float)(this.zo * ctheta - this.xo * stheta);
			this.xo = to;
			this.xx = tx;
			this.xy = ty;
			this.xz = tz;
			this.zo = tzo;
			this.zx = tzx;
			this.zy = tzy;
			this.zz = tzz;
		}
	
		public void xrot(double theta)
		{
			// Same pattern with the y and z rows; at 90 degrees y' becomes the old z and z'
			// becomes minus the old y.
			theta *= Math.PI / 180.0;
			double ctheta = Math.Cos(theta);
			double stheta = Math.Sin(theta);
			float tx = (float)(this.yx * ctheta + this.zx * stheta);
			float ty = (float)(this.yy * ctheta + this.zy * stheta);
			float tz = (float)(this.yz * ctheta + this.zz * stheta);
			float to = (float)(this.yo * ctheta + this.zo * stheta);
			float tzx = (float)(this.zx * ctheta - this.yx * stheta);
			float tzy = (float)(this.zy * ctheta - this.yy * stheta);
			float tzz = (float)(this.zz * ctheta - this.yz * stheta);
			float tzo = (float)(this.zo * ctheta - this.yo * stheta);
			this.yo = to;
			this.yx = tx;
			this.yy = ty;
			this.yz = tz;
			this.zo = tzo;
			this.zx = tzx;
			this.zy = tzy;
			this.zz = tzz;
		}

		public void zrot(double theta)
		{
			// Mixes the x and y rows, so on a fresh matrix x' = x cos - y sin and y' = x sin + y
			// cos. 90 degrees sends (1,0,0) to (0,1,0).
			theta *= Math.PI / 180.0;
			double ctheta = Math.Cos(theta);
			double stheta = Math.Sin(theta);
			float tx = (float)(this.yx * ctheta + this.xx * stheta);
			float ty = (float)(this.yy * ctheta + this.xy * stheta);
			float tz = (float)(this.yz * ctheta + this.xz * stheta);
			float to = (float)(this.yo * ctheta + this.xo * stheta);
			float txx = (float)(this.xx * ctheta - this.yx * stheta);
			float txy = (float)(this.xy * ctheta - this.yy * stheta);
			float txz = (float)(this.xz * ctheta - this.yz * stheta);
			float txo = (float)(this.xo * ctheta - this.yo * stheta);
			this.yo = to;
			this.yx = tx;
			this.yy = ty;
			this.yz = tz;
			this.xo = txo;
			this.xx = txx;
			this.xy = txy;
			this.xz = txz;
		}

		public void mult(Matrix3D rhs)
		{
			// Computes rhs times this, so the result applies this matrix first and rhs second. The
			// offsets of rhs are added once to the new offsets, and scale_f is left alone.
			float vx = this.xx*rhs.xx + this.yx*rhs.xy + this.zx*rhs.xz;
			float vy = this.xy*rhs.xx + this.yy*rhs.xy + this.zy*rhs.xz;
			float vz = this.xz*rhs.xx + this.yz*rhs.xy + this.zz*rhs.xz;
			float vo = this.xo*rhs.xx + this.yo*rhs.xy + this.zo*rhs.xz + rhs.xo;
			float wx = this.xx*rhs.yx + this.yx*rhs.yy + this.zx*rhs.yz;
			float wy = this.xy*rhs.yx + this.yy*rhs.yy + this.zy*rhs.yz;
			float wz = this.xz*rhs.yx + this.yz*rhs.yy + this.zz*rhs.yz;
			float wo = this.xo*rhs.yx + this.yo*rhs.yy + this.zo*rhs.yz + rhs.yo;
			float ux = this.xx*rhs.zx + this.yx*rhs.zy + this.zx*rhs.zz;
			float uy = this.xy*rhs.zx + this.yy*rhs.zy + this.zy*rhs.zz;
			float uz = this.xz*rhs.zx + this.yz*rhs.zy + this.zz*rhs.zz;
			float uo = this.xo*rhs.zx + this.yo*rhs.zy + this.zo*rhs.zz + rhs.zo;
			this.xx = vx;
			this.xy = vy;
			this.xz = vz;
			this.xo = vo;
			this.yx = wx;
			this.yy = wy;
			this.yz = wz;
			this.yo = wo;
			this.zx = ux;
			this.zy = uy;
			this.zz = uz;
			this.zo = uo;
		}

		public void unit()
		{
			this.xo = 0.0f;
			this.xx = 1.0f;
			this.xy = 0.0f;
			this.xz = 0.0f;
			this.yo = 0.0f;
			this.yx = 0.0f;
			this.yy = 1.0f;
			this.yz = 0.0f;
			this.zo = 0.0f;
			this.zx = 0.0f;
			this.zy = 0.0f;
			this.zz = 1.0f;
			this.scale_f = 1.0f;
		}

		public void transform(float[] v, int[] tv, int nvert)
		{
			float xx = this.xx;
			float xy = this.xy;
			float xz = this.xz;
			float xo = this.xo;
			float yx = this.yx;
			float yy = this.yy;
			float yz = this.yz;
			float yo = this.yo;
			float zx = this.zx;
			float zy = this.zy;
			float zz = this.zz;
			float zo = this.zo;
			// Walks the triples from last to first. v and tv must each hold at least nvert*3
			// values, and an nvert of 0 or less does nothing.
			int ii = nvert * 3;
			while ((ii -= 3) >= 0)
			{
				float vx = v[ii+0];
				float vy = v[ii+1];
				float vz = v[ii+2];
				// The int cast truncates toward zero; e.g. 12.9 gives 12 and -12.9 gives -12.
				tv[ii+0] = (int)(vx * xx + vy * xy + vz * xz + xo);
				tv[ii+1] = (int)(vx * yx + vy * yy + vz * yz + yo);
				// Depth is multiplied by 100000 before truncation, which keeps five decimals in an
				// int; e.g. 0.1234567 gives 12345. Depth must stay within about ±21474 to fit.
				tv[ii+2] = (int)((vx * zx + vy * zy + vz * zz + zo) * 100000.0f);
			}
		}

		public void transform(float[] v, int nvert)
		{
			float xx = this.xx;
			float xy = this.xy;
			float xz = this.xz;
			float xo = this.xo;
			float yx = this.yx;
			float yy = this.yy;
			float yz = this.yz;
			float yo = this.yo;
			float zx = this.zx;
			float zy = this.zy;
			float zz = this.zz;
			float zo = this.zo;
			int ii = nvert * 3;

			while ((ii -= 3) >= 0)
			{
				float vx = v[ii+0];
				float vy = v[ii+1];
				float vz = v[ii+2];
				// Overwrites v in place. All three coordinates keep full float precision, and
				// depth is not scaled here.
				v[ii+0] = vx * xx + vy * xy + vz * xz + xo;
				v[ii+1] = vx * yx + vy * yy + vz * yz + yo;
				v[ii+2] = vx * zx + vy * zy + vz * zz + zo;
			}
		}

		public void transform(Object[] program, int index, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// The triples lie next to each other, each starting three slots after the last
				// one, beginning at index.
				transform(program, index+i*3);
			}
		}

		public void transform(Object[] program, int index)
		{
			float xx = this.xx;
			float xy = this.xy;
			float xz = this.xz;
			float xo = this.xo;
			float yx = this.yx;
			float yy = this.yy;
			float yz = this.yz;
			float yo = this.yo;
			float zx = this.zx;
			float zy = this.zy;
			float zz = this.zz;
			float zo = this.zo;
			// Each slot must hold a boxed float; an int or a double in that slot fails the
			// unboxing cast.
			float vx = (float)program[index+0];
			float vy = (float)program[index+1];
			float vz = (float)program[index+2];
			program[index+0] = vx * xx + vy * xy + vz * xz + xo;
			program[index+1] = vx * yx + vy * yy + vz * yz + yo;
			// Results go back as boxed floats. Depth is scaled by 100000 as in the int overload,
			// but not truncated.
			program[index+2] = (vx * zx + vy * zy + vz * zz + zo) * 100000.0f;
		}

		public float transform(float dist)
		{
			// E.g. after scale(2) and then scale(3,1,1), scale_f is 6, so a distance of 5 becomes
			// 30.
			return dist * this.scale_f;
		}

		public override string ToString()
		{
			// Each row prints its offset before its three coefficients.
			return "[" + this.xo + "," + this.xx + "," + this.xy + "," + this.xz + ";" +
				this.yo + "," + this.yx + "," + this.yy + "," + this.yz + ";" +
				this.zo + "," + this.zx + "," + this.zy + "," + this.zz + "]";
		}
	}
}
