/*
 * Off/On switch with display names; Off is zero and so the default.
 */
using MPModel.Tools.Enums;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public enum EAutomaticNumberCalculation
    {
        [EnumDisplayName("Off")] Off,

        [EnumDisplayName("On")] On
    }
}
