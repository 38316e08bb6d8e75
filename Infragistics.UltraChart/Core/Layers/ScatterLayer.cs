/*
 * Builds the scene for a scatter chart. It maps one data column to X and another to Y, turns each
 * plotted row into a point, and adds point sets, optional connecting lines and text labels to the
 * scene graph. When a group-by column is used, CreateSeriesHashtable first counts the rows for
 * each distinct group value in the raw data. FillSceneGraph then builds one series per value, in
 * first-seen order, and gives each series its own icon or character and its own color.
 * GetSeriesCount and the label accessors report the series built by the most recent fill, so they
 * are meaningful only after a fill has run. The layer ID depends on whether the owning chart is a
 * hybrid, and that choice is fixed at construction.
 */
using System;
using System.Drawing;
using System.Collections;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Util;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Scatter chart
	/// </summary>
    public class ScatterLayer : XYChartLayer
	{
		/// <summary>
		/// Row-count thresholds for choosing an icon size automatically: fewer than 25 rows gives
		/// very small icons, fewer than 100 gives small icons, and anything more gives medium
		/// icons.
		/// </summary>
		public const int SmallIconPointCount = 25;
		public const	int	MediumIconPointCount = 100;

		/// <summary>
		/// Maps each group-by value to the number of rows that carry it. CreateSeriesHashtable
		/// rebuilds it, and FillSceneGraph uses it to size each series' point array.
		/// </summary>
		private Hashtable map;
		/// <summary>
		/// Holds the group-by values in the order they were first met while scanning rows, so
		/// series index t always picks the same value; FillSceneGraph reads it by index.
		/// </summary>
		private	ArrayList	orderedKeys;
		private int seriesCount;
		/// <summary>
		/// Labels for the series built by the last fill; null until a fill runs.
		/// </summary>
		private object[] seriesLabels;
		private int symbolIconCount;

		/// <summary>
		/// firstIcon through lastIcon bound the icons that automatic mode cycles through, and
		/// symbolIconCount is the size of that range.
		/// </summary>
		private SymbolIcon firstIcon;
		private SymbolIcon lastIcon;
		private SymbolIcon randomStartIcon;

		/// <summary>
		/// Chosen once in the constructor, so LayerID does not re-check the chart type on each
		/// read.
		/// </summary>
		ScatterLayer.getLayerID goGetLayerID;

		private delegate string getLayerID();

		public ScatterLayer( Infragistics.UltraChart.Resources.IChartComponent component, ChartCore core ) : base( component, core )
		{
			map = new Hashtable();
			orderedKeys = new ArrayList ();
			seriesCount = 1;
			seriesLabels = null;

			firstIcon = SymbolIcon.Square;
			lastIcon = SymbolIcon.UpTriangleFill;

			// The starting point for automatic icons is random for each layer instance. Because
			// Next excludes its upper bound, the start lies from Square up to, but not including,
			// UpTriangleFill.
			Random rand = new Random ();
			randomStartIcon = (SymbolIcon)rand.Next ( (int)firstIcon, (int)lastIcon );
			symbolIconCount = lastIcon - firstIcon + 1;

			// Hybrid charts get a fixed ID and every other chart defers to the base ID; a null
			// core also gets the standard ID.
			goGetLayerID = new ScatterLayer.getLayerID(getLayerStandardID);
			if ( core != null && core.ChartType == ChartType.Hybrid )
				goGetLayerID = new ScatterLayer.getLayerID(getLayerHybridID);
		}

		public override ChartAppearance GetAppearance()
		{
			// A plain scatter chart has its own appearance, while any other chart type uses the
			// Scatter part of the scatter-line appearance, so both paths give the type that
			// FillSceneGraph casts to.
			if ( Core.ChartType == ChartType.ScatterChart )
				return component.GetChartAppearance( ChartAppearanceTypes.Scatter );
			else
				return ((ScatterLineAppearance)component.GetChartAppearance( ChartAppearanceTypes.ScatterLine )).Scatter;
		}

		public override void SetupDataFilter()
		{
			base.SetupDataFilter();
		}

		/// <summary>
		/// This method is used to check if data is suitable for this chart.
		/// If not then message box still shows up, indicating that current data is probably not the right
		/// type of data for a given chart.
		/// </summary>
		protected override void ValidateDataForChart()
		{
			base.ValidateDataForChart();

			// The data needs an X column, a Y column and at least one row; otherwise it is flagged
			// invalid.
			int columns = data.GetColumnCount();

			if ( columns < 2 || this.data.GetRowCount( ) < 1)
				dataIsValid = false;
		}

		public override string GetDataInvalidMessage()
		{
			return SR.GetString( "SR_17" );
		}

		private string getLayerStandardID()
		{
			return base.LayerID;
		}

		private string getLayerHybridID()
		{
			// The D2 format pads to two digits, giving "06".
			return 6.ToString("D2");
		}

		public override string LayerID
		{
			get
			{
				return this.goGetLayerID( );
			}
			// The setter always writes the base value, but in hybrid mode the getter returns "06"
			// whatever was stored.
			set { base.LayerID = value; }
		}

		/// <summary>
		/// Runs in fixed phases: it sets the axis pixel ranges and data ranges, resolves the X and
		/// Y columns, and then, for each series, builds the points, styles them, adds an optional
		/// line and adds labels to the scene in that order.
		/// </summary>
		public override void FillSceneGraph( SceneGraph scene )
		{
			base.FillSceneGraph( scene );

			ScatterChartAppearance scA = (ScatterChartAppearance)GetAppearance();
			NullHandling nhNull = scA.NullHandling;

			IAdvanceAxis axix_X = (IAdvanceAxis)Grid["X"];
			IAdvanceAxis axis_Y = (IAdvanceAxis)Grid["Y"];

			// The Y map runs from bottom to top so larger values are drawn higher, while X runs
			// left to right.
			axix_X.MapMinimum = outerBounds.Left;
			axix_X.MapMaximum = outerBounds.Right;

			axis_Y.MapMinimum = outerBounds.Bottom;
			axis_Y.MapMaximum = outerBounds.Top;

			// Column numbers from the appearance refer to the unfiltered data. Demo data uses
			// fixed default columns, and filtered data translates the numbers, falling back to
			// columns 0 and 1 when either column was filtered out.
			int iDefaultXCC = scA.ColumnX;	
			int iDefaultYCC = scA.ColumnY;	

			if ( data is ChartDemoData )
			{
				iDefaultXCC = DefaultConstants.D_ScatterChartColumnX;
				iDefaultYCC = DefaultConstants.D_ScatterChartColumnY;
			}
			else if ( data is IChartDataFilter )
			{
				IChartDataFilter filter = (IChartDataFilter) data;

				iDefaultXCC = filter.GetFilteredColumnNumber ( scA.ColumnX );
				iDefaultYCC = filter.GetFilteredColumnNumber ( scA.ColumnY );

				if ( iDefaultXCC == -1 || iDefaultYCC == -1 )
				{
					iDefaultXCC = 0;
					iDefaultYCC = 1;
				}
			}

			// Percent of the data span added on each side in automatic mode.
			double percentMargin = 5;

			axix_X.Maximum = data.GetDataMaxColumn ( iDefaultXCC );
			axix_X.Minimum = data.GetDataMinColumn ( iDefaultXCC );

			axis_Y.Maximum = data.GetDataMaxColumn ( iDefaultYCC );
			axis_Y.Minimum = data.GetDataMinColumn ( iDefaultYCC );

			double margin;
			switch ( axis_Y.RangeType )
			{
				case AxisRangeType.Automatic:

					axis_Y.Maximum = data.GetDataMaxColumn ( iDefaultYCC );
					axis_Y.Minimum = data.GetDataMinColumn ( iDefaultYCC );

					// TotalRange is read after the raw max and min are set, so the margin is 5% of
					// the data span. For example, data from 10 to 30 gives a span of 20, a margin
					// of 1 and an axis from 9 to 31.
					margin = percentMargin * (double)axis_Y.TotalRange / 100;

					axis_Y.Maximum = data.GetDataMaxColumn ( iDefaultYCC ) + margin;
					axis_Y.Minimum = data.GetDataMinColumn ( iDefaultYCC ) - margin;
				
					break;

				// The user's RangeMin and RangeMax replace the data range; any other range type
				// keeps the raw data range set above.
				case AxisRangeType.Custom:

					axis_Y.Maximum = axis_Y.RangeMax;
					axis_Y.Minimum = axis_Y.RangeMin;
				
					break;
			}

			double margin2;
			switch ( axix_X.RangeType )
			{
				case AxisRangeType.Automatic:

					axix_X.Maximum = data.GetDataMaxColumn ( iDefaultXCC );
					axix_X.Minimum = data.GetDataMinColumn ( iDefaultXCC );

					margin2 = percentMargin * (double)axix_X.TotalRange / 100;

					axix_X.Maximum = data.GetDataMaxColumn ( iDefaultXCC ) + margin2;
					axix_X.Minimum = data.GetDataMinColumn ( iDefaultXCC ) - margin2;
	
					break;

				case AxisRangeType.Custom:

					axix_X.Maximum = axix_X.RangeMax;
					axix_X.Minimum = axix_X.RangeMin;
				
					break;
			}
			
			// When every value in a column is equal, the axis would have no span; widening the
			// maximum by 1 turns a column of all 5s into an axis from 5 to 6.
			if ( Math.Abs ( (double)axix_X.TotalRange ) < 1e-323 )
				axix_X.Maximum = (double)axix_X.Minimum + 1;
			
			if ( Math.Abs ( (double)axis_Y.TotalRange ) < 1e-323 )
				axis_Y.Maximum = (double)axis_Y.Minimum + 1;

			int rowCount = data.GetRowCount();
			int columnCount = data.GetColumnCount();

			PointSet points = null;
			DataPoint[]	dataPts = null;

			// With grouping there is one series per distinct group value; otherwise every row goes
			// into a single series.
			if ( scA.UseGroupByColumn == true )
			{
				seriesCount = CreateSeriesHashtable ( scA );

			}
			else
				seriesCount = 1;

			seriesLabels = new string[seriesCount];
			if ( seriesCount == 1 )
			{
				seriesCount = 1;	// will render all the points with only one series, because it's using only one color
			}

			// Without grouping, the Y column's label names the single series.
			object aValue = data.GetColumnLabel( iDefaultYCC );

			object rValue = "";

			int iColorSkipFactor = 1;
			for ( int t = 0; t < seriesCount; t++ )
			{
				int idx;

				// Fix for when UseGroupColumn flag is TRUE
				if ( scA.UseGroupByColumn == true )
				{
					// orderedKeys gives the t-th group and map gives its row count, so the array
					// fits exactly the rows in this group; slots stay null for any rows skipped
					// below.
					rValue = orderedKeys[t];

					dataPts = new DataPoint[(int)map[rValue]];
				}
				else
				{
					rValue = aValue;

					// Sized for every row, so rows that are skipped leave null slots at the end.
					dataPts = new DataPoint[rowCount];
				}

				idx = 0;

				object xValue = null,
					   yValue = null;

				for ( int r = 0; r < rowCount; r++ )
				{
					if ( scA.UseGroupByColumn == true )
					{
						// Group membership is read from the raw, unfiltered data with the same
						// "_empty" substitution as CreateSeriesHashtable, so the values matched
						// here agree with the keys counted there.
						IChartDataFilter df = (IChartDataFilter) data;
						IChartData rawData = df.GetRawData();

						// Use the groupby column instead of column headers as the groupby value.
						//
						aValue = rawData.GetStringValue( r, scA.GroupByColumn ).ToString();
						if ( ((string)aValue).Length == 0 )
							aValue = "_empty";
					}

					if ( scA.UseGroupByColumn == false || ((string)aValue).Equals ( (string)rValue ) )
					{
						// Rows whose values fall outside the visible axis range are dropped before
						// null handling.
						if ( axix_X.ItemVisible ( data.GetValue ( r, iDefaultXCC ) ) &&
							axis_Y.ItemVisible ( data.GetValue ( r, iDefaultYCC ) ) )
						{
							xValue = data.GetObjectValue ( r, iDefaultXCC );
							yValue = data.GetObjectValue ( r, iDefaultYCC );

							switch ( nhNull )
							{
								// A continue inside this switch moves on to the next row, so no
								// point is created and idx does not advance.
								case NullHandling.DontPlot:
									if ( xValue == null )
										continue;

									if ( yValue == null )
										continue;

									break;

								// Null values become 0.0 and are plotted at zero.
								case NullHandling.Zero:

									if ( xValue == null )
										xValue = (double)0;	
																				
									if ( yValue == null )
										yValue = (double)0;	

									break;
							}

							dataPts[idx] = new DataPoint();
							// Map converts data values to pixel coordinates inside the bounds set
							// above, and the result is truncated to int.
							dataPts[idx].point.X = (int) axix_X.Map ( xValue );
							dataPts[idx].point.Y = (int) axis_Y.Map ( yValue );

							dataPts[idx].Row = r;
							// Column records the X column, and Value keeps both raw values for
							// labels through DrawScatterSpecificToolTips.
							dataPts[idx].Column = iDefaultXCC;
							dataPts[idx].Caps = PCaps.Auto | PCaps.Chart;
							dataPts[idx].Chart = ChartCore.ChartType;
							dataPts[idx].Layer = this;
							dataPts[idx].Value = new object[2] { data.GetValue ( r, iDefaultXCC ), data.GetValue ( r, iDefaultYCC ) };

							idx++;
						}
					}
				}

				// Fix for when no group by column selected
				if ( rValue == null )
					rValue = "";

				// A blank or whitespace-only label becomes "Series #t" (for example "Series #0"
				// for the first series); otherwise the untrimmed label is kept.
				string rLine = rValue.ToString().Trim();

				if ( rLine.Length > 0 )
					rLine = rValue.ToString();
				else
					rLine = "Series #" + t;

				seriesLabels[t] = rLine;

				// Use icons if necessary

				if ( scA.Icon != SymbolIcon.None )
				{
					SymbolIconSize iIconSize;

					SymbolIcon sSeriesIcon = GetSeriesSymbolIcon ( t, scA );

					iIconSize = scA.IconSize;
					// An IconSize of -1 means automatic. The size follows the total row count
					// rather than the size of the series, so 60 rows give SymbolIconSize.S for
					// every series.
					if ( (int)scA.IconSize == -1 )
					{
						if ( rowCount < SmallIconPointCount )
							iIconSize = SymbolIconSize.VS;
						else if ( rowCount < MediumIconPointCount )
							iIconSize = SymbolIconSize.S;
						else
							iIconSize = SymbolIconSize.M;
					}					

					points = new PointSet ( dataPts, sSeriesIcon, iIconSize );
				}
				// Draw simple chars
				else
				{
					// Each series shifts the base character by its own index.
					char currChar = GetSeriesCharacter ( t, scA.Character );
		
					SizeF	mySize = Platform.GetStringSizePixels ( currChar.ToString(), scA.CharacterFont );
					// A point marks the text's top-left corner, so shifting it by half the
					// measured size centers the character on the data position; null slots left by
					// skipped rows are passed over.
					for ( int b = 0; b < dataPts.Length; b++ )
					{
						if ( dataPts[b] != null )
						{
							dataPts[b].point.X -= (int)mySize.Width / 2;
							dataPts[b].point.Y -= (int)mySize.Height / 2;
						}
					}

					points = new PointSet ( dataPts, scA.CharacterFont, currChar );
				}

				// The color index follows the series index. The outline is the fill darkened by
				// 0.2, or the model's outline color when the fill is transparent.
				points.fillColor = colorModel.getFillColor ( t * iColorSkipFactor, 0, 0 );

				if ( points.fillColor != Color.Transparent )
					points.drawColor = MiscFunctions.DarkenColor ( points.fillColor, 0.2 );
				else
					points.drawColor = colorModel.getOutlineColor ( t * iColorSkipFactor, 0, 0 );

				points.Path = Path;
				points.Caps = PCaps.Auto | PCaps.Chart;
				points.Chart = ChartCore.ChartType;
				points.Layer = this;
				scene.Add ( points );

				// The line joins the points in row order, not sorted by X, and needs more than one
				// entry.
				if ( scA.ConnectWithLines == true && points.points.Length > 1 )
				{
					Polyline polyTrendLine = new Polyline ( points.points );
					polyTrendLine.drawColor = points.drawColor;
					polyTrendLine.fillColor = points.fillColor;
					polyTrendLine.splineTension = scA.LineAppearance.SplineTension;
					polyTrendLine.lineStyle.DrawStyle = scA.LineAppearance.DrawStyle;
					polyTrendLine.PE.StrokeWidth = scA.LineAppearance.Thickness;
					polyTrendLine.Path = Path;

					scene.Add ( polyTrendLine );
				}

				// Scatter labels
				for ( int i = 0; i < points.points.Length; i++ )
				{
					// Each visible text appearance that matches the point's row (with column -2)
					// adds a label; null slots are skipped.
					foreach( ChartTextAppearance cb in scA.ChartText )
						if ( (points.points[i] != null && cb.Match( points.points[i].Row, -2 )) && cb.Visible )
							putText( (DataPoint)points.points[i], scene, cb);		
				}
			}
		}

		// Render old version of scatter chart
		/// <exclude/>
		public void FillSceneGraph1( SceneGraph scene )
		{
			// This rendering path maps values with Axis.dataToPointLinearPlane over its own min
			// and max instead of configuring the grid axes, and it applies no visibility test and
			// no null handling.
			base.FillSceneGraph( scene );

			ScatterChartAppearance scA = (ScatterChartAppearance)GetAppearance();
			IAdvanceAxis xAxis, yAxis;
					
			// get column indexes from appearance properties
			int iDefaultXCC = scA.ColumnX;	
			int iDefaultYCC = scA.ColumnY;	

			if ( data is ChartDemoData )
			{
				iDefaultXCC = DefaultConstants.D_ScatterChartColumnX;
				iDefaultYCC = DefaultConstants.D_ScatterChartColumnY;
			}
			else if ( data is IChartDataFilter )
			{
				IChartDataFilter filter = (IChartDataFilter) data;

				iDefaultXCC = filter.GetFilteredColumnNumber ( scA.ColumnX );
				iDefaultYCC = filter.GetFilteredColumnNumber ( scA.ColumnY );

				if ( iDefaultXCC == -1 || iDefaultYCC == -1 )
				{
					iDefaultXCC = 0;
					iDefaultYCC = 1;
				}

			}

			double xMin = data.GetDataMinColumn( iDefaultXCC );
			double xMax = data.GetDataMaxColumn( iDefaultXCC );
			double yMin = data.GetDataMinColumn( iDefaultYCC );
			double yMax = data.GetDataMaxColumn( iDefaultYCC );

			// The margin comes from the span measured before the equal-values adjustment, so equal
			// values get max = min + 0.1 and no margin. Data from 10 to 30 gives a margin of 1 and
			// a range from 9 to 31.
			double dist = Math.Abs ( xMax - xMin );

			// Fix for min and max being equal
			if ( dist == 0 )
				xMax = xMin + 0.1;

			// Leave some space at the top and bottom
			double margin = ( dist ) * 5 / 100;
			xMax += margin;
			xMin -= margin;

			dist = Math.Abs ( yMax - yMin );

			// Fix for min and max being equal
			if ( dist == 0 )
				yMax = yMin + 0.1;

			// Leave some space at the top and bottom
			margin = ( dist ) * 5 / 100;
			yMax += margin;
			yMin -= margin;

			// The top-left and bottom-right corners of the plot area, passed to the linear
			// mapping.
			Point top = outerBounds.Location;
			Point btm = new Point(outerBounds.Right, outerBounds.Bottom);
			int rowCount = data.GetRowCount();
			int columnCount = data.GetColumnCount();

			PointSet points = null;
			DataPoint[]	dataPts = null;

			if ( scA.UseGroupByColumn == true )
			{
				seriesCount = CreateSeriesHashtable ( scA );

			}
			else
				seriesCount = 1;

			seriesLabels = new string[seriesCount];
			if ( seriesCount == 1 )
			{
				seriesCount = 1;	// we have to render all the points with only one series, because we are using only one color
			}

			// Group keys come from the hashtable's enumerator, whose order is not the first-seen
			// order. MoveNext is called once here and once after each series, so Current tracks
			// series t.
			System.Collections.IEnumerator myEnumerator = map.Keys.GetEnumerator();
			myEnumerator.Reset();
			myEnumerator.MoveNext();

			object aValue = data.GetColumnLabel( iDefaultYCC );
			object rValue = "";
			int iColorSkipFactor = 1;

			for ( int t = 0; t < seriesCount; t++ )
			{			
				// Fix for when UseGroupColumn flag is TRUE
				if ( scA.UseGroupByColumn == true )
				{
					rValue = myEnumerator.Current.ToString();
					dataPts = new DataPoint[(int)map[rValue]];
				}
				else
				{
					rValue = aValue;
					dataPts = new DataPoint[rowCount];
				}

				int idx = 0;
				for ( int r = 0; r < rowCount; r++ )
				{
					if ( scA.UseGroupByColumn == true )
					{
						IChartDataFilter df = (IChartDataFilter) data;
						IChartData rawData = df.GetRawData();

						// Use the groupby column instead of column headers as the groupby value.
						//
						aValue = rawData.GetStringValue( r, scA.GroupByColumn ).ToString();
						if ( ((string)aValue).Length == 0 )
							aValue = "_empty";
					}

					if ( scA.UseGroupByColumn == false || ((string)aValue).Equals ( (string)rValue ) )
					{
						// Every matching row is plotted here, with no visibility or null check.
						dataPts[idx] = new DataPoint ( Axis.dataToPointLinearPlane (
								xMin, xMax, yMin, yMax, top, btm, data.GetValue ( r, iDefaultXCC ), data.GetValue ( r, iDefaultYCC ) ) );
						dataPts[idx].Row = r;
						dataPts[idx].Column = iDefaultXCC;
						dataPts[idx].Caps = PCaps.Auto | PCaps.Chart;
						dataPts[idx].Chart = ChartCore.ChartType;
						dataPts[idx].Layer = this;
						dataPts[idx].Value = new object[2] { data.GetValue ( r, iDefaultXCC ), data.GetValue ( r, iDefaultYCC ) };

						idx++;
					}
				}

				// Group labels get a "Series #" prefix, so a group value "East" becomes "Series
				// #East".
				if ( scA.UseGroupByColumn == true )
					rValue = "Series #" + rValue;

				seriesLabels[t] = rValue.ToString();

				// Use icons if necessary

				if ( scA.Icon != SymbolIcon.None )
				{
					SymbolIconSize iIconSize;

					SymbolIcon sSeriesIcon = GetSeriesSymbolIcon ( t, scA );

					iIconSize = scA.IconSize;
					if ( (int)scA.IconSize == -1 )
					{
						if ( rowCount < SmallIconPointCount )
							iIconSize = SymbolIconSize.VS;
						else if ( rowCount < MediumIconPointCount )
							iIconSize = SymbolIconSize.S;
						else
							iIconSize = SymbolIconSize.M;
					}					

					points = new PointSet ( dataPts, sSeriesIcon, iIconSize );
				}
				// Draw simple chars
				else
				{
					char currChar = GetSeriesCharacter ( t, scA.Character );
		
					SizeF	mySize = Platform.GetStringSizePixels ( currChar.ToString(), scA.CharacterFont );
					for ( int b = 0; b < dataPts.Length; b++ )
					{
						if ( dataPts[b] == null )
							continue;
						dataPts[b].point.X -= (int)mySize.Width / 2;
						dataPts[b].point.Y -= (int)mySize.Height / 2;
					}

					points = new PointSet ( dataPts, scA.CharacterFont, currChar );
				}

				points.fillColor = colorModel.getFillColor ( t * iColorSkipFactor, 0, 0 );

				if ( points.fillColor != Color.Transparent )
					points.drawColor = MiscFunctions.DarkenColor ( points.fillColor, 0.2 );
				else
					points.drawColor = colorModel.getOutlineColor ( t * iColorSkipFactor, 0, 0 );

				points.Path = Path;
				points.Caps = PCaps.Auto | PCaps.Chart;
				points.Chart = ChartCore.ChartType;
				points.Layer = this;
				scene.Add ( points );

				// Moves to the group key for the next series.
				myEnumerator.MoveNext();

				if ( scA.ConnectWithLines == true && points.points.Length > 1 )
				{
					Polyline polyTrendLine = new Polyline ( points.points );
					polyTrendLine.drawColor = points.drawColor;
					polyTrendLine.fillColor = points.fillColor;
					polyTrendLine.splineTension = scA.LineAppearance.SplineTension;
					polyTrendLine.lineStyle.DrawStyle = scA.LineAppearance.DrawStyle;
					polyTrendLine.PE.StrokeWidth = scA.LineAppearance.Thickness;
					polyTrendLine.Path = Path;

					scene.Add ( polyTrendLine );
				}
			}

			// Runs once after the series loop, over the point set of the last series built.
			for ( int i = 0; i < points.points.Length; i++ )
			{
				foreach( ChartTextAppearance cb in scA.ChartText )
				if ( cb.Match( points.points[i].Row, -2 ) && cb.Visible )
					putText( (DataPoint)points.points[i], scene, cb);		
			}
		}

		// Scatter labels
		private void putText( DataPoint b1, SceneGraph scene, ChartTextAppearance chartTextAppearance )
		{
			// Label text is the appearance's format string with its keywords replaced. The point's
			// X and Y values must be in the environment first, which DrawScatterSpecificToolTips
			// does, so this order of calls matters.
			string strItemText = chartTextAppearance.ItemFormatString;

			strItemText = DrawScatterSpecificToolTips( strItemText,  b1.Value );

			string strText = LabelFormatter.replaceKeywords( this.Core.Environment, strItemText );

			SizeF dims = Platform.GetStringSizePixels( strText, chartTextAppearance.ChartTextFont);

			LabelStyle style = new LabelStyle();
			style.Font = chartTextAppearance.ChartTextFont;
			style.FontColor = chartTextAppearance.FontColor;
			style.VerticalAlign = chartTextAppearance.VerticalAlign;
			style.HorizontalAlign = chartTextAppearance.HorizontalAlign;
		
			// The text is anchored at the point's pixel position and aligned by the style.
			Text text = new Text( b1.point, strText, style );		

			scene.Add( text );
		}

		private string DrawScatterSpecificToolTips ( string toolTipFormatString, object vals )
		{
			// vals must be the two-element array stored on each DataPoint, with X first and Y
			// second.
			object[] valObjects = (object[])vals;

			// Env values for tooltips.
			ChartCore.Environment[ DefaultConstants.ENV_DATA_VALUE_X ] = valObjects[0];
			ChartCore.Environment[ DefaultConstants.ENV_DATA_VALUE_Y ] = valObjects[1];
			// The generic value keyword resolves to X. The format string comes back unchanged,
			// because the method's only effect is the environment writes.
			ChartCore.Environment[ DefaultConstants.ENV_DATA_VALUE ] = valObjects[0];

			return toolTipFormatString;
		}

		// Iterate ALL data chart with ScatterLineAppearance.GroupByColumn for seperationg some type of data
		// that is in one column
		/// <exclude />
		protected int CreateSeriesHashtable ( ScatterChartAppearance scatterApp )
		{
			// Both collections are cleared on each call so counts do not build up across fills.
			map.Clear();
			orderedKeys.Clear();
			for (int i = 0; i < data.GetRowCount(); i++)
			{
				// Casts data to IChartDataFilter, so grouping works only when the data implements
				// it.
				IChartDataFilter df = (IChartDataFilter) data;
				// Get to the raw unfiltered data.
				//
				IChartData rawData = df.GetRawData();
				// Use the groupby column instead of column headers as the groupby value.
				//
				string val = rawData.GetStringValue( i, scatterApp.GroupByColumn ).ToString();
				// Hashtables don't allow for using Nulls as keys. As a workaround will
				// use our own constant strings.
				//
				if ( val == null )
					val = "_null";
				else if ( val.Length == 0 )
					val = "_empty";

				// The first occurrence of a value adds a count of 1 and records its order, and
				// repeats increment the count. Rows "A", "B", "A" give A→2 and B→1 with order A,
				// B, and the method returns 2.
				if (map.ContainsKey(val))
					map[val] = ((int)map[val]) + 1;
				else
				{
					map.Add(val, (int)1);
					orderedKeys.Add(val);
				}

			}
			// The number of distinct values, which becomes the series count.
			return (map.Count);
		}

		// Get the symbol icon at the specified series from the current seriesIcon appearance object
		/// <exclude />
		public SymbolIcon GetSeriesSymbolIcon ( int seriesNumber, ScatterChartAppearance scatterApp )
		{
			// Are we to use different icon for each data series?
			if ( scatterApp.Icon == SymbolIcon.Automatic )
			{
				// Walks the icon range from the random start and wraps every symbolIconCount
				// series, so series t and series t + symbolIconCount share an icon.
				int startIcon = (int)randomStartIcon;
				startIcon = (startIcon + seriesNumber) % symbolIconCount;
				startIcon += (int)firstIcon;
				
				return (SymbolIcon)startIcon;
			}

			// A fixed icon is used for all series.
			return scatterApp.Icon;
		}


		// Get the character of the char at the specified series
		/// <exclude />
		public char GetSeriesCharacter ( int series, char character )
		{
			// The series index is added to the character code and the sum is cast back to ushort,
			// so 'A' with series 2 gives 'C'.
			ushort unicode = (ushort)(Convert.ToUInt16 ( character ) + Convert.ToUInt16 ( series ));
			char seriesChar = Convert.ToChar ( unicode );

			return seriesChar;
		}

		public int GetSeriesCount()
		{
			// Reflects the latest fill, and is 1 before any fill.
			return seriesCount;
		}

		public object GetSeriesLabel( int index )
		{
			// Null before any fill; index must be below the series count.
			return seriesLabels[index];
		}

		public object[] GetSeriesLabels()
		{
			// Returns the field's own array rather than a copy.
			return seriesLabels;
		}
	}
}
