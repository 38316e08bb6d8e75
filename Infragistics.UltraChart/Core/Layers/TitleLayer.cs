/*
 * Lays out and draws chart titles on the four sides. TitleLayer owns one TitlePanel per
 * TitleLocation, created in the constructor and indexed by the location's integer value. SetBounds
 * sizes the panels around the layer's outer bounds, and FillSceneGraph asks each visible panel to
 * add its text. Each TitlePanel reads the title appearance for its own side to decide its
 * visibility, thickness, text and font.
 */
#region Using directives

using System;
using System.Drawing;

using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;

#endregion Using directives

namespace Infragistics.UltraChart.Core.Layers
{
	public class TitleLayer : Layer
	{
		// Member variables
		#region Member variables

		int borderSize = 5;
		/// <summary>
		/// Indexed by (int)TitleLocation; all four entries are filled by CreateTitlePanels from the
		/// constructor.
		/// </summary>
		public TitlePanel[] titlePanels = new TitlePanel[4];

		#endregion Member variables

		// Constructors
		#region Constructors
		public TitleLayer(Resources.IChartComponent component, ChartCore core) :
			base(component, core) 
		{
			this.CreateTitlePanels();
		}		

		#endregion Constructors

		// Public properties
		#region Public properties

		public override string Path
		{
			get { return base.Path; }
			set 
			{ 
				// A path of P gives the panels P.Top, P.Left, P.Right and P.Bottom, so each side's
				// text can be told apart by path.
				base.Path = value;
				this.titlePanels[(int)TitleLocation.Top].Path = value + ".Top";
				this.titlePanels[(int)TitleLocation.Left].Path = value + ".Left";
				this.titlePanels[(int)TitleLocation.Right].Path = value + ".Right";
				this.titlePanels[(int)TitleLocation.Bottom].Path = value + ".Bottom";
			}
		}

		#endregion Public properties

		// Public methods
		#region Public methods

		public override void SetBounds(Rectangle bounds)
		{
			base.SetBounds(bounds);

			// Each side's thickness is the panel's Extent when visible, else the 5-pixel
			// borderSize; a hidden top or bottom still shortens the left and right panels by that
			// margin.
			int extentTop = 
				this.titlePanels[(int)TitleLocation.Top].IsVisible() ? 
					this.titlePanels[(int)TitleLocation.Top].GetExtent() : borderSize;

			int extentLeft = 
				this.titlePanels[(int)TitleLocation.Left].IsVisible() ?
					this.titlePanels[(int)TitleLocation.Left].GetExtent() : borderSize;

			int extentRight = 
				this.titlePanels[(int)TitleLocation.Right].IsVisible() ?
					this.titlePanels[(int)TitleLocation.Right].GetExtent() : borderSize;

			// Example: 400 × 300 bounds at the origin with a 30-pixel top title, hidden bottom and
			// 40-pixel left title give top (0, 0, 400, 30) and left (0, 30, 40, 265), the height
			// being 300 - (30 + 5). Bottom and right positions come from Height and Width.
			int extentBottom = 
				this.titlePanels[(int)TitleLocation.Bottom].IsVisible() ?
					this.titlePanels[(int)TitleLocation.Bottom].GetExtent() : borderSize;


			// Set the bottom title panel.
			if (this.titlePanels[(int)TitleLocation.Bottom].IsVisible())
				this.titlePanels[(int)TitleLocation.Bottom].SetBounds(this.outerBounds.X,
					this.outerBounds.Height - (extentBottom), this.outerBounds.Width,
					extentBottom);

			// Set the left axis title panel.
			if (this.titlePanels[(int)TitleLocation.Left].IsVisible())
				this.titlePanels[(int)TitleLocation.Left].SetBounds(this.outerBounds.X, extentTop, 
					extentLeft, this.outerBounds.Height - (extentTop + extentBottom));

			// Set the right axis title panel.
			if (this.titlePanels[(int)TitleLocation.Right].IsVisible())
				this.titlePanels[(int)TitleLocation.Right].SetBounds(this.outerBounds.Width - extentRight,
					extentTop, extentRight, this.outerBounds.Height - (extentTop + extentBottom));
						
			// Set the top title panel.
			if (this.titlePanels[(int)TitleLocation.Top].IsVisible())
				this.titlePanels[(int)TitleLocation.Top].SetBounds(this.outerBounds.X, this.outerBounds.Y,
					this.outerBounds.Width, extentTop);

		}

		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);

