/*
 * Holds user interface preferences: parameter grid display flags, plus window position, recent
 * searches, recent files and update-check settings. Each of these objects is created on
 * construction, so none start null.
 */
using LandeTec;

namespace EldaNix
{
    public class EldaNixGlobalConfigSettings
    {
        public string ParamsHiddenColumns;
        public bool GrayUnusedParam = false;
        public bool ShowMLColumn = true;
        public bool HideUnusedParams = true;

        public TSaveWindowPosition MainWindowPos = new TSaveWindowPosition();
        public TMRUListHelper MRUSearch = new TMRUListHelper();
        public TMRUListHelper MRUFiles = new TMRUListHelper();
        public TNewWebVersionHelper.TConfig NewVersionCheckConfig = new TNewWebVersionHelper.TConfig();
    }
}
