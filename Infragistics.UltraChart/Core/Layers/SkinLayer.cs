/*
 * When the color model is the skin model, copies the skin's paint elements onto primitive shapes
 * already in the scene, picking one element per shape by its row or column. FillSceneGraph checks
 * the model and reads the skin appearance, then FillSceneGraphPaintElement walks the scene and
 * replaces each eligible shape's PE in place, so only shapes added before this call are affected.
 */
namespace Infragistics.UltraChart.Core.Layers
{
	using System;
	using System.Drawing;

	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.UltraChart.Core.Primitives;

	/// <summary>
	/// Applies the skin's paint elements to the chart primitives.
	/// </summary>
	public class SkinLayer : Layer
	{
		/// <summary>
		/// SkinLayer
		/// </summary>
		public SkinLayer(IChartComponent component, ChartCore core) :
			base(component, core) { }


		/// <summary>
		/// FillSceneGraphShadow
		/// </summary>
		private SceneGraph FillSceneGraphShadow(SceneGraph scene)
		{
			SkinAppearance skinApp = (SkinAppearance)component.GetChartAppearance(ChartAppearanceTypes.Skin);
			ColorAppearance colorApp = (ColorAppearance)component.GetChartAppearance(ChartAppearanceTypes.Color);

			SceneGraph shadow = new SceneGraph();

			return shadow;
		}
	
		/// <summary>
		/// FillSceneGraph
		/// </summary>
		public override void FillSceneGraph(SceneGraph scene) 
		{
			ColorAppearance colorApp =	(ColorAppearance)component.GetChartAppearance(ChartAppearanceTypes.Color);
			// Any other color model leaves the scene untouched.
			if (colorApp.ModelStyle != ColorModels.SkinModel)
				return;

			SkinAppearance skinApp = (SkinAppearance)component.GetChartAppearance(ChartAppearanceTypes.Skin);
			
			FillSceneGraphPaintElement(scene, skinApp);
		}


		/// <summary>
		/// FillSceneGraphPaintElement
		/// </summary>
		private void FillSceneGraphPaintElement(SceneGraph scene, SkinAppearance skinApp) 
		{
			PaintElementCollection pes = skinApp.GetElements();
			// A null or empty element collection leaves every shape unchanged; the empty check
			// also keeps the modulo below from dividing by zero.
			if (pes == null)
				return;

			if (pes.Count < 1)
				return;

			if (scene != null && scene.Count > 0 && pes != null) 
			{
				PrimitiveShape ps ;
				foreach(Object o in scene)
				{
					if(!(o is PrimitiveShape))
						continue;

					ps = (PrimitiveShape)o;
					// Shapes whose path contains "ScrollBar" are skipped, as are shapes without
					// the Skin capability flag.
					if(ps.Path != null && ps.Path.IndexOf("ScrollBar") > -1)
						continue;

					if((ps.Caps & PCaps.Skin) == 0)
						continue;

					// Elements cycle by index: with 3 elements, row (or column) 4 gets element 4 %
					// 3 = 1. A negative index keeps the shape's current PE.
					if(skinApp.ApplyRowWise)
					{
						if(ps.Row >= 0)
							ps.PE = pes[ps.Row % pes.Count];
					}
					else
					{
						if(ps.Column >= 0)
							ps.PE = pes[ps.Column % pes.Count];
					}
				}
			}
		}
	
	}
}
