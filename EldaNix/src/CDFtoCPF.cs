/*
 * Builds a controller package from a controller definition: it parses the .cdf bytes, derives a
 * project and a package description from them, serializes both to XML and zips them together with
 * the unchanged .cdf. GetEldaNixData maps the parsed definition onto the project, with
 * AddFunctions and the New* helpers building its elements. CreateCPF owns the order: the
 * definition must parse before anything is built, and the .cpf file is opened only after every
 * entry's content is ready.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using LandeTec;
using EldaNix.OEMTool.Models;

namespace EldaNix
{
    /// <summary>
    /// Turns a controller definition file (.cdf, see TCDF) into a controller package: the zip
    /// &lt;controllerDefinitionDir&gt;cdf\&lt;name&gt;.cpf holding the project &lt;name&gt;_cdf.mcxs,
    /// the package description &lt;name&gt;.des and the .cdf itself.
    /// </summary>
    static class CDFtoCPF
    {
        /// <summary>
        /// cdfSource holds the .cdf content when it comes out of a package; with null the .cdf is
        /// read from sourceFile. The package is named after sourceFile; a .cdf that can't be read
        /// gives none, and the import reports the package it doesn't find.
        /// </summary>
        public static void CreateCPF(string sourceFile, byte[] cdfSource, string controllerDefinitionDir)
        {
            // The bytes read here are stored in the package as they are, so the .cdf entry always
            // matches what was parsed.
            if (cdfSource == null)
                cdfSource = File.ReadAllBytes(sourceFile);
            TCDF cdf;
            // A parse failure is printed to the console and ends the call, so no directory or .cpf
            // is created.
            try
            {
                cdf = TCDF.Load(new MemoryStream(cdfSource));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return;
            }
            string name = Path.GetFileNameWithoutExtension(sourceFile);

            PackageDes des = new PackageDes();
            des._productCode = cdf.ProductCodes;

            // The entry order is relied on below: index 0 is the project, 1 the description and 2
            // the raw .cdf.
            ZipArchive.ZipArchiveEntry[] entries = {
                new ZipArchive.ZipArchiveEntry(name + "_cdf.mcxs"),
                new ZipArchive.ZipArchiveEntry(name + ".des"),
                new ZipArchive.ZipArchiveEntry(name + ".cdf") };
            entries[0].Content = Serialize(GetEldaNixData(cdf));
            entries[1].Content = Serialize(des);
            entries[2].Content = cdfSource;

            // The path is built by concatenation, so controllerDefinitionDir must already end with
            // a directory separator.
            Directory.CreateDirectory(controllerDefinitionDir + "cdf");
            // File.Create replaces an existing package of the same name.
            using (FileStream fs = File.Create(Path.Combine(controllerDefinitionDir + "cdf", name + ".cpf")))
                new ZipArchive().CreateZip(fs, entries);
        }

        private static byte[] Serialize(object o)
        {
            // Disposing the writer closes the stream, but ToArray still works on a closed
            // MemoryStream; the bytes begin with the UTF-8 byte order mark that StreamWriter
            // writes for Encoding.UTF8.
            MemoryStream ms = new MemoryStream();
            using (StreamWriter sw = new StreamWriter(ms, Encoding.UTF8))
                new XmlSerializer(o.GetType()).Serialize(sw, o);
            return ms.ToArray();
        }

        /// <summary>
        /// The project of the definition: a root menu with a parameter and a status variable menu,
        /// one parameter per register, the pins unassigned and, per I/O kind, the "not used"
        /// function followed by the virtual I/O functions named after the variable that holds
        /// them.
        /// </summary>
        private static EldaNixData GetEldaNixData(TCDF cdf)
        {
            EldaNixData data = new EldaNixData();
            data.EldaNixVersion = Program.ProgramVer;
            data.AppFamilyName = cdf.AppFamilyName;
            data.AppName = cdf.AppName;
            data.AppID = cdf.AppID;
            data.AppVersion = cdf.AppVersion;
            data.AppDescription = cdf.AppDescription;
            data.MCXModel = cdf.MCXModel;
            data.MCXExpansion = "NO";
            data.GatewayData = new GatewayConfig();

            // English is the only language, and every description made by NewDescription uses its
            // code "EN".
            LanguageElement lang = new LanguageElement();
            lang.Code = "EN";
            lang.Name = "English";
            lang.Checked = true;
            data.LanguageList.Add(lang);

            // Menu IDs 1 to 3 are fixed: PAR and STV hang under MAI, and parameters refer to them
            // by ID below.
            data.MenuList.Add(NewMenu(1, 0, "MAI", cdf.AppName, true));
            data.MenuList.Add(NewMenu(2, 1, "PAR", "Parameters", true));
            data.MenuList.Add(NewMenu(3, 1, "STV", "Status var", false));

            // Entry 0 of cdf.Params is skipped, and ParamID is the position in cdf.Params: with
            // four entries the parameters get IDs 1, 2 and 3.
            for (int i = 1; i < cdf.Params.Count; i++)
            {
                TCDF.TParam cp = cdf.Params[i];
                Parameter p = new Parameter();
                p.ParamID = i;
                // Status variables go under the STV menu (ID 3), all others under PAR (ID 2).
                p.ParentID = cp.StatusVar ? 3 : 2;
                p.Label = cp.Label;
                p.Description = cp.Description;
                p.LanguageDescriptionList.Add(NewDescription(cp.Description));
                p.VariableName = cp.Name;
                p.ModbusIndex = cp.ModbusIndex;
                p.VarType = cp.VarType;
                p.Min = cp.Min;
                p.Max = cp.Max;
                p.DefaultValue = cp.DefaultValue;
                p.Decimals = cp.Decimals;
                // Null unit and text values become "", so later code can compare them as strings
                // without null checks.
                p.Unit = cp.Unit ?? "";
                p.TextValues = cp.TextValues ?? "";
                // A language entry for the enumeration texts is added only when there are texts.
                if (p.TextValues != "")
                    p.LanguageTextValueList.Add(NewDescription(p.TextValues));
                p.RW = cp.RW;
                // An empty visibility means no rule; ConversionBasic.GetRuleIndex gives it rule
                // number 0.
                p.Visibility = "";
                p.Enabled = true;
                p.StatusVarSelected = cp.StatusVar;
                data.ParamList.Add(p);
            }

            data.AnalogInputInstance.AvailableAnalogInputNumber = cdf.AINumber;
            data.AnalogOutputInstance.AvailableAnalogOutputNumber = cdf.AONumber;
            data.DigitalInputInstance.AvailableDigitalInputNumber = cdf.DINumber;
            data.DigitalOutputInstance.AvailableDigitalOutputNumber = cdf.DONumber;
            // Pins are numbered from 1; a count of zero or less adds no pins. Each pin's variable
            // name matches the define of the "not used" function that AddFunctions writes for its
            // kind.
            for (int i = 1; i <= cdf.AINumber; i++)
            {
                AnalogInputConfig c = new AnalogInputConfig();
                c.Index = i;
                c.TypeCode = "NO";
                c.VariableName = "AI_Not_Used";
                data.AnalogInputInstance.AIConfigList.Add(c);
            }
            for (int i = 1; i <= cdf.AONumber; i++)
            {
                AnalogOutputConfig c = new AnalogOutputConfig();
                c.Index = i;
                c.TypeCode = "NO";
                c.VariableName = "AO_Not_Used";
                data.AnalogOutputInstance.AOConfigList.Add(c);
            }
            for (int i = 1; i <= cdf.DINumber; i++)
                data.DigitalInputInstance.DIConfigList.Add(NewDigitalIO(i, "DI_Not_Used"));
            for (int i = 1; i <= cdf.DONumber; i++)
                data.DigitalOutputInstance.DOConfigList.Add(NewDigitalIO(i, "DO_Not_Used"));

            AddFunctions(cdf, IOCategoryEnum.AI, data.AnalogInputInstance.AIFunctionList);
            AddFunctions(cdf, IOCategoryEnum.AO, data.AnalogOutputInstance.AOFunctionList);
            AddFunctions(cdf, IOCategoryEnum.DI, data.DigitalInputInstance.DIFunctionList);
            AddFunctions(cdf, IOCategoryEnum.DO, data.DigitalOutputInstance.DOFunctionList);

            foreach (TCDF.TIOType t in cdf.IOTypes)
            {
                // Any category other than AI builds an AvailableAOType, but only AI and AO types
                // are added to a list, so a type of any other category ends up in neither.
                IOType type = t.IOCategory == (int)IOCategoryEnum.AI ? (IOType)new AvailableAIType() : new AvailableAOType();
                type.TypeID = (int)t.Value;
                type.TypeCode = t.TypeCode;
                type.BasicTypeID = t.BasicTypeID;
                if (t.IOCategory == (int)IOCategoryEnum.AI)
                    data.AvailableAITypeList.Add(type);
                else if (t.IOCategory == (int)IOCategoryEnum.AO)
                    data.AvailableAOTypeList.Add(type);
            }
            return data;
        }

        private static void AddFunctions(TCDF cdf, IOCategoryEnum cat, List<IOFunction> list)
        {
            // The "not used" function comes first in each list; for IOCategoryEnum.DI its define
            // is "DI_Not_Used", the enum name followed by "_Not_Used".
            IOFunction notUsed = new IOFunction();
            notUsed.FunctionCode = "NO";
            notUsed.FunctionDescription = "Not used";
            notUsed.FunctionDefine = cat.ToString() + "_Not_Used";
            list.Add(notUsed);
            // Only virtual I/O of the requested category is kept, in the order of cdf.VirtualIO.
            foreach (TCDF.TVirtualIO v in cdf.VirtualIO)
            {
                if (v.IOCategory != (int)cat)
                    continue;
                IOFunction f = new IOFunction();
                f.FunctionID = (int)v.FunctionID;
                f.FunctionDescription = v.Description;
                // The define is the variable name of the parameter that UsefulFunctions finds for
                // this category and function ID, and the code repeats it.
                f.FunctionDefine = UsefulFunctions.GetVaraibleName(cdf.Params, UsefulFunctions.GetVaraibleNameIndex(cdf.VirtualIO, cat, v.FunctionID));
                f.FunctionCode = f.FunctionDefine;
                f.LanguageDescriptionList.Add(NewDescription(v.Description));
                list.Add(f);
            }
        }

        private static MenuElement NewMenu(int id, int parentID, string label, string description, bool enabled)
        {
            MenuElement m = new MenuElement();
            m.MenuID = id;
            m.ParentID = parentID;
            m.Label = label;
            m.Description = description;
            m.LanguageDescriptionList.Add(NewDescription(description));
            m.Enabled = enabled;
            // The menu's variable name is its label with a prefix: "PAR" gives "Menu_PAR".
            m.VariableName = "Menu_" + label;
            return m;
        }

        private static DigitalIOConfig NewDigitalIO(int index, string variableName)
        {
            // Only index and variable name are set; polarity keeps the default of DigitalIOConfig.
            DigitalIOConfig c = new DigitalIOConfig();
            c.Index = index;
            c.VariableName = variableName;
            return c;
        }

        private static LanguageDescription NewDescription(string description)
        {
            LanguageDescription d = new LanguageDescription();
            d.LanguageID = "EN";
            d.Description = description;
            return d;
        }
    }
}
