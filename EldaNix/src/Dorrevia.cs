/*
 * Reports whether the current user's domain name is exactly "DORREVIA", compared case-sensitively.
 */
using System;

namespace EldaNix
{
    public class Dorrevia
    {
        public static bool IsDorreviaPC()
        {
            return System.Environment.UserDomainName == "DORREVIA";
        }
    }
}
