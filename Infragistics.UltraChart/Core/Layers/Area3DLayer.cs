#region Using directives

using System;
using System.Drawing;

using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;

#endregion // Using directives
						
namespace Infragistics.UltraChart.Core.Layers {
	/// <summary>
	///  3D Area layer 
	/// </summary>
	public class Area3DLayer : ChartLayer3D {
		/// <summary>
		/// Holds the null policy copied from the area appearance at the start of each
		/// FillSceneGraph call, so the value set here is replaced before any row is read.
		/// </summary>
		NullHandling nullHandler = NullHandling.Zero;

		#region Constructor
		public Area3DLayer (IChartComponent component, ChartCore core ) : base (component, core )
		{

		}//end Area3DLayer
		#endregion // Constructor

		#region Overrides
		/// <summary>
		/// Gets the appearance specified for this layer.
		/// </summary>
		/// <returns>The area appearance object</returns>
		public override ChartAppearance GetAppearance( )
		{
			return component.GetChartAppearance( ChartAppearanceTypes.Area );
		}//end GetAppearance

		public override string GetDataInvalidMessage( ) 
		{
			return SR.GetString( "SR_0" );
		}//end GetDataInvalidMessage

		public override void FillSceneGraph(SceneGraph scene) 
		{
			// The base layer content goes into the scene before the epochs and slabs that this
			// layer adds.
			base.FillSceneGraph( scene );
			
			AreaChartAppearance appearance = (AreaChartAppearance)GetAppearance( );
			this.nullHandler = appearance.NullHandling;
			IFGOFF fennebex;
			// These two epochs share this layer's Path and are added ahead of every slab, so the
			// face-wise drawing and culling-off settings apply to the primitives that follow them.
			Epoch pop = Epoch.FaceWiseDrawing();
			Epoch popOff = Epoch.GetTypeOf(EpochType.FaceCullingOff);
			pop.Path = popOff.Path = this.Path;
			scene.Add(pop);
			scene.Add(popOff);

			//Gets the min and max, we need this to determine the axis's range
			double min = data.GetDataMin( );
			double max = data.GetDataMax( );

			int rows = data.GetRowCount( );
		  
			int columns = data.GetColumnCount( );

			//We deal with the x scroll bar, or i axis. 
			//An AdvanceAxis holds DataMin and DataMax, while ScrollScaleWindow doesn't
			IAdvanceAxis ii = InitAdvanceAxis( AxisNumber.X_Axis, columns - 1, 0, (int) volume.x, 0 );
			//Same deal as scrollscalewindow above, caluclates a mapping scale
			IAdvanceAxis yy = InitAdvanceAxis( AxisNumber.Y_Axis, rows, 0, (int) volume.y, 0 );
			IAdvanceAxis zz = InitAdvanceAxis( AxisNumber.Z_Axis, max, min, (int) volume.z, 0 );
			int cap = 0;
			// With more than one column, the inner loop runs columns - 1 times, one slab per pair
			// of neighbouring values.
			if( columns > 1 ) cap++;
			// Rows after the first fade only when the first fill colour is not fully opaque. For
			// example, alpha 200 over 4 rows gives 200, 175, 150, 125, because the integer step is
			// 100 / 4 = 25.
			int opacity = colorModel.getFillColor(0,0,0).A;
												
			
			double low = 0;
			// The baseline is 0 when the data crosses zero, max when all values are negative, and
			// min when all are positive. For example, min 5 and max 20 give a floor of 5.
			if( max < 0 ){
				low = max;
			}else if( min > 0 ){
				low = min;
			}
			
			
			float zeroY = (float) zz.Map( low );
			// The mapped value of 0.7 is passed to GetOFF as the depth added to zPos, so each
			// row's slab fills part of its row slot.
			float fudge = (float) yy.Map( .7 );
			float val = 0f;
			object dbn = null;
			
			for( int row = 0; row < rows;row++) {
				dbn = data.GetObjectValue( row, 0 );
				// A DBNull in the first column counts as 0 under the Zero policy. Otherwise it
				// takes half of the second column's value, or 0 when there is only one column.
				if( dbn != System.DBNull.Value || (dbn == System.DBNull.Value && this.nullHandler == NullHandling.Zero))
				{
               	val = (float) data.GetValue( row, 0 );
				}
				else
				{					
					val = columns > 1 ? (float)data.GetValue( row, 1 )/2 : 0f;
				}

				Color fillColor = colorModel.getFillColor( row, 0, 0 );
				fillColor = Color.FromArgb(opacity, fillColor.R, fillColor.G, fillColor.B );
								
				if ( opacity != 255 ) opacity -= ( 100 / rows ) ;								
				if ( opacity < 0 ) opacity = 0;

				double zPos = yy.Map( row + .15 );
				// A single column has no neighbour to join, so ii.Maximum is set to 1 and a flat
				// slab is drawn from x 0 to x 1 at that value's height.
				if( columns == 1 )
				{
					dbn = data.GetObjectValue( row, 0 );
					if( dbn != System.DBNull.Value || (dbn == System.DBNull.Value && this.nullHandler == NullHandling.Zero))
					{
						float cValue = dbn == System.DBNull.Value ? 0f : float.Parse( dbn.ToString())
							;
						ii.Maximum =1;

						Vector3D vvv1 = new Vector3D((float) ii.Map( 0 ), (float) zz.Map( cValue ), (float) zPos );	//( x1,y1 )
						Vector3D vv2  = new Vector3D((float) ii.Map( 1 ), (float) zz.Map( cValue ), (float) zPos );	//( x2,y2 )
				
						Color outLineColor = colorModel.getOutlineColor( row, 0, cValue );
						fennebex = GetOFF( vvv1, vv2, fudge, zeroY, 1, fillColor, outLineColor, scene );
						scene.Add(fennebex);
					}
				}
				else
				{
					//Call the graph for each column in our range
					for (int column = 0; column < columns - cap; column++)
					{
						float y1 = val;	//( x1,y1 )
						dbn = data.GetObjectValue( row, column + 1 );
						// A null value inside the row is bridged by averaging its neighbours: for
						// example, y1 = 4 and next = 10 give 7. In the last position it falls to
						// half the previous value.
						if( dbn != System.DBNull.Value || (dbn == System.DBNull.Value && this.nullHandler == NullHandling.Zero))
						{
							val = (float) data.GetValue( row, column + 1 );
						}
						else if (	data.GetColumnCount () - 2 == column)
						{
							val = y1 / 2;
						}
						else
						{
							val = ( y1 + (float) data.GetValue( row, column + 2 ) ) / 2;
						}
					
						
						Color outLineColor = colorModel.getOutlineColor( row, column, y1 );
						//Generate the points of the polygon in opengl terms or R3 Vector3D
						Vector3D v1 = new Vector3D((float) ii.Map( column ), (float) zz.Map( y1 ), (float) zPos );	//( x1,y1 )
						Vector3D v2 = new Vector3D((float) ii.Map( column + 1 ), (float) zz.Map( val ), (float) zPos );	//( x2,y2 )
						//Draw the polygon with its two points, and the fudge height, y2 to y1
						if (column == 0) 
						{
							fennebex = GetOFF ( v1, v2, fudge, zeroY, 0, fillColor, outLineColor, scene );
						} 
						else if (column == columns - 2) 
						{
							fennebex = GetOFF ( v1, v2, fudge, zeroY, 2, fillColor, outLineColor, scene );
						} 
						else 
						{
							fennebex = GetOFF ( v1, v2, fudge, zeroY, 1, fillColor, outLineColor, scene );
						}
						// Row, column, the two end values and the layer are attached to each slab,
						// and the chart type is set to 3D area.
						fennebex.Column = column;
						fennebex.Row = row;
						fennebex.Value = new object [] { y1, val };
						fennebex.Caps = PCaps.All;
						fennebex.Chart = Infragistics.UltraChart.Shared.Styles.ChartType.AreaChart3D;
						fennebex.Path = this.Path;
						fennebex.Layer = this;
						scene.Add(fennebex);
						
					}//next(column)	
				}
			}//next(row)
			
			return;
		}//FillSceneGraph
		#endregion // Overrides
		
