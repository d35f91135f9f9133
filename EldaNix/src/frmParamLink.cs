/*
 * A modal dialog that shows a parameter's ID in a disabled text box and lists candidate parameters
 * in a combo box, each item carrying its Parameter object. Save closes with OK only when such an
 * item is selected, so getSelectedParameter always finds one after OK; Cancel closes with Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Lets the user choose a parameter for parameter ParamID to link to. The caller reads
    /// getSelectedParameter after DialogResult.OK.
    /// </summary>
    public class frmParamLink : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxParamID;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.ComboBox comboBoxParameterToLink;
        private System.Windows.Forms.Label LabelParameterLink;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmParamLink(EldaNixData mcxData, int ParamID)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The ID box is disabled in the designer, so the number is only displayed and cannot
            // be edited.
            textBoxParamID.Text = ParamID.ToString();

            // Only parameters whose Link is exactly -1 are offered, so linked parameters cannot be
            // chosen as a target.
            foreach (Parameter param in mcxData.ParamList)
            {
                if (param.Link == -1)
                {
                    ComboboxItemParameterLink cbi = new ComboboxItemParameterLink();
                    // Text is built as label and description, e.g. label "P01" and description
                    // "Setpoint" give "P01 - Setpoint"; Value keeps the Parameter itself for
                    // getSelectedParameter.
                    cbi.Text = param.Label + " - " + param.Description;
                    cbi.Value = param;

                    comboBoxParameterToLink.Items.Add(cbi);
                }
            }
        }

        public Parameter getSelectedParameter()
        {
            // A ComboboxItemParameterLink must be selected. The designer's empty string item, or
            // no selection at all, makes the cast return null.
            return (comboBoxParameterToLink.SelectedItem as ComboboxItemParameterLink).Value;
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            // The designer's empty string item fails this test, so pressing Save with it selected,
            // or with nothing selected, leaves the dialog open and sets no result.
            if (!(comboBoxParameterToLink.SelectedItem is ComboboxItemParameterLink))
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // InitializeComponent never assigns components, so the null check skips disposal
                // when no container was created.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxParamID = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.comboBoxParameterToLink = new System.Windows.Forms.ComboBox();
            this.LabelParameterLink = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(335, 12);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(20, 16);
            this.label13.TabIndex = 69;
            this.label13.Text = "ID";
            // 
            // textBoxParamID
            // 
            this.textBoxParamID.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.textBoxParamID.Enabled = false;
            this.textBoxParamID.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.textBoxParamID.Location = new System.Drawing.Point(361, 12);
            this.textBoxParamID.Name = "textBoxParamID";
            this.textBoxParamID.Size = new System.Drawing.Size(59, 20);
            this.textBoxParamID.TabIndex = 68;
            this.textBoxParamID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(220, 135);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(95, 19);
            this.buttonCancel.TabIndex = 71;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(119, 135);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(95, 19);
            this.buttonSave.TabIndex = 70;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // comboBoxParameterToLink
            // 
            this.comboBoxParameterToLink.FormattingEnabled = true;
            this.comboBoxParameterToLink.Items.AddRange(new object[] {
            ""});
            this.comboBoxParameterToLink.Location = new System.Drawing.Point(138, 72);
            this.comboBoxParameterToLink.Name = "comboBoxParameterToLink";
            this.comboBoxParameterToLink.Size = new System.Drawing.Size(277, 21);
            this.comboBoxParameterToLink.TabIndex = 72;
            // 
            // LabelParameterLink
            // 
            this.LabelParameterLink.AutoSize = true;
            this.LabelParameterLink.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelParameterLink.Location = new System.Drawing.Point(24, 72);
            this.LabelParameterLink.Name = "LabelParameterLink";
            this.LabelParameterLink.Size = new System.Drawing.Size(68, 16);
            this.LabelParameterLink.TabIndex = 73;
            this.LabelParameterLink.Text = "Parameter";
            // 
            // frmParamLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Ivory;
            this.ClientSize = new System.Drawing.Size(427, 176);
            this.Controls.Add(this.comboBoxParameterToLink);
            this.Controls.Add(this.LabelParameterLink);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.textBoxParamID);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmParamLink";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Parameter Link";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
