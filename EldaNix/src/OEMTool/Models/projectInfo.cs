
/*
 * Groups a project's file name, description, current path and controller details, the last
 * starting as a new controllerInfo.
 */
namespace EldaNix.OEMTool.Models
{
    class projectInfo
    {
        public string _fileName { set; get; }
        public string _projectDescription { set; get; }
        public controllerInfo _controllerInfo = new controllerInfo();

        public string _currentProjectPath { set; get; }
    }
}
