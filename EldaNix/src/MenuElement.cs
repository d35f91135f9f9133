using System.Collections.Generic;

namespace EldaNix
{
    /// <summary>
    /// struct representing a menu/group/folder
    /// </summary>
    public class MenuElement
    {
        /// <summary>
        /// menu/group ID
        /// </summary>
        public int MenuID;
        /// <summary>
        /// read only, menu/group label
        /// </summary>
        public string Label;
        /// <summary>
        /// List of label per language
        /// </summary>
        public List<LanguageDescription> LanguageDescriptionList = new List<LanguageDescription>();
        /// <summary>
        /// menu/group description
        /// </summary>
        public string Description;
        /// <summary>
        /// parent ID
        /// </summary>
        public int ParentID;
        /// <summary>
        /// read only, level in the tree
        /// </summary>
        public byte Level;
        /// <summary>
        /// string with the file name and the label output to select the menu, empty if unused. read only
        /// </summary>
        public string OutCodeRef;
        /// <summary>
        /// outcode id related to this menu
        /// </summary>
        public int OutCodeID;
        /// <summary>
        /// boolean to define if the menu/group is enabled or not
        /// </summary>
        public bool Enabled;
        /// <summary>
        /// read-only, dependences of this menu/group
        /// </summary>
        public string Dependence;
        /// <summary>
        /// read only, visibility limit of this menu/group
        /// </summary>
        public string Visibility;
        /// <summary>
        /// Has no ShouldSerialize guard, so it is always written even when null or empty.
        /// </summary>
        public string VariableName;
    }
}
