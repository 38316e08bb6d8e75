/*
 * Draws a 3D line chart where each data row becomes a ribbon of slab segments. FillSceneGraph sets
 * up three grid axes: columns map to x, values to height and rows to depth. It then walks each row
 * pairwise across columns, carrying the previous endpoint value into the next segment. DBNull
 * values are read directly when null handling is Zero; otherwise they are replaced by half of, or
 * the average with, their neighbours. Segments inside the axis window are drawn whole, and others
 * are clamped to the window and drawn only if some depth remains. DrawTopHorzPlain turns each
 * segment into an eight-vertex box.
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
	public class Line3DLayer : ChartLayer3D {

		/// <summary>
		/// Overwritten from the line appearance at the start of every FillSceneGraph, so the
		/// default only matters before the first fill.
		/// </summary>
		private NullHandling nullHandler = NullHandling.Zero;

		public Line3DLayer(IChartComponent component, ChartCore core) : base(component,core) { }
		public override ChartAppearance GetAppearance() {
			return this.component.GetChartAppearance(ChartAppearanceTypes.Line);
		}

		public override string GetDataInvalidMessage() {
			return SR.GetString("SR_5");
		}

		public override void FillSceneGraph(SceneGraph scene) {
			base.FillSceneGraph(scene);

			LineChartAppearance ahLine = (LineChartAppearance) this.GetAppearance();
			nullHandler = ahLine.NullHandling;

			double minimum = data.GetDataMin();
			double maximum = data.GetDataMax();

			int rowCount = this.data.GetRowCount();
			int colCount= this.data.GetColumnCount();
			// With more than one column, each segment joins column and column+1, so the loop stops
			// one short of colCount; a single column keeps one iteration.
			int colCountFixer=0;
			if(this.data.GetColumnCount() > 1)
				colCountFixer++;// this tells it not to print the last half width (or in this case point) of a bar.
			
			// Grid axis "Y" drives depth (row, mapped over volume.y) and grid axis "Z" drives
			// height (value, mapped over volume.z).
			IAdvanceAxis xAxis = ((IAdvanceAxis)this.Grid["X"]);
			IAdvanceAxis zAxis = ((IAdvanceAxis)this.Grid["Y"]);//zAxis is actually y axis, but for consistency they use zAxis.
			IAdvanceAxis yAxis = ((IAdvanceAxis)this.Grid["Z"]);//yAxis is actually z axis, but for consistency they use yAxis.

			xAxis.MapMinimum = 0;// set xAxis values
			xAxis.MapMaximum = volume.x;

			zAxis.MapMinimum = 0;	// set zAxis values
			zAxis.MapMaximum = volume.y;
			
			yAxis.MapMinimum = 0;	// set yAxis values
			yAxis.MapMaximum = volume.z;

			xAxis.Minimum = 0;	// set scroll scale values
			xAxis.Maximum = data.GetColumnCount()-1;

			zAxis.Minimum  = 0; 
			// The row axis runs to rowCount rather than rowCount-1, because each row's segment
			// spans row to row+1 in depth.
			zAxis.Maximum = data.GetRowCount(); 

			yAxis.Maximum = data.GetDataMax();
			yAxis.Minimum = data.GetDataMin();

			// The current window bounds in mapped coordinates; segments are compared against and
			// clamped to these.
			Vector3D axisMins = new Vector3D();
			Vector3D axisMaxes = new Vector3D();
			axisMins.x = (float)System.Math.Round(xAxis.Map(xAxis.WindowMinimum));
			axisMins.z = (float)System.Math.Round(zAxis.Map(zAxis.WindowMinimum));
			axisMins.y = (float)System.Math.Round(yAxis.Map(yAxis.WindowMinimum));

			axisMaxes.x = (float)System.Math.Round(xAxis.Map(xAxis.WindowMaximum));
			axisMaxes.z = (float)System.Math.Round(zAxis.Map(zAxis.WindowMaximum));
			axisMaxes.y = (float)System.Math.Round(yAxis.Map(yAxis.WindowMaximum));

			float currentValue = 0;
			object setNull = null;

			for(int row=0; row<rowCount; row++) {
				// One fill color per row, so every segment of a ribbon shares it.
				Color fillColor = this.colorModel.getFillColor(row,0,0);
				
				setNull = data.GetObjectValue(row,0);
				
				// Seeds the first value: read directly unless it is DBNull under non-Zero
				// handling, in which case it becomes half of column 1 (for example 8 gives 4), or
				// 0 with a single column.
				if (setNull != System.DBNull.Value || (setNull == System.DBNull.Value && this.nullHandler == NullHandling.Zero)) {
					currentValue = (float) data.GetValue(row, 0);
				} else {
					currentValue = colCount > 1 ? ((float) data.GetValue(row, 1))/2 : 0f;
				}


				for(int column = 0; column<colCount-colCountFixer; column++) {
				
					// nextVal is this segment's start height, the end value of the previous
					// segment; currentValue is then replaced by the end height.
					float nextVal = currentValue;
				
					Vector3D start = new Vector3D();
					Vector3D end = new Vector3D();

					// With one column, xAxis.Maximum is set to 1, so the single segment spans
					// columns 0..1 flat at one value.
					if (colCount == 1) {
						xAxis.Maximum = 1;
						start.x = (float)System.Math.Round(xAxis.Map((double)column));
						start.z = (float)System.Math.Round(zAxis.Map((double)row));
						start.y = (float)System.Math.Round(yAxis.Map((double)nextVal));

						end.x = (float)System.Math.Round(xAxis.Map((double)(column+1)));
						end.z = (float)System.Math.Round(zAxis.Map((double)(row+1)));
						end.y = (float)System.Math.Round(yAxis.Map(nextVal));

					} else {
						// A DBNull end value under non-Zero handling is half the start value when
						// column+1 is the last column. Otherwise it is the mean of the start value
						// and column+2, for example start 4 and column+2 equal to 10 give 7.
						setNull = data.GetObjectValue(row, column+1);

						if (setNull != System.DBNull.Value || (setNull == System.DBNull.Value && this.nullHandler == NullHandling.Zero)) {
							currentValue = (float) data.GetValue(row, column+1);
						} else if ((data.GetColumnCount()-2) == column) {
							currentValue = nextVal/2;
						} else {
							currentValue = (nextVal + (float) data.GetValue(row, column+2))/2;
						}

						start.x = (float)System.Math.Round(xAxis.Map((double)column));
						start.z = (float)System.Math.Round(zAxis.Map((double)row));
						start.y = (float)System.Math.Round(yAxis.Map((double)nextVal));

						end.x = (float)System.Math.Round(xAxis.Map((double)(column+1)));
						end.z = (float)System.Math.Round(zAxis.Map((double)(row+1)));
						end.y = (float)System.Math.Round(yAxis.Map(currentValue));
					}

					Color outlineColor = this.colorModel.getOutlineColor(row,column,nextVal);

					#region if it is in the bounds, draw the horizontalplane below the chart points and on top of the chart points
					// A segment whose depth range lies inside the window is drawn as computed.
					if (start.z >= axisMins.z && end.z <= axisMaxes.z) {
						this.DrawTopHorzPlain(
							minimum, 
							maximum,
							rowCount,	
							colCount==1?2:colCount,	
							nextVal, 
							currentValue, 
							row, 
							column, 
							0.6f,
							scene, 
							fillColor, 
							outlineColor,
							start,
							end);
					} else {
						// Otherwise start is raised to the window minimums and end lowered to the
						// maximums; if that collapses the depth span to zero, nothing is drawn.
						start.x = start.x<axisMins.x?axisMins.x:start.x;
						start.z = start.z<axisMins.z?axisMins.z:start.z;
						start.y = start.y<axisMins.y?axisMins.y:start.y;

						end.x = end.x>axisMaxes.x?axisMaxes.x:end.x;
						end.z = end.z>axisMaxes.z?axisMaxes.z:end.z;
						end.y = end.y>axisMaxes.y?axisMaxes.y:end.y;

						if (start.z != end.z) {
							this.DrawTopHorzPlain(
								minimum, 
								maximum,
								rowCount,	
								colCount==1?2:colCount,	
								nextVal, 
								currentValue, 
								row, 
								column, 
								0.6f,
								scene, 
								fillColor, 
								outlineColor,
								start,
								end);
						}
					}
					#endregion
				}
			}
		}

		/// <summary>
		/// Builds a single flat quad for one segment, mapping column to column+1 across volume.x,
		/// val and valnext into volume.y, and row to row+gap across volume.z through
		/// Axis.dataToDoubleLinear.
		/// </summary>
		private void DrawTopHorzPlain1(double dataMin, 
			double dataMax, 
			int rowCount, 
			int columnCount, 
			float val, 
			float valnext, 
			int row, 
			int column, 
			float gap, 
			SceneGraph scene, 
			Color fillColor, 
			Color outlineColor) {
			IFGOFF line = new IFGOFF();// creates and intializes line
			line.nverts = 4;		//  change rectangle size to accomodate all points
			line.nfaces = 1;
			line.nedges = 4;
			line.vert = new float[ line.nverts * 3 ];
			line.face = new Face[ line.nfaces ];
    
			// top left, bottom left, bottom right, top right  THIS IS CLOCKWISE!!!!!
				

			// bottom right
			line.vert[3] = (float) Axis.dataToDoubleLinear(0,columnCount-1,0,this.volume.x,column);
			line.vert[4] = (float) Axis.dataToDoubleLinear(dataMin,dataMax,0,this.volume.y,val);
			line.vert[5] = (float) Axis.dataToDoubleLinear(0,rowCount,0,this.volume.z,row+gap);
			// bottom left 
			line.vert[0] = (float) Axis.dataToDoubleLinear(0,columnCount-1,0,this.volume.x,column);
			line.vert[1] = (float) Axis.dataToDoubleLinear(dataMin,dataMax,0,this.volume.y,val);
			line.vert[2] = (float) Axis.dataToDoubleLinear(0,rowCount,0,this.volume.z,row);
			// top left
			line.vert[6] = (float) Axis.dataToDoubleLinear(0,columnCount-1,0,this.volume.x,column+1);
			line.vert[7] = (float) Axis.dataToDoubleLinear(dataMin,dataMax,0,this.volume.y,valnext);
			line.vert[8] = (float) Axis.dataToDoubleLinear(0,rowCount,0,this.volume.z,row);
			// top right
			line.vert[9] = (float) Axis.dataToDoubleLinear(0,columnCount-1,0,this.volume.x,column+1);
			line.vert[10] = (float) Axis.dataToDoubleLinear(dataMin,dataMax,0,this.volume.y,valnext);
			line.vert[11] = (float) Axis.dataToDoubleLinear(0,rowCount,0,this.volume.z,row+gap);
                    
			int[] topFaceorder = new int[]{0,1,3,2};
			line.face[0] = new Face(topFaceorder, fillColor, outlineColor);
			line.Column = column;
			line.Row = row;
			line.Value = val;
			line.Caps = PCaps.EdgeOnVisibile | PCaps.FaceVisibility | PCaps.VertexHolesEllipsePickOff;
			line.Path = Path;
			line.Chart = ChartType.Line;
			line.Layer = this;

			scene.Add(line);
		}

		/// <summary>
		/// Turns one segment from p1 to p2 into a closed eight-vertex box with six faces, tagged
		/// with the segment's row, column and start value.
		/// </summary>
		private void DrawTopHorzPlain(
			double dataMin, 
			double dataMax, 
			int rowCount, 
			int columnCount, 
			float val, 
			float valnext, 
			int row, 
			int column, 
			float gap,
			SceneGraph scene,
			Color fillColor,
			Color outlineColor,
			Vector3D p1,
			Vector3D p2) {

			int i;
			IFGOFF line = new IFGOFF();// creates and intializes line
			line.nverts = 8;		//  change rectangle size to accomodate all points
			line.nfaces = 6;
			line.face = new Face[ line.nfaces ];
			
			
			// The literal lists 24 floats, but only the first 12 (four corners at p1/p2 x and
			// height, alternating p2.z and p1.z) matter: the loop below rewrites the rest.
			line.vert = new float[]{
									   p1.x,p1.y,p2.z,
									   p1.x,p1.y,p1.z,
									   p2.x,p2.y,p1.z,
									   p2.x,p2.y,p2.z,
									   p1.x,p1.y,p2.z,
									   p1.x,p1.y,p1.z,
									   p2.x,p2.y,p1.z,
									   p2.x,p2.y,p2.z
			};

			// Vertices 4-7 become copies of 0-3 raised by 5 in y (slots 1, 4, 7 and 10 are the y
			// components), giving the box a fixed thickness of 5 units.
			for (i = 0; i < 12; i++) {
				line.vert[12+i] = line.vert[i];
				switch(i) {
					case 1:
					case 4:
					case 7:
					case 10:
					{
						line.vert[12+i] = line.vert[i]+5;
						break;
					}
				}
			}	


			// Face 0 is the lower quad and face 1 the raised one in reverse order; faces 2 and 3
			// are the sides at p1.z and p2.z.
			line.face[0] = new Face(new int[] {0,1,2,3}, fillColor, outlineColor);
			line.face[1] = new Face(new int[] {7,6,5,4}, fillColor, outlineColor);
			line.face[2] = new Face(new int[] {5,6,2,1}, fillColor, outlineColor);
			line.face[3] = new Face(new int[] {3,7,4,0}, fillColor, outlineColor);

			// Faces 4 and 5 close the ends at p2.x and p1.x; the branch chooses between a
			// transparent outline and outlineColor for them.
			if (column != 0 || column != columnCount-1) {
				line.face[4] = new Face(new int[] {2,6,7,3}, fillColor, Color.Transparent);
				line.face[5] = new Face(new int[] {4,5,1,0}, fillColor, Color.Transparent);
			} else {
				line.face[4] = new Face(new int[] {2,6,7,3}, fillColor,  outlineColor);
				line.face[5] = new Face(new int[] {4,5,1,0}, fillColor, outlineColor);
			}


			line.Column = column;
			line.Row = row;
			line.Value = val;
			line.Caps = PCaps.EdgeOnVisibile | PCaps.FaceVisibility | PCaps.VertexHolesEllipsePickOff;
			line.Path = Path;
			line.Chart = ChartType.Line;
			line.Layer = this;

			scene.Add(line);
		}
	}
}
