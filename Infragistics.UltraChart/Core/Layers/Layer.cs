using System;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.ColorModel;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// A layer which represent a basic concept within a chart.  For example, chart type or Axis.
	/// </summary>
	public abstract partial class Layer : ILayer
	{
		private string _Path;
		protected IChartComponent component;
		protected ChartCore Core;

		/// <summary>
		/// Defines the 3d bounds within with the geometry will be lay
		/// </summary>
		internal Vector3D volume;
		/// <summary>
		/// true if the data is valid to do anything with
		/// </summary>
		protected bool dataIsValid;

		/// <summary>
		/// Contains the outer bounds of this layer
		/// </summary>
		protected Rectangle outerBounds = new Rectangle(1,1,1,1);

		/// <summary>
		/// Contains the inner bounds of this layer
		/// </summary>
		protected Rectangle innerBounds = new Rectangle(1,1,1,1);

		/// <summary>
		/// ChartData, if any, assigned to this layer
		/// </summary>
		protected IChartData data;

		/// <summary>
		/// Optional ChartData that may be assigned to this layer
		/// </summary>
		protected IChartData [] optionalDataArray;

		private bool visible =  false;

		/// <summary>
		/// The color model of the chart
		/// </summary>
		protected IColorModel colorModel;

		/// <summary>
		/// Specify the layer ID
		/// </summary>
		private string layerid;

		private Hashtable grid;

		public virtual void SetupDataFilter(DataAppearance dataApp)
		{
			if(!( data is IChartDataFilter))
				return;

			IChartDataFilter filter = (IChartDataFilter)data;
			filter.ResetColumnList();
			IChartData baseData = filter.GetRawData();
			int total = baseData.GetColumnCount();

			//loop trough and record our options
			bool hasLabel = false;
			for(int i = 0; i < total; i++)
			{
				//check row label first, even if it is not string
				if(data.GetUseRowLabels() && data.GetRowLabelsColumn() == i)
				{
					//label was chosen, perserve it
					baseData.SetRowLabelsColumn(i);
					baseData.SetUseRowLabels(true);
					hasLabel = true;
				}
				else if(baseData.IsColumnString(i))
				{
					//we found a string candidate, remember it if one has not already been chosen
					if(!hasLabel && !data.GetUseRowLabels())
					{
						baseData.SetRowLabelsColumn(i);
						baseData.SetUseRowLabels(true);
						hasLabel = true;
					}
				}
				else if(baseData.IsColumnDateTime(i) && !hasLabel)
				{
					//we found a dateTime candidate, remember it since none has been chosen yet
					baseData.SetRowLabelsColumn(i);
					baseData.SetUseRowLabels(true);
					hasLabel = true;
				}
				else if(baseData.IsColumnNumeric(i))
				{
					//we found a numeric candidate, remember it.
					if(dataApp.IsColumnExcluded(i))
						filter.IncludeColumn(i, false);
					else
						filter.IncludeColumn(i, true);
				}	
			}
		}

		public virtual void SetupDataFilter()
		{
			SetupDataFilter((DataAppearance)component.GetChartAppearance(ChartAppearanceTypes.Data));
		}

		public virtual string Path
		{
			get{return _Path;}
			set{_Path = value;}
		}
		/// <summary>
		/// Retrieve the appearance of the chart type
		/// </summary>
		/// <returns></returns>
		public virtual ChartAppearance GetAppearance()
		{			
			return null;
		}

		/// <summary>
		/// Returns geometry settings via the SceneGraph
		/// </summary>
		/// <param name="scene"></param>
		public virtual void FillSceneGraph(SceneGraph scene)
		{
			//nothing to fill in the base case
		}

		/// <summary>
		/// Validates the data for the particular layer.
		/// </summary>
		protected virtual void ValidateDataForChart()
		{
			if(data.GetColumnCount() < 1 || data.GetRowCount() < 1)
			{
				dataIsValid = false;
				return;
			}
			
			dataIsValid = true;
		}

		/// <summary>
		/// Assigns boundaries for the outer boundaries and calculates the inner boundaries.
		/// </summary>
		/// <param name="bounds">Rectangle that represents the desired outer boundary</param>
		public virtual void SetBounds(Rectangle bounds)
		{
			outerBounds = bounds;
			CalculateInnerBounds();
		}

		/// <summary>
		/// Assigns boundaries for the outer boundaries and calculates the inner boundaries.
		/// </summary>
		/// <param name="x">X-Coordinate of desired outer boundaries upper left point</param>
		/// <param name="y">Y-Coordinate of desired outer boundaries upper left point</param>
		/// <param name="width">Width of desired outer boundaries</param>
		/// <param name="height">Height of desired outer boundaries</param>
		public virtual void SetBounds(int x, int y, int width, int height)
		{
			SetBounds(new Rectangle(x, y, width, height));
		}

		/// <summary>
		/// Returns the outer boundaries of the Layer.
		/// </summary>
		/// <returns>Rectangle that represents the outer boundary points</returns>
		public virtual Rectangle GetOuterBounds()
		{
			return outerBounds;
		}

		/// <summary>
		/// Returns the inner boundaries of the Layer.
		/// </summary>
		/// <returns>Rectangle that represents the inner boundary points</returns>
		public Rectangle GetInnerBounds()
		{
			return innerBounds;
		}

		/// <summary>
		/// Retrieves the data associated with the Layer.
		/// </summary>
		/// <returns>ChartData used by the Layer</returns>
		public virtual IChartData GetData()
		{
			return data;
		}

		public virtual IChartData[] GetOptionalData()
		{
			return optionalDataArray;
		}

		/// <summary>
		/// Assigns a ChartData to the layer.
		/// </summary>
		/// <param name="data">ChartData to be used</param>
		public virtual void SetData(IChartData data)
		{
			this.data = data;					
		}

		/// <summary>
		/// Assigns an optional ChartData to the layer.
		/// </summary>
		/// <param name="data">ChartData to be used</param>
		public virtual void SetOptionalData(IChartData [] data)
		{				
			optionalDataArray = data;
		}

		/// <summary>
		/// Retrieves the message for when the datat is bad.
		/// </summary>
		/// <returns>String that contains the aproperiat message</returns>
		public virtual string GetDataInvalidMessage()
		{
			return SR.GetString("SR_11");
		}

		/// <summary>
		/// Determines whether the layer is currently visible.
		/// </summary>
		/// <returns></returns>
		public virtual bool IsVisible()
		{
			return visible;
		}

		/// <summary>
		/// Sets whether or not the Layer should be painted.
		/// </summary>
		/// <param name="visible">True if the layer is visible</param>
		public virtual void SetVisible(bool visible)
		{
			this.visible = visible;
		}

		#region Properties
		/// <summary>
		/// The is visible property used for the core code base.
		/// It has the same functionality of get/set IsVisbile, but faster to access with the properties then functions
		/// </summary>
		public virtual bool Visible
		{
			get{return visible;}
			set{ visible = value;}
		}

		/// <summary>
		/// The chart component property used for the core code base.
		/// It has the same functionality of SetChartComponent, but faster to access with the properties then functions
		/// </summary>
		public virtual IChartComponent ChartComponent
		{
			get{return component;}
			set{component = value;}
		}

		/// <summary>
		/// outer bounds use for the core code base.
		/// It has the same functionality of GetOuterBounds/SetBounds, but faster to access with the properties then functions
		/// </summary>
		public virtual System.Drawing.Rectangle OuterBound
		{
			get { return this.outerBounds; }
			set 
			{ 
				this.outerBounds = value;
				CalculateInnerBounds();
			}
		}

		/// <summary>
		/// chart data use for the core code base.
		/// It has the same functionality of GetData/SetData, but faster to access with the properties then functions
		/// </summary>
		public virtual IChartData ChartData
		{
			get { return data; }
			set { data = value; }
		}

		/// <summary>
		/// the chartCore use for the core code base.
		/// </summary>
		public virtual ChartCore ChartCore
		{
			get { return this.Core; }
			set {this.Core = value;}
		}

		/// <summary>
		/// get the color model of the chart core
		/// </summary>
		/// <returns>Color Model </returns>
		public virtual IColorModel ChartColorModel
		{
			get { return colorModel; }
			set	{ colorModel = value; }
		}

		/// <summary>
		/// the layerID use for the core code base.
		/// </summary>
		public virtual string LayerID
		{
			get { return layerid; }
			set {layerid = value;}
		}

		/// <summary>
		/// used to pull Axes off of layers for the core code base.
		/// </summary>
		public Hashtable Grid
		{
			get{return grid;}
			set{grid = value;}
		}
		#endregion //Properties
	}
}