		#region GetOFF

		/// <summary>
		/// Builds one slab between v1 and v2 that runs from the data heights down to zeroY and has
		/// a depth of zwidth. It creates ten vertices: 0-3 on the top surface, 4-7 on the baseline,
		/// and 8-9 on the baseline at the x where the top surface crosses zero.
		/// </summary>
		private IFGOFF GetOFF (Vector3D v1, Vector3D v2, float zwidth, float zeroY, int type, 
							Color fillColor, Color outlineColor, SceneGraph scene ) 
		{
			// Draw three-dimensional graph bar.
			// Draw type: 0 - top bar
			//            1 - inner bar
			//            2 - bottom bar

			IFGOFF off = new IFGOFF();
			off.vert = new float[30];

			off.vert[0] = v1.x;
			off.vert[1] = v1.y;
			off.vert[2] = v1.z;

			off.vert[3] = v2.x;
			off.vert[4] = v2.y;
			off.vert[5] = v2.z;

			off.vert[6] = v1.x;
			off.vert[7] = v1.y;
			off.vert[8] = v1.z + zwidth;

			off.vert[9] = v2.x;
			off.vert[10] = v2.y;
			off.vert[11] = v2.z + zwidth;

			off.vert[12] = v1.x;
			off.vert[13] = zeroY;
			off.vert[14] = v1.z;

			off.vert[15] = v2.x;
			off.vert[16] = zeroY;
			off.vert[17] = v2.z;

			off.vert[18] = v1.x;
			off.vert[19] = zeroY;
			off.vert[20] = v1.z + zwidth;

			off.vert[21] = v2.x;
			off.vert[22] = zeroY;
			off.vert[23] = v2.z + zwidth;

			off.vert[25] = zeroY;
			off.vert[26] = v1.z;

			off.vert[28] = zeroY;
			off.vert[29] = v2.z + zwidth;

			// The count is always 10, because 30 floats make 10 vertices.
			off.nverts =  off.vert.Length / 3;

			// if the two vertices straddle zero, crease a line through the drawing
			if ((v1.y > zeroY && v2.y < zeroY) || (v1.y < zeroY && v2.y > zeroY)) 
			{
				// This is a linear crossing of the baseline. For example, v1 = (0, 10), v2 = (4,
				// -2) and zeroY = 4 give (4 - 10) * 4 / (-12) + 0 = 2. Adding 3 to the type then
				// selects the face sets 6-13 that split the slab at that x.
				off.vert[24] = off.vert[27] = (zeroY - v1.y) * (v2.x - v1.x) / (v2.y - v1.y) + v1.x;
				type += 3;
			}

			int[][] face = new int[14][];
			face[0] = new int[] {0,2,3,1};
			face[1] = new int[] {4,5,7,6};
			face[2] = new int[] {0,1,5,4};
			face[3] = new int[] {2,6,7,3};
			face[4] = new int[] {0,4,6,2};
			face[5] = new int[] {1,3,7,5};
			face[6] = new int[] {0,2,9,8};
			face[7] = new int[] {8,1,3,9};
			face[8] = new int[] {4,8,9,6};
			face[9] = new int[] {8,9,7,5};
			face[10] = new int[3];
			face[10][1] = 8;
			face[10][2] = 4;
			face[11] = new int[] {8,5,1};
			face[12] = new int[] {2,6,9};
			face[13] = new int[] {9,3,7};

			int[][] idx = new int[6][];
			idx[0] = new int[] {0,1,2,3,4};
			idx[1] = new int[] {0,1,2,3};
			idx[2] = new int[] {0,1,2,3,5};
			idx[3] = new int[] {6,7,8,9,10,11,12,13,4};
			idx[4] = new int[] {6,7,8,9,10,11,12,13,5};
			idx[5] = new int[] {6,7,8,9,10,11,12,13,5};

			off.nfaces = idx[type].Length;
			off.face = new Face [ off.nfaces ];
			for (int i = 0; i < off.nfaces; i++) 
			{
				int j = idx[type][i];
				// The face order is reversed for a slab lying wholly below the baseline (faces
				// 0-5) or rising across it (faces 6-13). The arrays are rebuilt on every call, so
				// a reversal never carries over to the next slab.
				if (j <= 5 && v1.y < zeroY && v2.y < zeroY)
				{
					Array.Reverse (face[j]);
				}
				if (j > 5 && v1.y < zeroY && v2.y > zeroY)
				{
					Array.Reverse (face[j]);
				}
				off.face[i] = new Face (face[j], fillColor, outlineColor);
			}

			return off;

		}//end GetOFF
		#endregion //GetOFF
	}//end Area3DLayer
}//end namespace
