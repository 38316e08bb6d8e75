using System.Drawing;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;

namespace Infragistics.UltraChart.Core.Layers
{
    /// <summary>
    /// This is a <see cref="ILayer"/> implementation which is used to create ZeroAligned axis in charts.
    /// </summary>
    public class ZeroAlignAxesLayer : Layer
    {
        #region Constructor
        /// <summary>
		/// Constructor for the zero align axes layer. Simply calls the constructor for the base class.
		/// </summary>
        public ZeroAlignAxesLayer(IChartComponent component, ChartCore core)
            : base(component, core)
        { }
        #endregion

        #region FillSceneGraph
        /// <summary>
		/// FillSceneGraph method for this class.
		/// </summary>
		/// <param name="scene">The scene that needs to be filled.</param>
        public override void  FillSceneGraph(SceneGraph scene)
        {
            // Both axis appearances below are fetched but not used; only the data appearance
            // decides where the lines go.
            DataAppearance da = (DataAppearance)component.GetChartAppearance(ChartAppearanceTypes.Data);			

			// get axis appearance for X-axis
			AxisAppearance xAppearance = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.PrimaryXAxis);

			// get axis appearance for Y-axis
			AxisAppearance yAppearance = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.PrimaryYAxis);

			// The casts throw if the grid entries are not IAdvanceAxis.
			IAdvanceAxis ax = (IAdvanceAxis)Grid["X"];
			IAdvanceAxis ay = (IAdvanceAxis)Grid["Y"];

			object zeroX = null, zeroY = null;
			
			// With ZeroAligned off, the lines sit at each axis's window minimum instead of its
			// zero value.
			if ( da.ZeroAligned )
			{
				zeroX = ax.Zero;
				zeroY = ay.Zero;
			}
			else
			{
				zeroX = ax.WindowMinimum;
				zeroY = ay.WindowMinimum;
			}

			// draw a line at the 'zero' in x, but only if the axis has passed this 'zero' value
			if (ax.ItemVisible(zeroX))
			{
				int pixelX = (int) ax.Map(zeroX);
				// The vertical line runs across the Y axis's whole mapped range, so it spans the
				// plot at pixelX.
				Line li = new Line(new Point(pixelX, (int) ay.MapMinimum), new Point(pixelX, (int) ay.MapMaximum));
				li.drawColor = Color.Red;
				scene.Add(li);
			}

			// draw a line at the 'zero' in y, but only if the axis has passed this 'zero' value
			if (ay.ItemVisible(zeroY))
			{
				int pixelY = (int) ay.Map(zeroY);
				// The horizontal line runs across the X axis's whole mapped range at pixelY.
				Line li2 = new Line(new Point((int)ax.MapMinimum, pixelY), new Point((int)ax.MapMaximum, pixelY));
                
                li2.drawColor = Color.Red;
				scene.Add(li2);
			}
        }
        #endregion
    }
}
