// Stand-in for the SDK's card-emulation simulator
// (MPSDK.Protocol.Simulator.Contactless.IContactlessSimulator): scenarios of card-side actions
// that the instrument plays, and its immediate card-emulation settings.
using System.Collections.Generic;
using MPSDK.MPCom.Enumeration.ContactLess;

// Stand-in for the SDK's contactless card simulator (MPSDK.Protocol.Simulator.Contactless.IContactlessSimulator).
namespace MPSDK.Protocol.Simulator.Contactless
{
    public interface IContactlessSimulator
    {
        /// <summary>
        /// The actions this instrument's simulator can play.
        /// </summary>
        ICollection<ESimAction> AvailableCommands { get; }

        void AddToSimulator(int simulatorId, ISimulatorAction action);

        void CloseLastSimulator();

        /// <summary>
        /// The load modulation amplitude of the emulated card, low and high level in mV.
        /// </summary>
        void SetLmaForCardEmulation(int lowLevel, int highLevel);

        void SelectLoadAntennaNfc(ELoadAntennaNfc load);
    }
}
