// Stand-in for the host's exception (MPModel.Exceptions.CMPException): an error with the
// instrument's or the host's error code.
using System;
using MPModel.Enums;

namespace MPModel.Exceptions
{
    public class CMPException : Exception
    {
        public CMPException(EErrorCode errorCode, string source = null, string method = null, Exception innerException = null, string message = null)
            : this(message ?? errorCode.ToString(), (int)errorCode, source, method, innerException)
        {
        }

        public CMPException(string message, int errorCode, string className, string method)
            : this(message, errorCode, className, method, null)
        {
        }

        private CMPException(string message, int errorCode, string className, string method, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
            DescriptionCode = ((EErrorCode)errorCode).ToString();
            Source = className;
        }

        public int ErrorCode { get; private set; }

        /// <summary>
        /// The name of the error code.
        /// </summary>
        public string DescriptionCode { get; private set; }
    }
}
