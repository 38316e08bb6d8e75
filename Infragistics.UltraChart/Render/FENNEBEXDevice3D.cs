using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;

using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;

using Infragistics.UltraChart.Resources;

using Infragistics.UltraChart.Resources.Appearance;

namespace Infragistics.UltraChart.Render
{
	/// <summary>An virtual device implementation for software based 3D graphics.</summary>
	/// <remarks>
	/// The virtual device implementation is thought of as a CPU executing an instruction set. The CPU is owned by
	/// <c>FENNEBEXDevice3D</c> and the program that it executes is from the <c>FENNEBEXGraphics3D</c> object.
	/// </remarks>
	/// <seealso cref="Graphics3D" />
    /// <seealso cref="FENNEBEXGraphics3D" />
	public partial class FENNEBEXDevice3D
	{
		/// <summary>Objectwise Z-Sort or facewise.</summary>
		/// <value>True for objectwise sorting, false for facewise. Default is true.</value>
		public bool ObjectWise;
		/// <summary>Face culling or not.</summary>
		/// <value>Turns on or off face culling. Face culling is used when the device does not detect interior lighting conditions (i.e. back face is of a different color).</value>
		public bool FaceCulling;
		/// <summary>wire frame mode drawing only the outlines of faces.</summary>
		/// <value>True means that only the polygon outlines of faces will be drawn.</value>
		public bool WireFrame;
		/// <summary>Clone of the master program.</summary>
		/// <value>The master program is cloned and saved so that it can be re-used without downloading. It saves some instruction processing overhead.</value>
		private object[] program, programClone;
		/// <summary>Reference to the display-list from <c>FENNEBEXGraphics3D</c>.</summary>
		/// <value>The <c>FENNEBEXGraphics3D</c> object dictionary.</value>
		public object[] dictionary;
		/// <summary>Reference to the face-list from <c>FENNEBEXGraphics3D</c>.</summary>
		public object[] segments;
		/// <summary>Z-depth value for each instruction.</summary>
		/// <remarks>
		/// Used to store Z of each instruction during Z-sorting.
		/// </remarks>
		private float[] zdepth;
		/// <summary>Z-sorted index list.</summary>
		/// <example>
		/// After Z-sorting of zdepth, <c>findex</c> contains the index of the V-SORTED zdepth entries. 
		/// For example if original zdepth = 89, 4, 56, 98 then findex = 1, 2, 0, 3</example>
		private int[] findex;
		/// <summary>PC mapped to every instruction.</summary>
		/// <remarks>
		/// Z-sorting is a part of the rendering process and because rendering happens ONLY after <c>transform()</c> has
		/// been performed, it is ensured that <c>program</c> has been loaded with align data of the transformed lines.
		/// The sorting routine only sorts the lines and the sequential order of DEVICE_LINES is lost. The <c>InstructionPointer</c>
		/// array rescues the OP-Codes for the device to execute. It has the PC mapped to each index so that <c>program[PC]</c>
		/// is the op-code that can be peeled off when executing.
		/// </remarks>
		private int[] InstructionPointer;
		/// <summary>C3D transformation matrixcreated from the device so the <c>FENNEBEXDevice3D</c> can take care of all transformations without calling <c>FENNEBEXGraphics2D</c> methods (which are more expensive).</summary>
		/// <remarks>
		/// This matrix is the only Matrix that is needed to transform all 3D primitives to 2D via an orthogonal transformation.
		/// </remarks>
		private Matrix3D internalTransformation;

		/// <summary>Total number of instructions.</summary>
		/// <remarks>Used as an execution counter.</remarks>
		private int TotalInstructions;
		/// <remarks><c>true</c> if the program has been transformed from 3D to 2D.</remarks>
		/// <summary>Used to store the status of <c>transform()</c> so that it is performed only once.</summary>
		private bool transformed;

		/// <summary>Reference to <c>FENNEBEXGraphics2D</c> in order to perform drawing on the 2D plane.</summary>
		/// <remarks>
		/// It is assumed that the 3D device would perform technically illegal things if it were drawing directly on the
		/// screen / bitmap. But it is always preferred that things be drawn via the 2D interface since it can then change
		/// the drawing space to svg or others.
		/// </remarks>
		public FENNEBEXGraphics2D Graphics2D;

		/// <summary>An array of points that represent the autavax/bounding/gravity hull around a hit-tested object for hilighting.</summary>
		public PointF[] hilightHull = null;
		
