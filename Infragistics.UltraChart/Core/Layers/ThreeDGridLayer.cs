/*
 * Builds the three-dimensional grid frame of a chart. SetChartType decides, per chart type,
 * whether each of six axis slots holds a numeric axis or a set axis. It copies label formats
 * between those axes and the component's axis appearances, then registers the axes in Grid under
 * the names Y, Z, X, Y2, Z2 and X2. FillSceneGraph needs SetChartType to have run first, since it
 * reads the axes and label styles that call creates. It lays out the box corners from volume and
 * adds three translucent back planes and three edge lines. Then it gives each axis its endpoints,
 * span, data range, row labels and stacking settings, and lets the axis draw itself.
 * FillSceneGraphSB passes the same six axes to their second drawing pass.
 */
using System.Collections.Generic;

using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using System.Drawing;

namespace Infragistics.UltraChart.Core.Layers
{
    /// <summary>
    /// Encapsulates an ortho plane grid layer with level and planar scales
    /// Handles axis initialization and rendering.
    /// </summary>
    public class ThreeDGridLayer : ChartLayer3D
    {		

		#region Member Variables (Private)
		/// <summary>
		/// Corner points of the box, set in FillSceneGraph. v0 is the origin corner, and each
		/// suffix names the directions in which the corner is offset, so with rot_index 0 vxy is
		/// (volume.x, volume.y, 0).
		/// </summary>
		Vector3D v0, vx, vy, vz, vxy, vxz, vyz, vxyz;
		/// <summary>
		/// Chosen by SetChartType. It decides which axis kinds are built, which slots get item
		/// counts and row labels, and whether stacking is considered.
		/// </summary>
		ChartType charttype = ChartType.NDScatter;
		public bool zeroAlign = true;
	
		/// <summary>
		/// Six axis slots in the order of AxNames. Slot ix and slot ix+3 are configured as a
		/// primary/secondary pair. The Grid name of a slot can differ from the AxisNumber its axis
		/// is built with: for scatter charts, AX[1] is registered as "Z" but built with X_Axis.
		/// </summary>
		Axis3D[] AX = new Axis3D[6];
		/// <summary>
		/// Visibility flags per slot. SetChartType sets all six to true, and only flagged slots
		/// receive data, geometry and range setup in FillSceneGraph.
		/// </summary>
		bool[] VS = new bool[6];
		/// <summary>
		/// Label styles per slot. SetChartType creates them and FillSceneGraph aligns them: Far for
		/// slots 0-2, Near for slots 3-5, with slots 2 and 5 rotated.
		/// </summary>
		LabelStyle[] ST = new LabelStyle[6];
		/// <summary>
		/// Overwritten from the Stack appearance each time IsToBeStacked returns true, then copied
		/// into the stacked axes.
		/// </summary>
		StackStyle stackStyle = StackStyle.DepthwiseStacked;
		#endregion

		#region Member Variables (Public)
		public Color XYPlaneColor = DefaultConstants.D_Grid3DXYPlaneColor;
		public Color XZPlaneColor = DefaultConstants.D_Grid3DXZPlaneColor;
		public Color YZPlaneColor = DefaultConstants.D_Grid3DYZPlaneColor;
		/// <summary>
		/// Alpha applied to grid.BackColor for the three back planes; 150 out of 255 leaves them
		/// partly see-through.
		/// </summary>
		public byte planeAlphaValue = 150;
		#endregion

		/// <summary>
		/// Keys under which SetChartType registers AX[0..5] in Grid, so AX[2] is reached as
		/// Grid["X"] and AX[5] as Grid["X2"].
		/// </summary>
		private string[] AxNames = new string[] { "Y", "Z", "X", "Y2", "Z2", "X2" };

		public ThreeDGridLayer(IChartComponent component, ChartCore core)
			: base(component, core)
		{
		}

		// Set the path of all axes
        private void SetPathInAxis()
        {
            // Skips empty slots, because chart types without a case in SetChartType leave slots
            // unassigned. Each existing axis gets this layer's Path, the same Path the layer gives
            // its own planes and lines.
            foreach (Layer axis in AX)
            {
                if (axis != null)
                {
                    axis.Path = this.Path;
                }
            }
        }

