using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Util;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core;

namespace Infragistics.UltraChart.Core.Layers
{
	public class GridLayer : Layer
	{
		//Buffer zone for axes
		public const int gridBufferZone			= 00;

		/// <summary>
		///  The X Axis
		/// </summary>
		protected	Axis x_axis;

		/// <summary>
		///  The X2 Axis
		/// </summary>
		protected	Axis x2_axis;

		/// <summary>
		///  The Y Axis
		/// </summary>
		protected	Axis y_axis;

		/// <summary>
		///  The Y2 Axis
		/// </summary>
		protected	Axis y2_axis;
        protected	ChartType chartType;
		public bool mOffsetLabelsX = false;
		public bool mOffsetLabelsY = false;
		public bool zeroAlign = true;

		/// <summary>
		/// Returns associated X axis
		/// </summary>
		public Axis	X
		{
			get
			{
				return x_axis;
			}
			set
			{
				x_axis = value;
			}
		}

		/// <summary>
		/// Returns associated Y axis
		/// </summary>
		public Axis	Y
		{
			get
			{
				return y_axis;
			}
			set
			{
				y_axis = value;
			}
		}

		/// <summary>
		/// Returns associated Y2 axis
		/// </summary>
		public Axis	Y2
		{
			get
			{
				return y2_axis;
			}
			set
			{
				y2_axis = value;
			}
		}

		/// <summary>
		/// Returns associated X2 axis
		/// </summary>
		public Axis	X2
		{
			get
			{
				return x2_axis;
			}
			set
			{
				x2_axis = value;
			}
		}

		public GridLayer(IChartComponent component, Infragistics.UltraChart.Core.ChartCore core) : base(component, core)
		{
			
		}

		public override void SetBounds(Rectangle bounds)
		{
			// Rectangle is a value type, so this inflates only the local copy. With gridBufferZone
			// at zero, the bounds pass through unchanged. A value n would grow the width and
			// height by 2n: for example, 5 turns a 100 by 50 rectangle at (10,10) into 110 by 60
			// at (5,5).
			bounds.Inflate(GridLayer.gridBufferZone, GridLayer.gridBufferZone);
			base.SetBounds(bounds);
		}
		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph (scene);
		}


		/// <summary>
		/// This only records the type. Overrides can add further behaviour.
		/// </summary>
		public virtual void SetChartType(ChartType type)	
		{
			chartType = type;
		}
	}
}
