/*
 * Reads one token for the base TTokenizer, trying the C forms in a fixed order: comments, quoted
 * literals, hex numbers, then decimal and floating numbers, then two-char operators. Any other
 * char goes to the base reader. Each branch measures a length from the current position and lets
 * MakeToken cut the text and advance by it.
 */
using System;

namespace LandeTec
{
   /// <summary>
   /// Tokenizer for C and JSON texts: /* */ and // comments, "strings" and 'c'har literals with
   /// backslash escapes, decimal (signed where no value stands before), hex and floating numbers,
   /// and the two-char operators && || == != &lt;= &gt;=.
   /// </summary>
   public class TCTokenizer : TTokenizer
   {
      protected override TToken ReadToken()
      {
         char c = Peek(0), n = Peek(1);

         if (c == '/' && n == '*')
         {
            int End = Text.IndexOf("*/", Pos + 2);
            if (End < 0)
            {
               TToken tk = MakeToken(TTokenType.TOKEN_COMMENT, Text.Length - Pos);
               AddParseError(2, "Unterminated comment", tk);
               return tk;
            }
            return MakeToken(TTokenType.TOKEN_COMMENT, End + 2 - Pos);
         }
         if (c == '/' && n == '/')
            return MakeToken(TTokenType.TOKEN_COMMENT, RunLength(0, ch => ch != '\r' && ch != '\n'));

         if (c == '"' || c == '\'')
         {
            int i = 1;
            // Stops at the matching quote, a newline or the end of the text. A backslash skips the
            // next char, so in "a\"b" the escaped quote does not end the string.
            while (Pos + i < Text.Length && Text[Pos + i] != c && Text[Pos + i] != '\n')
               i += Text[Pos + i] == '\\' ? 2 : 1;

            TToken tk = MakeToken(c == '"' ? TTokenType.TOKEN_STRING : TTokenType.TOKEN_CHAR, i + 1);
            if (tk.s.Length < 2 || tk.s[tk.s.Length - 1] != c)
               AddParseError(2, "Unterminated string", tk);
            return tk;
         }

         if (c == '0' && (n == 'x' || n == 'X'))
            return MakeToken(TTokenType.TOKEN_INTEGER, 2 + RunLength(2, Uri.IsHexDigit));

         // an opening bracket is the last token as TOKEN_GROUP (or still TOKEN_OPEN_BRACKET after a method name)
         bool Signed = c == '-' && char.IsDigit(n) && (LastToken == null || LastToken.Type == TTokenType.TOKEN_SYMBOL || LastToken.Type == TTokenType.TOKEN_OPEN_BRACKET || LastToken.Type == TTokenType.TOKEN_GROUP);
         // A minus before a digit signs the literal only where no value precedes it. In "3-2" it
         // stays an operator, while at the start or after "(" it becomes part of "-2".
         if (char.IsDigit(c) || Signed)
         {
            int Len = (Signed ? 1 : 0) + RunLength(Signed ? 1 : 0, char.IsDigit);
            bool IsDouble = false;
            // A fraction needs a digit after the dot, so "5." is the integer 5 followed by a '.'
            // symbol.
            if (Peek(Len) == '.' && char.IsDigit(Peek(Len + 1)))
            {
               Len += 1 + RunLength(Len + 1, char.IsDigit);
               IsDouble = true;
            }
            // The fixed 2 covers the e plus its sign or first digit. "2E-3" gives 1 + 2 + 1 = 4
            // chars, and "1e" alone stays the integer 1.
            if ((Peek(Len) == 'e' || Peek(Len) == 'E') && (char.IsDigit(Peek(Len + 1)) || ((Peek(Len + 1) == '+' || Peek(Len + 1) == '-') && char.IsDigit(Peek(Len + 2)))))
            {
               Len += 2 + RunLength(Len + 2, char.IsDigit);
               IsDouble = true;
            }
            return MakeToken(IsDouble ? TTokenType.TOKEN_DOUBLE : TTokenType.TOKEN_INTEGER, Len);
         }

         // Past the end Peek yields '\0', so the last char of the text never forms a pair.
         string Pair = new string(new char[] { c, n });
         if (Pair == "&&" || Pair == "||" || Pair == "==" || Pair == "!=" || Pair == "<=" || Pair == ">=")
            return MakeToken(TTokenType.TOKEN_SYMBOL, 2);

         return base.ReadToken();
      }
   }
}
