using System;

namespace Infragistics.UltraChart.Core.Primitives
{
	/// <summary>
	/// A point or direction in the 3D chart space.
	/// </summary>
	[Serializable]
	public class Vector3D
	{
		public float x;
		public float y;
		public float z;

		public Vector3D()
		{
		}

		public Vector3D(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3D(Vector3D v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
		}

		public static Vector3D XDir
		{
			get { return new Vector3D(1, 0, 0); }
		}

		public static Vector3D MinusXDir
		{
			get { return new Vector3D(-1, 0, 0); }
		}

		public static Vector3D YDir
		{
			get { return new Vector3D(0, 1, 0); }
		}

		public static Vector3D ZDir
		{
			get { return new Vector3D(0, 0, 1); }
		}

		public static Vector3D add(Vector3D a, Vector3D b)
		{
			return new Vector3D(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3D sub(Vector3D a, Vector3D b)
		{
			return new Vector3D(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3D scale(float s, Vector3D v)
		{
			return new Vector3D(s * v.x, s * v.y, s * v.z);
		}

		public static float len(Vector3D v)
		{
			return v.length();
		}

		public float length()
		{
			return (float)Math.Sqrt(x * x + y * y + z * z);
		}

		/// <summary>Scales this vector to unit length and returns it.</summary>
		public Vector3D normalize()
		{
			float l = length();
			if (l > 0)
			{
				x /= l;
				y /= l;
				z /= l;
			}
			return this;
		}

		/// <summary>Turns this vector around and returns it.</summary>
		public Vector3D reverse()
		{
			x = -x;
			y = -y;
			z = -z;
			return this;
		}
	}
}
