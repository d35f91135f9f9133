/*
 * Shared enums, constants and one delegate that give names to the codes the tool compares and
 * passes around. They cover application and conversion types, permission levels, I/O categories,
 * list kinds, online states, program states, and the error and result codes. MykDll sets
 * RESPONSE_RESULT values on ComPackage and returns ERROR_CODE values.
 */
namespace EldaNix
{
    /// <summary>
    /// The values 0 to 4 are set explicitly, so reordering the members does not change the numbers
    /// stored or compared.
    /// </summary>
    public enum ConversionTypeEnum
    {
        Standard = 0,
        PartialStandard = 1,
        CloseControlFamily = 2,
        PC550Family = 3,
        CampAppEasy = 4,
    }

    /// <summary>
    /// Other names for values of the ApplicationType byte, as the forms compare them.
    /// </summary>
    public enum ApplicationType
    {
        EVOLUTION_GW = 2,
    }

    public enum MCXApplicationType
    {
        mApNormal = 0,
        mApHVAC = 2,
        mApGeneric = 3,
    }

    public enum TApplicationSubType
    {
        mApStGarage = 0,
    }

    public enum AppTypeEnum
    {
        RemoteUnit = 5,
        AirCooledCondenser = 6,
    }

    public static class APPLICATION_TYPE
    {
        /// <summary>
        /// ConversionTypeEnum has no named member for 7, so the cast keeps the raw number and
        /// ToString on it gives "7" rather than a name.
        /// </summary>
        public const ConversionTypeEnum PROCESS_TANGO_OBD = (ConversionTypeEnum)7;
    }

    /// <summary>
    /// The conversion targets of the C source generator, compared with the ApplicationType byte
    /// (ConversionBasic.ConversionType); the order matters.
    /// </summary>
    public static class Structure
    {
        /// <summary>
        /// Inside Structure this nested class hides EldaNix.ConversionTypeEnum, so an unqualified
        /// reference here means these int constants, which compare with an int or byte without a
        /// cast.
        /// </summary>
        public static class ConversionTypeEnum
        {
            public const int Advanced = 1;
            public const int MCXAQ_200 = 3;
            public const int MCXAQ_211_02 = 4;
        }
    }

    /// <summary>
    /// Permission levels are plain int constants, compared with frmOne's int m_PermissionLevel.
    /// </summary>
    public static class PermissionLevelEnum
    {
        /// <summary>
        /// Development shares the value 4 with PermissionLevels.AdvancedAccess, so a check against
        /// either constant accepts the same level.
        /// </summary>
        public const int Development = 4;
    }

    public static class PermissionLevels
    {
        public const int AdvancedAccess = 4;
    }

    public enum IOTypesEnum
    {
        NotUsed = 0,
    }

    public enum IOCategoryEnum
    {
        AI = 1,
        AO = 2,
        DI = 3,
        DO = 4,
    }

    public enum LIST2READ_TYPE
    {
        PARAM_GRID_LIST = 0,
        ALARM_LIST = 1,
        DI_LIST = 2,
        DO_LIST = 3,
        AI_LIST = 4,
        AO_LIST = 5,
    }

    public enum ONLINE_MODE_STATE
    {
        ONLINE_IDLE = 0,
        ONLINE_READING = 1,
        ONLINE_WRITING = 2,
        ONLINE_UPDATING = 3,
    }

    /// <summary>
    /// iProgress is a plain int count or step chosen by the raiser, not a typed percentage.
    /// </summary>
    public delegate void ProgressInfoChangedHandler(object sender, int iProgress);
}

namespace EldaNix.OEMTool
{
    /// <summary>
    /// SUCCEED (0) is the only success value; callers such as MykDll.processNodeList treat anything
    /// else as failure.
    /// </summary>
    public enum ERROR_CODE
    {
        SUCCEED = 0,
        FAILED = 1,
        MCX_PARSE_ERROR = 2,
        DES_PARSE_ERROR = 3,
        LOAD_CTRL_DEF_ERROR = 4,
        COPY_FILE_ERROR = 5,
        FILE_NOT_FOUND = 6,
        BACKUP_FILE_NOT_COMPATIBLE = 7,
        ERROR_UNPACK_IMAGE_FILE = 8,
        CANNOT_FIND_CTRL_FILE = 9,
        MYKFILE_COPY_ERROR = 10,
        WRITE_ERROR = 11,
        MYK_CONNECTION_ERROR = 12,
        APPLY_SETTING_ERROR = 13,
        USER_REQ_CANCEL = 14,
        COM_TIMEOUT = 15,
        INVALID_ADDRESS = 16,
        PARSE_ERROR_MISSING_FAMILYNAME = 17,
        PARSE_ERROR_MISSING_NAME = 18,
        PARSE_ERROR_MISSING_VERSION = 19,
        PARSE_ERROR_MISSING_ID = 20,
        PARSE_ERROR_MISSING_HWMODEL = 21,
    }

    public enum PROPRAM_STATE
    {
        STARTED = 0,
        PROJECT_LOADING = 1,
        PROJECT_LOADED = 2,
        PROJECT_SAVED = 3,
        PROJECT_MODIFIED = 4,
    }
}

namespace EldaNix.OEMTool.Models
{
    /// <summary>
    /// MykDll resets this to OK at the start of a read or write pass and replaces it with
    /// CANCEL_REQ, TIMEOUT or ERROR when the pass stops early.
    /// </summary>
    public enum RESPONSE_RESULT
    {
        OK = 0,
        INIT = 1,
        ERROR = 2,
        TIMEOUT = 3,
        CANCEL_REQ = 4,
    }
}

namespace EldaNix.OEMTool.UI
{
    public enum PROGRESS_UPDATE_MODE
    {
        MANUAL = 0,
        AUTO = 1,
    }
}
