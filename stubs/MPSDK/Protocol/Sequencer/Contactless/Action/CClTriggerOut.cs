// Stand-in for the SDK's reader sequencer action that sets a trigger output of the instrument
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClTriggerOut).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClTriggerOut : CSeqActionBase
    {
        public CClTriggerOut()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClTriggerOut(ICoupler coupler)
        {
        }

        public enum ETriggerOut
        {
            [EnumDisplayName("Trigger Out 1")] TRIGGER_OUT_1,
            [EnumDisplayName("Trigger Out 2")] TRIGGER_OUT_2,
            [EnumDisplayName("Trigger Out 3")] TRIGGER_OUT_3
        }

        public enum ETriggerConfig
        {
            [EnumDisplayName("Force level"), Description("The output is forced to the level chosen.")] CLT_FORCE_LEVEL,
            [EnumDisplayName("Pulse delay after Tx"), Description("The output pulses the delay chosen after the end of the reader's frame.")] CLT_PULSE_DELAY_AFTER_TX
        }

        /// <summary>
        /// The outputs of the instrument: every one on the stand-in.
        /// </summary>
        public IList<ETriggerOut> GetTriggerList(ICoupler coupler)
        {
            return (ETriggerOut[])Enum.GetValues(typeof(ETriggerOut));
        }

        public IList<ETriggerConfig> GetTriggerConfigs(ICoupler coupler)
        {
            return (ETriggerConfig[])Enum.GetValues(typeof(ETriggerConfig));
        }

        public ETriggerOut TriggerOut { get; set; }
        public ETriggerConfig TriggerConfig { get; set; }
        public int TriggerValue { get; set; }

        public override string Command
        {
            get { return CActionText.Describe(this); }
        }

        public override void Copy(CSeqActionBase action)
        {
            CActionText.CopyValues(action, this);
        }
    }
}
