/*
 * Shows one theme search result in a Windows Forms panel and reports the user's choice. The
 * constructor that takes a result builds the child controls, then fills them from the result's
 * theme: name and version, an author link to the homepage, the description, and the first image as
 * a preview. The Select button raises Selected, carrying the same result in a
 * ThemeSelectionEventArgs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.Templates;
using System.IO;
using File = System.IO.File;

namespace EldaLio.Templates.AspNet.Themes{
	public class EldaLioThemeResultUI : System.Windows.Forms.UserControl
	{
	    private EldaLioThemeResult _eldaLioThemeResult;        
        public event EventHandler<ThemeSelectionEventArgs> Selected;
        private IContainer components;
        private Label lbTitleAndVersion;
        private LinkLabel linkAuthorHomepage;
        private TextBox tbDescription;
        private PictureBox imgPreview;
        private Button btnSelect;
        private LinkLabel linkMoreImages;
        private ToolTip toolTip1;
        private Label lbAuthor;

        public EldaLioThemeResultUI()
        {
            InitializeComponent();                     
        }

        /// <summary>
        /// Drops the held result, then disposes the components container, which owns the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _eldaLioThemeResult = null;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// InitializeComponent must run before BindFields, which writes into the controls it
        /// creates; the parameterless constructor skips binding, so the designer texts remain.
        /// </summary>
        public EldaLioThemeResultUI(EldaLioThemeResult pEldaLioThemeResult)
        {
            if (pEldaLioThemeResult == null)
            {
                throw new ArgumentNullException("pEldaLioThemeResult");
            }

            _eldaLioThemeResult = pEldaLioThemeResult;                        
            InitializeComponent();
            BindFields();           

            
        }


        private void BindFields()
        {
            EldaLioTheme theme = _eldaLioThemeResult.EldaLioTheme;

            this.lbTitleAndVersion.Text = theme.Name + " " + theme.Version;
            this.linkAuthorHomepage.Text = theme.Author; 
            // Opens the homepage through Process.Start; any exception is caught and shown as an
            // error rather than escaping the click handler.
            this.linkAuthorHomepage.LinkClicked += delegate
            {
                try
                {
                    System.Diagnostics.Process.Start(theme.Homepage);
                }
                catch (Exception ex)
                {
                    EldaLio.Framework.Utils.MsgService.ShowError(ex, "Could not open theme homepage", "open error");
                }                
            };
            this.tbDescription.Text = theme.Description;
            
            // Only the first image is previewed, and only if its file exists under the theme's
            // directory; otherwise the picture box stays empty and gets no tooltip.
            if (theme.EldaLioThemeImages != null && theme.EldaLioThemeImages.Length > 0)
            {
                EldaLioThemeImage themeImage = theme.EldaLioThemeImages[0];

                string preview = Path.Combine(_eldaLioThemeResult.ThemeFileDirectory.FullName , themeImage.FileName);
                if (File.Exists(preview))
                {
                    this.imgPreview.ImageLocation = preview;
                    this.toolTip1.SetToolTip(this.imgPreview, themeImage.Caption);
                }
            }
            // The link is visible only when the theme has more than one image.
            this.linkMoreImages.Visible = (theme.EldaLioThemeImages != null && theme.EldaLioThemeImages.Length > 1);
            this.linkMoreImages.LinkClicked += delegate
            {
                MessageBox.Show("TODO");
            };
        }

        /// <summary>
        /// Raises Selected only when a handler is attached.
        /// </summary>
        private void OnSelected()
        {
            if (this.Selected != null)
            {
                this.Selected(this,new ThemeSelectionEventArgs(this._eldaLioThemeResult));
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            OnSelected();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbTitleAndVersion = new System.Windows.Forms.Label();
            this.linkAuthorHomepage = new System.Windows.Forms.LinkLabel();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.imgPreview = new System.Windows.Forms.PictureBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.linkMoreImages = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lbAuthor = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.imgPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTitleAndVersion
            // 
            this.lbTitleAndVersion.AutoSize = true;
            this.lbTitleAndVersion.Font = new System.Drawing.Font("Tahoma", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTitleAndVersion.Location = new System.Drawing.Point(4, 4);
            this.lbTitleAndVersion.Name = "lbTitleAndVersion";
            this.lbTitleAndVersion.Size = new System.Drawing.Size(48, 17);
            this.lbTitleAndVersion.TabIndex = 0;
            this.lbTitleAndVersion.Text = "label1";
            // 
            // linkAuthorHomepage
            // 
            this.linkAuthorHomepage.AutoSize = true;
            this.linkAuthorHomepage.Location = new System.Drawing.Point(50, 21);
            this.linkAuthorHomepage.Name = "linkAuthorHomepage";
            this.linkAuthorHomepage.Size = new System.Drawing.Size(53, 13);
            this.linkAuthorHomepage.TabIndex = 1;
            this.linkAuthorHomepage.TabStop = true;
            this.linkAuthorHomepage.Text = "linkLabel1";
            // 
            // tbDescription
            // 
            this.tbDescription.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbDescription.Location = new System.Drawing.Point(3, 53);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ReadOnly = true;
            this.tbDescription.Size = new System.Drawing.Size(263, 237);
            this.tbDescription.TabIndex = 2;
            // 
            // imgPreview
            // 
            this.imgPreview.Location = new System.Drawing.Point(276, 4);
            this.imgPreview.Name = "imgPreview";
            this.imgPreview.Size = new System.Drawing.Size(270, 270);
            this.imgPreview.TabIndex = 3;
            this.imgPreview.TabStop = false;
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(195, 4);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 4;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // linkMoreImages
            // 
            this.linkMoreImages.AutoSize = true;
            this.linkMoreImages.Location = new System.Drawing.Point(377, 277);
            this.linkMoreImages.Name = "linkMoreImages";
            this.linkMoreImages.Size = new System.Drawing.Size(69, 13);
            this.linkMoreImages.TabIndex = 5;
            this.linkMoreImages.TabStop = true;
            this.linkMoreImages.Text = "More Images";
            // 
            // lbAuthor
            // 
            this.lbAuthor.AutoSize = true;
            this.lbAuthor.Location = new System.Drawing.Point(4, 21);
            this.lbAuthor.Name = "lbAuthor";
            this.lbAuthor.Size = new System.Drawing.Size(44, 13);
            this.lbAuthor.TabIndex = 6;
            this.lbAuthor.Text = "Author:";
            // 
            // EldaLioThemeResultUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lbAuthor);
            this.Controls.Add(this.linkMoreImages);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.imgPreview);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.linkAuthorHomepage);
            this.Controls.Add(this.lbTitleAndVersion);
            this.Name = "EldaLioThemeResultUI";
            this.Size = new System.Drawing.Size(550, 294);
            ((System.ComponentModel.ISupportInitialize)(this.imgPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

}
	}
    /// <summary>
    /// Carries the chosen result to Selected handlers; the constructor rejects null.
    /// </summary>
    public class ThemeSelectionEventArgs : EventArgs
    {
        private EldaLioThemeResult _eldaLioThemeResult;
        
        public ThemeSelectionEventArgs(EldaLioThemeResult pEldaLioThemeResult)
        {
            if (pEldaLioThemeResult == null)
            {
                throw new ArgumentNullException("pEldaLioThemeResult");
            }
            _eldaLioThemeResult = pEldaLioThemeResult;
            
        }

        public EldaLioThemeResult EldaLioThemeResult
        {
            get { return _eldaLioThemeResult; }
        }

    }
}
