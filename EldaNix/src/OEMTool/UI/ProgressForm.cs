/*
 * Shows a progress window that disables its owner form while active and cancels a caller-supplied
 * CancellationTokenSource from its Cancel button. Callers set the 0–100 range with
 * ProgressForm_init, then call ProgressForm_SetStyle for each phase to set the texts, the mode and
 * how much of the bar the phase may fill. ProgressChanged may run on a worker thread; it hands the
 * update to the captured context and, in AUTO mode, advances the bar from the value recorded when
 * the phase began.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace EldaNix.OEMTool.UI
{
    public class ProgressForm : Form
    {
        public delegate void UpdateProgress(int iProgress);

        private readonly Form _Owner;

        /// <summary>
        /// The form must therefore be constructed on the UI thread, since ProgressChanged sends
        /// every update through this context.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current; // create this in the thread in which the progress UI control was created, e.g.in ctor
        public CancellationTokenSource _cts;
        private int _currentMax;
        private int _currentMaxPercent;
        private int _LastProcent;
        private PROGRESS_UPDATE_MODE _mode;
        private string _rootText;
        public ProgressBar progressBar;
        private Button buttonCancel;
        private Label labelProgress;
        private System.Timers.Timer timer = new System.Timers.Timer();
        private IContainer components = null;

        public ProgressForm(Form iOwner, ref CancellationTokenSource cts)
        {
            InitializeComponent();
            _Owner = iOwner;
            _cts = cts;
            Icon = ResourceOEMTool.favicon;
        }

        public void ProgressForm_init()
        {
            ProgressForm_SetMinMax(0, 100);
            progressBar.Value = 0;
        }

        private void setProgressBarValue(int iValue)
        {
            // Values above Maximum are silently ignored rather than clamped.
            if (iValue <= progressBar.Maximum)
            {
                progressBar.Value = iValue;
            }
        }

        public void ProgressForm_SetProgress(int iValue)
        {
            setProgressBarValue(iValue);
        }

        public void ProgressForm_SetStyle(string iTitleText, string iRootText, PROGRESS_UPDATE_MODE mode, int iMaxPercent, int iMax)
        {
            _mode = mode;
            _rootText = iRootText;
            Text = iTitleText;
            _currentMaxPercent = iMaxPercent;
            _currentMax = iMax;
            // The current bar position becomes the phase baseline, so AUTO updates add to earlier
            // phases instead of restarting from zero.
            _LastProcent = progressBar.Value;

            labelProgress.Text = _rootText;
            Refresh();
        }

        public void ProgressChanged(object sender, int iProgress)
        {
            // Send blocks the reporting thread until the UI thread has applied the update.
            synchronizationContext.Send(
                new SendOrPostCallback(
                    delegate (object state)
                    {
                        if (_mode == PROGRESS_UPDATE_MODE.AUTO)
                        {
                            int step = _LastProcent + ProgressForm_CalcProcent(iProgress);
                            if (step <= progressBar.Maximum)
                            {
                                progressBar.Value = step;
                            }

                            // The label shows iProgress + 1, treating iProgress as a zero-based
                            // item index.
                            ProgressForm_UpdateStatusText(iProgress + 1);
                        }
                    }
                ), null);
        }

        private int ProgressForm_CalcProcent(int iProgress)
        {
            // Integer division truncates at each step: with _currentMax 40, _currentMaxPercent 50
            // and iProgress 10, 1000/40 gives 25, then 25*50/100 gives 12. A _currentMax of zero
            // throws.
            int procent = ((iProgress * 100 / _currentMax) * _currentMaxPercent) / 100;
            return procent;
        }

        private void ProgressForm_Activated(object sender, EventArgs e)
        {
            if (_Owner != null)
            {
                // The owner is blocked only while this form is active; Deactivate and FormClosed
                // enable it again.
                _Owner.Enabled = false;
            }
        }

        private void ProgressForm_Deactivate(object sender, EventArgs e)
        {
            if (_Owner != null)
            {
                _Owner.Enabled = true;
            }
        }

        private void ProgressForm_SetMinMax(int iMin, int iMax)
        {
            progressBar.Minimum = iMin;
            progressBar.Maximum = iMax;
            progressBar.Step = iMax;
        }

        private void ProgressForm_UpdateStatusText(int iValue)
        {
            labelProgress.Text = _rootText + string.Format("  {0} / {1}", iValue, _currentMax);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (_cts != null)
            {
                // This only signals the token; the work stops only where it checks it.
                _cts.Cancel();
            }
        }

        private void ProgressForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_Owner != null)
            {
                _Owner.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            progressBar = new ProgressBar();
            buttonCancel = new Button();
            labelProgress = new Label();
            SuspendLayout();
            // 
            // progressBar
            // 
            progressBar.Location = new System.Drawing.Point(4, 39);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(382, 23);
            progressBar.Step = 100;
            progressBar.TabIndex = 0;
            // 
            // buttonCancel
            // 
            buttonCancel.Location = new System.Drawing.Point(141, 78);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(90, 37);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // labelProgress
            // 
            labelProgress.AutoSize = true;
            labelProgress.Location = new System.Drawing.Point(4, 16);
            labelProgress.Name = "labelProgress";
            labelProgress.Size = new System.Drawing.Size(48, 13);
            labelProgress.TabIndex = 2;
            labelProgress.Text = "Progress";
            // 
            // ProgressForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(392, 127);
            ControlBox = false;
            Controls.Add(labelProgress);
            Controls.Add(buttonCancel);
            Controls.Add(progressBar);
            Name = "ProgressForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Progress";
            Activated += ProgressForm_Activated;
            Deactivate += ProgressForm_Deactivate;
            FormClosed += ProgressForm_FormClosed;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
