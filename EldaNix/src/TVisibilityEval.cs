/*
 * Extends TExprEval so that identifiers in visibility and dependence expressions resolve against
 * an EldaNixData. Each name is looked up first among the parameters and then among the defines.
 * Parameters yield their default value, and defines yield a number derived from their enabled
 * state and value.
 */
using System;
using System.Globalization;

using LandeTec;

namespace EldaNix
{
    class TVisibilityEval : TExprEval
    {
        EldaNixData mcxData;

        public TVisibilityEval(EldaNixData mcx)
            : base()
        {
            this.mcxData = mcx;
        }

        /// <summary>
        /// Returns false, leaving ret null, when the name matches neither list. In each list the
        /// first match wins.
        /// </summary>
        public override bool EvaluateUserMeth(TToken tk, string cMeth, object[] parlst, out object ret)
        {
            ret = null;

            //cerca tra le variabili

            foreach (Parameter par in mcxData.ParamList)
            {
                if (par.VariableName == cMeth)
                {
                    if (par.Decimals > 0)
                    {
                        double v;
                        // A parameter with decimals yields its default value scaled into an
                        // integer-valued double: "1.5" with 2 decimals gives 150. An unparseable
                        // default gives 0.
                        double.TryParse(par.DefaultValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out v);
                        ret = v * Math.Pow(10, par.Decimals);
                    }
                    else
                    {
                        int i;
                        // Without decimals, the default is parsed with the current culture, and a
                        // failed parse gives 0.
                        int.TryParse(par.DefaultValue, out i); ret = i;
                    }

                    break;
                }
            }


            //cerca tra i define

            if (ret == null)
            {

                foreach (DefineElement dE in mcxData.DefineList)
                {
                    if (dE.Name == cMeth)
                    {
                        // An enabled define gives 1 when its value is empty, the integer itself
                        // when the value is an integer ("3" gives 3), and 1 for any other text. A
                        // disabled define gives 0.
                        if (dE.Enabled)
                        {
                            if (dE.Value == null || dE.Value == "")
                                ret = 1;
                            else
                            {
                                int i = 1;

                                if (int.TryParse(dE.Value, out i))
                                    ret = i;
                                else
                                    ret = 1;
                            }
                        }
                        else
                            ret = 0;

                        break;
                    }
                }
            }


            return (ret != null);

        }
    }

}
