/*
 * A design-time control for editing the contents of popup menu tools on an UltraToolbarsManager.
 * The combo lists the manager's popup menus, and the left list shows the tools of the selected
 * one, with separator entries marking the start of each group. The right list offers the manager's
 * tools, which can be dragged into the menu list or reordered within it. Drops change the menu's
 * Tools collection and IsFirstInGroup flags, then rebuild the menu list from the menu. Outside
 * code keeps the view current through OnNewToolCreated, OnToolDeleted, RefreshLists and Reset.
 */
using System;
using System.Collections;
using System.Resources;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Runtime.Serialization.Formatters.Soap;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Design;
using Infragistics.Win.IGControls;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars.Design
{
	#region PopupMenuDesignerControl Class

	/// <summary>
	/// Summary description for PopupMenuDesignerControl.
	/// </summary>
	internal class PopupMenuDesignerControl : System.Windows.Forms.UserControl
	{
		#region Private Memebers
		/// <summary>
		/// Extra pixels added below the measured instruction text when the instructions label is
		/// resized to fit the panel width.
		/// </summary>
		private const int PaddingBelowInstructions = 8;

		/// <summary>
		/// Shows the selected menu's tools plus separator entries; drop target for both copies and
		/// moves.
		/// </summary>
		private IGListBox lstMenuTools;
		/// <summary>
		/// Multi-select source list of tools that can be placed on a menu; its items are dragged as
		/// an object array.
		/// </summary>
		private IGListBox lstAvailableTools;
		private System.Windows.Forms.Panel pnlMenuTools;
		private System.Windows.Forms.Panel pnlAvailableTools;
		private System.Windows.Forms.Label lblAvailableTools;
		private System.Windows.Forms.Splitter spltVertical;
		private System.Windows.Forms.Label lblPostMenuComboSpacer;
		private System.Windows.Forms.Panel pnlMenus;
		/// <summary>
		/// Owner-drawn list of the manager's popup menus; its selected item decides which menu the
		/// left list shows and edits.
		/// </summary>
		private System.Windows.Forms.ComboBox cboPopupMenus;
		private System.Windows.Forms.Button btnNewMenu;
		/// <summary>
		/// The manager whose Tools collection fills the lists and which draws and measures each
		/// entry.
		/// </summary>
		private UltraToolbarsManager toolbarBeingDesigned;
		/// <summary>
		/// Used to show the tool context menu on right click and passed on to the new menu dialog.
		/// </summary>
		private IToolbarCustomizer customizer;
		private System.Windows.Forms.Label lblToolInstructions;
		private System.Windows.Forms.Label lblMenuTools;
		private System.Windows.Forms.Label lblSpacer;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True while OnResize runs, so only layouts raised by a resize rescale the left panel.
		/// </summary>
		private bool isResizing = false;
		/// <summary>
		/// Control width at the last resize-driven layout; zero until the first one, which selects
		/// the default half split.
		/// </summary>
		private int lastWidth = 0;
		/// <summary>
		/// Set once a drag from the menu list is under way, so DragOver can treat the drop as a
		/// move within the list rather than a copy.
		/// </summary>
		private bool isDraggingWithinMenuList = false;
		/// <summary>
		/// Tracks a drag in progress from the available tools list so popups are closed only on its
		/// first query.
		/// </summary>
		private bool isDraggingFromToolList = false;
		

		#endregion Private Memebers

		#region Constuctor and Dispose

		/// <summary>
		/// Designer layout is built first, then the localized strings replace the default label and
		/// button texts it set.
		/// </summary>
		public PopupMenuDesignerControl( IToolbarCustomizer customizer, UltraToolbarsManager toolbarBeingDesigned )
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.toolbarBeingDesigned = toolbarBeingDesigned;
			this.customizer = customizer;

			this.InitializeDialogStrings();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed here; child controls go through the base
			// UserControl disposal.
			if ( disposing && null != components )
			{
				components.Dispose( );
			}

			base.Dispose( disposing );
		}		

		#endregion Constuctor and Dispose

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lstMenuTools = new IGListBox();
			this.lstAvailableTools = new IGListBox();

			this.pnlMenuTools = new System.Windows.Forms.Panel();
			this.pnlMenus = new System.Windows.Forms.Panel();
			this.btnNewMenu = new System.Windows.Forms.Button();
			this.cboPopupMenus = new System.Windows.Forms.ComboBox();
			this.lblPostMenuComboSpacer = new System.Windows.Forms.Label();
			this.pnlAvailableTools = new System.Windows.Forms.Panel();
			this.lblAvailableTools = new System.Windows.Forms.Label();
			this.lblToolInstructions = new System.Windows.Forms.Label();
			this.spltVertical = new System.Windows.Forms.Splitter();
			this.lblMenuTools = new System.Windows.Forms.Label();
			this.lblSpacer = new System.Windows.Forms.Label();
			this.pnlMenuTools.SuspendLayout();
			this.pnlMenus.SuspendLayout();
			this.pnlAvailableTools.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstMenuTools
			// 
			this.lstMenuTools.AllowDrop = true;
			this.lstMenuTools.AutoDragItems = true;
			this.lstMenuTools.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstMenuTools.DrawInsertionMark = true;
			this.lstMenuTools.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.lstMenuTools.IntegralHeight = false;
			this.lstMenuTools.Location = new System.Drawing.Point(0, 52);

			
			this.lstMenuTools.Name = "lstMenuTools";
			this.lstMenuTools.Size = new System.Drawing.Size(292, 332);
			this.lstMenuTools.TabIndex = 1;

			this.lstMenuTools.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler( this.OnMeasureTool );

			
			this.lstMenuTools.DoubleClick += new System.EventHandler(this.lstMenuTools_DoubleClick);
			this.lstMenuTools.DragOver += new System.Windows.Forms.DragEventHandler(this.lstMenuTools_DragOver);
			this.lstMenuTools.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstMenuTools_DragDrop);
			this.lstMenuTools.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler( this.lstMenuTools_QueryContinueDrag );
			this.lstMenuTools.MouseUp += new System.Windows.Forms.MouseEventHandler( this.lstMenuTools_MouseUp );
			this.lstMenuTools.DrawItem += new System.Windows.Forms.DrawItemEventHandler( this.OnDrawTool );

			// 
			// lstAvailableTools
			// 
			
			this.lstAvailableTools.AutoDragItems = true;
			this.lstAvailableTools.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstAvailableTools.DrawInsertionMark = true;
			this.lstAvailableTools.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.lstAvailableTools.IntegralHeight = false;
			this.lstAvailableTools.Location = new System.Drawing.Point(0, 116);

			
			this.lstAvailableTools.Name = "lstAvailableTools";
			this.lstAvailableTools.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstAvailableTools.Size = new System.Drawing.Size(300, 268);
			this.lstAvailableTools.TabIndex = 1;
			this.lstAvailableTools.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler( this.OnMeasureTool );

			this.lstAvailableTools.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler( this.lstAvailableTools_QueryContinueDrag );
			this.lstAvailableTools.DrawItem += new System.Windows.Forms.DrawItemEventHandler( this.OnDrawTool );

			// 
			// pnlMenuTools
			// 
			this.pnlMenuTools.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.lstMenuTools,
																					   this.pnlMenus,
																					   this.lblPostMenuComboSpacer});
			this.pnlMenuTools.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlMenuTools.Name = "pnlMenuTools";
			this.pnlMenuTools.Size = new System.Drawing.Size(292, 384);
			this.pnlMenuTools.TabIndex = 4;
			// 
			// pnlMenus
			// 
			this.pnlMenus.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.lblMenuTools,
																				   this.btnNewMenu,
																				   this.cboPopupMenus});
			this.pnlMenus.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlMenus.Location = new System.Drawing.Point(0, 7);
			this.pnlMenus.Name = "pnlMenus";
			this.pnlMenus.Size = new System.Drawing.Size(292, 45);
			this.pnlMenus.TabIndex = 4;
			// 
			// btnNewMenu
			// 
			this.btnNewMenu.Anchor = (System.Windows.Forms.AnchorStyles) (AnchorStyles.Top | AnchorStyles.Right);
			this.btnNewMenu.Location = new System.Drawing.Point(244, 20);
			this.btnNewMenu.Name = "btnNewMenu";
			this.btnNewMenu.Size = new System.Drawing.Size(48, 21);
			this.btnNewMenu.TabIndex = 4;
			this.btnNewMenu.Text = "New...";

			this.btnNewMenu.Click += new System.EventHandler(this.btnNewMenu_Click);

			// 
			// cboPopupMenus
			// 
			this.cboPopupMenus.Anchor = (System.Windows.Forms.AnchorStyles) (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.cboPopupMenus.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cboPopupMenus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPopupMenus.Location = new System.Drawing.Point(0, 20);
			this.cboPopupMenus.Name = "cboPopupMenus";
			this.cboPopupMenus.Size = new System.Drawing.Size(240, 21);
			this.cboPopupMenus.TabIndex = 3;

			this.cboPopupMenus.SelectedIndexChanged += new System.EventHandler(this.cboPopupMenus_SelectedIndexChanged);

			this.cboPopupMenus.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler( this.OnMeasureTool );
			this.cboPopupMenus.DrawItem += new System.Windows.Forms.DrawItemEventHandler( this.OnDrawTool );

			// 
			// lblPostMenuComboSpacer
			// 
			this.lblPostMenuComboSpacer.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblPostMenuComboSpacer.Name = "lblPostMenuComboSpacer";
			this.lblPostMenuComboSpacer.Size = new System.Drawing.Size(292, 7);
			this.lblPostMenuComboSpacer.TabIndex = 3;
			// 
			// pnlAvailableTools
			// 
			this.pnlAvailableTools.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.lstAvailableTools,
																							this.lblAvailableTools,
																							this.lblToolInstructions,
																							this.lblSpacer});
			this.pnlAvailableTools.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlAvailableTools.Location = new System.Drawing.Point(300, 0);
			this.pnlAvailableTools.Name = "pnlAvailableTools";
			this.pnlAvailableTools.Size = new System.Drawing.Size(300, 384);
			this.pnlAvailableTools.TabIndex = 5;
			this.pnlAvailableTools.Resize += new System.EventHandler(this.pnlAvailableTools_Resize);

			// 
			// lblAvailableTools
			// 
			this.lblAvailableTools.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblAvailableTools.Location = new System.Drawing.Point(0, 96);
			this.lblAvailableTools.Name = "lblAvailableTools";
			this.lblAvailableTools.Size = new System.Drawing.Size(300, 20);
			this.lblAvailableTools.TabIndex = 2;
			this.lblAvailableTools.Text = "Available Tools:";
			// 
			// lblToolInstructions
			// 
			this.lblToolInstructions.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblToolInstructions.Location = new System.Drawing.Point(0, 32);
			this.lblToolInstructions.Name = "lblToolInstructions";
			this.lblToolInstructions.Size = new System.Drawing.Size(300, 64);
			this.lblToolInstructions.TabIndex = 3;
			this.lblToolInstructions.Text = "The following is a list of the current tools that can be placed on the menu. To u" +
				"pdate the menu, select the menu to edit in the combo box and then drag tools fro" +
				"m the list below into the list on the left.";
			// 
			// spltVertical
			// 
			this.spltVertical.Location = new System.Drawing.Point(292, 0);
			this.spltVertical.Name = "spltVertical";
			this.spltVertical.Size = new System.Drawing.Size(8, 384);
			this.spltVertical.TabIndex = 6;
			this.spltVertical.TabStop = false;
			// 
			// lblMenuTools
			// 
			this.lblMenuTools.AutoSize = true;
			this.lblMenuTools.Location = new System.Drawing.Point(4, 4);
			this.lblMenuTools.Name = "lblMenuTools";
			this.lblMenuTools.Size = new System.Drawing.Size(76, 13);
			this.lblMenuTools.TabIndex = 5;
			this.lblMenuTools.Text = "Current Menu:";
			this.lblMenuTools.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// lblSpacer
			// 
			this.lblSpacer.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSpacer.Name = "lblSpacer";
			this.lblSpacer.Size = new System.Drawing.Size(300, 32);
			this.lblSpacer.TabIndex = 4;
			// 
			// PopupMenuDesignerControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlAvailableTools,
																		  this.spltVertical,
																		  this.pnlMenuTools});
			this.Name = "PopupMenuDesignerControl";
			this.Size = new System.Drawing.Size(600, 384);
			this.Load += new System.EventHandler(this.PopupMenuDesignerControl_Load);
			this.pnlMenuTools.ResumeLayout(false);
			this.pnlMenus.ResumeLayout(false);
			this.pnlAvailableTools.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		#region OnResize
		/// <summary>
		/// Marks the resize so the layout passes it triggers keep the splitter position
		/// proportional.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			// The previous flag value is restored instead of cleared, so a nested resize cannot
			// end an outer one early.
			bool wasResizing = isResizing;

			isResizing = true;

			try
			{
				base.OnResize (e);
			}
			finally
			{
				isResizing = wasResizing;
			}
		}
		#endregion OnResize

		#region OnLayout
		/// <summary>
		/// Keeps the left panel's share of the width constant across resizes. Example: last width
		/// 600, panel 292, new width 800 gives ratio 292/600, about 0.487, and a panel about 389
		/// wide.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			if ( isResizing )
			{
				int oldWidth = lastWidth;

				this.SuspendLayout();

				// With no earlier width, the decimal built from 5 with scale 1 is 0.5, so the
				// first resize gives the left panel half the control.
				decimal aspectRatio = oldWidth == 0 ? new decimal( 5, 0, 0, false, 1 ) : (decimal)pnlMenuTools.Width / oldWidth;			

				// The result is at least 1 so the panel never collapses to zero width.
				pnlMenuTools.Width = Math.Max( (int)((decimal)this.Width * aspectRatio), 1 );

				lastWidth = this.Width;

				this.ResumeLayout( true );
			}

			base.OnLayout (e);
		}
		#endregion OnLayout

		#region SelectedMenu

		/// <summary>
		/// Null when nothing is selected in the combo or the selected entry's tool is not a
		/// PopupMenuTool.
		/// </summary>
		private PopupMenuTool SelectedMenu
		{
			get
			{
				ToolWrapper menuToolWrapper = (ToolWrapper)cboPopupMenus.SelectedItem;
				if ( null != menuToolWrapper )
					return menuToolWrapper.Tool as PopupMenuTool;

				return null;
			}
		}

		#endregion SelectedMenu

		#region SelectedToolInMenu

		/// <summary>
		/// The tool behind the selected menu list entry; null when nothing is selected.
		/// </summary>
		private ToolBase SelectedToolInMenu
		{
			get
			{
				if ( null == lstMenuTools.SelectedItem )
					return null;

				return ((ToolWrapper)lstMenuTools.SelectedItem).Tool;
			}
		}

		#endregion SelectedToolInMenu

		#region OnNewToolCreated

		/// <summary>
		/// A new popup menu is added to the combo and selected at once, which shows its tool list;
		/// Add returns the item's final position, so this holds even while the combo is sorted.
		/// </summary>
		internal void OnNewToolCreated(ToolBase tool)
		{
			if ( tool is PopupMenuTool )
			{
				cboPopupMenus.SelectedIndex = cboPopupMenus.Items.Add( new ToolWrapper( tool, false ) );
				this.ResetMenuToolsList();
			}

			// Only tools flagged as visible on menus are offered in the available list.
			if ( tool.IsVisibleOnMenus )
				lstAvailableTools.Items.Add( new ToolWrapper( tool, false ) );
		}

		#endregion OnNewToolCreated

		#region RefreshLists
		/// <summary>
		/// Rebuilds the menu list from the selected menu while keeping the selection and scroll
		/// position where possible. With no selection in the combo, the first menu is selected.
		/// </summary>
		internal void RefreshLists()
		{
			if ( cboPopupMenus.SelectedIndex < 0 && cboPopupMenus.Items.Count > 0 )
				cboPopupMenus.SelectedIndex = 0;

			// Saved currently selected Menu and tool indexes.
			//
			ToolBase selectedTool = this.SelectedToolInMenu;
			// Saved as a fallback position in case the selected tool is no longer in the rebuilt
			// list.
			int selectedToolIndex = lstMenuTools.SelectedIndex;
			
			// The list is rebuilt and reselected inside one update block so it repaints once.
			lstMenuTools.BeginUpdate();

			int topIndex = lstMenuTools.TopIndex;

			this.ResetMenuToolsList( );

			// If there was a selected tool restore the selection
			//
			if ( null != selectedTool )
				lstMenuTools.SelectedIndex = this.IndexOfTool( lstMenuTools.Items, selectedTool );

			// If no tool got selected based on the previously selected tool,
			// select a tool below the old tool.
			//
			if ( lstMenuTools.SelectedIndex < 0 && lstMenuTools.Items.Count > 0 )
				lstMenuTools.SelectedIndex = Math.Min( selectedToolIndex, lstMenuTools.Items.Count - 1 );

			// The old scroll position is reapplied only if it still falls within the shorter or
			// longer rebuilt list.
			if ( topIndex >= 0 && topIndex < lstMenuTools.Items.Count )
				lstMenuTools.TopIndex = topIndex;

			lstMenuTools.EndUpdate( );
		}
		#endregion RefreshLists

		#region Reset
		/// <summary>
		/// Rebuilds all three lists and restores the previous menu and tool by reference. Either
		/// selection becomes -1, and so is cleared, when its object is gone.
		/// </summary>
		internal void Reset()
		{
			// Captured before the lists are rebuilt, because rebuilding changes what the selection
			// properties return.
			PopupMenuTool selectedMenu = this.SelectedMenu;
			ToolBase selectedTool = this.SelectedToolInMenu;

			ResetAvailableToolsList();
			ResetPopupMenuList();

			cboPopupMenus.SelectedIndex = this.IndexOfTool( cboPopupMenus.Items, selectedMenu );
			ResetMenuToolsList();
			lstMenuTools.SelectedIndex = this.IndexOfTool( lstMenuTools.Items, selectedTool );
		}
		#endregion Reset

		#region OnToolDeleted
		/// <summary>
		/// Deleted tools are matched by logical identity, so an entry is removed even when its
		/// wrapper holds another instance of the same tool. The selection indexes of both lists are
		/// adjusted to the removal.
		/// </summary>
		internal void OnToolDeleted( ToolBase tool )
		{
			// If the tool being deleted is in the "Available Tools", remove it from there.
			//
			lstAvailableTools.SelectedIndex = 
				this.RemoveToolFromList( lstAvailableTools.Items, tool, lstAvailableTools.SelectedIndex, true );

			// If Popup menus are in combo and this tool is one of the popup menus, remove it from there too.
			//
			cboPopupMenus.SelectedIndex =
				this.RemoveToolFromList( cboPopupMenus.Items, tool, cboPopupMenus.SelectedIndex, true );

			// Reset the tools list in case the tool was in the current menu.
			// 
			this.ResetMenuToolsList();
		}
		#endregion OnToolDeleted

		#region ResetPopupMenuList

		/// <summary>
		/// Fills the combo from the manager's Tools collection, passing the PopupMenuTool type as
		/// the type argument.
		/// </summary>
		private void ResetPopupMenuList( )
		{
			DesignerUtilities.AddCollectionToolsToList( this.toolbarBeingDesigned.Tools, 
				this.cboPopupMenus.Items, 
				null,
				false, false, false, 
				typeof( PopupMenuTool ),
				false, false, false, true );

			// Sorting is switched on only once there is something to sort.
			if ( cboPopupMenus.Items.Count > 0 )
				cboPopupMenus.Sorted = true;
		}

		#endregion ResetPopupMenuList

		#region ResetAvailableToolsList

		/// <summary>
		/// Fills the available list from all of the manager's tools inside an update block to avoid
		/// repeated repaints.
		/// </summary>
		private void ResetAvailableToolsList( )
		{
			lstAvailableTools.BeginUpdate();

			DesignerUtilities.AddCollectionToolsToList( this.toolbarBeingDesigned.Tools, 
				this.lstAvailableTools.Items, 
				null,
				false, false, false, 
				null,
				true, false, false );

			if ( lstAvailableTools.Items.Count > 0 )
				lstAvailableTools.Sorted = true;

			lstAvailableTools.EndUpdate();
		}

		#endregion ResetAvailableToolsList

		#region ResetMenuToolsList
		/// <summary>
		/// Shows the tools of whatever menu the combo currently selects.
		/// </summary>
		private void ResetMenuToolsList()
		{
			this.ResetMenuToolsList( this.SelectedMenu );
		}

		/// <summary>
		/// Clears the list and refills it from the given menu's Tools. A null menu leaves the list
		/// empty, as at load time.
		/// </summary>
		private void ResetMenuToolsList( PopupMenuTool menu )
		{
			lstMenuTools.BeginUpdate();

			lstMenuTools.Items.Clear( );

			if ( null != menu )
			{
				// The flag passed first here differs from the other two fills; this is the only
				// fill that passes true in that position.
				DesignerUtilities.AddCollectionToolsToList( menu.Tools, 
					this.lstMenuTools.Items, 
					null,
					true, false, false, 
					null,
					false, false, false );
			}

			lstMenuTools.EndUpdate();
		}
		#endregion ResetMenuToolsList

		#region RemoveToolFromList
		/// <summary>
		/// Removes the specified too from the specified list and returns
		/// the index that should be used as the new selected index.
		/// </summary>
		/// <param name="list"></param>
		/// <param name="tool"></param>
		/// <param name="selectedIndex"></param>
		/// <returns></returns>
		private int RemoveToolFromList( IList list, ToolBase tool, int selectedIndex, bool logicalComparison )
		{
			// Returns the new selected index after removing the tool. Example: five items,
			// selection 3, tool found at 1: it is removed, selection becomes 2 and stays 2 after
			// clamping to 3. Removing the last item of a one-item list returns -1, which clears
			// the selection.
			int index = this.IndexOfTool( list, tool, true, logicalComparison );

			if ( index >= 0 )
			{
				list.RemoveAt( index );

				// Only removals above the selection shift it; removing the selected item itself
				// leaves the index on the item that followed.
				if ( index < selectedIndex )
					selectedIndex --;
			}

			return Math.Min( selectedIndex, list.Count - 1 );
		}
		#endregion RemoveToolFromList
		
		#region IndexOfTool
		/// <summary>
		/// Default search: skips separators and compares by reference.
		/// </summary>
		private int IndexOfTool( IList list, ToolBase tool )
		{
			return this.IndexOfTool( list, tool, true, false );
		}

		/// <summary>
		/// Returns the first matching index, or -1 for a null or empty list or no match. Entries
		/// that are not ToolWrappers or have no tool are passed over. Logical mode matches through
		/// IsSameLogicalTool; otherwise the wrapped tool must be the very same object.
		/// </summary>
		private int IndexOfTool( IList list, ToolBase tool, bool skipSeparator, bool logicalComparison )
		{
			if ( null != list && list.Count > 0 )
			{
				for ( int i = 0; i < list.Count; i++ )
				{
					ToolWrapper wrapper = list[i] as ToolWrapper;

					if ( null != wrapper && null != wrapper.Tool )
					{
						// Skip the separators in the item collection of the comboboxes.
						// The separators are not added to popup menus.
						//
						if ( ! skipSeparator || ! wrapper.IsSeparator )
						{
							if ( logicalComparison && wrapper.Tool.IsSameLogicalTool( tool ) )
								return i;

							if ( ! logicalComparison && wrapper.Tool == tool )
								return i;
						}
					}
				}
			}

			return -1;
		}
		#endregion IndexOfTool

		#region SelectMenuToolInCombo
		/// <summary>
		/// Falls back to the first menu when the requested one is not in the combo; an empty combo
		/// is left unchanged.
		/// </summary>
		private void SelectMenuToolInCombo( PopupMenuTool tool )
		{
			int index = this.IndexOfTool( cboPopupMenus.Items, tool );

			if ( index >= 0 )
				cboPopupMenus.SelectedIndex = index;
			else if ( cboPopupMenus.Items.Count > 0 )
				cboPopupMenus.SelectedIndex = 0;
		}
		#endregion SelectMenuToolInCombo

		#region InitializeDialogStrings
		/// <summary>
		/// Replaces the texts from InitializeComponent with resource strings looked up by key.
		/// </summary>
		private void InitializeDialogStrings()
		{
			this.btnNewMenu.Text = Infragistics.Shared.SR.GetString( "PopupMenuDesigner_NewMenu" );
			this.lblAvailableTools.Text = Infragistics.Shared.SR.GetString( "PopupMenuDesigner_AvailableTools" );
			this.lblToolInstructions.Text = Infragistics.Shared.SR.GetString( "PopupMenuDesigner_Instructions" );
			this.lblMenuTools.Text = Infragistics.Shared.SR.GetString( "PopupMenuDesigner_CurrentMenu" );
		}
		#endregion InitializeDialogStrings

		#region PopupMenuDesignerControl_Load
		/// <summary>
		/// Fills the combo and the available list and leaves the menu list empty; no menu is
		/// selected until a caller or the user picks one.
		/// </summary>
		private void PopupMenuDesignerControl_Load(object sender, System.EventArgs e)
		{
			ResetPopupMenuList();

			this.ResetMenuToolsList( null );
			this.ResetAvailableToolsList();	
		}
		#endregion PopupMenuDesignerControl_Load

		#region OnDrawTool
		/// <summary>
		/// Shared by the two lists and the combo; drawing of each entry is delegated with the
		/// manager and the sending control's font.
		/// </summary>
		private void OnDrawTool(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			DesignerUtilities.ProcessDrawItem( this.toolbarBeingDesigned, 
				((Control)sender).Font, sender, e );
		}
		#endregion OnDrawTool

		#region OnMeasureTool
		/// <summary>
		/// Shared measure handler for the three owner-drawn controls, so entries get their height
		/// the same way in each.
		/// </summary>
		private void OnMeasureTool(object sender, System.Windows.Forms.MeasureItemEventArgs e )
		{
			DesignerUtilities.ProcessMeasureItem( this.toolbarBeingDesigned, 
				((Control)sender).Font, sender, e );
		}
		#endregion OnMeasureTool

		#region cboPopupMenus_SelectedIndexChanged
		/// <summary>
		/// Changing menus rebuilds the left list, which also drops its old selection.
		/// </summary>
		private void cboPopupMenus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.ResetMenuToolsList( );
		}
		#endregion cboPopupMenus_SelectedIndexChanged

		#region lstMenuTools_DragOver
		/// <summary>
		/// Without a selected menu there is nothing to drop into, so every drag is refused.
		/// </summary>
		private void lstMenuTools_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if ( null == this.SelectedMenu )
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			e.Data.GetFormats();
			// Only object-array data is accepted; for other data the effect is left unchanged.
			if ( e.Data.GetDataPresent( typeof( object[] ) ) )
			{
				if ( this.isDraggingWithinMenuList )
				{
					IGListBox list = sender as IGListBox;
					Point point = list.PointToClient( new Point(e.X, e.Y) );
					// A move to the item's own slot or the slot just after it would change
					// nothing. Example: item 2 selected, insertion index 2 or 3 refuses the drop;
					// -1 means past the end and is refused when the last item is dragged.
					int insertionIndex = list.CalculateInsertionIndex( point );

					if ( insertionIndex == list.SelectedIndex ||
						 insertionIndex == list.SelectedIndex + 1 ||
						 insertionIndex == -1 && list.SelectedIndex == list.Items.Count - 1 )
					{
						e.Effect = DragDropEffects.None;
						return;
					}

					e.Effect = DragDropEffects.Move;
					return;
				}
				else
				{
					// Any object array that does not come from a drag inside this list is treated
					// as a copy from the available list.
					e.Effect = DragDropEffects.Copy;
				}
			}
		}
		#endregion lstMenuTools_DragOver

		#region lstMenuTools_DragDrop
		/// <summary>
		/// Applies a drop to the selected menu's Tools collection, then rebuilds the list from it.
		/// The list holds separator entries that are not in Tools, so list positions must be
		/// converted to Tools positions and IsFirstInGroup flags moved to keep groups intact.
		/// </summary>
		private void lstMenuTools_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			object[] draggedObjects = e.Data.GetData(typeof(object[])) as object[];
			PopupMenuTool menu = this.SelectedMenu;
			if ( null == draggedObjects || null == menu )
				return;

			IGListBox listBox = lstMenuTools;
			// A negative insertion index means past the last item, so the drop appends.
			int insertionIndex = listBox.CurrentInsertionIndex;
			if ( insertionIndex < 0 )
				insertionIndex = listBox.Items.Count;

			// Save the insertion index after it's been validated. Could be negative if -1 was
			// passed in.
			// 
			int actualInsertionIndex = insertionIndex;

			// Check if we are dragging objects from the menu itself.
			//
			bool draggingWithin = false;
			foreach ( object obj in draggedObjects )
			{
				// If any dropped object is already an entry of this list, the drop counts as a
				// reorder.
				if ( listBox.Items.Contains( obj ) )
				{
					draggingWithin = true;
					break;
				}
			}

			// Dragging within.
			//
			if ( draggingWithin )
			{
				// Just support dragging one object at a time.
				//
				if ( draggedObjects.Length > 1 )
					return;

				// If any items being dragged/dropped are 
				//	Items after separators, unset those
				//	Items being dropped after separators, set those
				int selectedIndex = listBox.SelectedIndex;
				// A reorder relies on the dragged entry being the selected one.
				ToolWrapper draggedWrapper = (ToolWrapper) listBox.Items[selectedIndex];

				// When the dragged tool starts a group, the group start passes to the next entry
				// so the separator stays in place.
				bool isFirstInGroupBeingDragged = selectedIndex != 0
					&& ((ToolWrapper) listBox.Items[selectedIndex - 1]).IsSeparator;

				if ( isFirstInGroupBeingDragged )
				{
					draggedWrapper.Tool.InstanceProps.IsFirstInGroup = false;

					if ( selectedIndex < listBox.Items.Count - 1 )
						((ToolWrapper) listBox.Items[selectedIndex + 1]).Tool.InstanceProps.IsFirstInGroup = true;
				}

				// When the drop lands just after a separator, the dragged tool takes over as first
				// in that group from the tool that held it.
				bool isFirstInGroupBeingDropped = insertionIndex != 0
					&& ((ToolWrapper) listBox.Items[insertionIndex - 1]).IsSeparator;

				ToolWrapper toolAfterDrop = insertionIndex == listBox.Items.Count
					? null
					: (ToolWrapper) listBox.Items[insertionIndex];

				if ( isFirstInGroupBeingDropped )
				{
					toolAfterDrop.Tool.InstanceProps.IsFirstInGroup = false;
					draggedWrapper.Tool.InstanceProps.IsFirstInGroup = true;
				}

				// Get the index of "toolAfterDrop" in the collection BEFORE we remove "draggedWrapper.Tool"
				//
				int itemsIndex = 0;
				// Counts non-separator entries before the target to get its Tools position.
				// Example: list A, separator, B, C with C as target gives 2.
				for ( int i = 0; i < listBox.Items.Count; i++ )
				{
					ToolWrapper wrapper = listBox.Items[i] as ToolWrapper;

					if ( wrapper == toolAfterDrop )
						break;

					if ( ! wrapper.IsSeparator )
						itemsIndex ++;
				}

				// Remove the dragged tool from its original location
				//
				menu.Tools.Remove( draggedWrapper.Tool );

				// If dropping the item after where it already is, decrement index
				//
				if ( insertionIndex > selectedIndex )
				{
					// Once the dragged tool is removed from Tools, everything after its old slot
					// moves up one, so both the Tools position and the list position drop by one.
					itemsIndex --;

					actualInsertionIndex --;
				}

				menu.Tools.InternalInsertAt( draggedWrapper.Tool, itemsIndex, false );
			}
			// Dragging from ToolList
			//
			else
			{
				// If the tool being dropped is an Item after a seperator, set
				// this IsFirstInGroup true below.
				bool isFirstInGroupBeingDropped = insertionIndex != 0
					&& ((ToolWrapper) listBox.Items[insertionIndex - 1]).IsSeparator;

				ToolWrapper toolAfterDrop = insertionIndex == listBox.Items.Count
					? null
					: (ToolWrapper) listBox.Items[insertionIndex];

				// Statics need to be added as its insertion index is one less
				//
				if ( isFirstInGroupBeingDropped )
				{
					toolAfterDrop.Tool.InstanceProps.IsFirstInGroup = false;
					insertionIndex --;
				}

				int index = insertionIndex;
				// Get the items array index
				// And exclude all Separators
				//
				for ( int i = 0; i < insertionIndex; i++ )
				{
					// Every separator before the insertion point is subtracted, because separators
					// have no place in Tools.
					ToolWrapper tw = listBox.Items[i] as ToolWrapper;
					if ( tw.IsSeparator )
						index --;
				}

				// Remember whether we are dropping the first item after the separator.
				// This is because we only want to apply the IsFirstInGroup property to the first 
				// item we drop.
				// 
				bool tmpIsFirstInGroupBeingDropped = isFirstInGroupBeingDropped;

				// Several tools dragged together are inserted one after another in the order
				// dragged; anything that is not a ToolWrapper is skipped.
				foreach ( object obj in draggedObjects )
				{
					ToolWrapper tw = obj as ToolWrapper;

					if ( tw != null )
					{
						// Add the tool to the beginning of the group
						int indexAdded = menu.Tools.InternalInsertAt( tw.Tool, index++, false );

						if ( tmpIsFirstInGroupBeingDropped )
						{
							// The position returned by the insert is used to flag the added tool
							// as starting the group.
							menu.Tools[indexAdded].InstanceProps.IsFirstInGroup = true;
							tmpIsFirstInGroupBeingDropped = false;
						}
					}
				}
			}

			// Update the SelectedIndex based on the drag and drop operation.
			// 
			int savedTopIndex = listBox.TopIndex;
			// The rebuild and the restored scroll and selection happen in one update block so the
			// list repaints once.
			listBox.BeginUpdate( );

			// Saved the top index and restore it to the saved index after resetting the 
			// 
			this.ResetMenuToolsList( menu );
			
			// The dropped position is selected after the rebuild, and only while it is within the
			// item count.
			if ( savedTopIndex <= listBox.Items.Count ) 
				listBox.TopIndex = savedTopIndex;

			if ( actualInsertionIndex <= listBox.Items.Count )
				listBox.SelectedIndex = actualInsertionIndex;

			listBox.EndUpdate( );
		}
		#endregion lstMenuTools_DragDrop

		#region lstMenuTools_QueryContinueDrag
		/// <summary>
		/// The first query of a drag from the menu list cancels it when no entry or a separator is
		/// selected, and closes any open popups. Later queries only keep the in-list flag in step
		/// with the drag.
		/// </summary>
		private void lstMenuTools_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			if ( ! this.isDraggingWithinMenuList )
			{
				ToolWrapper selectedTool = lstMenuTools.SelectedItem as ToolWrapper;
				if ( null == selectedTool || selectedTool.IsSeparator )
					e.Action = DragAction.Cancel;

				// Close the popup user may currently be dragging within the menus list.
				//
				toolbarBeingDesigned.PopupManager.CloseAllPopups();
			}
				
			// The flag stays set while the drag goes on and is cleared when the drag ends by drop
			// or cancel, so the next drag starts fresh.
			switch( e.Action )
			{
				case DragAction.Cancel:
				case DragAction.Drop:
					this.isDraggingWithinMenuList = false;
					return;
				default:
					isDraggingWithinMenuList = true;
					return;
			}
		}
		#endregion lstMenuTools_QueryContinueDrag

		#region lstMenuTools_MouseUp
		/// <summary>
		/// Right click selects the entry under the pointer, clamped to the last entry, then shows
		/// the tool context menu at the screen position.
		/// </summary>
		private void lstMenuTools_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Make sure that if the right button is pressed on a blank area of the
			// list, an item gets selected too.
			//
			if ( e.Button == MouseButtons.Right )
			{
				// If you right click and immeditaly let the mouse go up, the Click event of the
				// list gets called which in turn sets the selected index to the item that was
				// right clicked on. Here we are simulating the same behavior for right click event.
				// 
				lstMenuTools.SelectedIndex = Math.Min( 
					lstMenuTools.Items.Count - 1, 
					lstMenuTools.IndexFromPoint( e.X, e.Y ) );

				ToolWrapper selectedTool = lstMenuTools.SelectedItem as ToolWrapper;
				// Separators and empty selections get no context menu.
				if ( null != selectedTool && ! selectedTool.IsSeparator  )
					this.customizer.DisplayToolContextMenu( selectedTool.Tool, Control.MousePosition );
			}
		}
		#endregion lstMenuTools_MouseUp

		#region lstAvailableTools_QueryContinueDrag
		/// <summary>
		/// Closes any open popups on the first query of a drag from the available list; the flag
		/// then stays set until the drag is dropped or cancelled.
		/// </summary>
		private void lstAvailableTools_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			if ( ! this.isDraggingFromToolList )
			{
				// Close the popup user may currently be dragging from the available tools list.
				//
				toolbarBeingDesigned.PopupManager.CloseAllPopups();
			}
				
			switch( e.Action )
			{
				case DragAction.Cancel:
				case DragAction.Drop:
					this.isDraggingFromToolList = false;
					return;
				default:
					isDraggingFromToolList = true;
					return;
			}
		}
		#endregion lstAvailableTools_QueryContinueDrag

		#region btnNewMenu_Click
		/// <summary>
		/// Opens the new tool dialog with the popup menu tool id, so the user can add a new menu.
		/// </summary>
		private void btnNewMenu_Click(object sender, System.EventArgs e)
		{
			// Show New Tool dialog 
			CustomizeDialogNewTool dlg = new CustomizeDialogNewTool( 
				this.toolbarBeingDesigned, 
				this.customizer, 
				string.Empty, false, false, false, UltraToolbarsManager.POPUPMENU_TOOLID, true );

			// The dialog is shown through DesignerUtilities together with the manager being
			// designed.
			DesignerUtilities.ShowDialog( this.toolbarBeingDesigned, dlg, true );
		}
		#endregion btnNewMenu_Click

		#region lstMenuTools_DoubleClick
		/// <summary>
		/// Double-clicking a submenu entry switches the combo to that menu, whose
		/// SelectedIndexChanged then shows its tools. Logical comparison is used, because the entry
		/// may hold another instance of the menu than the combo does.
		/// </summary>
		private void lstMenuTools_DoubleClick(object sender, System.EventArgs e)
		{
			Point position = Control.MousePosition;
			IGListBox listBox = sender as IGListBox;
			
			// A list without a window handle cannot map the mouse position, so the double-click is
			// ignored.
			if(null != listBox && listBox.IsHandleCreated)
			{
				// Find item that we double-clicked on
				position = listBox.PointToClient(position);
				int index = listBox.IndexFromPoint(position);

				// If we found an item which was double-clicked
				// Set the combo box to this popup menu
				if(index >= 0 && index < listBox.Items.Count)
				{
					ToolWrapper clickedItem = listBox.Items[index] as ToolWrapper;
					if(null != clickedItem)
					{
						PopupMenuTool menu = clickedItem.Tool as PopupMenuTool;

						if(null != menu)
						{
							int comboBoxIndex = this.IndexOfTool( this.cboPopupMenus.Items, 
								menu, true, true);

							if(comboBoxIndex >= 0)
								this.cboPopupMenus.SelectedIndex = comboBoxIndex;
						}
					}
				}
			}
		}
		#endregion lstMenuTools_DoubleClick

		#region pnlAvailableTools_Resize
		/// <summary>
		/// Sets the instructions label's height to its text wrapped at the panel width plus
		/// padding. This keeps the top-docked title and the list below clear of the text at any
		/// width.
		/// </summary>
		private void pnlAvailableTools_Resize(object sender, EventArgs e)
		{
			System.Windows.Forms.Label label = this.lblToolInstructions;
			// The cached Graphics is released in the finally block even if measuring throws.
			Graphics graphics = DrawUtility.GetCachedGraphics(label);
			try
			{
				Size size = Size.Ceiling( graphics.MeasureString( label.Text, label.Font, this.pnlAvailableTools.ClientSize.Width ) );
				label.Height = size.Height + PopupMenuDesignerControl.PaddingBelowInstructions;
			}
			finally
			{
				DrawUtility.ReleaseCachedGraphics(graphics);
			}
		}
		#endregion pnlAvailableTools_Resize
	}
	#endregion PopupMenuDesignerControl Class
}
