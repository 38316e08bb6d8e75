/*
 * Draws a heat map as a grid of colour-blended rectangles. FillSceneGraph maps rows to X and
 * columns to Y over the layer's bounds. For each pair of neighbouring rows and columns it reads
 * the four corner values, turns each into a colour by its place in the data range, and passes them
 * to PaintCell. PaintCell splits the cell into quadrants recursively, RenderQuality levels deep,
 * and adds a Box for each smallest quadrant. DrawText and putText place the appearance's chart
 * texts at the data points, writing each value into the shared chart environment so that the
 * format keywords resolve to it.
 */
namespace Infragistics.UltraChart.Core.Layers
{
	using System;
	using System.Drawing;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.UltraChart.Core.Primitives;
	using Infragistics.UltraChart.Core.Util;

	/// <summary>
	/// Uses the inherited data, colorModel, outerBounds and Grid, and expects Grid to hold advance
	/// axes under the keys X and Y.
	/// </summary>
	public class HeatMapLayer : ChartLayer
	{

		/// <summary>
		/// Names the corner of a cell that a text goes to; each corner uses the value at the same
		/// index of the array from getAllFourPointValues: top-left 0, top-right 1, bottom-left 2,
		/// bottom-right 3.
		/// </summary>
		internal enum TextPosition 
		{
			TOP_LEFT = 1,
			TOP_RIGHT = 2,
			BOTTOM_LEFT = 3,
			BOTTOM_RIGHT = 4,
		}


		public HeatMapLayer(IChartComponent component, ChartCore core) : base (component, core)
		{
			
		}

		// ========================================================================
		/// <summary>
		/// Paints a cell between each pair of neighbouring rows and columns, its corners coloured
		/// by their values, and writes the chart texts at the data points.
		/// </summary>
		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);
			HeatMapChartAppearance heatMapApp = (HeatMapChartAppearance)this.GetAppearance();
			int rows = data.GetRowCount();
			int cols = data.GetColumnCount();

			// Y's map minimum is the bottom edge, so higher column indices are drawn higher up.
			// With 5 rows, X maps 0..4 across outerBounds, so each cell takes a quarter of the
			// width.
			IAdvanceAxis X = (IAdvanceAxis)Grid["X"];
			IAdvanceAxis Y = (IAdvanceAxis)Grid["Y"];
			X.MapMinimum = outerBounds.Left;
			X.MapMaximum = outerBounds.Right;
			Y.MapMinimum = outerBounds.Bottom;
			Y.MapMaximum = outerBounds.Top;
			X.Minimum = 0;
			X.Maximum = rows - 1;
			Y.Minimum = 0;
			Y.Maximum = cols - 1;

