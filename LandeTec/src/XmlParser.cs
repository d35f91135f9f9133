/*
 * Turns XML text into a tree of XmlTag nodes and back, and escapes text for XML. LoadXmlData
 * streams the input with XmlReader and keeps a stack of open elements under a nameless wrapper
 * tag; attributes become child tags flagged IsAttribute, and text is appended to the open
 * element's Value. Lookup methods on XmlTag search the children by name and fall back to the
 * shared EmptyItem, which IsNullOrEmpty recognises. SaveXmlData writes a tree back as indented XML
 * with no declaration.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LandeTec;
using static LandeTec.TTokenizer;

namespace LandeTec {
    public class XmlParser {
        /// <summary>
        /// One shared instance is returned on failed lookups so calls can be chained; anything
        /// added to it shows up in every later miss.
        /// </summary>
        private static XmlTag EmptyItem = new XmlTag();
        public class XmlTag {
            /// <summary>
            /// Holds attributes and child elements together; the parser adds an element's
            /// attributes before any of its child elements.
            /// </summary>
            public List<XmlTag> Childs = new List<XmlTag>();
            public string Name;
            public string Value;
            public bool IsAttribute;
            public int LineNumber;
            public int ColumnNumber;

            /// <summary>
            /// Example: tag a with value 1 and one child b with value 2 gives "a:1 { b:2}".
            /// </summary>
            public override string ToString() {
                string s = Name + ":" + Value;
                if (Childs != null && Childs.Count > 0) {
                    s = s + " {";
                    for (int i = 0; i < Childs.Count; i++) {
                        s += ((i > 0) ? ", " : " ") + Childs[i].ToString();
                    }
                    s = s + "}";
                }
                return s;
            }

            /// <summary>
            /// Uses the first child of that name, attribute or element; a missing child or text
            /// that does not parse as an int, e.g. "1.5", gives iDefault.
            /// </summary>
            public int GetInt(string cName, int iDefault = 0) {
                int iValue = iDefault;
                XmlTag item = internal_GetItem(cName);
                if (item != null) {
                    if (!int.TryParse(item.Value, out iValue)) iValue = iDefault;
                }
                return iValue;
            }

            public long GetInt64(string cName, long iDefault = 0) {
                long iValue = iDefault;
                XmlTag item = internal_GetItem(cName);
                if (item != null) {
                    if (!long.TryParse(item.Value, out iValue)) iValue = iDefault;
                }
                return iValue;
            }

            /// <summary>
            /// Unlike GetInt, parses with invariant culture, so "1.5" works whatever the current
            /// locale.
            /// </summary>
            public double GetDouble(string cName, double nDefault = 0) {
                double nValue = nDefault;
                XmlTag item = internal_GetItem(cName);
                if (item != null) {
                    if (!double.TryParse(item.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out nValue)) nValue = nDefault;
                }
                return nValue;
            }

            /// <summary>
            /// A child that is present but has no text returns null, not cDefault.
            /// </summary>
            public string GetString(string cName, string cDefault = "") {
                XmlTag item = internal_GetItem(cName);
                if (item != null) {
                    return item.Value;
                }
                return cDefault;
            }

            /// <summary>
            /// Element children only, in document order.
            /// </summary>
            public List<XmlTag> GetSubTagList() {
                List<XmlTag> list =new List<XmlTag>();
                for (int i = 0; i < Childs.Count; i++) {
                    if (!Childs[i].IsAttribute) list.Add(Childs[i]);
                }

                return list;
            }

            public XmlTag Item(string cName) {
                var item = internal_GetItem(cName);
                if (item != null) return item;
                return EmptyItem;
            }

            /// <summary>
            /// The index counts attributes too, so Item(0) on a tag with attributes returns its
            /// first attribute.
            /// </summary>
            public XmlTag Item(int iIndex) {
                if (Childs == null || iIndex < 0 || iIndex >= Childs.Count) return EmptyItem;
                return Childs[iIndex];
            }

            public List<XmlTag> Items(string cName) {
                List<XmlTag> list = new List<XmlTag>();
                foreach(var item in Childs) {
                    if (item.Name == cName) list.Add(item);
                }
                return list;
            }


            private XmlTag internal_GetItem(string cName) {
                foreach(var item in Childs) {
                    if (item.Name == cName) return item;
                }
                return null;
            }

            /// <summary>
            /// A nameless tag, such as the wrapper from LoadXmlData, writes only its children at
            /// the same indent. A named tag writes its attributes inline, then, if it has element
            /// children, a newline, the children indented two more spaces and a prefixed closing
            /// tag. Without element children it stays on one line: tag a with attribute x=1 and
            /// text v gives &lt;a x="1"&gt;v&lt;/a&gt;.
            /// </summary>
            internal void SaveXmlData(StringBuilder sb,string Prefix) {
                bool bSubItems = false;
                if (String.IsNullOrEmpty(Name) == false) {
                    sb.Append(Prefix);
                    sb.Append("<");
                    sb.Append(Name);
                    foreach (var item in Childs) {
                        if (item.IsAttribute) {
                            sb.Append(" "+item.Name+"=\"");
                            sb.Append(System.Security.SecurityElement.Escape(item.Value));
                            sb.Append("\"");
                        } else {
                            bSubItems = true;
                        }
                    }
                    if (bSubItems) sb.AppendLine(">");
                    else sb.Append(">");
                } else {
                    bSubItems = true;
                }

                if (bSubItems) {
                    string SubPrefix;

                    if (String.IsNullOrEmpty(Name)) {
                        SubPrefix = Prefix;
                    } else {
                        SubPrefix = Prefix + "  ";
                    }

                    foreach (var item in Childs) {
                        if (item.IsAttribute) continue;
                        item.SaveXmlData(sb,SubPrefix);
                    }
                }

                
                // Text is written after any child elements, so mixed content comes out with all of
                // its text after the children.
                sb.Append(System.Security.SecurityElement.Escape(Value));

                if (String.IsNullOrEmpty(Name) == false) {
                    if (bSubItems) sb.Append(Prefix);
                    sb.AppendLine("</" + Name + ">");
                }
            }
        }


        /// <summary>
        /// Load Xml file to XmlTag structure
        /// </summary>
        /// <param name="cFileName"></param>        
        /// <returns>XmlTag or null if not found.</returns>
        public static XmlTag LoadXmlFile(string cFileName) {
            // Returns null for a missing file, and also when parsing throws or finds a mismatched
            // end tag.
            if (File.Exists(cFileName) == false) return null;

            XmlTag root = null;            

            using (StreamReader sr = new StreamReader(cFileName)) {            
                try {
                    root = LoadXmlData(sr);
                } catch(Exception) {
                    root = null;
                }
            }

            return root;
        }


        /// <summary>
        /// Load Xml from data to XmlTag structure
        /// </summary>
        /// <param name="sr"></param>        
        /// <returns>XmlTag or null if not valid.</returns>
        public static XmlTag LoadXmlData(TextReader sr) {
            // stack holds the open elements with the nameless wrapper at the bottom; root always
            // points at the innermost open one, and it is the wrapper again after the last end
            // tag.
            List<XmlTag> stack = new List<XmlTag>();
            XmlReaderSettings settings = new XmlReaderSettings();
            IXmlLineInfo lineInfo = null;

            // With no resolver and ignored DTDs, no external resource is fetched while reading.
            settings.XmlResolver = null;
            settings.DtdProcessing = DtdProcessing.Ignore;

            XmlTag root=new XmlTag();
            stack.Add(root);

            using (XmlReader reader = XmlReader.Create(sr, settings)) {
                if (reader is IXmlLineInfo) lineInfo = (IXmlLineInfo)reader;

                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case XmlNodeType.XmlDeclaration:
                            break;

                        case XmlNodeType.Element:
                            XmlTag item = new XmlTag();
                            item.Name = reader.Name;                            
                            if (lineInfo != null) {
                                item.LineNumber = lineInfo.LineNumber;
                                item.ColumnNumber = lineInfo.LinePosition;
                            }

                            // Read before moving to the attributes, because on an attribute node
                            // IsEmptyElement no longer describes the element.
                            bool bEmptyTag = reader.IsEmptyElement;
                            if (reader.MoveToFirstAttribute()) {
                                do {
                                    XmlTag attr = new XmlTag();
                                    attr.Name = reader.Name;
                                    if (lineInfo != null) {
                                        attr.LineNumber = lineInfo.LineNumber;
                                        attr.ColumnNumber = lineInfo.LinePosition;
                                    }
                                    attr.Value = reader.Value;
                                    attr.IsAttribute = true;
                                    item.Childs.Add(attr);
                                } while (reader.MoveToNextAttribute());
                            }

                            // A self-closing element gets no EndElement, so it is attached to its
                            // parent now; other elements are pushed and attached when they close.
                            if (bEmptyTag) {
                                stack[stack.Count - 1].Childs.Add(item);
                            } else {
                                stack.Add(item);
                                root = item;
                            }

                            break;

                        // Whitespace between elements arrives as Whitespace nodes and falls to
                        // default, so indentation never reaches Value; text split by child
                        // elements is concatenated.
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                            root.Value += reader.Value;
                            break;

                        case XmlNodeType.EndElement:
                            // An end tag that does not match the innermost open element makes the
                            // whole load return null.
                            if (reader.Name != root.Name) return null;
                            if (stack.Count < 1) return null;
                            // Pops the finished element and attaches it to its parent, which
                            // becomes the current element.
                            stack.RemoveAt(stack.Count - 1);
                            stack[stack.Count - 1].Childs.Add(root);
                            root = stack[stack.Count - 1];

                            break;

                        default:
                            break;
                    }
                }
            }

            return root;
        }

        /// <summary>
        /// Load Xml from string data to XmlTag structure
        /// </summary>
        /// <param name="cData"></param>        
        /// <returns>XmlTag or null if not valid.</returns>
        public static XmlTag LoadXmlData(string cData) {
            return LoadXmlData(new StringReader(cData));
        }


        /// <summary>
        /// Save XmlTag to file
        /// </summary>        
        public static void SaveXmlData(string cFileName, XmlTag xData) {
            StringBuilder sb = new StringBuilder();
            xData.SaveXmlData(sb, "");
            // Written as UTF-8 with no XML declaration.
            File.WriteAllText(cFileName, sb.ToString(), Encoding.UTF8);
        }

        public static bool IsNullOrEmpty(XmlTag tag) {
            // Also true for the shared EmptyItem, so a result of Item can be tested for a miss.
            if (tag == null || tag == EmptyItem) return true;
            return false;
        }

        /// <summary>
        /// Escape string for use as XML text
        /// </summary>        
        public static string EscapeString(string unescaped) {
            // Lets XmlDocument escape text; for example "a<b&c" becomes "a&lt;b&amp;c".
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateElement("root");
            node.InnerText = unescaped;
            return node.InnerXml;
        }

        /// <summary>
        /// Parses escaped as element content, so "a&amp;lt;b" gives "a&lt;b"; any tags inside are
        /// dropped and only their text kept, and malformed markup throws.
        /// </summary>
        public static string UnescapeString(string escaped) {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateElement("root");
            node.InnerXml = escaped;
            return node.InnerText;
        }
    }
}
