/*
 * Builds parameter lists from a TAppModelTemplate created from the given EldaNixData, combining
 * the template's application parameters with IO configuration parameters selected by
 * UtilityIOParam string sets. The first method filters application parameters and keeps the main
 * switch parameter aside in its own field, while the other two append lists without filtering.
 * Each call builds its own template, so calls share no state.
 */
using System;
using System.Collections.Generic;

namespace EldaNix.OEMTool.Utilities {
    internal class ParameterListGenerator {
        /// <summary>
        /// Names skipped by the filter below; since it holds the main switch name, that parameter
        /// never enters _paramList and reaches only _mainswitch.
        /// </summary>
        private static List<string> _ExceptionList = new List<string> { "Params_MainSwitchSetting" };
        private const string _mainSwitchVarName = "Params_MainSwitchSetting";

        public static ConfigurationParameterList GenerateParameterListWithoutStatusParam(EldaNixData mcxData, bool writeToCtrl = true) {
            ConfigurationParameterList retlist = new ConfigurationParameterList();
            TAppModelTemplate AppTemplate = new TAppModelTemplate(mcxData);
            List<Parameter> IOParameterList = AppTemplate.GetIOParameterList(mcxData, UtilityIOParam.IOConfigParamFunctionsString);
            // IO function parameters come first, and only when writing to the controller with IO
            // config unlocked; otherwise the list starts with application parameters.
            if (writeToCtrl && (!mcxData.LockIOConfig)) {
                foreach (Parameter item in IOParameterList) {
                    retlist._paramList.Add(item);
                }
            }

            foreach (Parameter item in AppTemplate.GetParameterList()) {
                // A parameter failing any test is dropped, unless it is the main switch, which is
                // kept in _mainswitch whatever its Link, status or enabled flags.
                if ((item.Link == -1) && (!item.StatusVarSelected) && (item.Enabled) && !_ExceptionList.Contains(item.VariableName) && !item.AvoidBackup) {
                    retlist._paramList.Add(item);
                }
                else if (item.VariableName == _mainSwitchVarName) {
                    retlist._mainswitch = item;
                }
            }

            if (mcxData.LockIOConfig)
                IOParameterList = AppTemplate.GetIOParameterList(mcxData, UtilityIOParam.LockedIOConfigParamString);
            else
                IOParameterList = AppTemplate.GetIOParameterList(mcxData, UtilityIOParam.IOConfigParamString);

            foreach (Parameter item in IOParameterList) {
                retlist._paramList.Add(item);
            }

            return retlist;
        }

        public static List<Parameter> GenerateParameterList(EldaNixData mcxData) {
            List<Parameter> _parameterList = new List<Parameter>();

            TAppModelTemplate AppTemplate = new TAppModelTemplate(mcxData);

            // IO parameters are appended to the list GetParameterList returns, with no filtering.
            _parameterList = AppTemplate.GetParameterList();

            List<Parameter> IOParameterList = AppTemplate.GetIOParameterList(mcxData, UtilityIOParam.IOConfigParamString);
            foreach (Parameter item in IOParameterList) {
                _parameterList.Add(item);
            }

            return _parameterList;
        }

        public static List<Parameter> GenerateIOParameterList(EldaNixData mcxData, string[] IOStrings) {
            List<Parameter> _parameterList = new List<Parameter>();

            TAppModelTemplate AppTemplate = new TAppModelTemplate(mcxData);

            List<Parameter> IOParameterList = AppTemplate.GetIOParameterList(mcxData, IOStrings);
            foreach (Parameter item in IOParameterList) {
                _parameterList.Add(item);
            }

            return _parameterList;
        }
    }
}
