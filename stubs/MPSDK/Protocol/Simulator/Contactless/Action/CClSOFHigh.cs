// Stand-in for the SDK's card-emulation action that sets the high part of the card's SOF, in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.CClSOFHigh).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClSOFHigh : CSimActionBase
    {
        public CClSOFHigh()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClSOFHigh(ICoupler coupler)
        {
        }

        public int Time { get; set; }
    }
}
