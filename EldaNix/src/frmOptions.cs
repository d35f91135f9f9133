using System;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Name of the batch file that compiles the generated sources (in the compile folder).
    /// </summary>
    public class frmOptions : TDialogForm
    {
        private TextBox txtBatchFile;

        public frmOptions(string batchFile) : base("Options")
        {
            txtBatchFile = AddText("Compile batch file", batchFile);
        }

        public string CompileBatchFileName { get { return txtBatchFile.Text; } }
    }
}
