using LandeTec;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using VelneLin;
using System.IO.Compression;
using System.Web;
using Microsoft.CSharp.RuntimeBinder;

namespace EldaNix
{
    public partial class frmOne : System.Windows.Forms.Form
    {
        private void OEMToolPartialFrmOne_setDIConfigDependOnParam(bool initialFileLoad = false)
        {
            var funcList = UsefulFunctions.GetValidFunctionListForDI(mcxData);
            IOFunction notUseFunc = funcList.Find(func => func.FunctionID == 0);

            // remove not use function from the function list
            if (notUseFunc != null)
            {
                funcList.Remove(notUseFunc);
            }

            // The second orderby replaces the first as the primary key, so the first only breaks
            // ties; priority 0 is treated as int.MaxValue and sorts last, e.g. priorities 0,2,1
            // give 1,2,0.
            var sortedList = from element in funcList
                             orderby element.WizardPriority ascending
                             orderby (element.WizardPriority == 0 ? int.MaxValue : element.WizardPriority) ascending
                             select element;


            // set all digital pin to be "not used"
            foreach (DigitalIOConfig digitalIO in mcxData.DigitalInputInstance.DIConfigList)
            {
                // Assumes the function with ID 0 is present; if it is not, notUseFunc is null and
                // this throws.
                digitalIO.VariableName = notUseFunc.FunctionDefine;
            }

            // for all the pin with valid function, try to assigned to the preferred pin at first, 
            // if not, assign it to the first not used pin
            foreach (IOFunction iofunc in sortedList)
            {
                // WizardPreferredPin is 1-based: pin 1 maps to list index 0, and 0 or out-of-range
                // values skip straight to the first free pin.
                if (iofunc.WizardPreferredPin > 0 && iofunc.WizardPreferredPin <= mcxData.DigitalInputInstance.DIConfigList.Count)
                {
                    var digitalIO = mcxData.DigitalInputInstance.DIConfigList.ElementAt(iofunc.WizardPreferredPin - 1);
                    // An earlier, higher-priority function keeps a preferred pin it already took;
                    // this one then falls through to the first free pin.
                    if (digitalIO.VariableName == notUseFunc.FunctionDefine)
                    {
                        digitalIO.VariableName = iofunc.FunctionDefine;

                        // File open should not change the polarity
                        if (!initialFileLoad)
                        {
                            digitalIO.Polarity = (byte)iofunc.DefaultMin;
                        }
                        continue;
                    }
                }

                // When no pin is left free, the function is not assigned at all.
                var notUsedDigitalIO = mcxData.DigitalInputInstance.DIConfigList.Find(item => item.VariableName == notUseFunc.FunctionDefine);

                if (notUsedDigitalIO != null)
                {
                    notUsedDigitalIO.VariableName = iofunc.FunctionDefine;
                    // As in the preferred-pin path, file open should not change the polarity
                    if (!initialFileLoad)
                    {
                        notUsedDigitalIO.Polarity = (byte)iofunc.DefaultMin;
                    }
                }
            }
        }

        private bool OemToolPartialFrmOne_IsIOFuncSupportOnThePin(int PinIndex, string IOTypeAllowed,
               List<IOType> IOTypeList, IOCategoryEnum catEnum)
        {
            // PinIndex is passed by ref, so the checks below use the value as
            // GetDeviceSettingsFromPin leaves it.
            var selectedDevice = GetDeviceSettingsFromPin(catEnum, ref PinIndex);

            // A function with no IOType restriction is allowed on every pin, even one with no
            // device.
            if (IOTypeAllowed == null)
            {
                return true;
            }
            if (selectedDevice == null)
            {
                return false;
            }

            // parse the allowed IOType of the function list
            string[] allowedIOTypeStringList = IOTypeAllowed.Split(';');

            // check for all the allowed IOType one pin has
            // if one of the function's IOType is supported, then allow it to be displayed
            foreach (var allowedIOTypeString in allowedIOTypeStringList)
            {
                // Blank entries, such as one after a trailing ';', are skipped.
                if (!string.IsNullOrWhiteSpace(allowedIOTypeString))
                {
                    var iotype = frmSelectIOType.GetIOTypeFromString(IOTypeList, allowedIOTypeString);
                    if (selectedDevice.IsIOTypeSupported(catEnum, PinIndex, iotype))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static TNewWebVersionHelper NewVersionHelper = new TNewWebVersionHelper();

        public class MenuElementComparer : IComparer<MenuElement>
        {
            /// <summary>
            /// Orders ascending by MenuID; equal IDs compare as 0, so their relative order depends
            /// on the sort used.
            /// </summary>
            public int Compare(MenuElement x, MenuElement y)
            {
                if (x.MenuID > y.MenuID)
                    return 1;
                else if (x.MenuID == y.MenuID)
                    return 0;
                else
                    return -1;
            }
        }

    }
}
