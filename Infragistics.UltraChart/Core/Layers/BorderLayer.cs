namespace Infragistics.UltraChart.Core.Layers
{
	using System.Drawing;
	using Infragistics.UltraChart.Core;
	using Infragistics.UltraChart.Core.Primitives;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Shared.Styles;


	/// <summary>
	/// BorderLayer creates the Scene Graph of Elements (Frame, Rectangle) to associate with the UltraChart Control.
	/// </summary>
	/// <seealso cref="Layer">Layer</seealso>
	/// <seealso cref="SceneGraph">SceneGraph</seealso>
	/// <seealso cref="Box">Box</seealso>
	public class BorderLayer : Layer
	{

		private Color backgroundColor = DefaultConstants.D_TitleLayerBackgroundColor;
		private Color borderColor = Color.Navy;
		private Image backgroundImage = null;
		private ImageFitStyle image_fit_style = DefaultConstants.D_BackImageFitStyle;

		/// <summary>
		/// Returns the background color of the border.
		/// </summary>
		/// <returns>Border color as a Color value.</returns>
		public Color GetBackgroundColor() 
		{
			return this.backgroundColor;
		}
		/// <summary>
		/// Sets the background color of the border
		/// </summary>
		/// <param name="color">Background color to be used as the backdrop of the Border Layer.</param>
		public void SetBackgroundColor(Color color) 
		{
			this.backgroundColor = color;
		}
		/// <summary>
		/// Returns the color of the Border.
		/// </summary>
		/// <returns></returns>
		public Color GetBorderColor() 
		{
			return this.borderColor;
		}
		/// <summary>
		/// Sets the color of the border.
		/// </summary>
		/// <param name="color"></param>
		public void SetBorderColor(Color color)
		{
			this.borderColor = color;
		}
		/// <summary>
		/// Returns the Image that is used to name the backdrop.
		/// </summary>
		/// <returns></returns>
		public Image GetBackgroundImage()
		{
			return this.backgroundImage;
		}
		/// <summary>
		/// Sets the Background Image.
		/// </summary>
		/// <param name="backImage"></param>
		public void SetBackgroundImage(Image backImage)
		{
			this.backgroundImage = backImage;
		}

		/// <summary>
		/// Gets or sets the ImageFitStyle.
		/// </summary>
		public ImageFitStyle BackgroundImageStyle 
		{  
			get  { return this.image_fit_style;  }  

			set { this.image_fit_style = value; }  
		}

		/// <summary>
		/// Constructor for the BorderLayer class.
		/// </summary>
		/// <param name="component"></param>
		/// <param name="core"></param>
		public BorderLayer(IChartComponent component, ChartCore core ) : base (component, core)
		{
		}

		/// <summary>
		/// Gets the Appearance of the Layer Hierarchy. This Appearance could be used if required, to modify the look of the Chart.
		/// </summary>
		/// <returns></returns>
		public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.BorderAppearance);
		}

		/// <summary>
		/// Associates the Layer with a SceneGraph object that it is supposed to fill in.
		/// <para>
		/// If it is possible to use the Border Appearance as the means to fill in the Scene,
		/// the Layer uses that method. The BorderStyle is a convenient method of addng Border and Frame
		/// to the Chart.
		/// </para>
		/// </summary>
		/// <param name="scene"></param>
		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);
			
			int thickness;
			// The cast expects the BorderAppearance that GetAppearance returns for this layer. Any
			// other type throws here.
			BorderAppearance appearance = (BorderAppearance) GetAppearance();

			// Half the thickness goes on each side, so the stroke, centred on the box edge, stays
			// inside outerBounds. For a width of 100 and thickness 4, the box starts at X+2 and is
			// 96 wide. Integer division drops the half pixel for odd thicknesses.
			thickness = appearance.Thickness/2;
			int relativeThickness = appearance.Thickness;
			
			Box b1 = new Box( new Point(outerBounds.X + thickness, outerBounds.Y + thickness),
								outerBounds.Width - relativeThickness, outerBounds.Height - relativeThickness );

            // This fill stays only when a background image is set. Otherwise the else branch below
            // replaces it.
            b1.fillColor = this.backgroundColor;

			b1.drawColor = b1.PE.Stroke = appearance.Color;
			b1.PE.StrokeWidth = appearance.Thickness;
			b1.lineStyle = new LineStyle();
			b1.lineStyle.DrawStyle = appearance.DrawStyle;
			b1.Roundness = appearance.CornerRadius;
			b1.Path = this.Path;

			if ( appearance.Raised)
				b1.PE.FillGradientStyle = PaintElement.Raised;

			if ( this.backgroundImage != null )
			{
				b1.PE.ElementType = PaintElementType.Image;
				b1.PE.FillImage = this.backgroundImage;
				b1.PE.ImageFitStyle = this.BackgroundImageStyle;
				// Tiling with flips applies only when the fit style actually tiles the image.
				b1.PE.ImageWrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
			}
			else
			{
				// The colour counts as bright if any single channel is above 128. For example,
				// pure red (255,0,0) is bright.
				bool bright = this.backgroundColor.R > 128 || this.backgroundColor.G > 128 || this.backgroundColor.B > 128;

				// Raised borders shift the fill 40 steps away from the colour's brightness: bright
				// colours get darker and dark colours get lighter.
				if ( appearance.Raised )
				{
					if ( bright )
						b1.fillColor = MiscFunctions.BrightenColor( this.backgroundColor, -40 );
					else
						b1.fillColor = MiscFunctions.BrightenColor( this.backgroundColor, 40 );
				}
				else
					b1.fillColor = this.backgroundColor;

			}

			scene.Add(b1);
		}

	}
}