			// Panels add their text in the order top, left, right, bottom; hidden ones add
			// nothing.
			if (this.titlePanels[(int)TitleLocation.Top].IsVisible())
				this.titlePanels[(int)TitleLocation.Top].FillSceneGraph(scene);
			if (this.titlePanels[(int)TitleLocation.Left].IsVisible())
				this.titlePanels[(int)TitleLocation.Left].FillSceneGraph(scene);
			if (this.titlePanels[(int)TitleLocation.Right].IsVisible())
				this.titlePanels[(int)TitleLocation.Right].FillSceneGraph(scene);
			if (this.titlePanels[(int)TitleLocation.Bottom].IsVisible())
				this.titlePanels[(int)TitleLocation.Bottom].FillSceneGraph(scene);

		}

		#endregion Public methods

		// Privates
		#region Privates

		#region CreateTitlePanels

		private void CreateTitlePanels()
		{
			titlePanels[(int)TitleLocation.Top] = 
				new TitlePanel(this.component, this.Core, TitleLocation.Top);
			titlePanels[(int)TitleLocation.Left] = 
				new TitlePanel(this.component, this.Core, TitleLocation.Left);
			titlePanels[(int)TitleLocation.Right] = 
				new TitlePanel(this.component, this.Core, TitleLocation.Right);
			titlePanels[(int)TitleLocation.Bottom] = 
				new TitlePanel(this.component, this.Core, TitleLocation.Bottom);
		}

		#endregion CreateTitlePanels

		#endregion Privates

	} // TitleLayer

	/// <summary>
	/// One side's title; every query re-reads the appearance for that side, so appearance changes
	/// apply without rebuilding the panel.
	/// </summary>
	public class TitlePanel : Layer
	{
		private TitleLocation location;

		public TitlePanel(Infragistics.UltraChart.Resources.IChartComponent component, ChartCore core, TitleLocation location) :
			base(component, core)
		{
			this.location = location;
		}


		#region GetAppearance
		public override ChartAppearance GetAppearance()
		{
			switch (location)
			{
				case TitleLocation.Top :
					return
						component.GetChartAppearance(ChartAppearanceTypes.TitleTop);
				case TitleLocation.Left :
					return
						component.GetChartAppearance(ChartAppearanceTypes.TitleLeft);
				case TitleLocation.Right :
					return
						component.GetChartAppearance(ChartAppearanceTypes.TitleRight);
				case TitleLocation.Bottom :
					return
						component.GetChartAppearance(ChartAppearanceTypes.TitleBottom);
			}
			// Only the four sides have a title appearance.
			return null;
		}
		#endregion GetAppearance


		#region GetExtent
		public int GetExtent()
		{
			TitleAppearance ta = (TitleAppearance)this.GetAppearance();
			return ta.Extent;
		}
		#endregion GetExtent

		#region IsVisible
		public override bool IsVisible()
		{
			TitleAppearance ta = (TitleAppearance)this.GetAppearance();
			return ta.Visible;
		}
		#endregion IsVisible

		#region FillSceneGraph
		public override void FillSceneGraph(SceneGraph scene)
		{
			// Call the base class.
			base.FillSceneGraph(scene);

			TitleAppearance ta = (TitleAppearance)this.GetAppearance();
			if (ta.Visible)
			{
				// Marks the environment as rendering a title before the text's keywords are
				// replaced.
				this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.Title;

				string fmtString = LabelFormatter.replaceKeywords(this.Core.Environment, ta.Text);

				LabelStyle ls = new LabelStyle();
				ls.Font = ta.Font;
				ls.FontSizeBestFit = ta.FontSizeBestFit;
				ls.FontColor = ta.FontColor;
				ls.HorizontalAlign = ta.HorizontalAlign;
				ls.VerticalAlign = ta.VerticalAlign;
				ls.WrapText = ta.WrapText;

				// Point location for left and right vertical titles.
				Point he_ll = this.innerBounds.Location;
				// The anchor starts at the horizontal center of the inner bounds, on its top edge.
				he_ll.X += innerBounds.Width / 2;

				switch (location)
				{
					// Left and right titles both use VerticalLeftFacing; top and bottom are
					// horizontal.
					case TitleLocation.Left :
						ls.Orientation = TextOrientation.VerticalLeftFacing;
						break;
					case TitleLocation.Right :
						ls.Orientation = TextOrientation.VerticalLeftFacing;
						break;
					case TitleLocation.Top :
						ls.Orientation = TextOrientation.HorizontalOriented;
						break;
					case TitleLocation.Bottom :
						ls.Orientation = TextOrientation.HorizontalOriented;
						break;
				}
				
				if (location == TitleLocation.Left ||
					location == TitleLocation.Right) 
				{

					// For vertical titles HorizontalAlign runs along the panel's height: Near
					// keeps the anchor at the top, Center moves it down half the height, Far to
					// the bottom. E.g. inner bounds at y 30 with height 200 and Center give y 130.
					switch (ls.HorizontalAlign)
					{
						case StringAlignment.Center :
							he_ll.Y += innerBounds.Height / 2;
							break;
						case StringAlignment.Far :
							he_ll.Y += innerBounds.Height;
							break;
					}

					Text t= new Text(he_ll, fmtString, ls);
					t.Path = this.Path;
					scene.Add(t);
					
				} 
				else 
				{
					// Horizontal titles are laid out inside the whole inner rectangle, leaving
					// alignment to the label style.
					Text t = new Text(this.innerBounds, fmtString, ls);
					t.Path = this.Path;

					scene.Add(t);
				}			
			}
		}
		#endregion FillSceneGraph

	}
}