		/// <remarks>
		/// Run-time modified min-x,max-x,min-y,max-y,min-z and max-z of projected points.
		/// </remarks>
		/// <summary>The minimum and maxmimum values of all the transformed data points.</summary>
		/// <value>Finds the BB of all the truns-formed entities.</value>
		private float xmin, xmax, ymin, ymax, zmin, zmax;

		/// <remarks>
		/// The owner of <c>FENNEBEXDevice3D</c> should set this property.
		/// </remarks>
		private IChartComponent component;
		/// <remarks> All 3D entities are drawn in this plane. The owner or clinet of <c>FENNEBEXDevice3D</c> should set this property. </remarks>
		/// <summary> Rectangle where the 3D entities can be drawn in. </summary>
		public Rectangle bounds;
		/// <remarks>Stores the view appearance information for this 3D virtual device.</remarks>
		private View3DAppearance viewApp;


        private PointF[] hull;
		/// <summary>
		///  overall transformation of algn device.  
		/// </summary>
        private Matrix3D transform;

		/// <summary>Hit-tests the device at a point and returns a <c>PrimitiveShape</c>.</summary>
		/// <seealso cref="Primitive"/>
		public PrimitiveShape HitTest(Point p)
		{
			PrimitiveShape sh = null;
			if (segments != null)
			{
				Segment s;
				GraphicsPath gp = new GraphicsPath();
				float z = float.MaxValue;
				for (int i=0;i < segments.Length;i++)
				{
					s = (Segment )segments[i];
					if (s != null)
					{
						this.hull = this.getHull((Segment )s);
						if (this.hull != null)
						{
							gp.Reset();
							try {gp.AddPolygon(this.hull);} catch{}
							if (gp.IsVisible(p))
							{
								if (s.zValue < z)
								{
									z = s.zValue;
									this.hilightHull = this.hull;
									sh = (PrimitiveShape )this.dictionary[s.DictEntry];
								}
							}
						}
					}
				}
			}
			return sh;
		}

		/// <remarks>Initializes the CPU of the <c>FENNEBEXDevice3D</c>.</remarks>
		public void init()
		{
			this.program = null;
			this.programClone = null;
			this.dictionary = null;
			this.segments = null;
			this.zdepth = null;
			this.findex = null;
			this.InstructionPointer = null;
			this.internalTransformation = new Matrix3D();
			this.TotalInstructions = 0;
			this.transformed = false;
		}
		
		/// <remarks>Downloads the instruction to load them into memory of the CPU.</remarks>
		public void Download(FENNEBEXGraphics3D graphics)
		{
			this.program = (object[])graphics.program.ToArray();
			this.dictionary = (object[])graphics.dictionary.ToArray();
			this.segments = (object[])graphics.segments.ToArray();
			this.TotalInstructions = graphics.TotalInstructions;
			this.programClone = (object[])this.program.Clone();
			this.zdepth = new float[this.TotalInstructions];
			this.findex = new int[this.TotalInstructions];
			this.InstructionPointer = new int[this.TotalInstructions];
		}

		/// <remarks>Internal RECURSIVE method for Z-sorting.</remarks>
		private void qs(int left,int right) 
		{
			int L = left,R = right;
			int TMP;
			float X = this.zdepth[this.findex[(left+right)/2]];
			do
			{
				while (zdepth[findex[L]] > X && L < right)
					L++;
				while (X > zdepth[findex[R]] && R > left)
					R--;
				if (L <= R)
				{
					TMP= this.findex[L];
					this.findex[L]= this.findex[R];
					this.findex[R]=TMP;
					L++; R--;
				}
			}
			while (L <= R);
			if (left < R) qs(left,R);
			if (L<right)  qs(L,right);
		}

		/// <remarks>Finds the BB of all the transformed data points.</remarks>
		private void FindBB()
		{
			this.xmax = float.MinValue;this.ymax = float.MinValue;this.zmax = float.MinValue;
			this.xmin = float.MaxValue;this.ymin = float.MaxValue;this.zmin = float.MaxValue;
			for (int j = 0;j < this.program.Length;j++)
			{
                if (program[j] is InstructionSet)
                {
                    InstructionSet insn = (InstructionSet)(this.program[j]);
                    if (insn == InstructionSet.Vector3D)
                    {
                        float x, y, z;
                        x = (float)(program[j + 1]);
                        y = (float)(program[j + 2]);
                        z = (float)(program[j + 3]);
                        j += 3;
                        if (x < xmin) xmin = x;
                        if (x > xmax) xmax = x;
                        if (y < ymin) ymin = y;
                        if (y > ymax) ymax = y;
                        if (z < zmin) zmin = z;
                        if (z > zmax) zmax = z;
                    }
                }
			}
		}

