using System;
using Infragistics.UltraChart.Core.Util;
using System.Drawing;
namespace Infragistics.UltraChart.Core.Primitives
{
	/// <summary>
	/// Summary description for IFGOFF.
	/// </summary>
	public class IFGOFF : PrimitiveShape
	{
		/// <summary> 
		/// Constructor
		/// </summary>
		public IFGOFF()
		{
			this.nverts = 0;
			this.nedges = 0;
			this.nfaces = 0;
			this.vert = null;
		}
		/// <summary> 
		/// Array of Vertices: x,y,z,x,y,z...
		/// </summary>
		public float[] vert;
		/// <summary> 
		/// Faces of the 3D shape
		/// </summary>
		public Face[] face;
		/// <summary> 
		/// Minimum x value
		/// </summary>
		public float xmin;
		/// <summary> 
		/// Maximum x value
		/// </summary>
		public float xmax;
		/// <summary> 
		/// Minimum y value
		/// </summary>
		public float ymin;
		/// <summary> 
		/// Maximum y value
		/// </summary>
		public float ymax;
		/// <summary> 
		/// Minimum z value
		/// </summary>
		public float zmin;
		/// <summary> 
		/// Maximum z value
		/// </summary>
		public float zmax;
		/// <summary> 
		/// Number of vertices
		/// </summary>
		public int nverts;
		/// <summary> 
		/// Number of faces
		/// </summary>
		public int nfaces;
		/// <summary> 
		/// Number of edges
		/// </summary>
		public int nedges;
		/// <summary> 
		/// Access the ith element.
		/// </summary>
		/// <param name="index">the ith element to return</param>
		/// <returns></returns>
		public Vector3D this[int index] 
		{
			get 
			{
				if(index >= this.nverts || index < 0)
				{
					return null;
				}
				else
				{
					return new Vector3D( vert[3 * index], vert[3 * index + 1], vert[3 * index + 2]);
				}
			}
		}

		/// <summary>
		/// setTransform - takes in a transformation matrix, 
		/// and applies it to the vertices of the 3D.
		/// </summary>
		/// <param name="transform">the Matrix3D to use</param>
		public void setTransform(Matrix3D transform)
		{			
			transform.transform(vert, nverts);
		}
		
		/// <summary>
		/// variable for local use.
		/// </summary>
		public bool xlated = false;

		/// <summary>
		/// Color for the wireframe border
		/// </summary>
		public Color edgeColor = Color.Black;

		/// <summary>
		/// Find the dimensions of a bounding box.
		/// </summary>
		public void findBB()
		{
			if(this.nverts <= 0)
			{
				return;
			}
			float[] verts = this.vert;
			float min_x = verts[0], max_x = min_x;
			float min_y = verts[1], max_y = min_y;
			float min_z = verts[2], max_z = min_z;
			int i = nverts * 3;
			float x, y, z;

			while((i -= 3) > 0) 
			{
				x = verts[i + 0];
				if(x < min_x) min_x = x;
				if(x > max_x) max_x = x;
				
				y = verts[i + 1];
				if(y < min_y) min_y = y;
				if(y > max_y) max_y = y;
				
				z = verts[i + 2];
				if(z < min_z) min_z = z;
				if(z > max_z) max_z = z;
			}
			xmax = max_x;
			xmin = min_x;
			ymax = max_y;
			ymin = min_y;
			zmax = max_z;
			zmin = min_z;
		}

