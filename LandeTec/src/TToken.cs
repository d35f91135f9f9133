using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LandeTec
{
   /// <summary>
   /// One token read by TTokenizer. s holds the raw text (quotes included for strings and chars,
   /// the opening bracket for groups, the name for method calls); groups and method calls hold
   /// their inner tokens in SubTokens.
   /// </summary>
   public class TToken
   {
      public TTokenType Type;
      public string s = "";
      public List<TToken> SubTokens = new List<TToken>();
      public int Line;
      public int Column;

      /// <summary>
      /// Text of the token: strings and chars without their quotes and with escapes resolved.
      /// </summary>
      public string GetString()
      {
         if ((Type != TTokenType.TOKEN_STRING && Type != TTokenType.TOKEN_CHAR) || s.Length < 2)
            return s;

         StringBuilder sb = new StringBuilder();
         for (int i = 1; i < s.Length - 1; i++)
         {
            char c = s[i];
            if (c == '\\' && i + 1 < s.Length - 1)
            {
               c = s[++i];
               if (c == 'n') c = '\n';
               else if (c == 'r') c = '\r';
               else if (c == 't') c = '\t';
               else if (c == 'b') c = '\b';
               else if (c == 'f') c = '\f';
               else if (c == '0') c = '\0';
               else if (c == 'u' && i + 4 < s.Length - 1)
               {
                  c = (char)Convert.ToInt32(s.Substring(i + 1, 4), 16);
                  i += 4;
               }
            }
            sb.Append(c);
         }

         return sb.ToString();
      }

      public long GetInt64()
      {
         if (Type == TTokenType.TOKEN_DOUBLE)
            return (long)GetDouble();
         if (s.StartsWith("0x") || s.StartsWith("0X"))
            return Convert.ToInt64(s.Substring(2), 16);

         long Value;
         long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out Value);
         return Value;
      }

      public double GetDouble()
      {
         if (s.StartsWith("0x") || s.StartsWith("0X"))
            return GetInt64();

         double Value;
         double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out Value);
         return Value;
      }

      public override string ToString()
      {
         return s;
      }
   }
}