		/// <remarks>Transforms the hardware coordinates from 3D to 2D.</remarks>
		private void Transform()
		{	
			if (!this.transformed)
			{
				InstructionSet insn;
				int pc = 0;
				for (int Loop=0;Loop < this.TotalInstructions;pc++,Loop++)
				{
					insn = (InstructionSet)this.program[pc];
					InstructionPointer[Loop] = pc;
					int count;
					switch (insn)
					{
						case InstructionSet.DeviceLine:
                            internalTransformation.transform(program, pc = pc + 1, 2);
                            pc += 5;
                            pc++;
						break;
						case InstructionSet.FillSphere:
							internalTransformation.transform(program,pc = pc + 1);
                            pc += 2;
							pc++;
							//z-depth variations cannot be contained so point symbols cannot be supported in true 3D
							//store the transformed z-depth instead.
							program[pc] = internalTransformation.transform((float)program[pc]);
							pc++;
						break;
						case InstructionSet.DeviceSphere:
							internalTransformation.transform(program, pc = pc + 1);
                            pc += 2; 
							pc++;
							//z-depth variations cannot be contained so point symbols cannot be supported in true 3D
							//store the transformed z-depth instead.
							program[pc] = internalTransformation.transform((float)program[pc]);
							break;
						case InstructionSet.DeviceLabel:
							internalTransformation.transform(program, pc = pc + 1);
                            pc += 2;
							pc++;
						break;
						case InstructionSet.DrawGravityBox:
							internalTransformation.transform(program, pc = pc + 1);
                            pc += 2;
							pc++;
						break;
						case InstructionSet.DrawPolygon3D:
							count = (int )this.program[pc = pc + 1];
							internalTransformation.transform(program, pc = pc + 1, count);
							pc += (3 * count) - 1;
						break;
						case InstructionSet.FillPolygon3D:
							count = (int )this.program[pc = pc + 1];
							internalTransformation.transform(program,pc = pc + 1,count);
							pc += 3 * count;
						break;
						case InstructionSet.DrawPolyline:
							count = (int )this.program[pc = pc + 1];
							this.internalTransformation.transform(this.program,pc = pc + 1,count);
							pc += 3 * count;
						break;
						case InstructionSet.DrawPointSet:
							count = (int )this.program[pc = pc + 1];
							this.internalTransformation.transform(this.program,pc = pc + 1,count);
							pc += 3 * count;
						break;
						case InstructionSet.Vector3D:
							internalTransformation.transform(program, pc = pc + 1);
							float x = (float )this.program[pc];
							float y = (float )this.program[pc+1];
							pc += 2;
						break;
						case InstructionSet.DrawFace3D:
							int face = (int )this.program[pc = pc + 1];
							Face f = (Face )this.dictionary[face];
						break;
						case InstructionSet.DrawOFF:
							pc += 3;
						break;
						default:
						break;
					}
				}
			}
		}
		private void Z_Sort()
		{
			InstructionSet insn;
			int pc = 0;
			for (int Loop=0;Loop < this.TotalInstructions;Loop++,pc++)
			{
				insn = (InstructionSet)this.program[pc];
				this.InstructionPointer[Loop] = pc;
				this.zdepth[Loop] = Loop > 0 ? this.zdepth[Loop - 1] : float.MinValue;

				switch (insn)
				{
					case InstructionSet.DeviceLine:
						pc++;
                        pc += 5;
						this.zdepth[Loop] = (float )this.program[pc];
						pc++;
						break;
					case InstructionSet.FillSphere:
						pc++;
						pc += 2;
						this.zdepth[Loop] = (float )this.program[pc];
						pc++;
						pc++;
						break;
					case InstructionSet.DeviceSphere:
						pc++;
						pc += 2;
						this.zdepth[Loop] = (float )this.program[pc];
						pc++;
						break;
					case InstructionSet.DeviceLabel:
						pc++;
						pc += 2;
						this.zdepth[Loop] = (float )this.program[pc];
						pc++;
					break;
					case InstructionSet.DrawGravityBox:
						pc++;
						pc += 2;
						this.zdepth[Loop] = (float )this.program[pc];
						pc++;
					break;
					case InstructionSet.DrawPolygon3D:
						int count = (int )this.program[pc = pc + 1];
						pc++;
						this.zdepth[Loop] = float.MinValue;
						for (int j=0;j < count;j++)
						{
							if (this.zdepth[Loop] < (float )this.program[pc + j*3 + 2])
								this.zdepth[Loop] = (float )this.program[pc + j*3 + 2];
						}
						pc += (3 * count) - 1;
					break;
					case InstructionSet.FillPolygon3D:
						count = (int )this.program[pc = pc + 1];
						pc++;
						this.zdepth[Loop] = float.MinValue;
						for (int j=0;j < count;j++)
						{
							if (this.zdepth[Loop] < (float )this.program[pc + j*3 + 2])
								this.zdepth[Loop] = (float )this.program[pc + j*3 + 2];
						}
						pc += (3 * count);
					break;
					case InstructionSet.DrawPolyline:
						count = (int )this.program[pc = pc + 1];
						pc++;
						this.zdepth[Loop] = float.MinValue;
						for (int j=0;j < count;j++)
						{
							if (this.zdepth[Loop] < (float )this.program[pc + j*3 + 2])
								this.zdepth[Loop] = (float )this.program[pc + j*3 + 2];
						}
						pc += 3 * count;
					break;
					case InstructionSet.DrawPointSet:
						count = (int )this.program[pc = pc + 1];
						pc++;
						this.zdepth[Loop] = float.MinValue;
						for (int j=0;j < count;j++)
						{
							if (this.zdepth[Loop] < (float )this.program[pc + j*3 + 2])
								this.zdepth[Loop] = (float )this.program[pc + j*3 + 2];
						}
						pc += 3 * count;
					break;
					case InstructionSet.Vector3D:
						pc += 3;
					break;
					case InstructionSet.DrawFace3D:
						pc++;
						int face = (int )this.program[pc];
						Face f = (Face )this.dictionary[face];
						this.zdepth[Loop] = float.MinValue;
						float z=0;
						for (int j=0;j < f.index.Length;j++)
						{
							face = f.index[j];
							z += (float )this.program[face + 2];
						}
						this.zdepth[Loop] = z;
					break;
					case InstructionSet.DrawOFF:
						this.zdepth[Loop] = GetOFFZ(pc);
						pc += 3;
					break;
				}
			}
			if (this.TotalInstructions > 1)
				this.findex = MiscFunctions.GetSortedOrderFloat(this.zdepth);
		}

