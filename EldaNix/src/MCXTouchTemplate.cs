/*
 * Writes semicolon-separated CSV files into a directory from the loaded data: Alarms, Menu,
 * Params, language, and one Lang_N file per checked language. Save first collects the active
 * menus. It then expands an IO menu into generated DI/DO/AI/AO submenus and their parameters, and
 * writes each file in turn. Menus that FindCommand resolves to a gateway command are written as
 * command parameters instead of menu rows. Each text exported by index is registered through
 * AssignLanguageStringIndex, so the language files must come last: each of their rows holds the
 * text of the Descriptions entry with the same index.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using LandeTec;

namespace EldaNix 
{              
    class MCXTouchTemplate : CommonTemplateGenerator
    {
        /// <summary>
        /// When true, alarm and parameter descriptions (and parameter text lists) are written
        /// inline in quotes instead of as language indexes; menus and command parameters still use
        /// indexes.
        /// </summary>
        public bool ExportSingleDescription = false;

        /// <summary>
        /// Ordered registry of objects whose texts go to the Lang_N files; an object's position
        /// here is the LanguageIndex written in the CSVs and its row number in every Lang_N file.
        /// It is only appended to, so indexes keep growing across repeated Save calls on the same
        /// instance.
        /// </summary>
        List<object> Descriptions = new List<object>();

        /// <summary>
        /// Returns the existing position of O, or appends it and returns the new position. For
        /// example, the first three distinct objects get 0, 1 and 2, and asking again for the first
        /// returns 0. Reuse depends on IndexOf finding the same object, so a freshly created
        /// wrapper always gets a new slot.
        /// </summary>
        protected int AssignLanguageStringIndex(object O)
        {
            int index = Descriptions.IndexOf(O);
            if (index < 0)
            {
                index = Descriptions.Count;
                Descriptions.Add(O);
            }
            return index;
        }

        /// <summary>
        /// Returns 1 when every file was written and -1 when any exception is thrown along the way.
        /// Files already written before the failure stay on disk.
        /// </summary>
        public int Save(EldaNixData data, string dirPath)
        {
            Int32 retValue = -1;
            // Forces '.' as the decimal separator for every number written below (for example the
            // Scale column). The culture stays changed on the calling thread after Save returns.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            Init(data);

            // The helper takes a file path, so a placeholder name inside dirPath is passed.
            Utils.EnsureFilePathExist(dirPath + "\\dummy.txt");

            CollectAllVar(false);

            // ML holds only the active menus; the generated IO submenus are appended to it later
            // so that they are exported with the others.
            List<MenuElement> ML = new List<MenuElement>();

            foreach (MenuElement M in mcxData.MenuList)
            {
                if (!isMenuActive(M)) continue;
                ML.Add(M);
            }

            List<Object> ObjectList = new List<Object>();

            foreach (MenuElement M in ML)
            {
                if (!isMenuActive(M)) continue;
                // An IO menu (matched by this variable name or by OutCodeID 124) gets generated
                // DI, DO, AI and AO submenus with one parameter per configured channel, unless it
                // already has submenus of its own.
                if (M.VariableName == "Menu_IOd" || M.OutCodeID == 124)
                {
                    if (MenuHaveSubMenu(M))
                        continue;

                    MenuElement NewMenu;

                    NewMenu = new MenuElement();
                    // Generated IDs are 10000 plus the number of items generated so far, so they
                    // stay unique across the four submenus and all their parameters. For example,
                    // the first IO menu yields submenus 10000 to 10003, and its first DI parameter
                    // gets 10004.
                    NewMenu.MenuID = 10000 + ObjectList.Count;
                    NewMenu.ParentID = M.MenuID;
                    NewMenu.Label = "DI";
                    NewMenu.Description = "Digital Input";
                    NewMenu.Enabled = true;
                    NewMenu.VariableName = "Menu_IOd_" + NewMenu.Label;
                    // The new menu has no per-language texts yet, so FixDescr fills one entry per
                    // language with the English description; the language export later indexes
                    // this list by language position.
                    FixDescr(ref NewMenu.LanguageDescriptionList, NewMenu.Description);
                    ObjectList.Add(NewMenu);
                    int DIMenuID = NewMenu.MenuID;

                    NewMenu = new MenuElement();
                    NewMenu.MenuID = 10000 + ObjectList.Count;
                    NewMenu.ParentID = M.MenuID;
                    NewMenu.Label = "DO";
                    NewMenu.Description = "Digital Output";
                    NewMenu.Enabled = true;
                    NewMenu.VariableName = "Menu_IOd_" + NewMenu.Label;
                    FixDescr(ref NewMenu.LanguageDescriptionList, NewMenu.Description);
                    ObjectList.Add(NewMenu);
                    int DOMenuID = NewMenu.MenuID;

                    NewMenu = new MenuElement();
                    NewMenu.MenuID = 10000 + ObjectList.Count;
                    NewMenu.ParentID = M.MenuID;
                    NewMenu.Label = "AI";
                    NewMenu.Description = "Analog Input";
                    NewMenu.Enabled = true;
                    NewMenu.VariableName = "Menu_IOd_" + NewMenu.Label;
                    FixDescr(ref NewMenu.LanguageDescriptionList, NewMenu.Description);
                    ObjectList.Add(NewMenu);
                    int AIMenuID = NewMenu.MenuID;

                    NewMenu = new MenuElement();
                    NewMenu.MenuID = 10000 + ObjectList.Count;
                    NewMenu.ParentID = M.MenuID;
                    NewMenu.Label = "AO";
                    NewMenu.Description = "Analog Output";
                    NewMenu.Enabled = true;
                    NewMenu.VariableName = "Menu_IOd_" + NewMenu.Label;
                    FixDescr(ref NewMenu.LanguageDescriptionList, NewMenu.Description);
                    ObjectList.Add(NewMenu);
                    int AOMenuID = NewMenu.MenuID;

                    int iCount;

                    Parameter NewParam;

                    // Labels and variable names count channels from 1, for example _IOVar_DI1,
                    // _IOVar_DI2.
                    iCount= 1;
                    foreach (DigitalIOConfig D in mcxData.DigitalInputInstance.DIConfigList)
                    {
                        NewParam = new Parameter();
                        NewParam.ParamID = 10000 + ObjectList.Count;
                        NewParam.ParentID = DIMenuID;
                        NewParam.Label = iCount.ToString();
                        NewParam.Description = Utils1.GetIODescr(mcxData.DigitalInputInstance.DIFunctionList, D.VariableName);
                        NewParam.Enabled = true;
                        NewParam.VariableName = "_IOVar_DI" + NewParam.Label;
                        NewParam.StatusVarSelected = true;
                        // All digital inputs share one register (BaseDIIndex + 1) and differ only
                        // by VarMask. VarMask is (iCount - 1) XOR 24, so the first channel gives
                        // 24 and the second gives 25.
                        NewParam.ModbusIndex = mcxData.BaseDIIndex + 1;
                        NewParam.VarMask = ((iCount - 1) ^ 24).ToString();
                        NewParam.VarType = "S1";
                        NewParam.RW = 1;
                        FixDescr(ref NewParam.LanguageDescriptionList, NewParam.Description);
                        ObjectList.Add(NewParam);
                        iCount++;
                    }

                    iCount = 1;
                    foreach (DigitalIOConfig D in mcxData.DigitalOutputInstance.DOConfigList)
                    {
                        NewParam = new Parameter();
                        NewParam.ParamID = 10000 + ObjectList.Count;
                        NewParam.ParentID = DOMenuID;
                        NewParam.Label = iCount.ToString();
                        NewParam.Description = Utils1.GetIODescr(mcxData.DigitalOutputInstance.DOFunctionList, D.VariableName);
                        NewParam.Enabled = true;
                        NewParam.VariableName = "_IOVar_DO" + NewParam.Label;
                        NewParam.StatusVarSelected = true;
                        // Like the inputs, all digital outputs share the register BaseDOIndex + 1
                        // and are told apart by the same XOR 24 mask.
                        NewParam.ModbusIndex = mcxData.BaseDOIndex + 1;
                        NewParam.VarMask = ((iCount - 1) ^ 24).ToString();
                        NewParam.VarType = "S1";
                        NewParam.RW = 1;
                        FixDescr(ref NewParam.LanguageDescriptionList, NewParam.Description);
                        ObjectList.Add(NewParam);
                        iCount++;
                    }

                    iCount = 1;

                    foreach (AnalogInputConfig AI in mcxData.AnalogInputInstance.AIConfigList)
                    {
                        NewParam = new Parameter();
                        NewParam.ParamID = 10000 + ObjectList.Count;
                        NewParam.ParentID = AIMenuID;
                        NewParam.Label = iCount.ToString();
                        NewParam.Description = Utils1.GetIODescr(mcxData.AnalogInputInstance.AIFunctionList, AI.VariableName);
                        NewParam.Enabled = true;
                        NewParam.VariableName = "_IOVar_AI" + NewParam.Label;
                        NewParam.StatusVarSelected = true;
                        // Analog inputs take their decimal count from the channel configuration,
                        // which also sets the Scale column later. Each channel gets its own
                        // register, BaseAIIndex + channel number.
                        NewParam.Decimals = (Byte)AI.DecimalNumber;
                        NewParam.VarType = "S16";
                        NewParam.ModbusIndex = mcxData.BaseAIIndex + iCount;
                        NewParam.RW = 1;
                        FixDescr(ref NewParam.LanguageDescriptionList, NewParam.Description);
                        ObjectList.Add(NewParam);
                        iCount++;
                    }

                    iCount = 1;

                    // Analog outputs get their own registers, BaseAOIndex + channel number, but
                    // keep the Parameter default for Decimals.
                    foreach (AnalogOutputConfig AI in mcxData.AnalogOutputInstance.AOConfigList)
                    {
                        NewParam = new Parameter();
                        NewParam.ParamID = 10000 + ObjectList.Count;
                        NewParam.ParentID = AOMenuID;
                        NewParam.Label = iCount.ToString();
                        NewParam.Description = Utils1.GetIODescr(mcxData.AnalogOutputInstance.AOFunctionList, AI.VariableName);
                        NewParam.Enabled = true;
                        NewParam.VariableName = "_IOVar_AO" + NewParam.Label;
                        NewParam.StatusVarSelected = true;
                        NewParam.VarType = "S16";
                        NewParam.ModbusIndex = mcxData.BaseAOIndex + iCount;
                        NewParam.RW = 1;
                        FixDescr(ref NewParam.LanguageDescriptionList, NewParam.Description);
                        ObjectList.Add(NewParam);
                        iCount++;
                    }

                }
            }
            // Moves the generated items into the lists that the Menu and Params export read. Menus
            // go to ML and parameters go to ParamList.
            foreach (Object O in ObjectList)
            {
                if (O is MenuElement)
                    ML.Add(O as MenuElement);
                else
                    if (O is Parameter)
                        ParamList.Add(O as Parameter);
            }

            // ObjectList is reused to collect the command parameters built from menus in the Menu
            // section; these are numbered from 11000.
            ObjectList = new List<Object>();

            //--------------------------- Alarms.csv --------------------------------
            try
            {
                using (StreamWriter sw = new StreamWriter(dirPath + @"\Alarms.csv", false, Encoding.UTF8))
                {
                    sw.WriteLine("AlarmName;Label;LanguageIndex;ModbusIndex;VarMask;AlarmRele;WarningRele;");
                    foreach (Alarm M in mcxData.AlarmList)
                    {
                        // Alarms whose dependence is not satisfied are left out of the file.
                        if (!UsefulFunctions.IsValidForDependence(mcxData, M.Dependence))
                            continue;

                        // ModbusIndex is stored 1-based and exported 0-based. Without packing, the
                        // second field is -1.
                        int iModbusIndex = M.ModbusIndex - 1;
                        string cModbusIndex = iModbusIndex.ToString() + ";-1";
                        if (mcxData.ExportAlarmsAsPackedArray)
                        {
                            int i = M.ModbusBit;
                            // Packed alarms combine register and bit into one bit number, with the
                            // bit XORed with 8. For example, ModbusIndex 3 and bit 5 give 2*16 +
                            // 13 = 45. In 32-bit mode this exports (45/16 & 0xFFFFFE) = 2 and
                            // (45%32) XOR 24 = 21, so the result is "2;21".
                            i = iModbusIndex * 16 + (i ^ 8);
                            if (mcxData.Use16bitAlarmRegisters)
                                cModbusIndex = iModbusIndex.ToString() + ";" + M.ModbusBit.ToString();
                            else
                                cModbusIndex = ((i / 16) & 0xFFFFFE).ToString() + ";" + (i % 32 ^ 24).ToString();
                        }

                        // In single-description mode the alarm is not registered in Descriptions,
                        // so it gets no rows in the Lang_N files.
                        if (ExportSingleDescription)
                            sw.WriteLine(M.VariableName + ";" + M.Label + ";\"" + M.Description + "\";" + cModbusIndex + ";" + (M.AlarmRele ? 1 : 0).ToString() + ";" + (M.WarningRele ? 1 : 0).ToString() + ";");
                        else
                            sw.WriteLine(M.VariableName + ";" + M.Label + ";" + AssignLanguageStringIndex(M).ToString() + ";" + cModbusIndex + ";" + (M.AlarmRele ? 1 : 0).ToString() + ";" + (M.WarningRele ? 1 : 0).ToString() + ";");
                    }
                }

                //------------------------ Menu file -------------------------
                using (StreamWriter sw = new StreamWriter(dirPath + @"\Menu.csv", false, Encoding.UTF8))
                {
                    sw.WriteLine("MenuID;Label;LanguageIndex;Level;ParentID;OutCodeID;");
                    foreach (MenuElement M in ML)
                    {
                        bool but;
                        but = M.OutCodeID > 0 && M.OutCodeID != 114;

                        // A menu counts as plain when it has no submenu and OutCodeID 0. Only a
                        // menu with a nonzero OutCodeID is tried as a gateway command.
                        but = MenuHaveSubMenu(M) == false && M.OutCodeID == 0;

                        bool bPar = false;

                        if (!but && (M.OutCodeID != 0))
                        {
                            string cCommandName = M.OutCodeRef;
                            int VarIndex;
                            int CommandValue;

                            // FindCommand may replace cCommandName with the name found by command
                            // ID. When it finds a command, the menu becomes a command parameter
                            // with range 0 to the command value and is left out of Menu.csv.
                            if (FindCommand(ref cCommandName, M.OutCodeID, out VarIndex, out CommandValue))
                            {
                                Parameter NewMenu = new Parameter();
                                NewMenu.ParamID = 11000 + ObjectList.Count;
                                NewMenu.ParentID = M.ParentID;
                                NewMenu.Label = M.Label;
                                NewMenu.Description = M.Description;
                                // The parameter shares the menu's own language list instead of
                                // copying it.
                                NewMenu.LanguageDescriptionList = M.LanguageDescriptionList;
                                NewMenu.Enabled = M.Enabled;
                                NewMenu.VariableName = cCommandName;
                                NewMenu.StatusVarSelected = true;
                                NewMenu.Level = LevelEnum.ConvertOldLevelToNew(M.Level, 0);
                                NewMenu.Min = "0";
                                NewMenu.Max = CommandValue.ToString();
                                NewMenu.DefaultValue = "0";
                                NewMenu.ModbusIndex = VarIndex;
                                ObjectList.Add(NewMenu);
                                bPar = true;
                            }
                        }
                        if (bPar == false)
                            sw.WriteLine(M.MenuID.ToString() + ";" + M.Label + ";" + AssignLanguageStringIndex(M).ToString() + ";" + LevelEnum.ConvertNewLevelToOld(M.Level) + ";" + M.ParentID.ToString() + ";" + M.OutCodeID.ToString() + ";");

                    }
                }

                using (StreamWriter sw = new StreamWriter(dirPath + @"\Params.csv", false, Encoding.UTF8))
                {
                    sw.WriteLine("ParamID;VariableName;Label;LanguageIndex;DefaultValue;Min;Max;Unit;Scale;Decimals;Level;LanguageTextIndex;ParentID;ModbusIndex;VarMask;VarType;Writable;IsCommand;");
                    foreach (Parameter M in ParamList)
                    {
                        // Zero means the parameter has no text list.
                        int iTextIndex = 0;

                        // A new TEnumString wrapper is registered each time, so a parameter's text
                        // list always gets a slot separate from the slot of its description.
                        if (!string.IsNullOrEmpty(M.TextValues))
                            iTextIndex = AssignLanguageStringIndex(new TEnumString(M));

                        sw.Write(M.ParamID.ToString() + ";" + M.VariableName + ";" + M.Label);

                        if (ExportSingleDescription)
                            sw.Write(";\"" + M.Description + "\"");
                        else
                            sw.Write(";" + AssignLanguageStringIndex(M).ToString());

                        // Scale is 10 to the power of minus Decimals; for example, 2 decimals give
                        // 0.01, written with '.' because of the culture set above.
                        sw.Write(";" + M.DefaultValue + ";" + M.Min + ";" + M.Max + ";" + M.Unit + ";" + Math.Pow(10, (double)(-M.Decimals)).ToString() + ";" + M.Decimals.ToString() + ";" + LevelEnum.ConvertNewLevelToOld(M.Level).ToString() + ";");

                        if (ExportSingleDescription)
                            sw.Write(iTextIndex == 0 ? "" : "\"" + M.TextValues.Replace(';', '|') + "\"");
                        else
                            sw.Write(iTextIndex);

                        // ModbusIndex is exported 0-based. An empty VarMask becomes -1, and
                        // Writable is "1" only when RW is 0; IsCommand is 0 for ordinary
                        // parameters.
                        sw.Write(";" + M.ParentID.ToString() + ";" + (M.ModbusIndex - 1).ToString() + ";" + (string.IsNullOrEmpty(M.VarMask) ? "-1" : M.VarMask) + ";" + M.VarType + ";" + (M.RW == 0 ? "1" : "0") + ";" + (0).ToString() + ";");

                        sw.WriteLine();
                    }

                    // Command parameters built from menus follow the ordinary ones. They always
                    // use a language index and are written with Scale 1, text index 0, Writable 1
                    // and IsCommand 1.
                    foreach (Parameter M in ObjectList)
                    {
                        int iTextIndex = 0;

                        sw.WriteLine(M.ParamID.ToString() + ";" + M.VariableName + ";" + M.Label + ";" + AssignLanguageStringIndex(M).ToString() + ";" + M.DefaultValue + ";" + M.Min + ";" + M.Max + ";" + M.Unit + ";1;" + M.Decimals.ToString() + ";" + LevelEnum.ConvertNewLevelToOld(M.Level).ToString() + ";" + iTextIndex.ToString() + ";" + M.ParentID.ToString() + ";" + (M.ModbusIndex - 1).ToString() + ";" + (string.IsNullOrEmpty(M.VarMask) ? "-1" : M.VarMask) + ";" + M.VarType + ";1;" + (1).ToString() + ";");
                    }
                }

                //--------------------------- Language.csv --------------------------------
                using (StreamWriter sw = new StreamWriter(dirPath + @"\language.csv", false, Encoding.UTF8))
                {
                    // Lang file numbers count checked languages only. For example, if languages 0
                    // and 2 are checked, language 2 goes to Lang_1.csv.
                    int LangFileNameCounter = 0;

                    sw.WriteLine("Code;Name;");

                    for (int iLanguageIndex = 0; iLanguageIndex < mcxData.LanguageList.Count; iLanguageIndex++)
                    {
                        LanguageElement L = mcxData.LanguageList[iLanguageIndex];
                        if (L.Checked)
                        {
                            sw.WriteLine(L.Code + ";" + L.Name + ";");
                            using (StreamWriter wrt = new StreamWriter(dirPath + @"\Lang_" + (LangFileNameCounter++).ToString() + ".csv", false, Encoding.UTF8))
                            {
                                // One row is written per Descriptions entry, in index order, so
                                // row i matches LanguageIndex i in the other CSVs. Texts are
                                // picked by list position iLanguageIndex, not by language code.
                                foreach (Object O in Descriptions)
                                {
                                    if (O is MenuElement)
                                    {
                                        wrt.WriteLine((O as MenuElement).LanguageDescriptionList[iLanguageIndex].Description);
                                        continue;
                                    }
                                    if (O is Alarm)
                                    {
                                        wrt.WriteLine((O as Alarm).LanguageDescriptionList[iLanguageIndex].Description);
                                        continue;
                                    }
                                    if (O is Parameter)
                                    {
                                        wrt.WriteLine((O as Parameter).LanguageDescriptionList[iLanguageIndex].Description);
                                        continue;
                                    }
                                    if (O is TEnumString)
                                    {
                                        TEnumString t = O as TEnumString;
                                        // If a parameter has no per-language text list, or the
                                        // list is too short, its default TextValues is used for
                                        // this language.
                                        if (t.param.LanguageTextValueList == null || t.param.LanguageTextValueList.Count <= iLanguageIndex)
                                            wrt.WriteLine(t.param.TextValues.Replace(';', '|'));
                                        else
                                            wrt.WriteLine((O as TEnumString).param.LanguageTextValueList[iLanguageIndex].Description.Replace(';', '|'));
                                        continue;
                                    }
                                    // Writes a blank row for any other object type, so the rows
                                    // stay aligned with the indexes.
                                    wrt.WriteLine("");
                                }
                            }
                        }
                    }
                }

                retValue = 1;
            }
            catch (Exception)
            {
                // Any exception during writing ends the export with -1.
                return -1;
            }

            return retValue;
        }

        /// <summary>
        /// Wraps a parameter so that its text list can take its own slot in Descriptions;
        /// registering the Parameter itself would return its description slot instead.
        /// </summary>
        class TEnumString
        {
            public Parameter param;
            public TEnumString(Parameter p)
            {
                param = p;
            }
        }

        /// <summary>
        /// Gateway commands are ';'-separated entries with at least four fields: ID, name, variable
        /// index and command value. A match by name wins; if there is none, a match by ID is used
        /// and its name is written back to cCommandName. For example, "7;Reset;350;1" gives
        /// VarIndex 350 and CommandValue 1. Fields that fail to parse come back as 0.
        /// </summary>
        bool FindCommand(ref string cCommandName, int iCommandID, out int VarIndex, out int CommandValue)
        {
            string[] C = null;

            foreach (string cCommand in mcxData.GatewayData.CommandList)
            {
                string[] cPara = cCommand.Split(';');

                if (cPara.Length < 4)
                    continue;

                if (cPara[1] != cCommandName) continue;

                C = cPara;
                break;
            }

            // Falls back to matching by command ID only when no entry had the given name.
            if (C == null)
            {
                string cCommandID = iCommandID.ToString();
                foreach (string cCommand in mcxData.GatewayData.CommandList)
                {
                    string[] cPara = cCommand.Split(';');

                    if (cPara.Length < 4)
                        continue;

                    if (cPara[0] != cCommandID) continue;
                    cCommandName = cPara[1];
                    C = cPara;
                    break;
                }
            }

            if (C!=null)
            {
                int.TryParse(C[2], out VarIndex);
                int.TryParse(C[3], out CommandValue);
                return true;
            }
            else
            {
                VarIndex = 0;
                CommandValue = 0;
                return false;
            }
        }
        /// <summary>
        /// Takes the list by ref so that a list created here for a null field is stored back into
        /// the caller's field. Missing entries are appended up to the language count, each with
        /// that language's code and DefaultDescr. Existing entries are kept, and longer lists are
        /// not trimmed.
        /// </summary>
        void FixDescr(ref List<LanguageDescription> LanguageDescriptionList, string DefaultDescr)
        {
            if (LanguageDescriptionList == null)
                LanguageDescriptionList = new List<LanguageDescription>();
            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                if (LanguageDescriptionList.Count <= i)
                {
                    LanguageDescription D = new LanguageDescription();
                    D.LanguageID = mcxData.LanguageList[i].Code;
                    D.Description = DefaultDescr;
                    LanguageDescriptionList.Add(D);
                }
            }
        }

        /// <summary>
        /// Delegates to the shared helper, which is given the current data.
        /// </summary>
        protected bool MenuHaveSubMenu(MenuElement m)
        {
            return UsefulFunctions.MenuHaveSubMenu(mcxData, m);
        }
    }
}
