/*
 * Converts object graphs to and from an XML text form by reflection, reading through a tag tree
 * built by XmlParser and writing into an IndentedStringBuilder. On load, LoadFromData parses the
 * text, and CreateInstance walks the tag tree recursively, using GetTypeByName and FindType to
 * pick each node's concrete type and sending every problem through AddParseError to the Parser
 * created for that load. On save, SaveSingleInstanceToString recurses over the value, naming
 * elements with GetTypeName and adding t attributes for runtime types and k attributes for
 * dictionary keys, which the loader reads back. Both sides rely on the same shape: one element per
 * member, list item or dictionary entry.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using static LandeTec.TTokenizer;
using System.Reflection;
using System.Collections;

namespace LandeTec {
    /// <summary>
    /// The static helpers each build a fresh serializer per call and hand the work to the inherited
    /// save and load methods.
    /// </summary>
    public class TXmlSerializer : JSerializer {

        /// <summary>
        /// Attribute that carries a dictionary entry's key as text, e.g. &lt;Int32
        /// k="7"&gt;3&lt;/Int32&gt; for key "7" and value 3 in a Dictionary&lt;string,int&gt;.
        /// </summary>
        const string DictKeyAttribute = "k";
        /// <summary>
        /// Attribute that carries the runtime type name of a member whose value's type differs from
        /// its declared type; GetTypeByName prefers it over the element name.
        /// </summary>
        const string TypeAttribute = "t";


        public static int SaveXMLParams(string cFileName, object Params) {
            var saver = new TXmlSerializer();
            return saver.SaveParams(cFileName, Params);
        }

        /// <summary>
        /// Save params to string.
        /// (Params must be serializable type)
        /// </summary>
        /// <param name="Params"></param>
        /// <returns></returns>
        public static string SaveXMLParamsToString(object Params) {
            return new TXmlSerializer().SaveParamsToString(Params);
        }

        public static T LoadXMLParams<T>(string cFileName, T Default) {
            var saver = new TXmlSerializer();
            return saver.LoadFromFile(cFileName, Default);
        }

        /// <summary>
        /// Load Params from string
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="cData">Data (XML string)</param>
        /// <param name="Default">Default Data</param>
        /// <returns></returns>
        public static T LoadXMLParamsFromString<T>(string cData, T Default) {
            var saver = new TXmlSerializer();
            return saver.LoadFromString(cData, Default);            
        }


        /// <summary>
        /// Any exception during reading, parsing, object construction or the final cast is
        /// swallowed and Default is returned. Parse problems that do not throw are only recorded on
        /// Parser, and the partly built object is still returned.
        /// </summary>
        public override T LoadFromData<T>(TextReader Data, T Default) {
            // A new tokenizer for each load, so errors recorded through AddParseError belong to
            // this load only.
            Parser = new TTokenizer();

            try {
                string cXml = Data.ReadToEnd();
                // The reader is closed here, so callers cannot reuse it after this call.
                Data.Close();

                // The result is a nameless wrapper whose children are the document's top-level
                // elements; for a mismatched end tag it is null, the next line throws, and the
                // load ends in Default.
                XmlParser.XmlTag tk = XmlParser.LoadXmlData(cXml);
                // With no root element the error is recorded and indexing Childs[0] then throws,
                // so Default comes back.
                if (Count(tk.Childs) != 1) {
                    AddParseError(2,"Syntx error", tk);
                }

                object retObject = CreateInstance(typeof(T), tk.Childs[0]);
                // A saved <null/> root yields null and falls through, so it loads as Default
                // rather than null.
                if (retObject != null) return (T)retObject;

            } catch(Exception) {
            }

            return Default;
        }


        private static void AddToList<T>(ref List<T> lst, T x) {
            if (lst == null) lst = new List<T>();
            lst.Add(x);
        }


        /// <summary>
        /// Builds an instance of type from tk, recursing into children. Branch order matters:
        /// arrays, then lists, then dictionaries, then scalar types by exact match, then enums, and
        /// finally any other type, created with Activator and filled member by member. A tag named
        /// null gives null whatever the type.
        /// </summary>
        protected object CreateInstance(Type type,XmlParser.XmlTag tk) {
            if (IsNull(tk)) return null;

            // array type
            if (type.IsArray) {
                Type elementType = type.GetElementType();
                // Only element children are items; attributes (t, k, dbg_idx) take no slot.
                List<XmlParser.XmlTag> items = tk.GetSubTagList();
                // The length is the number of element children, so an empty <X></X> gives a
                // zero-length array.
                Array retList = Array.CreateInstance(elementType, items.Count);

                for (int i = 0; i < items.Count; i++) {
                    // An item's tag name, e.g. ArrayOfInt32 for an int[] item, can select a more
                    // derived element type; otherwise elementType is used.
                    Type TypeByName = GetTypeByName(items[i],elementType);
                    object element = CreateInstance(TypeByName, items[i]);
                    if (element != null) {
                        // A mismatch records an error and leaves that slot at its default, so
                        // later items keep their positions.
                        if (elementType.IsAssignableFrom(element.GetType()) == false) {
                            AddParseError(2, "Expected type '"+ elementType.FullName+"'", items[i]);
                        } else {
                            retList.SetValue(element, i);
                        }
                    }
                }
                return retList;
            }

            // List type
            if (type.GetInterface("System.Collections.IList") != null) {
                Type elementType = null;
                if(type==typeof(object)) {
                    elementType = typeof(object);
                } else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                    elementType = type.GetGenericArguments()[0];
                } else {
                    AddParseError(2, "Unknown list type", tk);
                    return null;
                }

                IList retList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(new Type[] { elementType }));

                for (int i = 0; i < Count(tk.Childs); i++) {
                    if (tk.Childs[i].IsAttribute) continue; // skip DictKeyAttribute

                    Type TypeByName = GetTypeByName(tk.Childs[i], elementType);
                    object element = CreateInstance(TypeByName, tk.Childs[i]);
                    // Unlike arrays, a wrong-typed item is dropped, which moves later items down
                    // one index, while a <null/> item is kept as a null entry.
                    if (element != null) {
                        if (elementType.IsAssignableFrom(element.GetType()) == false) {
                            AddParseError(2, "Expected type '" + elementType.FullName + "'", tk.Childs[i]);
                        } else {
                            retList.Add(element);
                        }
                    } else {
                        retList.Add(element);
                    }
                }
                return retList;
            }
            
            // Dict
            if (type.GetInterface("System.Collections.IDictionary") != null) {
                Type keyType = null;
                Type valueType = null;
                if (type == typeof(object)) {
                    keyType = typeof(string);
                    valueType = typeof(object);
                } else {
                    keyType = type.GetGenericArguments()[0];
                    valueType = type.GetGenericArguments()[1];
                }

                var generType = typeof(System.Collections.Generic.Dictionary<,>);
                Type[] typeArgs = { keyType, valueType };
                // The result is always a Dictionary<K,V>; if the declared type is another
                // dictionary class, the caller's assignability check rejects it and records an
                // error.
                var retList = (IDictionary)Activator.CreateInstance(generType.MakeGenericType(typeArgs));
                for (int i = 0; i < Count(tk.Childs); i++) {
                    Type TypeByName = GetTypeByName(tk.Childs[i], valueType);
                    object element = CreateInstance(TypeByName, tk.Childs[i]);

                    // Every child, attributes included, is built first, but only children carrying
                    // their own k attribute are added, so the dictionary element's own attributes
                    // such as t add no entries.
                    XmlParser.XmlTag dictKeyAttr = tk.Childs[i].Childs.Find(tag => tag.IsAttribute && tag.Name == DictKeyAttribute);
                    if (dictKeyAttr != null) {
                        // Keys are converted back from their text to the key type, an enum from its
                        // name. A duplicate key throws from Add and aborts the load.
                        if (keyType.Name == "UInt32") {
                            retList.Add(UInt32.Parse(dictKeyAttr.Value), element);
                        } else if (keyType.Name == "Int32") {
                            retList.Add(Int32.Parse(dictKeyAttr.Value), element);
                        } else {
                            retList.Add(keyType.IsEnum ? Enum.Parse(keyType, dictKeyAttr.Value) : Convert.ChangeType(dictKeyAttr.Value, keyType), element);
                        }
                    }
                }
                return retList;
            }

            // special non composite types
            if (type == typeof(string)) {
                // Empty or missing text gives "" rather than null.
                if(String.IsNullOrEmpty(tk.Value)) {
                    return "";
                }
                return tk.Value;
            } else if (type == typeof(Int64)) {
                // A failed parse, e.g. "abc", or "300" for a Byte, records an error and returns 0,
                // the value TryParse leaves in r.
                Int64 r;
                if (Int64.TryParse(tk.Value, out r) == false) AddParseError(2, "Expected integer", tk);
                return r;
            } else if (type == typeof(UInt64)) {
                UInt64 r;
                if (UInt64.TryParse(tk.Value, out r) == false) AddParseError(2, "Expected integer", tk);
                return r;
            } else if (type == typeof(Int32)) {
                Int32 r;
                if (Int32.TryParse(tk.Value, out r) == false) AddParseError(2, "Expected integer", tk);
                return r;
            } else if (type == typeof(Int16)) {
                Int16 r;
                if (Int16.TryParse(tk.Value, out r) == false) AddParseError(2, "Expected integer", tk);
                return r;
            } else if (type == typeof(SByte)) {
                SByte r;
                if (SByte.TryParse(tk.Value, out r) == false) AddParseError(2, "Expected integer", tk);
                return r;
            } else if (type == typeof(char)) {
                if (string.IsNullOrEmpty(tk.Value)) {
                    // No text means '\0', the character the writer emits as nothing.
                    return (char)0;
                }
                return tk.Value[0];
            } else if (type == typeof(UInt32)) {
                UInt32 r;
                if (UInt32.TryParse(tk.Value, out r) == false) AddParseError(2, "Expected integer", tk);
                return r;
            } else if (type == typeof(UInt16)) {
                UInt16 r;
                if (UInt16.TryParse(tk.Value, out r) == false) AddParseError(2, "Expected integer", tk);
                return r;
            } else if (type == typeof(Byte)) {
                Byte r;
                if (Byte.TryParse(tk.Value, out r) == false) AddParseError(2, "Expected integer", tk);
                return r;
            } else if (type == typeof(Boolean)) {
                // Only exactly "true" or "1" read as true; "True", "yes" or empty read as false.
                return tk.Value == "true" || tk.Value == "1";
            } else if (type == typeof(Single)) {
                // Single is parsed as Double with invariant culture and then narrowed, so "1.5"
                // and "1e3" work while "1,5" fails.
                Double r;
                if (Double.TryParse(tk.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) == false) AddParseError(2, "Expected integer", tk);
                return (float)r;
            } else if (type == typeof(Double)) {
                Double r;
                if (Double.TryParse(tk.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) == false) AddParseError(2, "Expected integer", tk);
                return r;
            } else if (type == typeof(DateTime)) {
                DateTime dt;
                // Text without an offset is taken as UTC and the result is converted to UTC; empty
                // text, which the writer emits for DateTime.MinValue, takes the else branch.
                if (DateTime.TryParse(tk.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out dt)) {
                    return dt.ToUniversalTime();
                } else {
                    DateTime defaultTime = new DateTime();
                    return defaultTime.ToUniversalTime();
                }
            } else if (type == typeof(object)) {
                if (String.IsNullOrEmpty(tk.Value)) {
                    return "";
                }
                return tk.Value;
            } else if (type.IsEnum) {
                // Enums are read by numeric value, matching the writer's "D" format; a name such
                // as "Red" fails to parse and yields the enum's zero value.
                long r;
                if (long.TryParse(tk.Value, out r) == false) AddParseError(2, "Expected integer", tk);
                return Enum.ToObject(type, r);
            }

            // Needs a public parameterless constructor or a struct; otherwise Activator throws and
            // LoadFromData returns Default.
            object retObject = Activator.CreateInstance(type);

            for (int i = 0; i < Count(tk.Childs); i++) {               
                // Only public members are found, and a property wins over a field of the same
                // name. Attribute children are looked up the same way, so t or the root's xmlns
                // attributes normally end up in AssignProperty.
                var prop = type.GetProperty(tk.Childs[i].Name);
                var field = type.GetField(tk.Childs[i].Name);
                Type itemType;
                if (prop != null) {
                    itemType = prop.PropertyType;
                } else if (field != null) {
                    itemType = field.FieldType;
                } else {
                    // The hook's return value is ignored; with itemType null the child is skipped
                    // either way.
                    AssignProperty(retObject, tk.Childs[i]);
                    itemType = null;
                }               

                object element;
                
                if(itemType!=null) {
                    // The t attribute, or else the element name, can choose a subtype of the
                    // declared member type.
                    Type TypeByName = GetTypeByName(tk.Childs[i], itemType);
                    element = CreateInstance(TypeByName, tk.Childs[i]);
                } else {
                    element = null;
                }

                // A null element, from <null/> or a rejected list type, leaves the member at the
                // value the constructor gave it.
                if (element != null) {                    
                    if (itemType.IsAssignableFrom(element.GetType()) == false) {
                        AddParseError(2, "Expected type '" + itemType.FullName + "'", tk.Childs[i]);
                    } else {
                        // Read-only properties are skipped without an error.
                        if (prop != null && prop.CanWrite) {
                            prop.SetValue(retObject, element, null);
                        } else if (field != null) {
                            field.SetValue(retObject, element);
                        }
                    }
                }
            }
            return retObject;
        }


        /// <summary>
        /// Assign custom property
        /// </summary>
        /// <param name="xSubject"></param>
        /// <param name="xmlTag"></param>
        /// <returns>true if property was assigned</returns>
        virtual protected bool AssignProperty(object xSubject, XmlParser.XmlTag xmlTag) {
            // Does nothing by default; subclasses can handle child tags that match no public
            // property or field.
            return false;
        }


        /// <summary>
        /// Picks the concrete type for a tag: the t attribute if present, else the tag name, looked
        /// up in the assembly from Assembly.GetCallingAssembly and then in Default's assembly.
        /// Anything not found or not assignable to Default falls back to Default. Without a t
        /// attribute a member named like an assignable type, e.g. a field Point declared object, is
        /// read as that type.
        /// </summary>
        private Type GetTypeByName(XmlParser.XmlTag tk, Type Default) {
            // A null tag keeps the declared type; CreateInstance then returns null for it.
            if (tk.Name == "null") {
                return Default;
            }

            string PropertyTypeName = tk.Name;

            XmlParser.XmlTag typeTag = tk.Childs.Find(tag => tag.IsAttribute && tag.Name == TypeAttribute);
            if (typeTag != null) {
                PropertyTypeName = typeTag.Value;
            }

            // Lookup is by simple name, so for two types with the same name in different
            // namespaces, whichever GetTypes lists first wins.
            var PropertyType = FindType(PropertyTypeName, Assembly.GetCallingAssembly().GetTypes());
            if (PropertyType == null) PropertyType = FindType(PropertyTypeName, Default.Assembly.GetTypes());
            if (PropertyType == null || !Default.IsAssignableFrom(PropertyType)) PropertyType = Default;
            return PropertyType;
        }

        private string GetTypeName(Type t) {
            // Element names cannot contain "`" or "[]", so List<Foo> is written as "ListOfFoo",
            // Dictionary<string,int> as "DictionaryOfStringAndInt32" and int[] as "ArrayOfInt32".
            // Only array names are resolved on load; for the others the declared type is used.
            if (t.IsArray) {
                return "ArrayOf" + GetTypeName(t.GetElementType());
            }
            if (t.IsGenericType) {
                return t.Name.Split('`')[0] + "Of" + string.Join("And", t.GenericTypeArguments.Select(GetTypeName));
            }

            return t.Name;
        }

        /// <summary>
        /// Matches by Name only and unwraps ArrayOf prefixes recursively: "ArrayOfArrayOfInt32" has
        /// no direct match, becomes "ArrayOfInt32", then "Int32", and comes back as Int32[][].
        /// Generic names such as ListOfFoo give null.
        /// </summary>
        private Type FindType(string cType, Type[] lst) {
            foreach (var type in lst) {
                if (type.Name == cType) return type;
            }
            if (cType.StartsWith("ArrayOf")) return FindType(cType.Substring(7), lst)?.MakeArrayType();
            return null;
        }

        private bool IsNull(XmlParser.XmlTag tk) {
            if (tk.Name == "null") return true;
            return false;
        }

        /// <summary>
        /// A null list counts as empty.
        /// </summary>
        private int Count<T>(List<T> lst) {
            if (lst == null) return 0;
            return lst.Count;
        }

        /// <summary>
        /// Passes severity and message to Parser with the tag's line and column, so Parser must
        /// already be set, as LoadFromData does.
        /// </summary>
        private void AddParseError(int severity, string msg, XmlParser.XmlTag xmlTag) {
            Parser.AddParseError(severity, msg, new TToken() { Line = xmlTag.LineNumber, Column = xmlTag.ColumnNumber });
        }

        /// <summary>
        /// Writes Params into sb, recursing into members, list items and dictionary values. The
        /// call that finds sb empty is the top-level one: it writes the XML declaration and a root
        /// element named after the value's type, and closes it at the end. Nested calls see a
        /// non-empty sb and write content only.
        /// </summary>
        protected override void SaveSingleInstanceToString(IndentedStringBuilder sb, object Params) {
            string RootElement = null;
            if (sb.Length == 0) {
                sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                if (Compact == false) sb.AppendLine();

                const string xmlns = " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" ";
                // A null root becomes a self-closing <null .../> with no closing tag, since
                // RootElement stays null and the method returns next.
                if (Params == null) {
                    sb.Append("<null" + xmlns + " />");
                } else {
                    sb.Append("<" + GetTypeName(Params.GetType()) + xmlns + ">");
                }
                
                if (Params != null) RootElement = GetTypeName(Params.GetType());
            }
            if (Params == null) return;

            Type t = Params.GetType();

            // String has to be tested before the IEnumerable branch, or it would be written as a
            // list of chars.
            if (t == typeof(string)) {
                sb.Append(XmlParser.EscapeString(Params.ToString()));
            } else if (t == typeof(ulong) ||
                         t == typeof(long) ||
                         t == typeof(int) ||
                         t == typeof(uint) ||
                         t == typeof(short) ||
                         t == typeof(ushort) ||
                         t == typeof(sbyte) ||
                         t == typeof(byte)) {
                sb.Append(Params.ToString());
            } else if (t == typeof(double)) {
                double nValue = (double)Params;
                // NaN and both infinities are written as the text null.
                if (double.IsNaN(nValue) || double.IsInfinity(nValue) || double.IsNegativeInfinity(nValue) || double.IsPositiveInfinity(nValue)) {
                    sb.Append("null");
                } else {
                    sb.Append(((double)Params).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }                    
            } else if (t == typeof(float)) {
                double nValue = (float)Params;
                if (double.IsNaN(nValue) || double.IsInfinity(nValue) || double.IsNegativeInfinity(nValue) || double.IsPositiveInfinity(nValue)) {
                    sb.Append("null");
                } else {
                    sb.Append(((float)Params).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            } else if (t == typeof(char)) {
                // '\0' is written as nothing, and the loader turns empty text back into '\0'.
                if ((char)Params == '\0') {
                    sb.Append("");
                } else {
                    sb.Append(XmlParser.EscapeString(Params.ToString()));
                }
            } else if (t == typeof(bool)) {
                sb.Append((bool)Params ? "true" : "false");
            } else if (t == typeof(DateTime)) {
                // DateTime.MinValue is written as empty text, which the loader turns back into a
                // default DateTime.
                if ((DateTime)Params == DateTime.MinValue) {
                    sb.Append("");
                } else {
                    sb.Append(JSerializer.DateTimeToISO8601((DateTime)Params, UTCTimeOffset));
                }
            } else if (t.GetInterface("System.Collections.IDictionary") != null) {
                IDictionary a = (IDictionary)Params;
                if (a.Count != 0) {
                    bool noneSaved = true;
                    if (Compact == false) sb.AppendLine();
                    sb.ChangeIndent(1);
                    foreach (object k in a.Keys) {
                        if (!noneSaved && Compact == false) sb.AppendLine();
                        noneSaved = false;

                        // Keys are written with ToString, and on load converted back to the key
                        // type.
                        string DictAttr = $" {DictKeyAttribute}=\"{System.Security.SecurityElement.Escape(k.ToString())}\"";
                        if (a[k] == null) {
                            sb.Append("<null" + DictAttr + " />");
                        } else {
                            object element = a[k];
                            // Entries are named by the value's runtime type, e.g. <Int32
                            // k="a">5</Int32>, which GetTypeByName may resolve to a type more
                            // derived than the declared value type.
                            string ElementTypeName = GetTypeName(element.GetType());
                                                        
                            sb.Append($"<{ElementTypeName}{DictAttr}>");
                            SaveSingleInstanceToString(sb, element);
                            sb.Append("</" + ElementTypeName + ">");
                        }

                    }
                    if (!noneSaved && Compact == false) sb.AppendLine();
                    sb.ChangeIndent(-1);
                }
            } else if (Params is Enum) {
                sb.Append(Enum.Format(t, Params, "D"));
            } else if (t.GetInterface("System.Collections.IEnumerable") != null) {
                IEnumerator it = ((System.Collections.IEnumerable)Params).GetEnumerator();

                // This first MoveNext only checks for emptiness; an empty sequence writes nothing,
                // which loads back as an empty list or array.
                if (it.MoveNext()) {
                    bool NoneSaved = true;
                    if(Compact == false) sb.AppendLine();
                    sb.ChangeIndent(1);
                    // A fresh enumerator restarts after the MoveNext probe, so iterators that do
                    // not support Reset are saved too.
                    it = ((System.Collections.IEnumerable)Params).GetEnumerator();

                    int iIndex = 0;
                    while (it.MoveNext()) {
                        if (NoneSaved == false && Compact == false) sb.AppendLine();
                        NoneSaved = false;

                        string DictAttr = "";

                        if(AddListIndex) {
                            // The debug index attribute has no special handling on load: it is
                            // skipped as an attribute.
                            DictAttr = " dbg_idx=\"" + iIndex + "\" ";
                        }

                        if(it.Current==null) {
                            sb.Append("<null" + DictAttr + " />");
                        } else {
                            string ElementTypeName = GetTypeName(it.Current.GetType());
                            
                            sb.Append($"<{ElementTypeName}{DictAttr}>");
                            SaveSingleInstanceToString(sb, it.Current);
                            sb.Append("</" + ElementTypeName + ">");
                        }

                        iIndex++;
                    }
                    if (NoneSaved == false && Compact == false) sb.AppendLine();
                    sb.ChangeIndent(-1);
                }
            } else {
                // Any other type is written as one element per public field and property, named
                // after the member and sorted by name, so the output order does not depend on
                // reflection order.
                bool NoneSaved = true;
                sb.ChangeIndent(1);

                List<MemberInfo> members = new List<MemberInfo>();
                
                members.AddRange(t.GetFields());
                members.AddRange(t.GetProperties());
                members.Sort((a, b) => a.Name.CompareTo(b.Name));

                foreach (var xField in members) {
                    object Value = null;
                    // Members marked XmlIgnore, read-only or indexed properties, and static or
                    // NonSerialized fields keep Value null; ShouldSerializeField then decides
                    // whether they are written.
                    if (xField.GetCustomAttributes(typeof(System.Xml.Serialization.XmlIgnoreAttribute), false).Length == 0) {
                        if (xField is PropertyInfo) {
                            PropertyInfo prop = (PropertyInfo)xField;
                            if (prop.CanWrite && prop.GetIndexParameters().Length == 0) {
                                Value = prop.GetValue(Params, null);
                            }
                        } else if (xField is FieldInfo) {
                            FieldInfo field = (FieldInfo)xField;
                            if (!field.IsStatic && !field.IsNotSerialized) {
                                Value = field.GetValue(Params);
                            }
                        }
                    }

                    Type FieldType = null;
                    if (xField is PropertyInfo) {
                        FieldType = ((PropertyInfo)xField).PropertyType;
                    } else if (xField is FieldInfo) {
                        FieldType = ((FieldInfo)xField).FieldType;
                    }


                    if (ShouldSerializeField(xField, Value)) {
                        if (NoneSaved) {
                            if (Compact == false) sb.AppendLine();
                        } else {
                            if (Compact == false) sb.AppendLine();
                        }
                        NoneSaved = false;

                        string TypeAttribStr = "";
                        // When the runtime type differs from the declared one a t attribute is
                        // added, e.g. an object field holding 5 becomes <Field t="Int32"
                        // >5</Field>.
                        if (FieldType != Value.GetType()) {
                            TypeAttribStr = " " + TypeAttribute + "=\"" + GetTypeName(Value.GetType()) + "\" ";
                        }

                        sb.Append("<" + xField.Name + TypeAttribStr + ">");
                        SaveSingleInstanceToString(sb, Value);
                        sb.Append("</" + xField.Name + ">");
                    }
                }

                if (NoneSaved == false && Compact == false) sb.AppendLine();
                sb.ChangeIndent(-1);                
            }

            // Only the top-level call closes the root element it opened.
            if(RootElement!=null) {
                sb.Append("</"+GetTypeName(t)+">");
            }
        }

    }
}
