using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars.Design
{
    /// <summary>
    /// Root class of class hierarchy for IToolbarCustomizer implemenatation and UltraToolbarsManager design-time UI support.
	/// </summary>
	internal abstract class DesignTimeToolbarCustomizerBase : ToolbarCustomizerBase
    {
        #region Member Variables

        private ToolBase						toolBeingEdited = null;
		private NewToolPlaceHolderTool			placeHolderTool = null;
		private bool							isProcessingNewToolMenuClick = false;
		private ToolbarListMenuAgent			toolbarListAgent = null;
		private object							lastSelectedObject = null;
		private UltraToolbarsManager			internalToolbarsManager = null;

        #endregion // Member Variables

		#region Security-demanding code

		/// <summary>
		/// Call this on entering customize mode.
		/// </summary>
		/// <param name="managerBeingDesigned">The ToolbarsManager owner.</param>
		public override void OnEnterCustomizeMode(UltraToolbarsManager managerBeingDesigned)
		{
			base.OnEnterCustomizeMode( managerBeingDesigned );

			this.LastSelectedObject = null;
		}

		/// <summary>
		/// Call this on exiting customize mode.
		/// </summary>
		public override void OnExitCustomizeMode()
		{
			base.OnExitCustomizeMode();

			this.LastSelectedObject = null;
		}
		#endregion  // Security-demanding code

		#region Private/Internal properties / methods
	

		/// <summary>
		/// Implements an UltraToolbarsManager for use with toolbar pop-ups.
		/// </summary>
		protected override UltraToolbarsManager InternalManager
		{
			get
			{
				if (this.internalToolbarsManager == null)
				{
					if (!this.IsDisposed)
					{
						this.internalToolbarsManager = new UltraToolbarsManager();
						this.internalToolbarsManager.IsCustomizerToolbarManager = true;
						this.internalToolbarsManager.DockWithinContainer = this.DockWithinContainer;
						this.internalToolbarsManager.AfterToolCloseup += new ToolDropdownEventHandler(this.OnToolContextMenuCloseup);
						this.internalToolbarsManager.ToolClick += new ToolClickEventHandler(this.OnToolContextMenuClick);
						this.internalToolbarsManager.AfterToolDropdown += new ToolDropdownEventHandler(this.OnToolContextMenuDropDown);
					}
				}

				if (this.ManagerBeingDesigned != null && this.internalToolbarsManager != null)
					this.internalToolbarsManager.Style = this.ManagerBeingDesigned.Style;

				return this.internalToolbarsManager;
			}
		}

		/// <summary>
		///  Current place holder for creating a new tool.
		/// </summary>
		protected NewToolPlaceHolderTool PlaceHolderTool
		{
			get
			{
				return this.placeHolderTool;
			}
			set 
			{
				this.placeHolderTool = value;
				this.toolBeingEdited = null;
			}
		}

		/// <summary>
		///  Tool-related context menus are either for placeholder tools, or for existing toolbars
		/// </summary>
		protected ToolBase ToolBeingEdited
		{
			get
			{
				return this.toolBeingEdited;
			}
			set
			{
				this.toolBeingEdited = value;
				this.placeHolderTool = null;
			}
		}
        /// <summary>
        ///  Return the last tool, toolbar or manager selected by the user.
        /// </summary>
        protected object LastSelectedObject
        {
            get
            {
                return this.lastSelectedObject;
            }
            set
            {
                if (value == this.lastSelectedObject)
                    return;

					UltraToolbar tb = this.lastSelectedObject as UltraToolbar;
					if ( tb != null && !tb.Disposed && tb.UIElement != null )
						tb.UIElement.Invalidate( false );

					if ( value is UltraToolbar )
						this.ManagerBeingDesigned.ToolBeingCustomized = null;

				this.lastSelectedObject = value;

				if ( value is UltraToolbar && ((UltraToolbar)value).UIElement != null )
					((UltraToolbar)value).UIElement.Invalidate( false );
				

				if ( ( value is UltraToolbar && ((UltraToolbar)value).Inherited ) ||
					 ( value is ToolBase && ((ToolBase)value).Inherited ) )
				{
					this.lastSelectedObject = null;
				}
                    

                TypeDescriptor.Refresh(this.ManagerBeingDesigned);
            }
        }

        private ToolbarListMenuAgent ToolbarListAgent
        {
            get
            {
				if (this.toolbarListAgent == null)
				{
					if (!this.IsDisposed)
					{
						if (this.ShouldDisplayToolbarList)
							this.toolbarListAgent = new ToolbarListMenuAgent(this.InternalManager);
					}
				}
                return this.toolbarListAgent;
            }
        }

        /// <summary>
        ///  Current tool being added or inserted
        /// </summary>
        protected ToolBase ToolBeingCustomized
        {
            get
            {
                return this.ToolBeingEdited != null ? this.ToolBeingEdited : this.placeHolderTool;
            }
        }

		/// <summary>
		/// Called to refresh context menus as they are dropping down to include the latest toolbar changes.
		/// </summary>
		/// <param name="sender">Source of the Event.</param>
		/// <param name="e">A ToolDropdownEventArgs that contains the event data.</param>
		protected virtual void OnToolContextMenuDropDown(object sender, ToolDropdownEventArgs e)
		{
			if (e.Tool.Key == "new_tool_menu")
				DesignerUtilities.InitializeNewToolPopupMenu(this.InternalManager, this.ManagerBeingDesigned, false);
		}

        /// <summary>
        /// Called to do cleanup after the user exits a context menu relating to an existing tool.
        /// </summary>
        /// <param name="sender">Source of the Event.</param>
        /// <param name="e">A ToolDropdownEventArgs that contains the event data.</param>
        protected virtual void OnToolContextMenuCloseup(object sender, ToolDropdownEventArgs e)
        {
			DesignerUtilities.ProcessEditToolPopupMenuCloseUp(this.ToolBeingEdited, this.IsDesignMode, e);
        }

        /// <summary>
        /// Called to process clicks on menu items displayed in a context menu.
        /// </summary>
        /// <param name="sender">Source of the Event.</param>
        /// <param name="e">A ToolClickEventArgs that contains the event data.</param>
        protected virtual void OnToolContextMenuClick(object sender, ToolClickEventArgs e)
        {
            // process "Delete" or "ToolProperties" menu selected from a context menu displayed for an existing tool.
			if (DesignerUtilities.ProcessEditToolPopupMenuClick(this.toolBeingEdited, this.IsDesignMode, e))
                return;

            // else, process "new tool" context menu selections:
            ToolBase tool = this.ToolBeingCustomized;

            bool wasProcessingNewToolMenuClick = this.isProcessingNewToolMenuClick;
            this.isProcessingNewToolMenuClick = true;
            try
            {
                UIElement te = tool.UIElement;
                if (te != null && te.Parent != null)
                    te.Parent.Invalidate(false);

				// process menu item selected from the "new tool" context menu
                if ( DesignerUtilities.ProcessNewToolPopupMenuClick( this.ManagerBeingDesigned, this, tool, e ) )
                    return;
            }
			finally
			{
				this.isProcessingNewToolMenuClick = wasProcessingNewToolMenuClick;
				UIElement te = tool.UIElement;

				if (te != null && te.Parent != null)
					te.Parent.Invalidate(false);
			}
        }
		#endregion // Private/Internal properties / methods

		#region Abstract properties / methods

		/// <summary>
		///  Returns true if the manager and toolbars should be drawn in design-time mode.
		/// </summary>
		protected abstract bool IsDesignMode
		{
			get;
		}

		/// <summary>
		///  Returns the control within which the internal popup menus are hosted.
		/// </summary>
		protected abstract System.Windows.Forms.Control DockWithinContainer
		{
			get;
		}

		#endregion // Abstract properties / methods

        #region IToolbarCustomizer Implementation

		/// <summary>
		/// Implementations should display a context menu used to create a new tool and insert it into the toolbars collection.
		/// </summary>
		/// <param name="placeHolder">The new tool, to be added to a toolbar</param>
		/// <param name="screenPt">Initial screen position of popup menu</param>
		public override void DisplayNewToolContextMenu(NewToolPlaceHolderTool placeHolder, System.Drawing.Point screenPt)
		{
			if (this.InternalManager == null)
				return;

			this.CloseToolContextMenus();
			this.ManagerBeingDesigned.ToolBeingCustomized = null;
			this.PlaceHolderTool = placeHolder;
			DesignerUtilities.InitializeNewToolPopupMenu(this.InternalManager, this.ManagerBeingDesigned, true);
			this.InternalManager.ShowPopup("new_tool_menu", screenPt, null, System.Drawing.Rectangle.Empty, DropDownPosition.PositionPopupRelativeToPoint, null);
		}

		/// <summary>
		/// Implementations should display a context menu used to delete selected tool.
		/// This context menu should be displayed when user right clicks on existing tool.
		/// </summary>
		/// <param name="tool">Tool to be edited.</param>
		/// <param name="pt">Initial position of the new tool menu on screen.</param>
		/// <param name="exclusionRect">Rectangle defining the area that must not be obscured by the popup menu</param>
		/// <param name="dropdownPosition">UltraDropDown.DropDownPosition value indicating which location on the popuup should be aligned with the initial screen position (see pt parameter).</param>
		public override void DisplayToolContextMenu(ToolBase tool, System.Drawing.Point pt, System.Drawing.Rectangle exclusionRect, DropDownPosition dropdownPosition)
		{
			this.CloseToolContextMenus();

			if (tool == null)
				return;

			if (this.InternalManager == null)
				return;

			this.ToolBeingEdited = tool;                  

			DesignerUtilities.InitializeEditToolPopupMenu(this.InternalManager, this.ToolBeingEdited, true, this.IsDesignMode);
			this.InternalManager.ShowPopup("context_menu", pt, null, exclusionRect, dropdownPosition, null);
		}

		/// <summary>
		/// Implementations should display a menu listing available toolbars. Called when user right clicks on a toolbar.
		/// </summary>
		/// <param name="screenPt">Position of the popup menu.</param>
		public override void DisplayToolbarList(System.Drawing.Point screenPt)
		{
			this.CloseToolContextMenus();

			if (!this.ShouldDisplayToolbarList)
				return;

			this.ToolbarListAgent.MenuItems.Clear();

			foreach (UltraToolbar tb in this.ManagerBeingDesigned.Toolbars)
			{
				if (!tb.IsMainMenuBar)
					this.ToolbarListAgent.MenuItems.Add(new ToolbarListMenuItem(tb));
			}

			this.ToolbarListAgent.DropDown(this.DockWithinContainer, screenPt, Rectangle.Empty, DropDownPosition.PositionPopupRelativeToPoint, false, true, false, true);
		}

		/// <summary>
		///  Return true to expand toolbars if they can't display all constituent tools.
		/// </summary>
		public override bool ExpandToolbarsToDisplayAllTools
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		///  Called by the popup menu click handler to insert existing tools into a collection.
		/// </summary>
		/// <param name="destination">The collection into which the selected tools should be inserted.</param>
		public override void OnExistingToolsInserted(ToolsCollectionBase destination)
		{
			if (destination != null && destination.OwnerIsPopupMenu)
				((PopupMenuTool)destination.Owner).RefreshDropDownContents();
		}

		/// <summary>
		///  Called to insert a new tool into the Tools collection of the current active toolbar, at the currently selected index.
		/// </summary>
		/// <param name="tool">Tool to insert at current index in tools collection.</param>
		public override void OnNewToolAdded(ToolBase tool)
		{
			ToolBase currentTool = this.ToolBeingCustomized;

			if (currentTool == null)
				return;

			int insertIndex = currentTool.ParentCollection.IndexOf(currentTool);

			if (insertIndex < 0)
				insertIndex = currentTool.ParentCollection.Count;

			currentTool.ParentCollection.InternalInsertAt(tool, insertIndex, false);

			if (currentTool.InstanceProps.IsFirstInGroup)
			{
				currentTool.InstanceProps.IsFirstInGroup = false;
				currentTool.ParentCollection[insertIndex].InstanceProps.IsFirstInGroup = true;
			}

			this.OnExistingToolsInserted( currentTool.ParentCollection );
		}

		/// <summary>
		///  Returns the customizer's selected object, or the ToolsManager if no object has been selected.
		/// </summary>
		public override object SelectedObject
		{
			get
			{
				// Return the last selected object, which could be a toolbar or a tool.
				//
				return this.LastSelectedObject;
			}
		}

		/// <summary>
		///  Implementations should return true if the insertion point should be displayed at 
		///  the current mouse position.
		/// </summary>
		/// <param name="tool">Tool under mouse.</param>
		/// <param name="toolElement">UIelement under mouse.</param>
		/// <returns>True if the insertion point should be displayed at 
		///  the current mouse position, False othewise.</returns>
		public override bool ShouldDisplayInsertionPoint(ToolBase tool, UIElement toolElement)
		{
			return this.isProcessingNewToolMenuClick &&
				tool != null &&
				tool == this.ToolBeingCustomized &&
				tool.ParentCollection.GetOccurrenceNumber(tool) == this.ToolBeingCustomized.ParentCollection.GetOccurrenceNumber(this.ToolBeingCustomized);
		}

		/// <summary>
		///  Returns whether the toolbar list should be displayed.
		/// </summary>
		public override bool ShouldDisplayToolbarList
		{
			get
			{
				return true;
			}
		}

		#endregion // IToolbarCustomizer Implementation

		#region IDisposable implementation

		/// <summary>
		/// Releases the internal toolbars manager and disposes of the customizer.
		/// </summary>
		public override void Dispose()
		{
			if (this.internalToolbarsManager != null)
			{
				this.internalToolbarsManager.Dispose();
				this.internalToolbarsManager = null;
			}

			base.Dispose();  // base will exit customize mode
		}

		#endregion // IDisposable implementation
    }
}
