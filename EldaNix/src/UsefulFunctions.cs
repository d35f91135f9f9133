/*
 * Decides whether menus, parameters and I/O functions apply to an EldaNixData, and converts
 * between scaled integers and decimal text. Dependence and visibility rules are expressions passed
 * to TVisibilityEval, which resolves names from the same data. Menu visibility then walks up the
 * parent chain. The I/O helpers filter the data's function lists through the same checks, and its
 * type lists through a device's support test. The remaining helpers format numbers, collect
 * parameter text-value lists and choose a path.
 */
using System;
using System.Collections.Generic;

using LandeTec;

namespace EldaNix
{
    /// <summary>
    /// Static helpers that decide which menus, parameters and I/O functions apply for a given
    /// EldaNixData, plus number-formatting and path utilities.
    /// </summary>
    public class UsefulFunctions
    {
        /// <summary>
        /// A path that names a directory reports false, just as a missing file does.
        /// </summary>
        public static bool FileExist(string filepath)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(filepath);
            return fi.Exists;
        }

        //Controllo se l'elemento è abilitato o meno
        public static bool IsValidForDependenceOLD(List<DefineElement> DefineList, string dependence)
        {
            // A null or empty dependence passes. Otherwise the result is the Enabled flag of the
            // define with that exact name, and an unknown name fails.
            bool b = true;

            if (dependence == null) dependence = string.Empty;

            if (dependence != string.Empty)
            {
                int i = DefineList.FindIndex(item => item.Name == dependence);
                if (i >= 0)
                {
                    if (!DefineList[i].Enabled) b = false;
                }
                else
                {
                    b = false;
                }
            }

            return b;

        }

        //Controllo se l'elemento è abilitato o meno
        public static bool IsValidForDependence_v0(EldaNixData mcxData, string dependence)
        {
            List<DefineElement> DefineList = mcxData.DefineList;

            
            bool b = true;

            bool NegatedCondition = false;
            // The string is trimmed before the "!" check, so " !X " works. The name after "!" is
            // not trimmed again, so "! X" looks up " X". "!X" passes only when X exists and is
            // disabled, and an unknown name fails with or without "!".
            if (dependence == null) dependence = string.Empty;
            dependence = dependence.Trim();

            if (dependence != string.Empty)
            {
                if (dependence.Substring(0, 1) == "!")
                {
                    dependence = dependence.Substring(1);
                    NegatedCondition = true;
                }

                int i = DefineList.FindIndex(item => item.Name == dependence);
                if (i >= 0)
                {
                    if (!NegatedCondition && !DefineList[i].Enabled) b = false;
                    else if (NegatedCondition && DefineList[i].Enabled) b = false;
                }
                else
                {
                    b = false;
                }
            }

            return b;

        }

        public static bool IsValidForDependence(EldaNixData mcxData, string dependence)
        {
            // A blank rule always passes. Otherwise only a result of exactly 1 passes, so a define
            // whose value is "2" makes the dependence fail. IsItemVisible differs here: it treats
            // any non-zero result as visible.
            if (string.IsNullOrEmpty(dependence) || dependence.Trim() == "") return true;

            TVisibilityEval mySolver = new TVisibilityEval(mcxData);
            object res = mySolver.EvaluateExpr(dependence);

            if (TExprEval.GetInt(res) == 0) return false;
            else if (TExprEval.GetInt(res) == 1) return true;
            return false;
        }

        public static string TrimMultipleBlankCharacters(string sInput)
        {
            string sTheText = sInput;
            int Lunghezza1 = sTheText.Length;

            int Lunghezza2 = Lunghezza1;

            
            // Each pass halves runs of spaces until the length stops changing. "a" followed by
            // four spaces and "b" becomes two spaces after the first pass and one after the
            // second, and the third pass changes nothing, so the loop stops. Only the space
            // character is collapsed, not tabs.
            do
            {
                sTheText = sTheText.Replace("  ", " ");
                Lunghezza1 = sTheText.Length;

                if (Lunghezza1 == Lunghezza2) break;

                Lunghezza2 = Lunghezza1;

            } while (true);



            return sTheText;

        }

        public static bool IsValidASCIIString(string sInput)
        {
            bool b = true;

            // Only characters with codes 0 to 255 are accepted, so 'é' (233) passes and '€' (8364)
            // fails. An empty string passes.
            for(int i = 0; i < sInput.Length; i++)
            {
                if (sInput[i] < 0 || sInput[i] > 255)
                {
                    b = false;
                    break;
                }
            }

            return b;
            
        }
            

