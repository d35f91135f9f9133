/*
 * Reads package header fields from an XML stream into a Package model and returns an ERROR_CODE.
 * parse wraps the stream in an XmlTextReader with external resolution disabled and hands it to
 * parseRead. parseRead walks the elements, copies the text of known tags into the model, and stops
 * at SelectedLanguage or at the first empty required field. The model's isPackageInfoCorrect check
 * then sets the final code, and any exception during reading becomes MCX_PARSE_ERROR.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace EldaNix.OEMTool.Parsers
{
    class EldaNixParser
    {

        /// <summary>
        /// Tags are matched by name at any depth, and a repeated tag overwrites the earlier value.
        /// Fields are written into the caller's Package as they are read, so after a failure it may
        /// hold only some of them.
        /// </summary>
        private static ERROR_CODE parseRead(XmlReader reader, ref Models.Package packInfo)
        {
            ERROR_CODE ret = ERROR_CODE.SUCCEED;

            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "AppFamilyName")
                        {
                            packInfo._appFamilyName = reader.ReadString();

                            // ReadString returns the element's text content. Whitespace-only text
                            // counts as missing for each of the four required fields and ends the
                            // loop.
                            if (string.IsNullOrWhiteSpace(packInfo._appFamilyName))
                            {
                                ret = ERROR_CODE.PARSE_ERROR_MISSING_FAMILYNAME;
                                break;
                            }
                        }
                        else if (reader.Name == "AppName")
                        {
                            packInfo._appName = reader.ReadString();

                            if (string.IsNullOrWhiteSpace(packInfo._appName))
                            {
                                ret = ERROR_CODE.PARSE_ERROR_MISSING_NAME;
                                break;
                            }
                        }
                        else if (reader.Name == "AppID")
                        {
                            packInfo._appId = reader.ReadString();

                            if (string.IsNullOrWhiteSpace(packInfo._appId))
                            {
                                ret = ERROR_CODE.PARSE_ERROR_MISSING_ID;
                                break;
                            }
                        }
                        else if (reader.Name == "AppVersion")
                        {
                            packInfo._softwareVersion = reader.ReadString();

                            if (string.IsNullOrWhiteSpace(packInfo._softwareVersion))
                            {
                                ret = ERROR_CODE.PARSE_ERROR_MISSING_VERSION;
                                break;
                            }
                        }
                        else if (reader.Name == "AppDescription")
                        {
                            // Description, model and tool version are optional, so empty text is
                            // stored without setting an error.
                            packInfo._appDescription = reader.ReadString();
                        }
                        else if (reader.Name == "MCXModel")
                        {
                            packInfo._mcxHardwareModel = reader.ReadString();
                        }
                        else if (reader.Name == "EldaNixVersion")
                        {
                            packInfo._EldaNixVersion = reader.ReadString();
                        }
                        //stop reading more XML code
                        else if (reader.Name == "SelectedLanguage")
                        {
                            break;
                        }
                    }
                }

                // This runs after every normal exit from the loop, including the early breaks, so
                // its result replaces any code set inside the loop.
                ret = packInfo.isPackageInfoCorrect();

            }
            catch (Exception e)
            {
                // Malformed XML, or any other exception, is written to the console and reported as
                // a parse error instead of being rethrown.
                Console.WriteLine(e);
                ret = ERROR_CODE.MCX_PARSE_ERROR;
            }

            return ret;
        }

        
        public static ERROR_CODE parse(Stream stream, ref Models.Package packInfo)
        {
            ERROR_CODE ret = ERROR_CODE.SUCCEED;
            XmlReader reader = null;

            using (XmlTextReader r = new XmlTextReader(stream))
            {
                // With XmlResolver set to null, the reader does not fetch external DTDs or
                // entities named in the document.
                r.XmlResolver = null;
                reader = r;
                ret = parseRead(reader, ref packInfo);
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return ret;
        }
    }
}
