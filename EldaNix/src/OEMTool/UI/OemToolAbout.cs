using System;
using System.Drawing;
using System.Windows.Forms;
using EldaNix.OEMTool.Com;
using EldaNix.OEMTool.Models;
using System.Xml.Xsl;
using EldaNix.OEMTool.Utilities;
using LandeTec;

namespace EldaNix.OEMTool.UI
{
    /// <summary>
    /// About box showing the program version.
    /// </summary>
    public class OemToolAbout : Form    {
        private PictureBox pictureBoxDorreviaAbout;
        private Label labelOEMVer;
        private Button btnOK;
        private Label labelCopyRight;
        private System.ComponentModel.IContainer components = null;

        public OemToolAbout() {
            this.InitializeComponent();
            // Overrides the icon loaded from resources in InitializeComponent.
            this.Icon = ResourceOEMTool.favicon;
            // The designer code sets no image. CenterImage shows the logo unscaled, centred in the
            // 312x95 box.
            this.pictureBoxDorreviaAbout.Image = ResourceOEMTool.logo;
            // Replaces the designer's placeholder text with the running program's version.
            this.labelOEMVer.Text = "AK-PT 50 " + TProgramInfo.GetProgramVersionString();
        }

		private void btnOK_Click(object sender, EventArgs e)
		{
			// No DialogResult is set, so a ShowDialog caller gets Cancel.
			Close();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OemToolAbout));
            this.pictureBoxDorreviaAbout = new PictureBox();
            this.labelOEMVer = new Label();
            this.btnOK = new Button();
            this.labelCopyRight = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDorreviaAbout)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxDorreviaAbout
            // 
            this.pictureBoxDorreviaAbout.Location = new Point(12, 12);
            this.pictureBoxDorreviaAbout.Name = "pictureBoxDorreviaAbout";
            this.pictureBoxDorreviaAbout.Size = new Size(312, 95);
            this.pictureBoxDorreviaAbout.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBoxDorreviaAbout.TabIndex = 0;
            this.pictureBoxDorreviaAbout.TabStop = false;
            // 
            // labelOEMVer
            // 
            this.labelOEMVer.Font = new Font("Tahoma", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelOEMVer.Location = new Point(9, 110);
            this.labelOEMVer.Name = "labelOEMVer";
            this.labelOEMVer.Size = new Size(312, 32);
            this.labelOEMVer.TabIndex = 6;
            this.labelOEMVer.Text = "AK-PT 50 Release 0.06  BETA 20140804";
            this.labelOEMVer.TextAlign = ContentAlignment.BottomLeft;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(132, 189);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(62, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // labelCopyRight
            // 
            this.labelCopyRight.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelCopyRight.Location = new Point(9, 147);
            this.labelCopyRight.Name = "labelCopyRight";
            this.labelCopyRight.Size = new Size(312, 20);
            this.labelCopyRight.TabIndex = 7;
            this.labelCopyRight.Text = "Copyright 2013 Dorrevia A/S.  All rights reserved.";
            this.labelCopyRight.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // OemToolAbout
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(334, 232);
            this.Controls.Add(this.labelCopyRight);
            this.Controls.Add(this.labelOEMVer);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pictureBoxDorreviaAbout);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OemToolAbout";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDorreviaAbout)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
