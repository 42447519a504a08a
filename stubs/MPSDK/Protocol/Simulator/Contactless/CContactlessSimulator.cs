// Stand-in for the SDK's card-emulation simulator of the instrument
// (MPSDK.Protocol.Simulator.Contactless.CContactlessSimulator). Each scenario opened gets the next
// id and keeps the actions added to it, in order; every call is written into the instrument's
// journal.
using System;
using System.Collections.Generic;
using System.Linq;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Protocol.Simulator.Contactless
{
    public class CContactlessSimulator : IContactlessSimulator
    {
        private readonly CCoupler _coupler;
        private readonly Dictionary<int, List<string>> _scenarios = new Dictionary<int, List<string>>();
        private int _lastId;

        public CContactlessSimulator(CCoupler coupler)
        {
            _coupler = coupler;
            AvailableCommands = new List<ESimAction>();
        }

        /// <summary>
        /// None until the creator of the instrument adds the actions it plays.
        /// </summary>
        public ICollection<ESimAction> AvailableCommands { get; private set; }

        public int OpenSimulatorAndChannel()
        {
            var id = ++_lastId;
            _scenarios[id] = new List<string>();
            _coupler.Record("OpenSimulatorAndChannel", id);
            return id;
        }

        public void CloseLastSimulator()
        {
            _coupler.Record("CloseLastSimulator");
            if (_scenarios.Count > 0)
                _scenarios.Remove(_scenarios.Keys.Max());
        }

        public void CloseSimulatorAndChannel(int simulatorId)
        {
            _coupler.Record("CloseSimulatorAndChannel", simulatorId);
            _scenarios.Remove(simulatorId);
        }

        public void AddToSimulator(int simulatorId, ISimulatorAction action)
        {
            var text = CActionText.Describe(action);
            _coupler.Record("AddToSimulator", simulatorId, text);
            GetScenario(simulatorId).Add(text);
        }

        /// <summary>
        /// Plays the scenario; timeout in ms.
        /// </summary>
        public void ExecuteSimulator(int simulatorId, int timeout)
        {
            _coupler.Record("ExecuteSimulator", simulatorId, timeout, string.Join("; ", GetScenario(simulatorId)));
        }

        public void SetLmaForCardEmulation(int lowLevel, int highLevel)
        {
            _coupler.Record("SetLmaForCardEmulation", lowLevel, highLevel);
        }

        public void SelectLoadAntennaNfc(ELoadAntennaNfc load)
        {
            _coupler.Record("SelectLoadAntennaNfc", load);
        }

        private List<string> GetScenario(int simulatorId)
        {
            List<string> scenario;
            if (!_scenarios.TryGetValue(simulatorId, out scenario))
                throw new InvalidOperationException("Scenario " + simulatorId + " is not open");
            return scenario;
        }
    }
}
