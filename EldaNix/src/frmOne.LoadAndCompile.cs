/*
 * Loads a project file into the shared mcxData model, or the tool settings into mcxAppCfg, and
 * then normalises the project in place. Normalising fills default gateway settings and copies
 * lists from the settings, converts older formats, and realigns every per-language description
 * list before the form is redrawn. GenerateAndCompileProcedure saves the project and warns about
 * inconsistent I/O setups. It then runs the conversion, writes the optional gateway files and the
 * template, and can run a batch file and check its output. Other handlers launch helper batch
 * files or MyKManager.exe from m_CurrentCompilePath, apply the permission level, and handle
 * parameter-grid events.
 */
using System.Configuration;using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Microsoft.Win32;
using LandeTec;

namespace EldaNix
{
    public partial class frmOne : System.Windows.Forms.Form
    {

        /// <summary>
        /// Both LoadXmlFile overloads call this after every load attempt, including failed ones, so
        /// it must cope with whatever mcxData holds. It fills defaults first, then copies lists
        /// from mcxAppCfg and fills the combos. Next it runs the format conversions. Descriptions
        /// are repaired only after both conversions, so they work on converted data, and the form
        /// is drawn last.
        /// </summary>
        private void processEldaNixFile() {
            m_SelectedParentID = 0;
            // A project without gateway data gets every output disabled, no unit lists, and serial
            // BACnet defaults of 19200 baud, "8;N;1" and MSTP. GenerateAndCompileProcedure reads
            // these flags directly, so GatewayData must not stay null.
            if (mcxData.GatewayData == null) {
                mcxData.GatewayData = new GatewayConfig();
                mcxData.GatewayData.EnableNetBiterFileSaving = false;
                mcxData.GatewayData.EnableLonWorksFileSaving = false;
                mcxData.GatewayData.EnableEWONFileSaving = false;
                mcxData.GatewayData.EnableCanRs485FileSaving = false;
                mcxData.GatewayData.EnableBACnetFileSaving = false;
                mcxData.GatewayData.EnableBACnetEdeFileSaving = false;
                mcxData.GatewayData.BacnetSerialNumberEDE = "";
                mcxData.GatewayData.BacnetSerialBaudrate = "19200";
                mcxData.GatewayData.BacnetSerialSettings = "8;N;1";
                mcxData.GatewayData.BacnetTypeOfConnection = "MSTP";
                mcxData.GatewayData.BacnetEnableMultiUnit = false;
                mcxData.GatewayData.BacnetUnitList = string.Empty;
                mcxData.GatewayData.LonWorksEnableMultiUnit = false;
                mcxData.GatewayData.LonWorksUnitList = string.Empty;
                mcxData.GatewayData.SWeWonSelection = 0;
            }
            // If the language list is empty read complete list from config file
            if (mcxData.LanguageList.Count == 0)
                mcxData.LanguageList = mcxAppCfg.LanguageList;
            // In design mode the AI and AO type lists are always replaced from mcxAppCfg, even
            // when the project has its own. Otherwise they are copied only when the project's list
            // is empty.
            if (mcxData.AvailableAITypeList.Count == 0 || Program.IsRunningIntoDesign)
                mcxData.AvailableAITypeList = mcxAppCfg.AvailableAITypeList;
            if (mcxData.AvailableAOTypeList.Count == 0 || Program.IsRunningIntoDesign)
                mcxData.AvailableAOTypeList = mcxAppCfg.AvailableAOTypeList;
            LoadDeviceAndExpansionCombo();
            InitLockedFromDependence();

            // Only projects whose stored version compares below 1.9.0 under GetVersionValue go
            // through CheckAndConvertMcxData. The V3 check on the next statement runs for every
            // project.
            if ((ConvertFromOlderFormat.GetVersionValue(mcxData.EldaNixVersion,2) < ConvertFromOlderFormat.GetVersionValue("1.9.0", 2)))
                CheckAndConvertMcxData();

            ConvertFromOlderFormat.CheckAndConvertMcxDataToV3(mcxData);

            // Runs after the language list may have been taken from mcxAppCfg, so the description
            // lists are aligned to the final set of languages.
            FixMissingDescriptions();

            LoadLanguagesToListView();

            // Draws from the repaired mcxData. m_SelectedParentID was reset to 0 at the start, so
            // the drawing begins without a selected parent.
            DrawMcxData();

        }


