/*
 * Configures the shared exchange editor for sending a frame. The length fields carry a bytes
 * label, and the length is derived from the hex text rather than checked against it.
 */
using LanraRa.ScriptCommand.Miscellaneous;

namespace LanraRa.ViewModels
{
    class SendFramePropertyViewModel : ExchangePropertyViewModel
    {
        public SendFramePropertyViewModel(CSendCommand command, bool showButtons = false) 
            : base(command)
        {
            _showButtons = showButtons;
            _frameLengthDisabled = true;
            _frameLengthName = "Length (Bytes)";
            _outFrameLengthEnabled = false;
            _outFrameLengthName = "Length (Bytes)";
        }

        protected override int RecalculateFrameLength(string frame)
        {
            int frameLength = 0;

            if (!string.IsNullOrWhiteSpace(frame))
                frameLength = frame.Length / 2;

            return frameLength;
        }

        protected override string GetNumberError(string frame, int frameLength)
        {
            return null;
        }
    }
}
