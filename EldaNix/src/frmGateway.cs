using System;
using System.Windows.Forms;

namespace EldaNix
{
    /// <summary>
    /// Which gateway files the export writes, and the BACnet/LonWorks/eWON settings they use.
    /// </summary>
    public class frmGateway : TDialogForm
    {
        private CheckBox chkNetBiter, chkLonWorks, chkEWON, chkCanRs485, chkBACnet, chkBACnetEde, chkWeb, chkBacnetMulti, chkLonWorksMulti;
        private TextBox txtSerialNumberEDE, txtTypeOfConnection, txtBaudrate, txtSerialSettings, txtBacnetUnits, txtLonWorksUnits;
        private NumericUpDown numEWon;

        public frmGateway(GatewayConfig cfg) : base("Gateway")
        {
            chkNetBiter = AddCheck("NetBiter files", cfg.EnableNetBiterFileSaving);
            chkLonWorks = AddCheck("LonWorks files", cfg.EnableLonWorksFileSaving);
            chkEWON = AddCheck("eWON files", cfg.EnableEWONFileSaving);
            chkCanRs485 = AddCheck("CAN/RS485 files", cfg.EnableCanRs485FileSaving);
            chkBACnet = AddCheck("BACnet files", cfg.EnableBACnetFileSaving);
            chkBACnetEde = AddCheck("BACnet EDE files", cfg.EnableBACnetEdeFileSaving);
            chkWeb = AddCheck("Web files", cfg.EnableWebFileSaving);
            numEWon = AddNumber("eWON software", cfg.SWeWonSelection, int.MaxValue);
            txtSerialNumberEDE = AddText("BACnet EDE serial number", cfg.BacnetSerialNumberEDE);
            txtTypeOfConnection = AddText("BACnet connection", cfg.BacnetTypeOfConnection);
            txtBaudrate = AddText("BACnet baud rate", cfg.BacnetSerialBaudrate);
            txtSerialSettings = AddText("BACnet serial settings", cfg.BacnetSerialSettings);
            chkBacnetMulti = AddCheck("BACnet multi unit", cfg.BacnetEnableMultiUnit);
            txtBacnetUnits = AddText("BACnet units", cfg.BacnetUnitList);
            chkLonWorksMulti = AddCheck("LonWorks multi unit", cfg.LonWorksEnableMultiUnit);
            txtLonWorksUnits = AddText("LonWorks units", cfg.LonWorksUnitList);
        }

        public bool EnableNetBiterFileSaving { get { return chkNetBiter.Checked; } }
        public bool EnableLonWorksFileSaving { get { return chkLonWorks.Checked; } }
        public bool EnableEWONFileSaving { get { return chkEWON.Checked; } }
        public bool EnableCanRs485FileSaving { get { return chkCanRs485.Checked; } }
        public bool EnableBACnetFileSaving { get { return chkBACnet.Checked; } }
        public bool EnableBACnetEdeFileSaving { get { return chkBACnetEde.Checked; } }
        public bool EnableWebFileSaving { get { return chkWeb.Checked; } }
        public int SWeWonSelection { get { return (int)numEWon.Value; } }
        public string BacnetSerialNumberEDE { get { return txtSerialNumberEDE.Text; } }
        public string BacnetTypeOfConnection { get { return txtTypeOfConnection.Text; } }
        public string BacnetSerialBaudrate { get { return txtBaudrate.Text; } }
        public string BacnetSerialSettings { get { return txtSerialSettings.Text; } }
        public bool BacnetEnableMultiUnit { get { return chkBacnetMulti.Checked; } }
        public string BacnetUnitList { get { return txtBacnetUnits.Text; } }
        public bool LonWorksEnableMultiUnit { get { return chkLonWorksMulti.Checked; } }
        public string LonWorksUnitList { get { return txtLonWorksUnits.Text; } }
    }
}
