/*
 * Provides a dialog for picking one or more tools from a source tools collection and inserting
 * them by key into a target tools collection at a tracked position. On load it fills the category
 * combo and builds the tool list through DesignerUtilities. It then derives the tool-type combo
 * from the types present in that list. The isInitializing flag stops combo selection changes from
 * rebuilding the list until loading has finished. Each Insert click inserts the selected keys at
 * startingIndex, advances that index past them and notifies the customizer, so the dialog can stay
 * open for repeated inserts.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars.Design
{
    /// <summary>
    /// Custom form that allows the user to insert existing tools - those already 
    /// present in the corresponding tools collection - into a toolbar or menu.
    /// </summary>
    internal class CustomizeDialogExistingTool : System.Windows.Forms.Form
    {

		private System.Windows.Forms.ListBox lstExistingTools;
        private System.Windows.Forms.ComboBox cboCategoryList;
        private System.Windows.Forms.ComboBox cboToolType;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblToolType;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnClose;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// These three flags are passed unchanged to AddCollectionToolsToList each time the list is
        /// rebuilt.
        /// </summary>
        private bool ensureVisibleOnMenus = false;
        private bool ensureVisibleOnToolbars = false;
        private bool ensureVisibleOnVerticalToolbars = false;

        private ToolsCollection collectionToUpdate = null;
        /// <summary>
        /// Position in collectionToUpdate where the next insert goes; the constructor replaces a
        /// negative argument with the collection count.
        /// </summary>
        private int startingIndex = -1;
        private ToolsCollectionBase sourceCollection = null;
        private UltraToolbarsManager sourceManager = null;
        /// <summary>
        /// Stays true until the Load handler finishes, so SelectedIndex assignments made during
        /// loading do not trigger extra list rebuilds.
        /// </summary>
        private bool isInitializing = true;
        private IToolbarCustomizer customizer = null;

        internal CustomizeDialogExistingTool(IToolbarCustomizer customizer, bool ensureVisibleOnMenus, bool ensureVisibleOnToolbars, bool ensureVisibleOnVerticalToolbars, ToolsCollection collectionToUpdate, int startingIndex, ToolsCollectionBase sourceCollection)
        {
            this.ensureVisibleOnMenus = ensureVisibleOnMenus;
            this.ensureVisibleOnToolbars = ensureVisibleOnToolbars;
            this.ensureVisibleOnVerticalToolbars = ensureVisibleOnVerticalToolbars;

            this.collectionToUpdate = collectionToUpdate;
            this.sourceCollection = sourceCollection;
            this.customizer = customizer;

            // A negative index means append; for example, with 5 tools already in the target
            // collection, -1 becomes 5.
            if (startingIndex < 0)
                this.startingIndex = this.collectionToUpdate.Count;
            else
                this.startingIndex = startingIndex;

            // The manager comes from the target collection, not from sourceCollection; it supplies
            // the categories and the item drawing.
            this.sourceManager = this.collectionToUpdate.ToolbarsManager;

            InitializeComponent();
            this.InitializeDialogStrings();

            // InitializeComponent sets ControlBox to false, so these lines turn it back on and
            // then remove the maximize and minimize boxes, leaving a fixed dialog with a close
            // box.
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.ControlBox = true;

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        /// <summary>
        /// New tools are inserted at startingTool's own index, ahead of it, and the vertical flag
        /// is set only when the tool is owned by a vertical toolbar.
        /// </summary>
        internal CustomizeDialogExistingTool(IToolbarCustomizer customizer, ToolBase startingTool) :
            this(customizer, startingTool.OwnerIsMenu, startingTool.OwnerIsToolbar, (startingTool.OwnerIsToolbar && startingTool.OwningToolbar.IsVertical),
                 startingTool.ParentCollection as ToolsCollection, startingTool.Index, startingTool.ToolbarsManager.Tools)
            { }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lstExistingTools = new System.Windows.Forms.ListBox();
			this.cboCategoryList = new System.Windows.Forms.ComboBox();
			this.cboToolType = new System.Windows.Forms.ComboBox();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblToolType = new System.Windows.Forms.Label();
			this.btnInsert = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstExistingTools
			// 
			this.lstExistingTools.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lstExistingTools.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.lstExistingTools.IntegralHeight = false;
			this.lstExistingTools.Location = new System.Drawing.Point(8, 72);
			this.lstExistingTools.Name = "lstExistingTools";
			this.lstExistingTools.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstExistingTools.Size = new System.Drawing.Size(272, 152);
			this.lstExistingTools.TabIndex = 4;
			this.lstExistingTools.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lstExistingTools_MeasureItem);
			this.lstExistingTools.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstExistingTools_DrawItem);
			this.lstExistingTools.SelectedIndexChanged += new System.EventHandler(this.lstExistingTools_SelectedIndexChanged);
			// 
			// cboCategoryList
			// 
			this.cboCategoryList.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.cboCategoryList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCategoryList.Location = new System.Drawing.Point(80, 8);
			this.cboCategoryList.Name = "cboCategoryList";
			this.cboCategoryList.Size = new System.Drawing.Size(200, 21);
			this.cboCategoryList.TabIndex = 1;
			this.cboCategoryList.SelectedIndexChanged += new System.EventHandler(this.cboCategoryList_SelectedIndexChanged);
			// 
			// cboToolType
			// 
			this.cboToolType.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.cboToolType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboToolType.Location = new System.Drawing.Point(80, 40);
			this.cboToolType.Name = "cboToolType";
			this.cboToolType.Size = new System.Drawing.Size(200, 21);
			this.cboToolType.TabIndex = 3;
			this.cboToolType.SelectedIndexChanged += new System.EventHandler(this.cboToolType_SelectedIndexChanged);
			// 
			// lblCategory
			// 
			this.lblCategory.Location = new System.Drawing.Point(8, 8);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(64, 21);
			this.lblCategory.TabIndex = 0;
			this.lblCategory.Text = "&Category:";
			this.lblCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblToolType
			// 
			this.lblToolType.Location = new System.Drawing.Point(8, 40);
			this.lblToolType.Name = "lblToolType";
			this.lblToolType.Size = new System.Drawing.Size(64, 21);
			this.lblToolType.TabIndex = 2;
			this.lblToolType.Text = "&Tool Type:";
			this.lblToolType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnInsert
			// 
			this.btnInsert.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnInsert.Enabled = false;
			this.btnInsert.Location = new System.Drawing.Point(128, 232);
			this.btnInsert.Name = "btnInsert";
			this.btnInsert.Size = new System.Drawing.Size(72, 24);
			this.btnInsert.TabIndex = 5;
			this.btnInsert.Text = "&Insert";
			this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(208, 232);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 24);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// CustomizeDialogExistingTool
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(288, 262);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.btnInsert,
																		   this.lblCategory,
																		   this.cboCategoryList,
																		   this.lstExistingTools,
																		   this.cboToolType,
																		   this.lblToolType,
																		   this.btnClose});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Name = "CustomizeDialogExistingTool";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Insert Existing Tool";
			this.Load += new System.EventHandler(this.CustomizeDialogExistingTool_Load);
			this.ResumeLayout(false);

		}
		#endregion


        private void CustomizeDialogExistingTool_Load(object sender, System.EventArgs e)
        {
            DesignerUtilities.LoadCategoriesIntoControl(this.sourceManager, this.cboCategoryList, true, true);
            // This assignment raises SelectedIndexChanged, which is ignored because isInitializing
            // is still true.
            this.cboCategoryList.SelectedIndex = 0;

            // The list must be built before the type combo, because the combo's entries are read
            // from the list items; with no type selected yet, the refresh does not filter by type.
            this.RefreshToolList();
            this.InitializeToolTypeCombo(this.cboToolType);

            this.isInitializing = false;
        }

        private void InitializeToolTypeCombo(ComboBox cbo)
        {
            cbo.Items.Clear();

            Type checkType;
            bool typeExists;

            // Add each distinct type of the tools shown in the list
            foreach (ToolWrapper wrapper in this.lstExistingTools.Items)
            {
                // A linear search of the combo items keeps each tool type to a single entry.
                checkType = wrapper.Tool.GetType();
                typeExists = false;

                foreach (ToolTypeWrapper typeWrapper in cbo.Items)
                {
                    if (typeWrapper.ToolType == checkType)
                    {
                        typeExists = true;
                        break;
                    }
                }

                if (!typeExists)
                    cbo.Items.Add(new ToolTypeWrapper(checkType.Name, checkType));
            }

            // Make sure the items are sorted, then unsort them since we're putting
            // something else at the top of the list.
            if (cbo.Items.Count > 0)
            {
                // Setting Sorted to true sorts the existing entries once, and clearing it again
                // lets the "all types" entry stay at index 0 instead of being sorted into place.
                cbo.Sorted = true;
                cbo.Sorted = false;
            }

            // A null ToolType marks the entry that RefreshToolList treats as no type filter.
            cbo.Items.Insert(0, new ToolTypeWrapper(Infragistics.Shared.SR.GetString("CustomizeToolTypeAllTypes"), null));
            // The resulting SelectedIndexChanged is ignored while isInitializing is true.
            cbo.SelectedIndex = 0;
        }

        private void InitializeDialogStrings()
        {
            this.Text = Infragistics.Shared.SR.GetString("ExistingToolDlg_Title");
            this.btnClose.Text = Infragistics.Shared.SR.GetString("ExistingToolDlg_Close");
            this.btnInsert.Text = Infragistics.Shared.SR.GetString("ExistingToolDlg_Insert");
            this.lblCategory.Text = Infragistics.Shared.SR.GetString("ExistingToolDlg_Category");
            this.lblToolType.Text = Infragistics.Shared.SR.GetString("ExistingToolDlg_ToolType");
        }

        private void lstExistingTools_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            DesignerUtilities.ProcessDrawItem(this.sourceManager, this, sender, e);
        }

        private void lstExistingTools_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            DesignerUtilities.ProcessMeasureItem(this.sourceManager, this, sender, e);
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnInsert_Click(object sender, System.EventArgs e)
        {
            // Prepare the list of tool keys
            string[] toolKeys = new string[checked((uint)this.lstExistingTools.SelectedItems.Count)];

            // Keys are gathered in SelectedItems order, which sets the order they are inserted in.
            int i = 0;
            foreach (ToolWrapper wrapper in this.lstExistingTools.SelectedItems)
            {
                toolKeys[i++] = wrapper.Tool.Key;
            }

            // Insert the range of tools, then notify the customizer that the tools have been inserted
            this.collectionToUpdate.InsertToolRange(this.startingIndex, toolKeys);
            // Advancing the index makes the next insert follow this one; for example, starting at
            // 2 with 3 keys inserted, the next insert goes to 5.
            this.startingIndex += toolKeys.Length;
            this.customizer.OnExistingToolsInserted(this.collectionToUpdate);
        }

        private void lstExistingTools_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Insert is enabled only while at least one tool is selected, so a click never sends
            // an empty key array.
            this.btnInsert.Enabled = this.lstExistingTools.SelectedItems.Count > 0;
        }

        private void cboToolType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Skips rebuilds caused by the Load handler setting SelectedIndex.
            if (this.isInitializing)
                return;

            this.RefreshToolList();
        }

        private void cboCategoryList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.isInitializing)
                return;

            this.RefreshToolList();
        }

        private void RefreshToolList()
        {
            // Disable redrawing - so when we update the list we don't get flicker
            this.lstExistingTools.BeginUpdate();

            // Determine the tool type to filter by - if the tool type combo has no selection (should 
            // this even happen?) or "All types" is selected, use "null" which won't filter anything
            Type currentToolType = this.cboToolType.SelectedItem == null ? null : ((ToolTypeWrapper)this.cboToolType.SelectedItem).ToolType;

            // Sorting is off while the list is cleared and refilled, and is switched on afterwards
            // only when items exist, so the entries are sorted once after filling.
            this.lstExistingTools.Sorted = false;
            this.lstExistingTools.Items.Clear();

            // The selected category and the resolved tool type act as filters, and the visibility
            // flags from construction are applied on every rebuild.
            DesignerUtilities.AddCollectionToolsToList(this.sourceCollection, this.lstExistingTools.Items, this.cboCategoryList.SelectedItem as CategoryWrapper,
                false, false, true, currentToolType, ensureVisibleOnMenus, ensureVisibleOnToolbars, ensureVisibleOnVerticalToolbars);

            if (this.lstExistingTools.Items.Count > 0)
                this.lstExistingTools.Sorted = true;

            // Pairs with BeginUpdate above so the list repaints only once after it has been
            // refilled.
            this.lstExistingTools.EndUpdate();
        }


    }
}
