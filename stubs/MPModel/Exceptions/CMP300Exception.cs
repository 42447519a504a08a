// Stand-in for the host's exception raised by an instrument of the MP300 family
// (MPModel.Exceptions.CMP300Exception).
namespace MPModel.Exceptions
{
    public class CMP300Exception : CMPException
    {
        public CMP300Exception(string message, int errorCode, string className, string method)
            : base(message, errorCode, className, method)
        {
        }
    }
}