		public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.ThreeDChartArea);
		}


		/// <summary>
		/// Rebuilds the axes for the given type, replacing any made by an earlier call. For types
		/// with no case below, the AX slots keep whatever they held before.
		/// </summary>
		public void SetChartType(ChartType type)
		{
			this.charttype = type;

			// All six appearances are fetched, but only the X, Y and Z ones supply label formats
			// below.
			AxisAppearance APx = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.XAxis);
			AxisAppearance APy = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.YAxis);
			AxisAppearance APz = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.ZAxis);
			AxisAppearance APx2 = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.XAxis2);
			AxisAppearance APy2 = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.YAxis2);
			AxisAppearance APz2 = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.ZAxis2);

			// Every slot starts visible and gets a fresh default label style, so alignment and
			// rotation set by an earlier FillSceneGraph do not carry over.
			for (int ix = 0; ix < 6; ix++)
				VS[ix] = true;

			for (int ix = 0; ix < 6; ix++)				
				ST[ix] = new LabelStyle(DefaultConstants.D_AxisLabelFont,System.Drawing.Color.Red,false,false,false,
					StringAlignment.Near,StringAlignment.Center,TextOrientation.Towards
					);

			switch(this.charttype)
			{				
				case ChartType.NDScatter:
				case ChartType.NDScatterLine:
					// The numeric axis goes into slot 1 (Grid "Z") and its pair slot 4. The other
					// slots are set axes that group items by series.
					this.AX[1] = new NumericAxis3D(this.component,this.Core,AxisNumber.X_Axis);
					this.AX[0] = new SetAxis3D(this.component,this.Core,AxisNumber.Y_Axis, SetLabelAxisType.GroupBySeries);
					this.AX[2] = new SetAxis3D(this.component,this.Core,AxisNumber.Z_Axis,SetLabelAxisType.GroupBySeries);
					this.AX[4] = new NumericAxis3D(this.component,this.Core,AxisNumber.X2_Axis);
					this.AX[3] = new SetAxis3D(this.component,this.Core,AxisNumber.Y2_Axis,SetLabelAxisType.GroupBySeries);
					this.AX[5] = new SetAxis3D(this.component,this.Core,AxisNumber.Z2_Axis,SetLabelAxisType.GroupBySeries);

					this.AX[4].addStyle(AxisStyle.OrientationVertical);
					this.AX[1].addStyle(AxisStyle.OrientationVertical);

					// NDScatterLine clears the item label format on slots 2 and 5; plain NDScatter
					// copies it from the Z appearance.
					if(charttype == ChartType.NDScatterLine)
					{
						this.AX[5].itemLabelFormat = "";
						this.AX[2].itemLabelFormat = "";
					}
					else
					{
						this.AX[5].itemLabelFormat = APz.Labels.ItemFormatString;
						this.AX[2].itemLabelFormat = APz.Labels.ItemFormatString;
					}
					this.AX[0].itemLabelFormat = APx.Labels.ItemFormatString;
					this.AX[3].itemLabelFormat = APx.Labels.ItemFormatString;
					break;
				case ChartType.HLCClose:
				case ChartType.HLC:
					this.AX[1] = new NumericAxis3D(this.component,this.Core,AxisNumber.X_Axis);
					this.AX[0] = new SetAxis3D(this.component,this.Core,AxisNumber.Y_Axis, SetLabelAxisType.GroupBySeries);
					// Unlike the scatter case, slots 2 and 5 use ContinuousData set axes here.
					this.AX[2] = new SetAxis3D(this.component,this.Core,AxisNumber.Z_Axis, SetLabelAxisType.ContinuousData);

					this.AX[4] = new NumericAxis3D(this.component,this.Core, AxisNumber.X2_Axis);
					this.AX[3] = new SetAxis3D(this.component,this.Core,AxisNumber.Y2_Axis, SetLabelAxisType.GroupBySeries);
					this.AX[5] = new SetAxis3D(this.component,this.Core,AxisNumber.Z2_Axis, SetLabelAxisType.ContinuousData);

					this.AX[0].itemLabelFormat = APx.Labels.ItemFormatString;
					this.AX[3].itemLabelFormat = APx.Labels.ItemFormatString;

					this.AX[5].itemLabelFormat = APz.Labels.ItemFormatString;
					this.AX[2].itemLabelFormat = APz.Labels.ItemFormatString;

					this.AX[4].addStyle(AxisStyle.OrientationVertical);
					this.AX[1].addStyle(AxisStyle.OrientationVertical);



					break;
				case ChartType.OpenClose:
					this.AX[0] = new SetAxis3D(this.component,this.Core,AxisNumber.Y_Axis, SetLabelAxisType.GroupBySeries);
					this.AX[1] = new NumericAxis3D(this.component,this.Core,AxisNumber.X_Axis);
					this.AX[2] = new SetAxis3D(this.component,this.Core,AxisNumber.Z_Axis, SetLabelAxisType.ContinuousData);

					this.AX[3] = new SetAxis3D(this.component,this.Core,AxisNumber.Y2_Axis, SetLabelAxisType.GroupBySeries);
					this.AX[4] = new NumericAxis3D(this.component,this.Core,AxisNumber.X2_Axis);
					this.AX[5] = new SetAxis3D(this.component,this.Core,AxisNumber.Z2_Axis, SetLabelAxisType.ContinuousData);

					this.AX[0].itemLabelFormat = APx.Labels.ItemFormatString;
					this.AX[3].itemLabelFormat = APx.Labels.ItemFormatString;

					this.AX[5].itemLabelFormat = APz.Labels.ItemFormatString;
					this.AX[2].itemLabelFormat = APz.Labels.ItemFormatString;

					this.AX[4].addStyle(AxisStyle.OrientationVertical);
					this.AX[1].addStyle(AxisStyle.OrientationVertical);

					break;
				// Stack bars put the numeric axis in slots 2 and 5 and set axes in the other four.
				// The numeric pair is horizontal and docked bottom and top respectively.
				case ChartType.StackBar:
				case ChartType.StackBarLine:
					this.AX[0] = new SetAxis3D(this.component,this.Core,AxisNumber.X_Axis,SetLabelAxisType.GroupBySeries);
					this.AX[1] = new SetAxis3D(this.component,this.Core,AxisNumber.Y_Axis,SetLabelAxisType.GroupBySeries);
					this.AX[2] = new NumericAxis3D(this.component,this.Core,AxisNumber.Z_Axis);

					this.AX[3] = new SetAxis3D(this.component,this.Core,AxisNumber.X2_Axis,SetLabelAxisType.GroupBySeries);
					this.AX[4] = new SetAxis3D(this.component,this.Core,AxisNumber.Y2_Axis,SetLabelAxisType.GroupBySeries);
					this.AX[5] = new NumericAxis3D(this.component,this.Core,AxisNumber.Z2_Axis);

					if(charttype == ChartType.StackBar)
					{
						this.AX[1].itemLabelFormat = APx.Labels.ItemFormatString;
						this.AX[4].itemLabelFormat = APx.Labels.ItemFormatString;
					}
					else
					{
						this.AX[1].itemLabelFormat = "";
						this.AX[4].itemLabelFormat = "";
					}

					this.AX[5].itemLabelFormat = APz.Labels.ItemFormatString;
					this.AX[2].itemLabelFormat = APz.Labels.ItemFormatString;
					
					this.AX[2].addStyle(AxisStyle.DockingStyleBottom);
					this.AX[5].addStyle(AxisStyle.DockingStyleTop);

					this.AX[0].itemLabelFormat = APy.Labels.ItemFormatString;
					this.AX[3].itemLabelFormat = APy.Labels.ItemFormatString;


					this.AX[2].addStyle(AxisStyle.OrientationHorizontal);
					this.AX[5].addStyle(AxisStyle.OrientationHorizontal);
					break;
			}				

			// PieChart3D has no case in the switch above, so it skips the write-back of label
			// formats into the appearances.
			if(charttype != ChartType.PieChart3D)
			{
				ResetAxisLabelFormat();
			}

			// Scrollbars are turned on for slots 3, 2 and 4 and off for slots 1, 5 and 0. Each
			// group is changed only when all three of its slots exist.
			if(AX[3] != null && AX[2] != null && AX[4] != null)
			{
				AX[3].ShowScrollbar = AX[2].ShowScrollbar = AX[4].ShowScrollbar = true;
			}

			if(AX[1] != null && AX[5] != null && AX[0] != null)
			{
				AX[1].ShowScrollbar = AX[5].ShowScrollbar = AX[0].ShowScrollbar = false;
			}

			SetPathInAxis( );

			// Registration comes last, so Grid receives axes that already carry their path and
			// scrollbar flags.
			for(int va=0; va<6; va++)			
				this.Grid[AxNames[va]] = AX[va];				
		}

		
		/// <summary>
		/// Draws the frame and the six axes, using volume for the box size and data for ranges,
		/// counts and labels.
		/// </summary>
		public override void FillSceneGraph(SceneGraph scene)
		{
			// Fixed at 0, so the first row of indexlist is used and the corners keep their natural
			// order.
			int rot_index = 0;
			
			base.FillSceneGraph(scene);

			// Set up the colors etc.


			ChartGridAppearance grid = (ChartGridAppearance)this.Core.component.GetChartAppearance(ChartAppearanceTypes.ThreeDGridFrame);

			// Define a bounding box.. could be any set of 8 points that would make a parallelopiped
			Vector3D[] vlist = new Vector3D[8]
				{
					new Vector3D(),
					new Vector3D(volume.x,0,0),
					new Vector3D(volume.x,volume.y,0),
					new Vector3D(0,volume.y,0),
					new Vector3D(0,0,volume.z),
					new Vector3D(volume.x,0,volume.z),
					volume,
					new Vector3D(0,volume.y,volume.z)
				};

			// Each row maps the eight named corners to vlist indices for one rotation of the base
			// rectangle about the Z direction. Columns 8-13 pick the ORI entry for each slot; they
			// hold 0 to 5 in every row, so slot ix always gets ORI[ix].
			int[,] indexlist = new int[,]
				{
					{0,1,2,3,4,5,6,7,0,1,2,3,4,5},
					{1,2,3,0,5,6,7,4,0,1,2,3,4,5},
					{3,0,1,2,7,4,5,6,0,1,2,3,4,5},
					{2,3,0,1,6,7,4,5,0,1,2,3,4,5}
				};

			// With rot_index 0: v0 is (0,0,0), vx is (volume.x,0,0), vy is (0,volume.y,0), vz is
			// (0,0,volume.z), and vxyz is volume itself.
			this.v0 = vlist[indexlist[rot_index,0]];
			this.vx = vlist[indexlist[rot_index,1]];
			this.vxy = vlist[indexlist[rot_index,2]];
			this.vy = vlist[indexlist[rot_index,3]];
			this.vz = vlist[indexlist[rot_index,4]];
			this.vxz = vlist[indexlist[rot_index,5]];
			this.vxyz = vlist[indexlist[rot_index,6]];
			this.vyz = vlist[indexlist[rot_index,7]];
												
			// Draw Background rectangle
			scene.Add(IFGOFF.Rectangle(Path,this.v0,this.vx,this.vxy,this.vy,Color.FromArgb(this.planeAlphaValue,grid.BackColor)));
			// This face lies in the y = 0 plane and the next one in the x = 0 plane. Together with
			// the z = 0 face above, the three translucent planes all meet at v0.
			scene.Add(IFGOFF.Rectangle(Path,this.v0,this.vz,this.vxz,this.vx,Color.FromArgb(this.planeAlphaValue,grid.BackColor)));
			scene.Add(IFGOFF.Rectangle(Path,this.v0,this.vy,this.vyz,this.vz,Color.FromArgb(this.planeAlphaValue,grid.BackColor)));

			//create the lines
			LineStyle ls = new LineStyle(LineCapStyle.Round,LineCapStyle.NoAnchor,LineDrawStyle.Solid);
			// The edge lines run from v0 along Z, X and Y, where pairs of back planes meet; each
			// is one unit wide.
			Line3D L2 = new Line3D(this.v0,this.vz,ls);
			Line3D L3 = new Line3D(this.v0,this.vx,ls);
			Line3D L1 = new Line3D(this.v0,this.vy,ls);
			L2.PE.StrokeWidth = 1;
			L3.PE.StrokeWidth = 1;
			L1.PE.StrokeWidth = 1;

			L2.Path = L3.Path = L1.Path = this.Path;

			scene.Add(L2);
			scene.Add(L3);
			scene.Add(L1);

			// Each axis runs from its NP corner to its OP corner. For example, slot 0 goes from vy
			// to vyz, parallel to Z at y = volume.y. Slots 0 and 3 run along Z, slots 1 and 4
			// along Y, and slots 2 and 5 along X.
			Vector3D[] NP = new Vector3D[6]
				{
					vy,
					vz,
					vz,
					vx,
					vx,
					vy
				};

			Vector3D[] OP = new Vector3D[6]
				{
					vyz,
					vyz,
					vxz,
					vxz,
					vxy,
					vxy
				};

			// ORI gives each slot the direction of its span, and SPZ gives the matching length:
			// slot 0 gets YDir and volume.y, and slot 3 gets XDir and volume.x.
			Vector3D[] ORI = new Vector3D[]
				{
					Vector3D.YDir,
					Vector3D.ZDir,
					Vector3D.ZDir,
					Vector3D.XDir,
					Vector3D.XDir,
					Vector3D.YDir,
				};

			float bordx = 20f;

			// A 20-unit offset vector per slot: minus X for slots 0 and 1, plus Z for slot 2, plus
			// X for slots 3 and 4, and plus Y for slot 5.
			Vector3D[] SPACER = new Vector3D[]
				{
					Vector3D.scale(bordx,Vector3D.MinusXDir),
					Vector3D.scale(bordx,Vector3D.MinusXDir),
					Vector3D.scale(bordx,Vector3D.ZDir),
					Vector3D.scale(bordx,Vector3D.XDir),
					Vector3D.scale(bordx,Vector3D.XDir),
					Vector3D.scale(bordx,Vector3D.YDir)
				};



			float[] SPZ = new float[]{volume.y,volume.z,volume.z,volume.x,volume.x,volume.y};


			// Reads ST entries created by SetChartType; without that call they are null and these
			// assignments throw.
			ST[0].HorizontalAlign = StringAlignment.Far;
			ST[1].HorizontalAlign = StringAlignment.Far;
			ST[2].HorizontalAlign = StringAlignment.Far;
			ST[2].Orientation = TextOrientation.Rotated;

			ST[3].HorizontalAlign = StringAlignment.Near;
			ST[4].HorizontalAlign = StringAlignment.Near;
			ST[5].HorizontalAlign = StringAlignment.Near;
			ST[5].Orientation = TextOrientation.Rotated;

			int row_count = data.GetRowCount();
			int col_count = data.GetColumnCount();

			// Slots 0 and 3 get the row count for every handled type. The column count goes to the
			// non-numeric set pair: slots 1 and 4 for stack bars, and slots 2 and 5 otherwise. For
			// example, 3 rows and 4 columns in a StackBar give AX[0] 3 items and AX[1] 4 items.
			switch(this.charttype)
			{
				case ChartType.StackBar:
				case ChartType.StackBarLine:
					this.AX[0].ItemCount = this.AX[3].ItemCount = row_count;
					this.AX[1].ItemCount = this.AX[4].ItemCount = col_count;
					break;
				case ChartType.NDScatter:
				case ChartType.HLCClose:
				case ChartType.HLC:
				case ChartType.NDScatterLine:
					AX[0].ItemCount = AX[3].ItemCount = row_count;
					AX[2].ItemCount = AX[5].ItemCount = col_count;
					break;
				case ChartType.OpenClose:
					AX[0].ItemCount = AX[3].ItemCount = row_count;
					AX[2].ItemCount = AX[5].ItemCount = col_count;
					break;
			}
			
			// Visible slots are configured and then every slot draws itself. Axes therefore add
			// their primitives in slot order, after the planes and edge lines.
			for(int ix=0; ix<6; ix++)
			{
				if(VS[ix])
				{
					AX[ix].SetData(data);
					AX[ix].labelStyle = ST[ix];
					AX[ix].startPoint = NP[ix];
					AX[ix].endPoint = OP[ix];
					AX[ix].spanStart1 = SPZ[ix];
					AX[ix].spanEnd1 = 0;
					AX[ix].spanPlane1 = ORI[indexlist[rot_index,8+ix]];
					// The default range is the raw data extent; the stacked branches below replace
					// one or both ends.
					AX[ix].dataMax = (float)data.GetDataMax();
					AX[ix].dataMin = (float)data.GetDataMin();
					AX[ix].InsetCount = 1;
					AX[ix].InterSeriesSpacing = 1;
					AX[ix].InterBarSpacing = 1;
					AX[ix].spacer = SPACER[ix];
						
					switch (this.charttype)
					{
						case ChartType.StackBar:
						case ChartType.StackBarLine:
							// Slots 0 and 3 get one label per row. When stacking applies,
							// non-negative data takes dataMax from getStackedMaxSeries, and
							// non-positive data takes dataMin from getStackedMinNegativeSeries.
							if(ix==0 || ix==3)
							{
								FillLabels(AX[ix],0,row_count);

								if(this.IsToBeStacked())
								{
									AX[ix].stackIt = true;
									AX[ix].stackStyle = this.stackStyle;

									if(data.GetDataMin() >= 0)
									{
										AX[ix].dataMax = ColumnLayer.getStackedMaxSeries(data);
									}
									if(data.GetDataMax() <= 0)
									{
										AX[ix].dataMin = ColumnLayer.getStackedMinNegativeSeries(data);
									}
								}
							}

							// IsToBeStacked is false for StackBar, so only StackBarLine continues,
							// and then every slot of this type gets the stack settings. With zero
							// alignment on, the opposite end of the range stays at the raw data
							// extent.
							if(!this.IsToBeStacked())
								break;
							AX[ix].stackIt = true;
							AX[ix].stackStyle = this.stackStyle;

							if(data.GetDataMin() >= 0)
							{
								AX[ix].dataMax = ColumnLayer.getStackedMaxSeries(data);
								// Requires data to be a ChartDataFilter; the cast throws
								// InvalidCastException for any other type.
								if(!((ChartDataFilter)data).GetZeroAlignment())
								{
									AX[ix].dataMin = ColumnLayer.getStackedMinSeries(data);
								}
							}

							if(data.GetDataMax() <= 0)
							{
								AX[ix].dataMin = ColumnLayer.getStackedMinNegativeSeries(data);

								AX[ix].dataMin = ColumnLayer.getStackedMinNegativeSeries(data);
								if(!((ChartDataFilter)data).GetZeroAlignment())
								{
									AX[ix].dataMax = ColumnLayer.getStackedMaxNegativeSeries(data);
								}
							}
							break;
						case ChartType.HLCClose:
						case ChartType.HLC:
							// HLC types only label slots 0 and 3 by row; nothing is stacked.
							if(ix==0 || ix==3)
							{
								FillLabels(AX[ix],0,row_count);
							}
							break;
						case ChartType.NDScatter:
						case ChartType.NDScatterLine:
							// For NDScatterLine, slots 0 and 3 get row labels and the stack style.
							// In both sign branches their dataMin comes from
							// getStackedMinNegativeSeries, and dataMax keeps the raw extent.
							if(ix==0 || ix==3)
							{
								FillLabels(AX[ix],0,row_count);

								if(this.IsToBeStacked())
								{
									AX[ix].stackIt = true;
									AX[ix].stackStyle = this.stackStyle;

									if(data.GetDataMin() >= 0)
									{
										AX[ix].dataMin = ColumnLayer.getStackedMinNegativeSeries(data);
									}

									if(data.GetDataMax() <= 0)
									{
										AX[ix].dataMin = ColumnLayer.getStackedMinNegativeSeries(data);
									}
								}
							}
							else if(this.IsToBeStacked())
							{
								AX[ix].stackIt = true;
								AX[ix].stackStyle = this.stackStyle;

								if(data.GetDataMin() >= 0)
								{
									AX[ix].dataMax = ColumnLayer.getStackedMaxSeries(data);
									if(!((ChartDataFilter)data).GetZeroAlignment())
									{
										AX[ix].dataMin = ColumnLayer.getStackedMinSeries(data);
									}
								}

								if(data.GetDataMax() <= 0)
								{
									AX[ix].dataMin = ColumnLayer.getStackedMinNegativeSeries(data);
									if(!((ChartDataFilter)data).GetZeroAlignment())
									{
										AX[ix].dataMax = ColumnLayer.getStackedMaxNegativeSeries(data);
									}
								}
							}
							break;
						case ChartType.OpenClose:
							if(ix==0 || ix==3)
							{
								FillLabels(AX[ix],0,row_count);
							}
							break;
					}
				}

				AX[ix].FillSceneGraph(scene);
			}

			// Both Epoch primitives carry this layer's Path, like every other primitive the layer
			// adds.
			Epoch EPT = Epoch.CalculateBB();			
			EPT.Path = this.Path;
			scene.Add(EPT);
			Epoch EPT2 = new Epoch();
			EPT2.Path = this.Path;
			scene.Add(EPT2);

		}

		/// <summary>
		/// Second pass that hands the scene to each axis's FillSceneGraphSB. All six slots must be
		/// filled by SetChartType, because no slot is checked for null.
		/// </summary>
		public void FillSceneGraphSB(SceneGraph scene)
		{
			for(int ix=0; ix<6; ix++)			
			{
				AX[ix].FillSceneGraphSB(scene);
			}
		}

		/// <summary>
		/// Copies the axes' item label formats back into the component's axis appearances. For
		/// stack bars the X appearance takes slots 1 and 4 and Y takes slots 0 and 3; otherwise X
		/// takes slots 0 and 3 and Y takes slot 1. Z always takes slots 2 and 5. When two slots are
		/// written in a row, the later write is the value left.
		/// </summary>
		public void ResetAxisLabelFormat()
		{
			AxisAppearance APx = null;
			if(this.charttype == ChartType.StackBar || this.charttype == ChartType.StackBarLine)
			{
				APx = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.ZAxis);
				if(APx != null)
				{
					// Each group of writes sits between SetNoUpdate(true) and SetNoUpdate(false);
					// any new write to an appearance belongs inside such a pair.
					APx.SetNoUpdate(true);
					APx.Labels.ItemFormatString = AX[2].itemLabelFormat;
					APx.Labels.ItemFormatString = AX[5].itemLabelFormat;
					APx.SetNoUpdate(false);
				}

				APx = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.XAxis);
				if(APx != null)
				{
					APx.SetNoUpdate(true);
					APx.Labels.ItemFormatString = AX[1].itemLabelFormat;
					APx.Labels.ItemFormatString = AX[4].itemLabelFormat;
					APx.SetNoUpdate(false);
				}

				APx = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.YAxis);
				if(APx != null)
				{
					APx.SetNoUpdate(true);
					APx.Labels.ItemFormatString = AX[0].itemLabelFormat;
					APx.Labels.ItemFormatString = AX[3].itemLabelFormat;
					APx.SetNoUpdate(false);
				}
			}
			else
			{
				APx = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.ZAxis);
				if(APx != null)
				{
					APx.SetNoUpdate(true);
					APx.Labels.ItemFormatString = AX[2].itemLabelFormat;
					APx.Labels.ItemFormatString = AX[5].itemLabelFormat;
					APx.SetNoUpdate(false);
				}

				APx = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.XAxis);
				if(APx != null)
				{
					APx.SetNoUpdate(true);
					APx.Labels.ItemFormatString = AX[0].itemLabelFormat;
					APx.Labels.ItemFormatString = AX[3].itemLabelFormat;
					APx.SetNoUpdate(false);
				}

				APx = (AxisAppearance)component.GetChartAppearance(ChartAppearanceTypes.YAxis);
				if(APx != null)
				{
					APx.SetNoUpdate(true);
					APx.Labels.ItemFormatString = AX[1].itemLabelFormat;
					APx.Labels.ItemFormatString = AX[1].itemLabelFormat;
					APx.SetNoUpdate(false);
				}
			}
		}

		/// <summary>
		/// Left empty, so this layer sets up no data filter of its own.
		/// </summary>
		public override void SetupDataFilter()
		{
		}

		/// <summary>
		/// True only for StackBarLine and NDScatterLine. As a side effect it reloads stackStyle
		/// from the Stack appearance, so each call can change the style handed to the axes.
		/// </summary>
		private bool IsToBeStacked()
		{
			bool retVal = false;

			if(this.charttype == ChartType.StackBarLine || this.charttype == ChartType.NDScatterLine)
			{
				retVal = true;
				StackAppearance StackAP = (StackAppearance)component.GetChartAppearance(ChartAppearanceTypes.Stack);
				this.stackStyle = StackAP.StackStyle;
			}
			else
			{
				retVal = false;
			}

			return retVal;
		}

		/// <summary>
		/// Allocates a new array of length entries and fills indices from start up to length with
		/// row labels. Every caller passes 0 and row_count, so 3 rows give labels for rows 0, 1 and
		/// 2.
		/// </summary>
		private void FillLabels(Axis3D axisApp3D, int start, int length)
		{
			axisApp3D.strLabels = new object[length];
			for(int ix = start; ix < length; ix++)
			{
				axisApp3D.strLabels[ix] = data.GetRowLabel(ix);
			}
		}
	}
}
