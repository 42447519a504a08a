// Stand-in for the SDK's reader sequencer action that switches the RF field off, back on, and
// sends a frame (MPSDK.Protocol.Sequencer.Contactless.Action.CClRfFieldResetCommand). Its Command
// is the frame sent, in hex.
using System;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClRfFieldResetCommand : ISequenceAction
    {
        public CClRfFieldResetCommand()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClRfFieldResetCommand(ICoupler coupler)
        {
        }

        /// <summary>
        /// Raised when a setting of the action changes.
        /// </summary>
        public event EventHandler PropertyChanged;

        public string Command { get; set; } = "";

        public int NbBits { get; set; }

        /// <summary>
        /// The modulation depth of the frame, in ‰.
        /// </summary>
        public int Ask { get; set; } = 1000;

        /// <summary>
        /// How long the field stays off, in µs.
        /// </summary>
        public int ResetDuration { get; set; } = 5000;

        /// <summary>
        /// The wait between the field back on and the frame, in µs.
        /// </summary>
        public int GuardTime { get; set; } = 5000;

        public int MinAsk => 0;
        public int MaxAsk => 1000;
        public int StepAsk => 1;
        public int MinReset => 1;
        public int MaxReset => 1000000;
        public int StepReset => 1;
        public int MinGuardTime => 1;
        public int MaxGuardTime => 1000000;
        public int StepGuardTime => 1;

        public void Copy(CClRfFieldResetCommand action)
        {
            CActionText.CopyValues(action, this);
            EventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
