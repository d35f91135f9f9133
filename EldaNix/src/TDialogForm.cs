using System;
using System.Drawing;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Base of the small editing dialogs: a column of labelled fields above OK and Cancel.
    /// </summary>
    public class TDialogForm : Form
    {
        /// <summary>
        /// Two columns, filled in pairs by AddField: labels in column 0 and controls in column 1.
        /// </summary>
        private TableLayoutPanel Fields = new TableLayoutPanel();

        public TDialogForm(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The dialog sizes itself to its fields, and with the fixed border it cannot be
            // resized.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Fields.ColumnCount = 2;
            Fields.AutoSize = true;
            Fields.Dock = DockStyle.Fill;
            Fields.Padding = new Padding(8);
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Dock = DockStyle.Bottom;
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Button btnOk = new Button();
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            // In a right-to-left flow the first control added sits at the right, so Cancel ends up
            // right of OK.
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);
            // Fields is added first, so the bottom-docked buttons take their strip before Fill
            // takes the rest.
            Controls.Add(Fields);
            Controls.Add(buttons);
            // Enter presses OK and Esc presses Cancel, and each button's DialogResult closes the
            // form.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        protected T AddField<T>(string label, T ctrl) where T : Control
        {
            System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
            lbl.Text = label;
            lbl.AutoSize = true;
            lbl.Anchor = AnchorStyles.Left;
            // Only text and combo boxes get the fixed 300-pixel width; other controls keep their
            // own size.
            if (ctrl is TextBoxBase || ctrl is ComboBox) ctrl.Width = 300;
            Fields.Controls.Add(lbl);
            Fields.Controls.Add(ctrl);
            return ctrl;
        }

        protected TextBox AddText(string label, string value)
        {
            TextBox txt = new TextBox();
            txt.Text = value;
            return AddField(label, txt);
        }

        protected CheckBox AddCheck(string label, bool value)
        {
            CheckBox chk = new CheckBox();
            chk.Checked = value;
            return AddField(label, chk);
        }

        protected NumericUpDown AddNumber(string label, decimal value, decimal max)
        {
            NumericUpDown num = new NumericUpDown();
            num.Maximum = max;
            // Maximum is set first, and the value is clamped to 0..max, because NumericUpDown
            // throws when Value is outside Minimum..Maximum.
            num.Value = Math.Min(Math.Max(value, 0), max);
            return AddField(label, num);
        }
    }
}
