using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars.Design
{
	/// <summary>
	/// What the customize dialogs and customizers share: filling and drawing their lists of tools and categories, the
	/// context menus of the customizers and their commands, showing dialogs.
	/// </summary>
	public sealed class DesignerUtilities
	{
		private const string NewToolMenuKey = "new_tool_menu";
		private const string ContextMenuKey = "context_menu";
		private const string NewToolPrefix = "new_tool:";
		private const string ExistingToolKey = "existing_tool";
		private const string DeleteKey = "edit_delete";
		private const string BeginGroupKey = "edit_begingroup";
		private const string ConvertKey = "edit_convert";

		private DesignerUtilities()
		{
		}

		#region Lists

		/// <summary>
		/// Fills a list or combo box with the categories of the manager's tools, sorted; "All commands" first when asked,
		/// the unassigned category (tools without one) when asked.
		/// </summary>
		public static void LoadCategoriesIntoControl( UltraToolbarsManager manager, Control control, bool includeAllCategories, bool includeUnassigned )
		{
			IList items = control is ListBox ? (IList)( (ListBox)control ).Items : ( (ComboBox)control ).Items;
			ArrayList categories = new ArrayList();

			foreach ( ToolBase tool in manager.Tools )
			{
				string category = tool.SharedProps.Category;

				if ( ( category.Length > 0 || includeUnassigned ) && !categories.Contains( category ) )
					categories.Add( category );
			}

			categories.Sort();
			items.Clear();

			if ( includeAllCategories )
				items.Add( new CategoryWrapper( null ) );

			foreach ( string category in categories )
				items.Add( new CategoryWrapper( category ) );
		}

		/// <summary>Fills a list with the manager's tools of a category (menus only when asked), sorted.</summary>
		public static void LoadToolsList( UltraToolbarsManager manager, ListBox list, CategoryWrapper category, bool includeMenus )
		{
			AddCollectionToolsToList( manager.Tools, list.Items, category, false, false, false, includeMenus ? null : typeof(ButtonTool),
				false, false, false );
			list.Sorted = list.Items.Count > 0;
		}

		/// <summary>
		/// Fills the items (cleared first) with wrappers of the collection's tools that are of the category, of the
		/// type (exactly, or derived from it), and shown where the ensure flags ask; a separator wrapper before each
		/// group when asked, the keys after the captions when asked, and without tools that allow one instance only and
		/// have one already when asked.
		/// </summary>
		public static void AddCollectionToolsToList( ToolsCollectionBase tools, IList items, CategoryWrapper category,
			bool includeSeparators, bool showKeys, bool excludeSingleInstanceToolsInUse, Type toolType,
			bool ensureVisibleOnMenus, bool ensureVisibleOnToolbars, bool ensureVisibleOnVerticalToolbars )
		{
			AddCollectionToolsToList( tools, items, category, includeSeparators, showKeys, excludeSingleInstanceToolsInUse, toolType,
				ensureVisibleOnMenus, ensureVisibleOnToolbars, ensureVisibleOnVerticalToolbars, false );
		}

		public static void AddCollectionToolsToList( ToolsCollectionBase tools, IList items, CategoryWrapper category,
			bool includeSeparators, bool showKeys, bool excludeSingleInstanceToolsInUse, Type toolType,
			bool ensureVisibleOnMenus, bool ensureVisibleOnToolbars, bool ensureVisibleOnVerticalToolbars, bool exactType )
		{
			items.Clear();

			foreach ( ToolBase tool in tools )
			{
				if ( category != null && category.Category != null && tool.SharedProps.Category != category.Category )
					continue;

				if ( toolType != null && ( exactType ? tool.GetType() != toolType : !toolType.IsInstanceOfType( tool ) ) )
					continue;

				if ( ( ensureVisibleOnMenus && !tool.IsVisibleOnMenus ) || ( ensureVisibleOnToolbars && !tool.IsVisibleOnToolbars )
					|| ( ensureVisibleOnVerticalToolbars && !tool.IsVisibleOnVerticalToolbars ) )
					continue;

				if ( excludeSingleInstanceToolsInUse && !tool.AllowMultipleInstancesResolved && tool.SharedProps.ToolInstances.Count > 1 )
					continue;

				if ( includeSeparators && tool.IsFirstInGroupResolved && items.Count > 0 )
					items.Add( new ToolWrapper( tool, true ) );

				ToolWrapper wrapper = new ToolWrapper( tool, false );
				wrapper.ShowKey = showKeys;
				items.Add( wrapper );
			}
		}

		/// <summary>Sets the height of an item of an owner-drawn tool list (a thin line for a separator).</summary>
		public static void ProcessMeasureItem( UltraToolbarsManager manager, object fontSource, object sender, MeasureItemEventArgs e )
		{
			ListBox list = (ListBox)sender;
			ToolWrapper wrapper = e.Index >= 0 && e.Index < list.Items.Count ? list.Items[ e.Index ] as ToolWrapper : null;
			Font font = fontSource as Font ?? ( (Control)fontSource ).Font;

			e.ItemHeight = wrapper != null && wrapper.IsSeparator ? 5 : Math.Max( 20, font.Height + 6 );
		}

		/// <summary>Draws an item of an owner-drawn tool list: the tool's image and text, or a separator line.</summary>
		public static void ProcessDrawItem( UltraToolbarsManager manager, object fontSource, object sender, DrawItemEventArgs e )
		{
			ListBox list = (ListBox)sender;

			if ( e.Index < 0 || e.Index >= list.Items.Count )
				return;

			object item = list.Items[ e.Index ];
			ToolWrapper wrapper = item as ToolWrapper;
			Font font = fontSource as Font ?? ( (Control)fontSource ).Font;
			bool selected = ( e.State & DrawItemState.Selected ) != 0;

			e.Graphics.FillRectangle( selected ? SystemBrushes.Highlight : SystemBrushes.Window, e.Bounds );

			if ( wrapper != null && wrapper.IsSeparator )
			{
				int y = e.Bounds.Top + e.Bounds.Height / 2;
				e.Graphics.DrawLine( SystemPens.ControlDark, e.Bounds.Left + 22, y, e.Bounds.Right - 2, y );
				return;
			}

			if ( wrapper != null )
			{
				AppearanceData appearance = new AppearanceData();
				AppearancePropFlags flags = AppearancePropFlags.Image;
				wrapper.Tool.ResolveAppearanceHelper( false, false, ref appearance, ref flags, false, false, false );
				Image image = appearance.GetImage( manager.ImageListSmall );

				if ( image != null )
					e.Graphics.DrawImage( image, new Rectangle( e.Bounds.Left + 2, e.Bounds.Top + ( e.Bounds.Height - 16 ) / 2, 16, 16 ) );
			}

			Rectangle textRect = Rectangle.FromLTRB( e.Bounds.Left + 22, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom );
			TextRenderer.DrawText( e.Graphics, item.ToString(), font, textRect, selected ? SystemColors.HighlightText : SystemColors.WindowText,
				TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis );
		}

		#endregion //Lists

		#region Tool types

		/// <summary>Returns true when a tool of the definition's type can be shown where the flags ask.</summary>
		public static bool IsToolDefinitionValid( ToolDefinition definition, bool ensureVisibleOnMenus, bool ensureVisibleOnToolbars, bool ensureVisibleOnVerticalToolbars )
		{
			ToolPlacementInfo placement = GetPlacementInfo( definition );

			return ( !ensureVisibleOnMenus || placement.IsVisibleOnMenus ) && ( !ensureVisibleOnToolbars || placement.IsVisibleOnToolbars )
				&& ( !ensureVisibleOnVerticalToolbars || placement.IsVisibleOnVerticalToolbars );
		}

		public static bool IsSameToolType( ToolBase tool, ToolDefinition definition )
		{
			return tool.GetType() == definition.ToolType;
		}

		/// <summary>Returns where the tools of the definition's type can be shown.</summary>
		public static ToolPlacementInfo GetPlacementInfo( ToolDefinition definition )
		{
			ToolBase sample = definition.ToolProvider.CreateToolInstance( definition.ToolID, definition.InstanceNameBase );
			ToolPlacementInfo placement = new ToolPlacementInfo( sample );
			sample.Dispose();
			return placement;
		}

		#endregion //Tool types

		#region Dialogs and controls

		public static bool IsPointOverControl( Control control, Point screenPoint )
		{
			return control != null && control.Visible && control.RectangleToScreen( control.ClientRectangle ).Contains( screenPoint );
		}

		/// <summary>
		/// Shows a dialog through the designer's IUIService when there is one, else owned by the manager's form.
		/// </summary>
		public static DialogResult ShowDialog( UltraToolbarsManager manager, Form form, bool centerOnOwner )
		{
			if ( centerOnOwner )
				form.StartPosition = FormStartPosition.CenterParent;

			IUIService uiService = manager.Site == null ? null : manager.Site.GetService( typeof(IUIService) ) as IUIService;

			if ( uiService != null )
				return uiService.ShowDialog( form );

			Form owner = manager.DockWithinContainer == null ? null : manager.DockWithinContainer.FindForm();
			return owner != null && owner.Visible ? form.ShowDialog( owner ) : form.ShowDialog();
		}

		#endregion //Dialogs and controls

		#region Customizer context menus

		private static PopupMenuTool GetMenu( UltraToolbarsManager internalManager, string key, bool recreate )
		{
			PopupMenuTool menu = internalManager.Tools[ key ] as PopupMenuTool;

			if ( menu != null && recreate )
			{
				menu.Tools.Clear();
				return menu;
			}

			if ( menu == null )
			{
				menu = new PopupMenuTool( key );
				menu.AllowTearaway = false;
				internalManager.Tools.Add( menu );
			}

			return menu;
		}

		private static void AddMenuItem( UltraToolbarsManager internalManager, PopupMenuTool menu, string key, string caption, bool isFirstInGroup )
		{
			if ( !internalManager.Tools.Exists( key ) )
				internalManager.Tools.Add( new ButtonTool( key ) );

			internalManager.Tools[ key ].SharedProps.Caption = caption;
			menu.Tools.AddTool( key ).InstanceProps.IsFirstInGroup = isFirstInGroup;
		}

		/// <summary>
		/// Builds the menu of the customizer's manager that creates a tool: one item per tool type, then "Existing
		/// tool...". Made again when recreate is set; else only when it is missing.
		/// </summary>
		public static void InitializeNewToolPopupMenu( UltraToolbarsManager internalManager, UltraToolbarsManager managerBeingDesigned, bool recreate )
		{
			PopupMenuTool menu = GetMenu( internalManager, NewToolMenuKey, recreate );
			menu.SharedProps.Caption = SR.GetString( "CustomizerMenu_NewTool" );

			if ( menu.Tools.Count > 0 )
				return;

			foreach ( ToolDefinition definition in UltraToolbarsManager.ToolTypes.Values )
			{
				if ( definition.IsCustom || managerBeingDesigned.ShowBuiltInToolTypesInCustomizer )
					AddMenuItem( internalManager, menu, NewToolPrefix + definition.ToolID, definition.ToString(), false );
			}

			AddMenuItem( internalManager, menu, ExistingToolKey, SR.GetString( "CustomizerMenu_ExistingTool" ), true );
		}

		/// <summary>
		/// Builds the context menu of a tool: Delete, Begin a Group, Convert... (in the designer), and the new tool menu
		/// when asked.
		/// </summary>
		public static void InitializeEditToolPopupMenu( UltraToolbarsManager internalManager, ToolBase tool, bool includeNewToolMenu, bool isDesignMode )
		{
			PopupMenuTool menu = GetMenu( internalManager, ContextMenuKey, true );

			AddMenuItem( internalManager, menu, DeleteKey, SR.GetString( "CustomizerMenu_Delete" ), false );
			AddMenuItem( internalManager, menu, BeginGroupKey, SR.GetString( tool.IsFirstInGroupResolved ? "CustomizerMenu_EndGroup" : "CustomizerMenu_BeginGroup" ), false );

			if ( isDesignMode )
				AddMenuItem( internalManager, menu, ConvertKey, SR.GetString( "CustomizerMenu_Convert" ), false );

			if ( includeNewToolMenu )
			{
				InitializeNewToolPopupMenu( internalManager, tool.ToolbarsManager, false );
				menu.Tools.AddTool( NewToolMenuKey ).InstanceProps.IsFirstInGroup = true;
			}
		}

		/// <summary>Redraws the tool when its context menu closes (its highlight goes).</summary>
		public static void ProcessEditToolPopupMenuCloseUp( ToolBase tool, bool isDesignMode, ToolDropdownEventArgs e )
		{
			if ( e.Tool.Key == ContextMenuKey && tool != null && tool.UIElement != null )
				tool.UIElement.Invalidate();
		}

		/// <summary>
		/// Carries out a command of a tool's context menu on the tool; returns true when the click was one of them.
		/// </summary>
		public static bool ProcessEditToolPopupMenuClick( ToolBase tool, bool isDesignMode, ToolClickEventArgs e )
		{
			if ( tool == null )
				return false;

			switch ( e.Tool.Key )
			{
				case DeleteKey:
					if ( tool.ParentCollection != null )
						tool.ParentCollection.Remove( tool );
					return true;

				case BeginGroupKey:
					if ( isDesignMode )
						tool.InstanceProps.IsFirstInGroup = !tool.InstanceProps.IsFirstInGroup;
					else
						tool.CustomizedIsFirstInGroup = tool.IsFirstInGroupResolved ? DefaultableBoolean.False : DefaultableBoolean.True;
					return true;

				case ConvertKey:
					using ( CustomizeDialogConvertTool dialog = new CustomizeDialogConvertTool( tool ) )
						ShowDialog( tool.ToolbarsManager, dialog, true );
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Carries out a command of the new tool menu for the place of the tool (a place holder or a tool being edited):
		/// creates a tool of the chosen type, or inserts existing tools, there. Returns true when the click was one of them.
		/// </summary>
		public static bool ProcessNewToolPopupMenuClick( UltraToolbarsManager manager, IToolbarCustomizer customizer, ToolBase tool, ToolClickEventArgs e )
		{
			if ( tool == null )
				return false;

			string key = e.Tool.Key;
			bool onMenu = tool.OwnerIsMenu;
			bool onToolbar = tool.OwnerIsToolbar;
			bool onVerticalToolbar = onToolbar && tool.OwningToolbar.IsVertical;

			if ( key.StartsWith( NewToolPrefix ) )
			{
				Guid toolID = new Guid( key.Substring( NewToolPrefix.Length ) );

				using ( CustomizeDialogNewTool dialog = new CustomizeDialogNewTool( manager, customizer, string.Empty, onMenu, onToolbar, onVerticalToolbar, toolID, true ) )
					ShowDialog( manager, dialog, true );

				return true;
			}

			if ( key == ExistingToolKey )
			{
				ToolsCollection tools = tool.ParentCollection as ToolsCollection;

				if ( tools != null )
				{
					using ( CustomizeDialogExistingTool dialog = new CustomizeDialogExistingTool( customizer, onMenu, onToolbar, onVerticalToolbar, tools, tool.Index, manager.Tools ) )
						ShowDialog( manager, dialog, true );
				}

				return true;
			}

			return false;
		}

		#endregion //Customizer context menus
	}
}
