/*
 * Matches a string against a wildcard pattern, where * is any run of characters and ? exactly one,
 * by turning the pattern into an anchored regular expression.
 */
using System;
using System.Text.RegularExpressions;


namespace LandeTec
{
    //Simple Regular Expression Parser
    // *  = ANY 0 or more chars
    // ?  = ANY 1 char






    public class TSimpleRegExpr
    {


        public static bool MatchPattern( string cSource, string cPattern, bool bCaseSensitive = true )
        {

            // Only the exact pattern "*" matches a null or empty source; "**" against an empty
            // source gives false at the next check.
            if (cPattern == "*") return true;// the faster

            if (String.IsNullOrEmpty( cSource ) || String.IsNullOrEmpty( cPattern ))
            {
                return false;
            }
            string cReal = "^";

            foreach (var cCurr in cPattern)
            {
                // Letters, digits and underscore pass through and every other character is
                // escaped, so "a.b" matches only a literal dot; e.g. "a?c*" becomes "^a.c.*?$" and
                // matches "abcxyz".
                if (cCurr == '*') cReal = cReal + ".*?";
                else
                    if (cCurr == '?') cReal = cReal + ".";
                else
                        if (Char.IsDigit( cCurr )) cReal = cReal + cCurr;
                else
                            if (Char.ToUpper( cCurr ) >= 'A' && Char.ToUpper( cCurr ) <= 'Z') cReal = cReal + cCurr;
                else
                                if (cCurr == '_') cReal = cReal + cCurr;
                            else cReal = cReal + Regex.Escape( cCurr.ToString() );
            }

            cReal += '$';
            // Singleline lets . cross newlines, so ? and * also match line breaks.
            Regex pattern = new Regex( cReal, RegexOptions.CultureInvariant | RegexOptions.Singleline | (bCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase) );
            return pattern.IsMatch( cSource );
        }

    }


}