        /// <summary>
        /// This overload shows "File not found" on any deserialization failure. It still calls
        /// processEldaNixFile with whatever mcxData was before.
        /// </summary>
        private void LoadXmlFile(System.IO.Stream fileStream) {
            try
            {
                // Deserialize either returns a new object or throws. On failure the assignment
                // never happens and mcxData keeps the previous project.
                XmlSerializer serializer = new XmlSerializer(typeof(EldaNixData));
                mcxData = (EldaNixData)serializer.Deserialize(fileStream);
                // Serialises the just-loaded data into a fresh mcxMemoryLast stream, keeping a
                // copy of the state as it was loaded.
                XmlSerializer serializer1 = new XmlSerializer(typeof(EldaNixData));
                mcxMemoryLast = new MemoryStream();
                serializer1.Serialize(mcxMemoryLast, mcxData);
                // Each parameter's OEMToolDefaultValue is set from its DefaultValue as loaded.
                // Only the stream overload does this.
                foreach (Parameter param in mcxData.ParamList) { 
                    param.OEMToolDefaultValue = param.DefaultValue;
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("File not found");
            }
            processEldaNixFile();
        }

        /// <summary>
        /// Same flow as the stream overload, but reads a named file. It checks the root element
        /// before deserialising and shows a different message on failure.
        /// </summary>
        private void LoadXmlFile(string filename) {
            // Create an instance of the XmlSerializer class;
            // specify the type of object to be deserialized.
            XmlTextReader XmlReader = null;
            try
            {
                XmlReader= new XmlTextReader(filename);
                // With a null XmlResolver, external resources referenced from the document, such
                // as DTDs or entities, are not fetched.
                XmlReader.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(typeof(EldaNixData));
                // CanDeserialize only checks the root element. A file with a matching root but bad
                // content still throws, and the catch below reports that error.
                if (serializer.CanDeserialize(XmlReader))
                {
                    // Call the Deserialize method and cast to the object type.
                    mcxData = (EldaNixData)serializer.Deserialize(XmlReader);
                    // Like the stream overload, this keeps a serialised copy of the loaded project
                    // in a new mcxMemoryLast, made only when deserialisation succeeded.
                    XmlSerializer serializer1 = new XmlSerializer(typeof(EldaNixData));
                    mcxMemoryLast = new MemoryStream();
                    serializer1.Serialize(mcxMemoryLast, mcxData);
                } else
                    MessageBox.Show("File not found or not compatible!");
            }
            catch (System.Exception)
            {
                MessageBox.Show("File not found or not compatible!");
            }
            finally
            { 
                XmlReader.Close();
            }
            // Runs whether or not loading worked, so after a failure the form is redrawn from the
            // project that was loaded before.
            processEldaNixFile();
        }

        /// <summary>
        /// Makes sure at least one language exists, defaulting to English ("EN", checked). Every
        /// menu, parameter, alarm, application string and AI/AO/DI/DO function then gets a
        /// description list that lines up index-for-index with mcxData.LanguageList. The object's
        /// single Description, Name or FunctionDescription is used as the fallback text.
        /// </summary>
        private void FixMissingDescriptions() {
            if (mcxData.LanguageList.Count == 0) { 
                mcxData.LanguageList.Add(new LanguageElement());
                mcxData.LanguageList[0].Code = "EN";
                mcxData.LanguageList[0].Name = "English";
                mcxData.LanguageList[0].Checked = true;
            }

            for (int indexMenu = 0; indexMenu < mcxData.MenuList.Count; indexMenu++)
                FixLanguageList(mcxData.MenuList[indexMenu].Description, ref mcxData.MenuList[indexMenu].LanguageDescriptionList);
            for (int indexParam = 0; indexParam < mcxData.ParamList.Count; indexParam++) {
                FixLanguageList(mcxData.ParamList[indexParam].Description, ref mcxData.ParamList[indexParam].LanguageDescriptionList);
                // Parameter text values get per-language lists only in multilanguage projects.
                // Otherwise LanguageTextValueList is set to null.
                if (mcxData.Multilanguages)
                    FixLanguageList(mcxData.ParamList[indexParam].TextValues, ref mcxData.ParamList[indexParam].LanguageTextValueList);
                else
                    mcxData.ParamList[indexParam].LanguageTextValueList = null;
            }
            for (int indexAlarm = 0; indexAlarm < mcxData.AlarmList.Count; indexAlarm++)
                FixLanguageList(mcxData.AlarmList[indexAlarm].Description, ref mcxData.AlarmList[indexAlarm].LanguageDescriptionList);
            for (int indexString = 0; indexString < mcxData.GeneralStringsInstance.AppStringList.Count; indexString++)
                FixLanguageList(mcxData.GeneralStringsInstance.AppStringList[indexString].Name, ref mcxData.GeneralStringsInstance.AppStringList[indexString].LanguageDescriptionList);
            for (int indexAI = 0; indexAI < mcxData.AnalogInputInstance.AIFunctionList.Count; indexAI++)
                FixLanguageList(mcxData.AnalogInputInstance.AIFunctionList[indexAI].FunctionDescription, ref mcxData.AnalogInputInstance.AIFunctionList[indexAI].LanguageDescriptionList);
            for (int indexAO = 0; indexAO < mcxData.AnalogOutputInstance.AOFunctionList.Count; indexAO++)
                FixLanguageList(mcxData.AnalogOutputInstance.AOFunctionList[indexAO].FunctionDescription, ref mcxData.AnalogOutputInstance.AOFunctionList[indexAO].LanguageDescriptionList);
            for (int indexDI = 0; indexDI < mcxData.DigitalInputInstance.DIFunctionList.Count; indexDI++)
                FixLanguageList(mcxData.DigitalInputInstance.DIFunctionList[indexDI].FunctionDescription, ref mcxData.DigitalInputInstance.DIFunctionList[indexDI].LanguageDescriptionList);
            for (int indexDO = 0; indexDO < mcxData.DigitalOutputInstance.DOFunctionList.Count; indexDO++)
                FixLanguageList(mcxData.DigitalOutputInstance.DOFunctionList[indexDO].FunctionDescription, ref mcxData.DigitalOutputInstance.DOFunctionList[indexDO].LanguageDescriptionList);

            // SelectedLanguage is clamped to 0 only here, after all the lists were fixed. Every
            // FixLanguageList call above therefore used the value read from the file.
            if (!(mcxData.SelectedLanguage < mcxData.LanguageList.Count))
                mcxData.SelectedLanguage = 0;
        }

        /// <summary>
        /// Rewrites the list through ref so its entry i carries the code of LanguageList[i]. The
        /// list is rebuilt when it is null or has the wrong count. It is also rebuilt when either
        /// list is too short for SelectedLanguage, or when the ID at SelectedLanguage or at any
        /// other position does not match. A list that already matches is left untouched, along with
        /// its text.
        /// </summary>
        private void FixLanguageList(string DefaultDescr, ref List<LanguageDescription> LanguageDescriptionList) {
            bool rebuild = false;
            if (LanguageDescriptionList == null || mcxData.SelectedLanguage >= LanguageDescriptionList.Count
                    || LanguageDescriptionList.Count != mcxData.LanguageList.Count || mcxData.SelectedLanguage >= mcxData.LanguageList.Count
                    || LanguageDescriptionList[mcxData.SelectedLanguage].LanguageID != mcxData.LanguageList[mcxData.SelectedLanguage].Code)
                rebuild = true;
            else {
                // Reached only when the counts already match, so this scan checks each position's
                // ID against the language code at the same position.
                for (int indexLanguage = 0; indexLanguage < mcxData.LanguageList.Count; indexLanguage++) {
                    if ((indexLanguage >= LanguageDescriptionList.Count) || mcxData.LanguageList[indexLanguage].Code != LanguageDescriptionList[indexLanguage].LanguageID) {
                        rebuild = true;
                        break;
                    }
                }
            }
            if (rebuild) {
                List<LanguageDescription> newLanguageDescriptionList = new List<LanguageDescription>();
                // In the rebuild, each language in order appends every old entry with that code,
                // so an ID that appears twice is kept twice. If nothing matched, a blank entry
                // with the language code is added. It gets DefaultDescr only when it lands at the
                // SelectedLanguage position.
                for (int indexLanguage = 0; indexLanguage < mcxData.LanguageList.Count; indexLanguage++) {
                    if (LanguageDescriptionList != null) {
                        for (int index = 0; index < LanguageDescriptionList.Count; index++) {
                            if (LanguageDescriptionList[index].LanguageID == mcxData.LanguageList[indexLanguage].Code)
                                newLanguageDescriptionList.Add(LanguageDescriptionList[index]);
                        }
                    }
                    // Example: languages [EN, IT, DE], old list [IT:"x", EN:"y"], SelectedLanguage
                    // 0. The ID at position 0 is IT, not EN, so the list is rebuilt. EN finds "y"
                    // and IT finds "x", giving a count of 2. DE finds nothing, and 2 <= 2, so a
                    // blank DE entry is added. Its index 2 is not 0, so its description stays
                    // empty. Result: [EN:"y", IT:"x", DE].
                    if (newLanguageDescriptionList.Count <= indexLanguage) {
                        LanguageDescription newLangDescr = new LanguageDescription();
                        newLangDescr.LanguageID = mcxData.LanguageList[indexLanguage].Code;
                        if (newLanguageDescriptionList.Count == mcxData.SelectedLanguage)
                            newLangDescr.Description = DefaultDescr;
                        newLanguageDescriptionList.Add(newLangDescr);
                    }
                }
                // Assigning through ref puts the new list into the owner's field. The old entries
                // that matched are reused as the same objects, not copied.
                LanguageDescriptionList = newLanguageDescriptionList;
            }
        }


        /// <summary>
        /// Returns 1 when the file's root matches EldaNixAppCfg and mcxAppCfg was replaced, and 0
        /// otherwise. Only FileNotFoundException is caught, so other IO or XML errors reach the
        /// caller.
        /// </summary>
        private int LoadCfgFile(string filename) {
            int versionResult = 0;
            // Create an instance of the XmlSerializer class;
            // specify the type of object to be deserialized.
            XmlTextReader XmlReader = null;
            try
            {
                XmlReader = new XmlTextReader(filename);
                XmlReader.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(typeof(EldaNixAppCfg));

                // CanDeserialize tests only the root element. If it does not match, mcxAppCfg
                // keeps its current value and 0 is returned.
                if (serializer.CanDeserialize(XmlReader))
                {
                    versionResult = 1;
                    mcxAppCfg = (EldaNixAppCfg)serializer.Deserialize(XmlReader);
                }
                else
                {
                    versionResult = 0;
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                versionResult = 0;
            }
            finally
            {
                XmlReader.Close();
            }
            return versionResult;
        }


        /// <summary>
        /// Writes mcxAppCfg to the file as UTF-8 XML, indented by four spaces. Any exception is
        /// shown in a message box prefixed with "Serialize: " and is not passed to the caller. The
        /// writer is closed only if it was created.
        /// </summary>
        private void SaveCfgToXml(string filename) {
            XmlTextWriter XmlTextWriter = null;
            try
            {
                XmlTextWriter = new XmlTextWriter(filename, System.Text.Encoding.UTF8);
                XmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                XmlTextWriter.Indentation = 4;

                XmlSerializer serializer = new XmlSerializer(typeof(EldaNixAppCfg));
                serializer.Serialize(XmlTextWriter, mcxAppCfg);
            }
            catch (System.Exception exc)
            {
                MessageBox.Show("Serialize: " + exc.Message);
            }
            finally
            {
                if (XmlTextWriter != null)
                    XmlTextWriter.Close();
            }
        }

        private void comboBoxMcxExpansion_SelectedIndexChanged(object sender, EventArgs e) {
            // While m_IsLoadingExpansionCombo is set, selection changes do not recompute the I/O
            // counts or redraw the grids.
            if (m_IsLoadingExpansionCombo) return;

            // I/O counts are recomputed before the grids are redrawn. A change of expansion
            // redraws all four function grids.
            SetNumberIOConfig();
            DrawAIFunctionsGrid();
            DrawAOFunctionsGrid();
            DrawDIFunctionsGrid();
            DrawDOFunctionsGrid();
        }

        private void comboBoxMcxModel_SelectedIndexChanged(object sender, EventArgs e) {
            if (m_IsLoadingDeviceCombo) return;

            // A change of model recomputes the I/O counts but redraws only the analog input and
            // output grids.
            SetNumberIOConfig();
            DrawAIFunctionsGrid();
            DrawAOFunctionsGrid();
        }

        /// <summary>
        /// The order matters. It rejects empty projects and saves the project, then checks the I/O
        /// setup and may ask the user. Next come the conversion into the chosen folder, the gateway
        /// files and the template. Last, it may run the compile batch file and check what it
        /// produced. Any step that returns early leaves the project saved.
        /// </summary>
        public virtual void GenerateAndCompileProcedure() {

            // A project with at most one menu counts as empty. The simulator, upload and copy
            // handlers use the same test.
            if (mcxData.MenuList.Count <= 1)
            {
                System.Windows.Forms.MessageBox.Show("No valid project!", "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // The save happens before the I/O check, so cancelling the dialog below still leaves
            // the project saved.
            SaveXmlFile();

            m_IOCheckAI1 = false;
            m_IOCheckAI2 = false;
            m_IOCheckAO1 = false;
            m_IOCheckAO2 = false;
            m_IOCheckDI = false;
            m_IOCheckDO = false;

            int var_i = 0;

            // var_i is the 1-based slot number. AI1 is set when a slot beyond m_numTotAI has any
            // type code other than "NO". AI2 is set when a slot within range fails
            // AnalogInputTypeVerify, which means it returns 0. Example: with m_numTotAI = 4, a
            // fifth slot with a code other than "NO" sets AI1.
            foreach (AnalogInputConfig varAIConfig in mcxData.AnalogInputInstance.AIConfigList)
            {
                var_i++;
                if (var_i > m_numTotAI && varAIConfig.TypeCode != "NO")
                    m_IOCheckAI1 = true;
                if (var_i <= m_numTotAI && AnalogInputTypeVerify(var_i, varAIConfig.TypeCode) == 0)
                    m_IOCheckAI2 = true;
            }

            var_i = 0;
            foreach (AnalogOutputConfig varAOConfig in mcxData.AnalogOutputInstance.AOConfigList)
            {
                var_i++;
                if (var_i > m_numTotAO && varAOConfig.TypeCode != "NO")
                    m_IOCheckAO1 = true;
                if (var_i <= m_numTotAO && AnalogOutputTypeVerify(var_i, varAOConfig.TypeCode) == 0)
                    m_IOCheckAO2 = true;
            }

            var_i = 0;
            foreach (DigitalIOConfig varDIOConfig in mcxData.DigitalInputInstance.DIConfigList)
            {
                var_i++;
                // A DI slot beyond m_numTotDI is flagged when its variable differs from the
                // FunctionDefine of the first DI function. Because of the &&, DIFunctionList[0] is
                // read only for such slots. The DO loop follows the same rule.
                if (var_i > m_numTotDI && varDIOConfig.VariableName != mcxData.DigitalInputInstance.DIFunctionList[0].FunctionDefine)
                    m_IOCheckDI = true;
            }

            var_i = 0;
            foreach (DigitalIOConfig varDIOConfig in mcxData.DigitalOutputInstance.DOConfigList)
            {
                var_i++;
                if (var_i > m_numTotDO && varDIOConfig.VariableName != mcxData.DigitalOutputInstance.DOFunctionList[0].FunctionDefine)
                    m_IOCheckDO = true;
            }


            // The frmResult dialog appears only if some flag is set. Only a Cancel result stops
            // generation; any other result continues.
            if (m_IOCheckAI1||m_IOCheckAI2||m_IOCheckAO1||m_IOCheckAO2||m_IOCheckDI||m_IOCheckDO)
            {
                var myfrmResult = new frmResult(m_IOCheckAI1, m_IOCheckAI2, m_IOCheckAO1, m_IOCheckAO2, m_IOCheckDI, m_IOCheckDO);
                DialogResult myResultMessageBox = myfrmResult.ShowDialog(this);
                if (myResultMessageBox == DialogResult.Cancel)
                    return;
            }

            Conversion myConv = new Conversion();

            myConv.IsMultiLanguages = this.IsMultilanguageForCompiling();
            // The language index comes straight from the comboBoxLanguages selection, not from
            // mcxData.SelectedLanguage.
            myConv.LanguageIndex = this.comboBoxLanguages.SelectedIndex;

            // The App subfolder is used only when running in design mode and it exists. Otherwise
            // BIN is tried, then m_CurrentCompilePath itself. Example: outside design mode with no
            // BIN folder, the path becomes the compile path. Generation stops if that folder is
            // missing too.
            string path = string.Empty;
            path = m_CurrentCompilePath + "\\App";
            if (!Program.IsRunningIntoDesign || !DirectoryExist(path))
                path = m_CurrentCompilePath + "\\BIN";
            if (!DirectoryExist(path))
                path = m_CurrentCompilePath;

            if (!DirectoryExist(path))
            {
                System.Windows.Forms.MessageBox.Show("The folder " + path + " does not exist!", "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            myConv.ConversionPath = path;

            myConv.ConversionType = mcxData.ApplicationType;
            myConv.ConversionSubtype = mcxData.ApplicationSubtype;
            myConv.MultilanguagesConversionType = mcxData.MultilanguagesConversionType;

            // ConversionA runs before any gateway or template output is written.
            myConv.ConversionA(mcxData);

            System.Globalization.CultureInfo originalCI = System.Threading.Thread.CurrentThread.CurrentCulture;
            bool templateFileExists = false;
            // If GatewayTemplateConfig.xml is in the compile path, every gateway config below and
            // genCfg are read from it. Each call passes the current config as the second argument.
            // Without the file, GetGatewayTemplateClass supplies the config.
            string gatewayConfigName = m_CurrentCompilePath + "\\GatewayTemplateConfig.xml";
            if (UsefulFunctions.FileExist(gatewayConfigName))
                templateFileExists = true;

            // One SaveToXml call serves both outputs and runs if either is enabled. Afterwards the
            // NetBiter XML is deleted when NetBiter saving is off, and CAN_RS485\AGF_ADDRESS.c is
            // deleted when that saving is off.
            if (mcxData.GatewayData.EnableNetBiterFileSaving || mcxData.GatewayData.EnableCanRs485FileSaving)
            {
                NetBiterTemplate myNetBiter = new NetBiterTemplate();
                if (templateFileExists)
                {
                    // load gateway settings from a xml file
                    myNetBiter.Config = Utils.LoadXMLParams<NetBiterTemplate.NetBiterTemplateConfig>(gatewayConfigName, myNetBiter.Config);
                }
                else
                {
                    // load gateway settings from old code template
                    myNetBiter.Config = GetGatewayTemplateClass();
                }
                // The NetBiter file is packed unless the project sets NotCompactedNetBiterFile.
                myNetBiter.Pack = !mcxData.GatewayData.NotCompactedNetBiterFile;
                // Pa scale translation is on only for EVOLUTION_GW with subtype 0. The other
                // gateways test myConv, which was set from the same two mcxData values, so they
                // give the same result.
                myNetBiter.TranslatePaScale = (mcxData.ApplicationType == (int)ApplicationType.EVOLUTION_GW && mcxData.ApplicationSubtype == 0);

                DirectoryManager(m_CurrentCompilePath + "\\NetBiter");
                DirectoryManager(m_CurrentCompilePath + "\\CAN_RS485");
                myNetBiter.SaveToXml(mcxData, m_CurrentCompilePath, mcxData.AppName + "_NetBiter.xml", string.Empty);
                if (!mcxData.GatewayData.EnableNetBiterFileSaving)
                {
                    KillFile(m_CurrentCompilePath + "\\NetBiter\\" + mcxData.AppName + "_NetBiter.xml");
                }
                if (!mcxData.GatewayData.EnableCanRs485FileSaving)
                {
                    KillFile(m_CurrentCompilePath + "\\CAN_RS485\\AGF_ADDRESS.c");
                }
            }


            if (mcxData.GatewayData.EnableLonWorksFileSaving)
            {
                LonWorksTemplate myLonWorks = new LonWorksTemplate();
                if (templateFileExists)
                {
                    // load gateway settings from a xml file
                    myLonWorks.Config = Utils.LoadXMLParams<NetBiterTemplate.NetBiterTemplateConfig>(gatewayConfigName, myLonWorks.Config);
                }
                else
                {
                    // load gateway settings from old code template
                    myLonWorks.Config = GetGatewayTemplateClass();
                }
                myLonWorks.TranslatePaScale = (myConv.ConversionType == (int)ApplicationType.EVOLUTION_GW && myConv.ConversionSubtype == 0);
                DirectoryManager(m_CurrentCompilePath + "\\LonWorks");
                // The LonWorks output is one config.csv in the LonWorks subfolder of the compile
                // path, which DirectoryManager handles first.
                myLonWorks.SaveToLonWorks(mcxData, m_CurrentCompilePath + "\\LonWorks\\config.csv");
            }

            if (mcxData.GatewayData.EnableBACnetFileSaving)
            {
                BACnetTemplate myBACnet = new BACnetTemplate();
                if (templateFileExists)
                {
                    // load gateway settings from a xml file
                    myBACnet.Config = Utils.LoadXMLParams<NetBiterTemplate.NetBiterTemplateConfig>(gatewayConfigName, myBACnet.Config);
                }
                else
                {
                    // load gateway settings from old code template
                    myBACnet.Config = GetGatewayTemplateClass();
                }
                myBACnet.TranslatePaScale = (myConv.ConversionType == (int)ApplicationType.EVOLUTION_GW && myConv.ConversionSubtype == 0);
                DirectoryManager(m_CurrentCompilePath + "\\BACnet");
                // The BACnet output is written the same way, to config.csv in the BACnet
                // subfolder.
                myBACnet.SaveToBACnet(mcxData, m_CurrentCompilePath + "\\BACnet\\config.csv");
            }

            // generare la configurazione per il gatway eWon
            if (mcxData.GatewayData.EnableEWONFileSaving)
            {
                eWonTemplate myEWon = new eWonTemplate();
                if (templateFileExists)
                {
                    // load gateway settings from a xml file
                    myEWon.Config = Utils.LoadXMLParams<NetBiterTemplate.NetBiterTemplateConfig>(gatewayConfigName, myEWon.Config);
                }
                else
                {
                    // load gateway settings from old code template
                    myEWon.Config = GetGatewayTemplateClass();
                }
                myEWon.TranslatePaScale = (myConv.ConversionType == (int)ApplicationType.EVOLUTION_GW && myConv.ConversionSubtype == 0);
                DirectoryManager(m_CurrentCompilePath + "\\eWon");
                // The eWon writer is given the eWon folder, not a file name.
                myEWon.SaveToeWon(mcxData, m_CurrentCompilePath + "\\eWon");
            }


            // The general config uses a new NetBiterTemplateConfig as the second argument.
            // GenerateTemplate runs on every generation, whether or not any gateway output is
            // enabled.
            NetBiterTemplate.NetBiterTemplateConfig genCfg;
            if (templateFileExists)
            {
                // load gateway settings from a xml file
                genCfg = Utils.LoadXMLParams<NetBiterTemplate.NetBiterTemplateConfig>(gatewayConfigName, new NetBiterTemplate.NetBiterTemplateConfig());
            }
            else
            {
                // load gateway settings from old code template
                genCfg = GetGatewayTemplateClass();
            }
            GenerateTemplate(true, genCfg);

            // The thread culture is set back to Program.OriginalCurrentCulture once generation is
            // done.
            System.Threading.Thread.CurrentThread.CurrentCulture = Program.OriginalCurrentCulture;

            // With no batch file configured, the procedure ends after generation, and no compile
            // or result check takes place.
            if (m_OptionsCompileBatchFileName == string.Empty)
                return;

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            if (!UsefulFunctions.FileExist(m_CurrentCompilePath + "\\" + m_OptionsCompileBatchFileName))
            {
                System.Windows.Forms.MessageBox.Show("The file " + m_CurrentCompilePath + "\\" + m_OptionsCompileBatchFileName + " does not exist!",
                        "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            else
            {
                // The batch file runs directly, without the shell, in the compile folder. It
                // receives the work directory as one quoted argument, so paths with spaces stay
                // together.
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = m_CurrentCompilePath + "\\" + m_OptionsCompileBatchFileName;
                process.StartInfo.Arguments = "\"" + m_CurrentWorkDirectory + "\"";
                process.StartInfo.WorkingDirectory = m_CurrentCompilePath;
                try
                {
                    process.Start();
                    // The wait lasts at most 300000 ms, which is five minutes. The result check
                    // then runs whether or not the batch file has finished.
                    process.WaitForExit(300000);
                    // controllo se ci sono i files corretti in modo crtitico
                    CheckCompileResult workerForm = new CheckCompileResult();
                    // The output is checked against the main application and user interface names,
                    // the model text shown in the combo, and m_DeviceSettingList.
                    workerForm.CheckCompileResultProcedure(m_CurrentCompilePath, mcxData.CompileData.MainAppName, mcxData.CompileData.UserInterfaceName,
                        comboBoxMcxModel.Text, m_DeviceSettingList);
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        private void btnSaveToC_Click(System.Object sender, System.EventArgs e) {

            GenerateAndCompileProcedure();
        }

        private void toolStripButtonCompile_Click(System.Object sender, System.EventArgs e) {
            GenerateAndCompileProcedure();
        }

        /// <summary>
        /// Launches Simulator.bat from the compile folder with the quoted work directory as its
        /// argument, and does not wait for it. It stops first if the project is empty or the batch
        /// file is missing.
        /// </summary>
        private void btn_Simulator_Click(object sender, EventArgs e)
        {
            if (mcxData.MenuList.Count <= 1)
            {
                System.Windows.Forms.MessageBox.Show("No valid project!", "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.WorkingDirectory = m_CurrentCompilePath;
            startInfo.FileName = m_CurrentCompilePath + "\\Simulator.bat";
            startInfo.Arguments = "\"" + m_CurrentWorkDirectory + "\"";
            if (!UsefulFunctions.FileExist(startInfo.FileName))
            {
                System.Windows.Forms.MessageBox.Show("The file " + startInfo.FileName + " does not exist!", "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            Process.Start(startInfo);
        }

        /// <summary>
        /// Same pattern as the simulator handler, but for Upload.bat.
        /// </summary>
        private void btn_Upload_Click(object sender, EventArgs e)
        {
            if (mcxData.MenuList.Count <= 1)
            {
                System.Windows.Forms.MessageBox.Show("No valid project!", "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.WorkingDirectory = m_CurrentCompilePath;
            startInfo.FileName = m_CurrentCompilePath + "\\Upload.bat";
            startInfo.Arguments = "\"" + m_CurrentWorkDirectory + "\"";
            if (!UsefulFunctions.FileExist(startInfo.FileName))
            {
                System.Windows.Forms.MessageBox.Show("The file " + startInfo.FileName + " does not exist!", "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            Process.Start(startInfo);
        }

        private void btn_Myk_Click(object sender, EventArgs e)
        {
            if (mcxData.MenuList.Count <= 1)
            {
                System.Windows.Forms.MessageBox.Show("No valid project!", "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            // The copy is reported as failed whenever the returned code is not 0. That includes
            // -1, which CopyFilesToMyk returns when starting or waiting on the tool throws.
            int result = CopyFilesToMyk(m_CurrentCompilePath, mcxData.MyKFilesPath);
            if (result != 0)
            {
                System.Windows.Forms.MessageBox.Show("Error in Copy Procedure! Error Code = " + result.ToString(), "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
        }

        /// <summary>
        /// Runs MyKManager.exe from the work directory, in the path2Files folder, with the
        /// arguments "-import MyKFiles" and the target path. It returns the tool's exit code, or -1
        /// after showing any exception.
        /// </summary>
        public int CopyFilesToMyk(string path2Files, string myKFilesPath)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();

            process.StartInfo.UseShellExecute = false;
            process.StartInfo.FileName = m_CurrentWorkDirectory + "\\" + "MyKManager.exe";
            process.StartInfo.WorkingDirectory = path2Files;

            // A null or blank target falls back to "0:/MyKFiles".
            if (myKFilesPath == null || myKFilesPath.Trim() == string.Empty)
                myKFilesPath = "0:/MyKFiles";
            process.StartInfo.Arguments = "-import MyKFiles " + myKFilesPath;
            try
            {
                process.Start();
                process.WaitForExit(300000);
                // If the tool is still running after the five-minute wait, ExitCode throws
                // InvalidOperationException. The catch below shows it, and the method returns -1.
                return process.ExitCode;
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }

            return -1;
        }
        /// <summary>
        /// Only two levels occur: 4 in design mode or developer mode, and 0 otherwise.
        /// ApplyUserPermissions tests only for 4, so any other value behaves like 0.
        /// </summary>
        private void GetLevelPermissions() {
            if (Program.IsRunningIntoDesign || Program.RunningAsDeveloper)
                m_PermissionLevel = 4;
            else
                m_PermissionLevel = 0;

        }

        /// <summary>
        /// Every item here depends on whether m_PermissionLevel equals 4. Menu items are shown and
        /// New Project is enabled at level 4, and textBoxAppName is read-only exactly then.
        /// </summary>
        private void ApplyUserPermissions() {
            newProjectToolStripMenuItem.Enabled = (m_PermissionLevel == 4);
            Utils.SetMenuVisibility(ImportToolStripMenuItem, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(mergeXLStoolStripMenuItem, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemInitMenuVar, (m_PermissionLevel == 4));
            textBoxAppName.ReadOnly = (m_PermissionLevel == 4);
            Utils.SetMenuVisibility(toolStripMenuItemAddMenu, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemAddSubMenu, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemAddParam, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemAddParamLink, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemRemove, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemSortParam, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemResetModbusAddressForParameters, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemResetModbusAddressForAlarms, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemEditMenu, (m_PermissionLevel == 4));
            // alarms
            Utils.SetMenuVisibility(toolStripMenuAlarmsAdd, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuAlarmsInsert, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuAlarmsCopy, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuAlarmsPaste, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuAlarmsRemove, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuAlarmsCopyDesc, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemResetModbusAddressForAlarms, (m_PermissionLevel == 4));
            // strings
            Utils.SetMenuVisibility(toolStripMenuItemAdd, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemInsert, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemCopy, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemPaste, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemRem, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuItemUpdate, (m_PermissionLevel == 4));

            Utils.SetMenuVisibility(toolStripMenuStringsAdd, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuStringsCopy, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuStringsPaste, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(toolStripMenuStringsRemove, (m_PermissionLevel == 4));

            Utils.SetMenuVisibility(toolStripMenuCopyFirstElement, (m_PermissionLevel == 4));

            // MTools Option
            Utils.SetMenuVisibility(mnuEditEDFSettings, (m_PermissionLevel == 4) && Dorrevia.IsDorreviaPC());
            Utils.SetMenuVisibility(mnuEditMUnit, (m_PermissionLevel == 4));
            Utils.SetMenuVisibility(mnuEditLanguages, (m_PermissionLevel == 4));

        }


        private void ExportFiletoolStripMenuItem_Click(System.Object sender, System.EventArgs e) {
            frmImportExportLanguage.ExportLanguage(mcxData, m_CurrentWorkDirectory, m_CurrentCompilePath);
        }

        private void ImportFiletoolStripMenuItem_Click(System.Object sender, System.EventArgs e) {
            // After an import, m_SelectedParentID is reset to 0 before redrawing, and the I/O
            // counts are recomputed.
            frmImportExportLanguage.ImportLanguage(mcxData, m_CurrentCompilePath);
            m_SelectedParentID = 0;
            DrawMcxData();
            SetNumberIOConfig();
        }

        private void ExportMenutoolStripMenuItem_Click(System.Object sender, System.EventArgs e) {
            ExportMenuStructureToExcel();
        }

        private void dataGridViewParam_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // ComboboxOnCellManager decides from the row and column whether to place comboBoxParam
            // over the cell that was entered.
            ComboboxOnCellManager(e.RowIndex, e.ColumnIndex, false);
        }

        private void dataGridViewParam_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // comboBoxParam is hidden when a column is resized or the grid scrolls. It appears
            // again only after a later CellEnter.
            comboBoxParam.Visible = false;
        }

        private void dataGridViewParam_Scroll(object sender, ScrollEventArgs e)
        {
            comboBoxParam.Visible = false;
        }

        private void dataGridViewParam_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
            // Acts only on the first two columns and on data rows. A header has a RowIndex below
            // 0.
            if (e.ColumnIndex > 1 || e.RowIndex < 0)
                return;
            // A row Tag of 0 means no action. A negative Tag holds a menu ID as its negative. A
            // positive Tag is a parameter ID whose ParentID is used. Example: Tag -7 selects
            // parent 7, and Tag 12 uses the ParentID of the parameter with ParamID 12.
            int varID = (int)dataGridViewParam.Rows[e.RowIndex].Tag;
            if (varID == 0)
                return;
            if (varID < 0) {
                m_SelectedParentID = -varID;
            }
            else if (varID > 0) {
                int paramIndex = mcxData.ParamList.FindIndex(param => param.ParamID == varID);
                m_SelectedParentID = mcxData.ParamList[paramIndex].ParentID;
            }
            // The tree node is selected and expanded only if the parent ID is positive and
            // FindSelecteNode finds a node for it.
            if (m_SelectedParentID > 0) {
                TreeNode selNode = FindSelecteNode(m_SelectedParentID);
                if (selNode != null) {
                    treeViewMenu.SelectedNode = selNode;
                    treeViewMenu.SelectedNode.Expand();
                }
            }
        }

    }
}
