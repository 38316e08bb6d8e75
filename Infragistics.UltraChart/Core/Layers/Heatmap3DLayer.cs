/*
 * Builds a 3D surface heatmap from the layer's data grid and adds it to the scene graph as
 * four-corner quads. FillSceneGraph first maps each cell to a vertex: column gives horizontal
 * position, value gives height and row gives depth. It colors each vertex on a ramp between the
 * color model's first and last fill colors. At low render quality the cells are drawn directly;
 * otherwise split doubles the grid resolution by averaging, and the finer grid is drawn. Each quad
 * carries its data row, column and neighbouring values, and quads for null cells are skipped when
 * null handling is DontPlot.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Layers {
	/// <summary>
	/// Summary description for Heatmap3DLayer.
	/// </summary>
	public class Heatmap3DLayer : ChartLayer3D {

		public Heatmap3DLayer(IChartComponent component, ChartCore core) : base(component, core) { }
		public override ChartAppearance GetAppearance() {
			return this.component.GetChartAppearance(ChartAppearanceTypes.Heatmap);
		}

		public override string GetDataInvalidMessage() {
			return SR.GetString("SR_4");
		}

		/// <summary>
		/// Gathers the cell's value together with the values one row further on, one column back,
		/// and both, so a drawn quad can report all four data corners it spans.
		/// </summary>
		private object[] getAllFourPointValues(int row, int col) {

			object[] vals = new object[4];
			int rowPrev = row + 1;
			int colPrev = col - 1;
			// Negative indices become 0, and indices greater than the count are pulled back to
			// count minus one, before the four lookups below.
			if (row < 0) {
				row = 0;
			}

			if (row > data.GetRowCount()) {
				row = data.GetRowCount() - 1;
			}

			if (rowPrev > data.GetRowCount()) {
				rowPrev = data.GetRowCount() - 1;
			}

			if (col < 0) {
				col = 0;
			}

			if (colPrev < 0) {
				colPrev = 0;
			}

			if (col > data.GetColumnCount()) {
				col = data.GetColumnCount() - 1;
			}

			if (colPrev > data.GetColumnCount()) {
				colPrev = data.GetColumnCount() - 1;
			}

			// The result order is fixed: [0] = (row, col), [1] = (row+1, col), [2] = (row, col-1),
			// [3] = (row+1, col-1).
			vals[0] = data.GetValue(row, col);
			vals[1] = data.GetValue(rowPrev, col);
			vals[2] = data.GetValue(row, colPrev);
			vals[3] = data.GetValue(rowPrev, colPrev);

			return vals;
		}

		public override void FillSceneGraph(SceneGraph scene) {
			base.FillSceneGraph(scene);

			HeatMapChartAppearance ah = (HeatMapChartAppearance) this.GetAppearance();

			NullHandling nullHandler = ah.NullHandling;

			// set gc for border.
			GraphicsContext gc = new GraphicsContext();
			// This unsmoothed context and the FaceCullingOff epoch share this layer's Path and are
			// added before any quad, so they precede the surface in the scene; the antialiased
			// context added at the end follows it.
			Epoch epoch = Epoch.GetTypeOf(EpochType.FaceCullingOff);
			gc.SetRenderingMode(SmoothingMode.None);
			epoch.Path= gc.Path = this.Path;
			scene.Add(gc);
			scene.Add(epoch);

			// get minimum, and maximum.
			double minimum = data.GetDataMin();
			double maximum = data.GetDataMax();
			float val;

			int rowCount = data.GetRowCount();
			int colCount = data.GetColumnCount();

			// X spans columns 0..colCount-1 over volume.x, Y spans rows over volume.y, and Z spans
			// the data minimum..maximum over volume.z.
			IAdvanceAxis axisX = this.InitAdvanceAxis(AxisNumber.X_Axis, colCount-1, 0, (int)volume.x,0);
			IAdvanceAxis axisY = this.InitAdvanceAxis(AxisNumber.Y_Axis, rowCount-1, 0, (int)volume.y,0);
			IAdvanceAxis axisZ = this.InitAdvanceAxis(AxisNumber.Z_Axis, maximum, minimum, (int)volume.z, 0);

			
			// to create the gradient on Z Axis.
			Color Color1 = colorModel.getFillColor(0,0,0);//set min col.
			Color Color2 = colorModel.getFillColor(rowCount-1, colCount-1, data.GetDataMax()); // set maxcol

			Vector3D[,] vertices = new Vector3D[rowCount,colCount];
			Color[,] colorGrid = new Color[rowCount,colCount];

			int rowIndex, colIndex;
			float fz;
			Vector3D temp;

			#region Get vertices and color grid 
			for (rowIndex = 0; rowIndex < rowCount; rowIndex ++) {		
				fz = (float)axisY.Map(rowIndex);

				for (colIndex = 0; colIndex < colCount; colIndex ++) {
					val = (float)data.GetValue(rowIndex, colIndex);
					
					//  create an instance of Vector3D for the current value.
					temp = new Vector3D((float) axisX.Map(colIndex), (float)axisZ.Map(val), (float)fz);

					// All three components shift by the same 0.25, which moves the whole surface
					// without changing its shape.
					temp.x += 0.25F;
					temp.y += 0.25F;
					temp.z += 0.25F;

					vertices[rowIndex,colIndex] = temp;
					colorGrid[rowIndex,colIndex] = this.GetAltitudeColor(Color1,Color2, val);
				}
			}
			#endregion

			// The appearance's RenderQuality is converted to int and reduced by one; a result of
			// zero or less selects the direct, unsplit drawing path.
			int quality = (int) ah.RenderQuality;
			quality--;
			//check quality
			if (quality <= 0) {
				//if clause for low quality
				this.printMultiplesTrueQuality(nullHandler, vertices, colorGrid, rowCount, colCount, scene);
			} else {
				// else clause for higher quality
				Vector3D[,] biggrid = null;
				Color[,] bigcolorGrid = null;

				// A grid with n points per side becomes 2n-1, one new point between each old pair;
				// for example 4 columns become 7 and 3 rows become 5.
				int bigcol = ((colCount - 1) * 2) + 1; 
				int bigrow = ((rowCount - 1) * 2) + 1;

				bigcolorGrid = new Color[bigrow, bigcol];
				biggrid = new Vector3D[bigrow, bigcol];

				// split fills the enlarged point and color arrays in place; printMultiples then
				// reads them with the enlarged dimensions.
				this.split(biggrid, vertices ,  rowCount, colCount, bigcolorGrid, colorGrid);

				this.printMultiples(nullHandler, biggrid, bigcolorGrid, bigrow, bigcol, scene);
			}

			//	pop gc for Border.
			gc = new GraphicsContext();
			gc.SetRenderingMode(SmoothingMode.AntiAlias);
			gc.Path = this.Path;
			scene.Add(gc);
		}

		/// <summary>
		/// Moves along the straight RGB line from startColor to endColor in proportion to where val
		/// sits between the data minimum and maximum. For example, start (0,0,0), end (255,0,0) and
		/// val midway gives diffColor 255, ratio 0.5, step 127, red 0 + 127*255/255 = 127, so the
		/// result is (127,0,0). Equal colors, a distance that floors to 0, or a flat data range
		/// (ratio 0) all yield startColor. Every result takes the color model's alpha.
		/// </summary>
		protected Color GetAltitudeColor(Color startColor, Color endColor, double val) {
			if (startColor.Equals(endColor)) {
				return Color.FromArgb(
					(int) colorModel.GetAlpha( ), 
					startColor);
			}
            int deltaR = (int) endColor.R - startColor.R;
			int deltaG = (int) endColor.G - startColor.G;
			int deltaB = (int) endColor.B - startColor.B;
			int diffColor = (int) Math.Floor(Math.Sqrt(deltaR * deltaR + deltaG * deltaG + deltaB * deltaB));
			if (diffColor == 0) {
				return Color.FromArgb((int) colorModel.GetAlpha( ), startColor);
			}
			
			double ratio = (data.GetDataMax() == data.GetDataMin()) ? 0.0 : (val - data.GetDataMin()) / (data.GetDataMax() - data.GetDataMin());
			int step = (int) (diffColor*ratio);
			
			// Each channel is clamped to 0..255, which keeps Color.FromArgb in range for values
			// outside the data range.
			int red	  = Math.Min(Math.Max(startColor.R + step * deltaR / diffColor, 0), 255);
			int green = Math.Min(Math.Max(startColor.G + step * deltaG / diffColor, 0), 255);
			int blue  = Math.Min(Math.Max(startColor.B + step * deltaB / diffColor, 0), 255);
			Color returnColor;

			returnColor= Color.FromArgb(
			(int) colorModel.GetAlpha( ),
			red, green, blue);
			return returnColor;
		}

		/// <summary>
		/// Averages the RGB channels of two colors and keeps color1's alpha; for example (200,0,0)
		/// and (100,50,0) give (150,25,0).
		/// </summary>
		protected Color ScaleColor(Color color1, Color color2) {
			Color returnColor;

			returnColor = Color.FromArgb(
				(int) color1.A,
				(color1.R + color2.R)/2,
				(color1.G + color2.G)/2,
				(color1.B + color2.B)/2
			);

			return returnColor;
		}

		/// <summary>
		/// Doubles the resolution of a grid by interpolating points and colors between the existing ones.
		/// </summary>
		/// <param name="newVec">New Vector is a larger grid</param>
		/// <param name="existingVector">Old vector is the original grid</param>
		/// <param name="newColorGrid">Colors of the Faces that is present on the new larger grid</param>
		/// <param name="colorGrid">Colros of the Faces that is present on the old smaller grid</param>
		public void split(Vector3D[,] newVec, Vector3D[,] existingVector, int oldRowCount, int oldColCount, Color[,] newColorGrid, Color[,] colorGrid) {
			// split the existingVector set and put it into newVec.

			float x = 0.0F;
			float y = 0.0F;
			float z = 0.0F;

			int bigcol = ((oldColCount - 1) * 2) + 1; 
			int bigrow = ((oldRowCount - 1) * 2) + 1;

			#region get corner values; the first and the last value of the grid
			// Phase one fills the even rows: old row oldj is copied into the even columns, and
			// each odd column between them gets the midpoint and averaged color. Copies made on
			// the same row take the color model's alpha.
			int oldj = 0;

			for (int i = 0 ; i < bigrow ; i += 2) {
				
				// k walks the enlarged row from its right end in steps of two while j walks the
				// old row, so each pass writes one old pair at k and k-2 and their midpoint at
				// k-1.
				for (int j = oldColCount - 1, k = bigcol - 2 + 1; k > 0 ; k -= 2,j--) {

					newVec[i,k] 		= new Vector3D(existingVector[oldj,j].x,	existingVector[oldj,j].y,	existingVector[oldj,j].z	);
					newVec[i,k-2] 	= new Vector3D(existingVector[oldj,j-1].x,	existingVector[oldj,j-1].y,	existingVector[oldj,j-1].z	);

					newColorGrid[i,k] 	  = Color.FromArgb(colorModel.GetAlpha(),(int)colorGrid[oldj, j].R, (int)colorGrid[oldj, j].G, (int)colorGrid[oldj, j].B);
					newColorGrid[i,k-2] 	= Color.FromArgb(colorModel.GetAlpha(),(int)colorGrid[oldj, j-1].R, (int)colorGrid[oldj, j-1].G, (int)colorGrid[oldj, j-1].B);
				
					x = (newVec[i,k].x + newVec[i,k-2].x) / 2.0F;
					y = (newVec[i,k].y + newVec[i,k-2].y) / 2.0F;
					z = (newVec[i,k].z + newVec[i,k-2].z) / 2.0F;

					newVec[i,k-1] = new Vector3D(x,y,z);

					newColorGrid[i,k-1] = this.ScaleColor(newColorGrid[i,k], newColorGrid[i,k-2]);
				}
				
				oldj++;
			}
			
			#endregion


			#region x values are missing. Get the x values 
			
			// Phase two needs phase one: each even column of an odd row averages the finished
			// points directly above and below it.
			oldj = 0;

			// get the x values.
			for (int i = 1 ; i < bigrow ; i += 2) {
								
				for (int j = bigcol - 1 ; j >= 0 ; j -= 2) {
					Vector3D topRow 	 = newVec[i-1,j];
					Vector3D bottomRow	 = newVec[i+1,j];

					x = (topRow.x + bottomRow.x)/2 ;
					y = (topRow.y + bottomRow.y)/2 ;
					z = (topRow.z + bottomRow.z)/2 ;

					newVec[i, j] = new Vector3D(x,y,z);

					//  Gradient
					newColorGrid[i,j] = this.ScaleColor(newColorGrid[i-1,j], newColorGrid[i+1,j]);

				}
				
			}
			#endregion

			
			#region get other values
			
			// Phase three fills the odd-row, odd-column centres from their four neighbours, all
			// set by the earlier phases. The point is the mean of the four, and the color is the
			// average of the vertical-pair and horizontal-pair averages.
			for (int i = 1 ; i < bigrow - 1 ; i += 2) {

				for (int j = bigcol - 2 ; j > 0 ; j -=2 ) {

					Vector3D topandbottom 	= newVec[i-1,j];
					Vector3D bottom	 		= newVec[i+1,j];
					Vector3D left			= newVec[i,j-1];
					Vector3D right		    = newVec[i,j+1];

					x = (topandbottom.x + bottom.x + left.x + right.x) / 4;
					y = (topandbottom.y + bottom.y + left.y + right.y) / 4;
					z = (topandbottom.z + bottom.z + left.z + right.z) / 4;

					newVec[i,j] = new Vector3D(x, y, z);

					Color topAndBottom 	= this.ScaleColor(newColorGrid[i-1,j], newColorGrid[i+1,j]);
					Color sideColor		= this.ScaleColor(newColorGrid[i,j-1], newColorGrid[i,j+1]);

					//  Gradient

					newColorGrid[i, j] = this.ScaleColor(topAndBottom, sideColor);
				}

			}
			#endregion
		}

		/// <summary>
		/// Emits one two-sided quad per cell of the enlarged grid, walking each row from the last
		/// column down to 1. Each quad joins points (i,j), (i,j-1), (i+1,j-1) and (i+1,j), so the
		/// grid needs at least two rows and two columns.
		/// </summary>
		private void printMultiples(NullHandling nullHandler, Vector3D[,] pointGrid, Color[,] colorGrid, int rowCount, int colCount, SceneGraph scene) {
			
			//  paint
			
			int row = 0, col = 0; 
			
			#region Draw top horizontal planes
			
			// draw top horizontal planes.
			for(int i = 0 ; i < rowCount-1; i ++) {
				
				// Enlarged indices are halved to reach the source data cell, for example enlarged
				// (3,5) maps back to data (1,2), so the four quads around an original point share
				// that cell's null check and tags.
				row = i / 2;
				
				for(int j = colCount - 1 ; j > 0 ; j --) {			

					col = j / 2;

					object ObjVal = this.data.GetObjectValue(row,col);
					
					// A null cell only suppresses its quad under DontPlot; any other handling
					// still draws it from the already computed vertices.
					if (ObjVal == null) {
						if(nullHandler == NullHandling.DontPlot) {
							continue;
						}
					}

					IFGOFF pyramid = new IFGOFF();// creates and intializes pyramid
					pyramid.nverts = 4;		//  change rectangle size to accomodate all points
					pyramid.nfaces = 2;
					pyramid.nedges = 4;
					pyramid.vert = new float[ pyramid.nverts * 3 ];
					pyramid.face = new Face[ pyramid.nfaces ];

					// top left, bottom left, bottom right, top right  THIS IS CLOCKWISE!!!!!			

					// bottom right
					pyramid.vert[6] = pointGrid[i+1,j-1].x;
					pyramid.vert[7] = pointGrid[i+1,j-1].y;
					pyramid.vert[8] = pointGrid[i+1,j-1].z;

					// bottom left 
					pyramid.vert[3] = pointGrid[i,j-1].x;
					pyramid.vert[4] = pointGrid[i,j-1].y;
					pyramid.vert[5] = pointGrid[i,j-1].z;
					
					// top left
					pyramid.vert[0] = pointGrid[i,j].x;
					pyramid.vert[1] = pointGrid[i,j].y;
					pyramid.vert[2] = pointGrid[i,j].z;
					
					// top right
					pyramid.vert[9] = pointGrid[i+1,j].x;
					pyramid.vert[10] = pointGrid[i+1,j].y;
					pyramid.vert[11] = pointGrid[i+1,j].z;
					
					// The two faces list the same corners in opposite orders and share the (i,j)
					// color.
					pyramid.face[0] = new Face(new int[] {0,1,2,3}, colorGrid[i, j], Color.White);
					pyramid.face[1] = new Face(new int[] {3,2,1,0}, colorGrid[i, j], Color.White);

					pyramid.Caps = PCaps.EdgeOnVisibile | PCaps.FaceVisibility | PCaps.VertexHolesEllipsePickOff;
					pyramid.Row = row;
					pyramid.Column = col;
					// Tags the quad with its source row, column and the four neighbouring values
					// from getAllFourPointValues.
					pyramid.Value = this.getAllFourPointValues(row, col);
					pyramid.Path = Path;
					pyramid.Chart = ChartType.Heatmap;
					pyramid.Layer = this;

					scene.Add(pyramid);
				}
			}

			#endregion
		}
		
		/// <summary>
		/// Each quad needs a next row and a previous column, so data with fewer than two rows or
		/// columns is marked invalid.
		/// </summary>
		protected override void ValidateDataForChart() 
		{
			if (this.data.GetColumnCount() < 2 || this.data.GetRowCount() < 2)
			{
				this.dataIsValid = false;
			}
			else
				this.dataIsValid = true;
		}

		/// <summary>
		/// Same quad emission as printMultiples but on the original grid, so indices are data rows
		/// and columns directly.
		/// </summary>
		private void printMultiplesTrueQuality(NullHandling nullHandler, Vector3D[,] pointGrid, Color[,] colorGrid, int rowCount, int colCount, SceneGraph scene) {
			  
			object setNull = null;

			#region Draw top horizontal planes
			
			// draw top horizontal planes.
			for(int i = 0 ; i < rowCount-1; i ++) {
				
				for(int j = colCount - 1 ; j > 0 ; j --) {

						// The null check uses the quad's (i, j) corner.
						setNull = data.GetObjectValue(i, j);

						if (setNull == null) {
							if(nullHandler == NullHandling.DontPlot) {
								continue;
							}
						}

					IFGOFF pyramid = new IFGOFF();// creates and intializes pyramid
					pyramid.nverts = 4;		//  change rectangle size to accomodate all points
					pyramid.nfaces = 2;
					pyramid.nedges = 4;
					pyramid.vert = new float[ pyramid.nverts * 3 ];
					pyramid.face = new Face[ pyramid.nfaces ];

					// top left, bottom left, bottom right, top right  THIS IS CLOCKWISE!!!!!			

					// bottom right
					pyramid.vert[6] = pointGrid[i+1,j-1].x;
					pyramid.vert[7] = pointGrid[i+1,j-1].y;
					pyramid.vert[8] = pointGrid[i+1,j-1].z;

					// bottom left 
					pyramid.vert[3] = pointGrid[i,j-1].x;
					pyramid.vert[4] = pointGrid[i,j-1].y;
					pyramid.vert[5] = pointGrid[i,j-1].z;
					
					// top left
					pyramid.vert[0] = pointGrid[i,j].x;
					pyramid.vert[1] = pointGrid[i,j].y;
					pyramid.vert[2] = pointGrid[i,j].z;
					
					// top right
					pyramid.vert[9] = pointGrid[i+1,j].x;
					pyramid.vert[10] = pointGrid[i+1,j].y;
					pyramid.vert[11] = pointGrid[i+1,j].z;
					
					pyramid.face[0] = new Face(new int[] {0,1,2,3}, colorGrid[i,j], Color.White);
					pyramid.face[1] = new Face(new int[] {3,2,1,0}, colorGrid[i,j], Color.White);

					pyramid.Caps = PCaps.EdgeOnVisibile | PCaps.FaceVisibility | PCaps.VertexHolesEllipsePickOff;
					// The column tag is j-1, the left edge of the quad, while the neighbour values
					// are looked up from (i, j).
					pyramid.Row = i;
					pyramid.Column = j - 1;
					pyramid.Chart = ChartType.Heatmap;
					pyramid.Value = this.getAllFourPointValues(i, j);
					pyramid.Path = Path;
					pyramid.Layer = this;

					scene.Add(pyramid);
				}
			}

			#endregion
		}
	}
}