		private float GetOFFZ(int PC)
		{
			float z=0f;
			int count = (int )this.program[PC = PC + 1];
			int[] faces = (int[] )this.program[PC = PC + 1];
			float x;
			for (int i=0;i < count;i++)
			{
				x = GetFaceZ(faces[i]);
				z += x;
			}
			return z;
		}
		
		/// <remarks> The client can set and get this property. The client should scale and rotate this matrix, once done set it.</remarks>
		/// <summary> Sets and gets a transformation from 3D to WC.</summary>
		public Matrix3D WorldTransform
		{
			get{return transform;}
			set{this.transform = value;}
		}
		/// <summary>Main loop of the <c>FENNEBEXDevice3D</c>; it fetches the instructions from memory and executes them.</summary>
		/// <remarks>This is a big case statement. The performance of this loop requires optimization. This step can be
		/// made SMP capable since the instruction are mostly sequential with some small dependencies sometimes.
		/// The extent of these dependencies has still to be characterized by Z-sorting routines.
		/// </remarks>
		public void Paint(Graphics g,bool calculateBB)
		{
			InstructionSet insn;
			float x1,y1;
			int z,count,face;
			float x=0,y=0;
			Pen p;
			Font f;
			Brush b;
			this.viewApp = (View3DAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.View3D);
			p = new Pen(Color.Black,1);
			f = new Font(FontFamily.GenericSerif,8.0f);
			b = (Brush )new SolidBrush(Color.DarkSlateBlue);
			if (calculateBB)
				this.FindBB();

			float px = xmax-xmin;
			float py = ymax-ymin;
			float pz = zmax-zmin;
			float pmax = px > py ? px:py;
			pmax = pz > pmax ? pz:pmax;
			float midx = (xmax+xmin)/2f;
			float midy = (ymax+ymin)/2f;
			float midz = (zmax+zmin)/2f;
			internalTransformation.unit();
			internalTransformation.translate(-midx,-midy,-midz);
			internalTransformation.mult(transform);
			internalTransformation.xrot(viewApp.XRotation);
			internalTransformation.yrot(viewApp.YRotation);
			internalTransformation.zrot(viewApp.ZRotation);
			internalTransformation.scale(viewApp.Scale/100);
			internalTransformation.translate(
				(float )(this.bounds.X + this.bounds.Width/2),
				(float )(this.bounds.Y + this.bounds.Height/2),
				0);
				
			Transform();
			this.Z_Sort();

			int pc = 0;
			int zc;
			for (int Loop=0;Loop < TotalInstructions;pc++,Loop++)
			{
				zc = this.findex[Loop];
				pc = this.InstructionPointer[zc];
				insn = (InstructionSet)this.program[pc];
				switch (insn)
				{
					case InstructionSet.DeviceLine:
						x = (float )this.program[pc = pc + 1];
						y = (float )this.program[pc = pc + 1];
						pc++;
						x1 = (float )this.program[pc = pc + 1];
						y1 = (float )this.program[pc = pc + 1];
						pc++;
						Line3D l = (Line3D )this.dictionary[(int )this.program[pc = pc + 1]];
                        p = FENNEBEXGraphics2D.GetLinePen(l.drawColor, l.PE.StrokeWidth, l.lineStyle);
						g.DrawLine(p,x,y,x1,y1);
					break;
					case InstructionSet.DeviceSphere:
						x = (float )this.program[pc = pc + 1];
						y = (float )this.program[pc = pc + 1];
						pc++;
						x1 = (float )this.program[pc = pc + 1];
						g.DrawEllipse(p,x-x1,y-x1,2*x1,2*x1);
					break;
					case InstructionSet.FillSphere:
						x = (float )this.program[pc = pc + 1];
						y = (float )this.program[pc = pc + 1];
						pc++;
						x1 = (float )this.program[pc = pc + 1];
						z = (int )this.program[pc = pc + 1];
						object icon = this.dictionary[z];
						if (icon is Sphere)
						{
							g.FillEllipse(new SolidBrush(((Sphere )icon).fillColor),x-x1,y-x1,2*x1,2*x1);
							g.DrawEllipse(new Pen(((Sphere )icon).drawColor),x-x1,y-x1,2*x1,2*x1);
						}
						else
							if (icon is Color)
							g.FillEllipse(new SolidBrush((Color )icon),x-x1,y-x1,2*x1,2*x1);
						break;
					case InstructionSet.DrawGravityBox:
						x = (float )this.program[pc = pc + 1];
						y = (float )this.program[pc = pc + 1];
						pc++;
						count = (int )this.program[pc = pc + 1];
						object box = this.dictionary[count];
						if (box is Box3D)
						{
							Graphics2D.Draw(new Box(new Point((int )x,(int )y),100,50));
							g.DrawString("Alex",
								f,b,x,y);
						}
					break;
					case InstructionSet.DeviceLabel:
						x = (float )this.program[pc = pc + 1];
						y = (float )this.program[pc = pc + 1];
						pc++;
						count = (int )this.program[pc = pc + 1];
						object text3d = this.dictionary[count];
						if (text3d is Text3D)
						{
							Text3D t = (Text3D )text3d;
							t.bounds.X = (int )x;
							t.bounds.Y = (int )y;
							Graphics2D.Draw((Text)t);
						}
						else
							g.DrawString(text3d.ToString(),
								f,
								b,
								x,y);
					break;
					case InstructionSet.DrawPolygon3D:
						count = (int )this.program[pc = pc + 1];
						pc++;
						PointF[] polygon = new PointF[count];
						for (int i=0;i < polygon.Length;i++)
						{
							polygon[i].X = (float )this.program[pc + i*3];
							polygon[i].Y = (float )this.program[pc + i*3 + 1];
						}

						g.DrawPolygon(p,polygon);
						pc += (3*count) - 1;
					break;
					case InstructionSet.FillPolygon3D:
						count = (int )this.program[pc = pc + 1];
						pc++;
						polygon = new PointF[count];
						for (int i=0;i < polygon.Length;i++)
						{
							polygon[i].X = (float )this.program[pc + i*3];
							polygon[i].Y = (float )this.program[pc + i*3 + 1];
						}
						//Look for the color slot in here.
						pc += 3*count;
						count = (int )this.program[pc];
						g.FillPolygon(new SolidBrush((Color )this.dictionary[count]),polygon);
					break;
					case InstructionSet.DrawPolyline:
						count = (int )this.program[pc = pc + 1];
						pc++;
						polygon = new PointF[count];
						for (int i=0;i < polygon.Length;i++)
						{
							polygon[i].X = (float )this.program[pc + i*3];
							polygon[i].Y = (float )this.program[pc + i*3 + 1];
						}
						pc += 3*count;
						count = (int )this.program[pc];
						Polyline3D pline = (Polyline3D )this.dictionary[count];
                        p = FENNEBEXGraphics2D.GetLinePen(pline.drawColor, pline.PE.StrokeWidth, pline.lineStyle);
						g.DrawLines(p,polygon);
					break;
					case InstructionSet.DrawPointSet:
						count = (int )this.program[pc = pc + 1];
						pc++;
						DataPoint[] points = new DataPoint[count];
						PointSet3D pset = (PointSet3D )this.dictionary[(int )this.program[pc + 3*count]];
						for (int i=0;i < points.Length;i++)
						{
							points[i] = new DataPoint((int )(float )this.program[pc + i*3],(int )(float )this.program[pc + i*3 + 1]);
							points[i].drawColor = ((Primitive )pset.points[i]).drawColor;
						}
						pc += 3*count;
						PointSet pinset = new PointSet(points,pset.icon,pset.iconSize);
						Graphics2D.Draw(pinset);
					break;
					case InstructionSet.DrawFace3D:
						if (!ObjectWise)
							DrawFace(pc,g);
						break;
					case InstructionSet.DrawOFF:
						if (ObjectWise)
							DrawOFF(pc,g);
						pc += 3;
					break;
				}
			}
		}
		
