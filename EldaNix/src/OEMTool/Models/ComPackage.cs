/*
 * ComPackage bundles a controller, a list of comDataRec records, a response result and an error
 * text for one exchange. Both constructors start the result at INIT, and
 * convertResponseRes2ErrorCod maps a response result to an ERROR_CODE.
 */
using System.Collections.Generic;

namespace EldaNix.OEMTool.Models
{
    public class ComPackage
    {
        public string _lastError { set; get; }
        public controllerInfoWithAddr _controllerInfo;
        public List<comDataRec> _data;

        /// <summary>
        /// Static, so one value is shared by every ComPackage: the default constructor adds one to
        /// it and the other constructor overwrites it.
        /// </summary>
        private static long _packageId;
        public RESPONSE_RESULT _result;

        public ComPackage()
        {
            _data = new List<comDataRec>();
            _controllerInfo = new controllerInfoWithAddr();
            _packageId++;

            _result = RESPONSE_RESULT.INIT;
            _lastError = "No Error";
        }

        /// <summary>
        /// Unlike the default constructor, leaves _controllerInfo and _lastError null.
        /// </summary>
        public ComPackage(long iPackageId)
        {
            _data = new List<comDataRec>();
            _packageId = iPackageId;
            _result = RESPONSE_RESULT.INIT;
        }

        public static ERROR_CODE convertResponseRes2ErrorCod(RESPONSE_RESULT res)
        {
            ERROR_CODE retCode = ERROR_CODE.SUCCEED;

            switch (res)
            {
                case RESPONSE_RESULT.OK:
                    retCode = ERROR_CODE.SUCCEED;
                    break;
                case RESPONSE_RESULT.CANCEL_REQ:
                    retCode = ERROR_CODE.USER_REQ_CANCEL;
                    break;
                case RESPONSE_RESULT.TIMEOUT:
                    retCode = ERROR_CODE.COM_TIMEOUT;
                    break;
                // Any other result, INIT included, maps to FAILED.
                default:
                    retCode = ERROR_CODE.FAILED;
                    break;
            }

            return retCode;
        }
    }
}
