/*
 * Dialog that either uploads a controller's parameters into the main form or, in CONNECTING mode,
 * copies the current settings to a controller. The list of node addresses comes from MykDll. A
 * static node-list event calls back into this form, and the form marshals each callback onto the
 * UI thread. An upload runs in stages. First it reads the application id and software version.
 * Next it finds and loads the matching package. Then it reads every generated parameter and hands
 * the result to the main form. A ProgressForm shows each stage through a static progress event.
 */
using EldaNix.OEMTool.Com;
using EldaNix.OEMTool.Models;
using EldaNix.OEMTool.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EldaNix.OEMTool.UI
{
    public class OemToolUpload : Form
    {
        /// <summary>
        /// Static, so it is shared by all instances. A new source is made for each upload and
        /// passed by ref to the progress form.
        /// </summary>
        static private CancellationTokenSource cts;

        /// <summary>
        /// Captured in the constructor so that NodeListChanged can run its control updates on the
        /// thread that built the form.
        /// </summary>
        SynchronizationContext synchronizationContext;
        /// <summary>
        /// Progress percentage reached at the end of each upload stage. Each value is cast to int
        /// for ProgressForm_SetStyle and ProgressForm_SetProgress.
        /// </summary>
        private enum UPLOAD_PROCENT
        {
            LOAD_DEF= 30,
	        READ	= 70,
	        LOAD_DATA= 100,
        };

        frmOemToolExtras _frmOemToolExtras;
        /// <summary>
        /// The delegate instance is kept so that the same object can later be removed from MykDll's
        /// static event.
        /// </summary>
        NodeListChangedHandler _nodeListChanged;
        
        public OEMToolOnline.OnlineMode _onlineMode;

        private Button buttonUpload;
        private Button buttonCancel;
        private GroupBox groupBoxPreferenceAdvance;
        private Label label2;
        private ComboBox comboBoxValidNodes;
        private Button buttonConnecting;

        /// <summary>
        /// False until an upload has loaded its data or a copy to the controller has succeeded.
        /// </summary>
        public bool _IsOperationSuccess = false;

        /// <summary>
        /// Node address taken from the combo text by the last upload or successful copy.
        /// </summary>
        public int _addrConnected = 0;

        private Object _LockUpdateDeviceList = new object();

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ReportProgress forwards each value to this event, and an upload subscribes its progress
        /// form only for the duration of that upload.
        /// </summary>
        static private event ProgressInfoChangedHandler _ProgressInfoChangedNotifyList;


		public OemToolUpload( frmOemToolExtras ifrmOemToolExtras, OEMToolOnline.OnlineMode  onlineMode)
        {
            InitializeComponent();
            this.Icon = ResourceOEMTool.favicon;
            synchronizationContext = SynchronizationContext.Current;
            
            // The node list is filled before the form subscribes to changes, so the combo is
            // already populated when the mode is chosen below.
            OemToolUpload_RefreshValidNodes();

            //Register for notification
            _nodeListChanged = new NodeListChangedHandler(this.NodeListChanged);
			_frmOemToolExtras = ifrmOemToolExtras;
            MykDll._nodeListChangeNotifyList -= _nodeListChanged;
            MykDll._nodeListChangeNotifyList += _nodeListChanged;
            _onlineMode = onlineMode;

            if (_onlineMode == OEMToolOnline.OnlineMode.CONNECTING)
            {
                buttonUpload.Visible = false;
                buttonConnecting.Visible = true;
                this.Text ="CONNECTING";               
            }
            else
            {
                buttonUpload.Visible = true;
                buttonConnecting.Visible = false;
                this.Text = "UPLOAD";
                // With exactly one node listed, the constructor triggers the Upload button's click
                // through PerformClick.
                if(comboBoxValidNodes.Items.Count == 1)
                { 
                    this.buttonUpload.PerformClick(); 
                }
            }
		}

        /// <summary>
        /// Send blocks the raising thread until the combo has been rebuilt and the Upload button
        /// state has been updated.
        /// </summary>
        public  void NodeListChanged(Object sender, EventArgs e)
        {
            synchronizationContext.Send(new SendOrPostCallback(delegate (object state)
            {
                LoadcomboBoxValidNodes();
                checkEnablingUploadButton();
            }), null);
        }

        /// <summary>
        /// Enables Upload only while a node is selected.
        /// </summary>
        private void checkEnablingUploadButton()
        {
            lock( _LockUpdateDeviceList )
            {
                if ((comboBoxValidNodes.SelectedIndex != -1) && (comboBoxValidNodes.Items.Count > 0) )
                {
                    buttonUpload.Enabled = true;
                }
                else
                {
                    buttonUpload.Enabled = false;
                }             
            }
         }
        /// <summary>
        /// Rebuilds the combo from MykDll's current list. Clearing it drops the selection, so every
        /// rebuild selects the first node again, or -1 when the list is empty. Items are ints, and
        /// the Upload and Connecting handlers later parse the combo Text back with Convert.ToInt16.
        /// For a list of 3 and 7 the combo shows 3 selected, and the text "3" yields address 3.
        /// </summary>
        private void LoadcomboBoxValidNodes()
        {
            lock (_LockUpdateDeviceList)
            {
                List<int> temp_list = MykDll.Instance.getList();
               
                comboBoxValidNodes.Items.Clear();
                foreach( int iAddress in temp_list.ToList())
                {
                    comboBoxValidNodes.Items.Add(iAddress);
                }

                if (temp_list.Count > 0)
                {
                    comboBoxValidNodes.SelectedIndex = 0;
                }
                else
                {
                    comboBoxValidNodes.SelectedIndex = -1;
                }                
            }
        }

     
        /// <summary>
        /// Invoked through Progress&lt;int&gt;, which was created on the UI thread and so posts its
        /// callbacks to that thread's context.
        /// </summary>
        private void ReportProgress(int value)
        {
            _ProgressInfoChangedNotifyList?.Invoke(this, value);
        }

        private async void buttonUpload_Click(object sender, EventArgs e)
        {
            await OemToolUpload_Upload();
        }

        /// <summary>
        /// Stage results pass through res: each stage runs only if the stage before left res at
        /// SUCCEED. errText collects the library's last error, or the package details, for the
        /// final message.
        /// </summary>
        private async Task OemToolUpload_Upload()
        {
            ERROR_CODE res = ERROR_CODE.SUCCEED;
            ComPackage data2Read = new ComPackage();
            Progress<int> progressIndicator = new Progress<int>(ReportProgress);
            string errText = "";

            // Without a selected node nothing is read, and res becomes INVALID_ADDRESS for the
            // message below.
            if ( comboBoxValidNodes.SelectedIndex != -1) // Has selectate a device
            { 

                data2Read._controllerInfo.addr = Convert.ToInt16(comboBoxValidNodes.Text);
                _addrConnected = data2Read._controllerInfo.addr;

                cts = new CancellationTokenSource();
                ProgressForm pgForm = new ProgressForm(this, ref cts);
                // Start process here
                pgForm.ProgressForm_init();


                FormUtilities.CenterForm(this, pgForm);

                pgForm.ProgressForm_SetStyle("Uploading data from controller", "Loading controller file", PROGRESS_UPDATE_MODE.MANUAL, (int)UPLOAD_PROCENT.LOAD_DEF, 0);

                pgForm.Show();
                pgForm.ProgressForm_SetProgress((int)UPLOAD_PROCENT.LOAD_DEF);
                ProgressInfoChangedHandler ProgressInfoEvent = new ProgressInfoChangedHandler(pgForm.ProgressChanged);
                _ProgressInfoChangedNotifyList += ProgressInfoEvent;

                // The order matters: OemToolUpload_checkCtrlAndLoadMcxFile reads the application
                // id at index 0 and the software version at index 1.
                comDataRec uintX = new comDataRec(OEMToolModbusAddr._appIdAddrModIndex, "", 0);
                data2Read._data.Add(uintX);
          
                uintX = new comDataRec(OEMToolModbusAddr._swVerAddrModIndex, "", 0);
                data2Read._data.Add(uintX);

                try
                {
                    data2Read = await MykDll.Instance.ReadParameters(cts.Token, progressIndicator, data2Read);
                    res = ComPackage.convertResponseRes2ErrorCod( data2Read._result);
                    if (res != ERROR_CODE.SUCCEED)
                    {
                        errText = data2Read._lastError;
                    }
                }
                catch (OperationCanceledException)
                {
                    res = ERROR_CODE.FAILED;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    res = ERROR_CODE.FAILED;
                }                

                // check the configuration is valid down load data
                if (res == ERROR_CODE.SUCCEED)
                {
                    // Can change res, for example to CANNOT_FIND_CTRL_FILE, and can set errText.
                    OemToolUpload_checkCtrlAndLoadMcxFile(ref res, data2Read, ref errText);
                }

                if (res == ERROR_CODE.SUCCEED)
                {
                    // read parameter data now.
                    data2Read._data.Clear();
                    try
                    {
                        // Generate data to read from micromaster
                        List<Parameter> tobereadList = ParameterListGenerator.GenerateParameterList(_frmOemToolExtras._mainForm.mcxData);

                        foreach (Parameter param in tobereadList)
                        {
                            // Each record carries the parameter's Modbus index, its variable type
                            // and its current value as a double.
                            double dvalue = UtilityParam.getIntValueFromParameter(param);
                           
                            comDataRec varrec = new comDataRec(param.ModbusIndex, param.VarType, dvalue);
                            data2Read._data.Add(varrec );
                        }

                        // AUTO mode, with the record count as the total, lets the progress form
                        // advance on the values reported through progressIndicator.
                        pgForm.ProgressForm_SetStyle("Uploading data from controller", "Read parameter: ", PROGRESS_UPDATE_MODE.AUTO, (int)UPLOAD_PROCENT.READ, data2Read._data.Count);

                        data2Read = await MykDll.Instance.ReadParameters(cts.Token, progressIndicator, data2Read);
                        cts = null;
                        res = ComPackage.convertResponseRes2ErrorCod(data2Read._result);
                        if (res != ERROR_CODE.SUCCEED)
                        {
                            errText = data2Read._lastError;
                        }
                    }
                    catch (OperationCanceledException)
                        {
                            res = ERROR_CODE.FAILED;
                        }
                    catch (Exception ex)
                        {
                            Console.WriteLine(ex);
                            res = ERROR_CODE.FAILED;
                        }

                         // The last stage is shown whatever the read returned.
                         pgForm.ProgressForm_SetStyle("Uploading data from controller", "Loading data", PROGRESS_UPDATE_MODE.MANUAL, (int)UPLOAD_PROCENT.LOAD_DATA, 0);

					     pgForm.ProgressForm_SetProgress((int)UPLOAD_PROCENT.LOAD_DATA);
                        

                        // Update value on screen - if there is any data returned from Com function
                        if (data2Read != null)
                        {
                            // The main form is updated, and success recorded, only when the full
                            // read succeeded.
                            if (res == ERROR_CODE.SUCCEED)
                            {
                                _frmOemToolExtras.loadTheBackupFile(data2Read,  _frmOemToolExtras._mainForm.mcxData);
                                _IsOperationSuccess = true;
                            }
                        }
                } // End read data from controller 


                // Unsubscribing before the progress form is disposed leaves the static event
                // without a reference to it.
                if (_ProgressInfoChangedNotifyList != null) _ProgressInfoChangedNotifyList -= ProgressInfoEvent;
                pgForm.Close();
                pgForm.Dispose();
                pgForm = null;

                // Once a node was selected, the dialog closes whatever the outcome, and the
                // message is shown afterwards.
                this.Close();
            }
            else
            {
                res = ERROR_CODE.INVALID_ADDRESS;
            }
       
            // Every result except USER_REQ_CANCEL produces a message, including INVALID_ADDRESS.
            if (res != ERROR_CODE.USER_REQ_CANCEL)
            {
                _frmOemToolExtras.ShowMessage(this, res, "Uploading data from controller is done.", errText);
            }

        }

        /// <summary>
        /// The part number is the text of the first value, and the version comes from converting
        /// the second value to int. When no package matches, res becomes CANNOT_FIND_CTRL_FILE and
        /// errText reads " for:P1 Version: V" for part P1 and version V. Otherwise the package's
        /// own check decides res, and only on SUCCEED is the package made the current project with
        /// a null path and its mcx file loaded.
        /// </summary>
        private void OemToolUpload_checkCtrlAndLoadMcxFile(ref ERROR_CODE res, ComPackage data2Read,  ref string errText)
        {
            string partNumber =  data2Read._data[0]._value.ToString();

            string Version = UtilityConverter.convertVersion2String( (int)data2Read._data[1]._value);
            Package package = _frmOemToolExtras._packagesList.findPackage("", partNumber, Version);
            if (package == null)
            {
                res = ERROR_CODE.CANNOT_FIND_CTRL_FILE;
                errText = " for:" + partNumber + " Version: " + Version;
                return;
            }
            else
            {
                res = package.isPackageInfoCorrect();
                if (res == ERROR_CODE.SUCCEED)
                { 
                    // set the null path to save as a new Project.
                    _frmOemToolExtras.SetCurProjectData(package, "New Project", null);
                    _frmOemToolExtras.loadTheMcxFile(package);
                }
            }
        }

  
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            OemToolUpload_RefreshValidNodes();
        }

        /// <summary>
        /// Loads the list while the bus is open, and makes one more attempt only if the first
        /// attempt left the combo empty.
        /// </summary>
        private void OemToolUpload_RefreshValidNodes()
        {
            if (MykDll.Instance.IsOpened())
            {
                LoadcomboBoxValidNodes();
            }
            if (comboBoxValidNodes.Items.Count == 0)
            {
                if (MykDll.Instance.IsOpened())
                {
                    LoadcomboBoxValidNodes();
                }
            }
        }

        /// <summary>
        /// Removes the node-list subscription before closing.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (_nodeListChanged != null)
            {
                MykDll._nodeListChangeNotifyList -= _nodeListChanged;
                this.Close();
            }
        }

        private async void buttonConnecting_Click(object sender, EventArgs e)
        {
            await OemToolUpload_Connecting();
        }

        /// <summary>
        /// nAddress stays -1 when no node is selected. After the user confirms, the copy is
        /// awaited. On success the address is recorded and the dialog closes; on failure it stays
        /// open with _IsOperationSuccess false. Declining the prompt changes nothing.
        /// </summary>
        private async Task OemToolUpload_Connecting()
        {
            ComPackage data2Read = new ComPackage();
            Progress<int> progressIndicator = new Progress<int>(ReportProgress);

            int nAddress = -1;
            if (comboBoxValidNodes.SelectedIndex != -1) // Has selectate a device
            {
                nAddress = Convert.ToInt16(comboBoxValidNodes.Text);
            }
            
            DialogResult ret = MessageBox.Show("Do want want to copy your current settings to controller", "CONNECTING", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (ret == DialogResult.OK)
            {
                bool result = await _frmOemToolExtras.frmOemToolExtras_Copy2Ctrl(nAddress);
                if (result == true)
                {
                    _addrConnected = Convert.ToInt16(comboBoxValidNodes.Text);

                    _IsOperationSuccess = true;
                    this.Close();
                }
                else // fail
                {
                    _IsOperationSuccess = false;
                }
            }
        }

        // However the dialog closes, the static node-list event no longer calls into it.
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            MykDll._nodeListChangeNotifyList -= _nodeListChanged;
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Upload and Connecting buttons sit in almost the same place, and the constructor
        /// makes only one of them visible. The node combo is created disabled, and ControlBox is
        /// false, so the window has no title-bar close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonUpload = new Button();
            this.buttonCancel = new Button();
            this.groupBoxPreferenceAdvance = new GroupBox();
            this.label2 = new Label();
            this.comboBoxValidNodes = new ComboBox();
            this.buttonConnecting = new Button();
            this.groupBoxPreferenceAdvance.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonUpload
            // 
            this.buttonUpload.Location = new Point(280, 19);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new Size(95, 42);
            this.buttonUpload.TabIndex = 56;
            this.buttonUpload.Text = "Upload";
            this.buttonUpload.UseVisualStyleBackColor = true;
            this.buttonUpload.Click += new EventHandler(this.buttonUpload_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(165, 140);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(95, 42);
            this.buttonCancel.TabIndex = 55;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxPreferenceAdvance
            // 
            this.groupBoxPreferenceAdvance.Controls.Add(this.buttonUpload);
            this.groupBoxPreferenceAdvance.Controls.Add(this.label2);
            this.groupBoxPreferenceAdvance.Controls.Add(this.buttonConnecting);
            this.groupBoxPreferenceAdvance.Controls.Add(this.comboBoxValidNodes);
            this.groupBoxPreferenceAdvance.Location = new Point(11, 21);
            this.groupBoxPreferenceAdvance.Name = "groupBoxPreferenceAdvance";
            this.groupBoxPreferenceAdvance.Size = new Size(402, 75);
            this.groupBoxPreferenceAdvance.TabIndex = 54;
            this.groupBoxPreferenceAdvance.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 19);
            this.label2.Name = "label2";
            this.label2.Size = new Size(82, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Device Address";
            // 
            // comboBoxValidNodes
            // 
            this.comboBoxValidNodes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxValidNodes.Enabled = false;
            this.comboBoxValidNodes.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxValidNodes.FormattingEnabled = true;
            this.comboBoxValidNodes.Location = new Point(12, 35);
            this.comboBoxValidNodes.Name = "comboBoxValidNodes";
            this.comboBoxValidNodes.Size = new Size(121, 23);
            this.comboBoxValidNodes.TabIndex = 2;
            // 
            // buttonConnecting
            // 
            this.buttonConnecting.Location = new Point(281, 20);
            this.buttonConnecting.Name = "buttonConnecting";
            this.buttonConnecting.Size = new Size(95, 42);
            this.buttonConnecting.TabIndex = 57;
            this.buttonConnecting.Text = "Connecting...";
            this.buttonConnecting.UseVisualStyleBackColor = true;
            this.buttonConnecting.Click += new EventHandler(this.buttonConnecting_Click);
            // 
            // OemToolUpload
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(426, 232);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxPreferenceAdvance);
            this.Name = "OemToolUpload";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Upload";
            this.groupBoxPreferenceAdvance.ResumeLayout(false);
            this.groupBoxPreferenceAdvance.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
