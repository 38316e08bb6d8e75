using System;
using System.Drawing;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// The 2D axis drawing: the plot area is what the visible axes leave of the grid's bounds; each
	/// axis is laid along one side of it and draws its line, labels and grid lines across it.
	/// </summary>
	public partial class TwoDGridLayer
	{
		private const int axisMargin = 5;

		private int GetAxisExtent(Axis axis)
		{
			AxisAppearance ap = axis == null ? null : axis.GetAppearance() as AxisAppearance;
			return ap != null && ap.Visible ? axis.GetExtent() : axisMargin;
		}

		protected override void CalculateInnerBounds()
		{
			int left = GetAxisExtent(y_axis);
			int right = GetAxisExtent(y2_axis);
			int bottom = GetAxisExtent(x_axis);
			int top = GetAxisExtent(x2_axis);
			innerBounds = new Rectangle(outerBounds.X + left, outerBounds.Y + top,
				Math.Max(1, outerBounds.Width - left - right), Math.Max(1, outerBounds.Height - top - bottom));
		}

		private void PlaceAxis(Axis axis, Point start, Point end, int spanStart, int spanEnd, double mapMin, double mapMax, bool offsetLabels)
		{
			axis.SetBounds(innerBounds);
			axis.startPoint = start;
			axis.endPoint = end;
			axis.axisLineStart = start;
			axis.axisLineEnd = end;
			axis.span_1 = spanStart;
			axis.span_2 = spanEnd;
			axis.MapMinimum = mapMin;
			axis.MapMaximum = mapMax;
			axis.mOffsetLabels = offsetLabels;
		}

		/// <summary>
		/// Draws the axes; the flags tell whether the horizontal and the vertical axes are drawn
		/// into this scene (a scrolling layout draws the scrolled axes into the scroll scene).
		/// </summary>
		public void FillSceneGraph(SceneGraph scene, bool fillHorizontal, bool fillVertical)
		{
			base.FillSceneGraph(scene);

			Axis[] axes = new Axis[] { x_axis, x2_axis, y_axis, y2_axis };
			if (chartType == ChartType.ColumnLineChart || chartType == ChartType.ScatterLineChart)
			{
				setMinMaxIntoMultipleTypeChart();
				setDataIntoColumnLineChart();
			}
			else
			{
				foreach (Axis axis in axes)
				{
					axis.SetData(data);
					axis.dataMin = data.GetDataMin();
					axis.dataMax = data.GetDataMax();
				}
			}

			bool stacked = IsToBeStacked();
			foreach (Axis axis in axes)
			{
				axis.stackIt = stacked;
				axis.stackStyle = stackStyle;
				// a stacked value axis spans the sums of the rows, from zero
				if (stacked && axis is NumericAxis)
				{
					bool positive = data.GetDataMin() >= 0;
					axis.Minimum = positive ? 0.0 : (double)ColumnLayer.getStackedMinNegativeSeries(data);
					axis.Maximum = positive ? (double)ColumnLayer.getStackedMaxSeries(data) : 0.0;
				}
			}
			setStripLineAttributes();

			Rectangle plot = innerBounds;
			PlaceAxis(x_axis, new Point(plot.Left, plot.Bottom), new Point(plot.Right, plot.Bottom), plot.Top, plot.Bottom, plot.Left, plot.Right, mOffsetLabelsX);
			PlaceAxis(x2_axis, new Point(plot.Left, plot.Top), new Point(plot.Right, plot.Top), plot.Top, plot.Bottom, plot.Left, plot.Right, mOffsetLabelsX);
			PlaceAxis(y_axis, new Point(plot.Left, plot.Top), new Point(plot.Left, plot.Bottom), plot.Left, plot.Right, plot.Bottom, plot.Top, mOffsetLabelsY);
			PlaceAxis(y2_axis, new Point(plot.Right, plot.Top), new Point(plot.Right, plot.Bottom), plot.Left, plot.Right, plot.Bottom, plot.Top, mOffsetLabelsY);

			// The chart layer sets the ranges of its axes while it lays out its data; lay it out
			// once into a scratch scene so that the axes are labelled with the ranges it plots with.
			ChartLayer chart = Core.GetChartLayer();
			if (chart != null && chart.Grid == Grid)
				chart.FillSceneGraph(new SceneGraph());

			// the vertical axes first: a horizontal category axis re-ranges Grid["Y"] as it lays out
			if (fillVertical)
			{
				y_axis.FillSceneGraph(scene);
				y2_axis.FillSceneGraph(scene);
			}
			if (fillHorizontal)
			{
				x_axis.FillSceneGraph(scene);
				x2_axis.FillSceneGraph(scene);
			}
		}
	}
}
