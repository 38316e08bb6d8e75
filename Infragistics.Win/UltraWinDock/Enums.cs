using System;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinDock
{
	/// <summary>Ids of the properties whose changes the dock manager and its panes report.</summary>
	public enum PropertyIds
	{
		AllowDrop, AnimationEnabled, AnimationSpeed, Appearances, CaptionButtonAlignment, CaptionButtonStyle, CaptionStyle,
		Closed, CompressUnpinnedTabs, ControlPaneAdded, ControlPaneClear, ControlPaneRemoved, ControlPanes, DefaultGroupSettings,
		DefaultPaneSettings, DockAreas, DockedLocation, DragWindowColor, DragWindowOpacity, HotTracking, ImageTransparentColor,
		IsMdiChild, LayoutStyle, Panes, Pinned, ShowCaption, ShowDisabledButtons, Size, SplitterBarAppearance, Text,
		UnpinnedTabAreaAppearance, UnpinnedTabHoverAction, UnpinnedTabStyle, WindowStyle,
	}

	/// <summary>Where a dock area is.</summary>
	public enum DockedLocation
	{
		DockedLeft, DockedRight, DockedTop, DockedBottom, Floating,
	}

	/// <summary>Whether a pane is docked to an edge of the host or floats in its own window.</summary>
	public enum DockedState
	{
		Docked, Floating,
	}

	/// <summary>An edge of the host control (the side of an unpinned tab area).</summary>
	public enum DockedSide
	{
		Left, Right, Top, Bottom,
	}

	/// <summary>How the pane captions are drawn.</summary>
	public enum CaptionStyle
	{
		/// <summary>Resolved from the WindowStyle.</summary>
		Default, VSNet, VC6, Windows, Office2003, VisualStudio2005,
	}

	/// <summary>The overall look of panes, splitters, unpinned tabs and captions.</summary>
	public enum WindowStyle
	{
		VSNet, VC6, Windows, Office2003, VisualStudio2005,
	}

	/// <summary>At which end of a caption its buttons are drawn.</summary>
	public enum CaptionButtonAlignment
	{
		Near, Far,
	}

	/// <summary>How fast the auto-hide flyout slides in.</summary>
	public enum AnimationSpeed
	{
		StandardSpeed, SlowSpeed, FastSpeed,
	}

	/// <summary>What happens when the pointer rests on an unpinned tab.</summary>
	public enum UnpinnedTabHoverAction
	{
		/// <summary>The pane flies out (animated when enabled) and is activated.</summary>
		Flyout,
		/// <summary>The pane is shown at once, without being activated.</summary>
		NormalDisplay,
		/// <summary>Nothing; the tab must be clicked.</summary>
		None,
	}

	/// <summary>How panes make room while a pane is dragged.</summary>
	public enum DockAreaLayoutStyle
	{
		/// <summary>The dock areas keep the order they were added in, the newest docked innermost.</summary>
		Standard,
		/// <summary>The newest dock area is docked outermost, over the older ones.</summary>
		Overlapping,
	}

	/// <summary>How the window that shows a drop position while dragging is drawn.</summary>
	public enum DragWindowStyle
	{
		TranslucentFilled, TranslucentOutline,
	}

	/// <summary>
	/// Helpers of the dock manager.
	/// </summary>
	internal sealed class Utilities
	{
		private Utilities()
		{
		}

		/// <summary>
		/// Returns what the tab areas must redo after a property changed: metrics for properties that change sizes,
		/// painting only for the others.
		/// </summary>
		internal static TabChangeType GetTabChangeType( PropertyIds propId, PropChangeInfo propChangeInfo )
		{
			PropChangeInfo trigger = propChangeInfo == null ? null : propChangeInfo.FindTrigger( null );

			if ( trigger != null && trigger.PropId is PropertyIds )
				propId = (PropertyIds)trigger.PropId;

			return GetTabChangeType( propId );
		}

		internal static TabChangeType GetTabChangeType( PropertyIds propId )
		{
			switch ( propId )
			{
				case PropertyIds.CompressUnpinnedTabs:
				case PropertyIds.UnpinnedTabStyle:
				case PropertyIds.WindowStyle:
				case PropertyIds.CaptionStyle:
				case PropertyIds.Text:
				case PropertyIds.Pinned:
				case PropertyIds.Closed:
					return TabChangeType.AllMetrics;
				default:
					return TabChangeType.Invalidate;
			}
		}
	}
}

namespace Infragistics.Win.UltraWinTabs
{
	/// <summary>How tabs are drawn.</summary>
	public enum TabStyle
	{
		/// <summary>Resolved by the owner.</summary>
		Default,
		/// <summary>Flat tabs with a single line border.</summary>
		UltraFlat,
	}

	/// <summary>What a tab area must redo after a change.</summary>
	public enum TabChangeType
	{
		/// <summary>Repaint only.</summary>
		Invalidate,
		/// <summary>Measure the tabs again, then repaint.</summary>
		AllMetrics,
	}
}