		private float GetFaceZ1(int PC)
		{
			float z = float.MinValue;
			int index = (int)(this.program[PC = PC + 1]);
			Face f = (Face)this.dictionary[index];
			for (int j=0;j < f.index.Length;j++)
			{
				index = f.index[j];
				if (z < (float )this.program[index + 2])
					z = (float )this.program[index + 2];
			}
			return z;
		}
		private float GetFaceZ(int PC)
		{
			float z=0;
			int index = (int)(this.program[PC = PC + 1]);
			Face f = (Face)this.dictionary[index];
			for (int j=0;j < f.index.Length;j++)
			{
				index = f.index[j];
				z += (float )this.program[index + 2];
			}
			return z;
		}
		private int[] subFaceSort(int[] sortedIndex)
		{
			float[] z = new float[sortedIndex.Length];
			int[] index = new int[sortedIndex.Length];
			int iprogram = 0;
			float zDepth;
			for (int i=0;i < sortedIndex.Length;i++)
			{
				iprogram = sortedIndex[i];
				zDepth = GetFaceZ(iprogram);
				index[i] = i;
				z[i] = zDepth;
			}
			return MiscFunctions.GetSortedOrderFloat(z);
		}
		private void DrawOFF(int PC,Graphics g)
		{
			int count = (int)this.program[PC = PC + 1];
			int[] sortedIndex = (int[] )this.program[PC = PC + 1];
			int[] index = subFaceSort(sortedIndex);
			for (int i=0;i < count;i++)
			{
				DrawFace(sortedIndex[index[i]],g);
			}
		}
		public void Summary(string when,object[] codeSegment)
		{

		}

