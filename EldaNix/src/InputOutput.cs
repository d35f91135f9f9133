/*
 * Builds an ordered list of report rows that describe the configured inputs and outputs held in an
 * EldaNixData instance. The InputOutputReport constructor walks four sections in a fixed order:
 * analog inputs, digital inputs, analog outputs, then digital outputs. Before each section it adds
 * a title row, then one McxsInputOutputReport per channel up to that section's available count.
 * Each channel's description comes from matching its variable name against that section's function
 * list. The type column comes from the channel's type code or polarity code, and the finished list
 * is read back through GetInputOutputList.
 */
using System;
using System.Collections.Generic;

namespace EldaNix
{
    /// <summary>
    /// Classe che rappresenta una riga del report INPUT OUTPUT LIST
    /// </summary>
    public class McxsInputOutputReport
    {
        // ATTRIBUTI PRIVATI
        private string m_Index;
        private string m_Description;
        private string m_TypeIO;
        private string m_Address;

        // COSTRUTTORE
        public McxsInputOutputReport(string index, string desc, string typeIO, string address)
        {
            m_Index = index;
            m_Description = desc;
            m_TypeIO = typeIO;
            m_Address = address;
        }

        #region PROPERTIES

        /// <summary>
        /// The properties have getters only, so a row cannot change once the constructor has set
        /// its four values.
        /// </summary>
        public string Index
        {
            get { return m_Index; }
        }
        public string Description
        {
            get { return m_Description; }
        }
        public string TypeIO
        {
            get { return m_TypeIO; }
        }
        public string Address
        {
            get { return m_Address; }
        }

        #endregion

    }

    /// <summary>
    /// Classe che rappresenta lista INPUT OUTPUT LIST
    /// </summary>
    public class InputOutputReport
    {
        // ATTRIBUTI PRIVATI
        private List<McxsInputOutputReport> m_InputOutputList;          // LISTA INPUT OUTPUT PER IL REPORT

