/*
 * Checks and changes controller state through single-parameter reads and writes on
 * MykDll.Instance, addressed by the controller's addr as a byte. checkMainSwitch reads the main
 * switch parameter and, if it is on, asks the user whether to write it off; it returns SUCCEED,
 * USER_REQ_CANCEL or COM_TIMEOUT. readDeviceInfo reads a chain of fixed parameter indexes, each
 * read only after the previous one succeeded, and stores the application id and software version
 * on the passed controller.
 */
using EldaNix.OEMTool.Models;
using EldaNix.OEMTool.Utilities;
using System;
using System.Windows.Forms;

namespace EldaNix.OEMTool.Com
{
    class CommUtilites
    {
        public static ERROR_CODE checkMainSwitch(controllerInfoWithAddr iCtrlInfo, Parameter iMainSwitchParam, string titleText)
        {
            // Starts as COM_TIMEOUT, so a failed read, or a failed write after the user agreed,
            // returns this code.
            ERROR_CODE retCode = ERROR_CODE.COM_TIMEOUT;
            uint currMSval = 0;
            // No main switch parameter means there is nothing to check, so the device is not read.
            if (iMainSwitchParam == null)
                return ERROR_CODE.SUCCEED;
            // The address read is one below ModbusIndex, e.g. index 100 reads 99; Convert.ToByte
            // throws OverflowException for an addr outside 0 to 255.
            bool result = MykDll.Instance.ReadParam(Convert.ToByte(iCtrlInfo.addr),
                                                    (ushort)(iMainSwitchParam.ModbusIndex - 1),
                                                    ref currMSval);
            if (result)
            {
                // Only the exact value 1 counts as on; 0 or any other value lets the caller
                // continue.
                if (currMSval == 0x01)
                {
                    DialogResult dRes = MessageBox.Show("Main switch is ON. Main switch must be OFF to be able to continue. Do you want to set it off?", titleText, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (dRes == DialogResult.OK)
                    {
                        result = MykDll.Instance.WriteParam(Convert.ToByte(iCtrlInfo.addr),
                                                            (ushort)(iMainSwitchParam.ModbusIndex - 1),
                                                            0);
                        if (result)
                        {
                            retCode = ERROR_CODE.SUCCEED;
                        }
                    }
                    else
                    {
                        retCode = ERROR_CODE.USER_REQ_CANCEL;
                    }
                }
                else
                {
                    retCode = ERROR_CODE.SUCCEED;
                }
            }
            return retCode;
        }

        /// <summary>
        /// Fills controller in place; a null controller returns FAILED without any read.
        /// </summary>
        public static ERROR_CODE readDeviceInfo(ref controllerInfoWithAddr controller)
        {
            ERROR_CODE retCode = ERROR_CODE.FAILED;
            if (controller != null)
            {
                string codenumber;
                char productvar;
                // Reused as the output of every read, so each value must be taken before the next
                // read overwrites it.
                uint temp = 0;

                bool result = MykDll.Instance.ReadParam(Convert.ToByte(controller.addr),
                    5001, // appUId
                    ref temp);

                if (result)
                {
                    controller.appId = temp.ToString();
                    result = MykDll.Instance.ReadParam(Convert.ToByte(controller.addr),
                    2002, // software version
                    ref temp);
                }
                if (result)
                {
                    controller.softwareVersion = UtilityConverter.convertVersion2String((int)temp);

                    result = MykDll.Instance.ReadParam(Convert.ToByte(controller.addr),
                            5012, // OEM reference 1
                            ref temp);
                    // The result is SUCCEED once appId and softwareVersion are set; the later
                    // reads do not change it.
                    retCode = ERROR_CODE.SUCCEED;
                }

                if (result)
                {
                    // Pads to four digits, e.g. 42 gives "0042".
                    codenumber = temp.ToString("D4");
                    result = MykDll.Instance.ReadParam(Convert.ToByte(controller.addr),
                            5013,
                            ref temp);
                }

                if (result)
                {
                    // Convert.ToChar throws OverflowException for a value above 0xFFFF, and that
                    // exception leaves this method.
                    productvar = Convert.ToChar(temp);
                    result = MykDll.Instance.ReadParam(Convert.ToByte(controller.addr),
                        5014,
                        ref temp);
                }
            }
            return retCode;
        }
    }
}