        public static int ParseIntWithDecimal(string s)
        {
            if (string.IsNullOrEmpty(s)) return 0;

            int v = 0;

            // Both separators are removed before parsing, so the decimal position is lost. "12.5"
            // gives 125, "1,234.50" gives 123450, and "1.5" and "15" both give 15. The caller must
            // know the number of decimals.
            s = s.Replace(",", "");
            s = s.Replace(".", "");

            if (!int.TryParse(s, out v)) v = 0;

            return v;

        }

        public static string FormatIntWithDecimal(string s, int decimals)
        {
            double v;
            if (string.IsNullOrEmpty(s))
            {
                v = 0;
            }
            else
            {
                // Commas become dots and the text is parsed with the invariant culture, then
                // scaled and rounded. "2,5" with 2 decimals gives 250, formatted as "2.50".
                // "1,234.5" becomes "1.234.5", which fails to parse and gives 0. Math.Round rounds
                // midpoints to even, so 12.5 becomes 12.
                s = s.Replace(",", ".");
                if (!double.TryParse(s, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out v)) v = 0;
            }
            return FormatIntWithDecimal((int)(Math.Round(v * Math.Pow(10, decimals))), decimals);
        }


        public static string FormatIntWithDecimal(int v, int decimals)
        {
            // The value is divided by 10^decimals and printed with exactly that many decimal
            // places in the invariant culture. 1234 with 2 decimals gives "12.34", and 5 with 3
            // gives "0.005". A negative decimals value makes PadRight throw.
            double d = v / Math.Pow(10, decimals);

            string s = "".PadRight(decimals, '0');

            if (decimals > 0)
                return d.ToString("0." + s, System.Globalization.CultureInfo.InvariantCulture);
            else
                return d.ToString("0");

        }


        internal static void Test_FormatIntWithDecimal()
        {
        }

        public static bool IsItemVisible(EldaNixData mcxData, string VisibilityRule)
        {
            // A blank rule is visible. Otherwise only a result of 0 hides the item, so any other
            // number leaves it shown.
            if (string.IsNullOrEmpty(VisibilityRule) || VisibilityRule.Trim() == "") return true;

            TVisibilityEval mySolver = new TVisibilityEval(mcxData);

            bool isHidden = false;
            object res = mySolver.EvaluateExpr(VisibilityRule);


            if (TExprEval.GetInt(res) == 0) isHidden = true;

            return !isHidden;
        }

        public static bool IsMenuVisible(EldaNixData mcxData, int MenuID)
        {
            // An ID with no matching menu counts as visible. A found menu must pass its dependence
            // and visibility checks, and then its parent is checked in turn. A hidden ancestor
            // therefore hides every descendant. The parent chain must end at an ID of 0 or below,
            // or at an unknown ID.
            MenuElement m = mcxData.MenuList.Find(item => item.MenuID == MenuID);

            bool visible = true;

            if (m != null)
            {
                if (visible) visible = IsValidForDependence(mcxData, m.Dependence);
                if (visible) visible = IsItemVisible(mcxData, m.Visibility);
                if (visible && m.ParentID > 0) visible = IsMenuVisible(mcxData, m.ParentID);
            }

            return visible;
        }

        public static bool MenuHaveSubMenu(EldaNixData mcxData, MenuElement m)
        {
            // Returns true if any menu names m as its parent. The visibility of those submenus is
            // not considered.
            foreach (MenuElement m2 in mcxData.MenuList)
            {
                if (m2.ParentID == m.MenuID) return true;
            }
            return false;
        }

        public static bool MenuHaveVariables(EldaNixData mcxData, MenuElement m)
        {
            return MenuHaveVariables(mcxData, m.MenuID);
        }

        public static bool MenuHaveVariables(EldaNixData mcxData, int MenuID)
        {
            // Returns true if any parameter names this menu as its parent, whether or not that
            // parameter is visible.
            foreach (Parameter par in mcxData.ParamList)
            {
                if (par.ParentID == MenuID) return true;
            }
            return false;
        }




        public static List<IOFunction> GetValidFunctionListForAI(EldaNixData mcxData)
        {
            // Each of these four wrappers picks the function list that matches its I/O category.
            return GetValidFunctionListForIO(mcxData, mcxData.AnalogInputInstance.AIFunctionList);
        }

