using System;
using System.Drawing;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Util;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Summary description for CandleLayer.
	/// </summary>
	public class CandleLayer : ChartLayer
	{
		public CandleLayer(IChartComponent component, ChartCore core): base (component, core)
		{
			
		}

		public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.CandleChart);
		}

		/// <summary>
		/// This method fills the incoming SceneGraph object with Primitives for the specific 
		/// ChartLayer-derived object (this) that was calling the method.
		/// <param name="scene">The SceneGraph object to fill with Primitives</param>
		/// </summary>
		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);

			IAdvanceAxis xAxis = (IAdvanceAxis)Grid["X"];
			IAdvanceAxis yAxis = (IAdvanceAxis)Grid["Y"];

			xAxis.MapMinimum = this.outerBounds.Left; 
			xAxis.MapMaximum = this.outerBounds.Right;
			yAxis.MapMinimum = this.outerBounds.Bottom; 
			yAxis.MapMaximum = this.outerBounds.Top;

			CandleChartAppearance ca = (CandleChartAppearance)GetAppearance();
			
			double minY = Math.Min(
				Math.Min(data.GetDataMinColumn(1), data.GetDataMinColumn(2)),
				Math.Min(data.GetDataMinColumn(3), data.GetDataMinColumn(4)));

			double maxY = Math.Max(
				Math.Max(data.GetDataMaxColumn(1), data.GetDataMaxColumn(2)),
				Math.Max(data.GetDataMaxColumn(3), data.GetDataMaxColumn(4)));

			IAdvanceAxis yAxis2 = (IAdvanceAxis)Grid["Y2"];

			if (ca.VolumeVisible)
			{
				yAxis2.MapMinimum = this.outerBounds.Bottom; 
				yAxis2.MapMaximum = this.outerBounds.Top;
				
				double rangeMinY2 = data.GetDataMinColumn(5);
				double rangeMaxY2 = data.GetDataMaxColumn(5);

				switch (yAxis2.RangeType) 
				{
					case AxisRangeType.Automatic:
						yAxis2.Maximum = rangeMaxY2;
						yAxis2.Minimum = rangeMinY2;
						break;
					
					case AxisRangeType.Custom:
						yAxis2.Maximum = yAxis2.RangeMax;
						yAxis2.Minimum = yAxis2.RangeMin;
						break;
				}
			}

			switch (yAxis.RangeType) 
			{
				case AxisRangeType.Automatic:
					yAxis.Maximum = maxY;
					yAxis.Minimum = minY;
					break;
					
				case AxisRangeType.Custom:
					yAxis.Maximum = yAxis.RangeMax;
					yAxis.Minimum = yAxis.RangeMin;
					break;
			}

			switch (xAxis.RangeType) 
			{
				case AxisRangeType.Automatic:
					xAxis.Minimum = 0;
					xAxis.Maximum = data.GetRowCount();
					break;
					
				case AxisRangeType.Custom:
					xAxis.Maximum = xAxis.RangeMax;
					xAxis.Minimum = xAxis.RangeMin;
					break;
			}

			//first the scene graph will get the bars,
			for (int row = 0; row < data.GetRowCount(); row++) 
			{
				if (xAxis.ItemVisible(row-1) || xAxis.ItemVisible(row+1))
				{
        
					double highY = data.GetValue(row,1);
					double lowY = data.GetValue(row,4);

					int highYPixel = (int)yAxis.Map(highY);
					int lowYPixel = (int)yAxis.Map(lowY);


					int minX = (int)xAxis.Map(row);
					int maxX = (int)xAxis.Map(row+1); 				

					int barHeight = Math.Abs(highYPixel-lowYPixel); 
          
					if (barHeight == 0)
						barHeight = 1;

					if (ca.VolumeVisible) // create the volume bars first if they are not on.  We don't want them to show on top.
					{
						double lowY2 = data.GetValue(row,5);

						int lowY2Pixel = (int)yAxis2.Map(lowY2);
						int bottomYPixel = (int)yAxis2.Map(yAxis2.WindowMinimum);
						Primitives.Box boxVolume = new Primitives.Box(new Rectangle(minX, lowY2Pixel, Math.Abs(maxX-minX), Math.Abs(lowY2Pixel - bottomYPixel)));
						boxVolume.Chart = this.ChartCore.ChartType;
						boxVolume.Layer = this;

						//PE scenegraph needs to know the color so it can be used as the tip border color
						boxVolume.drawColor = this.colorModel.getOutlineColor(0,0,0.0);
						boxVolume.fillColor = System.Drawing.Color.FromArgb((Int32)colorModel.GetAlpha(), ca.VolumeColor);
						// Assign an Outer join, so that it will provide rounded corners to each box in the graph without
						// PE knowing about the underlying geometry of the box.
						boxVolume.Caps = PCaps.Outer | PCaps.Outer_Top | PCaps.Outer_Bottom;
					
						boxVolume.Row = row;
						boxVolume.Column = 5;
						boxVolume.Value = lowY2;
						scene.Add(boxVolume);
					}

					if (ca.OpenCloseVisible) 
					{
						Primitives.Box newBox;
						if (lowY > highY)
						{
							newBox = new Primitives.Box(new Point(minX, lowYPixel), maxX-minX, barHeight);
							newBox.fillColor = System.Drawing.Color.FromArgb((Int32)colorModel.GetAlpha(), ca.PositiveRangeColor);
					
				
						}
						else
						{
							newBox = new Primitives.Box(new Point(minX, highYPixel), maxX-minX, barHeight);
							newBox.fillColor = System.Drawing.Color.FromArgb((Int32)colorModel.GetAlpha(), ca.NegativeRangeColor);
						}

						//PE scenegraph needs to know the color so it can be used as the tip border color
						newBox.drawColor = this.colorModel.getOutlineColor(0,0,0.0);
						// Assign an Outer join, so that it will provide rounded corners to each box in the graph without
						// PE knowing about the underlying geometry of the box.
						newBox.Caps = PCaps.Outer | PCaps.Outer_Top | PCaps.Outer_Bottom;
						newBox.Chart = this.ChartCore.ChartType;
						newBox.Layer = this;
						newBox.Row = row;
						newBox.Column = 4;
						newBox.Value = lowY;
						scene.Add(newBox);
					}

					if (ca.HighLowVisible) 
					{
						double highHighY = data.GetValue(row,2);
						double lowLowY = data.GetValue(row,3);

						Point highHighPoint = new Point((minX+maxX)/2, (int)yAxis.Map(highHighY));
						Point lowLowPoint = new Point((minX+maxX)/2, (int)yAxis.Map(lowLowY));

						Primitives.Line newLine = new Primitives.Line(highHighPoint, lowLowPoint);
						newLine.drawColor = System.Drawing.Color.FromArgb((Int32)colorModel.GetAlpha(), ca.WickColor);;
						newLine.PE.StrokeWidth = ca.WickThickness;
						newLine.Caps = PCaps.None;
						newLine.Chart = this.ChartCore.ChartType;
						newLine.Layer = this;

						newLine.Row = row;
						newLine.Column = 2;
						newLine.Value = "high: " + highHighY.ToString("###0.00") + "low: " + lowLowY.ToString("###0.00");
						newLine.Path = this.Path;
						scene.Add(newLine);
					}
				}
			}
		}

		//fill scene graph 1 depricated
		public void FillSceneGraph1(SceneGraph scene)
		{
			base.FillSceneGraph(scene);

			CandleChartAppearance ca = (CandleChartAppearance)this.GetAppearance();
			
			double minY = Math.Min(
				Math.Min(data.GetDataMinColumn(1), data.GetDataMinColumn(2)),
				Math.Min(data.GetDataMinColumn(3), data.GetDataMinColumn(4)));

			double maxY = Math.Max(
				Math.Max(data.GetDataMaxColumn(1), data.GetDataMaxColumn(2)),
				Math.Max(data.GetDataMaxColumn(3), data.GetDataMaxColumn(4)));

			int myItemWidth = (int)Axis.setDataItemWidth(data.GetRowCount(),1,0,0, outerBounds.Width - 2);
			
			double minY2 = data.GetDataMinColumn(5);

			double maxY2 = data.GetDataMaxColumn(5);

			//first the scene graph will get the bars,
			for (int row = 0; row < data.GetRowCount(); row++) 
			{
        
				double highY = data.GetValue(row,1);
				double lowY = data.GetValue(row,4);

				int x = Axis.setDataItemLinear(data.GetRowCount(),1,0,0,outerBounds.Width, row) + myItemWidth/4;
				Point slowestPoint = new Point(outerBounds.X + x, outerBounds.Y + outerBounds.Height);
				Point fastestPoint = new Point(outerBounds.X + x, outerBounds.Y);
                      
				Point High = Axis.dataToPointLinearVertical(minY, maxY, slowestPoint, fastestPoint, highY);
				Point Low  = Axis.dataToPointLinearVertical(minY, maxY, slowestPoint, fastestPoint, lowY);

				double myHeight = 1.0;

				Primitives.Box newBox;
				if (lowY > highY)
				{
					myHeight = Math.Abs(Low.Y - High.Y);
					if (myHeight == 0)
						myHeight = 1.0;
					newBox = new Primitives.Box(Low, myItemWidth/2, (int)myHeight);
					newBox.fillColor = System.Drawing.Color.FromArgb((Int32)colorModel.GetAlpha(), ca.PositiveRangeColor);
					
				}
				else
				{
					myHeight = Math.Abs(Low.Y - High.Y);
					if (myHeight == 0)
						myHeight = 1.0;
					newBox = new Primitives.Box(High, myItemWidth/2, (int)myHeight);
					newBox.fillColor = System.Drawing.Color.FromArgb((Int32)colorModel.GetAlpha(), ca.NegativeRangeColor);
				}

				//PE scenegraph needs to know the color so it can be used as the tip border color
				newBox.drawColor = this.colorModel.getOutlineColor(0,0,0.0);
				// Assign an Outer join, so that it will provide rounded corners to each box in the graph without
				// PE knowing about the underlying geometry of the box.
				newBox.Caps = PCaps.Outer | PCaps.Outer_Top | PCaps.Outer_Bottom;
				newBox.Chart = this.ChartCore.ChartType;
				newBox.Layer = this;
				newBox.Row = row;
				newBox.Column = 1;

				if (ca.VolumeVisible) 
				{
					double lowY2 = data.GetValue(row,5);

					Point slowest2 = Axis.dataToPointLinearVertical(minY2, maxY2, slowestPoint, fastestPoint, lowY2);
					slowest2.X -= myItemWidth/4;

					Primitives.Box boxVolume = new Primitives.Box(slowest2, myItemWidth/2, outerBounds.Y + outerBounds.Height - slowest2.Y - 1);

					//PE scenegraph needs to know the color so it can be used as the tip border color
					boxVolume.drawColor = this.colorModel.getOutlineColor(0,0,0.0);
					boxVolume.fillColor = System.Drawing.Color.FromArgb((Int32)colorModel.GetAlpha(), ca.VolumeColor);
					// Assign an Outer join, so that it will provide rounded corners to each box in the graph without
					// PE knowing about the underlying geometry of the box.
					boxVolume.Caps = PCaps.Outer | PCaps.Outer_Top | PCaps.Outer_Bottom;

					boxVolume.Chart = this.ChartCore.ChartType;
					boxVolume.Layer = this;
					boxVolume.Row = row;
					boxVolume.Column = 1;
					
					scene.Add(boxVolume);
				}

				if (ca.HighLowVisible) 
				{
					slowestPoint = new Point(outerBounds.X + x+myItemWidth/4, outerBounds.Y + outerBounds.Height);
					fastestPoint = new Point(outerBounds.X + x+myItemWidth/4, outerBounds.Y);
                      
					double highHighY = data.GetValue(row,2);
					double lowLowY = data.GetValue(row,3);

					Point high = Axis.dataToPointLinearVertical(minY, maxY, slowestPoint, fastestPoint, highHighY);
					Point low = Axis.dataToPointLinearVertical(minY, maxY, slowestPoint, fastestPoint, lowLowY);

					Primitives.Line outlineTrends = new Primitives.Line(high, low);
					outlineTrends.drawColor = System.Drawing.Color.FromArgb((Int32)colorModel.GetAlpha(), ca.WickColor);;
					outlineTrends.PE.StrokeWidth = ca.WickThickness;
					outlineTrends.Caps = PCaps.Outer | PCaps.Outer_Top | PCaps.Outer_Bottom;
					outlineTrends.Chart = this.ChartCore.ChartType;
					outlineTrends.Layer = this;

					outlineTrends.Row = row;
					outlineTrends.Column = 1;
					outlineTrends.Value = "high: " + highHighY.ToString("###0.00") + "low: " + lowLowY.ToString("###0.00");
					outlineTrends.Path = this.Path;
					scene.Add(outlineTrends);
				}

				// Only create the open close chart if it is actually ranged, otherwise we would only get a small
				// line for the value
				if (ca.OpenCloseVisible && lowY!=highY) 
				{
					newBox.Value = "open: " + highY.ToString("###0.00") + "close: " + lowY.ToString("###0.00");
					newBox.Path = this.Path;

					scene.Add(newBox);
				}
			}
		}

		#region Validation methods
		/*******************************************************************
		 * Function : DataIsValid
		 * Purpose  : Determine if the chart can be graphed with the current
		 *            data and cords settings
		 ******************************************************************/
		protected override void ValidateDataForChart()
		{
			this.dataIsValid = data != null && data.GetColumnCount() > 5 && data.GetRowCount() > 0
				&& data.IsColumnDateTime(0) && data.IsColumnNumeric(1)
				&& data.IsColumnNumeric(2) && data.IsColumnNumeric(3)
				&& data.IsColumnNumeric(4) && data.IsColumnNumeric(5)  && !((DataAppearance)component.GetChartAppearance(ChartAppearanceTypes.DataAppearance)).SwapRowsAndColumns;
			//1: hlc or ohlc is not orietable, and there must be at least 5 columsn of data
		}

		/******************************************************************* 
		 * Function : DataInvalidMessage
		 * Purpose  : Return a message telling the user what makes the chart invalid
		 ******************************************************************/
		public override string GetDataInvalidMessage()
		{
			return SR.GetString("SR_10");
		}
#endregion Validation methods

		/// <summary>
		/// Overrides the ChartLayer version and sets the filter to include the first column
		/// </summary>
		public override void SetupDataFilter()
		{
			base.SetupDataFilter();
			Infragistics.UltraChart.Data.IChartDataFilter filter = (Infragistics.UltraChart.Data.IChartDataFilter)data;
			if( filter == null )
				return;

			filter.IncludeColumn(0,true);
		}
	}
}
