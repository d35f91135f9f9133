/*
 * Upgrades a loaded EldaNixData project in place so that older project data matches the layout
 * used by the rest of the program. For projects below version 3.00, status variables and their
 * groups are moved into the ordinary menu and parameter lists under a new disabled menu, and
 * read/write and level values are remapped. It then fills in default analog input and output type
 * lists, makes sure an EXV output type exists, and adds default measurement units and string
 * variable names, resolving type details against reference tables built by InitializeIOTypeList.
 * Program.EnableSaveAfterConversion is the shared result flag: it is cleared at the start and set
 * only when a version or level conversion actually changed the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EldaNix
{
    /// <summary>
    /// Holds only static helpers. CheckAndConvertMcxDataToV3 is the entry point and calls the other
    /// methods.
    /// </summary>
    class ConvertFromOlderFormat
    {
        /// <summary>
        /// Mutates mcxData directly and returns nothing. Callers read
        /// Program.EnableSaveAfterConversion afterwards to learn whether a version or level
        /// conversion changed anything.
        /// </summary>
        public static void CheckAndConvertMcxDataToV3(EldaNixData mcxData)
        {
            // Cleared first so the flag reflects only this call. The default lists filled further
            // down never set it, so adding defaults alone does not mark the data as changed.
            Program.EnableSaveAfterConversion = false;
            // Compares only major and minor parts. For example, "2.05.03" gives 20500 and
            // "3.00.00" gives 30000, so it is converted. A version string without exactly three
            // dot-separated parts gives -1 and is also treated as old.
            if (GetVersionValue(mcxData.EldaNixVersion, 2) < GetVersionValue("3.00.00", 2))
            {
                // Create new Menu element to manage Status var
                if (mcxData.StatusVarList.Count > 0)
                {
                    // First find the first available ID
                    int iNewMenuID = GetMaxMenuId(mcxData) + 1;
                    // New IDs start just past the current maximums so they cannot collide with
                    // existing menus or parameters. For example, a maximum MenuID of 12 gives the
                    // STV menu ID 13 and the groups IDs 14, 15 and so on.
                    int iNewParamID = GetMaxParamId(mcxData) + 1;

                    // Add the new menu element of the first main level
                    // Add the main menu element for status var
                    MenuElement newStatusVarMenu = new MenuElement();
                    newStatusVarMenu.Label = "STV";
                    newStatusVarMenu.Description = "Status var";
                    newStatusVarMenu.MenuID = iNewMenuID++;
                    // Attaches the new menu to MenuID 1, the ID that TUIMenuItem treats as the
                    // root: LoadMenu only attaches menus with IDs above 1.
                    newStatusVarMenu.ParentID = 1;
                    newStatusVarMenu.Enabled = false;
                    // The post-increment above has already assigned the ID, so this yields, for
                    // example, "Menu_STV_13".
                    newStatusVarMenu.VariableName = "Menu_" + newStatusVarMenu.Label + "_" + newStatusVarMenu.MenuID.ToString(); 
                    newStatusVarMenu.LanguageDescriptionList = new List<LanguageDescription>();
                    // Creates one description per project language, each starting with the same
                    // default text.
                    for (int i = 0; i < mcxData.LanguageList.Count; i++)
                    {
                        LanguageDescription ld = new LanguageDescription();
                        ld.Description = newStatusVarMenu.Description;
                        ld.LanguageID = mcxData.LanguageList[i].Code;
                        newStatusVarMenu.LanguageDescriptionList.Add(ld);
                    }
                    mcxData.MenuList.Add(newStatusVarMenu);

                    // Add the sub menu for the current status var groups
                    List<int> statusVarGroupIDList = new List<int>();
                    // Tracks parameters that have already been re-parented. Groups get new
                    // MenuIDs, so a moved parameter's new ParentID (say 14) could equal the old
                    // MenuID of a later group. Without this set, that later group would pick up
                    // the parameter a second time.
                    HashSet<Parameter> movedParams = new HashSet<Parameter>();
                    int j = 0;
                    // Each status var group becomes a submenu of the STV menu. Its parameters are
                    // looked up by the group's old MenuID before that ID is overwritten below.
                    foreach (MenuElement statusVarGroup in mcxData.StatusVarGroupList)
                    {
                        // Search for the selected parameter to insert int this group
                        List<Parameter> paramList = mcxData.StatusVarList.FindAll(x => x.ParentID == statusVarGroup.MenuID && !movedParams.Contains(x));

                        // Add the list of status var in the new status var menu
                        statusVarGroup.ParentID = newStatusVarMenu.MenuID;
                        // Must come after the FindAll above, because that search relies on the
                        // group's old MenuID.
                        statusVarGroup.MenuID = iNewMenuID++;
                        j++;
                        // j counts every group, not only the unnamed ones. An unnamed third group
                        // therefore becomes "G03" even if the first two had labels.
                        if (statusVarGroup.Label == null || statusVarGroup.Label.Trim() == String.Empty) statusVarGroup.Label = "G" + j.ToString("00");
                        statusVarGroup.Enabled = false;
                        statusVarGroup.VariableName = "Menu_" + statusVarGroup.Label + "_" + statusVarGroup.MenuID.ToString();
                        statusVarGroup.LanguageDescriptionList = new List<LanguageDescription>();
                        for (int i = 0; i < mcxData.LanguageList.Count; i++)
                        {
                            LanguageDescription ld = new LanguageDescription();
                            ld.Description = statusVarGroup.Description; 
                            ld.LanguageID = mcxData.LanguageList[i].Code;
                            statusVarGroup.LanguageDescriptionList.Add(ld);
                        }
                        // The group object itself is reused as a regular menu element. The group
                        // list is dropped after migration.
                        mcxData.MenuList.Add(statusVarGroup);

                        // Add the list of  derived menu elements at the descriptive menu
                        foreach (Parameter param in paramList)
                        {
                            // Points the parameter at the group's renumbered MenuID so that it
                            // stays under the group in the tree.
                            param.ParentID = statusVarGroup.MenuID;
                            movedParams.Add(param);
                        }
                    }

                    // Add the status var in the new menu
                    foreach (Parameter param in mcxData.StatusVarList)
                    {
                        // Every status var moves into ParamList. One whose ParentID matched no
                        // group keeps its old ParentID unchanged.
                        param.StatusVarSelected = true;
                        // Numbering continues after the existing parameters, for example 21, 22,
                        // 23 when the previous maximum ParamID was 20.
                        param.ParamID = iNewParamID++;
                        param.VariableName = GetValidVariableName(param.VariableName);
                        // Fallback used when sanitizing leaves nothing, for example "SVars_T1_21".
                        // The Label itself is not sanitized.
                        if (String.IsNullOrEmpty(param.VariableName)) param.VariableName = "SVars_" + param.Label + "_" + param.ParamID.ToString();
                        if (param.TextValues != null && param.TextValues != String.Empty)
                        {
                            // TextValues holds a semicolon-separated list. For example,
                            // "Off;On;Auto" gives three entries, so Min becomes "0" and Max
                            // becomes "2", one index per text.
                            var valueList = param.TextValues.Split(';');
                            if (valueList.Length > 0)
                            {
                                param.Min = "0";
                                param.Max = (valueList.Length - 1).ToString();
                            }

                            // Create language description for text values
                            param.LanguageTextValueList = new List<LanguageDescription>();
                            for (int i = 0; i < mcxData.LanguageList.Count; i++)
                            {
                                LanguageDescription ld = new LanguageDescription();
                                // Each language starts with the whole untranslated TextValues
                                // string.
                                ld.Description = param.TextValues;
                                ld.LanguageID = mcxData.LanguageList[i].Code;
                                param.LanguageTextValueList.Add(ld);
                            }
                        }
                        // Normalized to empty so later code does not get null from this field.
                        if (param.Visibility == null) param.Visibility = String.Empty;

                        // Create language description for description
                        param.LanguageDescriptionList = new List<LanguageDescription>();
                        for (int i = 0; i < mcxData.LanguageList.Count; i++)
                        {
                            LanguageDescription ld = new LanguageDescription();
                            ld.Description = param.Description;
                            ld.LanguageID = mcxData.LanguageList[i].Code;
                            param.LanguageDescriptionList.Add(ld);
                        }
                        mcxData.ParamList.Add(param);
                    }
                }
                // Set to null whether or not any status vars existed, so converted data no longer
                // carries these lists.
                mcxData.StatusVarList = null;
                mcxData.StatusVarGroupList = null;

                // Update the Level and RW variables for the parameters
                foreach (Parameter param in mcxData.ParamList)
                {
                    // RW 0 and 1 become writable in the On state. RW 2 becomes RW 0 with
                    // WritebleInOn false. Any other value is left untouched.
                    switch (param.RW)
                    {
                        case 0:
                            param.WritebleInOn = true;
                            break;
                        case 1:
                            param.WritebleInOn = true;
                            break;
                        case 2:
                            param.WritebleInOn = false;
                            param.RW = 0;   // In v3 a read only parameter can be managed as read write simply with the disabled show on all attribute
                            break;
                    }
                    // Runs after the RW switch, so a former RW 2 parameter reaches
                    // ConvertOldLevelToNew with RW 0.
                    if (mcxData.ApplicationTypeE == ConversionTypeEnum.PC550Family) param.Level = LevelEnum.ConvertOldLevelToNew(param.Level, param.RW);
                }

                Program.EnableSaveAfterConversion = true;
            }

            // Runs for every version. For families other than PC550, any level above 3 causes the
            // whole parameter list to be mapped back with ConvertNewLevelToOld.
            if (mcxData.ApplicationTypeE != ConversionTypeEnum.PC550Family)
            {
                // Check if any parameter has a level gather than 3 (Service.Lev1) => There are some level gather then 3
                int index = mcxData.ParamList.FindIndex(item => item.Level > 3);

                if (index >= 0)
                {
                    foreach (Parameter param in mcxData.ParamList)
                    {
                        param.Level = LevelEnum.ConvertNewLevelToOld(param.Level);
                    }
                    Program.EnableSaveAfterConversion = true;
                }
            }

            // Initialize list for basic IO type
            List<IOType> TempAITypeList = new List<IOType>();
            List<IOType> TempAOTypeList = new List<IOType>();
            // Rebuilt on every call. The ref arguments receive fresh lists, replacing the ones
            // just created.
            InitializeIOTypeList(ref TempAITypeList, ref TempAOTypeList);

            // Complete the data for the AI type
            if (mcxData.AvailableAITypeList == null || mcxData.AvailableAITypeList.Count == 0)
            {
                // Initialize the list with only basic type
                mcxData.AvailableAITypeList = new List<IOType>();
                // The default AI set uses the first nine TypeCodes of the reference AI table.
                // DefineName stays unset here so that the loop below fills it in.
                AvailableAIType ioType = new AvailableAIType();
                ioType.TypeCode = "NO";
                mcxData.AvailableAITypeList.Add(ioType);

                ioType = new AvailableAIType();
                ioType.TypeCode = "NTC-10K";
                mcxData.AvailableAITypeList.Add(ioType);

                ioType = new AvailableAIType();
                ioType.TypeCode = "0-5 V";
                mcxData.AvailableAITypeList.Add(ioType);

                ioType = new AvailableAIType();
                ioType.TypeCode = "0-1 V";
                mcxData.AvailableAITypeList.Add(ioType);

                ioType = new AvailableAIType();
                ioType.TypeCode = "0-10 V";
                mcxData.AvailableAITypeList.Add(ioType);

                ioType = new AvailableAIType();
                ioType.TypeCode = "0-20 mA";
                mcxData.AvailableAITypeList.Add(ioType);

                ioType = new AvailableAIType();
                ioType.TypeCode = "4-20 mA";
                mcxData.AvailableAITypeList.Add(ioType);

                ioType = new AvailableAIType();
                ioType.TypeCode = "PT1000";
                mcxData.AvailableAITypeList.Add(ioType);

                ioType = new AvailableAIType();
                ioType.TypeCode = "ONOFF";
                mcxData.AvailableAITypeList.Add(ioType);
            }

            // Complete the TypeID
            for (int i = 0; i < mcxData.AvailableAITypeList.Count; i++)
            {
                // Only entries with no DefineName are resolved, so values already stored in the
                // project are kept. A TypeCode with no match in the reference table is left as it
                // is.
                if (mcxData.AvailableAITypeList[i].DefineName == null)
                {
                    IOType t = frmSelectIOType.GetIOTypeFromString(TempAITypeList, mcxData.AvailableAITypeList[i].TypeCode);
                    if (t != null)
                    {
                        mcxData.AvailableAITypeList[i].DefineName = t.DefineName;
                        mcxData.AvailableAITypeList[i].TypeID = t.TypeID;
                        mcxData.AvailableAITypeList[i].BasicTypeID = t.BasicTypeID;
                    }
                }
            }

            // Complete the data for the AO type
            if (mcxData.AvailableAOTypeList == null || mcxData.AvailableAOTypeList.Count == 0)
            {
                // Initialize the list with only basic type
                mcxData.AvailableAOTypeList = new List<IOType>();
                // The default AO set has five codes. The TypeID loop below resolves their details
                // the same way as for AI.
                AvailableAOType ioType = new AvailableAOType();
                ioType.TypeCode = "NO";
                mcxData.AvailableAOTypeList.Add(ioType);

                ioType = new AvailableAOType();
                ioType.TypeCode = "0-10 V";
                mcxData.AvailableAOTypeList.Add(ioType);

                ioType = new AvailableAOType();
                ioType.TypeCode = "PPM";
                mcxData.AvailableAOTypeList.Add(ioType);

                ioType = new AvailableAOType();
                ioType.TypeCode = "PWM";
                mcxData.AvailableAOTypeList.Add(ioType);

                ioType = new AvailableAOType();
                ioType.TypeCode = "EXV";
                mcxData.AvailableAOTypeList.Add(ioType);
            }

            // Complete the TypeID
            bool isEXVDefined = false;
            // Resolves missing AO details and, in the same pass, records whether an EXV entry
            // exists.
            for (int i = 0; i < mcxData.AvailableAOTypeList.Count; i++)
            {
                if (mcxData.AvailableAOTypeList[i].DefineName == null)
                {
                    IOType t = frmSelectIOType.GetIOTypeFromString(TempAOTypeList, mcxData.AvailableAOTypeList[i].TypeCode);
                    if (t != null)
                    {
                        mcxData.AvailableAOTypeList[i].DefineName = t.DefineName;
                        mcxData.AvailableAOTypeList[i].TypeID = t.TypeID;
                        mcxData.AvailableAOTypeList[i].BasicTypeID = t.BasicTypeID;
                    }
                }
                // Checked on every entry, whether or not it needed resolving.
                if (mcxData.AvailableAOTypeList[i].TypeCode == "EXV") isEXVDefined = true;
            }

            // Make sure the EXV is defined because is used by controllers for the valve management
            if (!isEXVDefined)
            {
                // The reference AO table built by InitializeIOTypeList contains an EXV entry with
                // TypeID 8.
                IOType t = frmSelectIOType.GetIOTypeFromString(TempAOTypeList, "EXV");
                // All four fields are copied, so the added entry is complete without another
                // resolving pass.
                AvailableAOType ioType = new AvailableAOType();
                ioType.TypeID = t.TypeID;
                ioType.DefineName = t.DefineName;
                ioType.TypeCode = t.TypeCode;
                ioType.BasicTypeID = t.BasicTypeID;
                mcxData.AvailableAOTypeList.Add(ioType);
            }

            // Complete the data for the Measurement Unit
            if (mcxData.PreassignedMUnit == null || mcxData.PreassignedMUnit.Count == 0)
            {
                // Each default unit has a numeric ID, a display symbol and a define name. IDs 0 to
                // 7 follow list order.
                mcxData.PreassignedMUnit = new List<MeasurementUnit>();
                mcxData.PreassignedMUnit.Add(new MeasurementUnit(0, "", "UNITS_BLANK"));
                mcxData.PreassignedMUnit.Add(new MeasurementUnit(1, "°C", "UNITS_DEGC"));
                mcxData.PreassignedMUnit.Add(new MeasurementUnit(2, "K", "UNITS_KELVIN"));
                mcxData.PreassignedMUnit.Add(new MeasurementUnit(3, "°F", "UNITS_DEGF"));
                mcxData.PreassignedMUnit.Add(new MeasurementUnit(4, "bar", "UNITS_BAR"));
                mcxData.PreassignedMUnit.Add(new MeasurementUnit(5, "%", "UNITS_PERCENT"));
                mcxData.PreassignedMUnit.Add(new MeasurementUnit(6, "Time", "UNITS_TIME"));
                mcxData.PreassignedMUnit.Add(new MeasurementUnit(7, "Psi", "UNITS_PSI"));
            }

            // Complete the data for the Strings
            foreach (DescriptionStructure appString in mcxData.GeneralStringsInstance.AppStringList)
            {
                // For example, CodeID 5 gets the name "DESC_STRING_5". Existing names are kept.
                if (String.IsNullOrEmpty(appString.VariableName)) appString.VariableName = "DESC_STRING_" + appString.CodeID.ToString();
            }
        }

        /// <summary>
        /// Transform a string Version in integer value
        /// </summary>
        /// <param name="fields"> Specify how many section of the version are used to create the value. 1 for X, 2 for X.XX, 3 for X.XX.XX </param>
        public static int GetVersionValue(string sVersion, int fields)
        {
            // Weights parts as major*10000 + minor*100 + patch. For example, "2.10.05" gives 21005
            // with three fields and 21000 with two. Parts that are not numeric make
            // Convert.ToInt32 throw FormatException.
            int iValue = 0;
            string[] arrVersion = sVersion.Split('.');
            // A string without exactly three parts returns -1, which is lower than any valid
            // result.
            if (arrVersion.Length != 3) return -1;
            if (fields > 0) iValue = Convert.ToInt32(arrVersion[0]) * 10000;
            if (fields > 1) iValue += Convert.ToInt32(arrVersion[1]) * 100;
            if (fields > 2) iValue += Convert.ToInt32(arrVersion[2]);
            return iValue;
        }

        /// <summary>
        /// Find the last MenuID
        /// </summary>
        public static int GetMaxMenuId(EldaNixData mcxData)
        {
            // Starts at 0, so an empty list, or one with only IDs of 0 or below, returns 0 and the
            // next new ID is 1.
            int iID = 0;
            foreach (MenuElement menu in mcxData.MenuList)
            {
                if (menu.MenuID > iID) iID = menu.MenuID;
            }
            return iID;
        }

        /// <summary>
        /// Same scan as GetMaxMenuId, over ParamList. It returns 0 when no ParamID is positive.
        /// </summary>
        public static int GetMaxParamId(EldaNixData mcxData)
        {
            int iID = 0;
            foreach (Parameter param in mcxData.ParamList)
            {
                if (param.ParamID > iID) iID = param.ParamID;
            }
            return iID;
        }

        /// <summary>
        /// Conversion from previous version format; nothing to convert, always succeeds
        /// </summary>
        public static bool ConvertFromPreviousVersion(frmOne frm, EldaNixData mcxData)
        {
            return true;
        }

        /// <summary>
        /// Builds the reference tables: 14 AI types with TypeIDs 0 to 13 and 9 AO types with
        /// TypeIDs 0 to 8. Each TypeID equals the entry's position in its list. Several entries
        /// share a BasicTypeID, such as the NTC variants with 1.
        /// </summary>
        public static void InitializeIOTypeList(ref List<IOType> AITypeList, ref List<IOType> AOTypeList)
        {
            AITypeList = new List<IOType>();
            AOTypeList = new List<IOType>();
            // A new IOType is created before each entry. The lists store references, so reusing
            // one instance would make every entry the same object.
            IOType newType = new IOType();

            // Create the list of Analog input type
            newType.TypeID = 0;
            newType.TypeCode = "NO";
            newType.DefineName = "IOMNG_AI_NO";
            newType.BasicTypeID = 0;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 1;
            newType.TypeCode = "NTC-10K";
            newType.DefineName = "IOMNG_AI_NTC_10K";
            newType.BasicTypeID = 1;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 2;
            newType.TypeCode = "0-5 V";
            newType.DefineName = "IOMNG_AI_0_5V";
            newType.BasicTypeID = 2;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 3;
            newType.TypeCode = "0-1 V";
            newType.DefineName = "IOMNG_AI_0_1V";
            newType.BasicTypeID = 7;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 4;
            newType.TypeCode = "0-10 V";
            newType.DefineName = "IOMNG_AI_0_10V";
            newType.BasicTypeID = 8;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 5;
            newType.TypeCode = "0-20 mA";
            newType.DefineName = "IOMNG_AI_0_20mA";
            newType.BasicTypeID = 9;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 6;
            newType.TypeCode = "4-20 mA";
            newType.DefineName = "IOMNG_AI_4_20mA";
            newType.BasicTypeID = 3;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 7;
            newType.TypeCode = "PT1000";
            newType.DefineName = "IOMNG_AI_PT1000";
            newType.BasicTypeID = 6;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 8;
            newType.TypeCode = "ONOFF";
            newType.DefineName = "IOMNG_AI_ONOFF";
            newType.BasicTypeID = 10;   // BASIC_TYPE_DIGITAL_LOW_PWR
            AITypeList.Add(newType);

            // The entries from here on are not in the default AI set above. They resolve only if a
            // project already lists them.
            newType = new IOType();
            newType.TypeID = 9;
            newType.TypeCode = "NTC-100K";
            newType.DefineName = "IOMNG_AI_NTC_100K";
            newType.BasicTypeID = 1;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 10;
            newType.TypeCode = "NI1000TK5";
            newType.DefineName = "IOMNG_AI_NI1000TK5";
            newType.BasicTypeID = 6;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 11;
            newType.TypeCode = "0-5 V NOP";
            newType.DefineName = "IOMNG_AI_0_5V_NOP";
            newType.BasicTypeID = 14;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 12;
            newType.TypeCode = "NTC-2K";
            newType.DefineName = "IOMNG_AI_NTC_2K";
            newType.BasicTypeID = 1;
            AITypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 13;
            newType.TypeCode = "NTC-TABLE";
            newType.DefineName = "IOMNG_AI_NTC_TABLE";
            newType.BasicTypeID = 1;
            AITypeList.Add(newType);
            // Create the list of Analog output type
            newType = new IOType();
            newType.TypeID = 0;
            newType.TypeCode = "NO";
            newType.DefineName = "IOMNG_AO_NO";
            newType.BasicTypeID = 0;
            AOTypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 1;
            newType.TypeCode = "0-1 V";
            newType.DefineName = "IOMNG_AO_0_1V";
            newType.BasicTypeID = 7;
            AOTypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 2;
            newType.TypeCode = "0-5 V";
            newType.DefineName = "IOMNG_AO_0_5V";
            newType.BasicTypeID = 2;
            AOTypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 3;
            newType.TypeCode = "0-10 V";
            newType.DefineName = "IOMNG_AO_0_10V";
            newType.BasicTypeID = 8;
            AOTypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 4;
            newType.TypeCode = "PPM";
            newType.DefineName = "IOMNG_AO_PPM";            
            newType.BasicTypeID = 4;
            AOTypeList.Add(newType);

            newType = new IOType();
            newType.TypeID = 5;
            newType.TypeCode = "PWM";
            newType.DefineName = "IOMNG_AO_PWM";
            newType.BasicTypeID = 5;    // Different for Trident and PC-550 because Trident always PWM one and PC-550 fixed or timeable
            AOTypeList.Add(newType);

            // FREQ and DIGOUT are not in the default AO set, but they resolve when a project lists
            // them.
            newType = new IOType();
            newType.TypeID = 6;
            newType.TypeCode = "FREQ";
            newType.DefineName = "IOMNG_AO_FREQ";
            newType.BasicTypeID = 11;
            AOTypeList.Add(newType);

            // IOMNG_AO_DIGOUT (BASIC_TYPE_DIGITAL_LOW_PWR)
            newType = new IOType();
            newType.TypeID = 7;
            newType.TypeCode = "DIGOUT";
            newType.DefineName = "IOMNG_AO_DIGOUT";
            newType.BasicTypeID = 10;
            AOTypeList.Add(newType);

            // IOMNG_AO_EXV (BASIC_TYPE_DC_VALVE_POS)
            newType = new IOType();
            newType.TypeID = 8;
            newType.TypeCode = "EXV";
            newType.DefineName = "IOMNG_AO_EXV";
            newType.BasicTypeID = 64;   // BASIC_TYPE_DC_VALVE_POS    64
            AOTypeList.Add(newType);
        }

        /// <summary>
        /// Create a valid name from the imput string characters
        /// </summary>
        public static string GetValidVariableName(string inputName)
        {
            // Removes the eight listed characters and maps null to empty. For example, "Temp
            // (Set).1" becomes "TempSet1". Other characters, such as '-' or '/', are kept.
            string name = inputName;
            if (name == null) name = String.Empty;

            name = name.Replace("(", String.Empty);
            name = name.Replace(")", String.Empty);
            name = name.Replace("[", String.Empty);
            name = name.Replace("]", String.Empty);
            name = name.Replace(".", String.Empty);
            name = name.Replace(",", String.Empty);
            name = name.Replace("%", String.Empty);
            name = name.Replace(" ", String.Empty);

            return name;
        }
    }
}