        public static List<IOFunction> GetValidFunctionListForAO(EldaNixData mcxData)
        {
            return GetValidFunctionListForIO(mcxData, mcxData.AnalogOutputInstance.AOFunctionList);
        }

        public static List<IOFunction> GetValidFunctionListForDI(EldaNixData mcxData)
        {
            return GetValidFunctionListForIO(mcxData, mcxData.DigitalInputInstance.DIFunctionList);
        }

        public static List<IOFunction> GetValidFunctionListForDO(EldaNixData mcxData)
        {
            return GetValidFunctionListForIO(mcxData, mcxData.DigitalOutputInstance.DOFunctionList);
        }

        private static List<IOFunction> GetValidFunctionListForIO(EldaNixData mcxData, List<IOFunction> src)
        {
            // Builds a new list of the functions that pass both the dependence and the visibility
            // checks. The source order is kept and the source list is left unchanged.
            List<IOFunction> l = new List<IOFunction>();

            foreach (IOFunction v in src)
            {
                if (IsValidForDependence(mcxData, v.Dependence) && IsItemVisible(mcxData, v.Visibility))
                    l.Add(v);
            }
            return l;
        }


        public static List<IOType> GetValidIOTypeForIO(EldaNixData mcxData, DeviceSettings Device, IOCategoryEnum IOCategory, int IOPin)
        {

            List<IOType> result = null;

            // A category outside the four cases leaves result null, and that null is returned when
            // no filtering applies.
            switch (IOCategory)
            {
                case IOCategoryEnum.AI:
                    result = mcxData.AvailableAITypeList;
                    break;

                case IOCategoryEnum.AO:
                    result = mcxData.AvailableAOTypeList;
                    break;

                case IOCategoryEnum.DI:
                    result = mcxData.AvailableDITypeList;
                    break;

                case IOCategoryEnum.DO:
                    result = mcxData.AvailableDOTypeList;
                    break;
            }

            // Filtering happens only for a positive pin with a device given. Otherwise the method
            // returns the data's own list instance, so a caller that modifies the result modifies
            // the data.
            if (IOPin > 0 && Device != null)
            {
                List<IOType> l = new List<IOType>();
                foreach (IOType t in result)
                {
                    if (Device.IsIOTypeSupported(IOCategory, IOPin, t)) l.Add(t);
                }

                return l;
            }
            else
                return result;
        }


        public static List<IOType> GetValidIOTypeForIO(EldaNixData mcxData, TMCXDevicesInfo.TDeviceInfo Device, IOCategoryEnum IOCategory, int IOPin)
        {

            List<IOType> result = null;

            switch (IOCategory)
            {
                case IOCategoryEnum.AI:
                    result = mcxData.AvailableAITypeList;
                    break;

                case IOCategoryEnum.AO:
                    result = mcxData.AvailableAOTypeList;
                    break;

                case IOCategoryEnum.DI:
                    result = mcxData.AvailableDITypeList;
                    break;

                case IOCategoryEnum.DO:
                    result = mcxData.AvailableDOTypeList;
                    break;
            }

            if (IOPin > 0 && Device != null)
            {
                List<IOType> l = new List<IOType>();
                foreach (IOType t in result)
                {
                    // This overload asks the device about each type by its BiosTypeID instead of
                    // passing the type object.
                    if (Device.IsIOTypeSupported(IOCategory, IOPin, t.BiosTypeID)) l.Add(t);
                }

                return l;
            }
            else
                return result;
        }


        /// <summary>
        /// Searches DI, DO, AI and AO in that order, and the first config whose VariableName equals
        /// the function's define wins. When nothing matches, it returns false with DI and pin 0 as
        /// placeholder outputs, so callers must check the return value before using them.
        /// </summary>
        public static bool GetPin4VIO(EldaNixData mcxData, IOFunction vio, out int Pin, out IOCategoryEnum IOCat)
        {
            //DI
            foreach (DigitalIOConfig di in mcxData.DigitalInputInstance.DIConfigList)
            {
                if (di.VariableName == vio.FunctionDefine)
                {
                    IOCat = IOCategoryEnum.DI;
                    Pin = di.Index;
                    return true;
                }
            }

            //DO
            foreach (DigitalIOConfig d in mcxData.DigitalOutputInstance.DOConfigList)
            {
                if (d.VariableName == vio.FunctionDefine)
                {
                    IOCat = IOCategoryEnum.DO;
                    Pin = d.Index;
                    return true;
                }
            }

            //AI
            foreach (AnalogInputConfig ai in mcxData.AnalogInputInstance.AIConfigList)
            {
                if (ai.VariableName == vio.FunctionDefine)
                {
                    IOCat = IOCategoryEnum.AI;
                    Pin = ai.Index;
                    return true;
                }
            }

            //AO
            foreach (AnalogOutputConfig ao in mcxData.AnalogOutputInstance.AOConfigList)
            {
                if (ao.VariableName == vio.FunctionDefine)
                {
                    IOCat = IOCategoryEnum.AO;
                    Pin = ao.Index;
                    return true;
                }
            }

            IOCat = IOCategoryEnum.DI;
            Pin = 0;
            return false;
        }


