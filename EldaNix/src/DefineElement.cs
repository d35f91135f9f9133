namespace EldaNix
{
    /// <summary>
    /// Holds a named define with its value, whether it is enabled, and its dependence rule.
    /// </summary>
    public class DefineElement
    {
        /// <summary>
        /// define name
        /// </summary>
        public string Name;
        /// <summary>
        /// define value
        /// </summary>
        public string Value;
        /// <summary>
        /// Free text; it is not parsed anywhere in this class.
        /// </summary>
        public string Description;
        public bool Enabled;
        /// <summary>
        /// define available to set by the user
        /// </summary>
        public bool Available;
        /// <summary>
        /// LockedFromDependence defaults to false and is written even when false.
        /// </summary>
        public string Dependence;
        public bool LockedFromDependence = false;
    }
}
