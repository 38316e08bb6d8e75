using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Core.Primitives
{
	/// <summary>
	/// Primitive class is the smallest building block of the layer's scene graph.
	/// Primitive has a parent layer (who -owns- it) to obtain references to the chart
	/// coordinate systems and data.
	/// </summary>
	[Serializable()]
	public class Primitive 
	{
		#region Private data
		
		/// <summary>
		/// -1 means no data row or column is attached.
		/// </summary>
		private int row = -1;
		private int column = -1;
		private ILayer _Layer = null;
		private PaintElement _PE = null;
		private SkinElement _SE = null;

		private string _Path = null;
		private object _Value = null;

		/// <summary>
		/// Stays ColumnChart until the Chart setter or EnableTooltip changes it.
		/// </summary>
		private ChartType chartType = ChartType.ColumnChart;

		#endregion

		#region Data
		
			public double AccumulatedElementsValue = 0.0;

			public Color drawColor = Color.Black;

		#endregion
		
		#region Constructor
		/// <summary>
		/// Constructor for a simple primitive.
		/// </summary>
		public Primitive()
		{
			this._Layer = null;
			// Each primitive built here gets its own PaintElement, separate from DefaultPE.
			this.PE = new PaintElement();
		}

		/// <summary>
		/// Constructor for a primitive that takes a layer, and stores the row and column numbers
		/// to be used for data access.
		/// </summary>
		/// <param name="row">Row number of the data value</param>
		/// <param name="column">Column number of the data value</param>
		/// <param name="layerRef">Parent layer that contains this primitive</param>
		public Primitive(int row, int column, Infragistics.UltraChart.Core.Layers.ILayer layerRef)
		{
			// This constructor does not assign PE, so PE stays null until it is set.
			this.row = row;
			this.column = column;
			this._Layer = layerRef;
		}
		#endregion

		#region Static data

		/// <summary>
		/// One instance shared by every primitive. Changing it affects every user of DefaultPE.
		/// </summary>
		private static PaintElement defaultPE = new PaintElement(); 
		
		public static	PaintElement	DefaultPE
		{			
			get			
			{				
				return defaultPE;				
			}		
		}

		#endregion

		#region Properties

		
		/// <summary>
		/// For internal purposes- to specify the chart type.
		/// </summary>
		public virtual ChartType Chart
		{
			get
			{
				return this.chartType;
			}
			set
			{
				this.chartType = value;
			}
		}

		/// <summary>
		/// Layer that created this primitive
		/// </summary>
		public ILayer Layer
		{
			get
			{
				return this._Layer;
			}
			set
			{
				this._Layer = value;
			}
		}

		/// <summary>
		/// Paint Element containing parameters on how to draw
		/// this primitive (does not take software rendering into
		/// account)
		/// </summary>
		public PaintElement PE
		{
			get
			{
				return this._PE;
			}
			// Null is accepted as it is; nothing falls back to DefaultPE here.
			set 
			{
				this._PE = value;
			}
		}

		/// <summary>
		/// The entry in the skin element to use for rendering gfx
		/// and setting up a context for the rendering operations.
		/// This overrides PE.
		/// </summary>
		public SkinElement SE
		{
			get
			{
				return this._SE;
			}
			set
			{
				this._SE = value;
			}
		}

		/// <summary>
		/// The path of this primitive
		/// </summary>
		public string Path
		{
			get
			{
				return this._Path;
			}
			set
			{
				this._Path = value;
			}
		}

		/// <summary>
		/// Row number for the current value (if applicable, otherwise
		/// the field is not used)
		/// </summary>
		public int Row
		{
			get
			{
				return this.row;
			}
			set
			{
				this.row = value;
			}
		}

		/// <summary>
		/// Column number for the current value (if applicable, otherwise
		/// the field is not used)
		/// </summary>
		public int Column
		{
			get
			{
				return this.column;
			}
			set
			{
				this.column = value;
			}
		}

		/// <summary>
		/// Numeric value for the current row and column (if applicable,
		/// otherwise this field is not used)
		/// </summary>
		public object Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				this._Value = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// If this primitive contains a list of more primitives, this method is called
		/// to gain access to that list
		/// </summary>
		/// <returns></returns>
		public virtual System.Collections.IList GetPrimitives()
		{
			// Default implementation for simple primitives 
			// is to return null
			return null;
		}

		/// <summary>
		/// Simple hit test to determine if the cursor intersects with the primitive
		/// </summary>
		/// <param name="point">The poitn to hit test</param>
		/// <returns>Result of hit test</returns>
		public virtual bool HitTest(Point point)
		{
			// The base never reports a hit; shapes that take part in hit testing override this.
			return false;
		}

		/// <summary>
		/// Visualizes the concept of flags while on hover
		/// </summary>
		/// <param name="scene">The scene to draw the highlight on.</param>
		/// <param name="outlineColor">The outline color of the highlight.</param>
		/// <param name="fillColor">The fill color of the highlight.</param>
		public virtual void Highlight(SceneGraph scene, Color outlineColor, Color fillColor)
		{
			// Default implementation does nothing
		}

		/// <summary>
		/// Determines whether the point lies inside the rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to test against.</param>
		/// <param name="point">The point to test.</param>
		/// <returns>True if the point lies inside the rectangle.</returns>
		protected static bool InsideRectangle(Rectangle rect, Point point)
		{
			// The edges count as inside. Rectangle.Right is X + Width, so a rectangle of width 8
			// accepts 9 pixel columns.
			if (point.X >= rect.Left && point.Y >= rect.Top && point.X <= rect.Right && point.Y <= rect.Bottom)
				return true;

			return false;
		}

		#endregion
		
		#region Snap Enable/Disable - Caps
		/// <summary>
		/// Starts at None, so hit testing and tooltips are off until flags are set, for example
		/// through EnableTooltip.
		/// </summary>
		private PCaps caps = PCaps.None;

		/// <summary>
		/// Caps of the current primitive
		/// </summary>
		public PCaps Caps
		{
			get 
			{
				return this.caps;
			}
			set
			{
				this.caps = value;
			}
		}			

		#endregion
	}
}
