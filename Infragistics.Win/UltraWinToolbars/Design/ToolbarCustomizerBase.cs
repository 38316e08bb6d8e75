using System;
using System.Drawing;
using System.Security;
using System.Security.Permissions;

using System.Windows.Forms;

using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars.Design
{
    /// <summary>
    /// Root class of class hierarchy for IToolbarCustomizer implemenatation.
    /// </summary>
    internal abstract class ToolbarCustomizerBase : IToolbarCustomizer, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Null outside customize mode. It is set only by OnEnterCustomizeMode and cleared by
        /// OnExitCustomizeMode.
        /// </summary>
        private UltraToolbarsManager	managerBeingDesigned = null;
		private bool					isDisposed = false;

        #endregion // Member Variables

        #region Security-demanding code

        /// <summary>
        /// Call this on entering runtime customization mode. This method is defined in the base class for code maintenance purposes.
        /// </summary>
        /// <param name="managerBeingDesigned">The ToolbarsManager owner.</param>
        public virtual void OnEnterCustomizeMode(UltraToolbarsManager managerBeingDesigned)
        {
            SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			try
			{
				// Asserting UnmanagedCode lets the keyboard hook be attached even when callers
				// higher up the stack lack that permission. If the assert throws, neither
				// statement below runs: the manager is not recorded and no hook is attached.
				perm.Assert();
				this.managerBeingDesigned = managerBeingDesigned;
				// This handler stays attached until OnExitCustomizeMode removes it, so that call
				// must pair with every successful enter.
				KeyboardHookManager.KeyHook += new KeyHookEventHandler(this.OnKeyboardHookCallback);
			}
			catch (SecurityException)
			{
			}
		}

		/// <summary>
        /// Call this on exiting runtime customization mode. This method is defined in the base class for code maintenance purposes.
        /// </summary>
		public virtual void OnExitCustomizeMode()
        {
            SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			try
			{
				perm.Assert();
				// Once this is cleared, any callback still delivered returns early at the null
				// check in OnKeyboardHookCallback.
				this.managerBeingDesigned = null;
				// A new delegate over the same target and method compares equal, so this removes
				// the handler added on entry.
				KeyboardHookManager.KeyHook -= new KeyHookEventHandler(this.OnKeyboardHookCallback);
			}
			catch (SecurityException)
			{
			}
        }

        #endregion // Security-demanding code

        #region Virtual properties / methods

        /// <summary>
        ///  Called to set / release capture on the UI.
        /// </summary>
        /// <param name="capture">Capture the UI if true, release capture otherwise.</param>
        public virtual void SetCapture(bool capture)
        {
            // With no capture control supplied, capture requests are silently ignored.
            Control control = ControlToReceiveCapture;

            if (control != null)
                control.Capture = capture;
        }

        public virtual void DragItemStart(DragItemType itemType)
        {
            // Context menus close for every drag. Toolbar drags also close the designed manager's
            // popups, which needs ManagerBeingDesigned to be set.
            this.CloseToolContextMenus();

            if (itemType == DragItemType.Toolbar)
                this.ManagerBeingDesigned.PopupManager.CloseAllPopups();
        }

        public virtual void DragItemEnd(DragItemType itemType)
        {
            // do nothing
            return;
        }

        /// <summary>
        ///  Return true to expand toolbars if they can't display all constituent tools.
        /// </summary>
        public virtual bool ExpandToolbarsToDisplayAllTools
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        ///  Specifies the IWin32Window to use as owner of dialog UI elements.
        /// </summary>
        public virtual IWin32Window DialogOwner
        {
            get
            {
                // ManagerBeingDesigned is dereferenced directly, so this is valid only between
                // entering and exiting customize mode.
                return this.ManagerBeingDesigned.DockWithinContainer;
            }
        }
        #endregion // Virtual properties / methods

        #region Protected properties / methods

        /// <summary>
        ///  Root class of class hierarchy for toolbar customizing implementations
        /// </summary>
        protected ToolbarCustomizerBase()
        {
            // do nothing
            return;
        }

        #region ManagerBeingDesigned

        /// <summary>
        ///  Returns the UltraToolbarsManager that is being designed.
        /// </summary>
        protected internal virtual UltraToolbarsManager ManagerBeingDesigned
        {
            get
            {
                return this.managerBeingDesigned;
            }
        }

        #endregion // ManagerBeingDesigned

        #region InternalManager

        /// <summary>
        ///  Returns the UltraToolbarsManager used to display the customizer's popup menus, or null if there is none.
        /// </summary>
        protected virtual UltraToolbarsManager InternalManager
        {
            get
            {
                // With no internal manager, closing context menus, popup hit tests and Escape or
                // navigation handling all do nothing. A derived class must supply one to enable
                // them.
                return null;
            }
        }

        #endregion // InternalManager

        #region Virtual properties / methods

        /// <summary>
        ///  Returns the control to which SetCapture should be applied.
        /// </summary>
        protected abstract System.Windows.Forms.Control ControlToReceiveCapture
        {
            get;
        }

        /// <summary>
        ///  Implementations should call the ToolbarsManager's popup tool Close method to close all popup menus.
        /// </summary>
        public virtual void CloseToolContextMenus()
        {
            if (this.InternalManager != null)
                this.InternalManager.PopupManager.CloseAllPopups();
        }

        /// <summary>
        /// Implementations should display a context menu used to delete selected tool.
        /// This context menu should be displayed when user right clicks on existing tool.
        /// </summary>
        /// <param name="tool">Tool to be edited.</param>
        /// <param name="pt">Initial position of the new tool menu on screen.</param>
        public void DisplayToolContextMenu(ToolBase tool, System.Drawing.Point pt)
        {
            // Rectangle.Empty means no area is excluded. The popup is placed relative to the point
            // alone.
            this.DisplayToolContextMenu(tool, pt, Rectangle.Empty, DropDownPosition.PositionPopupRelativeToPoint);
        }

        /// <summary>
        /// Implementations should display a context menu used to delete selected tool.
        /// This context menu should be displayed when user right clicks on existing tool.
        /// </summary>
        /// <param name="tool">Tool to be edited.</param>
        /// <param name="pt">Initial position of the new tool menu on screen.</param>
        /// <param name="exclusionRect">Rectangle defining the area that must not be obscured by the popup menu</param>
        /// <param name="dropdownPosition">UltraDropDown.DropDownPosition value indicating which location on the popuup should be aligned with the initial screen position (see pt parameter).</param>
        public virtual void DisplayToolContextMenu(ToolBase tool, System.Drawing.Point pt, System.Drawing.Rectangle exclusionRect, DropDownPosition dropdownPosition)
        {
        }

        /// <summary>
        /// Implementations should display a context menu used to create a new tool and insert it into the toolbars collection.
        /// </summary>
        /// <param name="placeHolder">The new tool, to be added to a toolbar</param>
        /// <param name="screenPt">Initial screen position of popup menu</param>
        public virtual void DisplayNewToolContextMenu(NewToolPlaceHolderTool placeHolder, System.Drawing.Point screenPt)
        {
        }

		/// <summary>
		/// Implementations should display a menu listing available toolbars. Called when user right clicks on a toolbar.
		/// </summary>
		/// <param name="screenPt">Position of the popup menu.</param>
		public virtual void DisplayToolbarList(System.Drawing.Point screenPt)
		{
		}

		/// <summary>
		/// Returns true if the specified handle is the current open custom dialog, false otherwise
		/// </summary>
		/// <returns>True for CustomizePage1 or CustomizePage2 window, False otherwise</returns>
		public virtual bool IsCustomizeDialogHandle( IntPtr handle )
		{
			return false;
		}

        /// <summary>
        ///  Implementations should return true if toolbar customization is in effect
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {
                // Enabled by default. Returning false here makes the keyboard hook callback ignore
                // every key.
                return true;
            }
        }

        /// <summary>
        ///  Implementations should return true if the point is within the bounds of the active out-of-process sub-menu.
        /// </summary>
        /// <param name="screenPt">Point in screen coordinates</param>
        /// <returns>True if the point is within the bounds of the active out-of-process sub-menu.</returns>
        public virtual bool IsPointInCurrentOpenSubForm(System.Drawing.Point screenPt)
        {
            return false;
        }

        /// <summary>
        ///  Implementations should return true if the point is within the bounds of the customizer.
        /// </summary>
        /// <param name="screenPt">Point in screen coordinates</param>
        /// <returns>True if the point is within the bounds of the customizer.</returns>
        public virtual bool IsPointOverCustomizer(System.Drawing.Point screenPt)
        {
            return false;
        }

        /// <summary>
        ///  Implementations should return true if the point is within the bounds of one of the manager's displayed popups.
        /// </summary>
        /// <param name="screenPt">Point in screen coordinates</param>
        /// <returns>True if the point is within the bounds of one of the manager's displayed popups.</returns>
        public virtual bool IsPointOverPopupMenu(System.Drawing.Point screenPt)
        {
			if (this.InternalManager != null)
			{
				// The point counts as over a popup if any single popup control contains it.
				foreach (PopupControlBase popup in this.InternalManager.PopupControls)
				{
					if (DesignerUtilities.IsPointOverControl(popup, screenPt))
						return true;
				}
			}

			return false;
        }

        /// <summary>
        ///  Called by the popup menu click handler to insert existing tools into a collection.
        /// </summary>
        /// <param name="destination">The collection into which the selected tools should be inserted.</param>
        public virtual void OnExistingToolsInserted(ToolsCollectionBase destination)
        {
        }

        /// <summary>
        ///  Called when a tool is selected from a tool context menu.
        /// </summary>
        /// <param name="tool">Selected tool</param>
        /// <param name="mousePoint">Position of mouse at time of selection</param>
        public virtual void OnNewCustomizeToolSelected(ToolBase tool, System.Drawing.Point mousePoint)
        {

        }

        /// <summary>
        ///  Called to insert a new tool into the Tools collection of the current active toolbar, at the currently selected index.
        /// </summary>
        /// <param name="tool">Tool to insert at current index in tools collection.</param>
        public virtual void OnNewToolAdded(ToolBase tool)
        { 
        }

        /// <summary>
        ///  Called when a toolbar is clicked.
        /// </summary>
        /// <param name="toolbar">The clicked toolbar</param>
        public virtual void OnToolbarClicked(UltraToolbar toolbar)
        {
        }

        /// <summary>
        ///  Returns the customizer's selected object, or the ToolsManager if no object has been selected.
        /// </summary>
        public virtual object SelectedObject
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        ///  Implementations should return true if the insertion point should be displayed at 
        ///  the current mouse position.
        /// </summary>
        /// <param name="tool">Tool under mouse.</param>
        /// <param name="toolElement">UIelement under mouse.</param>
        /// <returns>True if the insertion point should be displayed at the current mouse position.</returns>
        public virtual bool ShouldDisplayInsertionPoint(ToolBase tool, UIElement toolElement)
        {
            return false;
        }

        /// <summary>
        ///  Returns whether the toolbar list should be displayed.
        /// </summary>
        public virtual bool ShouldDisplayToolbarList
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        ///  Returns whether the "New Toolbar" button should be displayed in the Toolbar UI element.
        /// </summary>
        public virtual bool ShouldDisplayNewToolbarButton
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        ///  Returns whether the "New Tool" button should be displayed in a FlowFlow element.
        /// </summary>
        public virtual bool ShouldDisplayNewToolPlaceHolder
        {
            get
            {
                return false;
            }
        }
        #endregion // Virtual Properties / methods

        #region Private properties / methods

        /// <summary>
        /// Called in response to a keyboard event.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">A KeyHookEventArgs that contains the event data.</param>
        protected virtual void OnKeyboardHookCallback(object sender, KeyHookEventArgs e)
        {
            // Keys are ignored while customization is disabled or outside customize mode, when no
            // manager is recorded.
            if (!this.IsEnabled)
                return;

            if (this.ManagerBeingDesigned == null)
                return;

            switch (e.EventType)
            {
                case KeyEventType.KeyDown:
                    // KeyData carries modifier flags, so a key reported together with a modifier
                    // does not match these cases.
                    switch (e.KeyData)
                    {
                        // Any tool drag is cancelled before popups are closed. Escape is marked
                        // handled even when no drag or popup was active.
                        case Keys.Escape:
                            if (this.ManagerBeingDesigned.ToolBeingDragged != null)
                                this.ManagerBeingDesigned.DragToolCancelled();

                            if (this.InternalManager != null)
                                this.InternalManager.ProcessEscapeKey(true, false);

                            e.Handled = true;
                            return;
                        case Keys.Left:
                        case Keys.Right:
                        case Keys.Up:
                        case Keys.Down:
                        // These keys are marked handled only when the internal manager consumes
                        // them. Otherwise they pass through unhandled.
                        case Keys.Enter:

                            if (this.InternalManager != null)
                            {
                                if (this.InternalManager.ProcessNavigationKey(e.KeyCode, true, false))
                                {
                                    e.Handled = true;
                                    return;
                                }
                            }
                            break;
                        case Keys.ControlKey:
                            if ((this.ManagerBeingDesigned.ToolbarBeingDragged != null) || 
                                (this.ManagerBeingDesigned.ToolBeingDragged != null))
                            {
                                // Setting the cursor to its own position makes the system post a
                                // mouse move, so the drag logic re-checks the Control state
                                // without the mouse moving. The key is left unhandled on purpose.
                                Cursor.Position = Cursor.Position;
                                return;
                            }
                            break;
                    }
                    break;
                case KeyEventType.KeyUp:
                    switch (e.KeyData)
                    {
                        case Keys.ControlKey:
                            if ((this.ManagerBeingDesigned.ToolbarBeingDragged != null) || 
                                (this.ManagerBeingDesigned.ToolBeingDragged != null))
                            {
                                // On Control release, the cursor is re-set in place so the active
                                // drag updates to the new modifier state.
                                Cursor.Position = Cursor.Position;
                                return;
                            }
                            break;
                    }
                    break;
            }
        }

        #endregion // Private properties / methods

        #endregion // Protected properties / methods

		#region Abstract properties / methods

		/// <summary>
		/// Displays the toolbars customization dialog.
		/// </summary>
		public abstract DialogResult ShowDialog(Form form);

		#endregion // Abstract properties / methods

		#region IDisposable implementation

		/// <summary>
		/// Returns true if this customizer has been disposed.
		/// </summary>
		protected internal bool IsDisposed
		{
			get
			{
				return this.isDisposed;
			}
		}

		/// <summary>
		/// Must be implemented to dispose of resources used by this object.
		/// </summary>
		public virtual void Dispose()
		{
			// Set before ExitCustomizeMode, so anything it calls back into already sees IsDisposed
			// as true.
			this.isDisposed = true;

			// Customize mode is exited only when this instance is the manager's current
			// CustomizeDialog. A second Dispose skips the exit once the manager has stopped
			// customizing.
			if (this.ManagerBeingDesigned != null &&
				this.ManagerBeingDesigned.Customizing &&
				this.ManagerBeingDesigned.CustomizeDialog == this)
			{
				this.ManagerBeingDesigned.ExitCustomizeMode(this);
			}
		}
		#endregion // IDisposable implementation
	}
}
