namespace EldaLio.Database.Oracle
{
    partial class OracleConnectionBuilder
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
 
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            _currentProvider = null;
            _datastore = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
 
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.cbServer = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnConnect = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.tbConString = new System.Windows.Forms.TextBox();
            this.cbVersions = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblConnectionOK = new System.Windows.Forms.Label();
            this.cbNoOverwrite = new System.Windows.Forms.CheckBox();
            this.cbOraHomes = new System.Windows.Forms.ComboBox();
            this.lbOracleHome = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Password";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Username";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(68, 82);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(301, 20);
            this.tbPassword.TabIndex = 7;
            // 
            // tbUsername
            // 
            this.tbUsername.Location = new System.Drawing.Point(68, 57);
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.Size = new System.Drawing.Size(301, 20);
            this.tbUsername.TabIndex = 5;
            // 
            // cbServer
            // 
            this.cbServer.FormattingEnabled = true;
            this.cbServer.Location = new System.Drawing.Point(68, 32);
            this.cbServer.MaxDropDownItems = 15;
            this.cbServer.Name = "cbServer";
            this.cbServer.Size = new System.Drawing.Size(301, 21);
            this.cbServer.Sorted = true;
            this.cbServer.TabIndex = 3;
            this.cbServer.DropDown += new System.EventHandler(this.cbServer_DropDown);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Server";
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(5, 236);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 8;
            this.btnConnect.Text = "Connect";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 133);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(152, 16);
            this.label5.TabIndex = 9;
            this.label5.Text = "Connection String";
            // 
            // tbConString
            // 
            this.tbConString.Location = new System.Drawing.Point(4, 149);
            this.tbConString.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.tbConString.Multiline = true;
            this.tbConString.Name = "tbConString";
            this.tbConString.Size = new System.Drawing.Size(365, 80);
            this.tbConString.TabIndex = 10;
            // 
            // cbVersions
            // 
            this.cbVersions.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbVersions.FormattingEnabled = true;
            this.cbVersions.Location = new System.Drawing.Point(68, 7);
            this.cbVersions.MaxDropDownItems = 15;
            this.cbVersions.Name = "cbVersions";
            this.cbVersions.Size = new System.Drawing.Size(88, 21);
            this.cbVersions.TabIndex = 1;
            this.cbVersions.SelectedIndexChanged += new System.EventHandler(this.cbVersions_SelectedIndexChanged);
            this.cbVersions.SelectedValueChanged += new System.EventHandler(this.cbVersions_SelectedValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(5, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 0;
            this.label4.Text = "Version";
            // 
            // lblConnectionOK
            // 
            this.lblConnectionOK.Location = new System.Drawing.Point(87, 236);
            this.lblConnectionOK.Name = "lblConnectionOK";
            this.lblConnectionOK.Size = new System.Drawing.Size(282, 23);
            this.lblConnectionOK.TabIndex = 12;
            this.lblConnectionOK.Text = "Connection string validated and connection succeeded. ";
            this.lblConnectionOK.Visible = false;
            this.lblConnectionOK.Click += new System.EventHandler(this.lblConnectionOK_Click);
            // 
            // cbNoOverwrite
            // 
            this.cbNoOverwrite.AutoSize = true;
            this.cbNoOverwrite.Location = new System.Drawing.Point(68, 109);
            this.cbNoOverwrite.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.cbNoOverwrite.Name = "cbNoOverwrite";
            this.cbNoOverwrite.Size = new System.Drawing.Size(204, 17);
            this.cbNoOverwrite.TabIndex = 8;
            this.cbNoOverwrite.Text = "Do not overwrite my connection string";
            // 
            // cbOraHomes
            // 
            this.cbOraHomes.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbOraHomes.FormattingEnabled = true;
            this.cbOraHomes.Location = new System.Drawing.Point(247, 7);
            this.cbOraHomes.Name = "cbOraHomes";
            this.cbOraHomes.Size = new System.Drawing.Size(121, 21);
            this.cbOraHomes.TabIndex = 13;
            this.cbOraHomes.SelectedIndexChanged += new System.EventHandler(this.cbOraHomes_SelectedIndexChanged);
            // 
            // lbOracleHome
            // 
            this.lbOracleHome.AutoSize = true;
            this.lbOracleHome.Location = new System.Drawing.Point(175, 11);
            this.lbOracleHome.Name = "lbOracleHome";
            this.lbOracleHome.Size = new System.Drawing.Size(69, 13);
            this.lbOracleHome.TabIndex = 14;
            this.lbOracleHome.Text = "Oracle Home";
            // 
            // OracleConnectionBuilder
            // 
            this.Controls.Add(this.lbOracleHome);
            this.Controls.Add(this.cbOraHomes);
            this.Controls.Add(this.cbNoOverwrite);
            this.Controls.Add(this.lblConnectionOK);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbVersions);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.tbUsername);
            this.Controls.Add(this.cbServer);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbConString);
            this.Name = "OracleConnectionBuilder";
            this.Size = new System.Drawing.Size(403, 272);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.F1HelpRequested);
            this.Leave += new System.EventHandler(this.OracleConnectionBuilder_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.TextBox tbUsername;
        private System.Windows.Forms.ComboBox cbServer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbConString;
        private System.Windows.Forms.ComboBox cbVersions;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblConnectionOK;
        private System.Windows.Forms.CheckBox cbNoOverwrite;
        private System.Windows.Forms.ComboBox cbOraHomes;
        private System.Windows.Forms.Label lbOracleHome;
    }
}
