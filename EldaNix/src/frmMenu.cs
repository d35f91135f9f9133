using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Adds or edits a menu element; the caller reads the fields back after OK. LangDesc holds one
    /// description per project language.
    /// </summary>
    public class frmMenu : TDialogForm
    {
        public bool ShowVisibilityRules = false;

        private TextBox txtLabel, txtDescription, txtOutCodeRef, txtDependence, txtVariableName, txtVisibility;
        private NumericUpDown numOutCode, numLevel;
        private CheckBox chkEnabled;
        private List<TextBox> txtLang = new List<TextBox>();

        public frmMenu(int newId, EldaNixData mcxData, int level) : this(newId, false, null, mcxData, level)
        {
        }

        public frmMenu(int id, bool edit, MenuElement menu, EldaNixData mcxData, int level) : base((edit ? "Edit menu " : "New menu ") + id)
        {
            if (menu == null) menu = new MenuElement();
            string visibility = "";
            if (!string.IsNullOrEmpty(menu.Visibility)) ConversionBasic.TranslateRule(mcxData.ParamList, menu.Visibility, 1, ref visibility);
            txtLabel = AddText("Label", menu.Label);
            txtDescription = AddText("Description", menu.Description);
            numOutCode = AddNumber("Out code", menu.OutCodeID, int.MaxValue);
            txtOutCodeRef = AddText("Out code reference", menu.OutCodeRef);
            numLevel = AddNumber("Level", menu.Level, byte.MaxValue);
            txtDependence = AddText("Dependence", menu.Dependence);
            txtVariableName = AddText("Variable name", menu.VariableName);
            txtVisibility = AddText("Visibility", visibility);
            chkEnabled = AddCheck("Enabled", !edit || menu.Enabled);
            for (int lang = 0; lang < mcxData.LanguageList.Count; lang++)
            {
                LanguageDescription ld = (lang < menu.LanguageDescriptionList.Count) ? menu.LanguageDescriptionList[lang] : null;
                txtLang.Add(AddText(mcxData.LanguageList[lang].Name, (ld != null) ? ld.Description : ""));
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            txtVisibility.Enabled = ShowVisibilityRules;
            base.OnLoad(e);
        }

        public string Label { get { return txtLabel.Text; } }
        public string Description { get { return txtDescription.Text; } }
        public int OutCode { get { return (int)numOutCode.Value; } }
        public string OutCodeRef { get { return txtOutCodeRef.Text; } }
        public byte Level { get { return (byte)numLevel.Value; } }
        public string Dependence { get { return txtDependence.Text; } }
        public string VariableName { get { return txtVariableName.Text; } }
        public string Visibility { get { return txtVisibility.Text; } }
        public bool MenuEnabled { get { return chkEnabled.Checked; } }
        public string[] LangDesc { get { return txtLang.ConvertAll(t => t.Text).ToArray(); } }
    }
}
