/*
 * Creates, recycles and tears down the windows behind every pane: dock area containers, floating
 * windows, pane containers, MDI child forms, unpinned tab areas and the auto hide control. It also
 * pushes the manager's visible and enabled state and sub-object property changes out to those
 * windows. InitializeComponent creates the managed controls and calls InitializePaneControls. That
 * method parks existing windows in "unused" lists, rebuilds the panes through PaneAdded, keeps
 * each window a pane still claims and destroys the rest. BeginGroupClose and EndGroupClose bracket
 * the closing of an active group, so OnPaneClosed leaves the choice of a new active pane until the
 * whole group has closed.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Text;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Shared;
using System.IO;
using System.Runtime.Serialization;
using Infragistics.Win.UltraWinDock.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	public partial class UltraDockManager : UltraComponentControlManagerBase, IUltraLicensedComponent,
		ISupportInitialize, ISerializable, IDeserializationCallback, IImageListProvider
	{
		#region Methods

		#region Internal Methdos

		/// <summary>
		/// Returns while a recorded delayed invalidation has not completed, so repeated requests do
		/// not queue extra work. BeginInvoke posts InvalidateOverlayControl to the host's message
		/// loop to run later on the UI thread, and this happens only at design time, when the host
		/// has a live handle and nothing is being disposed.
		/// </summary>
		internal void DelayInvalidateOverlayControl()
		{
			if (null != delayedOverlayInvalidation && !delayedOverlayInvalidation.IsCompleted )
				return;

			if (null != HostControl && HostControl.IsHandleCreated && this.IsDesignMode && 
				!HostControl.Disposing && !HostControl.IsDisposed && !this.IsDisposing)
			{
				HostControl.BeginInvoke(new MethodInvoker(this.InvalidateOverlayControl));
			}
		}

		/// <summary>
		/// Records the group only when it is active and no other close is being tracked, so a close
		/// started inside another close is ignored and only the outer active group is remembered.
		/// </summary>
		internal void BeginGroupClose(DockableGroupPane group)
		{
			if (null != this.activeGroupBeingClosed || null == group)
				return;

			if (group.IsActive)
				this.activeGroupBeingClosed = group;

		}

		/// <summary>
		/// Clears the tracking only for the same group that BeginGroupClose recorded, then checks
		/// the active pane once for the whole group.
		/// </summary>
		internal void EndGroupClose(DockableGroupPane group)
		{
			if (this.activeGroupBeingClosed != group || null == group)
				return;

			this.activeGroupBeingClosed = null;
			this.ChangeActivePaneIfHidden();
		}

		/// <summary>
		/// While an active group is closing, each single pane close skips the check; EndGroupClose
		/// runs it once instead of once per pane.
		/// </summary>
		internal void OnPaneClosed(DockablePaneBase pane)
		{
			if (null != this.activeGroupBeingClosed)
				return;

			this.ChangeActivePaneIfHidden();
		}

		/// <summary>
		/// Acts only when the active pane is closed or sits under a closed ancestor. An unpinned
		/// pane just moves focus, and an MDI child pane does nothing more. Otherwise the method
		/// walks up the parents and activates a visible sibling in the first open group that has
		/// one. For example, if C closes in group G holding A, B and C, GetNextVisiblePane(C)
		/// returns null, GetPreviousVisiblePane(C) returns B, and B is activated.
		/// </summary>
		private void ChangeActivePaneIfHidden()
		{
			DockableControlPane pane = this.ActivePane;

			if (null != pane && (pane.Closed || pane.IsAncestorClosed))
			{
				bool setFocus;
				if (pane.IsUnpinned)
				{
					setFocus = true;
				}
				else if (pane.IsMdiChild)
				{
					setFocus = false;
				}
				else
				{
					setFocus = true;
					// childPane always names the branch that contains the closed pane within the
					// current group, so sibling searches are made relative to that branch.
					DockablePaneBase childPane = pane;
					for (DockableGroupPane parentGroup = pane.Parent; null != parentGroup; parentGroup = parentGroup.Parent)
					{
						if (!parentGroup.Closed)
						{
							DockablePaneBase nextPane = parentGroup.GetNextVisiblePane(childPane);
							if (null == nextPane)
								nextPane = parentGroup.GetPreviousVisiblePane(childPane);

							if (null != nextPane)
							{
								nextPane.Activate( );
								setFocus = false;
								break;
							}
						}

						// Moving up one level means the group just checked becomes the branch
						// whose siblings are searched in its own parent.
						childPane = parentGroup;
					}
				}

				// Reached when no sibling could be activated: focus moves to the next tab stop
				// after the pane's container, wrapping around, or the host's active control is
				// cleared when there is no container.
				if (setFocus)
				{
					if (null != pane.Container)
						this.HostControl.SelectNextControl(pane.Container, true, true, true, true);
					else
						this.HostControl.ActiveControl = null;
				}
			}
		}

		#endregion //Internal Methdos

		#region Protected Methods

		/// <summary>
		/// Does nothing while initializing. BeginUpdate and EndUpdate are called only when no
		/// update is already running, so an outer caller's batch is not ended early.
		/// </summary>
		protected override void ChangeControlsVisibleState() 
		{
			if (false == this.IsInitialized)
				return;

			// Refreshes the cached panes collection before the visibility of any window is
			// recomputed.
			this.UpdatePanesCollection( );

			bool visible = this.Visible;

			bool wasUpdating = this.IsUpdating;

			if (false == wasUpdating)
				this.BeginUpdate( );

			try
			{
				// Recomputes the size of each of the four entries in tabAreas, since their
				// contents can change with visibility.
				for (int i = 0; i < 4; i++)
				{
					UnpinnedTabArea tabManager = this.tabAreas[i];

					tabManager.UpdateSize( );
				}

				foreach (WindowDockingArea windowDockingArea in this.WindowDockingAreas)
				{
					// A docking area is hidden when the manager is hidden or the area has no dock
					// area pane; otherwise it follows that pane's IsVisible.
					if ( !visible || null == windowDockingArea.DockAreaPane )
						windowDockingArea.Visible = false;
					else
						windowDockingArea.Visible = windowDockingArea.DockAreaPane.IsVisible;
				}

				// Floating windows get the same manager visibility flag through
				// ResetFloatingWindowVisibility.
				this.ResetFloatingWindowVisibility( visible ) ;
			}
			finally
			{
				if (false == wasUpdating)
					this.EndUpdate( );
			}
		}

		/// <summary>
		/// Changes the enabled state of the controls managed by the dock manager.
		/// </summary>
		protected override void ChangeControlsEnabledState() 
		{
			// Works like ChangeControlsVisibleState: every tab area, docking area and floating
			// window gets the manager's Enabled value inside one update batch.
			if (false == this.IsInitialized)
				return;

			this.UpdatePanesCollection( );

			bool isEnabled = this.Enabled;

			bool wasUpdating = this.IsUpdating;

			if (false == wasUpdating)
				this.BeginUpdate( );

			try
			{
				for (int i = 0; i < 4; i++)
				{
					UnpinnedTabArea tabManager = this.tabAreas[i];

					tabManager.Enabled = isEnabled;
				}

				foreach (WindowDockingArea windowDockingArea in this.WindowDockingAreas)
				{
					windowDockingArea.Enabled = isEnabled;
				}

				foreach (FloatingWindowContainer floatingWindow in this.FloatingWindows)
				{
					floatingWindow.Enabled = isEnabled;
				}
			}
			finally
			{
				if (false == wasUpdating)
					this.EndUpdate( );
			}
		}

		// Invalidates just the tab managers and pane control elements.
		// 
		#region Refactored
		protected override void DirtyChildElements() 
		{
			// Passes true as the first argument, whereas InvalidateControls passes false, and it
			// also invalidates the auto hide control.
			if ( !this.IsInitialized )
				return;

			this.InvalidateAutoHideControl( true, false );
			this.InvalidateUnpinnedTabAreas( true, false );
			this.InvalidatePaneControls( true, false, true );
		}
		#endregion // Refactored

		/// <summary>
		/// Invalidates the unpinned tab areas and the pane controls.
		/// </summary>
		protected override void InvalidateControls() 
		{
			// Skipped while initializing; unlike DirtyChildElements, it leaves the auto hide
			// control alone.
			if (false == this.IsInitialized)
				return;

			this.InvalidateUnpinnedTabAreas( false, false );
			this.InvalidatePaneControls( false, false, true );
		}



		/// <summary>
		/// Called when a sub-object within the hierarchy has a property change.
		/// </summary>
		/// <param name="propChangeInfo">An object holding information about the precise point of origin of the change and the new value.</param>
		protected virtual void OnSubObjectPropChanged( Infragistics.Shared.PropChangeInfo propChangeInfo )
		{
			// Unreferenced dock areas are removed only after initialization, when a control pane
			// is removed or the pane collection is cleared.
			if ( !this.IsInitializing )
			{
				switch ((PropertyIds) propChangeInfo.PropId )
				{
					case PropertyIds.ControlPaneRemoved:
					case PropertyIds.ControlPaneClear:
					{
						// remove all the unreferenced dockareas.
						this.RemoveUnreferencedDockAreas();
						break;
					}
				}
			}

			// FindTrigger(null) gives the change at the origin of the notification chain. Its
			// PropId may belong to another enum, so each test checks "is PropertyIds" before
			// casting.
			System.Enum propId = propChangeInfo.FindTrigger( null ).PropId;

			// Invalidate just the unpinned tab areas.
			// 
			if ( propId is PropertyIds && (PropertyIds)propId == PropertyIds.Pinned )
				this.InvalidateUnpinnedTabAreas( true, true );

			// Skipped while layout is suspended; a caption toggle changes each dock area's
			// elements, so they are re-verified for every container that is not disposed.
			if ( propId is PropertyIds && !this.IsLayoutSuspended && (PropertyIds)propId == PropertyIds.ShowCaption)
			{
				this.DirtyChildElements();

				foreach (DockAreaPane dockArea in this.DockAreas)
				{
					if (dockArea.Container != null && !dockArea.Container.IsDisposed)
						this.VerifyPaneControlElements(dockArea.Container);
				}

			}

			if ( this.IsDesignMode && propId is PropertyIds && (PropertyIds)propId == PropertyIds.Size)
			{
				// we do not want to invalidate the overlay and then the AutoHideControl which is
				// an ultrawindow because this causes Flickers, becuase of this we are returning
				//
				return;
			}

			// determine which object the notification came from
			
			if ( this.HasSplitterBarAppearance && propChangeInfo.Source == this.splitterBarAppearanceHolder.RootAppearance )
			{
				this.InvalidateAutoHideControl( true, false );
				this.InvalidatePaneControls( false, false, false );
				this.NotifyPropChange(PropertyIds.SplitterBarAppearance, propChangeInfo);
			}
			else if ( this.HasUnpinnedTabAreaAppearance && propChangeInfo.Source == this.unpinnedTabAreaAppearanceHolder.RootAppearance )
			{
				// Invalidate just the unpinned tab areas.
				// 
				this.InvalidateUnpinnedTabAreas( true, false );
				this.NotifyPropChange(PropertyIds.UnpinnedTabAreaAppearance, propChangeInfo);
			}
			else if (propChangeInfo.Source == this.ControlPanes)
			{
				// The panes collection version is bumped only when the collection itself changed
				// (no Trigger), not when a nested pane property changed.
				if ( null == propChangeInfo.Trigger )
					this.IncrementPanesCollectionVersion( );

				this.NotifyPropChange(PropertyIds.ControlPanes, propChangeInfo);
			}
			else if (propChangeInfo.Source == this.appearances)
			{
				this.NotifyPropChange(PropertyIds.Appearances, propChangeInfo);
			}
			else if (propChangeInfo.Source == this.dockAreas)
			{
				// Any dock area change bumps the version, because dock areas decide which panes
				// exist in the tree.
				this.IncrementPanesCollectionVersion( );

				this.NotifyPropChange(PropertyIds.DockAreas, propChangeInfo);
			}
			else if (propChangeInfo.Source == this.defaultGroupSettings)
			{
				// Default group settings can change tab layout, so the tab managers are dirtied
				// with a change type derived from the notification, and each dock area's layout is
				// resumed to apply it.
				this.InvalidatePaneControls(true, false, true);

				this.DirtyTabManagers( Utilities.GetTabChangeType(PropertyIds.DefaultGroupSettings, propChangeInfo) );

				foreach (DockAreaPane dockArea in this.DockAreas)
					dockArea.ResumeLayout( );

				this.NotifyPropChange(PropertyIds.DefaultGroupSettings, propChangeInfo);
			}
			else if (propChangeInfo.Source == this.defaultPaneSettings)
			{
				// Default pane settings also affect the unpinned tabs, so those are invalidated
				// too.
				this.InvalidateUnpinnedTabAreas( true, true );
				this.InvalidatePaneControls(true, false, true);

				this.DirtyTabManagers(Utilities.GetTabChangeType(PropertyIds.DefaultPaneSettings, propChangeInfo));

				foreach (DockAreaPane dockArea in this.DockAreas)
					dockArea.ResumeLayout( );

				this.NotifyPropChange(PropertyIds.DefaultPaneSettings, propChangeInfo);
			}
		}

		/// <summary>
		/// Releases resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The flag is set first, so methods such as IsContainedPaneBeingRepositioned and
				// DelayInvalidateOverlayControl stop working while teardown runs.
				this.isDisposing = true;

				this.HostControl = null;

				if (null != this.tooltip)
				{
					this.tooltip.Dispose( );
					this.tooltip = null;
				}

				if (this.unpinnedTabAreaAppearanceHolder != null)
				{
					// Each holder and collection is detached from SubObjectPropChangeHandler
					// before it is reset or disposed, so its teardown notifications do not reach
					// this half-disposed manager.
					this.unpinnedTabAreaAppearanceHolder.SubObjectPropChanged -=  this.SubObjectPropChangeHandler;
					this.unpinnedTabAreaAppearanceHolder.Reset() ;
					this.unpinnedTabAreaAppearanceHolder = null;
				}

				if (this.splitterBarAppearanceHolder != null)
				{
					this.splitterBarAppearanceHolder.SubObjectPropChanged -=  this.SubObjectPropChangeHandler;
					this.splitterBarAppearanceHolder.Reset() ;
					this.splitterBarAppearanceHolder = null;
				}

                // release other member variables
                if (this.appearances != null && !this.appearances.Disposed)
                {
                    this.appearances.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                    this.appearances.Dispose();
                    this.appearances = null;
                }

                if (this.dockAreas != null && !this.dockAreas.Disposed)
                {
                    this.dockAreas.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                    this.dockAreas.Dispose();
                    this.dockAreas = null;
                }

                if ( this.controlPanes != null && !this.controlPanes.Disposed )
                {
                    this.controlPanes.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                    this.controlPanes.Dispose( );
                    this.controlPanes = null;
                }

				
				if ( null != this.defaultGroupSettings && !this.defaultGroupSettings.Disposed )
				{
                    this.defaultGroupSettings.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                    this.defaultGroupSettings.Dispose( );
					this.defaultGroupSettings = null;
				}
				
				if ( null != this.defaultPaneSettings && !this.defaultPaneSettings.Disposed )
				{
					this.defaultPaneSettings.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.defaultPaneSettings.Dispose( );
					this.defaultPaneSettings = null;
				}

				// The images are disposed before their streams are closed, because GDI+ needs an
				// image's source stream to stay open for the image's lifetime.
				if (paneButtonImages != null)
				{
					foreach (Image image in paneButtonImages)
					{
						if (image != null)
							image.Dispose();
					}
					foreach (System.IO.Stream stream in paneButtonImageStreams)
					{
						if (stream != null)
							stream.Close();
					}
					paneButtonImages = null;
					paneButtonImageStreams = null;
				}

				if (null != this.contextMenuManager)
				{
					// The Popup handler is removed with a new delegate instance, which still works
					// because delegate removal compares target and method.
					this.contextMenuManager.Popup -= new EventHandler(this.OnMenuPopup);
					this.contextMenuManager.Dispose( );
					this.contextMenuManager = null;
				}

				this.DeleteSavedManagerSettings( );


				if (null != this.parentManager)
				{
					this.parentManager.Clear();
				}
			}

			// The base dispose runs in both paths, including finalization, when disposing is
			// false.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Invoked when initialization begins.
		/// </summary>
		protected virtual void OnBeginInit()
		{
		}

		/// <summary>
		/// Invoked when initialization ends.
		/// </summary>
		protected virtual void OnEndInit()
		{
		}

		/// <summary>
		/// Performs the actual logic of saving our settings to the supplied SerializationInfo
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
		{
		}

		// Dummy handler that derived classes could implement instead
		// of the actual event as to not conflict with the way the base classes
		// save persistence data.
		//
		/// <summary>
		/// Invoked when deserialization has been completed.
		/// </summary>
		/// <remarks>
		/// <p class="body">Implements the <see cref="IDeserializationCallback"/> interface. This method is called when deserialization has been completed. It is also called if deserialization was not successful.</p>
		/// </remarks>
		protected virtual void OnDeserialization(object sender) 
		{
		}


		#endregion //Protected Methods
		#region Private Methods

		/// <summary>
		/// Sets up the container and the MDI child form of a pane.
		/// </summary>
		/// <param name="pane"></param>
		private void SetupMdiChildPane(DockableControlPane pane)
		{
			// make sure the pane container exists
			DockableWindow dockableWindow = pane.Container;

			// An existing container is reused unless it is missing or disposed; a new one is
			// linked both ways to the pane.
			if (null == dockableWindow || dockableWindow.Disposing || dockableWindow.IsDisposed)
			{		
				// allow derived managers to create a custom container
				dockableWindow = this.CreateDockableWindow( this.IsInheritedPane( pane ), false );

				dockableWindow.ControlPane = pane;
				pane.Container = dockableWindow;
			}

			dockableWindow.Enabled = this.Enabled;
			// initialize the dock area window's position and dock style
			dockableWindow.Dock = System.Windows.Forms.DockStyle.Fill;


			// setup the parent form
			MdiChildFormBase mdiChild = this.GetParent(dockableWindow) as MdiChildFormBase;

			// A new MDI child form is created only when the container is not already hosted in
			// one. The form's MdiParent is the host cast to Form, which is null when the host is
			// not a form.
			if (null == mdiChild)
			{
				mdiChild = this.CreateMdiChildForm( pane );
				mdiChild.MdiParent = this.HostControl as Form;
			}

			// The order matters: the container goes into the form first, then the pane's control
			// goes into the container.
			this.ReparentControl(pane.Container, mdiChild);
			this.ReparentControl(pane.Control, pane.Container);

			pane.InitializePinnedState( true );

			// The form and its container share one visibility, computed by IsMdiChildVisible.
			bool visible = this.IsMdiChildVisible(mdiChild);
			dockableWindow.Visible = visible;
			mdiChild.Visible = visible;
		}


		/// <summary>
		/// Sets up a newly created dockable pane's control.
		/// </summary>
		/// <param name="pane">The DockablePaneBase object.</param>
		private void SetupPaneControl( DockablePaneBase pane )
		{
			WindowDockingArea windowDockingArea = null;
			DockAreaPane dockAreaPane = pane.DockAreaPane;

			// Called for every pane in the tree, including nested ones; CreateDockAreaContainer
			// returns the dock area's existing container after the first time.
			windowDockingArea = this.CreateDockAreaContainer( dockAreaPane );

			// Layout of the docking area stays suspended until all child panes are set up, then it
			// is resumed once below.
			windowDockingArea.SuspendLayout( );

			if (pane is DockableControlPane)
			{
				DockableControlPane dockableControlPane = (DockableControlPane)pane;

				// Adds the pane to ControlPanes only if it is missing, so repeated setup does not
				// make duplicates.
				if ( !this.controlPanes.Contains( pane ) )
					this.ControlPanes.Add( dockableControlPane );


				if (this.CanCreateMdiChildForms && dockableControlPane.IsMdiChild)
				{
					// At design time or in an inherited designer, the container is created first
					// and parked hidden in the auto hide control. SetupMdiChildPane then reuses it
					// rather than building another.
					if (this.IsDesignMode || this.IsInheritedDesignComponent(this))
					{
						CreatePaneContainer( dockableControlPane, windowDockingArea );

						// Just like when we also set up the visible state of the pane's
						// container in the mdi child setup related to a creation of the
						// mdi child form at design-time/inherited-time, we need to set 
						// this up also.
						//
						dockableControlPane.Container.Visible = false;

						this.ReparentControl(dockableControlPane.Container, this.AutoHideControl);
					}

					this.SetupMdiChildPane(dockableControlPane);
				}
				else
				{
					this.CreatePaneContainer( dockableControlPane, windowDockingArea );

					// Unpinned panes get a tab in the matching unpinned area, and their containers
					// live in the auto hide control instead of the docking area.
					if ( pane.IsUnpinned )
					{
						UnpinnedTabArea unpinnedTabArea = this.GetUnpinnedAreaForPane( dockableControlPane );
						unpinnedTabArea.AddUnpinnedPane( dockableControlPane );

						// reparent the control to the auto hide control
						this.ReparentControl( dockableControlPane.Container, this.AutoHideControl );
					}
					else
					{
						this.ReparentControl(dockableControlPane.Container, windowDockingArea);
					}

				}

			}
			else if (pane is DockableGroupPane)
			{
				DockableGroupPane dockableGroupPane = (DockableGroupPane)pane;

				// setup child panes
				if (dockableGroupPane.HasChildPanes())
				{
					// Groups have no container of their own; setup recurses into each child pane.
					foreach(DockablePaneBase childPane in dockableGroupPane.Panes)
						this.SetupPaneControl(childPane);
				}

			}


			windowDockingArea.Dock = DockAreaPane.DockedLocationToDockStyle(dockAreaPane.DockedLocation);

			// Re-evaluates which pane fills the host after this pane's docking area may have been
			// added or redocked.
			this.VerifyFillPane(false);

			// resume the layout
			windowDockingArea.ResumeLayout( true );

			// The InitializePane event is raised only for panes not yet initialized, passing the
			// pane's AutomaticallyGenerated flag.
			if ( !pane.IsInitialized )
				this.OnInitializePane( new InitializePaneEventArgs( pane, pane.AutomaticallyGenerated) );
		}


		private void InitializePaneControls()
		{
			// clear out our old collection
			int i;
			Control oldControl;
			
			// Iterates in reverse because items are removed during the loop; disposed controls are
			// left in place.
			i = this.DockableWindows.Count - 1;
			for (; i>= 0; i--)
			{
				oldControl = this.DockableWindows[i] as Control;

				if ( !oldControl.IsDisposed && !oldControl.Disposing )
				{
					this.UnusedDockableWindows.Add( oldControl );
					this.DockableWindows.Remove( oldControl );
				}
			}
			
			i = this.WindowDockingAreas.Count - 1;
			for (; i >= 0; i--)
			{
				oldControl = this.WindowDockingAreas[i] as Control;

				if ( !oldControl.IsDisposed && !oldControl.Disposing  )
				{
					this.UnusedWindowDockingAreas.Add( oldControl );
					this.WindowDockingAreas.Remove( oldControl );
				}
			}

			// clear out our other collections
			this.DockAreas.InitControl( this );
			this.ControlPanes.InitControl( this );

			this.InitializeUnpinnedTabAreas( );


			// reparent the auto hide control
			this.ReparentControl(this.AutoHideControl, this.HostControl);

			// Bumping the version before UpdatePanesCollection forces the cached collection to be
			// rebuilt.
			this.IncrementPanesCollectionVersion( );
			this.UpdatePanesCollection( );

			// remove panes whose Control is not valid

			for (i=this.ControlPanes.Count-1; i>=0; i--)
			{
				DockableControlPane pane = this.ControlPanes[i];

				// Control panes whose Control is null are dropped before any windows are built for
				// them.
				if ( null == pane.Control )
				{
					this.ControlPanes.Remove( pane );
				}
			}
			
			// PaneAdded builds or reuses windows, and reused ones are taken out of the unused
			// lists, for example by CreateDockAreaContainer.
			foreach (DockAreaPane dockArea in this.DockAreas)
			{
				this.PaneAdded( dockArea );
				dockArea.ResumeLayout( );
			}

			try
			{
				// Asserting AllWindows UI permission lets the window operations below go ahead
				// even if a caller higher on the stack lacks that permission.
				UIPermission assert = new UIPermission( UIPermissionWindow.AllWindows );
				assert.Assert();

				// Destroy existing ones.
				//
				this.UnusedWindowDockingAreas.Clear();
				this.UnusedDockableWindows.Clear();
				// Every current docking area is first marked unused; any that a dock area still
				// owns is then moved back into WindowDockingAreas.
				foreach (WindowDockingArea w in this.WindowDockingAreas)
					this.UnusedWindowDockingAreas.Add( w );
				this.WindowDockingAreas.Clear();
				foreach (DockAreaPane d in this.DockAreas)
				{
					if (this.UnusedWindowDockingAreas.Contains( d.Container ) )
						this.UnusedWindowDockingAreas.Remove( d.Container );
					this.WindowDockingAreas.Add( d.Container );
				}
				// The same reconciliation applies to pane containers, measured against each
				// control pane's Container.
				foreach (DockableWindow filterControl in this.DockableWindows)
					this.UnusedDockableWindows.Add( filterControl );
				this.DockableWindows.Clear();
				foreach (DockableControlPane filterControl in this.ControlPanes)
				{
					if (this.UnusedDockableWindows.Contains( filterControl.Container ) )
						this.UnusedDockableWindows.Remove( filterControl.Container );
					this.DockableWindows.Add( filterControl.Container );
				}
				
				foreach (FloatingWindowContainer floatingWindow in this.FloatingWindows)
					this.UnusedFloatingWindows.Add( floatingWindow );
				this.FloatingWindows.Clear();

				foreach (DockAreaPane d in this.DockAreas)
				{
					// Only non-docked areas with a container are checked; their container's parent
					// is taken as the floating window to keep.
					if (d.DockedState == DockedState.Docked || d.Container == null)
						continue;
					
					if (this.UnusedFloatingWindows.Contains( d.Container.Parent ) )
						this.UnusedFloatingWindows.Remove( d.Container.Parent );
					this.FloatingWindows.Add( d.Container.Parent );
				}
				
				
				// Whatever is still unused is detached from its pane before it is destroyed, so no
				// pane keeps a reference to a destroyed window.
				foreach(DockableWindow obj in this.UnusedDockableWindows)
				{
					obj.ControlPane = null;
					this.DestroyControl( obj );
				}
				foreach(WindowDockingArea obj in this.UnusedWindowDockingAreas)
				{
					obj.DockAreaPane = null;
					this.DestroyControl( obj );
				}
				foreach(FloatingWindowContainer floatingWindow in this.UnusedFloatingWindows)
				{
					this.DestroyControl( floatingWindow );
				}
				this.UnusedFloatingWindows.Clear();
			}
			catch (Exception)
			{}

			// PaneAdded runs again after the cleanup, so the dock areas are set up against the
			// final window lists.
			foreach (DockAreaPane dockArea in this.DockAreas)
			{
				this.PaneAdded( dockArea );
				dockArea.ResumeLayout( );
			}

			// Any pane still not initialized gets InitializePane, with AutomaticallyGenerated
			// passed as false.
			foreach (System.Collections.DictionaryEntry entry in this.panesCollection)
			{
				DockablePaneBase pane = entry.Value as DockablePaneBase;
				if (!pane.IsInitialized)
					this.OnInitializePane( new InitializePaneEventArgs( pane, false ) );
			}
		}

		private bool IsContainedPaneBeingRepositioned( DockAreaPane dockArea )
		{
			// Returns false for a null, foreign or disposed dock area, or while the manager is
			// being disposed.
			if ( null == dockArea || this.IsDisposing || !this.DockAreas.Contains( dockArea ) ||  dockArea.Disposed )
				return false;

			// The dock area is passed as the criteria, so ContainsPaneBeingReparented tests each
			// pane against it.
			return null != FindPaneWithCriteria( dockArea, new UltraDockManager.DoesPaneMeetCriteria(this.ContainsPaneBeingReparented) );
		}
		
		/// <summary>
		/// True for a pane being repositioned whose docked parent, when the area is docked, or
		/// floating parent, when it is floating, is the area itself or lies inside it.
		/// </summary>
		private bool ContainsPaneBeingReparented(DockablePaneBase pane, object criteria )
		{
			if ( !pane.IsBeingRepositioned )
				return false;

			DockAreaPane checkedDockArea = criteria as DockAreaPane;

			if ( checkedDockArea.DockedState == DockedState.Docked && null != pane.ParentDocked )
			{
				if ( checkedDockArea == pane.ParentDocked || checkedDockArea.Contains( pane.ParentDocked, true ) )
					return true;
			}

			if ( checkedDockArea.DockedState == DockedState.Floating && null != pane.ParentFloating  )
			{
				if ( checkedDockArea.Contains( pane.ParentFloating, true ) || checkedDockArea == pane.ParentFloating )
					return true;
			}


			return false;
		}

		/// <summary>
		/// The checks run in order: no pane, a hidden manager, floating windows turned off or
		/// hidden at design time, and a missing or hidden host each make the window hidden. A pane
		/// being moved inside the area keeps it visible even when the area's IsVisible is false.
		/// </summary>
		internal bool IsFloatingWindowVisible( FloatingWindowContainer floater )
		{
			if ( null == floater.DockAreaPane )
				return false;
			
			if ( !this.Visible || !this.ShowFloatingWindows )
				return false;

			if (this.HideFloatingWindowsAtDesignTime && this.IsDesignMode)
				return false;

			if ( null == this.HostControl || !this.HostControl.Visible )
				return false;

			if ( this.IsContainedPaneBeingRepositioned( floater.DockAreaPane ) )
				return true;

			return floater.DockAreaPane.IsVisible;
		}

		/// <summary>
		/// Visible only when the manager is visible and the form's pane and all its ancestors are
		/// open.
		/// </summary>
		internal bool IsMdiChildVisible( MdiChildFormBase mdiChild )
		{
			if ( null == mdiChild.Pane )
				return false;

			if (false == this.Visible || mdiChild.Pane.Closed || mdiChild.Pane.IsAncestorClosed )
			{
				return false;
			}

			return true;
		}

		internal bool IsWindowDockingAreaVisible( WindowDockingArea dockingArea )
		{
			if ( null == dockingArea.DockAreaPane )
				return false;

			if ( false == this.Visible)
				return false;

			// Like the floating window check, a floating area keeps showing while one of its panes
			// is being repositioned.
			if ( dockingArea.DockAreaPane.DockedState == DockedState.Floating 
				&& this.IsContainedPaneBeingRepositioned( dockingArea.DockAreaPane ))
			{
				return true;
			}

			return dockingArea.DockAreaPane.IsVisible ;
		}

		private WindowDockingArea CreateDockAreaContainer( DockAreaPane pane )
		{
			bool isFloating = pane.DockedLocation == DockedLocation.Floating;

			WindowDockingArea dockingArea = pane.Container;

			// A new container starts at the pane's size. A floating pane's container is wrapped in
			// a new floating window owned by the hooked host form; a docked one goes straight onto
			// the host.
			if (null == dockingArea || dockingArea.Disposing || dockingArea.IsDisposed)
			{
				// allow derived managers to create a custom container
				dockingArea = this.CreateDockingArea( this.IsInheritedPane( pane ), false );

				dockingArea.DockAreaPane = pane;
				pane.Container = dockingArea;
				dockingArea.Size = pane.Size;

				if ( isFloating )
				{
					// allow derived managers to create a custom container
					FloatingWindowContainer floatingControl = this.CreateFloatingWindow();
					
					this.ReparentControl( dockingArea, floatingControl );
					floatingControl.Owner = this.hookedHostControlForm;
					floatingControl.Initialize( pane );

				}
				else
				{
					this.ReparentControl( dockingArea, this.HostControl );
				}
			}
			else if ( this.UnusedWindowDockingAreas.Contains( dockingArea ) )
			{
				// A reused container is taken out of the unused list, so InitializePaneControls
				// does not destroy it.
				this.UnusedWindowDockingAreas.Remove( dockingArea );
			}

			// The dock style is reapplied every time, so a redocked area moves to its new edge.
			dockingArea.Dock = DockAreaPane.DockedLocationToDockStyle( pane.DockedLocation );

			return dockingArea;
		}

		/// <summary>
		/// Always returns false, so FindPaneWithCriteria visits every pane; its only effect is to
		/// add each control pane that is missing from the collection passed as criteria.
		/// </summary>
		private bool DoesControlPaneExist( DockablePaneBase pane, object collection ) 
		{
			if ( pane is DockableControlPane )
			{
				DockableControlPanesCollection panes = collection as DockableControlPanesCollection;

				if (null != panes && !panes.Contains( pane as DockableControlPane ) )
					panes.Add( pane as DockableControlPane );
			}

			return false;
		}

		private bool DoesPaneIdMatch(DockablePaneBase pane, object id)
		{
			// A case-sensitive comparison under the current culture; a criteria value that is not
			// a string is compared as null.
			return (string.Compare(id as string, pane.InternalIdString, false, System.Globalization.CultureInfo.CurrentCulture) == 0);
		}

		private bool DoesPaneKeyMatch(DockablePaneBase pane, object key)
		{
			return (string.Compare(key as string, pane.Key, false, System.Globalization.CultureInfo.CurrentCulture) == 0);
		}

		/// <summary>
		/// Refreshes the cached collection and returns the first pane the delegate accepts, in the
		/// enumeration order of panesCollection, or null when none matches.
		/// </summary>
		private DockablePaneBase FindPaneWithCriteria(object criteria, UltraDockManager.DoesPaneMeetCriteria criteriaCheck)
		{
			if (criteriaCheck == null)
			{
				throw new ArgumentNullException("criteriaCheck", SR.GetString("LE_V2_Exception_48"));
			}

			this.UpdatePanesCollection( );

			foreach (DictionaryEntry entry in this.panesCollection)
			{
				DockablePaneBase pane = entry.Value as DockablePaneBase;
				if (pane != null && criteriaCheck( pane, criteria ) )
				{
					return pane;
				}
			}
			return null;
		}

		#endregion //Private Methods

		#region Internal Methods

		internal bool InitializingComponent
		{
			get
			{
				return this.initializingComponent;
			}					
		}

		/// <summary>
		/// Returns at once while base class settings are loading. The initializing flag is cleared
		/// only around InitializePaneControls, so methods it reaches that check IsInitialized do
		/// not return early. The active pane is reset and then re-evaluated after the host and its
		/// form activation are hooked.
		/// </summary>
		internal void InitializeComponent()
		{
			if ( this.loadingBaseClassSettings )
				return;

			this.SuspendLayout();

			this.initializing = true;
            this.initializingComponent = true;

			bool wasUpdating = this.IsUpdating;
			if ( !wasUpdating )
				this.BeginUpdate( );

			if (null != this.HostControl)
			{
				// create our managed controls.
				this.CreateManagedControls();
				
				this.initializing = false;
				this.InitializePaneControls( );
				this.initializing = true;

				// initialize our context menus
				this.InitializeContextMenus();

				// initialize our fonts
				this.InitializeControlFonts();
			}		

			if (null != this.autoHideControl)
			{
				this.autoHideControl.Visible = false;
			}

			this.HookHostControl();

			this.activePane = null;


			// We need to hook into the form activation (if the parent of the
			// control is a form) so we get in early and know not to process
			// if the form should be deactivating itself.
			this.InitializeHostFormActivationState();

			this.NotifyPossibleActivePaneChange();

			this.InitializeAllowDrop( this.AllowDrop );

			if ( !wasUpdating )
				this.EndUpdate( );

			this.initializing = false;
            this.initializingComponent = false;

			this.ResumeLayout();
		}

		internal bool IsUnhooking
		{
			get { return isUnhooking; }
		}

		/// <summary>
		/// Does nothing without a host. Containers are removed with each pane flagged as being
		/// repositioned, which makes the visibility checks treat its dock area as still in use
		/// during removal. isUnhooking is reset in finally even when removal throws.
		/// </summary>
		private void UninitializeComponent()
		{
			if (null == HostControl)
				return;

			bool wasUpdating = this.IsUpdating;
			bool suspendLayoutWasCalled = this.SuspendLayout();

			if ( !wasUpdating )
				this.BeginUpdate( );

			try
			{
				this.isUnhooking = true;

				this.UnhookHostControl();

				foreach (DockableControlPane pane in this.ControlPanes)
				{
					pane.IsBeingRepositioned = true;
					this.RemoveControlPaneContainer(pane);
					pane.IsBeingRepositioned = false;
				}

				

				foreach (DockAreaPane dockArea in this.DockAreas)
					this.RemoveDockAreaContainer( dockArea);

				

				// Each MDI child form loses its context menu before it is disposed.
				foreach (MdiChildFormBase mdiChild in this.MdiChildForms)
				{
					this.RemoveContextMenu( mdiChild );
					mdiChild.Dispose( );
				}

				this.DestroyManagedControls( );
			}
			catch
			{
				throw;
			}
			finally
			{
				this.isUnhooking = false;
			}

			// EndUpdate and ResumeLayout are called only when this method started them: the update
			// if none was running, the layout if SuspendLayout returned false.
			if ( !wasUpdating )
				this.EndUpdate( );

			if ( !suspendLayoutWasCalled )
				this.ResumeLayout( );
		}
		
		internal bool IsInitializing { get { return this.initializing; } }

		/// <summary>
		/// Simply the inverse of the initializing flag, so it also reads true before
		/// InitializeComponent has ever run.
		/// </summary>
		internal bool IsInitialized { get { return !this.initializing; } }

		/// <summary>
		/// Destroy all the container's controls
		/// </summary>
		private void DestroyManagedControls()
		{
			// While loading from a stream, the tab groups are cleared and the auto hide control is
			// reset but kept, so it can be reused. Otherwise the reference is dropped.
			if ( this.loadingBaseClassSettings )
				return;
			
			int i;
			
			for (i=0; i<this.tabAreas.Length; i++)
			{
				UnpinnedTabArea manager = this.tabAreas[i];

				this.RemoveContextMenu( manager );

				// When loading from a stream, clear the tab groups.
				//
				if ( null != manager && this.IsLoadingFromStream )
					manager.TabGroups.Clear( );

				this.DestroyControl(manager);
			}
			
			if ( this.autoHideControl != null )
			{
				this.DestroyControl(autoHideControl);

				if ( this.IsLoadingFromStream )
					this.autoHideControl.Reset( );
				else
					this.autoHideControl = null;
			}
		}

		#endregion //Internal Methods

		#endregion //Methods

		#region Design TimeGetter Methods

		/// <summary>
		/// Returns null when there is no site service or the service is not an IDesignerHost.
		/// </summary>
		private IDesignerHost DesignerHost{ get { return this.GetService(typeof(IDesignerHost)) as IDesignerHost; } }

		#endregion
	}
}
