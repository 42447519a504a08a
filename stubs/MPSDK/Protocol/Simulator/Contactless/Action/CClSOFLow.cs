// Stand-in for the SDK's card-emulation action that sets the low part of the card's SOF, in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.CClSOFLow).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClSOFLow : CSimActionBase
    {
        public CClSOFLow()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClSOFLow(ICoupler coupler)
        {
        }

        public int Time { get; set; }
    }
}
