/*
 * Draws a crosshair as one horizontal and one vertical line crossing at (hairx, hairy), each
 * spanning the layer's inner bounds, and adds both to the scene after the base layer's own
 * content.
 */
using System.Drawing;
using System.Windows.Forms;

using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Styles;



namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Summary description for CrossHairLayer.
	/// </summary>
	public class CrossHairLayer : ChartLayer 
	{
		/// <summary>
		/// Crosshair position, read on each FillSceneGraph call; set it before the scene is filled.
		/// </summary>
		public int hairx = 100;
		public int hairy = 100;

		public CrossHairLayer( IChartComponent component, ChartCore core ) : base(component, core)
		{
		}

		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);
			// Example: innerBounds X=10, width 200, hairy=100 gives a line from (10,100) to
			// (210,100).
			Infragistics.UltraChart.Core.Primitives.Line hLine = new Infragistics.UltraChart.Core.Primitives.Line( new Point( innerBounds.X, hairy), new Point (innerBounds.Right, hairy) );
			Infragistics.UltraChart.Core.Primitives.Line vLine = new Infragistics.UltraChart.Core.Primitives.Line( new Point( hairx, innerBounds.Y ), new Point( hairx, innerBounds.Bottom ) 	);
			// Both lines take this layer's Path value.
			hLine.Path = vLine.Path = Path;
			scene.Add(hLine);
			scene.Add(vLine);
		}

	}
}
