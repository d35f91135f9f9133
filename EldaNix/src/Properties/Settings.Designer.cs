namespace EldaNix.Properties
{
    /// <summary>
    /// User settings of the program, kept by the .NET settings store.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The last controller file imported by the OEM front-end.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultPath
        {
            get
            {
                return ((string)(this["DefaultPath"]));
            }
            set
            {
                this["DefaultPath"] = value;
            }
        }
    }
}
