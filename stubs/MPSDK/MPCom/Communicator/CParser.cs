// Stand-in for the SDK's reading of the instrument's answers to remote commands
// (MPSDK.MPCom.Communicator.CParser, CParseResult and CErrorManager). An answer starts with its
// error code, 0 when the command succeeded, followed by the data.
using System.Globalization;
using MPModel.Exceptions;

namespace MPSDK.MPCom.Communicator
{
    public static class CParser
    {
        public static CParseResult Parse(string answer)
        {
            string code = (answer ?? string.Empty).Trim().Split(' ')[0];
            int errorCode;
            int.TryParse(code, NumberStyles.Integer, CultureInfo.InvariantCulture, out errorCode);
            return new CParseResult { ErrorCode = errorCode };
        }
    }

    public class CParseResult
    {
        public int ErrorCode { get; set; }
    }

    public static class CErrorManager
    {
        /// <summary>
        /// Throws the error the instrument reported, if any.
        /// </summary>
        public static void ManageErrorCode(int errorCode, string className, string method)
        {
            if (errorCode != 0)
                throw new CMPException("The instrument answered with error " + errorCode.ToString(CultureInfo.InvariantCulture), errorCode, className, method);
        }
    }
}
