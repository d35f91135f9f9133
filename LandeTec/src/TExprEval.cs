using System;
using System.Collections.Generic;

namespace LandeTec
{
   /// <summary>
   /// Evaluates C-like expressions such as "(PAR_A > 5) && !DEF_B": integer, hex, char and floating
   /// literals, parentheses, unary ! - +, and the binary operators * / % + - &lt; &gt; &lt;= &gt;=
   /// == != && || with C's precedence. As in C, comparisons and logic give 1 or 0, and integers
   /// stay integers (7 / 2 == 3). Identifiers and calls are resolved by EvaluateUserMeth.
   /// Any error (syntax, unknown name, division by zero) makes EvaluateExpr return null.
   /// </summary>
   public class TExprEval
   {
      protected TTokenizer Parser;

      static readonly string[][] Operators = {
         new string[] { "||" },
         new string[] { "&&" },
         new string[] { "==", "!=" },
         new string[] { "<", ">", "<=", ">=" },
         new string[] { "+", "-" },
         new string[] { "*", "/", "%" },
      };

      public TExprEval()
      {
      }

      /// <summary>
      /// Gives the value of identifier or method cMeth (parlst holds the call's evaluated
      /// arguments, empty for an identifier). Returns false when the name is unknown.
      /// </summary>
      public virtual bool EvaluateUserMeth(TToken tk, string cMeth, object[] parlst, out object ret)
      {
         ret = null;
         return false;
      }

      /// <summary>
      /// Value of the expression: long or double, or null on any error.
      /// </summary>
      public object EvaluateExpr(string cExpr)
      {
         Parser = new TCTokenizer();
         Parser.IgnoreSPACE = true;
         Parser.IgnoreNEWLINE = true;
         Parser.IgnoreCOMMENT = true;
         Parser.ParseAll(cExpr);
         if (Parser.ParseErrors.Count > 0)
            return null;

         try
         {
            return EvaluateList(Parser.Token.SubTokens);
         }
         catch (Exception ex)
         {
            Parser.AddParseError(2, ex.Message, null);
            return null;
         }
      }

      /// <summary>
      /// 1 for a true (non zero) value, 0 for false, the integer part (rounded) of a number, -1 for
      /// anything else (null included).
      /// </summary>
      public static int GetInt(object o)
      {
         if (o is long || o is int || o is short || o is byte)
            return Convert.ToInt32(o);
         if (o is double || o is float)
            return (int)Math.Round(Convert.ToDouble(o));
         if (o is bool)
            return (bool)o ? 1 : 0;
         return -1;
      }

      protected object EvaluateList(List<TToken> Items)
      {
         int Pos = 0;
         object Value = EvaluateBinary(Items, ref Pos, 0);
         if (Pos < Items.Count)
            throw new Exception("Unexpected '" + Items[Pos].s + "'");
         return Value;
      }

      protected object EvaluateBinary(List<TToken> Items, ref int Pos, int Level)
      {
         if (Level == Operators.Length)
            return EvaluateUnary(Items, ref Pos);

         object Left = EvaluateBinary(Items, ref Pos, Level + 1);
         while (Pos < Items.Count && Items[Pos].Type == TTokenType.TOKEN_SYMBOL && Array.IndexOf(Operators[Level], Items[Pos].s) >= 0)
         {
            string Op = Items[Pos++].s;
            object Right = EvaluateBinary(Items, ref Pos, Level + 1);
            Left = Operate(Op, Left, Right);
         }

         return Left;
      }

      protected object EvaluateUnary(List<TToken> Items, ref int Pos)
      {
         if (Pos >= Items.Count)
            throw new Exception("Expected a value");

         TToken tk = Items[Pos++];
         if (tk.Type == TTokenType.TOKEN_SYMBOL && tk.s == "!")
            return Convert.ToDouble(EvaluateUnary(Items, ref Pos)) == 0 ? 1L : 0L;
         if (tk.Type == TTokenType.TOKEN_SYMBOL && tk.s == "-")
            return Operate("-", 0L, EvaluateUnary(Items, ref Pos));
         if (tk.Type == TTokenType.TOKEN_SYMBOL && tk.s == "+")
            return EvaluateUnary(Items, ref Pos);

         switch (tk.Type)
         {
            case TTokenType.TOKEN_INTEGER:
               return tk.GetInt64();
            case TTokenType.TOKEN_DOUBLE:
               return tk.GetDouble();
            case TTokenType.TOKEN_CHAR:
               return (long)tk.GetString()[0];
            case TTokenType.TOKEN_GROUP:
               if (tk.s == "(")
                  return EvaluateList(tk.SubTokens);
               break;
            case TTokenType.TOKEN_WORD:
            case TTokenType.TOKEN_METHODCALL:
               List<object> Params = new List<object>();
               if (tk.Type == TTokenType.TOKEN_METHODCALL)
               {
                  // arguments are separated by ',' at their own level
                  int ArgPos = 0;
                  while (ArgPos < tk.SubTokens.Count)
                  {
                     if (Params.Count > 0 && tk.SubTokens[ArgPos++].s != ",")
                        throw new Exception("Expected ','");
                     Params.Add(EvaluateBinary(tk.SubTokens, ref ArgPos, 0));
                  }
               }

               object ret;
               if (!EvaluateUserMeth(tk, tk.s, Params.ToArray(), out ret))
                  throw new Exception("Unknown name '" + tk.s + "'");
               // the controller holds whole (scaled) numbers
               if (ret is double || ret is float)
                  return (long)Math.Round(Convert.ToDouble(ret));
               return ret is bool ? ((bool)ret ? 1L : 0L) : Convert.ToInt64(ret);
         }

         throw new Exception("Unexpected '" + tk.s + "'");
      }

      protected object Operate(string Op, object Left, object Right)
      {
         if (Op == "&&")
            return Convert.ToDouble(Left) != 0 && Convert.ToDouble(Right) != 0 ? 1L : 0L;
         if (Op == "||")
            return Convert.ToDouble(Left) != 0 || Convert.ToDouble(Right) != 0 ? 1L : 0L;

         bool Ints = Left is long && Right is long;
         long a = Ints ? (long)Left : 0, b = Ints ? (long)Right : 0;
         double x = Convert.ToDouble(Left), y = Convert.ToDouble(Right);
         int Cmp = Ints ? a.CompareTo(b) : x.CompareTo(y);
         switch (Op)
         {
            case "+": return Ints ? (object)(a + b) : x + y;
            case "-": return Ints ? (object)(a - b) : x - y;
            case "*": return Ints ? (object)(a * b) : x * y;
            case "/": return Ints ? (object)(a / b) : x / y;
            case "%": return Ints ? (object)(a % b) : x % y;
            case "==": return Cmp == 0 ? 1L : 0L;
            case "!=": return Cmp != 0 ? 1L : 0L;
            case "<": return Cmp < 0 ? 1L : 0L;
            case ">": return Cmp > 0 ? 1L : 0L;
            case "<=": return Cmp <= 0 ? 1L : 0L;
            default: return Cmp >= 0 ? 1L : 0L;
         }
      }
   }
}
