/*
 * Checks a RATS frame entered as hex. It starts from "E080" and rejects frames that are empty, of
 * odd length, not starting with E0, or longer than four digits; the response frame is not checked.
 */
using LanraRa.ScriptCommand.Miscellaneous;

namespace LanraRa.ViewModels
{
    class RatsFramePropertyViewModel : SendFramePropertyViewModel
    {
        private const string InvalidFrameLength = "Invalid RATS: RATS length must be 2 bytes long";
        private const string InvalidFrameFirstByte = "Invalid RATS: RATS first byte must be E0";

        public RatsFramePropertyViewModel(CSendCommand command)
            : base(command, false)
        {
            Frame = "E080";
        }

        protected override string GetFrameError(string frame)
        {
            if (string.IsNullOrWhiteSpace(frame))
                return InvalidFrameLength;
            if ((frame.Length % 2) == 1)
                return InvalidFrameLength;
            // Reaching here means the frame is non-empty and of even length, so it has at least
            // two characters; the comparison is case-sensitive.
            if (!frame.Substring(0, 2).Equals("E0"))
                return InvalidFrameFirstByte;
            if (frame.Length > 4)
                return InvalidFrameLength;

            return null;
        }

        protected override string GetFrameOutError(string frame)
        {
            return null;
        }
    }
}
