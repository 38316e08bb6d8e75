using System;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources.Appearance;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Infragistics.UltraChart.Core.Layers
{
	// the drill down layer paints just the 'drill back' button in the top left
	// corner of the chart. This way we can dock the element at the corner (instead of the 
	// inner diagram edge which would be the normal case in that we would want to
	// dock it against the axes.)
	public class DrillLayer : ChartLayer
	{
		private Color drillBoxColor;
		private ContentAlignment drillBoxAlign;
		/// <summary>
		/// The button is always a fixed 10 by 10 box. None of the constructors change its size.
		/// </summary>
		private readonly int drillBoxWidth = 10;
		private readonly int drillBoxHeight = 10;

		public DrillLayer(IChartComponent component, 
						   Infragistics.UltraChart.Core.ChartCore core) : base(component, core)
		{
			// default...
			drillBoxColor = Color.Green;
			drillBoxAlign = ContentAlignment.TopLeft;
		}
		public DrillLayer(IChartComponent component, 
							Infragistics.UltraChart.Core.ChartCore core,
							Color itsColor
							) : base(component, core)
		{
			// default...
			drillBoxColor = itsColor;
			drillBoxAlign = ContentAlignment.TopLeft;
		}

		public DrillLayer(IChartComponent component, 
						   Infragistics.UltraChart.Core.ChartCore core,
		          Color itsColor,
						   ContentAlignment itsAlign
						    ) : base(component, core)
		{
			drillBoxColor = itsColor;
			drillBoxAlign = itsAlign;

			// The fields are set before this check. Because the constructor throws for any other
			// alignment, no instance with another alignment is ever created, so FillSceneGraph
			// always sees TopLeft.
			if (itsAlign != ContentAlignment.TopLeft)
				throw new NotSupportedException("Only ContentAlignment.TopLeft is supported by DrillLayer() constructor.");
		}

        public override ChartAppearance GetAppearance()
        {
            return component.GetChartAppearance(Resources.Appearance.ChartAppearanceTypes.DrillDowns);
        }

		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph (scene);
			DrillDownAppearance drillApp = GetAppearance() as DrillDownAppearance;            
            
			// The button is drawn only when a drill-down appearance exists, its depth is above
			// zero, and both ShowButton and Enabled are set. Otherwise the layer adds nothing
			// beyond the base scene.
			if (drillApp != null && drillApp.Depth>0 && drillApp.ShowButton && drillApp.Enabled)
			{
                Point panelTopLeft = Point.Empty;
                Box b1;

                // Only the top left placement of the "drill backwards to" box is supported, as
                // other placements would need a layout manager to find a spot that:
                // *doesn't interfere with the diagram
				// *doesn't interfere with the axis
				// *doesn't interfere with other "bordering" control elements like Summary areas
				switch (drillBoxAlign)
				{
					case ContentAlignment.TopLeft:
						// Anchoring to the outer bounds puts the button in the layer's own corner
						// rather than against the diagram edge.
						panelTopLeft = outerBounds.Location;
						break;
				}

				// Create our basic drillback primitive...
                b1 = new Box(panelTopLeft, drillBoxWidth, drillBoxHeight);
                b1.Path = "Drill.Prev"; 
				b1.fillColor = drillBoxColor;
                b1.Caps = PCaps.Begin | PCaps.Fill | PCaps.Outline;

				// Add it to the scene.
                scene.Add(b1);
			}
		}	
	}// end class DrillLayer
}