		/// <summary>
		/// Used to read in a statically located OFF file
		/// </summary>
		/// <param name="filename">the file name to read in</param>
		public void readFromFile(string filename) 
		{
			System.IO.StreamReader sr = System.IO.File.OpenText(filename);
			int state = 0;
			string input;
			int i = 0;
			int j = 0;


			while((input = sr.ReadLine()) != null && state < 4) 
			{
				// skip empty or commented lines
				if((input.Length > 0) && (input[0] != 35 /*POUND SIGN*/)) 
				{
				    // Trim off extraneous whitespaces.
				    input = input.Trim();
				    input = input.Replace("\t", " ");
				    input = input.Replace(",", " ");
				    string temp2 = "";
				    bool go = true;
				    while(go)
				    {
						temp2 = input.Replace("  ", " ");
						go = !(temp2.Equals(input));
						input = temp2;
				    }

				    if(input.Length == 0)
				    {
					continue;
				    }

				    if(input.IndexOf("OFF") > -1 && state == 0)
				    {
					state = 1;
				    }
				    else 
				    {
					if(state == 1) 
					{
					    // read in line with vertex, face, and edge info
					    string[] g = input.Split(' ');
					    nverts = 0;
					    nfaces = 0;
					    nedges = 0;

					    // convert these types to int!!
					    nverts = int.Parse(g[0].Trim());
					    nfaces = int.Parse(g[1].Trim());
					    nedges = int.Parse(g[2].Trim());

					    vert = new float[nverts * 3];
					    face = new Face[nfaces];

					    state = 2;
					} 
					else if(state == 2) 
					{
					    if(input != null) 
					    {
						// Now time to read the vertices.
						string[] s = input.Split(' ');
						vert[3 * i] = float.Parse(s[0].Trim(), System.Globalization.CultureInfo.InvariantCulture);
						vert[3 * i + 1] = float.Parse(s[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
						vert[3 * i + 2] = float.Parse(s[2].Trim(), System.Globalization.CultureInfo.InvariantCulture);
						i++;
						if(i > nverts - 1) 
						{
						    state = 3;
						    continue;
						}
					    }
					} 
					else if(state == 3) 
					{
					    if(input != null) 
					    {
						// read in the faces
						string[] f = input.Split(' ', ',');
						int count = int.Parse(f[0].Trim());
						// copy in all vertices that describe a face.
						int[] temp = new int[count];
						for(int k = 0; k < count; k++) 
						{
						    temp[k] = int.Parse(f[k + 1].Trim());
						}

						byte r, g, b, a;
						float result;

						if(f.Length > count + 1)
						{
							result = float.Parse(f[count+1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
							if(result <= 1)
								result *= 255;
							r = (byte)result;
						}
						else
						{
							r = 255;
						}
                         
						if(f.Length > count + 2)
						{
							result = float.Parse(f[count+2].Trim(), System.Globalization.CultureInfo.InvariantCulture);
							if(result <= 1)
								result *= 255;
							g = (byte)result;
						}
						else
						{
						    g = 255;
						}

						if(f.Length > count + 3)
						{
							result = float.Parse(f[count+3].Trim(), System.Globalization.CultureInfo.InvariantCulture);
							if(result <= 1)
								result *= 255;
							b = (byte)result;
						}
						else
						{
						    b = 255;
						}
                         
						if(f.Length > count + 4)
						{
							result = float.Parse(f[count+4].Trim(), System.Globalization.CultureInfo.InvariantCulture);
							if(result <= 1)
								result *= 255;
							a = (byte)result;
						}
						else
						{
						    a = 255;
						}

						face[j] = new Face(temp, System.Drawing.Color.FromArgb(a, r, g, b), this.edgeColor);
						j++;
                         
						if(j > nfaces - 1) 
						{
						    state = 4;
						}
					    }
					}
				    }
				}
			}
			sr.Close();
			findBB();	// Find our bounding box.
		}

		/// <summary> 
		/// Create a Box from a point to another point. Based on Box1. This will create a 6 sided box.
		/// </summary>
		/// <param name="p1">bottom left vertex</param>
		/// <param name="p2">top right vertex</param>
		/// <returns>Cuboid</returns>
		static public IFGOFF Box(Vector3D p1, Vector3D p2, Color color, Color edgeColor)
		{
			IFGOFF ret= new IFGOFF();
			ret.nverts =8;
			ret.nfaces = 6;
			ret.nedges = 12;
			ret.vert = new float[] {1, 1, 1, 1, 1, 0, 1, 0, 1, 1, 0, 0, 0, 1, 1, 0, 1, 0, 0, 0, 1, 0, 0, 0};
			ret.face = new Face[6];
			ret.face[0] = new Face(new int[] {0,2,3,1}, color, edgeColor);
			ret.face[1] = new Face(new int[] {4,5,7,6}, color, edgeColor);
			ret.face[2] = new Face(new int[] {0,4,6,2}, color, edgeColor);
			ret.face[3] = new Face(new int[] {1,3,7,5}, color, edgeColor);
			ret.face[4] = new Face(new int[] {0,1,5,4}, color, edgeColor);
			ret.face[5] = new Face(new int[] {2,6,7,3}, color, edgeColor);

			Matrix3D m = new Matrix3D();
			Vector3D v = Vector3D.sub(p2, p1);
			v.length();

			if(Math.Abs(p1.x*p1.y*p1.z) > Math.Abs(p2.x*p2.y*p2.z))
				v.reverse();

			m.scale(v.x, v.y, v.z);
			m.translate(p1.x, p1.y, p1.z);
			ret.setTransform(m);

			return ret;
		}

		/// <summary> 
		/// Create a Box from a point to another point. This will create a 12 sided Box.
		/// </summary>
		/// <param name="p1">bottom left vertex</param>
		/// <param name="p2">top right vertex</param>
		/// <returns>Cuboid</returns>
		static public IFGOFF Box1(Vector3D p1, Vector3D p2, Color color, Color edgeColor)
		{
			IFGOFF ret = new IFGOFF();
			ret.nverts = 8;
			ret.nfaces = 12;
			ret.nedges = 0;
			ret.vert =
				new float[] {1, 1, 1,
								1, 1, 0,
								1, 0, 1,
								1, 0, 0,
								0, 1, 1,
								0, 1, 0,
								0, 0, 1,
								0, 0, 0};
			ret.face = new Face[12];
			ret.face[0] = new Face(new int[] {0,2,3}, color, edgeColor);
			ret.face[1] = new Face(new int[] {3,1,0}, color, edgeColor);
			ret.face[2] = new Face(new int[] {4,5,7}, color, edgeColor);
			ret.face[3] = new Face(new int[] {7,6,4}, color, edgeColor);
			ret.face[4] = new Face(new int[] {0,4,6}, color, edgeColor);
			ret.face[5] = new Face(new int[] {6,2,0}, color, edgeColor);
			ret.face[6] = new Face(new int[] {1,3,7}, color, edgeColor);
			ret.face[7] = new Face(new int[] {7,5,1}, color, edgeColor);
			ret.face[8] = new Face(new int[] {0,1,5}, color, edgeColor);
			ret.face[9] = new Face(new int[] {5,4,0}, color, edgeColor);
			ret.face[10] = new Face(new int[] {2,6,7}, color, edgeColor);
			ret.face[11] = new Face(new int[] {7,3,2}, color, edgeColor);


			Matrix3D m = new Matrix3D();
			m.scale(Math.Abs(p2.x - p1.x), Math.Abs(p2.y - p1.y), Math.Abs(p2.z - p1.z));
			m.translate(p1.x, p1.y, p1.z);
			ret.setTransform(m);
			return ret;
		}

		/// <summary> 
		/// Create a Box from a point to another point. Based on Box. Useful for inner chart/object regions.
		/// </summary>
		/// <param name="p1">bottom left vertex</param>
		/// <param name="p2">top right vertex</param>
		/// <returns>Cuboid</returns>
		static public IFGOFF Box2(Vector3D p1, Vector3D p2, Color color, Color edgeColor)
		{
			IFGOFF ret = new IFGOFF();
			ret.nverts = 8;
			ret.nfaces = 7;
			ret.vert = new float[] {1, 1, 1, 1, 1, 0, 1, 0, 1, 1, 0, 0, 0, 1, 1, 0, 1, 0, 0, 0, 1, 0, 0, 0};
			ret.face = new Face[7];
			ret.face[0] = new Face(new int[] {0,2,3,1}, color, edgeColor);
			ret.face[1] = new Face(new int[] {4,5,7,6}, color, edgeColor);
			ret.face[2] = new Face(new int[] {0,4,6}, color, edgeColor);
			ret.face[3] = new Face(new int[] {6,2,0}, color, edgeColor);
			ret.face[4] = new Face(new int[] {1,3,7,5}, color, edgeColor);
			ret.face[5] = new Face(new int[] {0,1,5,4}, color, edgeColor);
			ret.face[6] = new Face(new int[] {6,7,3,2}, color, edgeColor);

			Matrix3D m = new Matrix3D();
			m.scale(Math.Abs(p2.x - p1.x), Math.Abs(p2.y - p1.y), Math.Abs(p2.z - p1.z));
			m.translate(p1.x, p1.y, p1.z);
			ret.setTransform(m);
			
			return ret;
		}

		/// <summary>
		/// Create a 4 sided rectangle from four points which must be specified in correct order
		/// </summary>
		/// <param name="p1">Top left vertex</param>
		/// <param name="p2">Top right vertex</param>
		/// <param name="p3">Bottom left vertex</param>
		/// <param name="p4">Bottom right vertex</param>
		/// <param name="color">Color of the rectangle</param>
		/// <returns></returns>
		static public IFGOFF Rectangle1(Vector3D p1, Vector3D p2, Vector3D p3, Vector3D p4, Color color)
		{
			IFGOFF ret = new IFGOFF();
			ret.nverts = 4;
			ret.nfaces = 1;
			ret.nedges = 4;
			ret.vert = new float[] { p1.x, p1.y, p1.z, p2.x, p2.y, p2.z, p3.x, p3.y, p3.z, p4.x, p4.y, p4.z};
			ret.face = new Face[1] { new Face( new int[]{0, 1, 2, 3}, color)};
			return ret;
		}

		/// <summary>
		/// Rectangle
		/// </summary>
		/// <param name="path"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="p3"></param>
		/// <param name="p4"></param>
		/// <param name="color"></param>
		/// <returns></returns>
		static public IFGOFF Rectangle(string path, Vector3D p1, Vector3D p2, Vector3D p3, Vector3D p4, Color color)
		{
			IFGOFF ret = new IFGOFF();
			ret.Path = path;
			ret.nverts = 4;
			ret.nfaces = 1;
			ret.nedges = 4;
			ret.vert = new float[] { p1.x, p1.y, p1.z, p2.x, p2.y, p2.z, p3.x, p3.y, p3.z, p4.x, p4.y, p4.z};
			ret.face = new Face[1] { new Face( new int[]{0, 1, 2, 3}, color)};
			return ret;
		}
	}
}