        /// <summary>
        /// Costruttore che genera la lista di input & output a partire dal MCX con tutte le informazioni di configurazione
        /// </summary>
        /// <param name="mcxDataReport"></param>
        public InputOutputReport(EldaNixData mcxDataReport)
        {
            McxsInputOutputReport ioRow;
            string functionDescription = string.Empty;

            // Any exception is written to the console and swallowed, so the rows added before the
            // failure stay in the list and the caller gets a shorter report with no error.
            try
            {
                // istanzio la lista
                m_InputOutputList = new List<McxsInputOutputReport>();
                m_InputOutputList.Clear();

                #region ANALOG INPUT TITLE ROW

                // Title rows leave Index and TypeIO empty, which is what tells them apart from
                // channel rows, whose Index holds the channel number.
                ioRow = new McxsInputOutputReport(string.Empty, "ANALOG INPUTS", string.Empty, "0");
                m_InputOutputList.Add(ioRow);                

                #endregion

                #region ANALOG INPUT

                // This needs AIConfigList to hold at least AvailableAnalogInputNumber entries.
                // Otherwise the indexing throws and the catch below ends the report partway
                // through, and the same holds for the three loops that follow.
                for (int i = 0; i < mcxDataReport.AnalogInputInstance.AvailableAnalogInputNumber; i++)
                {
                    AnalogInputConfig aiConfig = mcxDataReport.AnalogInputInstance.AIConfigList[i];

                    // recupero la descrizione della variabile (posizionata sulla prima riga della tabella)
                    functionDescription = GetDescriptionFromFunctionList(mcxDataReport, 0, aiConfig.VariableName);

                    // correzione sulla descrizione aggiungendo l'unità di misura (solo per alcuni casi)
                    if (aiConfig.TypeCode == "0-1 V" || aiConfig.TypeCode == "0-5 V" || aiConfig.TypeCode == "0-10 V" || aiConfig.TypeCode == "0-20 mA" || aiConfig.TypeCode == "4-20 mA")
                    {
                        // The range is appended only for the five listed voltage and current type
                        // codes. For example, description "Pressure" with MinValue 0 and MaxValue
                        // 10 becomes "Pressure  [ MIN = 0 -  MAX = 10]". If no function matched,
                        // the text starts with the two spaces.
                        functionDescription = functionDescription + "  [ MIN = " + aiConfig.MinValue + " -  MAX = " + aiConfig.MaxValue + "]";
                    }

                    // The address column is "0" for every row this constructor builds, whether a
                    // title or a channel row.
                    ioRow = new McxsInputOutputReport(aiConfig.Index.ToString(), functionDescription, aiConfig.TypeCode, "0");
                    m_InputOutputList.Add(ioRow);
                }

                #endregion

                #region DIGITAL INPUT TITLE ROW

                ioRow = new McxsInputOutputReport(string.Empty, "DIGITAL INPUTS", string.Empty, "0");
                m_InputOutputList.Add(ioRow);

                #endregion

                #region DIGITAL INPUT

                for (int i = 0; i < mcxDataReport.DigitalInputInstance.AvailableDigitalInputNumber; i++)
                {
                    DigitalIOConfig diConfig = mcxDataReport.DigitalInputInstance.DIConfigList[i];

                    // recupero la descrizione della variabile (posizionata sulla prima riga della tabella)
                    functionDescription = GetDescriptionFromFunctionList(mcxDataReport, 1, diConfig.VariableName);

                    // For digital inputs the type column shows the polarity label instead of a
                    // type code.
                    ioRow = new McxsInputOutputReport(diConfig.Index.ToString(), functionDescription, GetDIPolarityDesc(diConfig.Polarity), "0");
                    m_InputOutputList.Add(ioRow);
                }

                #endregion

                #region ANALOG OUTPUT TITLE ROW

                ioRow = new McxsInputOutputReport(string.Empty, "ANALOG OUTPUTS", string.Empty, "0");
                m_InputOutputList.Add(ioRow);

                #endregion

                #region ANALOG OUTPUT

                for (int i = 0; i < mcxDataReport.AnalogOutputInstance.AvailableAnalogOutputNumber; i++)
                {
                    AnalogOutputConfig aoConfig = mcxDataReport.AnalogOutputInstance.AOConfigList[i];

                    // recupero la descrizione della variabile (posizionata sulla prima riga della tabella)
                    functionDescription = GetDescriptionFromFunctionList(mcxDataReport, 2, aoConfig.VariableName);

                    // Analog outputs show their TypeCode as is, with no min/max suffix, even for
                    // the voltage or current codes handled above.
                    ioRow = new McxsInputOutputReport(aoConfig.Index.ToString(), functionDescription, aoConfig.TypeCode, "0");
                    m_InputOutputList.Add(ioRow);
                }

                #endregion

                #region DIGITAL OUTPUT TITLE ROW

                ioRow = new McxsInputOutputReport(string.Empty, "DIGITAL OUTPUTS", string.Empty, "0");
                m_InputOutputList.Add(ioRow);

                #endregion

                #region DIGITAL OUTPUT

                for (int i = 0; i < mcxDataReport.DigitalOutputInstance.AvailableDigitalOutputNumber; i++)
                {
                    DigitalIOConfig doConfig = mcxDataReport.DigitalOutputInstance.DOConfigList[i];

                    // recupero la descrizione della variabile (posizionata sulla prima riga della tabella)
                    functionDescription = GetDescriptionFromFunctionList(mcxDataReport, 3, doConfig.VariableName);

                    // Digital outputs use their own polarity mapping, which is the reverse of the
                    // digital input one.
                    ioRow = new McxsInputOutputReport(doConfig.Index.ToString(), functionDescription, GetDOPolarityDesc(doConfig.Polarity), "0");
                    m_InputOutputList.Add(ioRow);
                }

                #endregion

            }

            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Metodo che recupera la riga descrizione (ovvero riga 1) relativa a una variabile di configurazione
        /// </summary>
        /// <param name="mcxDataReport">istanza mcx data report contenente la lista funzioni di I/O</param>
        /// <param name="type">tipo di I/O</param>
        /// <param name="variableName">nome variabile determinata</param>
        /// <returns>riferimento a riga descrizione I/O</returns>
        private string GetDescriptionFromFunctionList(EldaNixData mcxDataReport, byte type, string variableName)
        {
            // The type byte selects the list: 0 analog inputs, 1 digital inputs, 2 analog outputs,
            // 3 digital outputs. The first function whose FunctionDefine equals variableName wins.
            // With no match, or a type outside 0–3, the result is an empty string.
            string desc = string.Empty;

            // in base al tipo determino quale lista funzioni di I/O prendere
            if (type == 0)
            {
                foreach(IOFunction function in mcxDataReport.AnalogInputInstance.AIFunctionList)
                {
                    if(function.FunctionDefine == variableName)
                    {
                        desc = function.FunctionDescription;
                        break;
                    }
                }
            }
            else if (type == 1)
            {
                foreach (IOFunction function in mcxDataReport.DigitalInputInstance.DIFunctionList)
                {
                    if (function.FunctionDefine == variableName)
                    {
                        desc = function.FunctionDescription;
                        break;
                    }
                }
            }
            else if (type == 2)
            {
                foreach (IOFunction function in mcxDataReport.AnalogOutputInstance.AOFunctionList)
                {
                    if (function.FunctionDefine == variableName)
                    {
                        desc = function.FunctionDescription;
                        break;
                    }
                }
            }
            else if (type == 3)
            {
                foreach (IOFunction function in mcxDataReport.DigitalOutputInstance.DOFunctionList)
                {
                    if (function.FunctionDefine == variableName)
                    {
                        desc = function.FunctionDescription;
                        break;
                    }
                }
            }

            return desc;
        }

        private string GetDIPolarityDesc(byte polCode)
        {
            string desc = string.Empty;

            // Polarity code 0 gives "N.C."; any other value, not just 1, gives "N.O.".
            if (polCode == 0) desc = "N.C.";
            else desc = "N.O.";

            return desc;
        }

        private string GetDOPolarityDesc(byte polCode)
        {
            string desc = string.Empty;

            // This mapping is inverted against digital inputs: code 0 gives "N.O." here and "N.C."
            // there, and any nonzero code gives "N.C.".
            if (polCode == 0) desc = "N.O.";
            else desc = "N.C.";

            return desc;
        }

        // GETTER
        public List<McxsInputOutputReport> GetInputOutputList()
        {
            // This is the same list instance the constructor filled, so changes a caller makes to
            // it also change what later calls return.
            return m_InputOutputList;
        }
    }
}
