/*
 * Groups the tool's fixed values into small static classes: user-facing error and message texts,
 * status colors, file names and extensions, dialog filters, value-type tags, communication enums
 * and Modbus register numbers. Nothing here holds logic. Other code reads these members directly,
 * so changing a value changes the behavior wherever it is read.
 */
namespace EldaNix.OEMTool
{
    class OEMToolErrorText
    {
        /// <summary>
        /// The messages are keyed only by their position. Inserting, removing or reordering an
        /// entry shifts the text that every later index returns. Index 0 is the success text.
        /// </summary>
        public static string[] ErrorStr = new string[] {
	                                              "Success"
                                                , "Failed"
                                                , "Error when parsing controller definition file"
                                                , "Error when parsing description file"
                                                , "Error when load controller definition file"
                                                , "Error when moving file"
                                                , "File not found"
                                                , "Backup file is not compatible"
                                                , "Error when unpack image file"
                                                , "Can not find the controller definition file"
                                                , "Error in Copy Procedure"
                                                , "Error when write the file"
                                                , "No connection to MYK"
                                                , "Controller is not the same model"
                                                , "User request cancel operation"
                                                , "Communication Timeout"
                                                , "Please select the correct address"
                                                , "Missing controller's Family name information"
                                                , "Missing controller's name information"
                                                , "Missing controller's ID version"
                                                , "Missing controller's ID information"
                                              };

        /// <summary>
        /// Generic failure text that is not part of the ErrorStr table.
        /// </summary>
        public const string _defaultErrorStr = "Failed to complete the operation";
        public const string _attention = "Attention";
        public const string _info = "Information";
    }

    /// <summary>
    /// Status colors named by the state they mark: green for online, red for a communication error,
    /// white for idle.
    /// </summary>
    class OEMToolColorTheme
    {
        public static System.Drawing.Color _ONLINE = System.Drawing.Color.Green;
        public static System.Drawing.Color _COMMERR = System.Drawing.Color.Red;
        public static System.Drawing.Color _IDLE = System.Drawing.Color.White;
    }

    class OEMToolConst
    {

        /// <summary>
        /// Upper bounds given as counts: at most 5 recent files, and 200 characters for a backup
        /// file name.
        /// </summary>
        public const int _MAX_RECENT_FILES              = 5;
        public const int _MAX_BACKUP_FILE_LENGTH        = 200;

        /// <summary>
        /// Two forms of the application name. The first ends in a space; the second ends in " --- "
        /// so that text can follow a separator.
        /// </summary>
        public const string _strAppName2                = "AK-PT 50 ";
        public const string _strAppName                 = "AK-PT 50 --- ";
        public const string _strNewPrjName              = "New Project";
        public const string _imagesDir                  = "images";
        public const string _imagesExtension            = ".bmp";
        /// <summary>
        /// The extensions include their leading dot, so they can be appended straight to a base
        /// name. _packageListFile and _configFile are complete file names.
        /// </summary>
        public const string _pkExtension                = ".pk";
        public const string _packageDesExtension        = ".des";
        public const string _packageListFile            = "OEMTools.pdes";
        public const string _configFile                 = "config.xml";
        public const string _prjExtension               = ".csf";
        public const string _mcxName                    = "MCXApp";
        public const string _mcxExtension               = ".mcxs";
        public const string _cdfExtension               = ".cdf";
        public const string _ctrlPackageExtension       = ".cpf";
        /// <summary>
        /// Standard file-dialog filter strings made of description and pattern pairs separated by
        /// "|". Each description must be followed by its own pattern.
        /// </summary>
        public const string _openCtrlPackageFilter      = "CDF (*.cdf)|*.cdf|Controller package files (*.cpf)|*.cpf";
        public const string _openBackupFilter           = "Backup files (*.csf)|*.csf";
        public const string _folderFilter               = "Folders|\n";
        public const string _defaultLangeuage           = "EN";

