using System;
using System.Collections.Generic;
using System.Linq;

namespace EldaNix
{
    /// <summary>
    /// Parameter List for Report
    /// </summary>
    public class ParamManagerReport
    {

        #region Attributes

        /// <summary>
        /// Holds the rows in report order; a menu row can come before each group of parameters.
        /// </summary>
        private List<McxsReportParam> m_parameters;
        List<String> m_TextValueList;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mcxDataReport"></param>
        /// <param name="loadMode">1, insert a menu row before each group of parameters</param>
        /// <param name="reportType">4, status variables only</param>
        public ParamManagerReport(EldaNixData mcxDataReport, byte loadMode, byte reportType)
        {
            // Any exception is written to the console and then swallowed, so a failure leaves a
            // partly filled list instead of reaching the caller.
            try
            {
                m_parameters = new List<McxsReportParam>();
                m_parameters.Clear();

                // The position of a text-value string in this list becomes its "Enum n" number in
                // the unit column.
                m_TextValueList = UsefulFunctions.GetTextValueListFromParameters(mcxDataReport);

                McxsReportParam parameter;
                // Starts at -1 so the first parameter always gets a menu row when loadMode is 1.
                int previousParentId = -1;
                int ParamCount = 0;
                foreach (Parameter item in mcxDataReport.ParamList)
                {
                    /* Controllo semplice: non inserisco param con dipendenze non verificate */
                    if (UsefulFunctions.IsValidForDependence(mcxDataReport, item.Dependence))
                    {
                        // Type 4 keeps only status variables; every other type keeps only entries
                        // that are not status variables. Entries that fail their dependence are
                        // always skipped.
                        if (reportType == 4 || !item.StatusVarSelected)
                        {
                            if (reportType == 4 && !item.StatusVarSelected)
                            {
                                //Escludi tutti i parametri "standard" dal report di tipo "solo status var"
                                continue;
                            }
                        }
                        else
                        {
                            continue; 
                        }
                    }
                    else
                    {
                        continue;
                    }

                    if(loadMode == 1)
                    {
                        // A new heading is added only when ParentID changes, so parameters that
                        // belong together must be next to each other in ParamList.
                        // A parameter whose menu is missing gets no heading row.
                        if (item.ParentID != previousParentId && mcxDataReport.MenuList.Exists(menuEl => menuEl.MenuID == item.ParentID))
                        {//Inserisci solo se è stato trovato un nuovo ParentID da trattare

                            int menuIndex = mcxDataReport.MenuList.FindIndex(
                                    delegate (MenuElement menuEl) 
                                    { return menuEl.MenuID == item.ParentID; }
                                    );

                            int menuParentID = mcxDataReport.MenuList[menuIndex].ParentID;
                            int parentMenuIndex = mcxDataReport.MenuList.FindIndex(
                                    delegate (MenuElement menuEl) 
                                    { return menuEl.MenuID == menuParentID; }
                                    );

                            String labelMenuLev1 = mcxDataReport.MenuList[menuIndex].Label;
                            String descrRow = string.Empty;

                            // The check is > 0, so a grandparent at index 0 is treated like "not
                            // found" and only the menu's own description is shown.
                            if (parentMenuIndex > 0)
                                descrRow = mcxDataReport.MenuList[parentMenuIndex].Description + " > " + mcxDataReport.MenuList[menuIndex].Description;
                            else
                                descrRow = mcxDataReport.MenuList[menuIndex].Description;

                            parameter = new McxsReportParam(
                            labelMenuLev1,
                            descrRow,
                            "",
                            "",
                            "",
                            "",
                            "",
                            "");

                            m_parameters.Add(parameter);
                            previousParentId = item.ParentID;
                        }
                    }



                    // For an enum, this is replaced with the matching "n=text" entry, so the
                    // report shows both the number and the label.
                    string defVal = item.DefaultValue;
                    // controllo sulle def val per i parametri enum, teoricamente la corretta si è già selezionata
                    // The default is converted to float and then cut to an int, so "2.0" becomes
                    // 2. A default that is not a number keeps its own text.
                    float defNumber;
                    if (item.TextValues != null && item.TextValues != string.Empty && float.TryParse(item.DefaultValue ?? "0", out defNumber))
                    {
                        // separazione in valori singoli
                        string[] separate = item.TextValues.Split(new char[] { ';' });

                        int def = (int)defNumber;

                        // confronto 
                        foreach (string testo in separate)
                        {
                            // The prefix includes "=", so a default of 1 does not match an entry
                            // that starts with "10=".
                            if (testo.StartsWith(def.ToString() + "="))
                            {
                                defVal = testo;
                                break;
                            }
                        }
                    }

                    string readWriteStatus = string.Empty;
                    // RW 0 is shown as "RW" and 1 as "Read"; any other value leaves the column
                    // empty.
                    if (item.RW == 0)
                        readWriteStatus = "RW";
                    else if (item.RW == 1)
                        readWriteStatus += "Read";

                    String MinView = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, item.Min, item.Decimals);
                    String MaxView = ConversionBasic.FormatParameterValue(mcxDataReport.ParamList, item.Max, item.Decimals);
                    String unitSource = string.Empty;

                    if (item.TextValues != null && item.TextValues != String.Empty)
                    {
                        int i = m_TextValueList.FindIndex(
                                delegate (String itemString)
                                { return itemString == item.TextValues; }
                        );
                        // If the text-value string is not in the list, the parameter's unit is
                        // used instead.
                        if (i >= 0)
                            unitSource = "Enum " + (i + 1);
                        else
                            unitSource = item.Unit;
                    }
                    else
                    {
                        unitSource = item.Unit;
                    }
                    parameter = new McxsReportParam(
                        item.Label,
                        item.Description,
                        MinView,
                        MaxView,
                        defVal,
                        unitSource,
                        readWriteStatus,
                        item.ModbusIndex.ToString("0"));

                    m_parameters.Add(parameter);
                    ParamCount++;
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }
        }

        /// <summary>
        /// Get Reports
        /// </summary>
        /// <returns></returns>
        public List<McxsReportParam> GetParameters()
        {
            // This returns the internal list itself, not a copy.
            return this.m_parameters;
        }
    }
}
