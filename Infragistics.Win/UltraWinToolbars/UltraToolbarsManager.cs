using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization.Formatters.Soap;
using System.Resources;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A centralized toolbar utility that when added to a form displays a customizable toolbar area on the form and allows an
    /// end-user to add, remove and position a set of user-defined tools.
    /// </summary>
    public partial class UltraToolbarsManager : Infragistics.Win.UltraComponentControlManagerBase, Infragistics.Shared.IUltraLicensedComponent, System.ComponentModel.ISupportInitialize, IToolsCollectionOwner, System.ComponentModel.IExtenderProvider, System.Windows.Forms.IMessageFilter, Infragistics.Win.IImageListProvider, Infragistics.Win.UltraWinToolbars.IPopupItemProvider
    {
        #region Scratch

        #region OnDragTearaway methods

        // Called by the ToolbarDragMouseCapture class when a mouse move occurs during a tearaway drag
        internal void OnDragTearawayMove()
        {
            
            Point  p ;

            if (this.tearawayBeingDragged == null)
                return;

            // determine the mouse movement delta
            Point screenPoint = System.Windows.Forms.Control.MousePosition;
            if (screenPoint == this.tearawayCapturePoint)
                return;

            // if the drag threshhold hasn't been reached yet
            // keep waiting
            if (this.tearawayDragIsPending)
            {
                if (!this.tearawayDragThreshholdRect.Contains(screenPoint))
                {
                    // switch to actually dragging the tearaway
                    this.tearawayDragIsPending = false;

                    // Hide the tooltip
                    this.HideToolTip();

                    // Grab the tearaway toolbar and dock it
                    UltraToolbar toolbar = this.tearawayBeingDragged.TearawayToolbar;

                    // Make the tearaway toolbar floating if it isn't already shown as floating.
                    if (!toolbar.VisibleResolved || toolbar.DockedPosition != DockedPosition.Floating)
                        toolbar.SetDockedPosition(DockedPosition.Floating);

                    // move the floating window to the new position
                    p = screenPoint;

                    // adjust the point by the drag offset
                    p.Offset(-this.tearawayDragOffset.X, -this.tearawayDragOffset.Y);

                    FloatingToolbarWindowBase floatingWindow = GetFloatingWindow(toolbar);
                    floatingWindow.Location = p;

                    if (!toolbar.VisibleResolved)
                        toolbar.Visible = true;

                    // Hide the menu we were tearing away.       
                    this.tearawayBeingDragged.MenuAgent.HideDropDown();    

                    // Reparent the bumped controls
                    //
                    UltraToolbarsDockArea dockArea = this.GetToolbarDockArea( toolbar );
                    if ( null != dockArea )
                        dockArea.ReparentContainedControls( toolbar, true );
                }
            }
            else
            {
                // ----------------------------------------------------------------------
                // Show the tearaway dropdown only until the mouse is dragged.
                //
                if ( this.tearawayBeingDragged.OwnerIsMenu || this.tearawayBeingDragged.OwnerIsToolbar )
                {
                    if ( this.tearawayDragThreshholdRect.Contains( screenPoint ) )
                    {
                        UltraToolbar tearawayToolbar = this.tearawayBeingDragged.TearawayToolbar;

                        this.isUnhidingTearawayDropdown = true;

                        try
                        {
                            tearawayToolbar.Visible = false;
                            this.tearawayBeingDragged.MenuAgent.UnHideDropDown( );
                        }
                        finally
                        {
                            this.isUnhidingTearawayDropdown = false;
                        }

                        this.tearawayDragIsPending = true;
                        return;
                    }

                }
                //-----------------------------------------------------------------------

                // drag the tearaway tool as a tearaway toolbar
                p = screenPoint;

                // adjust the point by the drag offset
                p.Offset(-this.tearawayDragOffset.X, -this.tearawayDragOffset.Y);

                FloatingToolbarWindowBase floatingWindow = GetFloatingWindow( this.tearawayBeingDragged.TearawayToolbar );

                floatingWindow.Location = p;
            }
        }

        // Called by the ToolbarDragMouseCapture when the tearaway drag is finished
        internal void OnDragTearawayEnd()
        {
            UltraToolbar toolbar;

            // restore the default cursor
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            DropDownManager.ResumeAutoCloseUp();

            this.FireEvent( ToolbarEventIds.ToolbarModified,
                new ToolbarModifiedEventArgs( this.tearawayBeingDragged.TearawayToolbar, ToolbarChangeType.EndDrag ) );

            // Don't give capture back to the toolbar if the dropdown of the tearaway has been hidden.
            // 
            if (this.tearawayBeingDragged.MenuAgent.IsDropDownHidden)
            {
                // close all open popups
                this.PopupManager.CloseAllPopups();

                // release the toolbar with capture so its state doesn't get messed up
                toolbarWithCapture = null;
            }
            else
            {
                this.toolbarWithCapture = this.holdToolbarWithCapture;

                if ( null != this.tearawayBeingDragged.MenuAgent.PopupControl
                    && this.tearawayBeingDragged.MenuAgent.PopupControl.IsHandleCreated )
                    this.tearawayBeingDragged.MenuAgent.PopupControl.Invalidate();
            }

            if (this.tearawayBeingDragged.OwnerIsToolbar)
            {
                toolbar = tearawayBeingDragged.OwningToolbar;
                toolbar.SaveDockedPosition();
            }

            this.tearawayBeingDragged = null;
            if (this.Customizing && this.CustomizeDialog != null)
                this.CustomizeDialog.DragItemEnd(DragItemType.TearawayToolbar);
        }
        #endregion	//OnDragTearaway methods

        #region OnDragTool methods

        // Called when the user starts a drag operation on a tool
        internal void OnDragToolBegin(ToolBase tool)
        {
            if (this.customizeDialog == null)
                return;

            // Prevent OnDragToolBegin from being invoked recursively while the
            // customize dialog capture is being set.
            //
            if (this.inOnDragToolBegin)
                return;

            try
            {
                this.inOnDragToolBegin = true;

                this.SetCustomizeDialogCapture(true);

                if (tool == null)
                    return;

                if (this.toolDragIsPending && tool == this.toolBeingDragged)
                    return;

                if (this.toolBeingDragged != null)
                    this.OnDragToolEnd();

                this.toolBeingDragged = tool;
                this.toolCapturePoint = Control.MousePosition;
                this.toolDragIsPending = true;
                this.UpdateToolDragPointInfo(Control.MousePosition);
            }
            finally
            {
                this.inOnDragToolBegin = false;
            }
        }

        // Called on a mouse move while a tool drag operation is in progress
        internal void OnDragToolMove()
        {
            if (this.toolBeingDragged == null)
                return;

            // get the current drag pont
            Point p = Control.MousePosition;

            // if the mouse hasn't moved, keep waiting
            if (p == this.toolCapturePoint)
                return;

            this.UpdateToolDragPointInfo(p);

            // if the drag threshhold hasn't been reached yet, keep waiting
            if (this.toolDragIsPending)
            {
                const int threshhold = 2;

                Rectangle dragRect = new Rectangle(toolCapturePoint.X - threshhold,
                    toolCapturePoint.Y - threshhold,
                    threshhold * 2,
                    threshhold * 2);

                if (!dragRect.Contains(p))
                {
                    this.toolDragIsPending = false;
                    this.SetToolDragCursor(p);

                    // When we start dragging a popup tool close its dropdown.
                    //
                    PopupToolBase popupTool = this.toolBeingDragged.PopupTool;
                    if ( null != popupTool && popupTool.IsOpen )
                        popupTool.CloseDropDown( false );

                    try
                    {
                        if ( this.Customizing && null != this.CustomizeDialog )
                            this.CustomizeDialog.DragItemStart(DragItemType.Tool);
                    }
                    catch
                    {
                        // Catch all exceptions. This can fail when the customize overlay form
                        // gets deactivated while the drag is starting.
                        // 
                        this.ToolDragPointInfo.DragCancelled = true;
                        this.OnDragToolEnd( );
                    }
                }

                return;
            }

            // Bring up a menu if we are over the arrow portion of popup menu
            if (this.toolBeingDragged != null && this.toolBeingDragged.IsVisibleOnMenus)
            {
                PopupMenuTool hoveredTool =
                    this.ToolDragPointInfo.VToolUnderDragPoint == null
                    ? null
                    : this.ToolDragPointInfo.VToolUnderDragPoint.Tool as PopupMenuTool;

                if (hoveredTool != null && !hoveredTool.IsOpen)
                {
                    // We may need to close open menus (other than the currently hovered top level menu)
                    if (hoveredTool.OwnerIsToolbar)
                    {
                        if (hoveredTool.OwningToolbar.ToolbarType == ToolbarType.DockableWindow)
                            this.CloseAllOpenToolbarSubmenus();
                        else
                            hoveredTool.OwningToolbar.CloseOpenSubmenuTools((ToolBase)null);
                    }
                    else if (hoveredTool.OwnerIsMenu)
                        hoveredTool.OwningMenu.MenuAgent.CloseOpenSubmenuTools(null, false);

                    // Bring up the menu
                    //
                    IPopupElement popupElement = hoveredTool.UIElement as IPopupElement;

                    // Only show the dropdown if we are over the non-dropdown
                    // portion of the button.
                    //
                    if (hoveredTool.OwnerIsToolbar && hoveredTool.OwningToolbar != null &&
                        hoveredTool.OwningToolbar.SettingsResolved.AllowCustomizeResolved)
                    {
                        if (popupElement != null && hoveredTool.OwnerIsToolbar)
                        {
                            Rectangle rect = hoveredTool.UIElement.Control.RectangleToScreen(hoveredTool.UIElement.Rect);

                            // shrink the rect similar to how we do when using the alt-drag mechanism

                            // Added support for vertical toolbars
                            if (hoveredTool.OwningToolbar != null && hoveredTool.OwningToolbar.IsVertical)
                                rect.Inflate(0, -(rect.Height / 3));
                            else
                                rect.Inflate(-(rect.Width / 3), 0);

                            if (rect.Contains(p))
                                popupElement.ShowDropdown(false);
                        }
                    }
                    else if (hoveredTool.OwnerIsMenu)
                    {
                        popupElement.ShowDropdown(false);
                    }
                }

                // Close open submenus if the new hovered tool is not a top level menu
                if (hoveredTool == null && this.ToolDragPointInfo.VToolUnderDragPoint != null)
                {
                    if (this.ToolDragPointInfo.VToolUnderDragPoint.OwnerIsToolbar)
                    {
                        if (this.ToolDragPointInfo.VToolUnderDragPoint.OwningToolbar.ToolbarType == ToolbarType.DockableWindow)
                            this.CloseAllOpenToolbarSubmenus();
                        else
                            this.ToolDragPointInfo.VToolUnderDragPoint.OwningToolbar.CloseOpenSubmenuTools((ToolBase)null);
                    }
                    else if (this.ToolDragPointInfo.VToolUnderDragPoint.OwnerIsMenu)
                        this.ToolDragPointInfo.VToolUnderDragPoint.OwningMenu.MenuAgent.CloseOpenSubmenuTools(null, false);
                }
            }

            this.SetToolDragCursor(p);
        }

        // Called on a mouse up when a tool drag operation is finished
        internal void OnDragToolEnd()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;


            // if the drag isn't being aborted, move the tool to the new location
            if (!this.ToolDragPointInfo.IsOverToolBeingDragged && !this.ToolDragPointInfo.DragCancelled)
            {
                // Holding the Alt key copies the tool instead of moving it.
                //
                bool removeFromOriginalPosition = (Control.ModifierKeys & Keys.Alt) != Keys.Alt;

                ToolsCollectionBase originalToolsCollection = this.toolBeingDragged.IsRootTool ? null :
                    this.toolBeingDragged.ParentCollection;

                if ( this.DesignMode && null != this.toolBeingDragged.InstanceProps
                    && this.toolBeingDragged.InstanceProps.IsFirstInGroup && removeFromOriginalPosition
                    || ! this.DesignMode && this.toolBeingDragged.IsFirstInGroupResolved && removeFromOriginalPosition )
                {
                    // Get rid of the IsFirstInGroup flag if we decided we are moving this tool
                    // and pass it on to the next tool in the original group
                    if ( this.DesignMode )
                        this.toolBeingDragged.InstanceProps.IsFirstInGroup = false;
                    else
                        this.toolBeingDragged.CustomizedIsFirstInGroup = DefaultableBoolean.False;

                    int initialIndex = null == originalToolsCollection ? -1 : originalToolsCollection.IndexOf( this.toolBeingDragged );
                    if ( null != originalToolsCollection && initialIndex + 1 < originalToolsCollection.Count )
                    {
                        if ( this.DesignMode )
                            originalToolsCollection[ initialIndex + 1 ].InstanceProps.IsFirstInGroup = true;
                        else
                            originalToolsCollection[ initialIndex + 1 ].CustomizedIsFirstInGroup = DefaultableBoolean.True;
                    }
                }

                if ( null != this.ToolDragPointInfo.VToolContainingInsertionPoint && ! this.ToolDragPointInfo.IsOverNoDropZone )
                {
                    bool drawInsertionPointAtFarEnd = this.ToolDragPointInfo.DrawInsertionPointAtFarEnd;

                    // The collection the tool will be inserted into.
                    //
                    ToolsCollectionBase vToolsCollection
                        = this.ToolDragPointInfo.VToolContainingInsertionPoint.ParentCollection;

                    // Position of the tool based on the tool containing the insertion point
                    int targetPosition = this.ToolDragPointInfo.VToolContainingInsertionPoint.IsTool 
                        && ! ( this.ToolDragPointInfo.VToolContainingInsertionPoint.Tool is UltraWinToolbars.Design.NewToolPlaceHolderTool ) 
                        ? 
                        vToolsCollection.IndexOf( this.ToolDragPointInfo.VToolContainingInsertionPoint.Tool )
                        : vToolsCollection.Count;

                    // If the insertion point is drawn at the far end, insert after the tool.
                    //
                    if ( drawInsertionPointAtFarEnd )
                        targetPosition++;

                    // Prevent the user from dropping a popup tool's tools onto the popup menu itself.
                    // This was causing the circular references between parent and children tool collections.
                    //
                    if ( ! ( this.ToolBeingDragged is PopupMenuTool )
                        || ((PopupMenuTool)this.ToolBeingDragged).Tools != vToolsCollection )
                    {
                        // Now if any only if we established someplace to stick the tool
                        // then we will move or add it
                        if ( null != vToolsCollection )
                        {
                            // Use ChangeIndexOf if we are just moving a tool within its collection.
                            // Otherwise insert the tool.
                            // 
                            // ------------------------------------------------------------------------------
                            if ( vToolsCollection == originalToolsCollection )
                            {
                                int srcIndex = originalToolsCollection.IndexOf( this.toolBeingDragged );
                                int destMovedIndex = 	srcIndex < targetPosition ? targetPosition - 1 : targetPosition;

                                if ( removeFromOriginalPosition )
                                    originalToolsCollection.ChangeIndexOf( this.toolBeingDragged, destMovedIndex );
                                else
                                    vToolsCollection.InternalInsertAt( this.toolBeingDragged, targetPosition, false );


                                if ( ( this.ToolDragPointInfo.VToolContainingInsertionPoint.IsTool 
                                    && ! this.ToolDragPointInfo.DrawInsertionPointAtFarEnd 
                                    && this.ToolDragPointInfo.VToolContainingInsertionPoint.Tool.IsFirstInGroupResolved ) )
                                {
                                    if ( this.DesignMode )
                                    {							
                                        vToolsCollection[ destMovedIndex ].InstanceProps.IsFirstInGroup = true;
                                        this.ToolDragPointInfo.VToolContainingInsertionPoint.Tool.InstanceProps.IsFirstInGroup = false;
                                    }
                                    else
                                    {										
                                        vToolsCollection[ destMovedIndex ].CustomizedIsFirstInGroup = DefaultableBoolean.True;
                                        this.ToolDragPointInfo.VToolContainingInsertionPoint.Tool.CustomizedIsFirstInGroup = DefaultableBoolean.False;
                                    }									
                                }

                                RefreshToolCollectionDropDownContents( originalToolsCollection );
                                this.ToolBeingCustomized = vToolsCollection[ destMovedIndex  ];
                            }
                            else
                            {
                                bool success = true;
                                try
                                {
                                    targetPosition = vToolsCollection.InternalInsertAt( this.toolBeingDragged, targetPosition, false );

                                }
                                catch ( Exception ex )
                                {
                                    success = false;
                                    MessageBox.Show( ex.Message, Infragistics.Shared.SR.GetString( "DragToolErrorTitle" ), MessageBoxButtons.OK ,MessageBoxIcon.Warning );
                                }

                                if ( success )
                                {
                                    // Set the isFirstInGroup on the inserted tool if the tool at the
                                    // destination point started a group.
                                    //										
                                    if ( ( this.ToolDragPointInfo.VToolContainingInsertionPoint.IsTool 
                                        && ! this.ToolDragPointInfo.DrawInsertionPointAtFarEnd 
                                        && this.ToolDragPointInfo.VToolContainingInsertionPoint.Tool.IsFirstInGroupResolved ) )
                                    {
                                        if ( this.DesignMode )
                                        {							
                                            vToolsCollection[ targetPosition ].InstanceProps.IsFirstInGroup = true;
                                            this.ToolDragPointInfo.VToolContainingInsertionPoint.Tool.InstanceProps.IsFirstInGroup = false;
                                        }
                                        else
                                        {										
                                            vToolsCollection[ targetPosition ].CustomizedIsFirstInGroup = DefaultableBoolean.True;
                                            this.ToolDragPointInfo.VToolContainingInsertionPoint.Tool.CustomizedIsFirstInGroup = DefaultableBoolean.False;
                                        }									
                                    }


                                    RefreshToolCollectionDropDownContents( vToolsCollection );
                                    this.ToolBeingCustomized = vToolsCollection[ targetPosition ];
                                    // Remove it from the original collection - if it was moved (not copied)
                                    // AND it had a parent collection (is not a root tool) AND
                                    // is ok to multi parent
                                    if ( true == removeFromOriginalPosition
                                        && null != originalToolsCollection
                                        && this.toolBeingDragged.AllowMultipleInstancesResolved )
                                    {
                                        // Use the RemoveHelper so the toolbar is also notified about the
                                        // deletion of the tool.
                                        //
                                        originalToolsCollection.RemoveHelper( this.toolBeingDragged, false );
                                        RefreshToolCollectionDropDownContents( originalToolsCollection );
                                    }
                                }
                            }
                            // ------------------------------------------------------------------------------
                        }
                    }
                }
                // Remove it
                else if ( ! this.toolDragIsPending && null != originalToolsCollection )
                {
                    // Use the RemoveHelper so the toolbar is also notified about the
                    // deletion of the tool.
                    //
                    originalToolsCollection.RemoveHelper( this.toolBeingDragged, false );

                    RefreshToolCollectionDropDownContents( originalToolsCollection );
                }
            }

            this.toolBeingDragged = null;
            this.toolDragPointInfo = null;

            // Only call DragItemEnd if the drag actually started, in which case the
            // toolDragIsPending flag is false.
            //
            bool dragEndCalled = ! this.toolDragIsPending;
            this.toolDragIsPending = false;

            this.SetCustomizeDialogCapture(false);

            if (dragEndCalled)
            {
                if ( this.Customizing && this.CustomizeDialog != null )
                    this.CustomizeDialog.DragItemEnd( DragItemType.Tool );
            }

            this.DirtyChildElements();
        }
        #endregion	//OnDragTool methods

        #region OnDragToolbar methods

        // Called by the ToolbarDragMouseCapture class when a Toolbar drag operation is started
        internal void OnDragToolbarBegin( UltraToolbar toolbar, Point toolbarDragOffset )
        {
            // Don't allow a toolbar to be dragged if the manager is disabled.
            //
            if ( ! this.Enabled && ! this.DesignMode )
                return;

            // Dirty the dock areas' cached snapshot location of the toolbars to ensure that the docking
            // hotspots get based on the new positions of the toolbars.
            //
            if ( null != this.dockAreas )
            {
                for ( int i = 0; i < this.dockAreas.Length; i++ )
                {
                    if ( null != this.dockAreas[i] )
                        this.dockAreas[i].ClearLocationSnaphot( );
                }
            }

            // clear the toolbar with capture since the drag takes over the mouse capture
            this.toolbarWithCapture = null;

            if ( false == this.IsFormActive )
            {
                // make sure the form is activated when the new capture happens
                this.ActivateForm( );
            }

            // deactivate the active tool
            this.InternalSetActiveTool((ToolBase)null, true, true);

            this.toolbarDragOffset	  = toolbarDragOffset;
            this.toolbarBeingDragged  = toolbar;
            this.toolbarCapturePoint  = Control.MousePosition;
            this.toolbarLastDragPoint = this.toolbarCapturePoint;
            this.originalCapturePoint = this.toolbarCapturePoint;

            this.toolbarDragTypeFourWay = true;

            // set the drag state of the toolbar on the toolbar dock area
            if ( toolbar.DockedPosition != DockedPosition.Floating )
            {
                this.toolbarDragTypePending = true;
            }
            else
            {
                this.toolbarDragTypePending = false;
            }

            // the StartDrag notification hasn't been fired yet
            this.toolbarDragStartDragEventFired = false;

            // if it's floating, get its window and set it
            this.floatingWindowBeingDragged = this.GetFloatingWindow(toolbar);

            if (this.Customizing && this.customizeDialog != null)
                this.SetCustomizeDialogCapture(true);

            if ( null != this.floatingWindowBeingDragged )
                this.floatingWindowBeingDragged.OnFloatingToolbarFadeTimer( );

            System.Windows.Forms.Cursor.Current = Cursors.SizeAll;

            // Reparent the bumped controls
            UltraToolbarsDockArea da = this.GetToolbarDockArea( toolbar );
            if ( null != da )
                da.ReparentContainedControls( toolbar, true );

            // Memoize the positions in the docked rows or columns so that we can restore them
            // if capture get's cancelled.
            //
            if ( toolbar.DockedPosition != DockedPosition.Floating )
                this.holdToolbarTargetPositionInDockRow = toolbar.TargetPositionInDockedRow;
            else
                this.holdToolbarTargetPositionInDockRow = -1;

            if ( false == this.toolbarDragTypePending )
            {
                // notify that the toolbar drag is starting
                this.NotifyToolbarDragStart();
            }
        }

        private bool CreateNewDockRowAtTopHelper( UltraToolbarsDockArea dockArea )
        {
            foreach ( DockRow dockRow in dockArea.DockRows )
            {
                bool result = false;
                foreach ( UltraToolbar dt in dockRow.Toolbars )
                {
                    if ( dt == this.toolbarBeingDragged )
                        result = true;
                    else
                    {
                        dt.InternalSetDockedRow( dt.DockedRow + 1, false );
                        if ( result )
                            dt.InternalSetDockedColumn( Math.Max( 0, dt.DockedColumn - 1 ), false );
                    }
                }
                if ( result )
                    dockRow.Toolbars.Remove( this.toolbarBeingDragged );
            }

            DockRow newDockRow = new DockRow( dockArea );
            dockArea.DockRows.Insert( 0, newDockRow );
            newDockRow.Toolbars.Add( this.toolbarBeingDragged );
            toolbarBeingDragged.InternalSetDockedRow( 0, false );
            toolbarBeingDragged.InternalSetDockedColumn( 0, false );

            dockArea.DirtyChildElements( );
            dockArea.Update( );

            return this.toolbarBeingDragged.DockedPosition == dockArea.DockedPosition;
        }

        private bool CheckForEmptyRowAtTopHelper( UltraToolbarsDockArea dockArea, int dockedColumn )
        {
            if ( dockArea.DockRows.Count < 2 || ((DockRow)dockArea.DockRows[0]).Toolbars.Count > 1 ||
                ((DockRow)dockArea.DockRows[0]).Toolbars[0] != this.toolbarBeingDragged )
            {
                return false;
            }

            // ----------------------------------------------------------------------------
            if ( dockArea.DockRows.Count > 1
                && ((DockRow)dockArea.DockRows[1]).Toolbars.Count == 1
                && ((UltraToolbar)((DockRow)dockArea.DockRows[1]).Toolbars[0]).SettingsResolved.FillEntireRowResolved )
            {
                return false;
            }

            if ( this.toolbarBeingDragged.SettingsResolved.FillEntireRowResolved
                || ( ((DockRow)dockArea.DockRows[0]).Toolbars.Count == 1
                     && ((UltraToolbar)((DockRow)dockArea.DockRows[0]).Toolbars[0]).SettingsResolved.FillEntireRowResolved ) )
                return false;

            // ----------------------------------------------------------------------------

            // Just remove the empty row at the top.
            //
            for ( int i = 1; i < dockArea.DockRows.Count; i++ )
            {
                DockRow dockRow = (DockRow)dockArea.DockRows[i];
                foreach ( UltraToolbar tmpToolbar in dockRow.Toolbars )
                    tmpToolbar.InternalSetDockedRow( tmpToolbar.DockedRow - 1, false );
            }
            dockArea.DockRows.RemoveAt( 0 );
            this.toolbarBeingDragged.InternalSetDockedRow( 0, false );
            this.toolbarBeingDragged.InternalSetDockedColumn( dockedColumn, false );

            dockArea.RepositionToolbar( this.toolbarBeingDragged, 0, dockedColumn, false );

            dockArea.DirtyChildElements( );
            dockArea.Update( );

            return this.toolbarBeingDragged.DockedPosition == dockArea.DockedPosition;
        }

        // Called by the ToolbarDragMouseCapture when the mouse moves in a Toolbar drag operation
        internal void OnDragToolbarMove()
        {
            // Enable caching of the graphics object while handling the mouse move.
            //
            try
            {
                DrawUtility.BeginGraphicsCaching( );
                this.OnDragToolbarMoveHelper( );
            }
            finally
            {
                DrawUtility.EndGraphicsCaching( );
            }
        }
         
        [ Conditional( "DEBUG" ) ]
        private void VerifyDockedRows( )
        {
            if ( null == this.dockAreas )
                return;

            foreach ( UltraToolbarsDockArea dockArea in this.dockAreas )
            {
                if ( null != dockArea )
                {
                    int totalVisibleToolbars = 0;
                    foreach ( UltraToolbar tb in this.Toolbars )
                    {
                        if ( tb.VisibleResolved && tb.DockedPosition == dockArea.DockedPosition )
                            totalVisibleToolbars++;
                    }

                    int accountedFor = 0;
                    foreach ( DockRow row in dockArea.DockRows )
                    {
                        accountedFor += row.Toolbars.Count;
                    }
                }
            }            
        }

        [ Conditional( "DEBUG" ) ]
        private void OutputDockedRowState( string message )
        {
            if ( null == dockAreas )
                return;

            foreach ( UltraToolbarsDockArea dockArea in dockAreas )
            {
                int totalVisibleToolbars = 0;
                foreach ( UltraToolbar tb in this.Toolbars )
                {
                    if ( tb.DockedPosition == dockArea.DockedPosition )
                        totalVisibleToolbars++;
                }

                for ( int i = 0; i < dockArea.DockRows.Count; i++ )
                {
                    DockRow dockRow = dockArea.DockRows[i] as DockRow;
                    foreach ( UltraToolbar toolbar in dockRow.Toolbars )
                    {
                    }

                    int[] positions = dockRow.GetToolbarLogicalPositions( );
                    for ( int j = 0; j < positions.Length - 1; j++ )
                    {
                    }
                }
            }            
        }

        private void OnDragToolbarMoveHelper( )
        {
            if ( null == this.toolbarBeingDragged )
                return;

            // get the current drag pont
            Point p = Control.MousePosition;

            // A floating toolbar is processed on every mouse move. Holding the Alt key
            // inverts this so that a docked toolbar is processed on every mouse move.
            //
            bool dockedToForm;
            if ( ( Control.ModifierKeys & Keys.Alt ) != 0 )
                dockedToForm = ! ( this.toolbarBeingDragged.DockedPosition == DockedPosition.Floating );
            else 
                dockedToForm = this.toolbarBeingDragged.DockedPosition == DockedPosition.Floating;

            if ( ! dockedToForm )
            {
                 if ( p == this.toolbarCapturePoint )
                    return;

                // If we are just moving the toolbar, then if the last drag point is the same 
                // as the current mouse position, then even though the mouse may have moved
                // we don't care because we are still on the old pixel that we were on.
                if ( p == this.toolbarLastDragPoint )
                    return;
            }

            
            this.toolbarLastDragPoint = p;

            // if they are still in a drag pending state, determine if they have
            // dragged the toolbar past the threshhold
            if ( this.toolbarDragTypePending )
            {
                Size s = SystemInformation.DoubleClickSize;
                Rectangle r = new Rectangle( this.originalCapturePoint.X - 4 * s.Width, this.originalCapturePoint.Y - 4 * s.Height, 8 * s.Width, 8 * s.Height );

                if ( ! r.Contains( p ) )
                {
                    this.toolbarDragTypePending = false;

                    this.NotifyToolbarDragStart( );

                    bool enforceVerticalDrag = false;
                    UltraToolbarsDockArea dockArea = this.toolbarBeingDragged.UIElement.Control as UltraToolbarsDockArea;
                    if ( null != dockArea && this.toolbarBeingDragged.DockedRow < dockArea.DockRows.Count )
                    {
                        DockRow dockRow = dockArea.DockRows[ this.toolbarBeingDragged.DockedRow ] as DockRow;
                        if ( dockRow.Toolbars.Count > 1 )
                        {
                            for ( int i = 0; i < dockRow.Toolbars.Count; i++ )
                            {
                                UltraToolbar tmpToolbar = dockRow.Toolbars[i] as UltraToolbar;
                                if ( null != tmpToolbar && tmpToolbar.ToolsHaveBeenBumped )
                                {
                                    enforceVerticalDrag = true;
                                    break;
                                }
                            }
                        }
                    }

                    // 4 way drag only if the user drags mouse up and down or left and right.
                    //
                    if ( enforceVerticalDrag )
                    {
                        if ( this.toolbarBeingDragged.IsVertical )
                        {
                            // If the mouse crosses the original pixel line.
                            if ( Math.Abs( originalCapturePoint.X - p.X ) <= s.Width + 1 )
                            {
                                System.Windows.Forms.Cursor.Current = Cursors.SizeNS;
                                this.toolbarDragTypeFourWay = false;
                            }
                        }
                        else
                        {
                            // If the mouse crosses the original pixel line.
                            if ( Math.Abs( originalCapturePoint.Y - p.Y ) <= s.Height + 1 )
                            {
                                System.Windows.Forms.Cursor.Current = Cursors.SizeWE;
                                this.toolbarDragTypeFourWay = false;
                            }
                        }
                    }
                }
            }

            // if the drag started event hasn't been fried yet, fire it
            if ( !this.toolbarDragStartDragEventFired )
            {
                // Don't fire the event until we are sure the drag operation has really started.
                Size  size = new Size( 1, 1 );
                Rectangle rect = new Rectangle(
                    this.originalCapturePoint.X - size.Width,
                    this.originalCapturePoint.Y - size.Height,
                    2 * size.Width,
                    2 * size.Height );

                if ( !rect.Contains( p ) )
                {
                    this.FireEvent( ToolbarEventIds.ToolbarModified,
                        new ToolbarModifiedEventArgs( this.toolbarBeingDragged, ToolbarChangeType.StartDrag ) );
                    this.toolbarDragStartDragEventFired = true;
                }
            }

            // find out what dock area the cursor is over
            UltraToolbarsDockArea dockAreaUnderCursor;
            // Holding the Alt key prevents docking.
            // 
            if ( ( Control.ModifierKeys & Keys.Alt ) != 0 )
            {
                dockAreaUnderCursor = null;
            }
            else if ( this.toolbarDragTypeFourWay )
            {
                dockAreaUnderCursor = this.DockAreaFromDragPoint( p );
            }
            else
            {
                dockAreaUnderCursor = this.GetToolbarDockArea( this.toolbarBeingDragged );
            }

            // See if we're over a valid area for docking.
            int newDockedRow = 0, newDockColumn = 0;
            bool dockOperationOccurred = false, rearrangedTopRowItems = false;

            //
            if ( dockAreaUnderCursor != null )
            {
                // First, make sure the area under the cursor and the original area
                // are the same area (docked position) before we redock the toolbar.
                if ( dockAreaUnderCursor.DockedPosition == this.toolbarBeingDragged.DockedPosition )
                {
                    dockOperationOccurred = true;
                }

                    // Now make sure the area this toolbar type is allowed to dock in.
                else
                {
                    if ( this.toolbarDragTypePending )
                        this.NotifyToolbarDragStart( );

                    this.toolbarDragTypePending = false;

                    if ( ( Control.ModifierKeys & Keys.Alt ) != 0 )
                        dockOperationOccurred = false;
                    else if ( dockAreaUnderCursor.DockedPosition == DockedPosition.Left )
                        dockOperationOccurred = this.toolbarBeingDragged.SettingsResolved.AllowDockLeftResolved;
                    else if ( dockAreaUnderCursor.DockedPosition == DockedPosition.Top )
                        dockOperationOccurred = this.toolbarBeingDragged.SettingsResolved.AllowDockTopResolved;
                    else if ( dockAreaUnderCursor.DockedPosition == DockedPosition.Right )
                        dockOperationOccurred = this.toolbarBeingDragged.SettingsResolved.AllowDockRightResolved;
                    else if ( dockAreaUnderCursor.DockedPosition == DockedPosition.Bottom )
                        dockOperationOccurred = this.toolbarBeingDragged.SettingsResolved.AllowDockBottomResolved;
                }
            }

            // See if the current docking position is valid, if so get the posiiton information
            DockedPosition newDockedPosition;

            // find which dock area the toolbar should go into
            if ( dockAreaUnderCursor != null && dockOperationOccurred != false )
            {
                // get the mouse position in client coordinates
                Point clientPoint = dockAreaUnderCursor.PointToClient( p );

                // Save the screen point as well.
                //
                Point screenPoint = p;

                // adjust the mouse capture point for the current drag offset
                clientPoint.Offset( -this.toolbarDragOffset.X, -this.toolbarDragOffset.Y );
                screenPoint.Offset( -this.toolbarDragOffset.X, -this.toolbarDragOffset.Y );

                if ( this.toolbarDragTypeFourWay )
                {
                    newDockedRow = dockAreaUnderCursor.DockRowIndexFromDragPoint( p, this.toolbarBeingDragged, this.toolbarBeingDragged.DockedRow );
                    if ( newDockedRow == -1 )
                        newDockColumn = 0;
                    else
                        newDockColumn = dockAreaUnderCursor.DockColumnIndexFromDragPoint(
                            this.toolbarBeingDragged, screenPoint, newDockedRow, this.toolbarBeingDragged.DockedRow, this.toolbarBeingDragged.DockedColumn );

                    // If there was a change in the row being dragged over then notify caller.
                    //
                    if ( newDockedRow != this.toolbarBeingDragged.DockedRow || newDockColumn != this.toolbarBeingDragged.DockedColumn )
                    {
                        if ( this.toolbarDragTypePending )
                            this.NotifyToolbarDragStart( );

                        this.toolbarDragTypePending = false;
                        dockAreaUnderCursor.ClearLocationSnaphot( );
                    }

                    if ( newDockedRow == -1 )
                    {
                        if ( this.CreateNewDockRowAtTopHelper( dockAreaUnderCursor ) )
                            rearrangedTopRowItems = true;
                        newDockedRow = 0;
                    }
                    else if ( newDockedRow == 1 )
                    {
                        if ( this.CheckForEmptyRowAtTopHelper( dockAreaUnderCursor, newDockColumn ) )
                        {
                            newDockedRow = 0;
                            rearrangedTopRowItems = true;
                        }
                    }
                }
                else
                {
                    newDockedRow = toolbarBeingDragged.DockedRow;
                    newDockColumn = toolbarBeingDragged.DockedColumn;
                }

                newDockedPosition = dockAreaUnderCursor.DockedPosition;

                // Record the target position.
                //
                if ( this.toolbarBeingDragged.IsVertical )
                    this.toolbarBeingDragged.TargetPositionInDockedRow = clientPoint.Y;
                else
                    this.toolbarBeingDragged.TargetPositionInDockedRow = clientPoint.X;
            }
            else
            {
                if ( this.toolbarBeingDragged.DockedPosition != DockedPosition.Floating )
                {
                    if ( this.toolbarDragTypePending )
                        this.NotifyToolbarDragStart( );

                    this.toolbarDragTypePending = false;

                    // if the toolbar isn't allowed to be floating, just leave it the way it is
                    if ( !this.toolbarBeingDragged.SettingsResolved.AllowFloatingResolved )
                        return;
                }

                // if we get here, just make it floating
                newDockedPosition = DockedPosition.Floating;
            }


            DockedPosition oldDockedPosition = this.toolbarBeingDragged.DockedPosition;

            // ------------------------------------------------------------------
            if ( null != this.toolbarBeingDragged
                && this.toolbarBeingDragged.DockedPosition != DockedPosition.Floating
                && this.toolbarBeingDragged.InitialDockPending )
                this.toolbarBeingDragged.InitialDockPending = false;
            // ------------------------------------------------------------------

            // If the created a new row, then we dont want to reposition the toolbar
            // because we've already moved it to the top.
            //
            if ( ! rearrangedTopRowItems )
            {
                // Now finally, reposition the toolbar.
                this.toolbarBeingDragged.Reposition( newDockedPosition, newDockedRow, newDockColumn );

                // if the resulting position differs from the requested one and this is the
                // design environment, then notify the design environment of the change
                if ( this.toolbarBeingDragged.DockedPosition != newDockedPosition ||
                    this.toolbarBeingDragged.DockedRow != newDockedRow ||
                    this.toolbarBeingDragged.DockedColumn != newDockColumn )
                {
                    if ( this.IsDesignMode )
                        base.NotifyDesignEnvironmentOfChange();
                }
            }

            // put the floating window in the new position if the toolbar is floating
            if ( null != this.toolbarBeingDragged &&
                this.toolbarBeingDragged.DockedPosition == DockedPosition.Floating &&
                null != this.floatingWindowBeingDragged )
            {
                // fade the floating window back in because it's probably fading right now
                this.floatingWindowBeingDragged.OnFloatingToolbarFadeTimer( );

                // offset the toolbar cursor point if we're moving it to get
                // the right drag offset after it's dropped
                Point fwPt = this.floatingWindowBeingDragged.Location;
                fwPt.Offset( p.X - this.toolbarCapturePoint.X, p.Y - this.toolbarCapturePoint.Y );
                this.toolbarCapturePoint.Offset( p.X - this.toolbarCapturePoint.X, p.Y - this.toolbarCapturePoint.Y );

                // reposition the floating toolbar window
                this.floatingWindowBeingDragged.Location = fwPt;
            }

            if ( null != this.toolbarBeingDragged )
            {
                if ( null != dockAreaUnderCursor )
                    this.TransferToolbarDragMouseCapture( dockAreaUnderCursor );
 
                if ( oldDockedPosition != this.toolbarBeingDragged.DockedPosition )
                {
                    ToolbarModifiedEventArgs e;
                    if ( this.toolbarBeingDragged.DockedPosition == DockedPosition.Floating )
                        e = new ToolbarModifiedEventArgs( this.toolbarBeingDragged, ToolbarChangeType.Undocked );
                    else
                        e = new ToolbarModifiedEventArgs( this.toolbarBeingDragged, ToolbarChangeType.Docked );

                    this.FireEvent( ToolbarEventIds.ToolbarModified, e );
                }
            }
        }
        #endregion	//OnDragToolbar methods

        #endregion Scratch
    }
}