        /// <summary>
        /// Status texts for the two working modes.
        /// </summary>
        public const string _WORK_ONLINE   = "WORKING ONLINE";
        public const string _WORK_OFFLINE  = "WORKING OFFLINE";
    }

    class OEMToolText
    {
        public const string _selectFolderBrowser        = "Select the directory you want to save the project.";
        public const string _overrideComfirm            = "The Controller file already exist. Do you want to import anyway?";
        public const string _saveBeforeExit             = "Do you want to save before exiting?";
        public const string _importOK                   = "Import is completed.";
        public const string _copyMyKey                  = "Copy file(s) to MyKey is complete.";
        public const string _loadPrjOK                  = "Project is loaded.";
        public const string _savePrjOK                  = "Saving is completed.";
        public const string _ApplyPrj2CtrlOK            = "Copy settings to controller is done.";
        public const string _UploadFormCtrlOK           = "Uploading data from controller is done.";

        /// <summary>
        /// These prefixes end in ": " so that a parameter name can be appended directly.
        /// </summary>
        public const string _Uploading                  = "Read parameter: ";
        public const string _UploadingTitle             = "Uploading data from controller";
        public const string _UploadingCtrlDef           = "Loading controller file";
        public const string _UploadingData              = "Loading data";
        
        public const string _ApplySetting               = "Write parameter: ";
        public const string _ApplySettingTitle          = "Copy settings to controller";
        public const string _ApplyParamsTitle           = "Copy parameters to controller";

        public const string _ApplyIOsTitle              = "Copy IO settings to controller";


        public const string _turnMainSwitchOff          = "Main switch is ON. Main switch must be OFF to be able to continue. Do you want to set it off?";
        public const string _limitBackupFileLength      = "Please limit the filename's length to 8 characters";

        /// <summary>
        /// They start with a newline so they can be appended to another message, with the Modbus
        /// address written after them.
        /// </summary>
        public const string _writeTimeOutError          = "\nCan not write modbus address: ";
        public const string _readTimeOutError           = "\nCan not read modbus address: ";

        public const string _textUPLOAD                 = "UPLOAD";
        public const string _textCONNECT                = "CONNECTING";
        public const string _textCOPY_SETTINGS          = "Do want want to copy your current settings to controller";
        public const string _textINFORM_OFFLINE         = "Parameter updating operation is failed. Work continues in offline mode";
    }
    class OEMToolUnitType
    {
        /// <summary>
        /// Value-type tags are kept as strings rather than an enum. Matching against them is
        /// therefore a text comparison, and case and spelling must agree exactly.
        /// </summary>
        public const string _U1     = "U1";
        public const string _U8     = "U8";
        public const string _S8     = "S8";
        public const string _U16    = "U16";
        public const string _S16    = "S16";
        public const string _U32    = "U32";
        public const string _S32    = "S32";
        public const string _F32    = "F32";
    }
    class OEMToolComm
    {
        public const int _maxCanNode = 127;

        /// <summary>
        /// READ is 0, and WRITE implicitly takes the next value, 1.
        /// </summary>
        public enum ComDirection
        {
            READ = 0,
            WRITE
        }
    }

    public class OEMToolOnline
    {
        /// <summary>
        /// UPLOADED is 0 and CONNECTING is 1.
        /// </summary>
        public enum OnlineMode
        {
            UPLOADED = 0,
            CONNECTING
        }
    }

    class OEMToolModbusAddr
    {
        /// <summary>
        /// Register numbers are held as ushort, matching 16-bit Modbus addressing (0 to 65535). The
        /// three code-number registers are consecutive, 5013 to 5015.
        /// </summary>
        public const ushort _appIdAddrModIndex  = 5002;
        public const ushort _swVerAddrModIndex  = 2003;

        public const ushort _majorCodeNo        = 5013;
        public const ushort _letterCodeNo       = 5014;
        public const ushort _minorCodeNo        = 5015;
    }
}
