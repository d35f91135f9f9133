/*
 * Converts object graphs to and from JSON text by reflection. Loading reads the whole text into a
 * new tokenizer that skips newlines, spaces and comments, then hands the first top-level token to
 * CreateInstance, which recurses by the requested type and token kind into arrays, lists,
 * dictionaries, scalars, dates, enums or objects. Tokenizer errors, a null result or any exception
 * make the load return the caller's default, while conversion errors are only recorded on Parser
 * for GetErrors. Saving recurses through SaveSingleInstanceToString into an indented builder,
 * shaped by Compact, AddListIndex and UTCTimeOffset. JItem wraps the loosely typed values a load
 * into object produces, for reading by index or path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace LandeTec
{
   /// <summary>
   /// SERIALIZE/DESERIALIZE ARBITRARY DATA FROM/TO JSON FORMAT (NO EXTERNAL DLL NEEDED!)
   /// Includes UTC datetime handling, usage:
   ///   JSerializer SER = new JSerializer
   ///   Save:  SER.SaveParams("c:\test\test.json", Params);
   ///   Load:  Settings = SER.LoadFromFile("c:\test\test.json", Default);
   /// </summary>
   public class JSerializer
   {
      /// <summary>
      /// Each static helper builds a fresh JSerializer, so it runs with the default field values:
      /// no fixed UTC offset, indented output and no list index comments. Nothing carries over
      /// between calls, and errors cannot be read back afterwards.
      /// </summary>
      public static int SaveJsonParams(string cFileName, object Params)
      {
         JSerializer ser = new JSerializer();
         return ser.SaveParams(cFileName, Params);
      }

      public static string SaveJsonParamsToString(object Params)
      {
         JSerializer ser = new JSerializer();
         return ser.SaveParamsToString(Params);
      }

      /// <summary>
      /// Returns Default when the file is missing, the text fails to tokenize, or the top token
      /// cannot be turned into T.
      /// </summary>
      public static T LoadJsonParams<T>(string cFileName, T Default)
      {
         JSerializer ser = new JSerializer();
         return ser.LoadFromFile<T>(cFileName, Default);
      }

      public static T LoadJsonParamsFromString<T>(string cData, T Default)
      {
         JSerializer ser = new JSerializer();
         return ser.LoadFromString<T>(cData, Default);
      }

      /// <summary>
      /// -1 is the marker for "no fixed offset". On save, any other value is appended to non-UTC
      /// DateTime values, so 60 gives "+01:00" and -120 gives "-02:00". On load, it decides how
      /// DateTime text without a trailing Z is converted. Because -1 is the marker, an offset of
      /// exactly minus one minute cannot be chosen.
      /// </summary>
      public int UTCTimeOffset = -1; // in minutes, 60=Z+1, -120=Z-2
      /// <summary>
      /// The number is padded to 3 characters for lists under 1000 items and to 5 otherwise. For
      /// other enumerables the count is not known beforehand, so the width is always 5.
      /// </summary>
      public bool AddListIndex = false; // adds an index comment before each list item, ie /*  12 */ for long lists of values

      public T LoadFromFile<T>(string cFileName, T Default)
      {
         // A missing file returns Default before Parser is replaced, so GetErrors still reports
         // the previous load, or null if there was none.
         if (!File.Exists(cFileName))
            return Default;

         // The reader detects a byte-order mark and falls back to UTF-8 without one, so files
         // written by SaveParams, which carry a UTF-8 BOM, are read back unchanged.
         using (StreamReader Reader = new StreamReader(cFileName, Encoding.UTF8, true))
         {
            return LoadFromData<T>(Reader, Default);
         }
      }

      /// <summary>
      /// Replaced by each LoadFromData call. CreateInstance writes its conversion errors here, so
      /// it relies on a load having set this first.
      /// </summary>
      protected TTokenizer Parser;

      public virtual T LoadFromData<T>(TextReader Data, T Default)
      {
         try
         {
           string cTextFile = Data.ReadToEnd();
           // The caller's reader is closed here, even though LoadFromFile and LoadFromString also
           // dispose theirs.
           Data.Close();

           // A new tokenizer per load keeps errors from earlier loads out of this load's list.
           Parser = new TCTokenizer();
           Parser.IgnoreNEWLINE = true;
           Parser.IgnoreSPACE = true;
           Parser.IgnoreCOMMENT = true;
           Parser.ParseAll(cTextFile);
           cTextFile = null;

           // Only the first top-level token is converted. Any tokens after it are never read.
           if (Parser.ParseErrors.Count > 0 || Parser.Token.SubTokens.Count < 1) return Default; // report error

           // CreateInstance can record errors and still return a partly filled object, for example
           // a list that stopped at a bad item. That object is returned, and the errors can be
           // read only through GetErrors. A null result, or a cast to T that throws and is caught
           // below, gives Default.
           object Obj = CreateInstance(typeof(T), Parser.Token.SubTokens[0]);
           if (Obj != null)
             return (T)Obj;
         }
         catch (Exception)
         {
         }

         return Default;
      }

      public T LoadFromString<T>(string cData, T Default)
      {
         T Result = Default;

         // Null or empty text returns Default without parsing and leaves Parser as it was.
         if (!string.IsNullOrEmpty(cData))
         {
            using (TextReader Reader = new StringReader(cData))
            {
               // Allow for a UTF8 BOM first char in case loaded from a saved UTF8 file
               if (cData.Length > 0 && cData[0] == 0xFEFF)
                  Reader.Read(); // Skip first utf8 header

               cData = null;
               Result = LoadFromData<T>(Reader, Default);
            }
         }

         return Result;
      }

      /// <summary>
      /// Returns 1 on success and -1 on any exception or when serializing fails. A null Params
      /// serializes to "", so it writes an empty file and still returns 1.
      /// </summary>
      public int SaveParams(string cFileName, object Params)
      {
         try
         {
            Utils.EnsureFilePathExist(cFileName);
            string cData = SaveParamsToString(Params);
            if (cData == null)
               return -1;
            // With Encoding.UTF8, WriteAllText writes a byte-order mark first. LoadFromFile
            // detects it, and LoadFromString skips it if the text is passed in with it.
            File.WriteAllText(cFileName, cData, Encoding.UTF8);

            return 1;
         }
         catch
         {
            return -1;
         }
      }

     /// <summary>
     /// Null before the first load. After a load it holds both the tokenizer's errors and those
     /// CreateInstance added while converting.
     /// </summary>
     public List<TParseError> GetErrors() /* Token Parse Error errors */
     {
        if (Parser == null) 
            return null;

        return Parser.ParseErrors;
     }

     // ------- SUPPORT INTERNAL FUNCTIONS -------

     protected virtual object CreateInstance(Type type, TToken tk)
      {
        // The branches are tried in order, so the order decides the result. Arrays come first,
        // then List<T> or object for "[", then dictionaries for "{" or "[", then scalars, then
        // objects for "{". Because of this order, a "[" read into object becomes a List<object>,
        // and a "{" read into object becomes a Dictionary<string,object>. Array branch: every
        // other token is kept as an item and the tokens in between must be commas. "[1,2,]" gives
        // tokens 1 , 2 , and yields two items, so a trailing comma is accepted.
        if (tk.Type == TTokenType.TOKEN_GROUP && tk.s == "[" && type.IsArray)
        {
          // ARRAYS
          Type itemType = type.GetElementType();
          List<TToken> Items = new List<TToken>();

          for (int i = 0; i < tk.SubTokens.Count; i++)
          {
            Items.Add(tk.SubTokens[i]);
            if (i + 1 < tk.SubTokens.Count)
            {
              // Expect ',' here
              i++;
              if (tk.SubTokens[i].Type != TTokenType.TOKEN_SYMBOL || tk.SubTokens[i].s != ",")
              {
                Parser.AddParseError(2, "Expected ','", tk.SubTokens[i]); // error
                break;
              }
            }
          }

          // The array length is the number of items found. Items that convert to null or to the
          // wrong type leave their slot at the element type's default, such as 0 or null.
          Array ars = Array.CreateInstance(itemType, Items.Count);
          for (int i = 0; i < Items.Count; i++)
          {
            // A JSON null read into a reference element type reaches the final fallback, which
            // records "Can't create object", and the slot stays null. Read into a float or double
            // element, it gives NaN.
            object Obj = CreateInstance(itemType, Items[i]);
            if (Obj != null)
            {
              // IsAssignableFrom lets derived types through here. The object branch below needs
              // the exact type.
              if (!itemType.IsAssignableFrom(Obj.GetType()))
                Parser.AddParseError(2, string.Format("Expected type '{0}'", itemType.FullName), Items[i]); // error
              else
                ars.SetValue(Obj, i);
            }
          }

          return ars;
        }

        if (tk.Type == TTokenType.TOKEN_GROUP && tk.s == "[")
        {
          // Only List<T>, or object, is built from "[". Any other IList implementation gets
          // "Unknown list type" and null. Arrays were handled above.
          if (type.GetInterface("System.Collections.IList") != null || type == typeof(object))
          {
            // JavaScript Array conversion to List
            Type itemType = null;

            if (type == typeof(object))
              itemType = typeof(Object);
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
              itemType = type.GetGenericArguments()[0];
            else
            {
              Parser.AddParseError(2, "Unknown list type", tk); // error
              return null;
            }

            // Always a List<itemType>, so a load into object produces List<object>, which JItem
            // reads through IList<object>.
            IList lst = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(new Type[] { itemType }));

            for (int i = 0; i < tk.SubTokens.Count; i++)
            {
               // An explicit null is added only for reference item types. For value types, "null"
               // goes to CreateInstance: float and double get NaN, while other types return null
               // and stop the list below.
               bool bNull = tk.SubTokens[i].Type == TTokenType.TOKEN_WORD && tk.SubTokens[i].s == "null" && !itemType.IsValueType;
               object Obj = bNull ? null : CreateInstance(itemType, tk.SubTokens[i]);
               // A wrongly typed item is recorded and left out, but the list continues. An item
               // that converts to null stops the list, and the items before it are kept.
               if (Obj != null)
               {
                  if (!itemType.IsAssignableFrom(Obj.GetType()))
                     Parser.AddParseError(2, string.Format("Expected type '{0}'", itemType.FullName), tk.SubTokens[i]); // error
                  else
                     lst.Add(Obj);
               }
               else if (bNull)
                  lst.Add(null);
               else
               {
                  // Any other item that creates no object stops the whole list.
                  Parser.AddParseError(2, "Invalid item", tk.SubTokens[i]); // error
                  break;
               }

               // The separator handling matches the array branch, so a trailing comma is accepted
               // here too.
               if (i+1 < tk.SubTokens.Count)
               {
                  // Expect ',' here
                  i++;
                  if (tk.SubTokens[i].Type != TTokenType.TOKEN_SYMBOL || tk.SubTokens[i].s != ",")
                  {
                     Parser.AddParseError(2, "Expected ','", tk.SubTokens[i]); // error
                     break;
                  }
               }
            }

            return lst;
          }
        }

        // "[" reaches this point only when the type is neither an array, a List<T> nor object. For
        // a dictionary type it is then read as key:value pairs just like "{".
        if (tk.Type == TTokenType.TOKEN_GROUP && (tk.s == "[" || tk.s == "{"))
        {
          if (type.GetInterface("System.Collections.IDictionary") != null || type == typeof(object))
          {
            // DICTIONARY TYPE
            Type keyType = null, valType = null;

            if (type == typeof(object))
            {
               keyType = typeof(string);
               valType = typeof(object);
            }
            else
            {
               // The first two generic arguments are taken as key and value types. A dictionary
               // type without two generic arguments throws here, and the load returns Default.
               keyType = type.GetGenericArguments()[0];
               valType = type.GetGenericArguments()[1];
            }

            // Always a Dictionary<keyType,valType>. A member declared as another dictionary type
            // is then rejected by the object branch's exact type check.
            IDictionary Dic = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(new Type[] { keyType, valType }));

            // Each pass needs three tokens: key, ':' and value. After a comma, i += 3 plus the
            // loop's i++ moves four tokens. For {"a":1,"b":2}, the tokens a : 1 , b : 2 are read
            // at i=0 and i=4. A token that is not a key records an error and the scan moves on by
            // only one token.
            for (int i = 0; i + 2 < tk.SubTokens.Count; i++)
            {
              if (tk.SubTokens[i].Type == TTokenType.TOKEN_STRING || tk.SubTokens[i].Type == TTokenType.TOKEN_WORD)
              {
                // Key name
                if (tk.SubTokens[i + 1].Type != TTokenType.TOKEN_SYMBOL || tk.SubTokens[i + 1].s != ":")
                {
                  Parser.AddParseError(2, "Expected ':'", tk.SubTokens[i]); // error
                  break;
                }

                // A value that converts to null leaves its key out. A JSON null read into an
                // object value also records "Can't create object", because the object scalar cases
                // accept only strings, numbers, true and false.
                object Obj = CreateInstance(valType, tk.SubTokens[i + 2]);
                if (Obj != null)
                {
                  // Int and uint keys are parsed from their text, other key types converted from
                  // it, an enum from its name. Dictionary.Add throws on duplicate keys, and the
                  // catch in LoadFromData then returns Default.
                  if (keyType == typeof(int))
                  {
                    // Int and uint keys written with ToString come back through TryParse. Text
                    // that does not parse records "Invalid key" and the pair is dropped.
                    if (Int32.TryParse(tk.SubTokens[i].GetString(), out int Value))
                      Dic.Add(Value, Obj);
                    else
                      Parser.AddParseError(2, "Invalid key", tk.SubTokens[i]);
                  }
                  else if (keyType == typeof(uint))
                  {
                    if (UInt32.TryParse(tk.SubTokens[i].GetString(), out uint Value))
                      Dic.Add(Value, Obj);
                    else
                      Parser.AddParseError(2, "Invalid key", tk.SubTokens[i]);
                  }
                  else
                    Dic.Add(keyType.IsEnum ? Enum.Parse(keyType, tk.SubTokens[i].GetString()) : Convert.ChangeType(tk.SubTokens[i].GetString(), keyType), Obj);
                }

                if (i + 3 < tk.SubTokens.Count)
                {
                   // Only the token text is compared, not its kind. A trailing comma ends the loop
                   // after the skip, so it is accepted.
                   if (tk.SubTokens[i + 3].s != ",")
                   {
                      Parser.AddParseError(2, "Expected ','", tk.SubTokens[i + 3]);
                      break;
                   }

                   // skip separator
                   i += 3;
                }
              }
              else
                Parser.AddParseError(2, "Expected key name", tk.SubTokens[i]); // error
            }

            return Dic;
          }
        }

      // Scalars need both the target type and the token kind to match. Any other pairing falls
      // through to the error at the end, for example a number read into string.
      if (type == typeof(string) && tk.Type == TTokenType.TOKEN_STRING)
        return tk.GetString();
      // Integer types are read as 64-bit values and cast down, with no range check here. In the
      // default unchecked context, 300 read into a byte gives 44.
      if (type == typeof(long) && tk.Type == TTokenType.TOKEN_INTEGER)
        return tk.GetInt64();
      // The raw text is parsed first, so values above long.MaxValue survive. NumberStyles.None
      // rejects a sign, so "-1" falls back to the cast and gives 18446744073709551615 in the
      // default unchecked context.
      if (type == typeof(ulong) && tk.Type == TTokenType.TOKEN_INTEGER)
        return UInt64.TryParse(tk.s, NumberStyles.None, CultureInfo.InvariantCulture, out ulong uValue) ? uValue : (ulong)tk.GetInt64();
      if (type == typeof(int) && tk.Type == TTokenType.TOKEN_INTEGER)
        return (int)tk.GetInt64();
      if (type == typeof(short) && tk.Type == TTokenType.TOKEN_INTEGER)
        return (short)tk.GetInt64();
      if (type == typeof(sbyte) && tk.Type == TTokenType.TOKEN_INTEGER)
        return (sbyte)tk.GetInt64();
      if (type == typeof(uint) && tk.Type == TTokenType.TOKEN_INTEGER)
        return (uint)tk.GetInt64();
      if (type == typeof(ushort) && tk.Type == TTokenType.TOKEN_INTEGER)
        return (ushort)tk.GetInt64();
      if (type == typeof(byte) && tk.Type == TTokenType.TOKEN_INTEGER)
        return (byte)tk.GetInt64();
      // Only the exact word "true" gives true. Any other word, such as "false" or "yes", gives
      // false.
      if (type == typeof(bool) && tk.Type == TTokenType.TOKEN_WORD)
        return tk.GetString() == "true";
      if (type == typeof(bool) && tk.Type == TTokenType.TOKEN_INTEGER)
        return tk.GetInt64() != 0;
      if (type == typeof(float) && (tk.Type == TTokenType.TOKEN_INTEGER || tk.Type == TTokenType.TOKEN_DOUBLE))
        return (float)tk.GetDouble();
      if (type == typeof(double) && (tk.Type == TTokenType.TOKEN_INTEGER || tk.Type == TTokenType.TOKEN_DOUBLE))
        return tk.GetDouble();
      // This matches the save side, which writes NaN and infinities as null. An infinity therefore
      // comes back as NaN.
      if (type == typeof(float) && tk.Type == TTokenType.TOKEN_WORD && tk.s == "null")
        return Single.NaN;
      if (type == typeof(double) && tk.Type == TTokenType.TOKEN_WORD && tk.s == "null")
        return Double.NaN;
      if (type == typeof(object) && tk.Type == TTokenType.TOKEN_STRING)
        return tk.GetString();
      // Integers read into object are always long, and fractions always double. These are the
      // types JItem.ValueI and ValueD test for.
      if (type == typeof(object) && tk.Type == TTokenType.TOKEN_INTEGER)
        return tk.GetInt64();
      if (type == typeof(object) && tk.Type == TTokenType.TOKEN_DOUBLE)
        return tk.GetDouble();
      // Only true and false are handled. Other words, including null, fall through to "Can't
      // create object".
      if (type == typeof(object) && tk.Type == TTokenType.TOKEN_WORD)
        if (tk.GetString() == "true" || tk.GetString() == "false")
          return tk.GetString() == "true";
      // Takes the first character. An empty string gives '\0'.
      if (type == typeof(char) && tk.Type == TTokenType.TOKEN_STRING)
        return tk.GetString() is string cChar && cChar.Length > 0 ? cChar[0] : '\0';
      // Takes the character at index 1 of the raw token text, and only when that text is longer
      // than two characters. Otherwise it gives '\0'.
      if (type == typeof(char) && tk.Type == TTokenType.TOKEN_CHAR)
        return tk.s != null && tk.s.Length > 2 ? tk.s[1] : '\0';
      if (type == typeof(DateTimeOffset) && tk.Type == TTokenType.TOKEN_STRING)
      {
         string cDT = tk.GetString();
         DateTimeOffset Date;
         // AssumeUniversal reads text without an offset as UTC. The TryParse result is ignored, so
         // unreadable text gives default(DateTimeOffset), which the save side writes as null
         // because its year is below 2.
         DateTimeOffset.TryParse(cDT, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out Date);
         return Date;
      }
      if (type == typeof(DateTime) && tk.Type == TTokenType.TOKEN_STRING)
      {
         string cDT = tk.GetString();
         if (DateTimeOffset.TryParse(cDT, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset Date))
         {
            // The check for "Z" is case-sensitive, so text ending in a lowercase z takes the non-Z
            // paths. With no fixed offset, a Z value keeps its clock and is marked Utc.
            if (cDT.EndsWith("Z") && UTCTimeOffset == -1)
               return DateTime.SpecifyKind(Date.DateTime, DateTimeKind.Utc);
            // With no fixed offset, non-Z text is converted to the machine's zone.
            // "12:00:00+02:00" read on a machine at UTC+1 gives 11:00, marked Local.
            if (UTCTimeOffset == -1)
            {
               Date = Date.ToLocalTime();
               return DateTime.SpecifyKind(Date.DateTime, DateTimeKind.Local);
            }
            // With a fixed offset, Z text stays in UTC and is marked Utc. The offset is not
            // applied.
            if (cDT.EndsWith("Z"))
            {
               Date = Date.ToUniversalTime();
               return DateTime.SpecifyKind(Date.DateTime, DateTimeKind.Utc);
            }

            // UTCTimeOffset is set and the text has no Z: the parsed value is first moved to
            // the fixed offset, then only its wall clock is kept under that offset. The
            // offset object is discarded and the result is marked Local.
            Date /* convert date to offset to be saved */
               = Date.ToOffset(new TimeSpan(0, UTCTimeOffset, 0));
            // With UTCTimeOffset 60, "12:00:00+03:00" moves to 10:00 at +01:00, and the result is
            // 10:00 marked Local.
            Date = new DateTimeOffset(Date.DateTime, new TimeSpan(0, UTCTimeOffset, 0));
            return DateTime.SpecifyKind(Date.DateTime, DateTimeKind.Local);
         }

         // No parse error is recorded for an unreadable date. A value built from the default
         // DateTime is returned instead.
         return new DateTime().ToUniversalTime();
      }
      // Enums are read only from integers, which is how the save side writes int-based enums. An
      // enum name given as a string falls through to the error at the end.
      if (type.IsEnum && tk.Type == TTokenType.TOKEN_INTEGER)
        return Enum.ToObject(type, (int)tk.GetInt64());

      // Activator.CreateInstance needs a public parameterless constructor. Without one it throws,
      // and the load returns Default.
      if (tk.Type == TTokenType.TOKEN_GROUP && tk.s == "{")
      {
        // OBJECT
        object Item = Activator.CreateInstance(type);
        // Steps through name, ':', value and ',' in the same way as the dictionary loop.
        for (int i = 0; i + 2 < tk.SubTokens.Count; i++)
        {
          if (tk.SubTokens[i].Type == TTokenType.TOKEN_STRING || tk.SubTokens[i].Type == TTokenType.TOKEN_WORD)
          {
            // Field name
            if (tk.SubTokens[i + 1].Type != TTokenType.TOKEN_SYMBOL || tk.SubTokens[i + 1].s != ":")
            {
              Parser.AddParseError(2, "Expected ':'", tk.SubTokens[i]); // error
              break;
            }

            // The lookup is case-sensitive and covers public members only. When a property and a
            // field share a name, the property's type is used.
            PropertyInfo pr = type.GetProperty(tk.SubTokens[i].GetString());
            FieldInfo fi = type.GetField(tk.SubTokens[i].GetString());

            Type fieldType;
            if (pr != null)
               fieldType = pr.PropertyType;
            else if (fi != null)
               fieldType = fi.FieldType;
            else
            {
               // Names that match no public property or field go to the AssignProperty hook. The
               // base version ignores them, and the value is not converted.
               AssignProperty(Item, tk.SubTokens[i].GetString(), tk.SubTokens[i + 2]);
               fieldType = null;
            }

            object Obj = fieldType != null ? CreateInstance(fieldType, tk.SubTokens[i + 2]) : null;
            if (Obj != null)
            {
              // Only the exact declared type, or a member declared as object, is accepted. A value
              // that is set anyway is still skipped when the property has no setter and there is
              // no field.
              if (fieldType != typeof(object) && Obj.GetType() != fieldType)
                Parser.AddParseError(2, string.Format("Expected type '{0}'", fieldType.FullName), tk.SubTokens[i]); // error
              else
              {
                // Read-only properties are skipped
                if (pr != null && pr.CanWrite)
                  pr.SetValue(Item, Obj, null);
                else if (fi != null)
                  fi.SetValue(Item, Obj);
              }
            }

            if (i + 3 < tk.SubTokens.Count)
            {
              if (tk.SubTokens[i + 3].s != ",")
              {
                 Parser.AddParseError(2, "Expected ','", tk.SubTokens[i + 3]);
                 break;
              }

              i += 3;
            }
          }
          else
            Parser.AddParseError(2, "Expected property name", tk.SubTokens[i]); // error
        }

        return Item;
      }

      // The last fallback records an error and returns null. Callers treat null as a missing
      // value: an array slot keeps its default, a list stops, and a dictionary entry or object
      // member is not set.
      Parser.AddParseError(2, "Can't create object", tk);

      return null;
   }

      /// <summary>
      /// For a value-type T, a null result makes the cast throw.
      /// </summary>
      protected T CreateInstance<T>(TToken tk)
      {
         return (T)CreateInstance(typeof(T), tk);
      }

      /// <summary>
      /// A hook for JSON names that match no public property or field of the target type. The base
      /// version does nothing, and its return value is not read by the caller.
      /// </summary>
      protected virtual bool AssignProperty(object xSubject, string cPropName, TToken token)
      {
         return false;
      }

      // ------- JSON GENERATION -------

      public virtual string SaveParamsToString(object Params)
      {
         // Null gives "" rather than "null". LoadFromString returns Default for that empty text.
         if (Params == null)
            return "";

         IndentedStringBuilder sb = new IndentedStringBuilder();
         try
         {
            // Any exception during the walk gives null, which SaveParams turns into -1.
            SaveSingleInstanceToString(sb, Params);
         }
         catch (Exception)
         {
            return null;
         }

         return sb.ToString();
      }

      /// <summary>
      /// When true, no line breaks are written and ':' is not followed by a space. This applies to
      /// lists, dictionaries, enumerables and objects alike.
      /// </summary>
      public bool Compact = false;

      protected virtual void SaveSingleInstanceToString(IndentedStringBuilder sb, object Params)
      {
         if (Params == null)
         {
            sb.Append("null");
            return;
         }

         Type PType = Params.GetType();

         if (PType == typeof(string))
         {
            sb.Append(WrapJsonString(Params.ToString()));
            return;
         }
         if (PType == typeof(UInt64) || PType == typeof(Int64) || PType == typeof(Int32) || PType == typeof(UInt32) || PType == typeof(Int16) || PType == typeof(UInt16) || PType == typeof(SByte) || PType == typeof(Byte))
         {
            sb.Append(Params.ToString());
            return;
         }
         if (PType == typeof(Double))
         {
            double dval = (double)Params;

            // NaN and infinities have no JSON form, so they are written as null. On load, null
            // read into a double gives NaN.
            if (Double.IsNaN(dval) || Double.IsInfinity(dval) || Double.IsNegativeInfinity(dval) || Double.IsPositiveInfinity(dval))
            {
               sb.Append("null");
               return;
            }

            // With the invariant culture the decimal separator is always '.'. For 1E+20 the text
            // becomes "1.0E+20", while "1.5E+20" already has a '.' and is kept as it is.
            string cValue = ((double)Params).ToString(CultureInfo.InvariantCulture);
            if (cValue.IndexOf('E') >= 0 && cValue.IndexOf('.') < 0)
               // need to place a .0 value after E to make javascript treat it as a double
               cValue = cValue.Replace("E", ".0E");

            sb.Append(cValue);
            return;
         }
         if (PType == typeof(Single))
         {
            // The value is widened only for the checks. The float branch writes its own ToString
            // output and does not insert ".0" before E.
            double dval = (float)Params;
            if (Double.IsNaN(dval) || Double.IsInfinity(dval) || Double.IsNegativeInfinity(dval) || Double.IsPositiveInfinity(dval))
            {
               sb.Append("null");
               return;
            }

            sb.Append(((float)Params).ToString(CultureInfo.InvariantCulture));
            return;
         }
         if (PType == typeof(char))
         {
            sb.Append(WrapJsonString(Params.ToString()));
            return;
         }
         if (PType == typeof(bool))
         {
            sb.Append((bool)Params ? "true" : "false");
            return;
         }
         if (PType == typeof(DateTimeOffset))
         {
            DateTimeOffset dt = (DateTimeOffset)Params;
            // The default value and other dates in year 1 are written as null. Otherwise the
            // value's own offset is used, not UTCTimeOffset, so an offset of 0 gives "+00:00"
            // rather than "Z".
            if (dt.Year < 2)
            {
               sb.Append("null");
               return;
            }

            sb.Append("\"" + DateTimeToISO8601(dt.DateTime, (int)dt.Offset.TotalMinutes) + "\"");
            return;
         }

         if (PType == typeof(DateTime))
         {
           // Exact MinValue is written as null. Object members holding MinValue never get here,
           // because ShouldSerializeField drops them, so this case applies to list and dictionary
           // values.
           if ((DateTime)Params == DateTime.MinValue)
           {
             sb.Append("null");
             return;
           }

           sb.Append("\"" + DateTimeToISO8601((DateTime)Params, UTCTimeOffset) + "\"");
           return;
         }

         // take care of all JItem wrappers
         if (Params is JItem)
         {
             // A wrapper is written as its inner value, so a JItem with no value writes null.
             this.SaveSingleInstanceToString(sb, ((JItem)Params).Value);
             return;
         }

         // Arrays implement IList, so they are written here. Lists are checked before dictionaries
         // and other enumerables.
         if (PType.GetInterface("System.Collections.IList") != null)
         {
            IList list = (IList)Params;
            if (list.Count == 0)
            {
               sb.Append("[]");
               return;
            }

            bool bFirst = true;

            if (!Compact)
               sb.AppendLine("[");
            else
               sb.Append("[");
            sb.ChangeIndent(1);
            // The width matches the digit count of the largest index: 3 up to 999, otherwise 5.
            int nDigits = (list.Count < 1000) ? 3 : 5;

            for (int i = 0; i < list.Count; i++)
            {
               if (bFirst == false)
               {
                  if (!Compact)
                     sb.AppendLine(",");
                  else
                     sb.Append(",");
               }

               bFirst = false;
               if (AddListIndex)
                  sb.Append("/* " + i.ToString().PadLeft(nDigits) + " */  ");

               this.SaveSingleInstanceToString(sb, list[i]);
            }

            if (!bFirst && !Compact)
               sb.AppendLine();
            sb.ChangeIndent(-1);
            sb.Append("]");
            return;
         }
         if (PType.GetInterface("System.Collections.IDictionary") != null)
         {
            IDictionary dic = (IDictionary)Params;
            if (dic.Count == 0)
            {
               sb.Append("{}");
               return;
            }

            bool bFirst = true;

            if (!Compact)
               sb.AppendLine("{");
            else
               sb.Append("{");
            sb.ChangeIndent(1);
            // Keys are written in the dictionary's own enumeration order.
            foreach (var key in dic.Keys)
            {
               // Keys are written as JSON strings from ToString, and on load converted back to the
               // key type of the target dictionary.
               string cKey = key.ToString();

               if (!bFirst)
               {
                  if (!Compact)
                     sb.AppendLine(",");
                  else
                     sb.Append(",");
               }

               bFirst = false;
               // The key text is escaped like any other string, so quotes or control characters in
               // a key are safe to read back.
               this.SaveSingleInstanceToString(sb, cKey);

               if (!Compact)
                  sb.Append(": ");
               else
                  sb.Append(":");

               this.SaveSingleInstanceToString(sb, dic[key]);
            }
            if (!bFirst && !Compact)
               sb.AppendLine();
            sb.ChangeIndent(-1);
            sb.Append("}");
            return;
         }

         // Enum types with an int underlying type are written as integer values
         if (Params is Enum && System.Enum.GetUnderlyingType(Params.GetType()) == typeof(int))
         {
            // Unboxing an enum to its int underlying type is allowed. Enums with other underlying
            // types are not handled by this branch.
            sb.Append(((int)Params).ToString());
            return;
         }

         // Other IEnumerable support
         if (PType.GetInterface("System.Collections.IEnumerable") != null)
         {
            // This branch covers sequences such as sets or query results, since strings, lists and
            // dictionaries have already been handled above. Such a sequence is enumerated twice.
            System.Collections.IEnumerator e = ((System.Collections.IEnumerable)Params).GetEnumerator();
            if (!e.MoveNext())
            {
                sb.Append("[]");
               return;
            }

            bool bFirst = true;

            if (!Compact)
               sb.AppendLine("[");
            else
               sb.Append("[");
            sb.ChangeIndent(1);

            // A fresh enumerator is taken after probing for emptiness, so enumerators whose
            // Reset throws, such as those from iterator methods, are supported.
            e = ((System.Collections.IEnumerable)Params).GetEnumerator();

            // The item count is not known beforehand, so the index width is fixed.
            int nDigits = 5;
            int nPos = 0;

            while (e.MoveNext())
            {
                if (!bFirst)
                {
                    if (!Compact)
                        sb.AppendLine(",");
                    else
                        sb.Append(",");
                }

                bFirst = false;
                if (AddListIndex)
                    sb.Append("/* " + nPos.ToString().PadLeft(nDigits) + " */  ");

                this.SaveSingleInstanceToString(sb, e.Current);
                nPos++;
            }

            if (!bFirst && !Compact)
               sb.AppendLine();
            sb.ChangeIndent(-1);
            sb.Append("]");

            return;
         }

         // OBJECT FIELDS
         {
            // Object members are written as public fields and properties, sorted by name, so the
            // output order does not follow declaration order.
            bool bFirst = true;
            sb.Append("{");
            sb.ChangeIndent(1);
            List<MemberInfo> MemberDefs = new List<MemberInfo>();
            MemberDefs.AddRange(PType.GetFields());
            MemberDefs.AddRange(PType.GetProperties());
            MemberDefs.Sort((a,b)=> a.Name.CompareTo(b.Name));
            foreach (MemberInfo Member in MemberDefs)
            {
               object Obj = null;

               // Members marked XmlIgnore, properties without a setter, indexers, static fields
               // and NonSerialized fields leave Obj null. This is the only way they are filtered
               // out.
               if (Member.GetCustomAttributes(typeof(XmlIgnoreAttribute), false).Length == 0)
               {
                  var prop = Member as PropertyInfo;
                  if (prop != null)
                  {
                     if (prop.CanWrite && prop.GetIndexParameters().Length == 0)
                        Obj = prop.GetValue(Params, null);
                  }
                  else if (Member is FieldInfo)
                  {
                     FieldInfo fld = (FieldInfo)Member;
                     if (!fld.IsStatic && !fld.IsNotSerialized)
                        Obj = fld.GetValue(Params);
                  }
               }

               // ShouldSerializeField receives Obj as null for the filtered members too. An
               // override that returns true for null would write them as null.
               if (!ShouldSerializeField(Member, Obj))
                  continue;

               // A newline is written after "{" only before the first member, so an object with no
               // written members stays "{}".
               if (bFirst == false)
               {
                  if (!Compact)
                     sb.AppendLine(",");
                  else
                     sb.Append(",");
               }
               else if (!Compact)
                  sb.AppendLine();

               bFirst = false;

               // Member names are written as they are, without escaping.
               if (!Compact)
                  sb.Append("\"" + Member.Name + "\": ");
               else
                  sb.Append("\"" + Member.Name + "\":");

               this.SaveSingleInstanceToString(sb, Obj);
            }

            if (!bFirst && !Compact)
               sb.AppendLine();
            sb.ChangeIndent(-1);
            sb.Append("}");
         }
      }

      /// <summary>
      /// Drops null values and DateTime.MinValue, so these members disappear from the output. On
      /// load they keep whatever the constructor set.
      /// </summary>
      protected virtual bool ShouldSerializeField(MemberInfo MemberDef, object Value)
      {
         // Don't write null or minvalue date fields
         return !((Value == null) || ((Value is DateTime) && ((DateTime)Value == DateTime.MinValue)));
      }

      /// <summary>
      /// Builds the declaring type's full name, then "+" and the member name. A member Port on type
      /// A.B gives "A.B+Port".
      /// </summary>
      protected string GetFieldFullName(MemberInfo MemberDef)
      {
         return MemberDef.DeclaringType.FullName + "+" + MemberDef.Name;
      }

      // ------ Support procedures -------

      protected static string EncodeUTF(string s)
      {
         StringBuilder sb = new StringBuilder();
         for (int i = 0; i < s.Length; i++)
         {
            if (s[i] == 0x0a)
               sb.Append("\\n");
            else if (s[i] == 0x0d)
               continue;
            else if (s[i] == '\\')
               sb.Append("\\\\");
            else if (s[i] == '"')
               sb.Append("\\\"");
            else if (s[i] < 32 || s[i] > 126)
            {
               uint ch = s[i];
               const uint utf16Threshold = 0x10000;
               if (ch >= utf16Threshold)
               {
                  uint hiSur = ((ch - utf16Threshold) / 0x400u) + 0xD800u;
                  uint loSur = ((ch - utf16Threshold) % 0x400u) + 0xDC00u;
                  sb.Append("\\u" + hiSur.ToString("X4") + "\\u" + loSur.ToString("X4"));
               }
               else
                 sb.Append("\\u" + ch.ToString("X4"));
            }
            else
               sb.Append(s[i]);
         }

         return sb.ToString();
      }

      protected static string WrapJsonString(string s)
      {
         return "\"" + EncodeUTF(s) + "\"";
      }

      /// <summary>
      /// Wraps values produced by loads into object, such as List&lt;object&gt;,
      /// Dictionary&lt;string,object&gt;, long, double, string and bool. Reads never throw on a
      /// missing or mistyped value and fall back to an empty item or a default.
      /// </summary>
      public class JItem : IEnumerable<JItem>
      {
         protected object v;

         public JItem()
         {
            v = null;
         }

         public JItem(object xData)
         {
            v = xData;
         }

         public object Value => v;
         public string ValueS => v is string ? (string)v : null;
         /// <summary>
         /// Non-date values, and strings that fail TryParse with the current culture, give
         /// MinValue.
         /// </summary>
         public DateTime ValueT => v is DateTime ? (DateTime)v : (v is string && DateTime.TryParse((string)v, out DateTime vt) ? vt : DateTime.MinValue);
         public DateTimeOffset ValueTO => v is DateTimeOffset ? (DateTimeOffset)v : (v is string && DateTimeOffset.TryParse((string)v, out DateTimeOffset vt) ? vt : DateTimeOffset.MinValue);
         /// <summary>
         /// Accepts a double, a long, or a string parsed with the invariant culture. Anything else,
         /// including an int, gives 0.
         /// </summary>
         public double ValueD => (v is double ? (double)v : (v is long ? (long)v : ((v is string && double.TryParse((string)v, NumberStyles.Number, CultureInfo.InvariantCulture, out double vd)) ? vd : 0)));
         /// <summary>
         /// Accepts only a long or an integer string, so a loaded 2.5 gives 0 rather than 2.
         /// </summary>
         public long ValueI => (v is long ? (long)v : ((v is string && long.TryParse((string)v, out long vi)) ? vi : 0));
         /// <summary>
         /// Only a bool true gives true. The string "true" gives false.
         /// </summary>
         public bool ValueB => (v is bool && (bool)v);
         /// <summary>
         /// Filled for the items produced by enumerating a wrapped dictionary.
         /// </summary>
         public DictionaryEntry ValueDictEntry => (v is DictionaryEntry ? (DictionaryEntry)v : new DictionaryEntry());

         /// <summary>
         /// Strings and other scalars count as 0.
         /// </summary>
         public int Count
         {
             get
             {
                 if (v == null) return 0;
                 if (v is IList<object>) return ((IList<object>)v).Count;
                 // Arrays are read through Array, so arrays of value types such as int[] work too.
                 if (v.GetType().IsArray) return ((Array)v).Length;
                 if (v.GetType().GetInterface("System.Collections.IDictionary") != null)
                     return ((IDictionary)v).Count;
                 return 0;
             }
         }

         /// <summary>
         /// Yields the raw values, not wrapped ones. It returns null for dictionaries and scalars,
         /// and an empty enumerator when there is no value.
         /// </summary>
         public IEnumerator GetEnumerator2()
         {
             if (v == null) return new List<JItem>().GetEnumerator();
             if (v is IList<object>) return ((IList<object>)v).GetEnumerator();
             if (v.GetType().IsArray) return ((Array)v).GetEnumerator();
             // can't enumerate dictionaries
             return null;
         }

         System.Collections.IEnumerator IEnumerable.GetEnumerator()
         {
            return this.GetEnumerator();
         }

         /// <summary>
         /// Each element is wrapped. A dictionary yields DictionaryEntry items, which are read
         /// through ValueDictEntry.
         /// </summary>
         public IEnumerator<JItem> GetEnumerator()
         {
             if (v == null) yield break;
             if (v is IList<object>)
             {
                 IList<object> list = (IList<object>)v;
                 foreach (var Obj in list)
                     yield return new JItem(Obj);
             }
             else if (v.GetType().IsArray)
             {
                 Array list = (Array)v;
                 foreach (var Obj in list)
                     yield return new JItem(Obj);

             }
             else if (v.GetType().GetInterface("System.Collections.IDictionary") != null)
             {
                IDictionary Dic = (IDictionary)v;
                foreach (var Entry in Dic)
                   yield return new JItem(Entry);
             } 
         }

         public JItem this[int i]
         {
            get
            {
               // Don't return undefined items values
               object Obj = null;
               // Out-of-range indexes and dictionaries give an empty item. A dictionary's Count is
               // positive, but neither of the following branches reads it.
               if (i >= 0 && i < this.Count)
               {
                  if (v is IList<object>)
                     Obj = ((IList<object>)v)[i];
                  else if (v.GetType().IsArray)
                     Obj = ((Array)v).GetValue(i);
               }

               return new JItem(Obj);
            }
         }

         public JItem this[string cName]
         {
            get
            {
               // Don't return undefined items values
               object Obj = null;
               // Lookup works only on a Dictionary<string,object>. Any other value gives an empty
               // item, and a null name makes TryGetValue throw.
               if (v is Dictionary<string, object> && !((Dictionary<string, object>)v).TryGetValue(cName, out Obj))
                  Obj = null;
               return new JItem(Obj);
            }
         }

         /// <summary>
         /// x[0] and x["a"] pick the single-key indexers. Two or more keys come here.
         /// </summary>
         public JItem this[params object[] xKey]
         {
            get { return Get(xKey); }
         }

         /// <summary>
         /// Get("items", 0, "id") looks up "items", then item 0 of that list, then "id" in it. Once
         /// a step yields an empty item, every later step stays empty. A key such as 0L, which is
         /// neither an int nor a string, gives an empty item at once.
         /// </summary>
         protected JItem Get(params object[] xKey)
         {
            // Walks a path like xJson["items", 0, "id"]
            // Any path element that is not an int or a string yields an empty item
            JItem retVal = this;
            for (int i = 0; i < xKey.Length; i++)
            {
               if (xKey[i] is int)
                  retVal = retVal[(int)xKey[i]];
               else if (xKey[i] is string)
                  retVal = retVal[(string)xKey[i]];
               else return new JItem(null);
            }

            return retVal;
         }

         public override string ToString()
         {
            // Returns null, not an empty string, when there is no value.
            if (v == null) return null; 
            else return this.v.ToString();
         }
      }

      public static string DateTimeToISO8601(DateTimeOffset d)
      {
         // Uses the value's own offset, so an offset of 0 gives "+00:00" rather than "Z".
         return DateTimeToISO8601(d.DateTime, (int)d.Offset.TotalMinutes);
      }

      /// <summary>
      /// With no offset given, a Local value takes the machine's offset for that moment. A Utc
      /// value, or an Unspecified value with no offset, is converted to UTC and gets "Z". With an
      /// offset given, a non-Utc value keeps its clock unchanged and only gets the suffix: 12:00
      /// with 60 gives "T12:00:00+01:00".
      /// </summary>
      public static string DateTimeToISO8601(DateTime d, int UTCTimeOffset = -1)
      {
         if (UTCTimeOffset == -1)
         {
            if (d.Kind == DateTimeKind.Local)
               UTCTimeOffset = (int)TimeZone.CurrentTimeZone.GetUtcOffset(d).TotalMinutes;
         }

         string formatted;
         if (UTCTimeOffset != -1 && d.Kind != DateTimeKind.Utc)
         {
            d = DateTime.SpecifyKind(d, DateTimeKind.Utc);
            // The sign is written once, before hours and minutes of the offset's size, so -90
            // gives "-01:30" and -30 gives "-00:30".
            formatted = d.ToString("s", CultureInfo.InvariantCulture)
                  + (UTCTimeOffset < 0 ? "-" : "+")
                  + (Math.Abs(UTCTimeOffset) / 60).ToString("00")
                  + ":"
                  + (Math.Abs(UTCTimeOffset) % 60).ToString("00");
         }
         else
         {
            // ToUniversalTime treats an Unspecified value as local time.
            formatted = d.ToUniversalTime().ToString("s", CultureInfo.InvariantCulture) + "Z";
         }

         return formatted;
      }

      /// <summary>
      /// Counts as default: null, MinValue, an empty string, an int, float or double of 0, false
      /// and '\0'. Other types, such as a long 0, are never treated as default.
      /// </summary>
      protected virtual bool IsDefault(MemberInfo m, object o)
      {
         if (o == null) return true;
         if ((o is DateTime) && (DateTime.MinValue == (DateTime)o)) return true;
         if ((o is string) && (string.IsNullOrEmpty((string)o))) return true;
         if ((o is int) && ((int)o == 0)) return true;
         if ((o is float) && ((float)o == 0)) return true;
         if ((o is double) && ((double)o == 0)) return true;
         if ((o is bool) && (((bool)o) == false)) return true;
         if (o is char && (char)o == '\0') return true;

         return false;
      }        
   }
}