			// Both ends of the colour ramp are read from the colour model once, before the loops.
			// GetAltitudeColor then places every value between them.
			Color low = colorModel.getFillColor(0, 0, 0.0);
			Color high = colorModel.getFillColor(rows - 1, cols - 1, data.GetDataMax());
			// Cell (i, j) spans rows i to i+1 and columns j-1 to j, which gives (rows-1)*(cols-1)
			// cells.
			for (int i = 0; i < rows - 1; i++) {
				for (int j = 1; j < cols; j++) {
					int left = (int)X.Map(i), right = (int)X.Map(i + 1);
					// Column j is the upper edge of the cell because Y grows upward, so bottom
					// minus top is the cell height.
					int top = (int)Y.Map(j), bottom = (int)Y.Map(j - 1);
					Rectangle cell = new Rectangle(left, top, right - left, bottom - top);
					object[] vals = getAllFourPointValues(i, j);
					PaintCell(scene, cell, GetAltitudeColor(low, high, (double)vals[0]), GetAltitudeColor(low, high, (double)vals[1]),
						GetAltitudeColor(low, high, (double)vals[2]), GetAltitudeColor(low, high, (double)vals[3]), heatMapApp.RenderQuality, i, j, X, Y);

					// Every cell labels its top-left point. The last column of cells (i == rows-2)
					// also labels its right edge, the first row (j == 1) labels its bottom edge,
					// and the cell meeting both also labels its bottom-right corner, so each data
					// point is labelled by one cell. For example, with 3 rows and 3 columns, point
					// (2,0) is labelled only by cell (1,1), as BOTTOM_RIGHT.
					DrawText(scene, cell, TextPosition.TOP_LEFT, vals, i, j, heatMapApp);
					if (i == rows - 2)
						DrawText(scene, cell, TextPosition.TOP_RIGHT, vals, i + 1, j, heatMapApp);
					if (j == 1)
						DrawText(scene, cell, TextPosition.BOTTOM_LEFT, vals, i, j - 1, heatMapApp);
					if (i == rows - 2 && j == 1)
						DrawText(scene, cell, TextPosition.BOTTOM_RIGHT, vals, i + 1, j - 1, heatMapApp);
				}
			}
		}

		// ========================================================================
		public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.HEATMAP);
		}

		// ========================================================================



		// ========================================================================
		private object[] getAllFourPointValues(int row, int col) {
			// The order matches the cell corners as FillSceneGraph lays them out: this row and the
			// next at column col, then both at col-1. Callers must keep row+1 and col-1 in range.
			object[] vals = new object[4];
			vals[0] = data.GetValue(row, col);
			vals[1] = data.GetValue(row + 1, col);
			vals[2] = data.GetValue(row, col - 1);
			vals[3] = data.GetValue(row + 1, col - 1);

			return vals;
		}
       

		/// <summary>
		/// Subsets sets the recursion depth. Each level splits the rectangle into four quadrants,
		/// and at 1 or below each quadrant becomes one Box, so 2 gives 16 boxes per cell and 3
		/// gives 64. i and j tag every box with its cell.
		/// </summary>
		protected void PaintCell(SceneGraph scene, System.Drawing.Rectangle cell,
			System.Drawing.Color topLeftColor, System.Drawing.Color topRightColor,
			System.Drawing.Color bottomLeftColor, System.Drawing.Color bottomRightColor,
			int subsets, int i, int j, IAdvanceAxis X, IAdvanceAxis Y)
		{
			// Calculate the center blended colors
			Color topCenterColor = ScaleColor(topLeftColor, bottomRightColor);
			// These are diagonal averages, and the centre colour averages the two, which comes to
			// roughly the mean of all four corners. Integer division truncates at each step.
			Color bottomCenterColor = ScaleColor(bottomLeftColor, topRightColor);
			Color centerCenterColor = ScaleColor(topCenterColor, bottomCenterColor);

			// Calculate the left, right, top, and bottom center color
			Color topHorizontalCenterColor = ScaleColor(topLeftColor, topRightColor);
			Color leftVerticalCenterColor = ScaleColor(topLeftColor, bottomLeftColor);
			Color rightVerticalCenterColor = ScaleColor(topRightColor, bottomRightColor);
			Color bottomHorizontalCenterColor = ScaleColor(bottomLeftColor, bottomRightColor);

			// Half sizes round up, so for an odd width of 7 both halves are 4 wide and the right
			// quadrant reaches Left + 8.
			int maxWidth = (int)(cell.Width / 2.0 + 0.5);
			int maxHeight = (int)(cell.Height / 2.0 + 0.5);

			Rectangle topLeft = new Rectangle(cell.Left, cell.Top, maxWidth, maxHeight);
			Rectangle topRight = new Rectangle(cell.Left + maxWidth, cell.Top, maxWidth, maxHeight);
			Rectangle bottomLeft = new Rectangle(cell.Left, cell.Top + maxHeight, maxWidth, maxHeight);
			Rectangle bottomRight = new Rectangle(cell.Left + maxWidth, cell.Top + maxHeight, maxWidth, maxHeight);

			// Each recursive call passes the quadrant's own corners, which are the outer corner,
			// the two adjacent edge midpoints and the centre, so colours meet evenly along
			// quadrant edges.
			if (subsets > 1) {
				PaintCell(scene, topLeft, topLeftColor, topHorizontalCenterColor, leftVerticalCenterColor, centerCenterColor, subsets - 1, i, j, X, Y);
			} else {
				Box topLeftCell = new Box(topLeft);
				Color topLeftTopColor = ScaleColor(topLeftColor, centerCenterColor);
				Color topLeftBottomColor = ScaleColor(topHorizontalCenterColor, leftVerticalCenterColor);
				// Averaging the corner-to-centre blend with the blend of the two edge midpoints
				// gives about the mean of the quadrant's four corner colours.
				topLeftCell.fillColor = ScaleColor(topLeftTopColor, topLeftBottomColor);
				// A transparent outline means no line is drawn between neighbouring boxes.
				topLeftCell.drawColor = Color.Transparent;
				topLeftCell.Row = i;
				topLeftCell.Column = j;
				topLeftCell.Caps = PCaps.HitTest | PCaps.Skin;
				topLeftCell.Chart = ChartCore.ChartType;
				topLeftCell.Layer = this;
				// Each box gets a new array holding the cell's four corner values.
				topLeftCell.Value = getAllFourPointValues(i, j);
				topLeftCell.Path = Path;

				scene.Add(topLeftCell);
			}
						
			if (subsets > 1) {
				PaintCell(scene, topRight, topHorizontalCenterColor, topRightColor, centerCenterColor, rightVerticalCenterColor, subsets - 1, i, j, X, Y);
			} else {
				Box topRightCell = new Box(topRight);
				Color topRightTopColor = ScaleColor(topRightColor, centerCenterColor);
				Color topRightBottomColor = ScaleColor(topHorizontalCenterColor, rightVerticalCenterColor);
				topRightCell.fillColor = ScaleColor(topRightTopColor, topRightBottomColor);
				topRightCell.drawColor = Color.Transparent;
				topRightCell.Row = i;
				topRightCell.Column = j;
				topRightCell.Caps = PCaps.HitTest | PCaps.Skin;
				topRightCell.Chart = ChartCore.ChartType;
				topRightCell.Layer = this;
				topRightCell.Value = getAllFourPointValues(i, j);
				topRightCell.Path = Path;
				
				scene.Add(topRightCell);
			}
				 
				
			if (subsets > 1) {
				PaintCell(scene, bottomLeft, leftVerticalCenterColor, centerCenterColor, bottomLeftColor, bottomHorizontalCenterColor, subsets - 1, i, j, X, Y);
			} else {
				Box bottomLeftCell = new Box(bottomLeft);
				Color bottomLeftTopColor = ScaleColor(bottomLeftColor, centerCenterColor);
				Color bottomLeftBottomColor = ScaleColor(bottomHorizontalCenterColor, leftVerticalCenterColor);
				bottomLeftCell.fillColor = ScaleColor(bottomLeftTopColor, bottomLeftBottomColor);
				bottomLeftCell.drawColor = Color.Transparent;
				bottomLeftCell.Row = i;
				bottomLeftCell.Column = j;
				bottomLeftCell.Caps = PCaps.HitTest | PCaps.Skin;
				bottomLeftCell.Chart = ChartCore.ChartType;
				bottomLeftCell.Layer = this;
				bottomLeftCell.Value = getAllFourPointValues(i, j);
				bottomLeftCell.Path = Path;
				
				scene.Add(bottomLeftCell);
			}

			if (subsets > 1) {
				PaintCell(scene, bottomRight, centerCenterColor, rightVerticalCenterColor, bottomHorizontalCenterColor, bottomRightColor, subsets - 1, i, j, X, Y);
			} else {
				Box bottomRightCell = new Box(bottomRight);
				Color bottomRightTopColor = ScaleColor(bottomRightColor, centerCenterColor);
				Color bottomRightBottomColor = ScaleColor(bottomHorizontalCenterColor, rightVerticalCenterColor);
				bottomRightCell.fillColor = ScaleColor(bottomRightTopColor, bottomRightBottomColor);
				bottomRightCell.drawColor = Color.Transparent;
				bottomRightCell.Row = i;
				bottomRightCell.Column = j;
				bottomRightCell.Caps = PCaps.HitTest | PCaps.Skin;
				bottomRightCell.Chart = ChartCore.ChartType;
				bottomRightCell.Layer = this;
				bottomRightCell.Value = getAllFourPointValues(i, j);
				bottomRightCell.Path = Path;
				
				scene.Add(bottomRightCell);
			}
				
		}
		// ========================================================================



		// ========================================================================
		void DrawText(SceneGraph scene, Rectangle rect, TextPosition textPosition, object[] vals, int row, int column, HeatMapChartAppearance heatMapApp)
		{
			//create text
			Point topLeft = new Point(rect.X, rect.Y);
			Point topRight = new Point(rect.X + rect.Width, rect.Y);
			Point bottomLeft = new Point(rect.X, rect.Y + rect.Height);
			Point bottomRight = new Point(rect.X + rect.Width, rect.Y + rect.Height);

			Text t = null;
			// see if we need to display the data value
			if (textPosition == TextPosition.TOP_LEFT) {
				for(int i=0; i<heatMapApp.ChartText.Count; i++) {
					if(heatMapApp.ChartText[i].Match(row,column) && heatMapApp.ChartText[i].Visible) {
						this.putText(topLeft, scene, heatMapApp.ChartText[i], vals[0]);
					}
				}
			} else if (textPosition == TextPosition.TOP_RIGHT) {
				for(int i=0; i<heatMapApp.ChartText.Count; i++) {
					if(heatMapApp.ChartText[i].Match(row,column) && heatMapApp.ChartText[i].Visible) {
						this.putText(topRight, scene, heatMapApp.ChartText[i], vals[1]);
					}
				}
			} else if (textPosition == TextPosition.BOTTOM_LEFT) {
				for(int i=0; i<heatMapApp.ChartText.Count; i++) {
					if(heatMapApp.ChartText[i].Match(row,column) && heatMapApp.ChartText[i].Visible) {
						this.putText(bottomLeft, scene, heatMapApp.ChartText[i], vals[2]);
					}
				}
			} else if (textPosition == TextPosition.BOTTOM_RIGHT) {
				for(int i=0; i<heatMapApp.ChartText.Count; i++) {
					if(heatMapApp.ChartText[i].Match(row,column) && heatMapApp.ChartText[i].Visible) {
						this.putText(bottomRight, scene, heatMapApp.ChartText[i], vals[3]);
					}
				}
			}

			if(t != null) {
				scene.Add(t);
			}
		}
		// ========================================================================


		// ========================================================================
		private void putText(Point b1, SceneGraph scene, ChartTextAppearance chartTextAppearance, Object val)
		{
			string itemFormatString = chartTextAppearance.ItemFormatString;
			// The value must be in the environment before replaceKeywords runs. It stays there
			// after the call.
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = val;
			string mainText = LabelFormatter.replaceKeywords(this.Core.Environment, itemFormatString);

			LabelStyle ls = new LabelStyle();
			ls.Font = chartTextAppearance.ChartTextFont;
			ls.FontColor = chartTextAppearance.FontColor;
			ls.VerticalAlign = chartTextAppearance.VerticalAlign;
			ls.HorizontalAlign = chartTextAppearance.HorizontalAlign;
   
			Point p = new Point(b1.X, b1.Y);
			Text t = new Text(p, mainText, ls);
			scene.Add(t);
		}

		// ========================================================================
		protected Color GetAltitudeColor(Color startColor, Color endColor, double val)
		{
			// Equal ends give a ramp of a single colour.
			if (startColor.Equals(endColor)) {
				return startColor;
			}

			// The step count is the whole-number Euclidean distance between the colours in RGB
			// space; black to pure red gives 255.
			int totalSteps = (int)Math.Floor(System.Math.Sqrt(((endColor.R - startColor.R) * (endColor.R - startColor.R)) + 
				((endColor.G - startColor.G) * (endColor.G - startColor.G)) + ((endColor.B - startColor.B) * (endColor.B - startColor.B))));
			if (totalSteps == 0) {
				return startColor;
			}

			// The value's place in the data range, from 0 at the minimum to 1 at the maximum. Flat
			// data gives 0, so every point gets startColor.
			double colorWeight = (data.GetDataMax() == data.GetDataMin()) ? 0.0 : (val - data.GetDataMin()) / (data.GetDataMax() - data.GetDataMin());

			int step = (int)(totalSteps * colorWeight);

			// For example, black to red with the value halfway gives step = (int)(255 * 0.5) = 127
			// and red = 0 + 127 * 255 / 255 = 127. Values outside the data range can push a
			// channel past 0..255, which the clamping below handles.
			int red = (startColor.R + (step * (endColor.R - startColor.R)) / totalSteps);
			int green = (startColor.G + (step * (endColor.G - startColor.G)) / totalSteps);
			int blue = (startColor.B + (step * (endColor.B - startColor.B)) / totalSteps);

			red = (red > 255) ? 255 : red;
			green = (green > 255) ? 255 : green;
			blue = (blue > 255) ? 255 : blue;

			red = (red < 0) ? 0 : red;
			green = (green < 0) ? 0 : green;
			blue = (blue < 0) ? 0 : blue;

			// Alpha is carried over from startColor.
			Color newColor = Color.FromArgb(startColor.A, red, green, blue);

			return newColor;
		}
		// ========================================================================

		// ========================================================================
		protected Color ScaleColor(Color startColor, Color endColor)
		{
			// Each channel is an integer average that truncates, so 255 and 0 give 127. Alpha
			// comes only from startColor.
			Color newColor = Color.FromArgb(startColor.A, ((startColor.R + endColor.R) / 2), ((startColor.G + endColor.G) / 2), ((startColor.B + endColor.B) / 2));
			return newColor;
		}
		// ========================================================================

		public override string GetDataInvalidMessage()
		{
			return SR.GetString("SR_13");
		}


		protected override void ValidateDataForChart()
		{
			// A cell needs two neighbouring rows and two neighbouring columns, so smaller data is
			// marked invalid.
			if ((data.GetColumnCount() < 2) || (data.GetRowCount() < 2)) {
				dataIsValid = false;
				return;
			}
			dataIsValid = true;
		}

		/// <summary>
		/// Adds the box, then adds a text at the box's centre showing the box's Value for each
		/// visible ChartText that matches the box's row and column.
		/// </summary>
		private void AddToScene(SceneGraph scene, Infragistics.UltraChart.Core.Primitives.Box b) {
			scene.Add(b);

			HeatMapChartAppearance heatMapApp = (HeatMapChartAppearance)this.GetAppearance();
			for(int i=0; i<heatMapApp.ChartText.Count; i++) {
				if(heatMapApp.ChartText[i].Match(b.Row, b.Column) && heatMapApp.ChartText[i].Visible) {
					// creat a point and call putText
					Point p = new Point(b.rect.X + b.rect.Width / 2, b.rect.Y + b.rect.Height / 2);
					this.putText(p, scene, heatMapApp.ChartText[i], b.Value);
				}
			}
		}
	}
}
