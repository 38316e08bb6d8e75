using System;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Layers
{
	public abstract partial class Layer
	{
		/// <summary>
		/// Creates a layer of the chart hosted by the component.
		/// </summary>
		public Layer(IChartComponent component, ChartCore core)
		{
			this.component = component;
			this.Core = core;
			this.grid = new Hashtable();
		}

		/// <summary>
		/// Works out the inner bounds from the outer bounds: the border's inside, the area left by
		/// the titles, the area beside the legend (whose own outer bounds become its strip); other
		/// layers use their whole bounds.
		/// </summary>
		protected virtual void CalculateInnerBounds()
		{
			innerBounds = outerBounds;

			if (this is BorderLayer)
			{
				BorderAppearance border = (BorderAppearance)GetAppearance();
				innerBounds.Inflate(-border.Thickness, -border.Thickness);
			}
			else if (this is TitleLayer)
			{
				TitlePanel[] panels = ((TitleLayer)this).titlePanels;
				int top = GetTitleExtent(panels[(int)TitleLocation.Top]);
				int left = GetTitleExtent(panels[(int)TitleLocation.Left]);
				int right = GetTitleExtent(panels[(int)TitleLocation.Right]);
				int bottom = GetTitleExtent(panels[(int)TitleLocation.Bottom]);
				innerBounds = new Rectangle(outerBounds.X + left, outerBounds.Y + top,
					Math.Max(0, outerBounds.Width - left - right), Math.Max(0, outerBounds.Height - top - bottom));
			}
			else if (this is LegendLayer)
			{
				LegendAppearance legend = (LegendAppearance)GetAppearance();
				Rectangle area = outerBounds;
				Rectangle strip = area;
				switch (legend.Location)
				{
					case LegendLocation.Left:
					case LegendLocation.Right:
						strip.Width = area.Width * legend.SpanPercentage / 100;
						if (legend.Location == LegendLocation.Right)
							strip.X = area.Right - strip.Width;
						innerBounds = new Rectangle(legend.Location == LegendLocation.Left ? strip.Right : area.X, area.Y, area.Width - strip.Width, area.Height);
						break;
					default:
						strip.Height = area.Height * legend.SpanPercentage / 100;
						if (legend.Location == LegendLocation.Bottom)
							strip.Y = area.Bottom - strip.Height;
						innerBounds = new Rectangle(area.X, legend.Location == LegendLocation.Top ? strip.Bottom : area.Y, area.Width, area.Height - strip.Height);
						break;
				}
				outerBounds = strip;
			}
		}

		private static int GetTitleExtent(TitlePanel panel)
		{
			// the title layer leaves a 5 pixel margin where a title is hidden
			return panel != null && panel.IsVisible() ? panel.GetExtent() : 5;
		}
	}
}
