/*
 * A form for defining one new toolbar tool: the user picks a tool type, caption, key, customizer
 * caption and category, then adds the tool to the manager's Tools collection. On load it fills the
 * type list from the registered tool definitions, filtered by the visibility flags. It fills the
 * category list from the categories that existing tools already use, and it suggests a free
 * default name. Typing a caption copies it into the key until the user types in the key box. A
 * static last-used type ID is shared by every instance, so the next dialog opens on the type that
 * was last added.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Summary description for CustomizeDialogNewTool.
    /// </summary>
    public class CustomizeDialogNewTool : System.Windows.Forms.Form
	{
		/// <summary>
		/// These three flags go to DesignerUtilities.IsToolDefinitionValid to decide which tool
		/// types are listed; the shortest constructor leaves all of them false.
		/// </summary>
		private bool ensureVisibleOnMenus    = false;
		private bool ensureVisibleOnToolbars = false;
		private bool ensureVisibleOnVerticalToolbars = false;
		private UltraToolbarsManager toolbarsManager  = null;
		private Infragistics.Win.UltraWinToolbars.Design.IToolbarCustomizer  customizeDialog = null;
		private string defaultCategory = string.Empty;
		/// <summary>
		/// Set by a keypress in the key or caption box; while either flag is set, changing the tool
		/// type no longer overwrites the caption and key. Both are cleared after each successful
		/// add.
		/// </summary>
		private bool toolKeyChangedByUser = false;
		private bool toolCaptionChangedByUser = false;
		/// <summary>
		/// Guid.Empty means any type may be chosen; otherwise this type is preselected, and the
		/// type list is locked if the type is present.
		/// </summary>
		private System.Guid limitToToolTypeId = System.Guid.Empty;
		/// <summary>
		/// When true the dialog closes after one successful add instead of staying open for
		/// another.
		/// </summary>
		private bool autoCloseDialog = false;

		#region Constructors

		internal CustomizeDialogNewTool(UltraToolbarsManager toolbarsManager,	Infragistics.Win.UltraWinToolbars.Design.IToolbarCustomizer customizeDialog, string defaultCategory) 
		{
			InitializeComponent();
			// Must follow InitializeComponent because it writes into controls created there.
			InitializeDialogStrings();
			this.toolbarsManager = toolbarsManager;
			this.customizeDialog = customizeDialog;
			this.defaultCategory = defaultCategory;

			// Let's not behave like a modal dialog.
			//
			this.MaximizeBox = true;
			this.MinimizeBox = true;
			// Turns on the control box that InitializeComponent turned off; the paired maximize
			// and minimize assignments leave both buttons off.
			this.ControlBox = true;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
		}
	
		internal CustomizeDialogNewTool(UltraToolbarsManager toolbarsManager,	Infragistics.Win.UltraWinToolbars.Design.IToolbarCustomizer	customizeDialog, string defaultCategory,
										bool ensureVisibleOnMenus, bool ensureVisibleOnToolbars, bool ensureVisibleOnVerticalToolbars) 
			:this(toolbarsManager, customizeDialog, defaultCategory)
		{
			this.ensureVisibleOnMenus    = ensureVisibleOnMenus;
			this.ensureVisibleOnToolbars = ensureVisibleOnToolbars;
			this.ensureVisibleOnVerticalToolbars = ensureVisibleOnVerticalToolbars;
		}
	
		internal CustomizeDialogNewTool(UltraToolbarsManager toolbarsManager,	Infragistics.Win.UltraWinToolbars.Design.IToolbarCustomizer	customizeDialog, string defaultCategory,
			                             bool ensureVisibleOnMenus, bool ensureVisibleOnToolbars, bool ensureVisibleOnVerticalToolbars, Guid typeToCreate, bool autoCloseDialog)  
			 :this(toolbarsManager, customizeDialog, defaultCategory, ensureVisibleOnMenus, ensureVisibleOnToolbars, ensureVisibleOnVerticalToolbars)
		{
			this.limitToToolTypeId = typeToCreate;
			this.autoCloseDialog   = autoCloseDialog;
		}
		#endregion //Constructors

		#region InitializeDialogStrings

		private void InitializeDialogStrings()
		{
			this.label1.Text    = Shared.SR.GetString("CustomizeDlgNewToolCaption");
			this.cmdAdd.Text    = Shared.SR.GetString("CustomizeDlgNewToolAdd");
			this.cmdClose.Text  = Shared.SR.GetString("CustomizeLoadSaveCloseButton");
			this.label2.Text    = Shared.SR.GetString("CustomizeDlgNewToolType");
			this.label3.Text    = Shared.SR.GetString("CustomizeDlgNewToolKey");
			this.label5.Text    = Shared.SR.GetString("CustomizeDlgNewToolCategory");
			this.label4.Text    = Shared.SR.GetString("CustomizeDlgNewToolCustomizerCaption");
			this.Text			= Shared.SR.GetString("CustomizeDlgNewToolTitle");
		}

		#endregion //InitializeDialogStrings

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion //Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.txtToolCaption = new System.Windows.Forms.TextBox();
			this.cmdAdd = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.coType = new System.Windows.Forms.ComboBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label3 = new System.Windows.Forms.Label();
			this.txtToolKey = new System.Windows.Forms.TextBox();
			this.coCategory = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtToolCustomizerCaption = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 53);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Ca&ption";
			// 
			// txtToolCaption
			// 
			this.txtToolCaption.Location = new System.Drawing.Point(8, 69);
			this.txtToolCaption.Name = "txtToolCaption";
			this.txtToolCaption.Size = new System.Drawing.Size(256, 21);
			this.txtToolCaption.TabIndex = 3;
			this.txtToolCaption.Text = "";
			this.txtToolCaption.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToolCaption_KeyPress);
			this.txtToolCaption.TextChanged += new System.EventHandler(this.txtToolCaption_TextChanged);
			// 
			// cmdAdd
			// 
			this.cmdAdd.Enabled = false;
			this.cmdAdd.Location = new System.Drawing.Point(112, 213);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.Size = new System.Drawing.Size(71, 24);
			this.cmdAdd.TabIndex = 10;
			this.cmdAdd.Text = "Add";
			this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point(192, 213);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(71, 24);
			this.cmdClose.TabIndex = 11;
			this.cmdClose.Text = "Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(7, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Tool &Type";
			// 
			// coType
			// 
			this.coType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coType.Location = new System.Drawing.Point(8, 24);
			this.coType.Name = "coType";
			this.coType.Size = new System.Drawing.Size(256, 21);
			this.coType.Sorted = true;
			this.coType.TabIndex = 1;
			this.coType.SelectedIndexChanged += new System.EventHandler(this.coType_SelectedIndexChanged);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 115);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "&Key";
			// 
			// txtToolKey
			// 
			this.txtToolKey.Location = new System.Drawing.Point(8, 131);
			this.txtToolKey.Name = "txtToolKey";
			this.txtToolKey.Size = new System.Drawing.Size(120, 21);
			this.txtToolKey.TabIndex = 5;
			this.txtToolKey.Text = "";
			this.txtToolKey.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToolKey_KeyPress);
			this.txtToolKey.TextChanged += new System.EventHandler(this.txtToolKey_TextChanged);
			// 
			// coCategory
			// 
			this.coCategory.Location = new System.Drawing.Point(8, 179);
			this.coCategory.Name = "coCategory";
			this.coCategory.Size = new System.Drawing.Size(256, 21);
			this.coCategory.TabIndex = 9;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(7, 163);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(184, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "&Category";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(144, 115);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(112, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "C&ustomizer Caption";
			// 
			// txtToolCustomizerCaption
			// 
			this.txtToolCustomizerCaption.Location = new System.Drawing.Point(144, 131);
			this.txtToolCustomizerCaption.Name = "txtToolCustomizerCaption";
			this.txtToolCustomizerCaption.Size = new System.Drawing.Size(120, 21);
			this.txtToolCustomizerCaption.TabIndex = 7;
			this.txtToolCustomizerCaption.Text = "";
			// 
			// label6
			// 
			this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label6.Location = new System.Drawing.Point(8, 104);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(256, 2);
			this.label6.TabIndex = 12;
			// 
			// CustomizeDialogNewTool
			// 
			this.AcceptButton = this.cmdAdd;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size(272, 245);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.label6,
																		   this.coCategory,
																		   this.coType,
																		   this.cmdClose,
																		   this.cmdAdd,
																		   this.txtToolCaption,
																		   this.txtToolKey,
																		   this.label5,
																		   this.label1,
																		   this.label3,
																		   this.label2,
																		   this.label4,
																		   this.txtToolCustomizerCaption});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomizeDialogNewTool";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Tool";
			this.Load += new System.EventHandler(this.CustomizeDialogNewTool_Load);
			this.ResumeLayout(false);
		}
		#endregion //Windows Form Designer generated code

		private static   Type lastToolType = typeof(ButtonTool);
		/// <summary>
		/// Static, so it survives between dialog instances; updated after each successful add and
		/// starts as the button tool type.
		/// </summary>
		private static	Guid lastToolID = UltraToolbarsManager.BUTTON_TOOLID;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox coType;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtToolKey;
		private System.Windows.Forms.ComboBox coCategory;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtToolCaption;
		private System.Windows.Forms.TextBox txtToolCustomizerCaption;
		private System.Windows.Forms.Button cmdAdd;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button cmdClose;

		#region Event Handlers

		/// <summary>
		/// The type list is filled first because selecting a type fires SelectedIndexChanged, which
		/// needs a selected definition to generate a caption and key.
		/// </summary>
		private void CustomizeDialogNewTool_Load(object sender, System.EventArgs e)
		{
			this.Text = Shared.SR.GetString("CustomizeNewToolTitle");
			this.InitToolTypeCombo();
			this.InitCategoryCombo();
			this.InitCaptionAndKey();
		}

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
			String message;

			// Checked before anything is created, so a duplicate key leaves the typed fields
			// untouched for correction.
			if (this.toolbarsManager.Tools.Exists(this.txtToolKey.Text))
			{
				message = Shared.SR.GetString("CustomizeDuplicateToolMessage", this.txtToolKey.Text);
				MessageBox.Show(this, message, Shared.SR.GetString("CustomizeDuplicateToolTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			ToolBase newTool  = this.CreateTool();

			// Set tool props
			//
			
			newTool.SharedProps.Caption = this.txtToolCaption.Text;
			newTool.SharedProps.CustomizerCaption = this.txtToolCustomizerCaption.Text;
			// The placeholder entry at index 0 means the tool's Category is left unset.
			if (this.coCategory.Text != Shared.SR.GetString("CustomizeEmptyCategoryLiteral"))
			{
				newTool.SharedProps.Category = this.coCategory.Text;
			}
			
			// Add it to tools collection
			//
			try
			{
				// Any exception from Add or from the customizer callback shows the error box and
				// returns, so autoCloseDialog does not close the form.
				this.toolbarsManager.Tools.Add(newTool);

				customizeDialog.OnNewToolAdded(newTool);

				// Set last tool ID
				//
				if (this.coType.SelectedIndex > -1)
				{
					ToolDefinition definition = this.coType.Items[this.coType.SelectedIndex] as ToolDefinition;
					if (definition != null)
					{
						lastToolID = definition.ToolID;
					}
				}

				// Update the dialog to reflect the fact that new tools got
				// introduced
				//
				this.ResetTextChangedFlags();
				// The flags are reset first so that later type changes regenerate names again. For
				// example, after "X1" is added, GetDefaultToolName now suggests "X2".
				this.InitCaptionAndKey();
				this.txtToolCaption.Focus();
				this.txtToolCaption.SelectAll();
			}
			catch
			{
				message = Shared.SR.GetString("CustomizeAddToolError", this.txtToolKey.Text);
				MessageBox.Show(this, message, Shared.SR.GetString("CustomizeAddToolErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if(this.autoCloseDialog)
			{
				this.Close();
			}
		}
		
		private void txtToolKey_TextChanged(object sender, System.EventArgs e)
		{
			// The designer starts Add disabled; it is enabled only while the key is non-empty, so
			// an empty default name also disables it.
			this.cmdAdd.Enabled = (this.txtToolKey.Text.Length > 0);
		}

		private void txtToolKey_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// KeyPress fires only for typed characters, not for programmatic Text assignments, so
			// it separates user edits from InitCaptionAndKey.
			this.toolKeyChangedByUser = true;
		}

		private void txtToolCaption_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			this.toolCaptionChangedByUser = true;
		}

		private void txtToolCaption_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.toolKeyChangedByUser)
			{
				// Keeps the key in step with the caption without mnemonic markers; for example, a
				// caption of "&Open" gives the key "Open".
				this.txtToolKey.Text = this.txtToolCaption.Text.Replace("&", String.Empty);
			}
		}

		private void coType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Switching types replaces the suggested caption and key only while the user has
			// edited neither field.
			if (!this.TextChangedByUser)
			{
				this.InitCaptionAndKey();
			}
		}
		
		#endregion //Event Handlers

		#region Private Methods

		private ToolBase CreateTool()
		{
			if (this.coType.SelectedIndex > -1)
			{
				ToolDefinition definition = this.coType.Items[this.coType.SelectedIndex] as ToolDefinition;
				if (definition != null)
				{
					// The selected definition's provider builds the instance with the typed key;
					// the method returns null when nothing is selected or the item is not a
					// ToolDefinition.
					return definition.ToolProvider.CreateToolInstance(definition.ToolID, this.txtToolKey.Text);
				}
			}
			return null;
		}

		private string GetDefaultToolName(string nameBase)
		{
			// Tries nameBase1 up to nameBase999 and returns the first one not in Tools. For
			// example, with Tool1 and Tool2 taken, "Tool" gives "Tool3".
			for(int index = 1; index < 1000; index++)
			{
				if (!this.toolbarsManager.Tools.Exists(nameBase + index.ToString()))
				{
					return nameBase + index.ToString();
				}
			}
			string message = Shared.SR.GetString("CustomizeCreateToolError");
			MessageBox.Show(this, message, Shared.SR.GetString("CustomizeCreateToolErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

			// Returning an empty string might work and cause no damage - only time will tell
			//
			return String.Empty;
		}

		private static bool IncludeToolInList(ToolDefinition toolDefinition, CustomizeDialogNewTool dialog)
		{
			// A null dialog excludes the definition, since the flags are read from the dialog.
			if (dialog == null)
				return false;

			return Design.DesignerUtilities.IsToolDefinitionValid(toolDefinition, dialog.ensureVisibleOnMenus, dialog.ensureVisibleOnToolbars, dialog.ensureVisibleOnVerticalToolbars);
		}

		private void InitCaptionAndKey()
		{
			if (this.coType.SelectedIndex > -1)
			{
				ToolDefinition definition = this.coType.Items[this.coType.SelectedIndex] as ToolDefinition;
				if (definition != null)
				{
					// In the chained assignment the key is set first and the caption second; the
					// caption's TextChanged may then copy it into the key again with ampersands
					// removed.
					this.txtToolCaption.Text = 
					this.txtToolKey.Text     = this.GetDefaultToolName(definition.InstanceNameBase);
				}
			}
			// Cleared even when no definition is selected.
			this.txtToolCustomizerCaption.Text         = string.Empty;
		}

		private void InitCategoryCombo()
		{
			// The placeholder goes in first, so in the no-default case index 0 selects it.
			this.coCategory.Items.Add(Infragistics.Shared.SR.GetString("CustomizeEmptyCategoryLiteral"));
			foreach (ToolBase t in toolbarsManager.Tools)
			{
				bool found = false;
				if (t.SharedProps.Category != String.Empty)
				{
					foreach (Object o in this.coCategory.Items)
					{
						// Categories are compared case-insensitively in the current culture, so
						// only the first spelling met is kept.
						if (o.ToString().ToUpper(CultureInfo.CurrentCulture) == t.SharedProps.Category.ToUpper(CultureInfo.CurrentCulture))
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						this.coCategory.Items.Add(t.SharedProps.Category);
					}
					
				}
			}
			// If a non-empty default matches no entry, nothing is selected and the combo starts
			// blank.
			if (this.defaultCategory != String.Empty)
			{
				for (int i = 0; i < this.coCategory.Items.Count; i++)
				{
					if (this.coCategory.Items[i].ToString().ToUpper(CultureInfo.CurrentCulture) == this.defaultCategory.ToUpper(CultureInfo.CurrentCulture))
					{
						this.coCategory.SelectedIndex = i;
						return;
					}
				}
			}
			else
				this.coCategory.SelectedIndex = 0;
		}

		private void InitToolTypeCombo()
		{
			foreach (object value in UltraToolbarsManager.ToolTypes.Values)
			{
				ToolDefinition toolDefinition = value as ToolDefinition;
				if (toolDefinition == null)
					continue;

				// Built-in types are listed only when ShowBuiltInToolTypesInCustomizer is on;
				// custom types are always considered and then filtered by the visibility flags.
				if (toolDefinition.IsCustom || this.toolbarsManager.ShowBuiltInToolTypesInCustomizer)
				{
					if (IncludeToolInList(toolDefinition, this))
						this.coType.Items.Add(toolDefinition);
				}
			}
			// The restricted type takes precedence over the last-used one. The combo is sorted, so
			// the match is found by scanning IDs rather than by insertion position.
			Guid lastToolType = (limitToToolTypeId==Guid.Empty)? CustomizeDialogNewTool.lastToolID:limitToToolTypeId;
			for (int i = 0; i < this.coType.Items.Count; i++)
			{
				ToolDefinition toolDefinition = coType.Items[i] as ToolDefinition;
				if (toolDefinition != null && toolDefinition.ToolID == lastToolType)
				{
					// The last selected tool
					//
					this.coType.SelectedIndex = i;
					break;
				}
			}

			// The list is locked only if the restricted type was actually found; otherwise it
			// stays enabled and falls back below.
			if (this.limitToToolTypeId != Guid.Empty)
				if(this.coType.SelectedIndex != -1)
					this.coType.Enabled = false;

			// Falls back to the first entry; with an empty list nothing is selected, and
			// CreateTool would return null.
			if (this.coType.SelectedIndex == -1 && this.coType.Items.Count > 0)
			{
				this.coType.SelectedIndex = 0;
			}
		}

		#endregion //Private Methods

		#region Private Properties

		// Since we consider text fields as changed by user if user modified _either_ key or caption;
		// and we are in the context of design-time so unlike in RT, we do not have any
		// event that can launch before any of those two fields are modified; we need
		// to keep track of them ourselves
		//
		private void ResetTextChangedFlags()
		{
			this.toolKeyChangedByUser     = false;
			this.toolCaptionChangedByUser = false;
		}

		private bool TextChangedByUser
		{		
			get
			{
				// True once the user has typed in either the key or the caption box since the last
				// reset.
				return this.toolKeyChangedByUser || this.toolCaptionChangedByUser;
			}
		}

		#endregion //Private Properties							
	}
}
