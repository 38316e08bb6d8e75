using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars.Design;
using System.Drawing;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars.Design
{
    #region InPlaceCustomizer

	internal class InPlaceCustomizer : DesignTimeToolbarCustomizerBase
	{
		#region Private Members

		UltraToolbarsManagerDesigner designer = null;
		Control dockWithinContainer = null;
		MenuCommand oldDeleteCommand = null;
		MenuCommand oldMoveLeftCommand = null;
		MenuCommand oldMoveRightCommand = null;
		MenuCommand oldMoveUpCommand = null;
		MenuCommand oldMoveDownCommand = null;
		MenuCommand oldCancelCommand = null;
		bool areHooksDisabled = false;
		DesignerTransaction dragTransaction = null;

		#endregion // Private Members

		#region Constructor/Destructor

		internal InPlaceCustomizer(UltraToolbarsManagerDesigner designer)
		{
			this.designer = designer;
		}

		#endregion // Constructor/Destructor	

		#region Base Class Overrides		

		#region DragItemStart
		public override void DragItemStart(DragItemType itemType)
		{
			// Close the open dropdown if any
			((IToolbarCustomizer)this).CloseToolContextMenus();

			// Get rid of the Delete command as it's causing problems
			// Designer$BUILTIN$MenuCommands$id_Delete = {FCD21313-17E0-11D0-8204-00A0C90F26F9}
			this.RemoveAndStoreMenuCommand(StandardCommands.Delete, ref this.oldDeleteCommand);

			// Designer$BUILTIN$MenuCommands$id_KeyCancel
			this.RemoveAndStoreMenuCommand(MenuCommands.KeyCancel, ref this.oldCancelCommand);

			// Get an IDesignerHost service
			IDesignerHost designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;

			// Create a transaction if it is available
			this.dragTransaction = (designerHost == null) ? null : designerHost.CreateTransaction("UltraToolbarsManager Drag");
			
			// Get an IComponentChangeService service
			IComponentChangeService changeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			// If the service is available, notify it that we would be modifying this control.
			if (changeService != null)
			{
                try
                {
					// Also it doesn't seem to hurt to call OnComponentChanged.
					// 
					changeService.OnComponentChanging(this.ManagerBeingDesigned, null);
 					changeService.OnComponentChanged(this.ManagerBeingDesigned, null, null, null);
                }
                catch
                {
                    // If any exception occurs while OnComponentChanging/OnComponentChanged, 
                    // cancel the transaction and reset the variable to null.
                    if (this.dragTransaction != null) this.dragTransaction.Cancel();
                    this.dragTransaction = null;

                    // rethrow the exception so that the calling function would catch the 
                    // exception properly and terminate the customization.
                    throw;
                }
			}
			
			base.DragItemStart(itemType);
		}
		#endregion //DragItemStart

		#region DragItemEnd
		public override void DragItemEnd(DragItemType itemType)
		{
			RestoreMenuCommand(ref this.oldDeleteCommand);

			RestoreMenuCommand(ref this.oldCancelCommand);

			// Commit the transaction if it is available
			// and reset it to null.
			if (this.dragTransaction != null)
			{
				this.dragTransaction.Commit();

				this.dragTransaction = null;
			}

			base.DragItemEnd(itemType);
		}

		#endregion //DragItemEnd	

		#region IsCustomizeDialogHandle
		public override bool IsCustomizeDialogHandle(IntPtr handle)
		{	
			// Check to see if the handle is for the dockWithinContainer
			if (this.dockWithinContainer         != null && 
				this.dockWithinContainer.IsHandleCreated && 
				this.dockWithinContainer.Handle  == handle)
			{
				return true;
			}
			
			// Call the base class implementation
			return base.IsCustomizeDialogHandle(handle);
		}
		#endregion // IsCustomizeDialogHandle

		#region IsEnabled
		public override bool IsEnabled
		{
			get
			{
				// If the hooks are disabled return false.
				if (this.areHooksDisabled)
					return false;
				
				// If one of the form is active enought has a modal dialog active return false;
				//
				if (Form.ActiveForm != null)
				{
					return false;
				}
					
				
				// Return the base class implementation
				return base.IsEnabled;
			}	
		}
		#endregion // IsEnabled

		#region IsPointInCurrentOpenSubForm
		public override bool IsPointInCurrentOpenSubForm(System.Drawing.Point screenPt)
		{
			// Determine if the point is inside the open forms (e.g. customize dialogs or the new toolbar dialog)
			//
			IntPtr ptr = NativeWindowMethods.WindowFromPointApi(screenPt);
			Control control = Control.FromChildHandle(ptr);
			Form form = control != null ? control.FindForm() : null;

			// OK if the form is one of the open customize diaglogs
			//
			if (form is CustomizeDialogAddCommand || form is CustomizeDialogExistingTool)
				return true;


			// Call base class implementation
			return base.IsPointInCurrentOpenSubForm(screenPt);
		}
		#endregion // IsPointInCurrentOpenSubForm

		#region OnNewCustomizeToolSelected
		/// <summary>
		/// Raised when the active tool changes.
		/// </summary>
		/// <param name="tool"></param>
		/// <param name="mousePoint"></param>
		public override void OnNewCustomizeToolSelected(ToolBase tool, Point mousePoint)
		{
			// Save the last selected object
			//
			this.LastSelectedObject = tool;

			// Call the base class implementation
			base.OnNewCustomizeToolSelected (tool, mousePoint);
		}
		#endregion // OnNewCustomizeToolSelected

		#region OnToolbarClicked(UltraToolbar)
		/// <summary>
		/// Raised when a toolbar is clicked
		/// </summary>
		/// <param name="toolbar"></param>
		public override void OnToolbarClicked(UltraToolbar toolbar)
		{
			this.LastSelectedObject = toolbar;

			base.OnToolbarClicked(toolbar);
		}
		#endregion // OnToolbarClicked(UltraToolbar)

		#region ShouldDisplayNewToolbarButton
		public override bool ShouldDisplayNewToolbarButton
		{
			get
			{
				// Don't show the add new toolbar button for read-only toolbards
				//
				return this.designer.IsInheritedReadOnly == false;
			}
		}
		#endregion // ShouldDisplayNewToolbarButton

		#region ShouldDisplayNewToolPlaceHolder
		/// <summary>
		/// Returns a boolean indicating if the new tool placeholder should be drawn
		/// </summary>
		public override bool ShouldDisplayNewToolPlaceHolder
		{
			get
			{
				// Don't show the add new button area for read-only toolbards
				//
				return this.designer.IsInheritedReadOnly == false;
			}
		}		
		#endregion // ShouldDisplayNewToolPlaceHolder

		#region ShouldDisplayToolbarList
		public override bool ShouldDisplayToolbarList
		{
			get
			{
				// Don't show the Add button if read-only
				//
				return this.designer.IsInheritedReadOnly == false;
			}
		}
		#endregion // ShouldDisplayToolbarList

		#region Dispose
		public override void Dispose()
		{
			// Dispose the overlay control
			if (null != this.dockWithinContainer)
			{
				this.dockWithinContainer.Dispose();
				dockWithinContainer = null;
			}

			base.Dispose();
		}
		#endregion // Dispose

		#endregion // Base Class Overrides

		#region Private Properties

		#region Container
		private Control Container
		{
			get
			{
				// We don't really need this dockWithinContainer, but we must ProcessCmdKey to intercept anything 
				// like the Delete key, else the winforms designer will handle this key and delete our object prematurely
				// which we don't want since our Customization Dialogs allow for an edit the caption feature
				//
				if (null == this.dockWithinContainer && this.IsDisposed == false)
				{
                    // The dock within container does not capture the mouse because this causes
                    // problems in the winforms designer. The tool window takes care of mouse events in the dock
                    // within container.
                    // 
					this.dockWithinContainer = new Form();

					this.dockWithinContainer.MouseDown += new MouseEventHandler(this.OnDockWithinContainerMouseDown);
					this.dockWithinContainer.MouseUp   += new MouseEventHandler(this.OnDockWithinContainerMouseUp);
					this.dockWithinContainer.MouseMove += new MouseEventHandler(this.OnDockWithinContainerMouseMove);
				}

				return this.dockWithinContainer;
			}	
		}
		#endregion // Container

		#endregion // Private Properties

		#region Private Methods

		#region GetService
		private object GetService(Type serviceType)
		{
			if (this.designer.Component == null)
				return null;

			ISite site = this.designer.Component.Site;

			if (site != null)
				return site.GetService(serviceType);

			return null;
		}				
		#endregion // GetService

		#region EnterCustomizeMode
		internal void EnterCustomizeMode()
		{
			UltraToolbarsManager manager = this.ManagerBeingDesigned;
			manager.EnterCustomizeMode(this);

			this.InvalidateOverlayControl();
		}
		#endregion // EnterCustomizeMode

		#region ExitCustomizeMode
		internal void ExitCustomizeMode()
		{             
			UltraToolbarsManager manager = ManagerBeingDesigned;

            // The Customizing property may have changed to false if the customize window was closed
            // via the close button (on the titlebar).
            //
			if ( manager.Customizing && manager.CustomizeDialog == this )
			{
				manager.ExitCustomizeMode( this );
			}

			this.InvalidateOverlayControl();
		}
		#endregion // ExitCustomizeMode	
	
		#region RemoveAndStoreMenuCommand
		private void RemoveAndStoreMenuCommand(CommandID commandId, ref MenuCommand command)
		{
			if (command != null)
				return;

			// Get the command
			IMenuCommandService menuCommandService = this.GetService(typeof(IMenuCommandService)) as IMenuCommandService;

			// If the service is available, get the command
			if (menuCommandService != null)
			{
				command = menuCommandService.FindCommand(commandId);

				// Remove the command if it is available
				if (command != null)
				{
					menuCommandService.RemoveCommand(command);
				}
			}
		}
		#endregion //RemoveAndStoreMenuCommand

		#region RestoreMenuCommand
		private void RestoreMenuCommand(ref MenuCommand command)
		{
			// Restore the command if it exists
			if (command == null)
				return;

			// Get the command
			IMenuCommandService menuCommandService = this.GetService(typeof(IMenuCommandService)) as IMenuCommandService;

			// If the service is available, get the command
			if (menuCommandService != null)
			{
				menuCommandService.AddCommand(command);
			}

			// Reset the command
			command = null;
		}
		#endregion //RestoreMenuCommand

		#endregion // Private Methods

		#region Base Class Overrides

		#region AreNativeHooksDisabled
		internal bool AreNativeHooksDisabled
		{
			get
			{
				return this.areHooksDisabled;
			}
			set
			{
				this.areHooksDisabled = value;
			}
		}
		#endregion // AreNativeHooksDisabled	
   
		#endregion // Base Class Overrides

		#region Private Methods

		#region OnDockWithinContainerMouseDown
		private void OnDockWithinContainerMouseDown(object sender, MouseEventArgs e)
		{
			this.ManagerBeingDesigned.OnCustomizeDialogMouseDown(e);
		}
		#endregion // OnDockWithinContainerMouseDown
		
		#region OnDockWithinContainerMouseUp
		private void OnDockWithinContainerMouseUp(object sender, MouseEventArgs e)
		{
			this.ManagerBeingDesigned.OnCustomizeDialogMouseUp(e);
		}
		#endregion // OnDockWithinContainerMouseUp
		
		#region OnDockWithinContainerMouseMove
		private void OnDockWithinContainerMouseMove(object sender, MouseEventArgs e)
		{
			this.ManagerBeingDesigned.OnCustomizeDialogMouseMove(e);
		}
		#endregion // OnDockWithinContainerMouseMove

        #region InvalidateOverlayControl
        private void InvalidateOverlayControl()
        {
            Type selUIType = Type.GetType("System.Windows.Forms.Design.ISelectionUIService, System.Design");

            if (null == selUIType)
                return;

            object selUI = this.GetService(selUIType);

            if (null == selUI)
                return;

            try
            {
                System.Reflection.MethodInfo mi = selUIType.GetMethod("SyncSelection");

                if (null != mi)
                    mi.Invoke(selUI, new object[0]);
            }
            catch
            {
                Debug.Fail("Failed to sync selection");
            }            
        }
        #endregion //InvalidateOverlayControl

		#endregion //Private Methods

		#region Base Class Overrides

		#region OnToolContextMenuCloseup
		protected override void OnToolContextMenuCloseup( object sender, ToolDropdownEventArgs e )
		{
			// Call the base class implementation first
			base.OnToolContextMenuCloseup(sender, e);

			// If the dropdown is for a tool hosted by the manager, restore the commands that we removed
			if (e.Tool.OwnerIsToolbarsManager)
			{
				this.RestoreMenuCommand(ref this.oldDeleteCommand);

				this.RestoreMenuCommand(ref this.oldMoveDownCommand);

				this.RestoreMenuCommand(ref this.oldMoveLeftCommand);

				this.RestoreMenuCommand(ref this.oldMoveRightCommand);

				this.RestoreMenuCommand(ref this.oldMoveUpCommand);

				this.RestoreMenuCommand(ref this.oldCancelCommand);
			}
		}
		#endregion //OnToolContextMenuCloseup

		#region OnToolContextMenuDropDown
		protected override void OnToolContextMenuDropDown( object sender, ToolDropdownEventArgs e )
		{
			// If the dropdown is for a tool hosted by the manager, we need to remove some commands since they 
			// interfere with our custom edit
			if (e.Tool.OwnerIsToolbarsManager)
			{
				// Designer$BUILTIN$MenuCommands$id_Delete = {FCD21313-17E0-11D0-8204-00A0C90F26F9}
				this.RemoveAndStoreMenuCommand(StandardCommands.Delete, ref this.oldDeleteCommand);

				// Designer$BUILTIN$MenuCommands$id_KeyMoveDown
				this.RemoveAndStoreMenuCommand(MenuCommands.KeyMoveDown, ref this.oldMoveDownCommand);

				// Designer$BUILTIN$MenuCommands$id_KeyMoveLeft
				this.RemoveAndStoreMenuCommand(MenuCommands.KeyMoveLeft, ref this.oldMoveLeftCommand);

				// Designer$BUILTIN$MenuCommands$id_KeyMoveRight
				this.RemoveAndStoreMenuCommand(MenuCommands.KeyMoveRight, ref this.oldMoveRightCommand);

				// Designer$BUILTIN$MenuCommands$id_KeyMoveUp
				this.RemoveAndStoreMenuCommand(MenuCommands.KeyMoveUp, ref this.oldMoveUpCommand);

				// Designer$BUILTIN$MenuCommands$id_KeyCancel
				this.RemoveAndStoreMenuCommand(MenuCommands.KeyCancel, ref this.oldCancelCommand);
			}

			// Call the base class implementation last
			base.OnToolContextMenuDropDown(sender, e);
		}
		#endregion // OnToolContextMenuDropDown

		#region IsDesignMode
		protected override bool IsDesignMode
		{
			get
			{
				return true;
			}
		}
		#endregion // IsDesignMode

		#region ControlToReceiveCapture
		protected override Control ControlToReceiveCapture
		{
			get
			{
				return this.DockWithinContainer;
			}
		}
		#endregion // ControlToReceiveCapture

		#region DockWithinContainer
		protected override Control DockWithinContainer
		{
			get
			{
				return this.Container;
			}
		}
		#endregion // DockWithinContainer

		#region ManagerBeingDesigned
		protected internal override UltraToolbarsManager ManagerBeingDesigned
		{
			get
			{
				return this.designer.Component as UltraToolbarsManager;
			}
		}
		#endregion // ManagerBeingDesigned		

		#region ShowDialog

		public override DialogResult ShowDialog(Form form)
		{
			// Call static method
			return DesignerUtilities.ShowDialog(this.ManagerBeingDesigned, form, false);
		}

		#endregion // ShowDialog

		#region OnKeyboardHookCallback

		/// <summary>
		/// Called when the keyboard hook is called. This virtual method should be overridden to handle the hook interception.
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The KeyHook event arguments.</param>
		protected override void OnKeyboardHookCallback(object sender, KeyHookEventArgs e)
		{            
			// Call the base class
			base.OnKeyboardHookCallback(sender, e);

			// If the base class already handled this event, let it go and bail out...
			if (e.Handled)
				return;
					
			// See if the current instance of the filter is disabled:
			// i.e. we've stepped inside a dialog box or something of the like
			if (!this.IsEnabled)
				return;

			// Bail out if the manager has been disposed
			if (null == this.ManagerBeingDesigned)
				return;

			if (e.EventType == KeyEventType.KeyDown)
			{
				switch (e.KeyData)
				{
					case Keys.Delete:
					{
						if (this.SelectedObject is ToolBase)
						{
							ToolBase t = this.SelectedObject as ToolBase;

							// Clear selection
							//
							this.LastSelectedObject = null;

							if ( t.ParentCollection != null )
								t.ParentCollection.Remove( t );
							
                            // If we don't set ToolBeingCustomized to null, the last tool that was hovered over 
                            // gets removed on UltraToolbarsManager.OnToolReceivedFocus.
                            // 
                            this.ManagerBeingDesigned.ToolBeingCustomized = null;
							
							e.Handled = true;
						}
						else if (this.SelectedObject is UltraToolbar)
						{
							UltraToolbar t = this.SelectedObject as UltraToolbar;

							// Clear selection
							//
							this.LastSelectedObject = null;

							if ( t.ParentCollection != null )
								t.ParentCollection.Remove( t );

							e.Handled = true;
						}

						break;
					}
				}
			}
		}

		#endregion // OnKeyboardHookCallback

		#endregion Base Class Overrides
	}
	#endregion // InPlaceCustomizer
}
