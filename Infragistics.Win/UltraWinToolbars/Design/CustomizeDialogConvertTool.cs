/*
 * Design-time dialog that replaces a tool with a new instance of another registered tool type. On
 * load it shows the tool's key and current type, fills the destination combo with the other types,
 * and lists the tool's instances owned by toolbars, root menus or other owners. Picking a
 * destination type marks instances whose owner can't host that type and sets an error on the
 * combo. OK creates a tool of the chosen type, adds an instance of it after each listed instance,
 * removes the old root tool and gives the new tool the old key.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars.Design
{
	/// <summary>
	/// Dialog that converts a tool to a different tool type.
	/// </summary>
	internal class CustomizeDialogConvertTool : System.Windows.Forms.Form
	{		
		private System.Windows.Forms.TextBox txtToolToConvertKey;
		private System.Windows.Forms.ComboBox cboToolToConvertType;
		private System.Windows.Forms.ComboBox cboDestinationType;
		private System.Windows.Forms.Label lblInstances;
		private System.Windows.Forms.Label lblToolKey;
		private System.Windows.Forms.Label lblCurrentToolType;
		private System.Windows.Forms.Label lblNewToolType;
		private System.Windows.Forms.ColumnHeader lvwColumnOwner;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ColumnHeader lvwColumnIndex;
		private System.Windows.Forms.ListView lvwToolInstances;
		private System.Windows.Forms.ImageList ilStateImages;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.Label lblHorzLine;
		
		// Other objects
		private ToolBase toolToConvert = null;

		/// <summary>
		/// The null check matters because the Load handler and ConvertToolType read toolToConvert
		/// without checking it.
		/// </summary>
		internal CustomizeDialogConvertTool( ToolBase toolToConvert )
		{
			if ( toolToConvert == null )
				throw new ArgumentNullException();

			// InitializeDialogStrings writes to controls that InitializeComponent creates, so it
			// must run second.
			InitializeComponent();
			InitializeDialogStrings();

			this.toolToConvert = toolToConvert;

			// Set common form properties.
			//
			this.MaximizeBox = true;
			this.MinimizeBox = true;
			this.ControlBox = true;
			
			// Disallow resizing
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			// ControlBox stays on, so the close button remains while the maximize and minimize
			// buttons are turned off again for the fixed dialog.
			this.MaximizeBox = false;
			this.MinimizeBox = false;
		}		
					
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomizeDialogConvertTool));
			this.txtToolToConvertKey = new System.Windows.Forms.TextBox();
			this.cboToolToConvertType = new System.Windows.Forms.ComboBox();
			this.cboDestinationType = new System.Windows.Forms.ComboBox();
			this.lvwToolInstances = new System.Windows.Forms.ListView();
			this.lvwColumnOwner = new System.Windows.Forms.ColumnHeader();
			this.lvwColumnIndex = new System.Windows.Forms.ColumnHeader();
			this.ilStateImages = new System.Windows.Forms.ImageList(this.components);
			this.lblInstances = new System.Windows.Forms.Label();
			this.lblToolKey = new System.Windows.Forms.Label();
			this.lblCurrentToolType = new System.Windows.Forms.Label();
			this.lblNewToolType = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.lblHorzLine = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtToolToConvertKey
			// 
			this.txtToolToConvertKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtToolToConvertKey.Location = new System.Drawing.Point(136, 48);
			this.txtToolToConvertKey.Name = "txtToolToConvertKey";
			this.txtToolToConvertKey.ReadOnly = true;
			this.txtToolToConvertKey.Size = new System.Drawing.Size(200, 21);
			this.txtToolToConvertKey.TabIndex = 4;
			this.txtToolToConvertKey.Text = "";
			// 
			// cboToolToConvertType
			// 
			this.cboToolToConvertType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.cboToolToConvertType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboToolToConvertType.Enabled = false;
			this.cboToolToConvertType.Location = new System.Drawing.Point(136, 72);
			this.cboToolToConvertType.Name = "cboToolToConvertType";
			this.cboToolToConvertType.Size = new System.Drawing.Size(200, 21);
			this.cboToolToConvertType.TabIndex = 6;
			// 
			// cboDestinationType
			// 
			this.cboDestinationType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.cboDestinationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider1.SetIconAlignment(this.cboDestinationType, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.cboDestinationType.Location = new System.Drawing.Point(136, 8);
			this.cboDestinationType.Name = "cboDestinationType";
			this.cboDestinationType.Size = new System.Drawing.Size(200, 21);
			this.cboDestinationType.TabIndex = 1;
			this.cboDestinationType.SelectedIndexChanged += new System.EventHandler(this.cboDestinationType_SelectedIndexChanged);
			// 
			// lvwToolInstances
			// 
			this.lvwToolInstances.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvwToolInstances.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.lvwColumnOwner,
																								this.lvwColumnIndex});
			this.lvwToolInstances.FullRowSelect = true;
			this.lvwToolInstances.GridLines = true;
			this.lvwToolInstances.Location = new System.Drawing.Point(8, 124);
			this.lvwToolInstances.Name = "lvwToolInstances";
			this.lvwToolInstances.Size = new System.Drawing.Size(328, 126);
			this.lvwToolInstances.SmallImageList = this.ilStateImages;
			this.lvwToolInstances.TabIndex = 8;
			this.lvwToolInstances.View = System.Windows.Forms.View.Details;
			// 
			// lvwColumnOwner
			// 
			this.lvwColumnOwner.Text = "Owner";
			this.lvwColumnOwner.Width = 200;
			// 
			// lvwColumnIndex
			// 
			this.lvwColumnIndex.Text = "Index";
			this.lvwColumnIndex.Width = 70;
			// 
			// ilStateImages
			// 
			this.ilStateImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilStateImages.ImageSize = new System.Drawing.Size(16, 16);
			this.ilStateImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilStateImages.ImageStream")));
			this.ilStateImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lblInstances
			// 
			this.lblInstances.AutoSize = true;
			this.lblInstances.Location = new System.Drawing.Point(8, 104);
			this.lblInstances.Name = "lblInstances";
			this.lblInstances.Size = new System.Drawing.Size(81, 14);
			this.lblInstances.TabIndex = 7;
			this.lblInstances.Text = "Tool Instances:";
			// 
			// lblToolKey
			// 
			this.lblToolKey.AutoSize = true;
			this.lblToolKey.Location = new System.Drawing.Point(8, 52);
			this.lblToolKey.Name = "lblToolKey";
			this.lblToolKey.Size = new System.Drawing.Size(26, 14);
			this.lblToolKey.TabIndex = 3;
			this.lblToolKey.Text = "Key:";
			// 
			// lblCurrentToolType
			// 
			this.lblCurrentToolType.AutoSize = true;
			this.lblCurrentToolType.Location = new System.Drawing.Point(8, 76);
			this.lblCurrentToolType.Name = "lblCurrentToolType";
			this.lblCurrentToolType.Size = new System.Drawing.Size(99, 14);
			this.lblCurrentToolType.TabIndex = 5;
			this.lblCurrentToolType.Text = "Current Tool Type:";
			// 
			// lblNewToolType
			// 
			this.lblNewToolType.AutoSize = true;
			this.lblNewToolType.Location = new System.Drawing.Point(8, 12);
			this.lblNewToolType.Name = "lblNewToolType";
			this.lblNewToolType.Size = new System.Drawing.Size(83, 14);
			this.lblNewToolType.TabIndex = 0;
			this.lblNewToolType.Text = "New Tool Type:";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Enabled = false;
			this.btnOk.Location = new System.Drawing.Point(184, 258);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(72, 24);
			this.btnOk.TabIndex = 9;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(264, 258);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.DataMember = null;
			this.errorProvider1.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider1.Icon")));
			// 
			// lblHorzLine
			// 
			this.lblHorzLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblHorzLine.Location = new System.Drawing.Point(8, 36);
			this.lblHorzLine.Name = "lblHorzLine";
			this.lblHorzLine.Size = new System.Drawing.Size(328, 2);
			this.lblHorzLine.TabIndex = 2;
			// 
			// CustomizeDialogConvertTool
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(344, 288);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblHorzLine,
																		  this.btnOk,
																		  this.btnCancel,
																		  this.lblInstances,
																		  this.lblToolKey,
																		  this.lblCurrentToolType,
																		  this.lblNewToolType,
																		  this.lvwToolInstances,
																		  this.cboToolToConvertType,
																		  this.txtToolToConvertKey,
																		  this.cboDestinationType});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomizeDialogConvertTool";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Tool Type Conversion";
			this.Load += new System.EventHandler(this.CustomizeDialogConvertTool_Load);
			this.ResumeLayout(false);

		}
		#endregion


		#region Handlers for events on the form.
		private void CustomizeDialogConvertTool_Load(object sender, System.EventArgs e)
		{
			if ( this.toolToConvert == null )
				return;
			
			this.txtToolToConvertKey.Text = toolToConvert.Key;
			
			// The current-type combo always considers every type so the tool's own type can be
			// found and selected; only the destination list hides stock types, and only when the
			// manager hides built-in types.
			bool	excludeStockTypes = !this.toolToConvert.ToolbarsManager.ShowBuiltInToolTypesInCustomizer;
			
			// The first call excludes nothing and preselects the tool's type. The second excludes
			// the tool's type and has no default, so it falls back to the first sorted entry.
			InitializeToolTypeList( this.cboToolToConvertType, null, 
							this.toolToConvert, false );
			this.InitializeToolTypeList( this.cboDestinationType, 
							this.toolToConvert, null, excludeStockTypes );
			
			// Populate the list of tool instances. The tool instances should NOT
			// include the root tool and subtools of the root tool.
			//
			this.lvwToolInstances.Items.Clear();
			ToolBase					tool;
			ListViewItem				lvItem;

			// Populate the tools list.
			//
			ToolEnumerator en = toolToConvert.SharedProps.ToolInstances.GetEnumerator();
			while (en.MoveNext())
			{
				tool = en.Current;

				lvItem = new ListViewItem();
				// Instances on non-root menus are skipped, and an instance with no owner is
				// skipped by the continue below. This is the same filter ConvertToolType uses when
				// it inserts new instances.
				if ( !tool.OwnerIsMenu || tool.OwningMenu.IsRootTool )
				{
					if ( tool.OwnerIsMenu )
						lvItem.Text = string.Format( Shared.SR.GetString("ConvertToolDlg_OwnerDescriptionMenu"), 
													  tool.OwningMenu.Key ); 
					else if ( tool.OwnerIsToolbar )
						lvItem.Text = string.Format( Shared.SR.GetString("ConvertToolDlg_OwnerDescriptionToolbar"), 
													  tool.OwningToolbar.Key ); 
					else if ( tool.OwnerIsNull )
						continue;
					else
						lvItem.Text = string.Format( Shared.SR.GetString("ConvertToolDlg_OwnerDescriptionOther"), 
							tool.Owner.GetType().Name ); 

					// The Tag keeps the tool so cboDestinationType_SelectedIndexChanged can check
					// each row's owner.
					lvItem.SubItems.Add( tool.Index.ToString() );

					// Store the tool as the listview item tag.
					//
					lvItem.Tag = tool;

					this.lvwToolInstances.Items.Add( lvItem );
				} // valid tool instance
			} // foreach
			
			// With no destination types, ConvertToolType would find no selected definition and do
			// nothing, so OK stays disabled.
			this.btnOk.Enabled = this.cboDestinationType.Items.Count > 0;
		}
		#endregion


		#region Other methods.
		/// <summary>
		/// Walks UltraToolbarsManager.ToolTypes, keeps only ToolDefinition values, and drops stock
		/// types when excludeStockTypes is set. It also drops any type that matches toolToExclude
		/// and remembers the entry that matches defaultTool.
		/// </summary>
		private void InitializeToolTypeList( ComboBox combo, ToolBase toolToExclude,
											ToolBase defaultTool, bool excludeStockTypes)
		{
			combo.Items.Clear();

			// First put the tool types in the list.
			//
			ToolDefinition		toolDef;
			object				defaultItem = null;
			IDictionaryEnumerator en = UltraToolbarsManager.ToolTypes.GetEnumerator();

			while (en.MoveNext())
			{
				toolDef = UltraToolbarsManager.ToolTypes[ en.Key ] as ToolDefinition;

				if ( toolDef != null )
				{
					if ( excludeStockTypes && toolDef.IsCustom == false )
						continue;

					// Do not put the tool to exclude in the list.
					if ( toolToExclude != null && DesignerUtilities.IsSameToolType( toolToExclude, toolDef ) )
						continue;

					combo.Items.Add( toolDef );
					
					if ( defaultTool != null && DesignerUtilities.IsSameToolType( defaultTool, toolDef ) )
						defaultItem = toolDef;
				} // valid derived types
			} // while

			// Sorting is turned on only after the items are added, so the selection below applies
			// to the sorted order.
			if ( combo.Items.Count > 0 )
				combo.Sorted					= true;

			// A null defaultItem clears the selection, and the check below then selects index 0 if
			// the list has any items.
			combo.SelectedItem	= defaultItem;
			if ( combo.SelectedIndex == -1 && combo.Items.Count > 0 )
				combo.SelectedIndex = 0;
		}
		#endregion


		#region OK and CANCEL button handlers.
		/// <summary>
		/// btnOk's DialogResult is OK, so the form closes after the conversion runs.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.ConvertToolType( );
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// Returns without changes when no destination type is selected or the tool has no root
		/// tool.
		/// </summary>
		private void ConvertToolType()
		{
			UltraToolbarsManager		manager			= toolToConvert.ToolbarsManager;
			ToolBase					rootTool		= this.toolToConvert.SharedProps.RootTool;
			ToolDefinition				toolDef			= this.cboDestinationType.SelectedItem as ToolDefinition;
			ToolBase					newTool;

			if ( toolDef == null || rootTool == null )
				return;

			// Generate a new key for the new tool.
			// Specify it as the key in the CreateToolInstance method.
			//
			string						generatedKey	= Guid.NewGuid().ToString();

			// Need to save root tool key so we can restore it later.
			//
			string						rootToolKey		= rootTool.Key;

			// The new tool is created under a GUID key so it can sit in manager.Tools beside the
			// root tool; the root tool's key is given to it only after the root tool is removed.
			newTool = toolDef.ToolProvider.CreateToolInstance( toolDef.ToolID, generatedKey );

			// EndUpdate is in the finally block so the update count stays balanced even if an
			// insert or copy throws.
			manager.BeginUpdate();

			try
			{
				// Add the tool to the tools collection and insert it in place
				// of the existing root tool.
				//
				manager.Tools.Add( newTool );
				// The new tool takes its settings from the root tool, and each inserted instance
				// below takes its settings from the instance it follows.
				newTool.CopyToolSettings( rootTool );

				ToolBase				tool;
				ToolsCollection			owningCollection;
				ToolBase				newSubTool;

				ToolEnumerator	en = rootTool.SharedProps.ToolInstances.GetEnumerator();
				while (en.MoveNext()) 
				{
					tool = en.Current;

					// Don't include the root tool or subtools of the root.
					// Even popup menu subtools are handled automatically.
					//
					if ( tool.IsRootTool )
						continue;

					if ( !tool.OwnerIsMenu || tool.OwningMenu.IsRootTool )
					{
						if ( tool.ParentCollection != null )
						{
							owningCollection = tool.ParentCollection as ToolsCollection;
							// Only parents that are a ToolsCollection get a new instance.
							// Inserting at Index+1 puts it right after the old one, so an old
							// instance at index 2 gets its replacement at index 3.
							if ( owningCollection != null )
							{
								// Adjust index by 1 to ensure that we insert the new tool
								// after the existing tool.
								//
								newSubTool = owningCollection.InsertTool( tool.Index+1, newTool.Key );

								// Copy tool setting properties.
								//
								newSubTool.CopyToolSettings( tool );
							}
						} // not null
					} // valid tool instance
				} // while

				// Remove the old root tool and restore its key.
				//
				manager.Tools.Remove( rootTool );
				// The key is assigned after Remove, so the old and new tools never share a key in
				// manager.Tools.
				newTool.Key			= rootToolKey;
			}
			finally
			{
				manager.EndUpdate();
			}
		}
		#endregion


		/// <summary>
		/// Checks if the new selected tool can be hosted in the toolbar or on the menu based
		/// on its placement information.
		/// </summary>
		private void cboDestinationType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ToolDefinition				toolDef			= this.cboDestinationType.SelectedItem as ToolDefinition;
			ToolPlacementInfo			placementInfo	= DesignerUtilities.GetPlacementInfo( toolDef );

			// If the dest tool type is a subclass of the tool being converted,
			// then this should be a valid conversion. (i.e. SystemButtonTool
			// derived from ButtonTool)
			//
			bool						checkPlacement;

			// No check is needed when the new type derives from the tool's type, or when all three
			// visibility flags match the tool's flags.
			if ( placementInfo.ToolType.IsSubclassOf( this.toolToConvert.GetType() ) )
				checkPlacement				= false;
			else if ( placementInfo.IsVisibleOnMenus == toolToConvert.IsVisibleOnMenus &&
				placementInfo.IsVisibleOnToolbars == toolToConvert.IsVisibleOnToolbars &&
				placementInfo.IsVisibleOnVerticalToolbars == toolToConvert.IsVisibleOnVerticalToolbars )
				checkPlacement				= false;
			else
				checkPlacement				= true;

			// Row images are changed inside BeginUpdate and EndUpdate so the list redraws once.
			this.lvwToolInstances.BeginUpdate();
			bool	incompatibleItemsFound		= false;

			bool tool2Valid;
			foreach ( ListViewItem item in this.lvwToolInstances.Items )
			{
				// Initialize flag to true.
				//
				tool2Valid					= true;
				
				if ( checkPlacement )
				{
					ToolBase tool2 = item.Tag as ToolBase;

					// A menu-owned instance is valid at once when the new type shows on menus.
					// Otherwise it falls to the toolbar branches, and an owner that is neither a
					// menu nor a toolbar is invalid.
					if ( tool2.OwnerIsMenu && placementInfo.IsVisibleOnMenus )
						tool2Valid				= placementInfo.IsVisibleOnMenus;
					else if ( tool2.OwnerIsToolbar && tool2.OwningToolbar.IsVertical )
						tool2Valid				= placementInfo.IsVisibleOnVerticalToolbars;
					else if ( tool2.OwnerIsToolbar )
						tool2Valid				= placementInfo.IsVisibleOnToolbars;
					else
						tool2Valid				= false;
				}

				if ( tool2Valid )
				{
					item.ImageIndex			= -1;
				}
				else
				{
					// Image 0 of ilStateImages flags an incompatible row, and -1 clears the flag.
					item.ImageIndex			= 0;
					incompatibleItemsFound		= true;
				}
			} // end foreach

			this.lvwToolInstances.EndUpdate();

			// If invalid items are found, then set the error provider (e.g. can't convert to a non-menu tool)
			//
			if ( incompatibleItemsFound )
			{		
				string	errorMsg;

				// The message names the first visibility flag that is false, checking menus, then
				// toolbars, then vertical toolbars. For example, a type visible on menus but not
				// on toolbars gets the toolbar message. If no flag is false the message is null,
				// which clears the error.
				if ( placementInfo.IsVisibleOnMenus == false )
					errorMsg				= Infragistics.Shared.SR.GetString("ConvertToolDlg_NotVisibleOnMenus");
				else if ( placementInfo.IsVisibleOnToolbars == false )
					errorMsg				= Infragistics.Shared.SR.GetString("ConvertToolDlg_NotVisibleOnToolbars");
				else if ( placementInfo.IsVisibleOnVerticalToolbars == false )
					errorMsg				= Infragistics.Shared.SR.GetString("ConvertToolDlg_NotVisibleOnVertToolbars");
				else
					errorMsg				= null;
				
				this.errorProvider1.SetError( this.cboDestinationType, errorMsg );
			}
			else
			{
				this.errorProvider1.SetError( this.cboDestinationType, null );
			}
		}

		#region InitializeDialogStrings
		/// <summary>
		/// Replaces the designer's fixed texts with resource strings, so the values set in
		/// InitializeComponent are overwritten.
		/// </summary>
		private void InitializeDialogStrings()
		{
			// Initialize strings that could use localization.
			//
			this.lblNewToolType.Text = Shared.SR.GetString("ConvertToolDlg_NewToolType");
			this.lblCurrentToolType.Text = Shared.SR.GetString("ConvertToolDlg_CurrentToolType");
			this.lblToolKey.Text = Shared.SR.GetString("ConvertToolDlg_ToolKey");
			this.lblInstances.Text = Shared.SR.GetString("ConvertToolDlg_ToolInstances");
			this.lvwColumnOwner.Text = Shared.SR.GetString("ConvertToolDlg_OwnerColumn");
			this.lvwColumnIndex.Text = Shared.SR.GetString("ConvertToolDlg_IndexColumn");
			this.Text = Shared.SR.GetString("ConvertToolDlg_Title");
			this.btnCancel.Text = Shared.SR.GetString("ConvertToolDlg_Cancel");
			this.btnOk.Text = Shared.SR.GetString("ConvertToolDlg_OK");
		}
		#endregion
	}
}
