namespace EldaLio.Templates.AspNet
{
	partial class WizardUI
	{
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardUI));
			this.label1 = new System.Windows.Forms.Label();
			this.BtnFinish = new System.Windows.Forms.Button();
			this.chkBuild = new System.Windows.Forms.CheckBox();
			this.chkOverride = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.ckResolveFK = new System.Windows.Forms.CheckBox();
			this.chkSetEIP = new System.Windows.Forms.CheckBox();
			this.chkBrowseAddStringsAsDescription = new System.Windows.Forms.CheckBox();
			this.BrwLookupsQuantity = new System.Windows.Forms.NumericUpDown();
			this.chkSecurity = new System.Windows.Forms.CheckBox();
			this.chkUnitTest = new System.Windows.Forms.CheckBox();
			this.chkPreCompile = new System.Windows.Forms.CheckBox();
			this.ckFormResolveFK = new System.Windows.Forms.CheckBox();
			this.MaxNrBrowsefields = new System.Windows.Forms.NumericUpDown();
			this.MaxNrFormfields = new System.Windows.Forms.NumericUpDown();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.rtf = new System.Windows.Forms.RichTextBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chkBrowseView = new System.Windows.Forms.CheckBox();
			this.chkBrowseInsert = new System.Windows.Forms.CheckBox();
			this.chkBrowseSelect = new System.Windows.Forms.CheckBox();
			this.chkBrowseChange = new System.Windows.Forms.CheckBox();
			this.chkBrowseDelete = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.BrwEipLessThan = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.BrowseActionsLocation = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.FormActionsLocation = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.chkUseDropDownTpl = new System.Windows.Forms.CheckBox();
			this.cbFormType = new System.Windows.Forms.ComboBox();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.btSelectTheme = new System.Windows.Forms.Button();
			this.lblTheme = new System.Windows.Forms.Label();
			this.tbtheme = new System.Windows.Forms.TextBox();
			this.cbAddErrorReporting = new System.Windows.Forms.CheckBox();
			this.chkBrowseUseLocators = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ckUseMasterPages = new System.Windows.Forms.CheckBox();
			this.ckNavigation = new System.Windows.Forms.CheckBox();
			this.ckCreateForms = new System.Windows.Forms.CheckBox();
			this.ckCreateBrowses = new System.Windows.Forms.CheckBox();
			this.ckGenerateAll = new System.Windows.Forms.CheckBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.cbAddAjax = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.BrwLookupsQuantity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MaxNrBrowsefields)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MaxNrFormfields)).BeginInit();
			this.tabPage4.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.BrwEipLessThan)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(15, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(260, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "Welcome to the ASP.NET Wizard";
			// 
			// BtnFinish
			// 
			this.BtnFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BtnFinish.Location = new System.Drawing.Point(35, 428);
			this.BtnFinish.Name = "BtnFinish";
			this.BtnFinish.Size = new System.Drawing.Size(88, 23);
			this.BtnFinish.TabIndex = 1;
			this.BtnFinish.Text = "Start Wizard";
			this.BtnFinish.UseVisualStyleBackColor = true;
			this.BtnFinish.Click += new System.EventHandler(this.BtnFinish_Click);
			// 
			// chkBuild
			// 
			this.chkBuild.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.chkBuild.AutoSize = true;
			this.chkBuild.Checked = true;
			this.chkBuild.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBuild.Location = new System.Drawing.Point(271, 428);
			this.chkBuild.Name = "chkBuild";
			this.chkBuild.Size = new System.Drawing.Size(152, 17);
			this.chkBuild.TabIndex = 8;
			this.chkBuild.Text = "Automatically Build Project";
			this.toolTip1.SetToolTip(this.chkBuild, resources.GetString("chkBuild.ToolTip"));
			this.chkBuild.UseVisualStyleBackColor = true;
			// 
			// chkOverride
			// 
			this.chkOverride.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.chkOverride.AutoSize = true;
			this.chkOverride.Location = new System.Drawing.Point(436, 428);
			this.chkOverride.Name = "chkOverride";
			this.chkOverride.Size = new System.Drawing.Size(175, 17);
			this.chkOverride.TabIndex = 5;
			this.chkOverride.Text = "Override existing Project Items";
			this.toolTip1.SetToolTip(this.chkOverride, resources.GetString("chkOverride.ToolTip"));
			this.chkOverride.UseVisualStyleBackColor = true;
			// 
			// ckResolveFK
			// 
			this.ckResolveFK.AutoSize = true;
			this.ckResolveFK.Checked = true;
			this.ckResolveFK.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckResolveFK.Location = new System.Drawing.Point(18, 26);
			this.ckResolveFK.Name = "ckResolveFK";
			this.ckResolveFK.Size = new System.Drawing.Size(153, 17);
			this.ckResolveFK.TabIndex = 1;
			this.ckResolveFK.Text = "Resolve Lookups (Many:1)";
			this.toolTip1.SetToolTip(this.ckResolveFK, resources.GetString("ckResolveFK.ToolTip"));
			this.ckResolveFK.UseVisualStyleBackColor = true;
			// 
			// chkSetEIP
			// 
			this.chkSetEIP.AutoSize = true;
			this.chkSetEIP.Checked = true;
			this.chkSetEIP.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSetEIP.Location = new System.Drawing.Point(18, 83);
			this.chkSetEIP.Name = "chkSetEIP";
			this.chkSetEIP.Size = new System.Drawing.Size(200, 17);
			this.chkSetEIP.TabIndex = 2;
			this.chkSetEIP.Text = "Edit in Place (EIP) for Simple Objects";
			this.toolTip1.SetToolTip(this.chkSetEIP, "Enabled EIP for Objects that have less than 3 properties.");
			this.chkSetEIP.UseVisualStyleBackColor = true;
			// 
			// chkBrowseAddStringsAsDescription
			// 
			this.chkBrowseAddStringsAsDescription.AutoSize = true;
			this.chkBrowseAddStringsAsDescription.Checked = true;
			this.chkBrowseAddStringsAsDescription.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBrowseAddStringsAsDescription.Location = new System.Drawing.Point(48, 49);
			this.chkBrowseAddStringsAsDescription.Name = "chkBrowseAddStringsAsDescription";
			this.chkBrowseAddStringsAsDescription.Size = new System.Drawing.Size(331, 17);
			this.chkBrowseAddStringsAsDescription.TabIndex = 3;
			this.chkBrowseAddStringsAsDescription.Text = "Automatically solve lookups (when \'IsDescription\' is not found..)";
			this.toolTip1.SetToolTip(this.chkBrowseAddStringsAsDescription, resources.GetString("chkBrowseAddStringsAsDescription.ToolTip"));
			this.chkBrowseAddStringsAsDescription.UseVisualStyleBackColor = true;
			this.chkBrowseAddStringsAsDescription.CheckedChanged += new System.EventHandler(this.chkBrowseAddStringsAsDescription_CheckedChanged);
			// 
			// BrwLookupsQuantity
			// 
			this.BrwLookupsQuantity.Location = new System.Drawing.Point(324, 25);
			this.BrwLookupsQuantity.Maximum = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.BrwLookupsQuantity.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.BrwLookupsQuantity.Name = "BrwLookupsQuantity";
			this.BrwLookupsQuantity.Size = new System.Drawing.Size(43, 21);
			this.BrwLookupsQuantity.TabIndex = 7;
			this.BrwLookupsQuantity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip1.SetToolTip(this.BrwLookupsQuantity, "Configure how many string properties from \r\nthe parent should be selected.\r\nDefault Value = 3");
			this.BrwLookupsQuantity.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// chkSecurity
			// 
			this.chkSecurity.AutoSize = true;
			this.chkSecurity.Location = new System.Drawing.Point(15, 201);
			this.chkSecurity.Name = "chkSecurity";
			this.chkSecurity.Size = new System.Drawing.Size(118, 17);
			this.chkSecurity.TabIndex = 5;
			this.chkSecurity.Text = "Add Security Model";
			this.toolTip1.SetToolTip(this.chkSecurity, resources.GetString("chkSecurity.ToolTip"));
			this.chkSecurity.UseVisualStyleBackColor = true;
			// 
			// chkUnitTest
			// 
			this.chkUnitTest.AutoSize = true;
			this.chkUnitTest.Location = new System.Drawing.Point(15, 247);
			this.chkUnitTest.Name = "chkUnitTest";
			this.chkUnitTest.Size = new System.Drawing.Size(105, 17);
			this.chkUnitTest.TabIndex = 7;
			this.chkUnitTest.Text = "Add Unit Testing";
			this.toolTip1.SetToolTip(this.chkUnitTest, "Adds the ASP.NET Unit Testing Extension Template.\r\n\r\nThis template allows you to automatically test all your\r\npages to make sure they are working as expected.\r\n");
			this.chkUnitTest.UseVisualStyleBackColor = true;
			this.chkUnitTest.CheckedChanged += new System.EventHandler(this.chkUnitTest_CheckedChanged);
			// 
			// chkPreCompile
			// 
			this.chkPreCompile.AutoSize = true;
			this.chkPreCompile.Location = new System.Drawing.Point(15, 224);
			this.chkPreCompile.Name = "chkPreCompile";
			this.chkPreCompile.Size = new System.Drawing.Size(122, 17);
			this.chkPreCompile.TabIndex = 6;
			this.chkPreCompile.Text = "Use Pre-Compilation";
			this.toolTip1.SetToolTip(this.chkPreCompile, resources.GetString("chkPreCompile.ToolTip"));
			this.chkPreCompile.UseVisualStyleBackColor = true;
			this.chkPreCompile.CheckedChanged += new System.EventHandler(this.chkPreCompile_CheckedChanged);
			// 
			// ckFormResolveFK
			// 
			this.ckFormResolveFK.AutoSize = true;
			this.ckFormResolveFK.Checked = true;
			this.ckFormResolveFK.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckFormResolveFK.Location = new System.Drawing.Point(261, 25);
			this.ckFormResolveFK.Name = "ckFormResolveFK";
			this.ckFormResolveFK.Size = new System.Drawing.Size(153, 17);
			this.ckFormResolveFK.TabIndex = 15;
			this.ckFormResolveFK.Text = "Resolve Lookups (Many:1)";
			this.toolTip1.SetToolTip(this.ckFormResolveFK, resources.GetString("ckFormResolveFK.ToolTip"));
			this.ckFormResolveFK.UseVisualStyleBackColor = true;
			// 
			// MaxNrBrowsefields
			// 
			this.MaxNrBrowsefields.Location = new System.Drawing.Point(183, 183);
			this.MaxNrBrowsefields.Maximum = new decimal(new int[] {
			999,
			0,
			0,
			0});
			this.MaxNrBrowsefields.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.MaxNrBrowsefields.Name = "MaxNrBrowsefields";
			this.MaxNrBrowsefields.Size = new System.Drawing.Size(66, 21);
			this.MaxNrBrowsefields.TabIndex = 9;
			this.MaxNrBrowsefields.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip1.SetToolTip(this.MaxNrBrowsefields, "Configure how many string properties from \r\nthe parent should be selected.\r\nDefault Value = 3");
			this.MaxNrBrowsefields.Value = new decimal(new int[] {
			999,
			0,
			0,
			0});
			// 
			// MaxNrFormfields
			// 
			this.MaxNrFormfields.Location = new System.Drawing.Point(420, 58);
			this.MaxNrFormfields.Maximum = new decimal(new int[] {
			999,
			0,
			0,
			0});
			this.MaxNrFormfields.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.MaxNrFormfields.Name = "MaxNrFormfields";
			this.MaxNrFormfields.Size = new System.Drawing.Size(66, 21);
			this.MaxNrFormfields.TabIndex = 30;
			this.MaxNrFormfields.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip1.SetToolTip(this.MaxNrFormfields, "Configure how many string properties from \r\nthe parent should be selected.\r\nDefault Value = 3");
			this.MaxNrFormfields.Value = new decimal(new int[] {
			999,
			0,
			0,
			0});
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.rtf);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage4.Size = new System.Drawing.Size(604, 363);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Feedback";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// rtf
			// 
			this.rtf.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.rtf.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtf.Location = new System.Drawing.Point(3, 3);
			this.rtf.Name = "rtf";
			this.rtf.Size = new System.Drawing.Size(598, 357);
			this.rtf.TabIndex = 4;
			this.rtf.Text = "";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBox3);
			this.tabPage2.Controls.Add(this.groupBox2);
			this.tabPage2.Controls.Add(this.groupBox1);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(604, 363);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "DataSource Options";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.chkBrowseView);
			this.groupBox3.Controls.Add(this.chkBrowseInsert);
			this.groupBox3.Controls.Add(this.chkBrowseSelect);
			this.groupBox3.Controls.Add(this.chkBrowseChange);
			this.groupBox3.Controls.Add(this.chkBrowseDelete);
			this.groupBox3.Location = new System.Drawing.Point(406, 20);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(115, 152);
			this.groupBox3.TabIndex = 21;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Actions";
			// 
			// chkBrowseView
			// 
			this.chkBrowseView.AutoSize = true;
			this.chkBrowseView.Checked = true;
			this.chkBrowseView.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBrowseView.Location = new System.Drawing.Point(8, 116);
			this.chkBrowseView.Name = "chkBrowseView";
			this.chkBrowseView.Size = new System.Drawing.Size(86, 17);
			this.chkBrowseView.TabIndex = 12;
			this.chkBrowseView.Text = "Include View";
			this.chkBrowseView.UseVisualStyleBackColor = true;
			// 
			// chkBrowseInsert
			// 
			this.chkBrowseInsert.AutoSize = true;
			this.chkBrowseInsert.Checked = true;
			this.chkBrowseInsert.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBrowseInsert.Location = new System.Drawing.Point(8, 16);
			this.chkBrowseInsert.Name = "chkBrowseInsert";
			this.chkBrowseInsert.Size = new System.Drawing.Size(93, 17);
			this.chkBrowseInsert.TabIndex = 8;
			this.chkBrowseInsert.Text = "Include Insert";
			this.chkBrowseInsert.UseVisualStyleBackColor = true;
			// 
			// chkBrowseSelect
			// 
			this.chkBrowseSelect.AutoSize = true;
			this.chkBrowseSelect.Checked = true;
			this.chkBrowseSelect.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBrowseSelect.Location = new System.Drawing.Point(8, 91);
			this.chkBrowseSelect.Name = "chkBrowseSelect";
			this.chkBrowseSelect.Size = new System.Drawing.Size(93, 17);
			this.chkBrowseSelect.TabIndex = 11;
			this.chkBrowseSelect.Text = "Include Select";
			this.chkBrowseSelect.UseVisualStyleBackColor = true;
			// 
			// chkBrowseChange
			// 
			this.chkBrowseChange.AutoSize = true;
			this.chkBrowseChange.Checked = true;
			this.chkBrowseChange.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBrowseChange.Location = new System.Drawing.Point(8, 41);
			this.chkBrowseChange.Name = "chkBrowseChange";
			this.chkBrowseChange.Size = new System.Drawing.Size(101, 17);
			this.chkBrowseChange.TabIndex = 9;
			this.chkBrowseChange.Text = "Include Change";
			this.chkBrowseChange.UseVisualStyleBackColor = true;
			// 
			// chkBrowseDelete
			// 
			this.chkBrowseDelete.AutoSize = true;
			this.chkBrowseDelete.Checked = true;
			this.chkBrowseDelete.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBrowseDelete.Location = new System.Drawing.Point(8, 66);
			this.chkBrowseDelete.Name = "chkBrowseDelete";
			this.chkBrowseDelete.Size = new System.Drawing.Size(95, 17);
			this.chkBrowseDelete.TabIndex = 10;
			this.chkBrowseDelete.Text = "Include Delete";
			this.chkBrowseDelete.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.MaxNrBrowsefields);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.BrwEipLessThan);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.BrowseActionsLocation);
			this.groupBox2.Controls.Add(this.ckResolveFK);
			this.groupBox2.Controls.Add(this.chkBrowseAddStringsAsDescription);
			this.groupBox2.Controls.Add(this.chkSetEIP);
			this.groupBox2.Controls.Add(this.BrwLookupsQuantity);
			this.groupBox2.Location = new System.Drawing.Point(15, 20);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(377, 211);
			this.groupBox2.TabIndex = 20;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Browse Options";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(15, 183);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(173, 13);
			this.label6.TabIndex = 23;
			this.label6.Text = "Max number of browse properties:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(45, 103);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(226, 13);
			this.label5.TabIndex = 22;
			this.label5.Text = "Include EIP when Properties (count) <  than :";
			// 
			// BrwEipLessThan
			// 
			this.BrwEipLessThan.Location = new System.Drawing.Point(270, 101);
			this.BrwEipLessThan.Maximum = new decimal(new int[] {
			99,
			0,
			0,
			0});
			this.BrwEipLessThan.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.BrwEipLessThan.Name = "BrwEipLessThan";
			this.BrwEipLessThan.Size = new System.Drawing.Size(43, 21);
			this.BrwEipLessThan.TabIndex = 20;
			this.BrwEipLessThan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.BrwEipLessThan.Value = new decimal(new int[] {
			3,
			0,
			0,
			0});
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(15, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(97, 13);
			this.label3.TabIndex = 19;
			this.label3.Text = "Action(s) Location:";
			// 
			// BrowseActionsLocation
			// 
			this.BrowseActionsLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.BrowseActionsLocation.FormattingEnabled = true;
			this.BrowseActionsLocation.Items.AddRange(new object[] {
			"InLine",
			"Above",
			"Below"});
			this.BrowseActionsLocation.Location = new System.Drawing.Point(183, 157);
			this.BrowseActionsLocation.Name = "BrowseActionsLocation";
			this.BrowseActionsLocation.Size = new System.Drawing.Size(121, 21);
			this.BrowseActionsLocation.TabIndex = 8;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.MaxNrFormfields);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.FormActionsLocation);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.chkUseDropDownTpl);
			this.groupBox1.Controls.Add(this.cbFormType);
			this.groupBox1.Controls.Add(this.ckFormResolveFK);
			this.groupBox1.Location = new System.Drawing.Point(15, 237);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(574, 99);
			this.groupBox1.TabIndex = 19;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Form Options";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(267, 61);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(160, 13);
			this.label7.TabIndex = 24;
			this.label7.Text = "Max number of form properties:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(15, 58);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(97, 13);
			this.label4.TabIndex = 21;
			this.label4.Text = "Action(s) Location:";
			// 
			// FormActionsLocation
			// 
			this.FormActionsLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FormActionsLocation.FormattingEnabled = true;
			this.FormActionsLocation.Items.AddRange(new object[] {
			"Below",
			"Above"});
			this.FormActionsLocation.Location = new System.Drawing.Point(117, 55);
			this.FormActionsLocation.Name = "FormActionsLocation";
			this.FormActionsLocation.Size = new System.Drawing.Size(121, 21);
			this.FormActionsLocation.TabIndex = 20;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 26);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(62, 13);
			this.label2.TabIndex = 18;
			this.label2.Text = "Form Type:";
			// 
			// chkUseDropDownTpl
			// 
			this.chkUseDropDownTpl.AutoSize = true;
			this.chkUseDropDownTpl.Checked = true;
			this.chkUseDropDownTpl.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkUseDropDownTpl.Location = new System.Drawing.Point(420, 25);
			this.chkUseDropDownTpl.Name = "chkUseDropDownTpl";
			this.chkUseDropDownTpl.Size = new System.Drawing.Size(144, 17);
			this.chkUseDropDownTpl.TabIndex = 16;
			this.chkUseDropDownTpl.Text = "Use DropDown (Many:1)";
			this.chkUseDropDownTpl.UseVisualStyleBackColor = true;
			// 
			// cbFormType
			// 
			this.cbFormType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFormType.FormattingEnabled = true;
			this.cbFormType.Items.AddRange(new object[] {
			"DetailsView",
			"FormView"});
			this.cbFormType.Location = new System.Drawing.Point(117, 23);
			this.cbFormType.Name = "cbFormType";
			this.cbFormType.Size = new System.Drawing.Size(121, 21);
			this.cbFormType.TabIndex = 17;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.cbAddAjax);
			this.tabPage1.Controls.Add(this.btSelectTheme);
			this.tabPage1.Controls.Add(this.lblTheme);
			this.tabPage1.Controls.Add(this.tbtheme);
			this.tabPage1.Controls.Add(this.cbAddErrorReporting);
			this.tabPage1.Controls.Add(this.chkPreCompile);
			this.tabPage1.Controls.Add(this.chkUnitTest);
			this.tabPage1.Controls.Add(this.chkSecurity);
			this.tabPage1.Controls.Add(this.chkBrowseUseLocators);
			this.tabPage1.Controls.Add(this.panel1);
			this.tabPage1.Controls.Add(this.ckUseMasterPages);
			this.tabPage1.Controls.Add(this.ckNavigation);
			this.tabPage1.Controls.Add(this.ckCreateForms);
			this.tabPage1.Controls.Add(this.ckCreateBrowses);
			this.tabPage1.Controls.Add(this.ckGenerateAll);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(604, 363);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "General";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// btSelectTheme
			// 
			this.btSelectTheme.Location = new System.Drawing.Point(181, 326);
			this.btSelectTheme.Name = "btSelectTheme";
			this.btSelectTheme.Size = new System.Drawing.Size(26, 20);
			this.btSelectTheme.TabIndex = 13;
			this.btSelectTheme.Text = "...";
			this.btSelectTheme.UseVisualStyleBackColor = true;
			this.btSelectTheme.Click += new System.EventHandler(this.btSelectTheme_Click);
			// 
			// lblTheme
			// 
			this.lblTheme.AutoSize = true;
			this.lblTheme.Location = new System.Drawing.Point(12, 329);
			this.lblTheme.Name = "lblTheme";
			this.lblTheme.Size = new System.Drawing.Size(39, 13);
			this.lblTheme.TabIndex = 12;
			this.lblTheme.Text = "Theme";
			// 
			// tbtheme
			// 
			this.tbtheme.Location = new System.Drawing.Point(58, 326);
			this.tbtheme.Name = "tbtheme";
			this.tbtheme.Size = new System.Drawing.Size(116, 21);
			this.tbtheme.TabIndex = 11;
			// 
			// cbAddErrorReporting
			// 
			this.cbAddErrorReporting.AutoSize = true;
			this.cbAddErrorReporting.Location = new System.Drawing.Point(15, 270);
			this.cbAddErrorReporting.Name = "cbAddErrorReporting";
			this.cbAddErrorReporting.Size = new System.Drawing.Size(122, 17);
			this.cbAddErrorReporting.TabIndex = 8;
			this.cbAddErrorReporting.Text = "Add Error Reporting";
			this.cbAddErrorReporting.UseVisualStyleBackColor = true;
			// 
			// chkBrowseUseLocators
			// 
			this.chkBrowseUseLocators.AutoSize = true;
			this.chkBrowseUseLocators.Checked = true;
			this.chkBrowseUseLocators.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBrowseUseLocators.Location = new System.Drawing.Point(31, 121);
			this.chkBrowseUseLocators.Name = "chkBrowseUseLocators";
			this.chkBrowseUseLocators.Size = new System.Drawing.Size(127, 17);
			this.chkBrowseUseLocators.TabIndex = 3;
			this.chkBrowseUseLocators.Text = "Add Browse Locators";
			this.chkBrowseUseLocators.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.panel1.AutoScroll = true;
			this.panel1.Location = new System.Drawing.Point(214, 30);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(375, 315);
			this.panel1.TabIndex = 10;
			// 
			// ckUseMasterPages
			// 
			this.ckUseMasterPages.AutoSize = true;
			this.ckUseMasterPages.Checked = true;
			this.ckUseMasterPages.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckUseMasterPages.Location = new System.Drawing.Point(15, 56);
			this.ckUseMasterPages.Name = "ckUseMasterPages";
			this.ckUseMasterPages.Size = new System.Drawing.Size(112, 17);
			this.ckUseMasterPages.TabIndex = 1;
			this.ckUseMasterPages.Text = "Use Master Pages";
			this.ckUseMasterPages.UseVisualStyleBackColor = true;
			// 
			// ckNavigation
			// 
			this.ckNavigation.AutoSize = true;
			this.ckNavigation.Checked = true;
			this.ckNavigation.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckNavigation.Location = new System.Drawing.Point(15, 36);
			this.ckNavigation.Name = "ckNavigation";
			this.ckNavigation.Size = new System.Drawing.Size(178, 17);
			this.ckNavigation.TabIndex = 0;
			this.ckNavigation.Text = "Add Navigation (Menu) System.";
			this.ckNavigation.UseVisualStyleBackColor = true;
			// 
			// ckCreateForms
			// 
			this.ckCreateForms.AutoSize = true;
			this.ckCreateForms.Checked = true;
			this.ckCreateForms.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckCreateForms.Location = new System.Drawing.Point(15, 147);
			this.ckCreateForms.Name = "ckCreateForms";
			this.ckCreateForms.Size = new System.Drawing.Size(158, 17);
			this.ckCreateForms.TabIndex = 4;
			this.ckCreateForms.Text = "Create Forms Project Items";
			this.ckCreateForms.UseVisualStyleBackColor = true;
			// 
			// ckCreateBrowses
			// 
			this.ckCreateBrowses.AutoSize = true;
			this.ckCreateBrowses.Checked = true;
			this.ckCreateBrowses.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckCreateBrowses.Location = new System.Drawing.Point(15, 102);
			this.ckCreateBrowses.Name = "ckCreateBrowses";
			this.ckCreateBrowses.Size = new System.Drawing.Size(164, 17);
			this.ckCreateBrowses.TabIndex = 2;
			this.ckCreateBrowses.Text = "Create Browse Project Items";
			this.ckCreateBrowses.UseVisualStyleBackColor = true;
			// 
			// ckGenerateAll
			// 
			this.ckGenerateAll.AutoSize = true;
			this.ckGenerateAll.Checked = true;
			this.ckGenerateAll.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckGenerateAll.Location = new System.Drawing.Point(214, 7);
			this.ckGenerateAll.Name = "ckGenerateAll";
			this.ckGenerateAll.Size = new System.Drawing.Size(189, 17);
			this.ckGenerateAll.TabIndex = 9;
			this.ckGenerateAll.Text = "Generate pages for all BO-Entities";
			this.ckGenerateAll.UseVisualStyleBackColor = true;
			this.ckGenerateAll.CheckedChanged += new System.EventHandler(this.ckGenerateAll_CheckedChanged);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Location = new System.Drawing.Point(18, 33);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(612, 389);
			this.tabControl1.TabIndex = 2;
			// 
			// cbAddAjax
			// 
			this.cbAddAjax.AutoSize = true;
			this.cbAddAjax.Location = new System.Drawing.Point(15, 293);
			this.cbAddAjax.Name = "cbAddAjax";
			this.cbAddAjax.Size = new System.Drawing.Size(120, 17);
			this.cbAddAjax.TabIndex = 14;
			this.cbAddAjax.Text = "Add Ajax Extension";
			this.cbAddAjax.UseVisualStyleBackColor = true;
			// 
			// WizardUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.BtnFinish);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chkBuild);
			this.Controls.Add(this.chkOverride);
			this.Name = "WizardUI";
			this.Size = new System.Drawing.Size(649, 464);
			((System.ComponentModel.ISupportInitialize)(this.BrwLookupsQuantity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MaxNrBrowsefields)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MaxNrFormfields)).EndInit();
			this.tabPage4.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.BrwEipLessThan)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button BtnFinish;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox chkOverride;
		private System.Windows.Forms.CheckBox chkBuild;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.RichTextBox rtf;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.CheckBox chkUseDropDownTpl;
		private System.Windows.Forms.CheckBox ckFormResolveFK;
		private System.Windows.Forms.NumericUpDown BrwLookupsQuantity;
		private System.Windows.Forms.CheckBox chkBrowseAddStringsAsDescription;
		private System.Windows.Forms.CheckBox chkSetEIP;
		private System.Windows.Forms.CheckBox ckResolveFK;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.CheckBox chkPreCompile;
		private System.Windows.Forms.CheckBox chkUnitTest;
		private System.Windows.Forms.CheckBox chkSecurity;
		private System.Windows.Forms.CheckBox chkBrowseUseLocators;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox ckUseMasterPages;
		private System.Windows.Forms.CheckBox ckNavigation;
		private System.Windows.Forms.CheckBox ckCreateForms;
		private System.Windows.Forms.CheckBox ckCreateBrowses;
		private System.Windows.Forms.CheckBox ckGenerateAll;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbFormType;
		private System.Windows.Forms.CheckBox cbAddErrorReporting;
		private System.Windows.Forms.CheckBox chkBrowseInsert;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox chkBrowseView;
		private System.Windows.Forms.CheckBox chkBrowseSelect;
		private System.Windows.Forms.CheckBox chkBrowseChange;
		private System.Windows.Forms.CheckBox chkBrowseDelete;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox BrowseActionsLocation;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox FormActionsLocation;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown BrwEipLessThan;
		private System.Windows.Forms.Button btSelectTheme;
		private System.Windows.Forms.Label lblTheme;
		private System.Windows.Forms.TextBox tbtheme;
		private System.Windows.Forms.NumericUpDown MaxNrBrowsefields;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown MaxNrFormfields;
		private System.Windows.Forms.CheckBox cbAddAjax;
	}
}
