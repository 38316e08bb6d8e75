/*
 * Hosts a chart engine in a Windows Forms control. A ChartCore turns the appearance objects and
 * bound data into a scene graph, one ChartRender draws that graph into a cached bitmap, and a
 * second renderer paints the highlight and crosshair on top in the Paint handler. Each property
 * setter swaps in an appearance object and calls IChartComponent.Invalidate with a cache level,
 * and that level decides whether the next Paint rebuilds the scene graph or only redraws cached
 * output. Mouse, wheel, key and double-click input is folded into the DFAState bit field and run
 * through processState, which hit-tests primitives, derives item-level signals and sends them to
 * tooltips, highlights, the crosshair, drill-down, scroll and scale handlers and the public
 * events. Printing, clipboard copy and image export reuse the same draw-and-render sequence.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using Infragistics.Win.UltraWinChart.WinChartHelper;
using Infragistics.Win.UltraWinChart.WinChartHelper.Shared;
using System.Reflection;
using ChartCore = Infragistics.UltraChart.Core.ChartCore;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Render;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Data;
using System.IO;
using Infragistics.UltraChart.Shared.Exceptions;
using System.Security.Permissions;
using Infragistics.UltraChart.Resources.Editor;
using Color = System.Drawing.Color;
using PersistenceMode = System.Web.UI.PersistenceMode;
using PersistenceModeAttribute = System.Web.UI.PersistenceModeAttribute;
using System.Xml;
using System.Text.RegularExpressions;

namespace Infragistics.Win.UltraWinChart
{
	/// <summary>
	/// This control enables a user to interactively view charting data, manipulate datasets,
	/// and more importantly scale and scroll.
	/// </summary>

	[UltraWinChartLicense("UltraWinChart")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[DefaultProperty("ChartType")]
	[DefaultEvent("ChartDataClicked")]
	[ToolboxBitmap(typeof(Infragistics.Win.UltraWinChart.UltraChart))]
	[Designer("Infragistics.UltraChart.Design.UltraWinChartDesigner,Infragistics.UltraChart.v4.3.Design, Version=4.3.20043.1142, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]	
	// To enable catching design record
	[DesignerSerializer(typeof(UltraChartCodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	[Browsable(true)]	
	public class UltraChart : System.Windows.Forms.UserControl, IChartComponent, ISupportInitialize, IUltraLicensedComponent
	{		
		#region Data Members

		/// <summary>
		/// When false, OnMouseDown raises the MouseDown event without calling the base handler,
		/// which would focus the control. OnMouseEnter and OnMouseLeave then attach and detach key
		/// and wheel handlers on the top-level control, so Ctrl-driven 3D input and wheel scrolling
		/// still reach the chart while the pointer is over it.
		/// </summary>
		bool _AcceptsFocus = true;

		/// <summary>
		/// Backs IChartComponent.ChartType. The constructor points it at GetChartTypePreCore while
		/// the appearance objects are built, because chartCore does not exist yet, and switches it
		/// to GetChartTypePostCore once the core is created.
		/// </summary>
		private ChartTypeAccessor getChartType = null;
		/// <summary>
		/// Granted by LicenseManager.Validate in the constructor, returned by
		/// IUltraLicensedComponent.License and released in Dispose.
		/// </summary>
		private UltraLicense license = null;
		private bool typeChanged = false;
		/// <summary>
		/// Local copy of the chart type, written together with chartCore.ChartType in
		/// ChartTypeSetting. Paint's crosshair test and UpdateComponentDesigner read this field
		/// rather than the core.
		/// </summary>
		private ChartType	   chartType = ChartType.ColumnChart;
		/// <summary>
		/// Set in OnLoad. Until then, chart type changes do not rebuild the designer's list of
		/// hidden properties.
		/// </summary>
		private bool ultraChartReady = false;
		/// <summary>
		/// Names of properties to hide for the current chart type. UpdateComponentDesigner rebuilds
		/// it and IChartComponent.GetComponentInfo hands it out.
		/// </summary>
		private ArrayList	  propsToRemove = new ArrayList();
		/// <summary>
		/// True between BeginInit and EndInit, and IChartComponent.Invalidate returns at once while
		/// it is set. It is a plain flag rather than a counter, so a single EndInit clears it
		/// however many BeginInit calls came before.
		/// </summary>
		private bool _ChartInitilizing = false;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Indexed by (int)TitleLocation, one entry per side. CreateAppearanceObjects fills all
		/// four, and each Title property reads or replaces one slot.
		/// </summary>
		private TitleAppearance[]		titleAppearance = new TitleAppearance[4];
		/// <summary>
		/// Indexed by (int)ChartType and sized to the number of enum values. Slots that
		/// CreateAppearanceObjects does not assign stay null.
		/// </summary>
		private ChartTypeAppearance[]	chartTypeAppearance = new ChartTypeAppearance[Enum.GetValues(typeof(ChartType)).Length];
		
		/// <summary>
		/// Calls TerminateEventSignal again and again while a primitive with the Repeater
		/// capability stays pressed. processState arms it and OnMouseUp stops it.
		/// </summary>
		private Repeater RepeatMouseDown = null;

		/// <summary>
		/// Hint table built by SetupCustomTooltips; it pairs the item-enter signal with scroll and
		/// scale path patterns.
		/// </summary>
		private InteractionElement[] CustomTooltips = null;

		/// <summary>
		/// Pattern table that TerminateEventSignal scans in order; SetupInteractions builds it.
		/// Each entry pairs a signal mask and a path regular expression with a handler.
		/// </summary>
		private InteractionElement[] Interactions = null;
		/// <summary>
		/// Paint element with a yellow fill, created in SetupInteractions.
		/// </summary>
		private PaintElement HilightPE = null;
		/// <summary>
		/// Overlay scene graph for the 2D data-point highlight. ShowHilight fills it, HideHilight
		/// clears it, and every Paint draws it over the chart image.
		/// </summary>
		private SceneGraph HilightSceneGraph = new SceneGraph();
		/// <summary>
		/// World transform set on the 3D device before every render. It is the identity by default,
		/// and ChartTypeSetting squeezes one axis to a quarter for the two stacked bar chart types.
		/// </summary>
		private Matrix3D stackXform = new Matrix3D();
		/// <summary>
		/// The 3D shape currently drawn in highlight colors. Its own colors are held in
		/// oldFillColor and oldDrawColor so the next ShowHilight can put them back.
		/// </summary>
		private PrimitiveShape OldHitPrimitive = null;

		/// <summary>
		/// Layer ordering supplied by the user through UserLayerIndex. It stays null until a
		/// non-null array is assigned.
		/// </summary>
		private string[] userLayerIndex = null;

		/// <summary>
		/// Event arguments slot for the last item the pointer was over.
		/// </summary>
		private ChartDataEventArgs chartDataEventArgsForLastItemOver = null;
		
		// EVENT DEFINITIONS
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public event Infragistics.UltraChart.Shared.Events.InvalidDataEventHandler invalidData;

		#endregion Data Members
		#region background
		
		/// <summary>
		/// Builds the scene graph and owns the layers, the size and the chart type. Every render
		/// path in this control calls DrawChart on it and passes its SceneGraph to renderCS.
		/// </summary>
		ChartCore						 chartCore = null;
		/// <summary>
		/// Layer references fetched from the core in the constructor. chartLayer is fetched again
		/// whenever the chart type changes.
		/// </summary>
		Infragistics.UltraChart.Core.Layers.ChartLayer     chartLayer = null;
		Infragistics.UltraChart.Core.Layers.TitleLayer	   titleLayer = null;
		Infragistics.UltraChart.Core.Layers.BorderLayer	   borderLayer = null;
		/// <summary>
		/// Supplies the 2D highlight geometry through FillSceneGraph and the inner bounds that
		/// HitTest uses to reject data items outside the plotting area.
		/// </summary>
		Infragistics.UltraChart.Core.Layers.AdornmentLayer adornmentLayer = null;
		/// <summary>
		/// Built by this control rather than taken from the core. Paint fills a new scene graph
		/// from it on every paint that shows the crosshair, and PositionsCrossHair moves its hair
		/// point.
		/// </summary>
		CrossHairLayer					 crossHair = null;
		DrillLayer						drillLayer = null;

		// appearance objects
		BorderAppearance				borderAppearance = null;
		/// <summary>
		/// Appearance objects created in CreateAppearanceObjects and replaced through the public
		/// properties; each is bound back to this control.
		/// </summary>
		LegendAppearance				legendAppearance = null;
		ChartGridAppearance					 gridAppearance = null;
		ColorAppearance					 colorAppearance = null;
		DataAppearance					dataAppearance = null;
		WinTooltipAppearance			tooltipAppearance = null;
		View3DAppearance				view3dAppearance = null;
		StackAppearance					stackAppearance = null;
		DrillDownAppearance				drillDownAppearance = null;

		// Render Canvas
		ChartRender renderCS = null;
		/// <summary>
		/// renderCS above renders the chart into its cached chartImage. This second renderer draws
		/// overlay scene graphs straight onto a Graphics, and OnLoad also hands it to the tooltip
		/// window as its renderer.
		/// </summary>
		ChartRender renderCSForAdornments = null;

		/// <summary>
		/// Builds the tooltip scene graph, text and outer bounds for a primitive in ProcessTooltip.
		/// </summary>
		TooltipLayer	ttplayer = null;

		// Hilight
		Color oldFillColor			= Color.Empty;
		/// <summary>
		/// Together with oldFillColor above, holds the colors saved from the shape highlighted in
		/// 3D.
		/// </summary>
		Color oldDrawColor			= Color.Empty;

		/// <summary>
		/// Tooltip window, created in OnLoad. While it is null, ProcessTooltip does nothing.
		/// </summary>
		IGWinTooltip tooltip = null;

		private int case0 = 0;
		/// <summary>
		/// Last level passed to IChartComponent.Invalidate. Paint reads it to choose between
		/// re-rendering the existing scene graph, rebuilding it, or reusing the cached image.
		/// </summary>
		Infragistics.UltraChart.Shared.Styles.CacheLevel cacheLevel;

		/// <summary>
		/// Backing flag for EnableCrossHair.
		/// </summary>
		bool crosshair = false;

		// Hit testing and 3D manipulation state
		Primitive OldPrimitive = null;
		/// <summary>
		/// Result of the most recent hit test in processState. OldPrimitive above is the primitive
		/// the pointer was last over, and a leave signal is sent to it when the hit changes.
		/// </summary>
		Primitive PrimitiveUnderConsideration = null;
		/// <summary>
		/// Pointer position from the previous Ctrl+move or Ctrl+press, used as the origin of the
		/// next 3D rotation step.
		/// </summary>
		int prevx = 0;
		int prevy = 0;
		/// <summary>
		/// Running X rotation, Y rotation and scale for Ctrl-driven 3D manipulation. They are
		/// seeded from view3dAppearance in CreateAppearanceObjects and again on each Ctrl+press,
		/// then written back to it.
		/// </summary>
		float xtheta = 0;
		float ytheta = 0;
		float scale = 0;

		#endregion
		#region construction

		/// <summary>
		/// Bit field of the Signal constants. The raw input handlers OR in one bit, and
		/// processState derives item-level bits from hit tests and then clears the transient bits.
		/// SignalControlKey and SignalItemPressed are not in processState's clear list, so they
		/// carry over from one input event to the next.
		/// </summary>
		internal int DFAState = 0;
		/// <summary>
		/// All item-level signals, 32 through 4096, summing to 8160. A state holding any of them
		/// reaches TerminateEventSignal, except press plus move and press plus up; those are
		/// intermediate states that the switch in processState resolves.
		/// </summary>
		private int ValidEndSignalMask = 32 | 64 | 128 | 256 | 512 | 1024 | 2048 | 4096;
		/// <summary>
		/// Move, item enter, item leave and item released update the tooltip.
		/// </summary>
		private int ValidTooltipSignalMask = 2 | 32 | 64 | 2048;
		/// <summary>
		/// Only item click and double-click raise the public click events.
		/// </summary>
		private int ValidEventSignalMask = 1024 | 4096;
		/// <summary>
		/// Any pointer move repositions the crosshair.
		/// </summary>
		private int ValidXhairSignalMask = 2;

		private System.Collections.Stack prevDrilledChartType = new System.Collections.Stack();
		private System.Collections.Stack prevDrillChartData = new System.Collections.Stack();
		private System.Collections.Stack prevDrillDownAppearance = new System.Collections.Stack();
		private System.Collections.Stack prevDrillDownAppearanceElements = new System.Collections.Stack();

		/// <summary>
		/// Stored by ScrollerDrag on a press. The item-leave branch of processState looks up data
		/// at this point before falling back to OldPrimitive.
		/// </summary>
		internal int lastX = 0;
		internal int lastY = 0;

		/// <summary>
		/// Created once in the constructor so that AttachFocusEvents can attach and later detach
		/// the very same delegate instances on the top-level control.
		/// </summary>
		KeyEventHandler ParentKeyDownHandler = null;
		KeyEventHandler ParentKeyUpHandler = null;
		MouseEventHandler ParentMouseWheelHandler = null;
		
		/// <summary>
		/// The order matters. The appearance objects exist before ChartCore is built with this
		/// control, getChartType switches to the core only after the core exists, and the layers
		/// come from the core before the interactions, the repeater and the tooltip layer are set
		/// up.
		/// </summary>
		public UltraChart()
		{
			ParentKeyDownHandler = new KeyEventHandler( Parent_OnKeyDown );
			ParentKeyUpHandler = new KeyEventHandler( Parent_OnKeyUp );
			ParentMouseWheelHandler = new MouseEventHandler( Parent_OnMouseWheel );

			// LicenseManager.Validate throws a LicenseException when no valid license can be
			// granted, so construction fails without one.
			license = (UltraLicense)LicenseManager.Validate( typeof(UltraChart), this );
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Default Option
			getChartType = new ChartTypeAccessor(GetChartTypePreCore);
			// Built before the core, while getChartType still reads the local chartType field.
			CreateAppearanceObjects();
			// Setup ChartCore
			chartCore = new ChartCore(this);
			getChartType = new ChartTypeAccessor(GetChartTypePostCore);
			// The core starts at the control's current size, and UltraWinChart_SizeChanged keeps
			// the two in step afterwards.
			chartCore.SetSize(Width, Height);

			// Environment entries stored on the core before any drawing takes place.
			chartCore.Environment["WIN_VERSION"] = "5.0";
			string mode = "";
			mode += "RELEASE ";
			mode += "GAC_ABLE ";
			chartCore.Environment["VERSION_TYPE"] = mode;

			// Get CRender Object
			renderCS = new ChartRender(this);
			// renderCS draws the chart and renderCSForAdornments draws overlays, so an overlay
			// repaint never disturbs the cached chart image.
			renderCSForAdornments = new ChartRender(this);
			// Add Layers
			chartLayer = chartCore.GetChartLayer();
			titleLayer = chartCore.GetTitleLayer();
			borderLayer = chartCore.GetBorderLayer();
			adornmentLayer  = chartCore.GetAdornmentLayer();
			drillLayer		= chartCore.GetDrillLayer();
			// The crosshair layer gets this control and a null second argument.
			crossHair		= new CrossHairLayer(this, null);

			// Opaque stops Windows Forms from erasing the background, since Paint always draws a
			// full chart image. ResizeRedraw repaints on every resize.
			SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, false);

			// The IChartComponent.Invalidate call that follows takes the default branch and sets
			// chartCore.Dirty, so the first Paint builds the scene graph.
			new ChartDemoData();
			( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );

			// The interaction table and the repeater must exist before any mouse input reaches
			// processState, which uses both.
			this.SetupInteractions();
			this.SetupRepeater();

			// The tooltip layer keeps a reference to the chart core rather than to the chart.
			this.ttplayer = new TooltipLayer(this, this.chartCore);

			// Y axis labels default to horizontal text
			this.Axis.Y.Labels.Orientation = TextOrientation.HorizontalLeftToRight;

			// Start from the identity transform; ChartTypeSetting rescales it for the stacked bar
			// types.
			this.stackXform.unit();
		}

		#region AcceptsFocus

		/// <summary>
		/// Read by OnMouseDown, OnMouseEnter and OnMouseLeave; see _AcceptsFocus.
		/// </summary>
		public bool AcceptsFocus
		{
			get
			{
				return _AcceptsFocus;
			}
			set
			{
				_AcceptsFocus = value;
			}
		}

		/// <summary>
		/// Serialized only when the value differs from the default true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAcceptsFocus()
		{
			return !this.AcceptsFocus;
		}

		/// <summary>
		/// Restores the default, under which the control takes focus on mouse-down.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAcceptsFocus()
		{
			this.AcceptsFocus = true;
		}
		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// Opens a batch of changes. IChartComponent.Invalidate ignores calls until EndInit.
		/// </summary>
		public void BeginInit()
		{
			this._ChartInitilizing = true;
		}

		/// <summary>
		/// Calls the base Invalidate rather than IChartComponent.Invalidate, so the repaint uses
		/// whatever cacheLevel and chartCore.Dirty were left from before the batch; invalidations
		/// requested inside the batch were dropped.
		/// </summary>
		public void EndInit()
		{
			this._ChartInitilizing = false;
			base.Invalidate();
		}
		#endregion

		/// <summary>
		/// Used only during construction, before chartCore exists.
		/// </summary>
		private ChartType GetChartTypePreCore()
		{
			return chartType;
		}

		/// <summary>
		/// Once the core exists, the core's chart type is the one reported.
		/// </summary>
		private ChartType GetChartTypePostCore()
		{
			return chartCore.ChartType;
		}

		/// <summary>
		/// Parameters gets three slots because the repeater calls TerminateEventSignal with a
		/// Primitive, an InteractionEvent and MouseEventArgs. processState fills the slots when it
		/// arms the repeater, and Repeating starts out false.
		/// </summary>
		private void SetupRepeater()
		{
			RepeatMouseDown = new Repeater();
			RepeatMouseDown.DelayClass = new ExpDecay();
			RepeatMouseDown.Repeating = false;
			RepeatMouseDown.Parameters = new object[3];
			RepeatMouseDown.Function = new RepeaterHandler( TerminateEventSignal );
		}

		/// <summary>
		/// Called from OnMouseUp after the release has been processed.
		/// </summary>
		private void StopRepeating()
		{
			RepeatMouseDown.Repeating = false;
		}
		
		/// <summary>
		/// Does nothing unless Tooltips.HighlightDataPoint is set. In 3D it recolors the hit shape
		/// in place and restores the previous one; in 2D it rebuilds the overlay scene graph and
		/// repaints only the adornments.
		/// </summary>
		void ShowHilight( Primitive p, int signal, MouseEventArgs e )
		{
			if (tooltipAppearance.HighlightDataPoint )
			{
				if (chartCore.Is3D)
				{
					// In 3D the hit is cast straight to PrimitiveShape, so 3D hit tests must
					// return shapes.
					PrimitiveShape shape = (PrimitiveShape)p;
					// Put back the colors of the shape highlighted last, including the face colors
					// for IFGOFF shapes, before saving the new shape's colors.
					if (OldHitPrimitive != null)
					{
						OldHitPrimitive.fillColor = oldFillColor;
						OldHitPrimitive.drawColor = oldDrawColor;
						if (OldHitPrimitive is IFGOFF)
						{
							IFGOFF ogf = (IFGOFF)OldHitPrimitive;
							foreach (Face face in ogf.face)
								face.color = oldFillColor;
						}
					}
					// Save this shape's colors, then apply the highlight fill and outline from the
					// tooltip appearance.
					oldFillColor = shape.fillColor;
					oldDrawColor = shape.drawColor;
					shape.fillColor = Tooltips.HighlightFillColor;
					shape.drawColor = Tooltips.HighlightOutlineColor;
					if (shape is IFGOFF)
					{
						IFGOFF  ogf = (IFGOFF)shape;
						// Each face of an IFGOFF shape is recolored as well. oldFillColor is
						// overwritten by every face's color, so after the loop it holds the last
						// face's color, which the restore above later writes back to all faces.
						foreach (Face face in ogf.face)
						{
							oldFillColor = face.color;
							face.color = this.Tooltips.HighlightFillColor;
						}
					}
					// A shape tied to a data cell, with row and column both other than -1,
					// triggers a CachedBitmap repaint. Paint then re-renders the existing scene
					// graph, which now carries the new colors, without rebuilding it.
					if (shape.Row != -1 && shape.Column != -1)
					{
						( this as IChartComponent ).Invalidate(CacheLevel.CachedBitmap);
					}
					
					if (OldHitPrimitive!=null && shape == null)
					{
						( this as IChartComponent ).Invalidate(CacheLevel.CachedBitmap);	
					}
					// Remember this shape so the next call can restore it.
					OldHitPrimitive = shape;
				}
				else
				{
					// In 2D the highlight is a separate overlay built by the adornment layer, so
					// only the adornments need redrawing.
					this.adornmentLayer.FillSceneGraph(this.tooltipAppearance, this.HilightSceneGraph, p);
					( this as IChartComponent ).Invalidate(CacheLevel.CachedBitmapWithAdornments);
				}
			}		
		}
		/// <summary>
		/// Clears only the 2D overlay. Colors applied to a 3D shape stay until the next ShowHilight
		/// restores them.
		/// </summary>
		void HideHilight()
		{
			HilightSceneGraph.Clear();
			( this as IChartComponent ).Invalidate(CacheLevel.CachedBitmapWithAdornments);		
		}
		#endregion
		#region Private Utility Methods
		/// <summary>
		/// The test is strict, so points on the edges count as outside. For a rectangle at X=10
		/// with width 100, x=10 and x=110 are both outside and x=11 is inside.
		/// </summary>
		bool IsInsideRect(int x, int y, Rectangle rect)
		{
			return (x>rect.X && y>rect.Y && x<rect.Right && y<rect.Bottom);
		}
		/// <summary>
		/// Builds every default appearance object with this control as its owner, then seeds the 3D
		/// manipulation state from the view appearance.
		/// </summary>
		void CreateAppearanceObjects()
		{
			this.borderAppearance = new BorderAppearance(this);
			this.stackAppearance = new StackAppearance(this);
			this.gridAppearance = new ChartGridAppearance(this);
			this.legendAppearance = new LegendAppearance(this);
			this.colorAppearance = new ColorAppearance(this);
			this.view3dAppearance = new View3DAppearance(this);
			// Each side gets its own text orientation: horizontal for top and bottom, and vertical
			// in opposite directions for left and right.
			this.titleAppearance[(int)TitleLocation.Top] = new TitleAppearance(this, TitleLocation.Top, TextOrientation.HorizontalLeftToRight);
			this.titleAppearance[(int)TitleLocation.Left] = new TitleAppearance(this, TitleLocation.Left, TextOrientation.VerticalLeftToRight);
			this.titleAppearance[(int)TitleLocation.Right] = new TitleAppearance(this, TitleLocation.Right, TextOrientation.VerticalRightToLeft);
			this.titleAppearance[(int)TitleLocation.Bottom] = new TitleAppearance(this, TitleLocation.Bottom, TextOrientation.HorizontalLeftToRight);
		
			this.dataAppearance = new DataAppearance(this);
			
			this.tooltipAppearance = new WinTooltipAppearance(this);
			
			// The 3D line and heat map types get objects of the same classes as their 2D
			// counterparts, but as separate instances.
			this.chartTypeAppearance[(int)ChartType.LineChart] = new LineChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.ScatterChart] = new ScatterChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.BarChart] = new BarChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.ColumnChart] = new ColumnChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.BubbleChart] = new BubbleChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.AreaChart] = new AreaChartAppearance(this);
			// Heatmap
			this.chartTypeAppearance[(int)ChartType.HeatMapChart] = new HeatMapChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.HeatMapChart3D] = new HeatMapChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.ColumnLineChart] = new ColumnLineChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.ScatterLineChart] = new ScatterLineAppearance(this);
			this.chartTypeAppearance[(int)ChartType.ColumnChart3D] = new ColumnChart3DAppearance(this);
			this.chartTypeAppearance[(int)ChartType.LineChart3D] = new LineChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.BarChart3D] = new BarChart3DAppearance(this);
			this.chartTypeAppearance[(int)ChartType.PieChart] = new PieChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.RadarChart] = new RadarChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.DoughnutChart] = new DoughnutChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.SplineChart] = new SplineChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.SplineAreaChart] = new SplineAreaChartAppearance(this);
			this.chartTypeAppearance[(int)ChartType.CandleChart] = new CandleChartAppearance(this);
			this.chartTypeAppearance[11] = new LineChartAppearance(this);

			this.drillDownAppearance = new DrillDownAppearance(this);
			// Drill-down notifications from the appearance object are re-raised as this control's
			// DrilledDown event.
			this.drillDownAppearance.DrilledDown += (sender, e) => OnDrilledDown(e);
			// Starting values for Ctrl-driven rotation and scaling in processState.
			xtheta = this.view3dAppearance.XRotation;
			ytheta = this.view3dAppearance.YRotation;
			scale = this.view3dAppearance.Scale;
		}

		#endregion
		#region Dispose
		/// <summary>
		/// The components and the license are released only when disposing is true. The repeater,
		/// both renderers, the core and the tooltip window are disposed on either path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (null != license)
				{
					license.Dispose();
					license = null;
				}
			}

			this.propsToRemove.Clear();
			if( RepeatMouseDown != null )
				RepeatMouseDown.Dispose();
			if (renderCS != null) renderCS.Dispose();
			if (renderCSForAdornments != null) renderCSForAdornments.Dispose();

			// Dispose of charcore
			if (chartCore != null)
				chartCore.Dispose();
			if(tooltip!=null )
				tooltip.Dispose();

			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// UltraWinChart
			//  
			this.Resize += new System.EventHandler(this.UltraWinChart_SizeChanged);
			this.SizeChanged += new System.EventHandler(this.UltraWinChart_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.UltraWinChart_Paint);
		}

		/// <summary>
		/// Also the size that ResetSize restores.
		/// </summary>
		protected override Size DefaultSize 
		{
			get
			{
				return DefaultConstants.D_ChartSize;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSize()
		{
			this.Size = DefaultConstants.D_ChartSize;
		}
		#endregion
		#region Design Time Visible Properties
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_3"),
		]
        public string EmptyChartText
        {
			get
			{
				// Text the core shows before DataBind has run; it is stored on chartCore rather
				// than in this control.
				return chartCore.DataBindNotCalledMessage;
			}
			set
			{
				// Null is stored as an empty string, so the core never receives null.
				if (value == null)
					value = "";
				
				chartCore.DataBindNotCalledMessage = value;
				( this as IChartComponent ).Invalidate(CacheLevel.OnlyChartBaseComponents);
			}
        }
		/// <summary>
		/// Restores the resource text that ShouldSerializeEmptyChartText compares against. Unlike
		/// the setter, it does not invalidate.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetEmptyChartText()
		{
			chartCore.DataBindNotCalledMessage = SR.GetString("SR_31");
		}
        
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeEmptyChartText()
        {
            // Serialized only when the text differs from the resource default.
            return (chartCore.DataBindNotCalledMessage != SR.GetString("SR_31"));
        }
		#endregion

		#region IUltraLicensedComponent Members

		/// <summary>
		/// The license granted in the constructor, or null after Dispose.
		/// </summary>
		UltraLicense IUltraLicensedComponent.License
		{
			get			
			{
				return license;
			}
		}

		#endregion		

		#region About

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		LocalizedCategory("SR_1"),
		DesignOnly(true),
		LocalizedDescription("SR_32"),
		EditorBrowsable(EditorBrowsableState.Never),
		ParenthesizePropertyName(true),
		Editor(typeof(AboutDialogEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public object About
		{
			// Always null; the property exists so the designer can open its About editor.
			get
			{
				return null;
			}
		}
		#endregion

		#region Data

		#region DrillDownAppearance

		[
		Browsable(false),
		LocalizedDescription("SR_42"),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		LocalizedCategory("SR_1"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Always)
		]
		public DrillDownAppearance Drill
		{
			// Hidden from the property grid and not serialized, but usable from code.
			get
			{
				return this.drillDownAppearance;
			}
		}
		
		/// <summary>
		/// Paint handler. It binds data lazily, brings the cached chart image up to date as
		/// cacheLevel and chartCore.Dirty require, and then draws the image, the highlight overlay
		/// and the crosshair in that order.
		/// </summary>
		private void UltraWinChart_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Data is bound lazily: if DataBind has not been called but the data appearance has
			// changed, binding happens here before drawing.
			if (!dataAppearance.GetDataBindCalled() && dataAppearance.IsDirty())
				dataAppearance.DataBind();				
			
			// The renderer's back color follows the parent's and is refreshed on every paint.
			if (Parent != null)
				renderCS.BackColor = Parent.BackColor;
			
			Graphics g = e.Graphics;

			// CachedBitmap re-renders the existing scene graph without calling DrawChart.
			// ShowHilight relies on this after recoloring 3D shapes in place.
			if (cacheLevel == CacheLevel.CachedBitmap)
			{
				renderCS.device3d.WorldTransform = this.stackXform;
				renderCS.RenderChart(chartCore.SceneGraph, Width, Height);
			}
			else if (chartCore.Dirty)
			{
				// A dirty core, flagged by the default branch of IChartComponent.Invalidate, gets
				// a freshly drawn scene graph. When neither case applies, as with the
				// adornment-only cache levels, chartImage from the last render is reused
				// unchanged.
				chartCore.SceneGraph.Clear();
				chartCore.DrawChart();
				renderCS.device3d.WorldTransform = this.stackXform;
				renderCS.RenderChart(chartCore.SceneGraph, Width, Height);
			}
			// Overlays are drawn after the image, so highlights and the crosshair never become
			// part of the cached bitmap.
			g.DrawImage(renderCS.chartImage, 0, 0);
			renderCSForAdornments.RenderSceneGraph(HilightSceneGraph, g);
			
			// The crosshair is drawn only for 2D charts other than pie, radar and doughnut. The
			// type test uses the local chartType field.
			if (EnableCrossHair && !chartCore.Is3D && chartType != ChartType.PieChart && chartType != ChartType.RadarChart && chartType != ChartType.DoughnutChart)
			{
				SceneGraph xsg = null;
				// A new scene graph is built each paint from the crosshair layer sized to the
				// whole control.
				xsg = new SceneGraph();
				crossHair.SetBounds(0, 0, Width, Height);
				crossHair.FillSceneGraph(xsg);
				renderCSForAdornments.RenderSceneGraph(xsg, g);
			}
		}	
		#endregion

		#region Printing

		/// <summary>
		/// Prints the Chart directly to the printer.
		/// </summary>
		/// <param name="printer">The specified printer. The default printer is used when no printer is supplied (null).</param>
		/// <param name="page">The settings to be used while printing the chart. The default page is used when no settings are supplied (null).</param>
		public void PrintChart(PrinterSettings printer, PageSettings page)
		{
			// Create a new PrintDocument
			try
			{
				// Null arguments keep the new document's default printer and page settings.
				PrintDocument doc = new PrintDocument();
                
				if (printer != null)
					doc.PrinterSettings = printer;
				if (page != null)
					doc.DefaultPageSettings = page;

				// Chart_PrintPage does the drawing, and Print runs it synchronously.
				doc.PrintPage += new PrintPageEventHandler(this.Chart_PrintPage);
				doc.Print();
			}
			catch (Exception e)
			{
				// Print errors are shown in a message box rather than passed to the caller.
				System.Windows.Forms.MessageBox.Show(e.Message);
			}
		}

		public PrintDocument PrintDocument
		{
			get
			{
				// Each read builds a new document with the page handler attached, ready for the
				// caller to print or preview.
				PrintDocument doc = new PrintDocument();

				doc.PrintPage += new PrintPageEventHandler(this.Chart_PrintPage);
				return doc;
			}
		}

		/// <summary>
		/// Prints the Chart directly to the printer.
		/// </summary>
		public void PrintChart()
		{
			// Uses the default printer and page settings.
			this.PrintChart(null, null);
		}

		/// <summary>
		/// Redraws the chart at the page's margin size directly into the printer Graphics, then
		/// sets the core back to the control's size.
		/// </summary>
		private void Chart_PrintPage(object sender, PrintPageEventArgs ev)
		{
			Graphics g = ev.Graphics;

			Size size = this.Size;
			int width = ev.MarginBounds.Width;
			int height = ev.MarginBounds.Height;

			// The core is resized before DrawChart so the layout fits the margins rather than the
			// control.
			chartCore.SetSize(width, height);
			chartCore.DrawChart();

			renderCS.device3d.WorldTransform = this.stackXform;
			renderCS.RenderChart(chartCore.SceneGraph, width, height, g);

			// Restores the size saved before printing.
			chartCore.SetSize(size.Width, size.Height);

			// The whole chart fits on one page.
			ev.HasMorePages = false;
		}

		/// <summary>
		/// Copies the chart image into the clipboard. 
		/// </summary>
		public void CopyToClipboard()
		{
			// Draws and renders the chart at the control's current size, then places the bitmap on
			// the clipboard. Passing true keeps the data there after the application exits.
			Bitmap bitmap = null;

			chartCore.DrawChart();

			renderCS.device3d.WorldTransform = this.stackXform;
			renderCS.RenderChart(chartCore.SceneGraph, Width, Height);

			try 
			{				
				bitmap = renderCS.GetImage();
			}
			catch (Exception e) 
			{
				throw e;
			}
			Clipboard.SetDataObject(bitmap, true);
		}
		#endregion

		/// <summary>
		/// Wired to both Resize and SizeChanged in InitializeComponent. Each call resizes the core
		/// and forces a full rebuild on the next Paint.
		/// </summary>
		private void UltraWinChart_SizeChanged(object sender, System.EventArgs e)
		{
			chartCore.SetSize(Width, Height);
			( this as IChartComponent ).Invalidate(CacheLevel.OnlyChartBaseComponents);
		}

		#endregion
		#region Control Property / Method / Event Overrides

		#region Font
		/// <summary>
		/// These overrides keep the base behavior; the attributes only hide the members from the
		/// property grid and IntelliSense.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new bool CausesValidation
		{
			get 
			{
				return base.CausesValidation; 
			}
			
			set 
			{ 
				base.CausesValidation = value;
			}
		}

		/// <summary>
		/// Hidden the same way; reads and writes go straight to the base control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]		
		public override Font Font
		{
			get 
			{
				return base.Font; 
			}
			
			set
			{
				base.Font = value;
			}
		}
		#endregion	

		#region Layer

#pragma warning disable 1591
		/// <summary>
		/// Direct access to the core's layer table. InvalidateLayers walks the same table to rebind
		/// every layer to this control.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_43"),
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public Hashtable Layer
		{
			get
			{
				return chartCore.LayerHash;
			}
			set
			{
				chartCore.LayerHash = value;
			}
		}
#pragma warning restore 1591
		#endregion

		#region ForeColor
		/// <summary>
		/// Hidden from the designer; the base value is passed through unchanged.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]		
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}			
		}
		#endregion

		#region AutoScroll

		/// <summary>
		/// Scrolling inside the chart comes from its own scroll and scale interactions, and these
		/// base scrolling members are hidden from the designer.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]				
		public override bool AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}
			set
			{
				base.AutoScroll = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]				
		public new Size AutoScrollMargin
		{
			get
			{
				return base.AutoScrollMargin;
			}
			set
			{
				base.AutoScrollMargin = value;
			}
		}
		/// <summary>
		/// Never serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoScrollMargin()
		{
			return false;
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]				
		public new Point AutoScrollPosition
		{
			get
			{
				return base.AutoScrollPosition;
			}
			set
			{
				base.AutoScrollPosition = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]				
		public new Size AutoScrollMinSize
		{
			get
			{
				return base.AutoScrollMinSize;
			}
			set
			{
				base.AutoScrollMinSize = value;
			}
		}
		/// <summary>
		/// Never serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoScrollMinSize()
		{
			return false;
		}
		

		/// <summary>
		/// Layer order chosen by the user.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_44"),
		]
		public string[] UserLayerIndex		
		{
			get
			{
				return this.userLayerIndex;
			}
			set
			{
				// Null is ignored and the previous array kept, so this setter cannot clear the
				// property.
				if (value != null)
					this.userLayerIndex = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeUserLayerIndex()
		{
			// Serialized only when a non-empty array is set.
			return (this.userLayerIndex != null && this.userLayerIndex.Length > 0);
		}
				
		#endregion AutoScroll

		#region TabIndex

		/// <summary>
		/// Hidden from the designer like the other focus-related members.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new int TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}
		#endregion
	
		#region TabStop

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]		
		public new bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}

		#endregion

		#region BringToFront

		/// <summary>
		/// The tooltip window is raised as well, so it is not left behind the chart.
		/// </summary>
		public new virtual void BringToFront()
		{
			base.BringToFront();
			if (tooltip != null)
				tooltip.BringToFront();
		}
		#endregion

		#region Events

		/// <summary>
		/// These declarations hide the base events from the designer and IntelliSense. Handlers
		/// added through a reference of this type are stored in these new event fields rather than
		/// in the base control's events.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]				
		public new event EventHandler TabIndexChanged;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]				
		public new event EventHandler TabStopChanged;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]				
		public new event EventHandler Enter;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]						
		public new event EventHandler Leave;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]						
		public new event EventHandler Validating;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]						
		public new event EventHandler Validated;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]						
		public new event EventHandler CausesValidationChanged;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]						
		public new event EventHandler TextChanged;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]						
		public new event EventHandler KeyDown;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]						
		public new event EventHandler KeyPress;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]						
		public new event EventHandler KeyUp;
		#endregion

		#endregion
		#region Public Event Dispatchers
		/// <summary>
		/// Raised by SendEvents when an item-click signal resolves to chart data.
		/// </summary>
		[LocalizedCategory("SR_1")]
		[LocalizedDescription("SR_2")]
		public event ChartDataClickedEventHandler ChartDataClicked;
		/// <summary>
		/// Scrolling and Scaling are raised by HandleScroll and HandlePlusMinus before the change
		/// is applied; setting Cancel on the arguments keeps the old value.
		/// </summary>
		public event ChartDataClickedEventHandler ChartDataDoubleClicked;		
		public event ChartScrollScaleEventHandler Scrolling;
		public event ChartScrollScaleEventHandler Scaling;
		[LocalizedCategory("SR_1")]
		[LocalizedDescription("SR_2")]
		public event DrillDownEventHandler DrilledDown;

		[LocalizedCategory("SR_1")]
		[LocalizedDescription("SR_2")]
		public event DataItemOverEventHandler DataItemOver;
		[LocalizedCategory("SR_1")]
		[LocalizedDescription("SR_2")]
		public event DataItemOutEventHandler DataItemOut;
		[LocalizedCategory("SR_1")]
		public event ChartDataInvalidEventHandler InvalidDataReceived;
		[LocalizedCategory("SR_1")]
		public event ChartTransform3DEventHandler Chart3DTransformed;

		// Event to know when the chart type is changed
		private event ChartTypeChangedEventHandler ChartTypeChanged;


		/// <summary>
		/// Each dispatcher checks for subscribers before raising the event with this control as
		/// sender.
		/// </summary>
		protected void OnChartDataClicked( ChartDataEventArgs e )
		{
			if ( this.ChartDataClicked != null )
				this.ChartDataClicked( this, e );
		}

		protected void OnChartDataDoubleClicked( ChartDataEventArgs e )
		{
			if ( this.ChartDataDoubleClicked != null )
				this.ChartDataDoubleClicked( this, e );
		}

		protected void OnDataItemOver( ChartDataEventArgs e )
		{
			if (this.DataItemOver != null )
				this.DataItemOver( this, e );
		}

		protected void OnDataItemOut( ChartDataEventArgs e )
		{
			if (this.DataItemOut != null )
				this.DataItemOut( this, e );
		}

		/// <summary>
		/// Raised by both DataValidity overloads with the message text.
		/// </summary>
		protected void OnInvalidData( string info )
		{
			if( null != invalidData )
				invalidData( this, info );
		}
		/// <summary>
		/// Receives the arguments forwarded from the drill-down appearance.
		/// </summary>
		protected void OnDrilledDown( ChartDataEventArgs e )
		{
			if (this.DrilledDown != null )
				this.DrilledDown( this, e );
		}
		protected void OnInvalidDataReceived( ChartDataInvalidEventArgs e )
		{
			if( null != InvalidDataReceived )
				InvalidDataReceived( this, e );
		}
		protected void OnChart3DTransformed( ChartTransform3DEventArgs e )
		{
			if( null != Chart3DTransformed )
				Chart3DTransformed( this, e );
		}
		#endregion

		#region ColorModel

		/// <summary>
		/// Every appearance property follows this pattern: null becomes a new default object,
		/// SetComponent binds the object to this control, and OnlyChartBaseComponents forces the
		/// scene graph to be rebuilt. The matching Reset method passes null to reach the same
		/// default.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_15"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public ColorAppearance ColorModel
		{
			get
			{
				return this.colorAppearance;
			}
			set
			{
				if (value == null)
					value = new ColorAppearance(this);

				this.colorAppearance = value;
				this.colorAppearance.SetComponent(this);

				( this as IChartComponent ).Invalidate(CacheLevel.OnlyChartBaseComponents);
			}
		}
		/// <summary>
		/// The appearance object decides for itself whether it differs from its defaults.
		/// </summary>
		protected bool ShouldSerializeColorModel()
		{
			return this.colorAppearance.ShouldSerialize();
		}
		/// <summary>
		/// Goes through the setter with null, which installs a new default object.
		/// </summary>
		public void ResetColorModel()
		{
			this.ColorModel = null;
		}
		#endregion

		#region StackChart

		/// <summary>
		/// The designer hides this property unless the chart type name contains "stack"; see
		/// UpdateComponentDesigner.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_16"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public StackAppearance StackChart
		{
			get
			{
				return this.stackAppearance;
			}
			set
			{
				if (value == null)
					value = new StackAppearance(this);

				this.stackAppearance = value;
				this.stackAppearance.SetComponent(this);

				( this as IChartComponent ).Invalidate(CacheLevel.OnlyChartBaseComponents);
			}
		}
		protected bool ShouldSerializeStackChart()
		{
			return this.stackAppearance.ShouldSerialize();
		}
		public void ResetStackChart()
		{
			this.StackChart = null;
		}

		#endregion
		#region Transform3D

		/// <summary>
		/// Ctrl+drag and Ctrl+wheel in processState write rotation and scale into this object, and
		/// the Chart3DTransformed event passes it to handlers.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_7"),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		TypeConverter(typeof(ExpandableObjectConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor(typeof(View3DEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public View3DAppearance Transform3D
		{
			get
			{
				return this.view3dAppearance;
			}
			set
			{
				if (value == null)
					value = new View3DAppearance(this);

				this.view3dAppearance = value;
				( this as IChartComponent ).Invalidate(CacheLevel.OnlyChartBaseComponents);
			}
		}
		protected bool ShouldSerializeTransform3D()
		{
			return this.view3dAppearance.ShouldSerialize();
		}
		/// <summary>
		/// Replaces the object directly and forces a rebuild.
		/// </summary>
		public void ResetTransform3D()
		{
			this.view3dAppearance = new View3DAppearance(this);
			( this as IChartComponent ).Invalidate(CacheLevel.OnlyChartBaseComponents);
		}
		#endregion

		#region BackColor
		/// <summary>
		/// Stored on the border layer rather than in the base control, so the chart draws its own
		/// background.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_6"),
		]
		public override Color BackColor
		{
			get 
			{
				return borderLayer.GetBackgroundColor();
			}

			set 
			{
				Color old = value;
				OnBackColorChanged(new ChartBackColorChangedEventArgs(old));
				// The border layer receives the color before the rebuild is requested.
				borderLayer.SetBackgroundColor(value);
				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		/// <summary>
		/// Compared with the title layer's default background color.
		/// </summary>
		protected bool ShouldSerializeBackColor()
		{
			return BackColor != DefaultConstants.D_TitleLayerBackgroundColor;
		}
		/// <summary>
		/// Goes through the setter, so the change event and the rebuild both happen.
		/// </summary>
		public override void ResetBackColor()
		{
			BackColor = DefaultConstants.D_TitleLayerBackgroundColor;
		}
		#endregion

		#region BackgroundImage
		/// <summary>
		/// Held by the border layer; ShouldSerializeBackgroundImage is true whenever an image is
		/// set.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_8"),		
		TypeConverter(typeof(System.Drawing.ImageConverter))
		]
		public override Image BackgroundImage
		{
			get
			{
				return borderLayer.GetBackgroundImage();
			}
			set
			{
				Image old = value;
				OnBackgroundImageChanged(new ChartBackgroundImageChangedEventArgs(old));
				borderLayer.SetBackgroundImage(value);
				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeBackgroundImage()
		{
			return ( borderLayer.GetBackgroundImage() != null );
		}
		public void ResetBackgroundImage()
		{
			this.BackgroundImage = null;
		}
		#endregion

		#region EnableCrossHair

		/// <summary>
		/// Paint draws the crosshair only for 2D charts other than pie, radar and doughnut, and
		/// PositionsCrossHair moves it only in 2D.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_9"),
		]
		public bool EnableCrossHair
		{
			get 
			{
				return crosshair;
			}

			set 
			{
				crosshair = value;
				( this as IChartComponent ).Invalidate(CacheLevel.OnlyChartBaseComponents);
			}
		}
		protected bool ShouldSerializeEnableCrossHair()
		{
			return ( crosshair );
		}

		/// <summary>
		/// Clears the flag without invalidating, so a crosshair already drawn stays until the next
		/// repaint.
		/// </summary>
		public void ResetEnableCrossHair()
		{
			crosshair = false;
		}
		#endregion

		#region BackgroundImageStyle

		/// <summary>
		/// How the background image is fitted; stored on the border layer.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_10"),
		]
		public ImageFitStyle BackgroundImageStyle
		{
			get 
			{
				return borderLayer.BackgroundImageStyle;
			}

			set 
			{
				borderLayer.BackgroundImageStyle = value;
				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeBackgroundImageStyle()
		{
			return ( borderLayer.BackgroundImageStyle != DefaultConstants.D_BackImageFitStyle );
		}

		/// <summary>
		/// Restores the default fit and forces a rebuild.
		/// </summary>
		public void ResetBackgroundImageStyle()
		{
			borderLayer.BackgroundImageStyle = DefaultConstants.D_BackImageFitStyle;
			( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
		}
		#endregion
		#region BorderAppearance

		/// <summary>
		/// Border appearance bound to this control.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_11"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public BorderAppearance Border
		{
			get
			{
				return borderAppearance;
			}
			set
			{
				if (value == null)
					value = new BorderAppearance(this);
				
				borderAppearance = value;
				borderAppearance.SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}

		/// <summary>
		/// Replaces the object directly instead of going through the setter; the constructor
		/// receives this control.
		/// </summary>
		public void ResetBorder()
		{
			borderAppearance = new BorderAppearance(this);
			( this as IChartComponent ).Invalidate(CacheLevel.OnlyChartBaseComponents);
		}

		protected bool ShouldSerializeBorder()
		{
			return borderAppearance.ShouldSerialize();
		}
		#endregion

		#region Legend

		/// <summary>
		/// Legend appearance bound to this control.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_12"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public LegendAppearance Legend
		{
			get
			{
				return legendAppearance;
			}
			set
			{
				if (value == null)
					value = new LegendAppearance(this);

				legendAppearance = value;
				legendAppearance.SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		/// <summary>
		/// Replaces the object directly and forces a rebuild.
		/// </summary>
		public void ResetLegend()
		{
			legendAppearance = new LegendAppearance(this);
			( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
		}
		protected bool ShouldSerializeLegend()
		{
			return legendAppearance.ShouldSerialize();
		}
		#endregion

		#region Data

		/// <summary>
		/// Data appearance that holds the data source and binding state.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_13"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public DataAppearance Data
		{
			get
			{
				return dataAppearance;
			}
			set
			{
				if (value == null)
					value = new DataAppearance(this);

				dataAppearance = value;
				dataAppearance.SetComponent(this);
				// Marking the new object dirty lets Paint bind it lazily if DataBind has not yet
				// been called.
				dataAppearance.SetDirty(true);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeData()
		{
			return dataAppearance.ShouldSerialize();
		}
		public void ResetData()
		{
			Data = null;
		}

		/// <summary>
		/// Forwarded to the data appearance; binding itself happens in DataBind or lazily in Paint.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("LD_DataSource"),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(null),
		Bindable(true),
		TypeConverter ("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		public object DataSource
		{
			get
			{
				return dataAppearance.DataSource;
			}
			set
			{
				// If no data appearance exists yet, assigning null to Data creates a default one
				// first.
				if (dataAppearance == null)
					Data = null;

				dataAppearance.DataSource = value;
			}
		}
		protected bool ShouldSerializeDataSource()
		{
			return (dataAppearance.DataSource != null);
		}
		public void ResetDataSource()
		{
			DataSource = null;
		}
		/// <summary>
		/// Forwarded to the data appearance like DataSource.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("LD_DataMember"),
		DefaultValue(""),
		Bindable(true),
		Editor ("System.Windows.Forms.Design.DataMemberListEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public string DataMember
		{
			get
			{
				return dataAppearance.DataMember;
			}
			set
			{
				if (dataAppearance == null)
					Data = null;

				dataAppearance.DataMember = value;
			}
		}
		protected bool ShouldSerializeDataMember()
		{
			// Serialized only when a non-empty member name is set.
			return (this.dataAppearance.DataMember != null &&
				this.dataAppearance.DataMember.Length > 0);
		}
		public void ResetDataMember()
		{
			dataAppearance.DataMember = string.Empty;
		}

		/// <summary>
		/// Binds the current data source now instead of waiting for Paint's lazy binding.
		/// </summary>
		public void DataBind()
		{
			dataAppearance.DataBind();
		}

		#endregion

		#region Titles

		#region TitleTop

		/// <summary>
		/// Top title; each title property reads and replaces one slot of titleAppearance.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_14"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public TitleAppearance TitleTop
		{
			get
			{
				return titleAppearance[(int)TitleLocation.Top];
			}
			set
			{
				if (value == null)
					value = new TitleAppearance(this, TitleLocation.Top, TextOrientation.HorizontalLeftToRight);

				titleAppearance[(int)TitleLocation.Top] = value;
				titleAppearance[(int)TitleLocation.Top].SetComponent(this);
				// SetTitleLocation forces this slot's location onto the assigned object, so an
				// object created for another side still ends up here.
				titleAppearance[(int)TitleLocation.Top].SetTitleLocation(TitleLocation.Top);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );

			}
		}
		public void ResetTitleTop()
		{
			this.TitleTop = null;
		}
		protected bool ShouldSerializeTitleTop()
		{
			return TitleTop.ShouldSerialize();
		}
		#endregion

		#region TitleLeft

		/// <summary>
		/// Left title, vertical by default.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_14"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public TitleAppearance TitleLeft
		{
			get
			{
				return titleAppearance[(int)TitleLocation.Left];
			}
			set
			{
				if (value == null)
					value = new TitleAppearance(this, TitleLocation.Left, TextOrientation.VerticalLeftToRight);

				titleAppearance[(int)TitleLocation.Left] = value;
				titleAppearance[(int)TitleLocation.Left].SetComponent(this);
				// Forces the left location onto the assigned object.
				titleAppearance[(int)TitleLocation.Left].SetTitleLocation(TitleLocation.Left);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		public void ResetTitleLeft()
		{
			this.TitleLeft = null;
		}
		protected bool ShouldSerializeTitleLeft()
		{
			return TitleLeft.ShouldSerialize();
		}
		#endregion

		#region TitleRight

		/// <summary>
		/// Right title, vertical in the other direction by default.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_14"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public TitleAppearance TitleRight
		{
			get
			{
				return titleAppearance[(int)TitleLocation.Right];
			}
			set
			{
				if (value == null)
					value = new TitleAppearance(this, TitleLocation.Right, TextOrientation.VerticalRightToLeft);

				titleAppearance[(int)TitleLocation.Right] = value;
				titleAppearance[(int)TitleLocation.Right].SetComponent(this);
				titleAppearance[(int)TitleLocation.Right].SetTitleLocation(TitleLocation.Right);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		public void ResetTitleRight()
		{
			this.TitleRight = null;
		}
		protected bool ShouldSerializeTitleRight()
		{
			return TitleRight.ShouldSerialize();
		}
		#endregion

		#region TitleBottom

		/// <summary>
		/// Bottom title, horizontal by default.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_14"),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public TitleAppearance TitleBottom
		{
			get
			{
				return titleAppearance[(int)TitleLocation.Bottom];
			}
			set
			{
				if (value == null)
					value = new TitleAppearance(this, TitleLocation.Bottom, TextOrientation.HorizontalLeftToRight);

				titleAppearance[(int)TitleLocation.Bottom] = value;
				titleAppearance[(int)TitleLocation.Bottom].SetComponent(this);
				titleAppearance[(int)TitleLocation.Bottom].SetTitleLocation(TitleLocation.Bottom);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}

		}
		public void ResetTitleBottom()
		{
			this.TitleBottom = null;
		}
		protected bool ShouldSerializeTitleBottom()
		{
			return TitleBottom.ShouldSerialize();
		}

		#endregion

		#endregion

		#region Chart Axes 

		#region Axis

		/// <summary>
		/// Axis and grid appearance; GetChartAppearance also returns its X, X2, Y, Y2, Z and Z2
		/// members.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_16"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public ChartGridAppearance Axis
		{
			get
			{
				return this.gridAppearance;
			}
			set
			{
				if (value == null)
					value = new ChartGridAppearance(this);

				this.gridAppearance = value;
				this.gridAppearance.SetComponent(this);
				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeAxis()
		{
			return this.gridAppearance.ShouldSerialize();
		}
		public void ResetAxis()
		{
			this.Axis = null;
		}
		#endregion

		#endregion

		#region LineChart

		/// <summary>
		/// The getter casts the LineChart slot of chartTypeAppearance, and the setter replaces and
		/// binds that slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_17"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public LineChartAppearance LineChart
		{
			get
			{
				return (LineChartAppearance)this.chartTypeAppearance[(int)ChartType.LineChart];
			}
			set
			{
				if (value == null)
					value = new LineChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.LineChart] = value;
				this.chartTypeAppearance[(int)ChartType.LineChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeLineChart()
		{
			return LineChart.ShouldSerialize();
		}
		public void ResetLineChart()
		{
			this.LineChart = null;
		}
		#endregion

		#region ScatterChart

		/// <summary>
		/// Same pattern as LineChart for the ScatterChart slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_18"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public ScatterChartAppearance ScatterChart
		{
			get
			{
				return (ScatterChartAppearance)this.chartTypeAppearance[(int)ChartType.ScatterChart];
			}
			set
			{
				if (value == null)
					value = new ScatterChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.ScatterChart] = value;
				this.chartTypeAppearance[(int)ChartType.ScatterChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeScatterChart()
		{
			return ScatterChart.ShouldSerialize();
		}
		public void ResetScatterChart()
		{
			this.ScatterChart = null;
		}
		#endregion
      
		#region PieChart

		/// <summary>
		/// Same pattern for the PieChart slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_20"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public PieChartAppearance PieChart
		{
			get
			{
				return (PieChartAppearance)this.chartTypeAppearance[(int)ChartType.PieChart];
			}
			set
			{
				if (value == null)
					value = new PieChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.PieChart] = value;
				this.chartTypeAppearance[(int)ChartType.PieChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializePieChart()
		{
			return PieChart.ShouldSerialize();
		}
		public void ResetPieChart()
		{
			this.PieChart = null; 
		}
		#endregion

		#region DoughnutChart

		/// <summary>
		/// Same pattern for the DoughnutChart slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_20"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public DoughnutChartAppearance DoughnutChart
		{
			get
			{
				return (DoughnutChartAppearance)this.chartTypeAppearance[(int)ChartType.DoughnutChart];
			}
			set
			{
				if (value == null)
					value = new DoughnutChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.DoughnutChart] = value;
				this.chartTypeAppearance[(int)ChartType.DoughnutChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeDoughnutChart()
		{
			return DoughnutChart.ShouldSerialize();
		}
		public void ResetDoughnutChart()
		{
			this.DoughnutChart = null;
		}
		#endregion // DoughnutChart
		
		#region Spline Charts
		#region SplineChart

		/// <summary>
		/// Same pattern for the SplineChart slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_20"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public SplineChartAppearance SplineChart
		{
			get
			{
				return (SplineChartAppearance)this.chartTypeAppearance[(int)ChartType.SplineChart];
			}
			set
			{
				if (value == null)
					value = new SplineChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.SplineChart] = value;
				this.chartTypeAppearance[(int)ChartType.SplineChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeSplineChart()
		{
			return this.SplineChart.ShouldSerialize();
		}

		public void ResetSplineChart()
		{
			this.SplineChart = null;
		}
		#endregion // SplineChart
		
		#region SplineAreaChart

		/// <summary>
		/// Same pattern for the SplineAreaChart slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_20"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public SplineAreaChartAppearance SplineAreaChart
		{
			get
			{
				return (SplineAreaChartAppearance)this.chartTypeAppearance[(int)ChartType.SplineAreaChart];
			}
			set
			{
				if (value == null)
					value = new SplineAreaChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.SplineAreaChart] = value;
				this.chartTypeAppearance[(int)ChartType.SplineAreaChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeSplineAreaChart()
		{
			return this.SplineAreaChart.ShouldSerialize();
		}

		public void ResetSplineAreaChart()
		{
			this.SplineAreaChart = null;
		}
		#endregion // SplineAreaChart
		#endregion
		#region RadarChart

		/// <summary>
		/// Same pattern for the RadarChart slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_20"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public RadarChartAppearance RadarChart
		{
			get
			{
				return (RadarChartAppearance)this.chartTypeAppearance[(int)ChartType.RadarChart];
			}
			set
			{
				if (value == null)
					value = new RadarChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.RadarChart] = value;
				this.chartTypeAppearance[(int)ChartType.RadarChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeRadarChart()
		{
			return RadarChart.ShouldSerialize();
		}
		public void ResetRadarChart()
		{
			this.RadarChart = null; 
		}


		#endregion

		#region PieChart3D

		/// <summary>
		/// Reads and writes the same chartTypeAppearance slot as PieChart, so both properties
		/// expose one object.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_20"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public PieChartAppearance PieChart3D
		{
			get
			{
				return (PieChartAppearance)this.chartTypeAppearance[(int)ChartType.PieChart];
			}
			set
			{
				if (value == null)
					value = new PieChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.PieChart] = value;
				this.chartTypeAppearance[(int)ChartType.PieChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializePieChart3D()
		{
			return PieChart3D.ShouldSerialize();
		}
		public void ResetPieChart3D()
		{
			this.PieChart3D = null; 
		}
		#endregion

		#region BarChart

		/// <summary>
		/// Same pattern for the BarChart slot. For stacked bar types the designer keeps this
		/// property visible; see UpdateComponentDesigner.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_21"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public BarChartAppearance BarChart
		{
			get
			{
				return (BarChartAppearance)this.chartTypeAppearance[(int)ChartType.BarChart];
			}
			set
			{
				if (value == null)
					value = new BarChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.BarChart] = value;
				this.chartTypeAppearance[(int)ChartType.BarChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeBarChart()
		{
			return BarChart.ShouldSerialize();
		}
		public void ResetBarChart()
		{
			this.BarChart = null;
		}
		#endregion

		#region BarChart3D

		/// <summary>
		/// Same pattern for the BarChart3D slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_21"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public BarChart3DAppearance BarChart3D
		{
			get
			{
				return (BarChart3DAppearance)this.chartTypeAppearance[(int)ChartType.BarChart3D];
			}
			set
			{
				if (value == null)
					value = new BarChart3DAppearance(this);

				this.chartTypeAppearance[(int)ChartType.BarChart3D] = value;
				this.chartTypeAppearance[(int)ChartType.BarChart3D].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeBarChart3D()
		{
			return BarChart3D.ShouldSerialize();
		}
		public void ResetBarChart3D()
		{
			this.BarChart3D = null;
		}

		#endregion

		#region ColumnChart

		/// <summary>
		/// Same pattern for the ColumnChart slot, which is also the default chart type's slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_22"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public ColumnChartAppearance ColumnChart
		{
			get
			{
				return (ColumnChartAppearance)this.chartTypeAppearance[(int)ChartType.ColumnChart];
			}
			set
			{
				if (value == null)
					value = new ColumnChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.ColumnChart] = value;
				this.chartTypeAppearance[(int)ChartType.ColumnChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeColumnChart()
		{
			return ColumnChart.ShouldSerialize();
		}
		public void ResetColumnChart()
		{
			this.ColumnChart = null;
		}
		#endregion

		#region ColumnChart3D

		/// <summary>
		/// Same pattern for the ColumnChart3D slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_23"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public ColumnChart3DAppearance ColumnChart3D
		{
			get
			{
				return (ColumnChart3DAppearance)this.chartTypeAppearance[(int)ChartType.ColumnChart3D];
			}
			set
			{
				if (value == null)
					value = new ColumnChart3DAppearance(this);

				this.chartTypeAppearance[(int)ChartType.ColumnChart3D] = value;
				this.chartTypeAppearance[(int)ChartType.ColumnChart3D].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		protected bool ShouldSerializeColumnChart3D()
		{
			return ColumnChart3D.ShouldSerialize();
		}
		public void ResetColumnChart3D()
		{
			this.ColumnChart3D = null;
		}
		#endregion

		#region AreaChart

		/// <summary>
		/// Same pattern for the AreaChart slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_24"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public AreaChartAppearance AreaChart
		{
			get
			{
				return (AreaChartAppearance)this.chartTypeAppearance[(int)ChartType.AreaChart];
			}
			set
			{
				if (value == null)
					value = new AreaChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.AreaChart] = value;
				this.chartTypeAppearance[(int)ChartType.AreaChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAreaChart()
		{
			return AreaChart.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAreaChart()
		{
			this.AreaChart = null;
		}
		#endregion

		#region HeatMapChart

		/// <summary>
		/// Heatmap Chart
		/// </summary>

		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_26"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public HeatMapChartAppearance HeatMapChart
		{
			// Same pattern for the HeatMapChart slot.
			get
			{
				return (HeatMapChartAppearance)this.chartTypeAppearance[(int)ChartType.HeatMapChart];
			}
			set
			{
				if (value == null)
					value = new HeatMapChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.HeatMapChart] = value;
				this.chartTypeAppearance[(int)ChartType.HeatMapChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHeatMapChart()
		{
			return HeatMapChart.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHeatMapChart()
		{
			this.HeatMapChart = null;
		}
		#endregion

		#region ScatterLineChart

		/// <summary>
		/// ScatterLine Chart
		/// </summary>

		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_24"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public ScatterLineAppearance ScatterLineChart
		{
			// Same pattern for the ScatterLineChart slot.
			get
			{
				return (ScatterLineAppearance)this.chartTypeAppearance[(int)ChartType.ScatterLineChart];
			}
			set
			{
				if (value == null)
					value = new ScatterLineAppearance(this);

				this.chartTypeAppearance[(int)ChartType.ScatterLineChart] = value;
				this.chartTypeAppearance[(int)ChartType.ScatterLineChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeScatterLineChart()
		{
			return ScatterLineChart.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetScatterLineChart()
		{
			this.ScatterLineChart = null;
		}
		#endregion

		#region ColumnLineChart

		/// <summary>
		/// ColumnLine Chart
		/// </summary>

		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_24"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public ColumnLineChartAppearance ColumnLineChart
		{
			// Same pattern for the ColumnLineChart slot.
			get
			{
				return (ColumnLineChartAppearance)this.chartTypeAppearance[(int)ChartType.ColumnLineChart];
			}
			set
			{
				if (value == null)
					value = new ColumnLineChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.ColumnLineChart] = value;
				this.chartTypeAppearance[(int)ChartType.ColumnLineChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeColumnLineChart()
		{
			return ColumnLineChart.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColumnLineChart()
		{
			this.ColumnLineChart = null;
		}
		#endregion

		#region Associated Chart3D Types

		/// <summary>
		/// Reads and writes the HeatMapChart slot, so this property and HeatMapChart expose one
		/// object.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_26"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public HeatMapChartAppearance HeatMapChart3D
		{
			get
			{
				return (HeatMapChartAppearance)this.chartTypeAppearance[(int)ChartType.HeatMapChart];
			}
			set
			{
				if (value == null)
					value = new HeatMapChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.HeatMapChart] = value;
				this.chartTypeAppearance[(int)ChartType.HeatMapChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHeatMapChart3D()
		{
			return HeatMapChart3D.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHeatMapChart3D()
		{
			this.HeatMapChart3D = null;
		}
		#endregion

		#region BubbleChart

		/// <summary>
		/// Same pattern for the BubbleChart slot.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_27"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public BubbleChartAppearance BubbleChart
		{
			get
			{
				return (BubbleChartAppearance)this.chartTypeAppearance[(int)ChartType.BubbleChart];
			}
			set
			{
				if (value == null)
					value = new BubbleChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.BubbleChart] = value;
				this.chartTypeAppearance[(int)ChartType.BubbleChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBubbleChart()
		{
			return BubbleChart.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBubbleChart()
		{
			this.BubbleChart = null;
		}
		#endregion

		#region CandleChart

		/// <summary>
		/// Same pattern for the CandleChart slot. For candle chart types the designer also keeps
		/// LineChart visible.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_29"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public CandleChartAppearance CandleChart
		{
			get
			{
				return (CandleChartAppearance)this.chartTypeAppearance[(int)ChartType.CandleChart];
			}
			set
			{
				if (value == null)
					value = new CandleChartAppearance(this);

				this.chartTypeAppearance[(int)ChartType.CandleChart] = value;
				this.chartTypeAppearance[(int)ChartType.CandleChart].SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCandleChart()
		{
			return CandleChart.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCandleChart()
		{
			this.CandleChart = null;
		}
		#endregion
		#region Tooltips

		/// <summary>
		/// Tooltip appearance; OnLoad attaches the tooltip window to it through TooltipControl.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_30"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public WinTooltipAppearance Tooltips
		{
			get
			{
				return tooltipAppearance;
			}
			set
			{
				if (value == null)
					value = new WinTooltipAppearance(this);

				tooltipAppearance = value;
				tooltipAppearance.SetComponent(this);

				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeTooltips()
		{
			return tooltipAppearance.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTooltips()
		{
			this.Tooltips = null;
		}
		#endregion

		#region Properties that configure component display
        /// <summary>
        /// Pass-through to the core's label table.
        /// </summary>
        [
        LocalizedCategory("SR_1"),
        LocalizedDescription("SR_4")
        ]
		[Browsable( false ),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null),
		EditorBrowsable(EditorBrowsableState.Advanced)]
		public Hashtable LabelHash
		{
			get 
			{
				return chartCore.LabelHash;
			}
			set
			{
				chartCore.LabelHash = value;
			}
		}

		#region Chart Type
		/// <summary>
		/// The getter reads the core; the setter runs ChartTypeSetting.
		/// </summary>
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_5"),
		Editor(typeof(ChartTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties( RefreshProperties.All ),
		]
		public ChartType ChartType 
		{
			get 
			{ 
				return chartCore.ChartType;
			}
			set
			{
				ChartTypeSetting( value );
			}
		}

		/// <summary>
		/// Applies a new chart type inside a BeginInit/EndInit pair. The IChartComponent.Invalidate
		/// calls made here return early while the flag is set, so the repaint comes from EndInit,
		/// and ChartTypeChanged fires only after the pair is closed.
		/// </summary>
		void ChartTypeSetting( ChartType value ) 
		{
			this.BeginInit();
			// Negative values are rejected with an ArgumentException.
			if (value == null || (int)value < 0)
				throw new ArgumentException("The value assigned to this property must be of the enumeration, ChartType.");
			// The local field and the core are set together; see the chartType field for who reads
			// which.
			chartType = value;
			chartCore.ChartType = value;
			typeChanged = true;
			// Just get a new appearance rather than re-creating all of them.
			chartLayer = chartCore.GetChartLayer();
			this.InitializeChartTypeAppearance( value );
			( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );

			// The shadow scene, highlight and tooltip are cleared so nothing drawn for the old
			// type remains.
			if (renderCS != null && renderCS.ShadowScene != null)
				renderCS.ShadowScene.Clear();
			HideHilight();
			if (tooltip!=null )
				tooltip.Hide();

			// Reset to the identity first so repeated changes never compound.
			// VerticalStackedBarChart then scales Y by 0.25 and HorizontalStackedBarChart scales X
			// by 0.25.
			this.stackXform.unit();
			if (value == ChartType.VerticalStackedBarChart)
				this.stackXform.scale(1f, 0.25f, 1f);
			if (value == ChartType.HorizontalStackedBarChart)
				this.stackXform.scale(0.25f, 1f, 1f);

			this.EndInit();

			// Subscribers are added through IChartComponent.Subscribe with "+ChartTypeChanged".
			if( null != ChartTypeChanged )
				ChartTypeChanged( this, new EventArgs() );
		}

		protected bool ShouldSerializeChartType()
		{
			// Serialized only when the type differs from the default.
			return !this.ChartType.Equals(DefaultConstants.D_ChartType);
		}

		public void ResetChartType()
		{
			this.ChartType = DefaultConstants.D_ChartType;
		}

		/// <summary>
		/// Refreshes the designer list only after OnLoad has set ultraChartReady.
		/// </summary>
		private void InitializeChartTypeAppearance( ChartType type )
		{
			if ( this.ultraChartReady )
				this.UpdateComponentDesigner();
		}
		#endregion

		#endregion

		#region Component Designer Stuff

		/// <summary>
		/// This method will update the component designer used to view the appearance
		/// object. It uses the current chart type to filter the ones shown as most of the
		/// appearance objects are shared across various chart types so its useful to only
		/// show the ones which apply to the current chart type.
		/// </summary>
		private void UpdateComponentDesigner()
		{
			// Start by hiding every ChartType name plus StackChart, then remove from the list
			// whatever applies to the current type. For ColumnChart only "ColumnChart" is removed.
			// For VerticalStackedBarChart, "StackChart" and "BarChart" are removed as well as the
			// type's own name.
			this.propsToRemove.Clear();

			this.propsToRemove.AddRange( Enum.GetNames( typeof(ChartType) ) );
			this.propsToRemove.Add( "StackChart" );

			string currentType = chartType.ToString();

			// The tests are case-insensitive substring checks on the enum name.
			if ( currentType.ToLower().IndexOf("stack") > -1 )
			{
				this.propsToRemove.Remove( "StackChart" );

				if ( currentType.ToLower().IndexOf( "bar") > -1 )
					this.propsToRemove.Remove( "BarChart" );
				else if ( currentType.ToLower().IndexOf( "column") > -1 )
					this.propsToRemove.Remove( "ColumnChart" );
			}

			// Candle types keep LineChart visible.
			if( this.chartType == ChartType.VerticalCandleChart ||
				 this.chartType == ChartType.HorizontalCandleChart )
			{
				this.propsToRemove.Remove( "LineChart" );
				this.propsToRemove.Remove( "TimeAxisStyle" );
			}

			// The current type's own name is always removed from the list.
			this.propsToRemove.Remove( currentType );
			// Makes the property grid reload this control's properties against the new list.
			TypeDescriptor.Refresh( this );
		}

		#endregion
		#region Misc
		/// <summary>
		/// Double-click takes precedence when both bits are set. Each event is raised only when it
		/// has subscribers and the core can map the primitive to chart data.
		/// </summary>
		void SendEvents( Primitive p, int signal, MouseEventArgs e)
		{
			if ((signal & SignalDoubleClick )>0)
			{
				if (this.ChartDataDoubleClicked!=null && this.ChartDataDoubleClicked.GetInvocationList().Length > 0)
				{
					ChartDataEventArgs cde = chartCore.GetChartInfoFromPrimitive(p);
					if( cde != null )
						OnChartDataDoubleClicked(cde);
				}

			}
			else if ((signal & SignalItemClicked )>0)
			{
				if (this.ChartDataClicked!=null && this.ChartDataClicked.GetInvocationList().Length > 0)
				{
					ChartDataEventArgs cde = chartCore.GetChartInfoFromPrimitive(p);
					if( cde != null )
						OnChartDataClicked(cde);
				}
			}
		}
		
		/// <summary>
		/// Only the adornments are repainted: OnlyAdornmentAdjustments keeps the cached chart
		/// image, and Paint draws the crosshair at the new point.
		/// </summary>
		private void PositionsCrossHair(Primitive p, int signal, MouseEventArgs e)
		{
			if (!chartCore.Is3D && EnableCrossHair)
			{
				crossHair.hairx = e.X;
				crossHair.hairy = e.Y;
				( this as IChartComponent ).Invalidate(CacheLevel.OnlyAdornmentAdjustments);
			}
		}

		/// <summary>
		/// Sums Location.X up the parent chain until a Form is reached. A form counts as 0 unless
		/// it is an MDI child with a parent, in which case the sum continues from that parent. A
		/// chart at X=10 in a panel at X=20 on a top-level form gives 10 + 20 + 0 = 30.
		/// </summary>
		static int GetClientX(System.Windows.Forms.Control control)
		{
			if (control is Form)
			{
				Form form = (Form) control;
				if (form.IsMdiChild && form.Parent!=null)
				{
					return GetClientX(form.Parent);
				}
				else
				{
					return 0;
				}
			}
			else if (control.Parent!=null)
			{
				return control.Location.X + GetClientX(control.Parent);
			}
			else
			{
				return control.Location.X;
			}
		}

		/// <summary>
		/// Vertical counterpart of GetClientX, summing Location.Y the same way.
		/// </summary>
		static int GetClientY(System.Windows.Forms.Control control)
		{
			if (control is Form)
			{
				Form form = (Form) control;
				if (form.IsMdiChild && form.Parent != null)
				{
					return GetClientY(form.Parent);
				}
				else
				{
					return 0;
				}
			}
			else if (control.Parent != null)
			{
				return control.Location.Y + GetClientY(control.Parent);
			}
			else
			{
				return control.Location.Y;
			}
		}

		/// <summary>
		/// Driven by processState with the current signal. A move repositions the tooltip within
		/// the bounds chosen by Tooltips.Overflow, a leave hides it, and an enter or a release
		/// shows it for p, depending on the display mode.
		/// </summary>
		void ProcessTooltip(Primitive p, int signal, MouseEventArgs e )
		{
			int x = e.X;
			int y = e.Y;

			if( tooltip !=null)
			{
				if ( (signal & SignalMouseMove) > 0 )
				{
					// Figure out overflow
					Rectangle rect = Rectangle.Empty;
					// Builds the bounds the tooltip must stay within; the mouse point may be
					// shifted into the parent form's frame.
					switch( Tooltips.Overflow )
					{
						// Bounds are the chart's own rectangle, offset by its position summed up
						// the parent chain.
						case TooltipOverflow.Chart:
							rect = new Rectangle( GetClientX(this), GetClientY(this), Width, Height );
							break;
						// Bounds are the parent form's client area. For an MDI child, the client
						// size is placed at the MDI parent's location.
						case TooltipOverflow.Container:
							if( this.ParentForm != null )
							{
								if (this.ParentForm.IsMdiChild && this.ParentForm.Parent!=null)
								{
									rect = new Rectangle(this.ParentForm.Parent.Location.X, this.ParentForm.Parent.Location.Y, this.ParentForm.ClientRectangle.Width, this.ParentForm.ClientRectangle.Height);
								}
								else
								{
									rect = this.ParentForm.ClientRectangle;
								}
							}
							// For an MDI child the point is shifted by the form's location, and by
							// the MdiClient's location too when the form sits in one.
							if (this.ParentForm != null && this.ParentForm.IsMdiChild)
							{
								x -= ParentForm.Location.X;
								y -= ParentForm.Location.Y;
								if (this.ParentForm.Parent is System.Windows.Forms.MdiClient)
								{
									x -= this.ParentForm.Parent.Location.X;
									y -= this.ParentForm.Parent.Location.Y;
								}
							}
							break;
						// Desktop leaves the rectangle empty.
						case TooltipOverflow.Desktop:
							break;
					}

					// When the tooltip window's parent is nested inside the form, the point is
					// moved into that parent's frame by subtracting each ancestor's location up to
					// the form.
					if( this.tooltip.Parent != this.ParentForm && this.ParentForm.Contains( this.tooltip.Parent ))
					{
						System.Windows.Forms.Control parent;
						for ( parent = this.tooltip.Parent ; parent != this.ParentForm && parent != null; parent = parent.Parent )
						{
							x -= parent.Location.X;
							y -= parent.Location.Y;
						}
					}

					tooltip.SetLocation(new Point(x, y), rect);
				}
				// A leave hides both the tooltip and the highlight.
				if( (signal & SignalItemLeave) != 0 )
				{
					tooltip.Hide();
					HideHilight();
				}
			

				// The tooltip is shown on item enter in MouseMove mode, or on item release in
				// MouseMoveSnap mode; other signals leave it as it is.
				if( p != null )
				{
					SceneGraph sg;
					// fly over paths with no drill down
					if (((SignalItemEnter & signal ) > 0 && tooltipAppearance.Display == TooltipDisplay.MouseMove)
						|| 
						(SignalItemReleased & signal )>0 && tooltipAppearance.Display == TooltipDisplay.MouseMoveSnap )
					{
						// Highlighting works even when the tooltip uses a control.
						if( !tooltipAppearance.UseControl )
						{
							// Only primitives whose Chart matches the core's current chart type
							// get a tooltip; for others the tooltip and highlight are hidden.
							if ( chartCore.ChartType == p.Chart )
							{
								sg = new SceneGraph();
								ttplayer.FillSceneGraph(sg, p);
								ShowHilight(p, signal, e);
							
								// An empty tooltip text leaves the window hidden, though the
								// highlight is still applied.
								if( ttplayer.Text != string.Empty )
								{
									(tooltip as IGWinTooltip).Bounds = ttplayer.GetOuterBounds();
									(tooltip as IGWinTooltip).Show();
									(tooltip as IGWinTooltip).Scene = sg;
								}
							}
							// fly over paths with drill down
							else
							{
								(tooltip as IGWinTooltip).Hide();
								HideHilight();
							}
						}
						else
						{
							// With UseControl set, the highlight is applied and the window shown
							// without a scene graph from this method.
							ShowHilight( p, signal, e );

							if( ttplayer.Text != string.Empty )
							{
								(tooltip as IGWinTooltip).Show();
							}
						}
					}
				}		
			}
		}
		#endregion

		#region IChartComponent Members
 
		/// <summary>
		/// Runs once the control is loaded. It allows designer refreshes from now on and creates
		/// the tooltip window, hidden, sharing the overlay renderer.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ultraChartReady = true;
			UpdateComponentDesigner();

			// create tooltip and disable
			tooltip = new IGWinTooltip();
			(tooltip as IGWinTooltip).Attach(this);
			// Initial window size; ProcessTooltip sets the real bounds from the tooltip layer
			// before showing it.
			tooltip.Size = new Size(500, 500);
			tooltip.Hide();
			(tooltip as IGWinTooltip).Renderer = renderCSForAdornments;
			// The appearance object reaches the window through this reference.
			tooltipAppearance.TooltipControl = tooltip;
		}

		/// <summary>
		/// Delegates to the core.
		/// </summary>
		void IChartComponent.ResetDemoData()
		{
			chartCore.ResetDemoData();
		}

		/// <summary>
		/// Both property methods delegate to DVS, passing the property name and this control.
		/// </summary>
		object IChartComponent.GetProperty(string propName)
		{
			return DVS.DigAndGetProperty( propName, this );
		}

		object IChartComponent.SetProperty(string propName, object newValue)
		{
			return DVS.DigAndSetProperty( propName, this, newValue);
		}

		/// <summary>
		/// Always false; assignments are ignored.
		/// </summary>
		bool IChartComponent.DataBindMe
		{
			get{ return false; }
			set{ ; }
		}

		/// <summary>
		/// Single entry point for invalidation requests. It records the level for Paint and
		/// repaints; only the default branch marks the core dirty so the scene graph is rebuilt.
		/// While a BeginInit batch is open the request is dropped, including the level.
		/// </summary>
		void IChartComponent.Invalidate( CacheLevel cacheLevel )
		{
			if (this._ChartInitilizing)
				return;

			this.cacheLevel = cacheLevel;
			switch(cacheLevel)
			{
				// The adornment-only levels just repaint; Paint reuses the cached chart image and
				// redraws the overlays.
				case Infragistics.UltraChart.Shared.Styles.CacheLevel.OnlyAdornmentAdjustments:
				case Infragistics.UltraChart.Shared.Styles.CacheLevel.CachedBitmapWithAdornments:
					Invalidate();
					break;
				// Repaint so Paint re-renders the existing scene graph, for example after 3D
				// shapes have been recolored.
				case Infragistics.UltraChart.Shared.Styles.CacheLevel.CachedBitmap:
					Invalidate();
					break;
				// Any other level, such as OnlyChartBaseComponents, drops the adornment highlight
				// and contents and marks the core dirty, so Paint calls DrawChart again.
				default:
					if (this.adornmentLayer != null)
						this.adornmentLayer.highlightPrimitive = null;
				
					this.adornmentLayer.Clear();

					this.chartCore.Dirty = true;
					Invalidate();
					break;
			}
		}

		/// <summary>
		/// Delegates to the core's layer resize.
		/// </summary>
		void IChartComponent.ResizeAll()
		{
			chartCore.ResizeAllLayers();
		}

		/// <summary>
		/// Uses the same 2D/3D hit-test split as HitTest, but without the inner-bounds filter, then
		/// lets the core map the primitive to data.
		/// </summary>
		ChartDataEventArgs IChartComponent.GetChartInfoFromPoint(Point point)
		{
			Primitive p;
			if (chartCore.Is3D)
			{
				p = renderCS.device3d.HitTest(point);
			}
			else
			{
				p = chartCore.GetChartPrimitiveFromPoint( point );
			}
			return chartCore.GetChartInfoFromPrimitive( p );
		}

		/// <summary>
		/// Rebinds every layer in the core's table, including any added through Layer, to the core
		/// and to this control, then invalidates the control and the core.
		/// </summary>
		public void InvalidateLayers()
		{
			foreach(object o in chartCore.LayerHash.Keys)
			{
				((ILayer)chartCore.LayerHash[o]).ChartCore = chartCore;
				((ILayer)chartCore.LayerHash[o]).ChartComponent = this;
			}
			// The base Invalidate leaves cacheLevel unchanged.
			Invalidate();
			chartCore.Invalidate();
		}

		/// <summary>
		/// Reads through getChartType, which goes to the local field before the core exists and to
		/// the core afterwards.
		/// </summary>
		ChartType IChartComponent.ChartType
		{
			get
			{
				return getChartType();
			}

		}

		/// <summary>
		/// Maps each appearance kind to the object this control holds. Axis kinds return members of
		/// the grid appearance, Skin returns the color model's skin, and any kind not listed
		/// returns null.
		/// </summary>
		ChartAppearance IChartComponent.GetChartAppearance(ChartAppearanceTypes appearanceType)
		{
			switch (appearanceType)
			{
				case ChartAppearanceTypes.AreaChart:
					return (AreaChartAppearance)chartTypeAppearance[(int)ChartType.AreaChart];
					
				case ChartAppearanceTypes.XAxis:
					return this.gridAppearance.X;
					
				case ChartAppearanceTypes.XAxisX2:
					return this.gridAppearance.X2;
					
				case ChartAppearanceTypes.YAxis:
					return this.gridAppearance.Y;
					
				case ChartAppearanceTypes.YAxisY2:
					return this.gridAppearance.Y2;
					
				case ChartAppearanceTypes.ZAxis:
					return this.gridAppearance.Z;
					
				case ChartAppearanceTypes.ZAxisZ2:
					return this.gridAppearance.Z2;
					
				case ChartAppearanceTypes.BarChart:
					return (BarChartAppearance)chartTypeAppearance[(int)ChartType.BarChart];
					
				case ChartAppearanceTypes.BarChart3D:
					return (BarChart3DAppearance)chartTypeAppearance[(int)ChartType.BarChart3D];

				case ChartAppearanceTypes.Border:
					return borderAppearance;
					
				case ChartAppearanceTypes.BubbleChart:
					return (BubbleChartAppearance)chartTypeAppearance[(int)ChartType.BubbleChart];
					
				case ChartAppearanceTypes.Color:
					return this.colorAppearance;
				
				case ChartAppearanceTypes.ColumnChart:
					return (ColumnChartAppearance)chartTypeAppearance[(int)ChartType.ColumnChart];
					
				case ChartAppearanceTypes.ColumnChart3D:
					return (ColumnChart3DAppearance)chartTypeAppearance[(int)ChartType.ColumnChart3D];
				
				case ChartAppearanceTypes.Data:
					return dataAppearance;
					
				case ChartAppearanceTypes.HeatmapChart:
					return (HeatMapChartAppearance)chartTypeAppearance[(int)ChartType.HeatMapChart];
					
				case ChartAppearanceTypes.Legend:
					return legendAppearance;
					
				case ChartAppearanceTypes.LineChart:
					return (LineChartAppearance)chartTypeAppearance[(int)ChartType.LineChart];
					
				case ChartAppearanceTypes.PieChart:
					return (PieChartAppearance)chartTypeAppearance[(int)ChartType.PieChart];
				
				case ChartAppearanceTypes.RadarChart:
					return (RadarChartAppearance)chartTypeAppearance[(int)ChartType.RadarChart];
					
				case ChartAppearanceTypes.ScatterChart:
					return (ScatterChartAppearance)chartTypeAppearance[(int)ChartType.ScatterChart];
				
				case ChartAppearanceTypes.TitleBottom:
					return this.titleAppearance[(int)TitleLocation.Bottom];
					
				case ChartAppearanceTypes.TitleLeft:
					return this.titleAppearance[(int)TitleLocation.Left];
					
				case ChartAppearanceTypes.TitleRight:
					return this.titleAppearance[(int)TitleLocation.Right];
					
				case ChartAppearanceTypes.TitleTop:
					return this.titleAppearance[(int)TitleLocation.Top];
					
				case ChartAppearanceTypes.Tooltips:
					return tooltipAppearance;
					
				case ChartAppearanceTypes.View3D:
					return view3dAppearance;
					
				case ChartAppearanceTypes.CandleChart:
					return (CandleChartAppearance)chartTypeAppearance[(int)ChartType.CandleChart];
					
				case ChartAppearanceTypes.Grid:
					return gridAppearance;
					
				case ChartAppearanceTypes.Stack:
					return stackAppearance;

				case ChartAppearanceTypes.DoughnutChart:
					return (DoughnutChartAppearance)chartTypeAppearance[(int)ChartType.DoughnutChart];
                    
				case ChartAppearanceTypes.SplineChart:
					return (SplineChartAppearance)chartTypeAppearance[(int)ChartType.SplineChart];
                    
				case ChartAppearanceTypes.SplineAreaChart:
					return (SplineAreaChartAppearance)chartTypeAppearance[(int)ChartType.SplineAreaChart];
					
				case ChartAppearanceTypes.ColumnLineChart:
					return (ColumnLineChartAppearance)chartTypeAppearance[(int)ChartType.ColumnLineChart];
					
				case ChartAppearanceTypes.ScatterLineChart:
					return (ScatterLineAppearance)chartTypeAppearance[(int)ChartType.ScatterLineChart];
				case ChartAppearanceTypes.Skin:
					return this.colorAppearance.Skin;
					
				case ChartAppearanceTypes.Drill:
					return this.drillDownAppearance;
					
				default:
					return null;
			}
		}

		/// <summary>
		/// In design mode, reports a change through IComponentChangeService so the designer treats
		/// the form as modified and serializes the new values.
		/// </summary>
		void IChartComponent.OnAppearanceChanged()
		{
			if ( this.DesignMode )
			{
				System.ComponentModel.Design.IComponentChangeService changeService = this.GetService( typeof (System.ComponentModel.Design.IComponentChangeService) ) as System.ComponentModel.Design.IComponentChangeService;
				if ( changeService != null )
					changeService.OnComponentChanged( this, null, null, null );
			}
		}

		// ctrl.IsDesignMode() will be called by
		// designtime's chartCS.CreateCanvasRender, can not avoid this call
		public bool IsDesignMode()
		{
			// Public so other components can query design mode on this control.
			return DesignMode;
		}

		// Supports obtaining a list of the properties hidden for the chart type
		object IChartComponent.GetComponentInfo()
		{
			// The list built by UpdateComponentDesigner.
			return this.propsToRemove;
		}

		/// <summary>
		/// Subscribes or unsubscribes a handler to an internal event; the name is prefixed with '+' or '-'.
		/// </summary>
		/// <param name="evtName">The event name with its '+' or '-' prefix.</param>
		/// <param name="handler">The handler to add or remove.</param>
		void IChartComponent.Subscribe( string evtName, EventHandler handler )
		{
			// Only "+ChartTypeChanged" and "-ChartTypeChanged" are recognized; any other name is
			// ignored.
			if ( evtName.StartsWith("+"))
			{
				if ( evtName == "+ChartTypeChanged" )
					this.ChartTypeChanged += new ChartTypeChangedEventHandler( handler );
			}
			else if ( evtName.StartsWith("-") )
			{
				if ( evtName == "-ChartTypeChanged" )
					this.ChartTypeChanged -= new ChartTypeChangedEventHandler( handler );
			}
		}

		#endregion

		#region Hit Testing

		/// <summary>
		/// In 3D the renderer's device hit-tests the rendered geometry; in 2D the core hit-tests
		/// the scene graph.
		/// </summary>
		private Primitive HitTest( Point p )
		{
			Primitive result = null;
			if (chartCore.Is3D)
			{
				result = renderCS.device3d.HitTest(p);
			}
			else
			{
				result = chartCore.GetChartPrimitiveFromPoint(p);				
				// A 2D hit outside the adornment layer's inner bounds is dropped when it carries a
				// Value; hits whose Value is null are kept wherever they are.
				if (!IsInsideRect(p.X, p.Y, adornmentLayer.GetInnerBounds()) && result != null && result.Value != null)
					result = null;
			}
			return result;
		}
		#endregion

		#region IProvidePrimitives Members

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		public IProvidePrimitives Primitives
		{
			// The core's scene graph, exposed through IProvidePrimitives.
			get 
			{ 
				return this.chartCore.SceneGraph; 
			}
		}

		#endregion

		#region Mouse State

		#region Signal Definitions

		// Raw input signals
		private const int SignalControlKey = 1;
		/// <summary>
		/// Each signal is a single bit so several can be combined in DFAState. Values 1 through 16
		/// come from raw input; 32 through 4096 are derived by processState from hit testing.
		/// </summary>
		private const int SignalMouseMove = 2;
		private const int SignalMouseWheel = 4;
		private const int SignalMouseDown = 8;
		private const int SignalMouseUp = 16;
		// Signals derived from hit testing
		private const int SignalItemEnter = 32;
		private const int SignalItemLeave = 64;
		private const int SignalItemPressed = 128;
		private const int SignalItemDragged = 256;
		private const int SignalItemWheel = 512;
		private const int SignalItemClicked = 1024;
		private const int SignalItemReleased = 2048;
		private const int SignalDoubleClick = 4096;
		
		#endregion 

		#region SetupCustomTooltips

		/// <summary>
		/// Pairs item enter with the scroll and scale path patterns and a hint text.
		/// </summary>
		private void SetupCustomTooltips()
		{
			this.CustomTooltips = new InteractionElement[] {
				new InteractionElement( (InteractionEvent)SignalItemEnter, new Regex("ScrollBar.Scroll"), "Please use thumwheel to scroll."),
				new InteractionElement( (InteractionEvent)SignalItemEnter, new Regex("ScrollBar.Scale"), "Please use thumwheel to scale.\nOr click on +/-")};
		}
		#endregion SetupCustomTooltips
			
		#region ProcessCustomTooltip

		private void ProcessCustomTooltip( Primitive p, InteractionEvent ie, MouseEventArgs e )
		{
		}
		#endregion ProcessCustomTooltip
			
		#region SetupInteractions

		/// <summary>
		/// Every entry fires on item wheel or item press, a mask of 640. A drag state of 384 shares
		/// the press bit, so dragging over these parts fires them too. The patterns are unanchored,
		/// so a path containing the text anywhere matches, and each dot matches any character.
		/// </summary>
		private void SetupInteractions()
		{
			this.Interactions = new InteractionElement[] {
				new InteractionElement( (InteractionEvent)(SignalItemWheel | SignalItemPressed), new Regex("ScrollBar.Scroll.BoxBottomRight"),  new InteractionHandler( this.HandleScroll )),
				new InteractionElement( (InteractionEvent)(SignalItemWheel | SignalItemPressed), new Regex("ScrollBar.Scroll.BoxTopLeft"),  new InteractionHandler( this.HandleScroll )),
				new InteractionElement( (InteractionEvent)(SignalItemWheel | SignalItemPressed), new Regex("ScrollBar.Scale.Plus"), new InteractionHandler( this.HandlePlusMinus)),
				new InteractionElement( (InteractionEvent)(SignalItemWheel | SignalItemPressed), new Regex("ScrollBar.Scale.Minus"), new InteractionHandler( this.HandlePlusMinus)) };
			
			// Yellow paint element created alongside the interaction table.
			this.HilightPE = new PaintElement();
			this.HilightPE.Fill = Color.Yellow;
		}

		/// <summary>
		/// Moves the axis scroll position by 0.05 for a scroll box press or wheel step, clamped to
		/// 0 through 1. The sender's layer must hand back an AxisAppearance.
		/// </summary>
		private object HandleScroll( object sender, InteractionEvent ie, MouseEventArgs e )
		{
			Primitive p = (Primitive)sender;
			Layer layer = (Layer)p.Layer;
			AxisAppearance aa = (AxisAppearance)layer.GetAppearance();

			// Pressing the bottom-right box scrolls forward. For a plain wheel signal, a negative
			// delta scrolls forward instead.
			bool dir = p.Path.IndexOf("BoxBottomRight") > -1;
			if ( (int)ie == SignalItemWheel )
				dir = ( e.Delta < 0 );

			// For example, a scroll of 0.98 plus 0.05 gives 1.03, which is clamped to 1.
			double newScroll = aa.ScrollScale.Scroll + ( 0.05 * (dir ? 1 : -1));
			if (newScroll<0)newScroll=0;
			if (newScroll>1)newScroll=1;

			// Handlers see the old and new values and can cancel; the scroll changes only if they
			// do not.
			ChartScrollScaleEventArgs cssea = new ChartScrollScaleEventArgs(aa.ScrollScale.Scroll, newScroll, ScrollScaleEventType.Scroll);
			if (Scrolling != null)
			{
				Scrolling( this, cssea );
			}
			if (!cssea.Cancel)
			{
				aa.ScrollScale.Scroll = newScroll;
				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
			return null;

		}

		/// <summary>
		/// Changes the axis scale by 5 percent of its current value. Plus shrinks it and minus
		/// grows it, and for a plain wheel signal a negative delta shrinks it.
		/// </summary>
		private object HandlePlusMinus( object sender, InteractionEvent ie, MouseEventArgs e )
		{
			Primitive p = (Primitive)sender;
			Layer layer = (Layer)p.Layer;
			AxisAppearance aa = (AxisAppearance)layer.GetAppearance();

			bool dir = p.Path.IndexOf("Scale.Plus") > -1;
			if ( (int)ie == SignalItemWheel )
				dir = ( e.Delta < 0 );

			// For example, a scale of 0.5 becomes 0.475 with plus and 0.525 with minus. Because
			// the step is proportional, steps get smaller as the scale gets smaller.
			double newScale = aa.ScrollScale.Scale + (aa.ScrollScale.Scale * 0.05 * ( dir ? -1 : 1) );
			if (newScale<0)newScale=0;
			// Reaching 1 shows the whole range, so the scroll resets to 0. This happens before the
			// Scaling event, even if a handler cancels.
			if (newScale>=1)
			{
				newScale=1;
				aa.ScrollScale.Scroll = 0;
			}
            
            // Handlers see the old and new scale and can cancel the change.
            ChartScrollScaleEventArgs cssea = new ChartScrollScaleEventArgs(aa.ScrollScale.Scale, newScale, ScrollScaleEventType.Scale);
			if (Scaling != null)
				Scaling( this, cssea );

			if (!cssea.Cancel)
			{
				aa.ScrollScale.Scale = newScale;
				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
			return null;
		}

		/// <summary>
		/// A press records the pointer position in lastX and lastY. A press with drag moves the
		/// scale by a fixed 0.05, down for plus parts and up otherwise, clamped to 0 through 1,
		/// with no event raised.
		/// </summary>
		private object ScrollerDrag( object sender, InteractionEvent ie, MouseEventArgs e )
		{
			if ((int)ie == SignalItemPressed)
			{
				lastX = e.X;
				lastY = e.Y;
			}
			else if ((int)ie == (SignalItemPressed | SignalItemDragged))
			{
				Primitive p = (Primitive)sender;
				Layer layer = (Layer)p.Layer;
				AxisAppearance aa = (AxisAppearance)layer.GetAppearance();
				
				double newScale = aa.ScrollScale.Scale + ( 0.05 * (p.Path.IndexOf("Scale.Plus") > -1 ? -1 : 1) );
				if (newScale<0)newScale=0;
				if (newScale>1)newScale=1;

				aa.ScrollScale.Scale = newScale;
				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
			return null;
		}
			
		#endregion SetupInteractions

		#region Key and Mouse Messages

		#region OnKeyDown, OnKeyUp

        /// <summary>
        /// The Ctrl bit is set only for 3D charts and only when Ctrl is the sole modifier. It stays
        /// set until key-up, so later moves and wheel steps take the 3D rotation and zoom cases in
        /// processState.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        { 
			if ( chartCore.Is3D && e.Modifiers == Keys.Control )
			{
				DFAState |= SignalControlKey;
			}
			base.OnKeyDown(e);
		}

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Any key-up clears the Ctrl bit.
            DFAState &= ~SignalControlKey; 
			base.OnKeyUp(e);
        }
		#endregion

		#region Parent focus events

		/// <summary>
		/// Used when AcceptsFocus is false: the top-level control forwards its key and wheel events
		/// to this chart while the pointer is over it. A null parent is ignored.
		/// </summary>
		private void AttachFocusEvents( System.Windows.Forms.Control parent, bool attach )
		{
			if ( parent == null )
				return;

			if ( attach )
			{
				parent.KeyDown += ParentKeyDownHandler;
				parent.KeyUp += ParentKeyUpHandler;
				parent.MouseWheel += ParentMouseWheelHandler;
			}
			else
			{
				parent.KeyDown -= ParentKeyDownHandler;
				parent.KeyUp -= ParentKeyUpHandler;
				parent.MouseWheel -= ParentMouseWheelHandler;
			}
		}

		/// <summary>
		/// Forwarders that replay the parent's events through this control's own handlers.
		/// </summary>
		private void Parent_OnKeyDown( object sender, KeyEventArgs e )
		{
			this.OnKeyDown( e );
		}

		private void Parent_OnKeyUp( object sender, KeyEventArgs e )
		{
			this.OnKeyUp( e );
		}

		private void Parent_OnMouseWheel( object sender, MouseEventArgs e )
		{
			this.OnMouseWheel( e );
		}
		#endregion

        /// <summary>
        /// Lets the chart handle scroll and zoom
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
		{
			// Every move runs processState; the hit test in the SignalMouseMove case produces the
			// enter and leave signals.
			DFAState |= SignalMouseMove;
			processState(e);
			base.OnMouseMove( e );
		}

        /// <summary>
        /// Lets the chart handle scroll and zoom
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseWheel(MouseEventArgs e)
		{
			// A wheel over a primitive becomes an item wheel signal, or with Ctrl held in 3D, a
			// zoom step.
			DFAState |= SignalMouseWheel;
			processState(e);
			base.OnMouseWheel( e );
		}
	
        /// <summary>
        /// Lets the chart handle scroll and zoom
        /// </summary>
        /// <param name="e"></param>
        protected override	void OnMouseDown(MouseEventArgs e)
		{
			// The press is processed first, so item press and repeater arming happen before any
			// focus change.
			DFAState |= SignalMouseDown;
			processState(e);
			// When AcceptsFocus is true the base handler runs and focuses the control. Otherwise
			// RaiseMouseDown is tried, and the base handler runs only if that fails.
			try
			{
			    // If the control should not take the focus, raise the mouse event
			    // without calling the base class (which automatically focuses the control).
                if (this.AcceptsFocus || this.RaiseMouseDown(e) == false)
				    base.OnMouseDown( e );
			}
			catch (System.Security.SecurityException )
			{
				// If reflection is denied, fall back to the base handler, which also focuses the
				// control.
				base.OnMouseDown( e );
			}
		}

        /// <summary>
        /// Raises the MouseDown event without the base OnMouseDown. It reads the static event key
        /// that Control keeps for MouseDown by reflection and calls RaiseMouseEvent with it,
        /// returning false when the key cannot be found.
        /// </summary>
        private bool RaiseMouseDown(MouseEventArgs e)
        {
		    // Use reflection to try to obtain the event that we want to raise
            FieldInfo property = typeof( System.Windows.Forms.Control ).GetField( "EventMouseDown", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField );

            if ( property == null )
                return false;

	        // The field is static, so the instance argument is ignored.
	        object keyValue = property.GetValue(this);

	        if ( keyValue == null )
                return false;

            base.RaiseMouseEvent( keyValue, e );
            return true;
	    }
	
		
        /// <summary>
        /// Lets the chart handle scroll and zoom
        /// </summary>
        /// <param name="e"></param>
        protected override	void OnMouseUp(MouseEventArgs e)
		{		
			// A release is processed before the repeater stops, so a held repeating primitive gets
			// its final signal first.
			DFAState |= SignalMouseUp;
			processState(e);
			StopRepeating(); // STOP REPEATING
			base.OnMouseUp( e );
		}

        /// <summary>
        /// Notifies the chart that the mouse cursor has left the area
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
		{
			// Ends the borrowed key and wheel handling, hides the tooltip, rebinds and repaints
			// the layers, and clears the highlight.
			if ( !this.AcceptsFocus )
				this.AttachFocusEvents( this.TopLevelControl, false );
			
			if( tooltip != null )
				tooltip.Hide();
			InvalidateLayers();
			HideHilight();
			base.OnMouseLeave (e);
		}

        protected override	void OnMouseEnter(EventArgs e)
		{
			// Starts forwarding key and wheel events from the top-level control when this control
			// does not take focus.
			if ( !this.AcceptsFocus )
				this.AttachFocusEvents( this.TopLevelControl, true );

			base.OnMouseEnter( e );
		}

        /// <summary>
        /// Notification sent to the control when it loses the focus.
        /// </summary>
        /// <param name="e"></param>
        protected override	void OnLostFocus(EventArgs e)
		{
			// Clears the same bits as processState does; SignalControlKey and SignalItemPressed
			// are left as they are.
			DFAState &= ~SignalMouseWheel;
			DFAState &= ~SignalMouseMove;
			DFAState &= ~SignalMouseDown;
			DFAState &= ~SignalMouseUp;
			DFAState &= ~SignalItemEnter;
			DFAState &= ~SignalItemLeave;
			DFAState &= ~SignalItemDragged;
			DFAState &= ~SignalItemWheel;
			DFAState &= ~SignalItemClicked;
			DFAState &= ~SignalItemReleased;
			DFAState &= ~SignalDoubleClick;
			base.OnLostFocus(e);
		}

		/// <summary>
		/// handles doubleclick.
		/// </summary>
		/// <param name="e"></param>
		protected override	void OnDoubleClick(EventArgs e)
		{		
			// processState is given null here; no branch taken for a lone double-click bit reads
			// the event arguments.
			DFAState |= SignalDoubleClick;
			processState(null);
			base.OnDoubleClick(e);
		}
        #endregion

        #region processState
        /// <summary>
        /// Runs once per raw input and recursively for each derived signal. It first acts on the
        /// current bits, then clears the transient ones and switches on the old state to hit-test
        /// and add derived bits. A click runs 8 → press 128, then on release 144 → 2048 released →
        /// 1024 clicked, which reaches drill-down and ChartDataClicked.
        /// </summary>
        private void processState( MouseEventArgs e )
		{
			// Item-level states reach TerminateEventSignal, except press plus move (130) and press
			// plus up (144), which the switch below turns into drag or release.
			if ( ( ValidEndSignalMask & DFAState ) > 0 && 
				DFAState != ( SignalItemPressed | SignalMouseMove ) && 
				DFAState != ( SignalItemPressed | SignalMouseUp ) )
			{
				// A repeating primitive keeps firing while it is held down.
				if (PrimitiveUnderConsideration != null && (PrimitiveUnderConsideration.Caps & Caps.Repeater) > 0 
						&& DFAState == SignalItemPressed )
				{
					RepeatMouseDown.Parameters[0] = this.PrimitiveUnderConsideration;
					RepeatMouseDown.Parameters[1] = (InteractionEvent)DFAState;
					RepeatMouseDown.Parameters[2] = e;
					RepeatMouseDown.Repeating = true;
				}

				// On leaving, the signal goes to the primitive that was left.
				if ( this.DFAState != SignalItemLeave )
				{
					this.TerminateEventSignal( this.PrimitiveUnderConsideration, (InteractionEvent)this.DFAState, e );
					this.ProcessCustomTooltip( this.PrimitiveUnderConsideration, (InteractionEvent)this.DFAState, e );
				}
				else
				{
					this.TerminateEventSignal( this.OldPrimitive, (InteractionEvent)this.DFAState, e );
					this.ProcessCustomTooltip( this.OldPrimitive, (InteractionEvent)this.DFAState, e );
				}
			}
			
			// These checks run in order on the same state, so one signal can update the tooltip,
			// raise click events and move the crosshair together.
			if (( DFAState & ValidTooltipSignalMask) > 0 )
				ProcessTooltip(PrimitiveUnderConsideration, DFAState, e );

			if (( DFAState & ValidEventSignalMask) > 0 )
				SendEvents(PrimitiveUnderConsideration, DFAState, e);

			if (( DFAState & ValidXhairSignalMask) > 0 )
				PositionsCrossHair(PrimitiveUnderConsideration, DFAState, e);
			
			// Enter maps the primitive just hit to chart data for DataItemOver.
			if ( ( DFAState & SignalItemEnter ) > 0 && 
				 null != DataItemOver && DataItemOver.GetInvocationList().Length > 0 )
			{
				ChartDataEventArgs cde = chartCore.GetChartInfoFromPrimitive(this.PrimitiveUnderConsideration);
				if( cde != null )
					OnDataItemOver( cde );
			}
			
			// Leave first looks up data at lastX and lastY, and if that yields nothing, maps
			// OldPrimitive.
			if ( ( DFAState & SignalItemLeave ) > 0 && 
				 null != DataItemOut && DataItemOut.GetInvocationList().Length > 0 )
			{
				ChartDataEventArgs cde = (this as IChartComponent).GetChartInfoFromPoint( new Point( this.lastX, this.lastY ) );
				if( cde != null )
					OnDataItemOut( cde );
				else
				{
					cde = chartCore.GetChartInfoFromPrimitive(this.OldPrimitive);
					if( cde != null )
						OnDataItemOut( cde );
				}
			}
			
			// The state is saved before clearing so the switch below can act on the input that
			// arrived.
			int oldDFAState = DFAState;
			DFAState &= ~SignalMouseWheel;
			DFAState &= ~SignalMouseMove;
			DFAState &= ~SignalMouseDown;
			DFAState &= ~SignalMouseUp;
			DFAState &= ~SignalItemEnter;
			DFAState &= ~SignalItemLeave;
			DFAState &= ~SignalItemDragged;
			DFAState &= ~SignalItemWheel;
			DFAState &= ~SignalItemClicked;
			DFAState &= ~SignalItemReleased;
			DFAState &= ~SignalDoubleClick;

			switch( oldDFAState )
			{
				// With no bits set, a hit is treated as an item click.
				case 0:
					PrimitiveUnderConsideration = HitTest(new Point(e.X,e.Y));
					if (PrimitiveUnderConsideration != null)
					{
						DFAState |= SignalItemClicked;
						processState(e);
					}
					break;
				// Plain move: when the hit changes, a leave is sent for the old primitive and an
				// enter for the new one. Moving from bar A to bar B runs leave on A, then enter on
				// B, and leaves OldPrimitive set to B.
				case SignalMouseMove:		//start
					PrimitiveUnderConsideration = HitTest(new Point(e.X,e.Y));
					if (OldPrimitive != PrimitiveUnderConsideration)
					{
						if (OldPrimitive != null)
						{
							DFAState |= SignalItemLeave;
							processState(e);
							OldPrimitive = null;
						}
						if (PrimitiveUnderConsideration != null)
						{
							DFAState |= SignalItemEnter;
							processState(e);
							OldPrimitive = PrimitiveUnderConsideration;
						}
					}
					break;
				// Ctrl plus move in 3D rotates the view while the left button is held, raising
				// Chart3DTransformed. The start point is updated even in 2D.
				case SignalControlKey | SignalMouseMove:				
					if (chartCore.Is3D)
					{
						if( e.Button == MouseButtons.Left )
						{
							// The vertical motion turns X and the horizontal motion turns Y,
							// scaled so the width maps to 360 degrees. With a width of 400, moving
							// up 20 pixels adds 20 × 360 / 400 = 18 degrees.
							xtheta += ((prevy - e.Y) * 360f) / Width;
							ytheta += ((prevx - e.X) * 360f) / Height;
							view3dAppearance.XRotation = xtheta;
							view3dAppearance.YRotation = ytheta;
							( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
							OnChart3DTransformed( new ChartTransform3DEventArgs(Transform3D) );
						}
					}
					prevx = e.X;
					prevy = e.Y;
					break;
				// Plain wheel over a primitive becomes an item wheel signal for the scroll and
				// scale handlers.
				case SignalMouseWheel:
					PrimitiveUnderConsideration = HitTest(new Point(e.X,e.Y));
					if (PrimitiveUnderConsideration != null)
					{
						DFAState |= SignalItemWheel;
						processState(e);
					}
					break;
				case SignalControlKey | SignalMouseWheel:
					if (!chartCore.Is3D)
						break;
					// A negative delta lowers the scale by the default step only while the scale
					// is larger than one step, so it never falls to zero; a positive delta raises
					// it by one step.
					float deltascale = DefaultConstants.D_View3DScaleDelta;
					if (e.Delta < 0)
					{
						if (scale > deltascale)
							scale -= deltascale;
					}
					else
						scale += deltascale;
					view3dAppearance.Scale = scale;
					( this as IChartComponent ).Invalidate(CacheLevel.OnlyChartBaseComponents);
					break;
				// A press over a primitive becomes an item press; SignalItemPressed then stays set
				// until the matching release.
				case SignalMouseDown:
					PrimitiveUnderConsideration = HitTest(new Point(e.X,e.Y));
					if (PrimitiveUnderConsideration != null)
					{
						DFAState |= SignalItemPressed;
						processState(e);
					}
					break;
				// Ctrl plus press records the rotation origin and, in 3D, resyncs the running
				// angles and scale from the view appearance.
				case SignalControlKey | SignalMouseDown:
					prevx = e.X;
					prevy = e.Y;
					if (chartCore.Is3D)
					{
						xtheta = this.view3dAppearance.XRotation;
						ytheta = this.view3dAppearance.YRotation;
						scale = view3dAppearance.Scale;
					}
					break;
				// Moving while pressed adds the drag bit when the pointer is over a primitive,
				// giving state 384.
				case SignalItemPressed | SignalMouseMove:
					PrimitiveUnderConsideration = HitTest(new Point(e.X,e.Y));
					if (PrimitiveUnderConsideration != null)
					{
						DFAState |= SignalItemDragged;
						processState(e);
					}
					break;
				// The press bit is cleared before the hit test, so a release over empty space
				// still ends the press. A release over a primitive becomes an item release.
				case SignalItemPressed | SignalMouseUp:
					DFAState &= ~SignalItemPressed;
					PrimitiveUnderConsideration = HitTest(new Point(e.X,e.Y));
					if (PrimitiveUnderConsideration != null)
					{
						DFAState |= SignalItemReleased;
						processState(e);
					}
					break;
				// A release is followed at once by a click.
				case SignalItemReleased:
					DFAState |= SignalItemClicked;
					processState(e);
					break;
			}
		}

        /// <summary>
        /// A click on a non-repeating primitive goes to drill-down when drill-down is enabled.
        /// Otherwise the primitive's path is matched against the interaction table, and the handler
        /// of the first entry whose mask shares a bit with the signal and whose pattern matches is
        /// called. Nothing happens when p or its path is null.
        /// </summary>
        private void TerminateEventSignal( Primitive p, InteractionEvent ie, MouseEventArgs e )
		{
			if ( p != null )
			{
				// When drill-down takes the click, the interaction table is not consulted.
				if ( (int)ie == SignalItemClicked && drillDownAppearance.Enabled && (p.Caps & Caps.Repeater)!=Caps.Repeater )
				{
					// notify the drill down handler which row and column are drilled into
					drillDownAppearance.DrillDownHandler( p.Path, (this as IChartComponent).GetChartInfoFromPoint( new Point( e.X, e.Y ) ) );
				}
				else if (p.Path != null)
				{
					InteractionElement ie2;
					Delegate del = null;
					// Only the first matching entry runs; later entries are not tried.
					int c = Interactions.Length;
					for (int i = 0; i < c; i++)
					{
						ie2 = Interactions[i];
						if ( (ie & ie2.FireMask) > 0 && ( ie2.FireExp.Match( p.Path ) ).Success )
						{
							del = (Delegate)ie2.Handler;
							break;
						}
					}
					// Invoked with the primitive, the signal and the mouse arguments, the same
					// shape the repeater passes in.
					if (del!=null)
						del.DynamicInvoke( new object[] { p, ie, e } );
				}
			}
		}
		#endregion
		#endregion
		#region Save / Load / Print / DataValidity
		/// <summary>
		/// Saves the current chart as an image in the file path provided in the specified image format.
		/// </summary>
		/// <param name="filePath" type="string">The path as to where the image file should be saved; that is, this must include the target file name and extension.
		/// <para>Example: c:\temp\myImageFile.bmp</para>
		/// </param>
		/// <param name="imageType" type="ImageFormat">An enumeration of the type of image to be saved. This specifies the image format of the stream in which the image is to be stored.</param>
		public void SaveTo(string filePath, System.Drawing.Imaging.ImageFormat imageType)
		{
			// Creates or overwrites the file and writes the image through the stream overload.
			try 
			{
				FileStream fs = File.Create(filePath);
				SaveTo(fs, imageType);
				fs.Close();
			}
			catch (PathInvalidException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Sets the data validity. If the first parameter is marked 'false', an exception is thrown indicating a logic error from the data the user has provided.
		/// </summary>
		/// <param name="validity">The validity. Setting this to false throws an exception.</param>
		/// <param name="invalidMessage">The message to be passed as the exception with the text of the Exception.</param>
		public void DataValidity(bool validity, string invalidMessage)
		{
			// Reports bad data through the invalidData event rather than throwing.
			if (validity == false)
				OnInvalidData(invalidMessage);			
		}

		/// <summary>
		/// Sets the data validity. If the first parameter is marked 'false', an exception is thrown indicating a logic error from the data the user has provided.
		/// </summary>
		/// <param name="validity">The validity. Setting this to false throws an exception.</param>
		/// <param name="invalidArgs">The message to be passed as the exception with the text of the Exception.</param>
		public void DataValidity(bool validity, ChartDataInvalidEventArgs invalidArgs)
		{
			// Raises the message event first and then InvalidDataReceived with the full arguments.
			if (validity == false)
			{
				OnInvalidData(invalidArgs.Text);
				OnInvalidDataReceived(invalidArgs);				
			}
		}

		/// <summary>
		/// Saves the current chart as an image in the provided System.IO.Stream in the specified image format.
		/// </summary>
		/// <param name="stream" type="Stream">The Stream in which this chart will be streamed as the type of the specified format.</param>
		/// <param name="imageType" type="ImageFormat">An enumeration of the type of image to be saved. This specifies the image format of the stream in which the image is to be stored.</param>
		public void SaveTo(Stream stream, System.Drawing.Imaging.ImageFormat imageType)
		{
			// Redraws at the control's current size before rendering, so the image reflects the
			// current settings even if no Paint has run since the last change.
			chartCore.SetSize(Width, Height);
			chartCore.DrawChart();

			renderCS.device3d.WorldTransform = this.stackXform;
			renderCS.RenderChart(chartCore.SceneGraph, Width, Height);
			try
			{				
				// The rendered image is encoded into the stream in the requested format.
				renderCS.GetImage().Save(stream, imageType);
			}
			catch (PathInvalidException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Save all the setting of the chart instance for use over multiple instances
		/// </summary>
		/// <param name="component">the chart instance to save</param>
		/// <param name="filePath">the path where to save this layout</param>
		public void SaveLayout(object component, string filePath)
		{		
			// Each SaveLayout overload writes the given component's settings as XML, to a path, a
			// text writer or an XML writer.
			XmlPersist.Persist( component, filePath );
		}
		public void SaveLayout(object component, TextWriter textWriter)
		{
			XmlPersist.Persist( component, textWriter );
		}
		public void SaveLayout(object component, XmlTextWriter xmlW)
		{
			XmlPersist.Persist( component, xmlW );
		}
		/// <summary>
		/// Each LoadLayout overload reads XML settings back onto the given component from a path, a
		/// stream reader or an XML reader.
		/// </summary>
		public void LoadLayout(object component, string filePath)
		{
			XmlPersist.UnPersist( component, filePath );
		}
		public void LoadLayout(object component, StreamReader streamReader)
		{
			XmlPersist.UnPersist( component, streamReader );
		}
		public void LoadLayout(object component, XmlTextReader xmlW)
		{
			XmlPersist.UnPersist( component, xmlW );
		}
		#endregion

		#region ScrollBarImage
		[
		LocalizedCategory("SR_1"),
		LocalizedDescription("SR_41"),
		TypeConverter(typeof(System.Drawing.ImageConverter))
		]
		public Bitmap ScrollBarImage
		{
			get
			{
				// Stored on the core as its skin image; setting it forces a rebuild.
				return this.chartCore.SkinImage;
			}
			set
			{
				this.chartCore.SkinImage = value;
				( this as IChartComponent ).Invalidate( CacheLevel.OnlyChartBaseComponents );
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeScrollBarImage()
		{
			// Serialized only when an image is set.
			return (this.chartCore.SkinImage != null );
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetScrollBarImage()
		{
            // Goes through the setter, so the core is cleared and the chart is rebuilt.
            this.ScrollBarImage = null;
		}
		#endregion
	}
}
