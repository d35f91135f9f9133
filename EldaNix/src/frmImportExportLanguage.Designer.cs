namespace EldaNix
{
    partial class frmImportExportLanguage
    {
        private System.Windows.Forms.Label lblImportText;
        private System.Windows.Forms.ListView listViewLanguages;
        private System.Windows.Forms.ColumnHeader colLang;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ProgressBar progressBar1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblImportText = new System.Windows.Forms.Label();
            this.listViewLanguages = new System.Windows.Forms.ListView();
            this.colLang = new System.Windows.Forms.ColumnHeader();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblImportText
            // 
            this.lblImportText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImportText.Location = new System.Drawing.Point(27, 20);
            this.lblImportText.Name = "lblImportText";
            this.lblImportText.Size = new System.Drawing.Size(225, 16);
            this.lblImportText.TabIndex = 52;
            this.lblImportText.Text = "Select one or more languages to import";
            this.lblImportText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // listViewLanguages
            // 
            this.listViewLanguages.CheckBoxes = true;
            this.listViewLanguages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLang});
            this.listViewLanguages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewLanguages.Location = new System.Drawing.Point(27, 39);
            this.listViewLanguages.Name = "listViewLanguages";
            this.listViewLanguages.Size = new System.Drawing.Size(225, 183);
            this.listViewLanguages.TabIndex = 51;
            this.listViewLanguages.UseCompatibleStateImageBehavior = false;
            this.listViewLanguages.View = System.Windows.Forms.View.Details;
            // 
            // colLang
            // 
            this.colLang.Text = "Language";
            this.colLang.Width = 130;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.Location = new System.Drawing.Point(27, 276);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(104, 35);
            this.btnOk.TabIndex = 53;
            this.btnOk.Text = "Import";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(148, 276);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 35);
            this.btnCancel.TabIndex = 54;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(27, 236);
            this.progressBar1.Maximum = 6000;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(225, 23);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 55;
            this.progressBar1.Visible = false;
            // 
            // frmImportExportLanguage
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(283, 323);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblImportText);
            this.Controls.Add(this.listViewLanguages);
            this.Name = "frmImportExportLanguage";
            this.Text = "Import/Export language";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
