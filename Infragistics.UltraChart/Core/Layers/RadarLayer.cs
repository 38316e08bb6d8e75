namespace Infragistics.UltraChart.Core.Layers
{
	using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using Infragistics.UltraChart.Resources;
    using Infragistics.UltraChart.Resources.Appearance;
    using Infragistics.UltraChart.Data;
    using Infragistics.UltraChart.Core.Util;
    using Infragistics.UltraChart.Core.Primitives;
    using Infragistics.UltraChart.Shared.Styles;

	/// <summary>
	///		A chart layer comprising data from a radar chart.
	/// </summary>
	/// <remarks>
	///		The RadarLayer is used internally to contain structure and data 
	///		information for a radar or radar polar area chart.
	/// </remarks>
	public class RadarLayer : ChartLayer
	{
		#region Constructor

        /// <summary>
        /// Constructs a RadarLayer
        /// </summary>
        /// <param name="component">The containing component which includes user-specified settings.</param>
        /// <param name="chartcore">The core containing most of the chart logic.</param>
		public RadarLayer(IChartComponent component, ChartCore chartcore) :  base(component, chartcore)
        {
            
        }
		#endregion Constructor

		#region GetAppearance

        /// <summary>
		///		Retrieves the appearance object used for the chart.
		/// </summary>
		/// <returns>The appearance used for the chart.</returns>
		public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.Radar);            
        }

        #endregion GetAppearance

		#region FillSceneGraph

		/// <summary>
		///		Generates scene items using data and provided inputs for a
		///		Radar chart.
		/// </summary>
		/// <param name="scene">The scenegraph to fill.</param>
		public override void FillSceneGraph(SceneGraph scene)
        {
            base.FillSceneGraph(scene);
			RadarChartAppearance radarApp = (RadarChartAppearance) GetAppearance();
            
			Point center = new Point(this.outerBounds.X + this.outerBounds.Width /2,
									 this.outerBounds.Y + this.outerBounds.Height/2);

			AxisAppearance axisAppX = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.XAxis);
			AxisAppearance axisAppY = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.YAxis);
			NumericAxis axMain = new NumericAxis(this.component, this.Core, AxisNumber.Y_Axis, LinearAxisType.NumericData);
            axMain.SetData(data);
            
			axMain.Path = "Border.Title.Grid.Y";

			int padding = 15;
			int paddingX = padding;
			int radius = (this.outerBounds.Width<this.outerBounds.Height ? this.outerBounds.Width : this.outerBounds.Height)/2 
							- paddingX;
			
			double lower;
			double upper;

			if (axisAppY.RangeType == AxisRangeType.Custom)
			{
				lower = axisAppY.RangeMin;
				upper = axisAppY.RangeMax;
			}
			else
			{
				lower = this.data.GetDataMin();
				upper = this.data.GetDataMax();
			}

			double modulusSum = upper;
			// using extreme case to find out the modulus sum instead.
			if (upper <= 0) {
				modulusSum = System.Math.Abs(lower);
			}
			else if (lower * upper < 0) {
				modulusSum = upper + System.Math.Abs(lower);
			}
			
			double resultInflation = 1.3;
			//drawing the radial arms
			Point[] resultAgg = DrawRadialAxis(radius, center, radarApp, scene, axMain, axisAppX, resultInflation);

			if (resultAgg.Length == 1 || resultAgg.Length == 2)
			{
				Point[]resultTemp = new Point[3];
				resultTemp[0] = resultAgg[0];
				resultTemp[1] = resultAgg[0];
				resultTemp[2] = resultAgg[0];
				resultAgg = resultTemp;
			} 

			
			GraphicsPath clippingPath = new GraphicsPath();

			clippingPath.AddPolygon(resultAgg);
			clippingPath.CloseFigure();
		
            GraphicsContext clipper = new GraphicsContext();
            clipper.ClipPath = clippingPath;
            scene.Add(clipper);

			//draw gridlines
			if (axisAppY.MajorGridLines.Visible)
			{
				DrawGridLine(radius, center, radarApp, scene, modulusSum, axisAppY);
			}
			
			
			//draw chart data
			DrawDataOfChart(radius, center, radarApp, scene, modulusSum, upper, lower);

            GraphicsContext stopClipper = new GraphicsContext();
            
            clipper.ResetClip();
            
            scene.Add(stopClipper);
		}

		/// <summary>
		/// Draw the axis around the radar chart.
		/// </summary>
        /// <param name="radius">the radius</param>
        /// <param name="center">the center point</param>
        /// <param name="radarApp">the radar chart appearance</param>
        /// <param name="scene">the scene</param>
        /// <param name="axMain">the main axis</param>
        /// <param name="axisAppX">the X axis</param>
        public Point[] DrawRadialAxis(int radius, Point center, RadarChartAppearance radarApp, SceneGraph scene, NumericAxis axMain, AxisAppearance axisAppX)
        {
            return this.DrawRadialAxis( radius, center, radarApp, scene, axMain, axisAppX, 1 );
        }

        private Point[] DrawRadialAxis(int radius, Point center, RadarChartAppearance radarApp, SceneGraph scene, NumericAxis axMain, AxisAppearance axisAppX, double resultInflation)
        {
            int columns = data.GetColumnCount();
            Point[] result = new Point[columns];

            double theta = 360.0/columns;
            double offset = -90;

            double dataMax = data.GetDataMax();
            double dataMin = data.GetDataMin();

            for (int i=0;i<columns;i++)
            {
                Point conv = Axis.angularToCartesian(center, radius, DegreeToRadian(offset));

                axMain.axisLineStart = center;
                axMain.axisLineEnd   = conv;
                axMain.startPoint = center;
                axMain.endPoint   = conv;
                axMain.MapMinimum = center.Y;
                axMain.MapMaximum = conv.Y;

                Point result2 = Axis.angularToCartesian(center, radius*resultInflation, DegreeToRadian(offset));
                result[i] = result2;
                
                axMain.dataMax = dataMax;
                axMain.dataMin = dataMin;
                axMain.addStyle(AxisStyle.OrientationVertical);

                if(i != 0)
                    axMain.setStyle( AxisStyle.MajorLabelVisible );

                axMain.ShowScrollbar = ( i == 0 );

                axMain.FillSceneGraph(scene);
                    

                if(axisAppX.Labels.Visible)
                {
                    Text text1 = new Text(conv, data.GetColumnLabel(i).ToString() );
                    text1.labelStyle.FontColor = axisAppX.Labels.FontColor;
                    text1.labelStyle.Font = axisAppX.Labels.Font;

					//Environmental variables for label formatting
					this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.XAxis_Labels;
					this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = this.data.GetColumnLabel(i);
 					String finalLabel = LabelFormatter.replaceKeywords(this.Core.Environment, axisAppX.Labels.ItemFormatString);
                    
					text1.SetTextString(finalLabel);

                    if(offset > -90 && offset < 90)    
                        text1.labelStyle.HorizontalAlign = StringAlignment.Near;
                    else if (offset == 90 || offset == -90)
                        text1.labelStyle.HorizontalAlign = StringAlignment.Center;
                    else 
                        text1.labelStyle.HorizontalAlign = StringAlignment.Far;
                    
                    
                    if(offset > 0 && offset < 180)
                        text1.labelStyle.VerticalAlign = StringAlignment.Near;
                    else if (offset == 0 || offset == 180)
                        text1.labelStyle.VerticalAlign = StringAlignment.Center;
                    else 
                        text1.labelStyle.VerticalAlign = StringAlignment.Far;
                    
                    text1.Path = Path;
                    scene.Add(text1);
                }
                offset += theta;
            }
            return result;
        }

        /// <summary>
        /// Draws grid-lines within a radar chart
        /// </summary>
        /// <param name="radius">the radius in pixels</param>
        /// <param name="center">the center point</param>
        /// <param name="radarApp">the radar chart appearance</param>
        /// <param name="scene">the scene containing the graphics</param>
        /// <param name="modulusSum">the sum of all values</param>
        /// <param name="axisApp">the axis appearance</param>
        public void DrawGridLine(int radius, Point center, RadarChartAppearance radarApp, SceneGraph scene, double modulusSum, AxisAppearance axisApp)
		{
			int columns = data.GetColumnCount();

			double theta = 360.0/columns;
            double offset = -90;

            int numberConcentricGridLines = 5;
            if(axisApp.TickmarkStyle == AxisTickStyle.Smart)
            {
                numberConcentricGridLines = Math.Max(1, (int) Math.Ceiling( modulusSum / Math.Max(axisApp.TickmarkInterval, 1) ));
            }

			int modulusDivider = radius/numberConcentricGridLines;


			for (int j=1;j<= numberConcentricGridLines;j++)
			{
                offset = -90;
				Point cart1 = Axis.angularToCartesian(center, (modulusDivider)*j, DegreeToRadian(offset));
				
				for (int i=0;i<columns;i++)
				{
					offset += theta;

					Line line = new Line(
						cart1, 
						Axis.angularToCartesian(center, (modulusDivider)*j, DegreeToRadian(offset)));

					line.drawColor = Color.FromArgb((int)axisApp.MajorGridLines.AlphaLevel, axisApp.MajorGridLines.Color);
					line.PE.StrokeWidth = axisApp.MajorGridLines.Thickness;
					line.lineStyle.DrawStyle = axisApp.MajorGridLines.DrawStyle;
                    line.Path = Path;
					
					scene.Add(line);
					cart1 = line.p2;
				}
			}
		}
        /// <summary>
        /// Draws the data points within a radar chart.
        /// </summary>
        /// <param name="radius">the radius in pixels</param>
        /// <param name="center">the center point</param>
        /// <param name="radarApp">the radar chart appearance</param>
        /// <param name="scene">the scene containing the graphics</param>
        /// <param name="modulusSum">the sum of all values</param>
        /// <param name="max">the maximum value</param>
        /// <param name="min">the minimum value</param>
        public void DrawDataOfChart(int radius, Point center, RadarChartAppearance radarApp, SceneGraph scene,  double modulusSum, double max, double min)
		{
			int columns = data.GetColumnCount();
			int rows = data.GetRowCount();

			double theta = 360.0/columns;
			double offset = -90;

			double modulusDivider = (radius)/modulusSum;

            double value = data.GetValue(0,0);

            int fillAlpha = this.colorModel.getFillColor(0,0,0.0).A;

            //when starting at zero, the first radius should start just past the center
            double firstRadiusShift = (Math.Abs(min) * modulusDivider);
            if((this.data as IChartDataFilter).GetZeroAlignment() == false) {
                if(max < 0) {
                    modulusDivider = radius/(Math.Abs(max-min));
                    firstRadiusShift = Math.Abs(min) * modulusDivider;
                }
                if(min > 0) {
                    modulusDivider = radius/(Math.Abs(max-min));
                    firstRadiusShift = Math.Abs(min) * modulusDivider * -1;
                }
            }

			for(int i=0; i<rows; i++)
			{
                offset = -90;
				DataPoint[]   lPath = new DataPoint[columns+1];
				//set up place for value markers
                Point firstLine = Axis.angularToCartesian(center, firstRadiusShift + (modulusDivider * data.GetValue(i, 0)), DegreeToRadian(offset));
                int j=0;
				for(j=0; j<columns; j++)
				{
                    value = data.GetValue(i,j);
                    lPath[j] = new DataPoint(
                                    Axis.angularToCartesian(center, firstRadiusShift + (modulusDivider * value), DegreeToRadian(offset))
                                    );

                    lPath[j].Caps = PCaps.Outline | PCaps.Interior | PCaps.Middle;
                    lPath[j].Chart = this.ChartCore.ChartType;
                    lPath[j].Layer = this;
                    lPath[j].Column = j;
                    lPath[j].Value = this.data.GetValue(i,j);
                    lPath[j].Row = i;
					
					offset += theta;
				}
                lPath[j] = new DataPoint(firstLine);
                lPath[j].Caps = PCaps.Outline | PCaps.Interior | PCaps.Middle;
				lPath[j].Chart = this.ChartCore.ChartType;
				lPath[j].Layer = this;
				lPath[j].Column = 0;
				lPath[j].Value = this.data.GetValue(i,0);
				lPath[j].Row = i;

                Polyline line = new Polyline(lPath, new LineStyle());
				line.PE.StrokeWidth = radarApp.LineThickness;
                line.lineStyle.DrawStyle = radarApp.LineDrawStyle;
				line.drawColor = this.colorModel.getOutlineColor(i,0,0.0);
				line.fillColor = this.colorModel.getFillColor(i,0,0.0);
                line.Caps = PCaps.Outline | PCaps.Interior | PCaps.Middle;
				line.Chart = this.ChartCore.ChartType;
				line.Layer = this;
				line.Column = line.Row = i;
				line.splineTension = radarApp.SplineTension;


				Polygon poly = new Polygon(lPath);
				poly.PE.StrokeWidth = 1;
				Color t = this.colorModel.getFillColor(i,0,0.0);
				t = Color.FromArgb(fillAlpha, t.R, t.G, t.B);
				fillAlpha -= 100/rows;
                if(fillAlpha < 0) 
                    fillAlpha = 0;

				poly.fillColor = t;

				if(radarApp.ColorFill)
				{
                    poly.Path = Path;
                    poly.Caps = PCaps.Outline | PCaps.Interior | PCaps.Middle;
					poly.Chart = this.ChartCore.ChartType;
					poly.Layer = this;
					poly.Column = poly.Row = i;
					poly.splineTension = radarApp.SplineTension;
					scene.Add(poly);
				}
                line.lineStyle.EndStyle = radarApp.LineEndCapStyle;
                line.lineStyle.MidPointAnchors = radarApp.MidPointAnchors;
                line.Path = Path;

				scene.Add(line);
				
			}
		}

		#endregion FillSceneGraph

		#region Rotational data converstions

        /// <summary>
		///		Convert radians (theta) into degrees.
		/// </summary>
		/// <param name="theta"></param>
		/// <returns></returns>
		public double RadianToDegree(double theta)
		{
            double d = theta * 180.0 / Math.PI;
            
            while(d > 360)
				d-=360;
			while(d < 0)
				d+=360;

			return d;
		}

		/// <summary>
        /// Convert degrees to radians
		/// </summary>
		/// <param name="degree">the number of degrees</param>
		/// <returns></returns>
		public double DegreeToRadian(double degree)
		{
			return degree/180*Math.PI;
		}
		#endregion Rotational

        #region GetDataInvalidMessage

        /// <summary>
        /// Returns a message indicating that useable data was not supplied in the chart.
        /// </summary>
        /// <returns>the message</returns>
        public override string GetDataInvalidMessage()
        {
            return SR.GetString("SR_16");
        }
        #endregion //GetDataInvalidMessage
	}
}
