using System.Collections.Generic;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   /// <summary>
   /// TExprEval as TVisibilityEval uses it: names resolved by EvaluateUserMeth (parameter defaults
   /// scaled by their decimals, define values), GetInt(result) == 1 meaning true.
   /// </summary>
   public class ExprEvalTests
   {
      class TNamesEval : TExprEval
      {
         public Dictionary<string, object> Names = new Dictionary<string, object>();

         public override bool EvaluateUserMeth(TToken tk, string cMeth, object[] parlst, out object ret)
         {
            if (cMeth == "max" && parlst.Length == 2)
            {
               ret = System.Math.Max(GetInt(parlst[0]), GetInt(parlst[1]));
               return true;
            }
            return Names.TryGetValue(cMeth, out ret);
         }
      }

      static int Eval(string cRule)
      {
         TNamesEval ev = new TNamesEval();
         ev.Names["PAR_SETPOINT"] = 1.5 * 10;   // default "1.5" with 1 decimal, as TVisibilityEval gives it
         ev.Names["PAR_MODE"] = 2;
         ev.Names["DEF_DEFROST"] = 1;
         ev.Names["DEF_FAN"] = 0;
         return TExprEval.GetInt(ev.EvaluateExpr(cRule));
      }

      [Fact]
      public void EvaluatesVisibilityRules()
      {
         Assert.Equal(1, Eval("(PAR_SETPOINT >= 15) && DEF_DEFROST"));
         Assert.Equal(0, Eval("PAR_MODE == 2 && DEF_FAN"));
         Assert.Equal(1, Eval("!DEF_FAN || PAR_MODE != 2"));
         Assert.Equal(1, Eval("DEF_DEFROST == 1 || DEF_FAN == 1 && PAR_MODE == 3"));   // && binds tighter than ||
         Assert.Equal(7, Eval("1 + 2 * 3"));
         Assert.Equal(9, Eval("(1 + 2) * 3"));
         Assert.Equal(3, Eval("7 / 2"));                                             // C integer division
         Assert.Equal(1, Eval("PAR_MODE % 2 == 0 && PAR_MODE-1 == 1 && -PAR_MODE < 0"));
         Assert.Equal(1, Eval("0x10 == 16 && 'A' == 65 && PAR_MODE <= 2 && PAR_MODE > 1"));
         Assert.Equal(15, Eval("max(PAR_SETPOINT, PAR_MODE)"));
      }

      [Fact]
      public void ErrorsGiveNoResult()
      {
         // unknown name, syntax errors and division by zero: no value (GetInt -1: neither 0 nor 1)
         Assert.Equal(-1, Eval("PAR_UNKNOWN == 1"));
         Assert.Equal(-1, Eval("(PAR_MODE == 2"));
         Assert.Equal(-1, Eval("PAR_MODE == "));
         Assert.Equal(-1, Eval("PAR_MODE 2"));
         Assert.Equal(-1, Eval("PAR_MODE / 0"));
      }
   }
}
