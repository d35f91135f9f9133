/*
 * Preferences dialog that edits two display flags held in Program and picks a controller language
 * from a list the caller supplies. Both checkboxes and the language list set _changed when they
 * change. Apply copies the checkbox states back to Program only when _changed is true, while
 * Cancel clears _changed before closing. The form stores the chosen language nowhere else; it
 * stays in the public _bSelectedLanguage property.
 */
using EldaNix.OEMTool.Com;
using EldaNix.OEMTool.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EldaNix.OEMTool.UI
{
    public class OemToolPreference : Form
    {
        private CheckBox checkDisableAdvanceMode;
        private GroupBox groupBoxPreferenceAdvance;
        private Button buttonCancel;
        private Button buttonApply;
        private CheckBox checkBoxShowOnlySetting;
        private GroupBox groupBox1;
        private Label label9;
        private ComboBox comboBoxLanguages;

        /// <summary>
        /// Set by either checkbox or by a language change, cleared by Cancel, and checked by Apply
        /// before it writes to Program.
        /// </summary>
        public bool _changed { get; set; }
        public bool _bShowModbusAddr { get; set; }
        public bool _bShowOnlySettings { get; set; }
        public string _bSelectedLanguage { get; set; }

        private System.ComponentModel.IContainer components = null;

        public OemToolPreference(string selectedLang, List<string> languageList)
        {
            InitializeComponent();
            this.Icon = ResourceOEMTool.favicon;
            // Assigning Checked after InitializeComponent raises CheckStateChanged whenever the
            // value differs from the designer's default, and that handler sets _changed.
            checkDisableAdvanceMode.Checked = Program.HideUnusedParam;
            checkBoxShowOnlySetting.Checked = Program.HideStatusVar;

            comboBoxLanguages.Items.Clear();
            foreach (string lang in languageList)
            {
                comboBoxLanguages.Items.Add(lang);
                // Culture-sensitive exact match. Each selection raises SelectedIndexChanged, which
                // sets _changed and _bSelectedLanguage, and with a duplicate name the last match
                // wins. For the list English, French and selectedLang French, index 1 is selected.
                if (lang.CompareTo(selectedLang) == 0)
                {
                    comboBoxLanguages.SelectedIndex = comboBoxLanguages.Items.Count-1;
                }
            }
            // With no language given, the first entry is chosen, and _bSelectedLanguage stays null
            // when the list is empty.
            if (string.IsNullOrEmpty(selectedLang))
            {
                if (comboBoxLanguages.Items.Count>0) comboBoxLanguages.SelectedIndex = 0;
                _bSelectedLanguage = comboBoxLanguages.SelectedItem?.ToString();
            }
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            if (_changed)
            {
                Program.HideUnusedParam = checkDisableAdvanceMode.Checked;
                Program.HideStatusVar = checkBoxShowOnlySetting.Checked;
            
            }
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            _changed = false;
            this.Close();
        }

     

        /// <summary>
        /// Shared by both checkboxes, as wired in InitializeComponent.
        /// </summary>
        private void checkDisableAdvanceMode_CheckStateChanged(object sender, EventArgs e)
        {
            _changed = true;
        }


      

        private void comboBoxLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            _changed = true;
            _bSelectedLanguage = comboBoxLanguages.SelectedItem.ToString();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OemToolPreference));
            this.checkDisableAdvanceMode = new CheckBox();
            this.groupBoxPreferenceAdvance = new GroupBox();
            this.checkBoxShowOnlySetting = new CheckBox();
            this.buttonCancel = new Button();
            this.buttonApply = new Button();
            this.groupBox1 = new GroupBox();
            this.label9 = new Label();
            this.comboBoxLanguages = new ComboBox();
            this.groupBoxPreferenceAdvance.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkDisableAdvanceMode
            // 
            this.checkDisableAdvanceMode.AutoSize = true;
            this.checkDisableAdvanceMode.Checked = true;
            this.checkDisableAdvanceMode.CheckState = CheckState.Checked;
            this.checkDisableAdvanceMode.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.checkDisableAdvanceMode.Location = new Point(13, 35);
            this.checkDisableAdvanceMode.Name = "checkDisableAdvanceMode";
            this.checkDisableAdvanceMode.Size = new Size(175, 18);
            this.checkDisableAdvanceMode.TabIndex = 0;
            this.checkDisableAdvanceMode.Text = "Show only valid parameters";
            this.checkDisableAdvanceMode.UseVisualStyleBackColor = true;
            this.checkDisableAdvanceMode.CheckStateChanged += new EventHandler(this.checkDisableAdvanceMode_CheckStateChanged);
            // 
            // groupBoxPreferenceAdvance
            // 
            this.groupBoxPreferenceAdvance.Controls.Add(this.checkBoxShowOnlySetting);
            this.groupBoxPreferenceAdvance.Controls.Add(this.checkDisableAdvanceMode);
            this.groupBoxPreferenceAdvance.Location = new Point(12, 144);
            this.groupBoxPreferenceAdvance.Name = "groupBoxPreferenceAdvance";
            this.groupBoxPreferenceAdvance.Size = new Size(402, 95);
            this.groupBoxPreferenceAdvance.TabIndex = 46;
            this.groupBoxPreferenceAdvance.TabStop = false;
            this.groupBoxPreferenceAdvance.Text = "Advanced Options";
            // 
            // checkBoxShowOnlySetting
            // 
            this.checkBoxShowOnlySetting.AutoSize = true;
            this.checkBoxShowOnlySetting.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxShowOnlySetting.Location = new Point(13, 64);
            this.checkBoxShowOnlySetting.Name = "checkBoxShowOnlySetting";
            this.checkBoxShowOnlySetting.Size = new Size(130, 18);
            this.checkBoxShowOnlySetting.TabIndex = 2;
            this.checkBoxShowOnlySetting.Text = "Show only settings";
            this.checkBoxShowOnlySetting.UseVisualStyleBackColor = true;
            this.checkBoxShowOnlySetting.CheckStateChanged += new EventHandler(this.checkDisableAdvanceMode_CheckStateChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(209, 256);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(95, 26);
            this.buttonCancel.TabIndex = 48;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new Point(110, 256);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new Size(95, 26);
            this.buttonApply.TabIndex = 47;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new EventHandler(this.buttonApply_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.comboBoxLanguages);
            this.groupBox1.Location = new Point(12, 23);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(402, 91);
            this.groupBox1.TabIndex = 49;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General";
            // 
            // label9
            // 
            this.label9.Font = new Font("Tahoma", 9F);
            this.label9.Location = new Point(11, 16);
            this.label9.Name = "label9";
            this.label9.Size = new Size(170, 27);
            this.label9.TabIndex = 44;
            this.label9.Text = "Select controller language";
            this.label9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // comboBoxLanguages
            // 
            this.comboBoxLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxLanguages.FormattingEnabled = true;
            this.comboBoxLanguages.Location = new Point(13, 42);
            this.comboBoxLanguages.Name = "comboBoxLanguages";
            this.comboBoxLanguages.Size = new Size(170, 21);
            this.comboBoxLanguages.TabIndex = 43;
            this.comboBoxLanguages.SelectedIndexChanged += new EventHandler(this.comboBoxLanguages_SelectedIndexChanged);
            // 
            // OemToolPreference
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(426, 302);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.groupBoxPreferenceAdvance);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OemToolPreference";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Preferrence";
            this.groupBoxPreferenceAdvance.ResumeLayout(false);
            this.groupBoxPreferenceAdvance.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
