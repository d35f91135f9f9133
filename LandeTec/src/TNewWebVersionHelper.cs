using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace LandeTec
{
    /// <summary>
    /// The latest-version record a version service hands out as XML, e.g.
    /// &lt;TWebVersionChecker&gt;&lt;Version&gt;3.1.0&lt;/Version&gt;&lt;MoreInfoUrl&gt;…&lt;/MoreInfoUrl&gt;&lt;/TWebVersionChecker&gt;.
    /// </summary>
    public class TWebVersionChecker
    {
        public string Version;
        public string MoreInfoUrl;

        /// <summary>
        /// Downloads the record from url; null when the service can't be reached or answers
        /// something else.
        /// </summary>
        internal static TWebVersionChecker Download(string url)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Proxy = null;
                    return Utils.LoadXMLParamsFromString<TWebVersionChecker>(wc.DownloadString(url), null);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal bool IsNewerThan(Version v)
        {
            Version web;
            return System.Version.TryParse(Version, out web) && web > v;
        }
    }

    /// <summary>
    /// Asks the version service, in the background, whether a newer program is out.
    /// </summary>
    public class TNewWebVersionHelper
    {
        public delegate void VersionInfoAvailable(bool NotifyNewVer, TWebVersionChecker info);

        /// <summary>
        /// Kept in the program's settings. ServiceUrl is formatted with the program name ({0});
        /// by default it points at this machine.
        /// </summary>
        public class TConfig
        {
            public string ServiceUrl = "http://127.0.0.1/version/{0}.xml";
            public DateTime LastCheck = DateTime.MinValue;
        }

        public string ProgramName = "";
        public TConfig Config = new TConfig();

        private TWebVersionChecker WebVersion;

        public TWebVersionChecker GetWebVersion()
        {
            return WebVersion;
        }

        /// <summary>
        /// Checks at most once a day unless bForce. When the service answers, fn runs on the
        /// caller's (UI) thread with NotifyNewVer true if its version is newer than this program;
        /// a missing service is silent.
        /// </summary>
        public void CheckNewVersion(bool bForce, VersionInfoAvailable fn)
        {
            if (!bForce && Config.LastCheck.Date == DateTime.Today) return;
            SynchronizationContext ui = SynchronizationContext.Current ?? new SynchronizationContext();
            string url = string.Format(Config.ServiceUrl, ProgramName);
            Task.Run(() =>
            {
                TWebVersionChecker info = TWebVersionChecker.Download(url);
                if (info == null) return;
                Config.LastCheck = DateTime.Now;
                WebVersion = info;
                ui.Post(x => fn(info.IsNewerThan(TProgramInfo.GetProgramVersion()), info), null);
            });
        }
    }
}
