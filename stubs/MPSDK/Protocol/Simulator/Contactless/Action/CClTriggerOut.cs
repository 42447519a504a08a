// Stand-in for the SDK's card-emulation action that sets a trigger output of the instrument during the emulation
// (MPSDK.Protocol.Simulator.Contactless.Action.CClTriggerOut).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClTriggerOut : CSimActionBase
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

        public enum ETriggerCeConfig
        {
            [EnumDisplayName("Force level"), Description("The output is forced to the level chosen.")] ON,
            [EnumDisplayName("Off"), Description("The output is left alone.")] OFF
        }

        public enum ETriggerState
        {
            OFF,
            ON
        }

        /// <summary>
        /// The outputs of the instrument: every one on the stand-in.
        /// </summary>
        public List<ETriggerOut> GetTriggerList(ICoupler coupler)
        {
            return ((ETriggerOut[])Enum.GetValues(typeof(ETriggerOut))).ToList();
        }

        public List<ETriggerCeConfig> GetTriggerConfigs(ICoupler coupler)
        {
            return ((ETriggerCeConfig[])Enum.GetValues(typeof(ETriggerCeConfig))).ToList();
        }

        public ETriggerOut TriggerOut { get; set; }
        public ETriggerCeConfig TriggerConfig { get; set; }
        public int TriggerValue { get; set; }
    }
}
