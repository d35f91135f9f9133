using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Lets the user tick the I/O types a function allows. The selection is kept as a
    /// ';'-separated list of type codes.
    /// </summary>
    public class frmSelectIOType : Form
    {
        private CheckedListBox checkedListBoxTypes;
        private Button btnOK;
        private Button btnCancel;

        public frmSelectIOType()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows every type of the list, ticked when its code is in csvTypes. On OK csvTypes becomes
        /// the ticked codes in list order; on Cancel it stays as it was.
        /// </summary>
        public void UpdateIOTypeSelection(List<IOType> typeList, ref string csvTypes)
        {
            List<string> selected = new List<string>((csvTypes ?? "").Split(';'));
            checkedListBoxTypes.Items.Clear();
            if (typeList != null)
                foreach (IOType t in typeList)
                    checkedListBoxTypes.Items.Add(t.TypeCode, selected.Contains(t.TypeCode));

            if (ShowDialog() != DialogResult.OK)
                return;

            List<string> codes = new List<string>();
            foreach (object o in checkedListBoxTypes.CheckedItems)
                codes.Add((string)o);
            csvTypes = String.Join(";", codes.ToArray());
        }

        /// <summary>
        /// The first type of the list with this code, or null.
        /// </summary>
        public static IOType GetIOTypeFromString(List<IOType> typeList, string typeCode)
        {
            if (typeList == null)
                return null;
            return typeList.Find(t => t.TypeCode == typeCode);
        }

        private void InitializeComponent()
        {
            this.checkedListBoxTypes = new CheckedListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // checkedListBoxTypes
            // 
            this.checkedListBoxTypes.CheckOnClick = true;
            this.checkedListBoxTypes.Location = new Point(12, 12);
            this.checkedListBoxTypes.Name = "checkedListBoxTypes";
            this.checkedListBoxTypes.Size = new Size(220, 214);
            this.checkedListBoxTypes.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(76, 236);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(157, 236);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // frmSelectIOType
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(244, 271);
            this.Controls.Add(this.checkedListBoxTypes);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectIOType";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select I/O types";
            this.ResumeLayout(false);
        }
    }
}