		public PointF[] getHull(PointF[] pts)
		{	
			if (pts.Length <= 1)
				return null;

			ArrayList ahull = new ArrayList();
			PointF xold;
			PointF minPoint;

			int i;
			minPoint = pts[0];
			for (i=1;i < pts.Length; i++) 
			{
				if (pts[i].Y < minPoint.Y) 
				{
					minPoint = pts[i];
				}
			}
			
			ahull.Add(minPoint);
			xold = minPoint;
			int j = 0;
			int k;
			PointF jMaxC;
			do
			{

				k = (pts[0] == xold) ? 1:0;
				jMaxC = pts[k];
				for(k=k+1; k < pts.Length; k++) 
				{
					if (pts[k] != xold) 
					{
					  if( this.area(xold, jMaxC, pts[k]) > 0 ) 
						jMaxC = pts[k];
					}
				}
				ahull.Add(jMaxC); 
				xold = jMaxC;
				j++;
			} 
			while (j <= pts.Length && xold != minPoint); 

			PointF[] hull = (PointF[] )ahull.ToArray(typeof(System.Drawing.PointF));
			return hull;
		}
		private float area(PointF a, PointF b, PointF c) 
		{
			return( (b.X * c.Y) - (b.Y * c.X) +
				(c.X * a.Y) - (c.Y * a.X) +
				(a.X * b.Y) - (a.Y * b.X) );
		}
	}
}
