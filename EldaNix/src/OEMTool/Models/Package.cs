/*
 * Models the package catalogue read and written by XmlSerializer: each Package describes one
 * application build, and PackagesList holds them with lookups by application, version, file and
 * date. productVersion, productVersionList and SupportedProductList form a second index, from
 * family name to application name to a sorted list of integer versions, from which the newest
 * version of an application can be read.
 */
using EldaNix.OEMTool.Utilities;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System;

namespace EldaNix.OEMTool.Models
{
    public class Package
    {
        [XmlElement("File")]
        public string _file { set; get; }

        [XmlElement("FileDate")]
        public string _fileDate { set; get; }

        [XmlElement("AppName")]
        public string _appName { set; get; }

        [XmlElement("AppFamilyName")]
        public string _appFamilyName { set; get; }

        [XmlElement("SoftwareVersion")]
        public string _softwareVersion { set; get; }

        [XmlElement("AppId")]
        public string _appId { set; get; }

        [XmlElement("AppDescription")]
        public string _appDescription { set; get; }

        /// <summary>
        /// Serialized as AppHardwareModel, a name different from the property's.
        /// </summary>
        [XmlElement("AppHardwareModel")]
        public string _mcxHardwareModel { set; get; }

        [XmlElement("EldaNixVersion")]
        public string _EldaNixVersion { set; get; }

        /// <summary>
        /// Starts as an empty list, so a new Package never holds null here.
        /// </summary>
        [XmlArray("ProductCodes"), XmlArrayItem("ProductCode")]
        public List<string> _productCode = new List<string>();

        /// <summary>
        /// Checks the fields in a fixed order and reports only the first missing one; a null, empty
        /// or whitespace-only value counts as missing. For example, with both name and id blank the
        /// result is PARSE_ERROR_MISSING_NAME.
        /// </summary>
        public ERROR_CODE isPackageInfoCorrect()
        {
            ERROR_CODE retCode = ERROR_CODE.SUCCEED;
            if (string.IsNullOrWhiteSpace(_appFamilyName))
            {
                retCode = ERROR_CODE.PARSE_ERROR_MISSING_FAMILYNAME;
            }
            else if (string.IsNullOrWhiteSpace(_appName))
            {
                retCode = ERROR_CODE.PARSE_ERROR_MISSING_NAME;
            }
            else if (string.IsNullOrWhiteSpace(_appId))
            {
                retCode = ERROR_CODE.PARSE_ERROR_MISSING_ID;
            }
            else if (string.IsNullOrWhiteSpace(_softwareVersion))
            {
                retCode = ERROR_CODE.PARSE_ERROR_MISSING_VERSION;
            }
            return retCode;
        }
    }

    public class PackagesList
    {
        [XmlElement("LastModified")]
        public string _lastModified;

        [XmlArray("Packages"), XmlArrayItem("Package")]
        public List<Package> _packages = new List<Package>();

        /// <summary>
        /// The key used depends on which argument is empty: an empty appName matches on appId and
        /// version, and an empty appId matches on appName and version; when both are given the
        /// result is null. Matches are exact, case-sensitive string comparisons, and the first
        /// match is returned.
        /// </summary>
        public Package findPackage(string appName, string appId, string softwareVers)
        {
            Package retPackage = null;
            if (string.IsNullOrEmpty(appName))
                retPackage = _packages.Find(item => item._appId == appId && item._softwareVersion == softwareVers);
            else if (string.IsNullOrEmpty(appId))
                retPackage = _packages.Find(item => item._appName == appName && item._softwareVersion == softwareVers);
            return retPackage;
        }

        /// <summary>
        /// An empty or null filedate returns null without searching.
        /// </summary>
        public Package findPackage(string filedate, string filename)
        {
            Package retPackage = null;
            if (!string.IsNullOrEmpty(filedate))
                retPackage = _packages.Find(item => item._fileDate == filedate && item._file == filename);
            return retPackage;
        }

        /// <summary>
        /// Matches on application name and software version only; appId is not compared.
        /// </summary>
        public Package findPackage(Package packInfo)
        {
            Package retPackage = null;

            if (packInfo != null)
            {
                retPackage = _packages.Find(item => item._appName == packInfo._appName && item._softwareVersion == packInfo._softwareVersion);
            }
            return retPackage;
        }

        /// <summary>
        /// Removes the first package with the same name and version as packInfo; when none matches,
        /// null is passed to Remove.
        /// </summary>
        public void removePackage(Package packInfo)
        {
            Package package = null;
            package = findPackage(packInfo);

            if (packInfo != null)
                _packages.Remove(package);
        }
    }

    /// <summary>
    /// Holds distinct integer versions, kept in ascending order by sorting after each new addition.
    /// </summary>
    class productVersion
    {
        public List<int> _swVersionList = new List<int>();

        public void addSupportVersion(int swVers)
        {
            if (!_swVersionList.Contains(swVers))
            {
                _swVersionList.Add(swVers);
                _swVersionList.Sort();
            }
        }
    }

    class productVersionList
    {
        public Dictionary<string, productVersion> _productVersionList = new Dictionary<string, productVersion>();

        /// <summary>
        /// Keeps each application's version list free of duplicates and sorted; unparseable
        /// versions, where the conversion returns -1, are ignored.
        /// </summary>
        public void addAppVersion(string appName, string swVers)
        {
            productVersion pv = null;
            int convertedValue = UtilityConverter.convertVersion2Integer(swVers);
            if (convertedValue != -1)
            {
                if (!_productVersionList.ContainsKey(appName))
                {
                    pv = new productVersion();
                }
                else
                {
                    pv = _productVersionList[appName];
                }
                pv.addSupportVersion(convertedValue);
                // Writing the entry back is what stores a new productVersion; for an existing one
                // it stores the same object again.
                _productVersionList[appName] = pv;
            }
        }

        /// <summary>
        /// Returns null for an unknown application, otherwise the highest version converted back to
        /// a string. Entries made by addAppVersion always hold at least one version, so First finds
        /// one.
        /// </summary>
        public string findNewestVersion(string appName)
        {
            string version = null;

            if (_productVersionList.ContainsKey(appName))
            {
                List<int> sortedList = _productVersionList[appName]._swVersionList.OrderByDescending(x => x).ToList();
                if (sortedList != null)
                    version = UtilityConverter.convertVersion2String(sortedList.First());
            }

            return version;
        }
    }

    /// <summary>
    /// Maps a family name to that family's applications and their versions.
    /// </summary>
    class SupportedProductList
    {
        public Dictionary<string, productVersionList> _sortedProductList = new Dictionary<string, productVersionList>();

        public void addAppplication(string appFamilyName, string appName, string swVers)
        {
            productVersionList pvl = null;
            // Calls with an empty family or application name are ignored, and a version that does
            // not convert is dropped in addAppVersion.
            if (!string.IsNullOrEmpty(appFamilyName) && !string.IsNullOrEmpty(appName))
            {
                if (!_sortedProductList.ContainsKey(appFamilyName))
                {
                    pvl = new productVersionList();
                }
                else
                {
                    pvl = _sortedProductList[appFamilyName];
                }
                pvl.addAppVersion(appName, swVers);
                _sortedProductList[appFamilyName] = pvl;
            }
        }
    }
}
