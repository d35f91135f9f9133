using System;
using System.Collections.Generic;

namespace LandeTec
{
   /// <summary>
   /// Splits a text into tokens and builds a tree of them in Token: brackets ( [ { open a
   /// TOKEN_GROUP that holds the tokens up to the matching close; a word directly followed by "("
   /// becomes a TOKEN_METHODCALL holding its arguments. The base reads spaces, newlines, words,
   /// integers and one-char symbols; TCTokenizer adds the C forms.
   /// </summary>
   public class TTokenizer
   {
      public bool IgnoreNEWLINE = false;
      public bool IgnoreSPACE = false;
      public bool IgnoreCOMMENT = false;

      public List<TParseError> ParseErrors = new List<TParseError>();

      /// <summary>
      /// Root of the tree: its SubTokens are the top level tokens.
      /// </summary>
      public TToken Token = new TToken() { Type = TTokenType.TOKEN_GROUP };

      protected string Text = "";
      protected int Pos, Line, Column;
      /// <summary>
      /// Last token read that is not space, newline or comment (null at the start).
      /// </summary>
      protected TToken LastToken;

      public void AddParseError(int Severity, string cMsg, TToken tk)
      {
         ParseErrors.Add(new TParseError() { Severity = Severity, Message = cMsg, Line = tk != null ? tk.Line : 0, Column = tk != null ? tk.Column : 0 });
      }

      public void ParseAll(string cText)
      {
         Text = cText ?? "";
         Pos = 0;
         Line = 1;
         Column = 1;
         LastToken = null;
         Token = new TToken() { Type = TTokenType.TOKEN_GROUP, Line = 1, Column = 1 };

         Stack<TToken> Groups = new Stack<TToken>();
         Stack<string> Closers = new Stack<string>();
         TToken Group = Token;

         for (TToken tk = ReadToken(); tk.Type != TTokenType.TOKEN_EOF; tk = ReadToken())
         {
            if ((tk.Type == TTokenType.TOKEN_SPACE && IgnoreSPACE) || (tk.Type == TTokenType.TOKEN_NEWLINE && IgnoreNEWLINE) || (tk.Type == TTokenType.TOKEN_COMMENT && IgnoreCOMMENT))
               continue;
            if (tk.Type != TTokenType.TOKEN_SPACE && tk.Type != TTokenType.TOKEN_NEWLINE && tk.Type != TTokenType.TOKEN_COMMENT)
               LastToken = tk;

            if (tk.Type == TTokenType.TOKEN_OPEN_BRACKET)
            {
               List<TToken> Items = Group.SubTokens;
               TToken Prev = Items.Count > 0 ? Items[Items.Count - 1] : null;
               if (tk.s == "(" && Prev != null && Prev.Type == TTokenType.TOKEN_WORD)
               {
                  Prev.Type = TTokenType.TOKEN_METHODCALL;
                  tk = Prev;
               }
               else
               {
                  tk.Type = TTokenType.TOKEN_GROUP;
                  Items.Add(tk);
               }

               Groups.Push(Group);
               Closers.Push(tk.s == "[" ? "]" : (tk.s == "{" ? "}" : ")"));
               Group = tk;
               continue;
            }

            if (tk.Type == TTokenType.TOKEN_CLOSE_BRACKET)
            {
               if (Closers.Count == 0 || Closers.Peek() != tk.s)
               {
                  AddParseError(2, "Unexpected '" + tk.s + "'", tk);
                  continue;
               }

               Closers.Pop();
               Group = Groups.Pop();
               continue;
            }

            Group.SubTokens.Add(tk);
         }

         if (Closers.Count > 0)
            AddParseError(2, "Expected '" + Closers.Peek() + "'", Group);
      }

      protected char Peek(int Offset)
      {
         return Pos + Offset < Text.Length ? Text[Pos + Offset] : '\0';
      }

      /// <summary>
      /// Moves on by n chars, keeping Line and Column.
      /// </summary>
      protected void Skip(int n)
      {
         for (; n > 0 && Pos < Text.Length; n--, Pos++)
         {
            if (Text[Pos] == '\n')
            {
               Line++;
               Column = 1;
            }
            else
               Column++;
         }
      }

      /// <summary>
      /// Returns a token of Type and text from the current position up to Pos + Len, and moves on.
      /// </summary>
      protected TToken MakeToken(TTokenType Type, int Len)
      {
         TToken tk = new TToken() { Type = Type, s = Text.Substring(Pos, Math.Min(Len, Text.Length - Pos)), Line = Line, Column = Column };
         Skip(Len);
         return tk;
      }

      /// <summary>
      /// Length of the run of chars from Start on that match Fn.
      /// </summary>
      protected int RunLength(int Start, Func<char, bool> Fn)
      {
         int i = Start;
         while (Pos + i < Text.Length && Fn(Text[Pos + i]))
            i++;
         return i - Start;
      }

      protected virtual TToken ReadToken()
      {
         char c = Peek(0);

         if (Pos >= Text.Length)
            return MakeToken(TTokenType.TOKEN_EOF, 0);
         if (c == '\r' && Peek(1) == '\n')
            return MakeToken(TTokenType.TOKEN_NEWLINE, 2);
         if (c == '\r' || c == '\n')
            return MakeToken(TTokenType.TOKEN_NEWLINE, 1);
         if (char.IsWhiteSpace(c))
            return MakeToken(TTokenType.TOKEN_SPACE, RunLength(0, ch => ch != '\r' && ch != '\n' && char.IsWhiteSpace(ch)));
         if (char.IsLetter(c) || c == '_')
            return MakeToken(TTokenType.TOKEN_WORD, RunLength(0, ch => char.IsLetterOrDigit(ch) || ch == '_'));
         if (char.IsDigit(c))
            return MakeToken(TTokenType.TOKEN_INTEGER, RunLength(0, char.IsDigit));
         if ("([{".IndexOf(c) >= 0)
            return MakeToken(TTokenType.TOKEN_OPEN_BRACKET, 1);
         if (")]}".IndexOf(c) >= 0)
            return MakeToken(TTokenType.TOKEN_CLOSE_BRACKET, 1);

         return MakeToken(TTokenType.TOKEN_SYMBOL, 1);
      }
   }
}
