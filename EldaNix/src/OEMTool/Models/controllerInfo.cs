/*
 * Gives controller details value equality: two instances are equal when the product code number,
 * the software version and the app id each match as ordinal strings. The hash is built from the
 * same three fields, so equal instances hash alike.
 */
namespace EldaNix.OEMTool.Models
{
    public class controllerInfo
    {
        public string productCodenumber { get; set; }
        public string softwareVersion { get; set; }

        public string appId { get; set; }

        public static bool operator ==(controllerInfo a, controllerInfo b)
        {
            // The same reference, including both being null, counts as equal before any field is
            // read.
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            return a.productCodenumber == b.productCodenumber && a.softwareVersion == b.softwareVersion && a.appId==b.appId;
        }

        public static bool operator !=(controllerInfo a, controllerInfo b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            var objEx = obj as controllerInfo;
            // Any object that is not a controllerInfo, or is null, is never equal.
            if (object.ReferenceEquals(objEx, null))
            {
                return false;
            }

            return this == objEx;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // A null field adds 0, and each step multiplies by 31, so field order affects the
                // hash.
                hash = hash * 31 + (productCodenumber == null ? 0 : productCodenumber.GetHashCode());
                hash = hash * 31 + (softwareVersion == null ? 0 : softwareVersion.GetHashCode());
                hash = hash * 31 + (appId == null ? 0 : appId.GetHashCode());
                return hash;
            }
        }
    }
}