        public static TCDF.TIOType GetIOType(List<TCDF.TIOType> tType, IOCategoryEnum ioCategory, double index)
        {
            int count = 0;
            // Returns the first type whose Value equals index exactly, compared as doubles. Each
            // of the four category cases performs the same test, and any other category value
            // matches nothing and ends with null.
            foreach (TCDF.TIOType type in tType)
            {
                switch (ioCategory)
                {
                    case IOCategoryEnum.AI:
                        if (type.Value == index) return type;
                        break;
                    case IOCategoryEnum.AO:
                        if (type.Value == index) return type;
                        break;
                    case IOCategoryEnum.DI:
                        if (type.Value == index) return type;
                        break;
                    case IOCategoryEnum.DO:
                        if (type.Value == index) return type;
                        break;
                }
            }

            return null;
        }


        public static string GetVaraibleName(List<TCDF.TParam> tParam, int index)
        {
            // Index 0 and negative indexes give an empty name. A positive index reads the list
            // directly and must be below Count.
            if (index > 0) return tParam[index].Name;
            return "";
        }

        public static int GetVaraibleNameIndex(List<TCDF.TVirtualIO> virtIO, IOCategoryEnum ioCategory, double index)
        {
            int count = 0;
            // Considers only entries whose IOCategory equals the enum's integer value, and returns
            // the ParamIdx of the first entry with a matching FunctionID. With no match the result
            // is 0, which GetVaraibleName turns into an empty name.
            foreach (TCDF.TVirtualIO varIndex in virtIO)
            {
                
                if ((int)ioCategory == varIndex.IOCategory)
                {
                    switch (ioCategory)
                    {
                        case IOCategoryEnum.AI:
                            if (varIndex.FunctionID == index)
                                return varIndex.ParamIdx;
                            break;
                        case IOCategoryEnum.AO:
                            if (varIndex.FunctionID == index)
                                return varIndex.ParamIdx;
                            break;
                        case IOCategoryEnum.DI:
                            if (varIndex.FunctionID == index)
                                return varIndex.ParamIdx;
                            break;
                        case IOCategoryEnum.DO:
                            if (varIndex.FunctionID == index)
                                return varIndex.ParamIdx;
                            break;
                    }
                }
            }
            return count;
        }

        public static List<string> GetTextValueListFromParameters(EldaNixData mcxData)
        {
            List<string> l = new List<string>();

            l.Clear();

            foreach (Parameter p in mcxData.ParamList)
            {
                // Collects distinct TextValues strings in the order first seen. Null, empty and
                // "$"-prefixed values are skipped, and duplicates are detected by exact,
                // case-sensitive equality.
                if (p.TextValues != null && p.TextValues != string.Empty && p.TextValues.Substring(0, 1) != "$")
                {

                    string elTextValue = p.TextValues;
                    bool itemApproved = true;

                    if (l.Count > 0)
                    {
                        int isDuplicate = l.FindIndex(itemString => itemString == elTextValue);

                        if (isDuplicate >= 0)
                        {
                            itemApproved = false;
                        }
                    }

                    if (itemApproved) l.Add(elTextValue);
                }
            }
            return l;

        }

        public static string GetAGFPath(string sCompilePath)
        {
            // The App folder is chosen only in design mode and only when it exists. Otherwise BIN
            // is used, and if BIN is missing the base path itself is used. Outside design mode,
            // App is never returned.
            string s = sCompilePath + @"\App";

            if (!Program.IsRunningIntoDesign || !System.IO.Directory.Exists(s)) s = sCompilePath + @"\BIN";

            if (!System.IO.Directory.Exists(s)) s = sCompilePath;

            return s;
        }

    }
}
