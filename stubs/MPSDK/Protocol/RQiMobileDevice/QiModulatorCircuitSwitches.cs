// Stand-in for the SDK's receiver modulator switch set (MPSDK.Protocol.RQiMobileDevice.QiModulatorCircuitSwitches):
// the switches closed. The components behind each switch are the instrument's and not known here,
// so the stand-in gives no capacitance or resistance for them.
namespace MPSDK.Protocol.RQiMobileDevice
{
    public class QiModulatorCircuitSwitches
    {
        private EQiModulationCircuits _circuits;

        public void AddCircuit(EQiModulationCircuits circuit)
        {
            _circuits |= circuit;
        }

        public void RemoveCircuit(EQiModulationCircuits circuit)
        {
            _circuits &= ~circuit;
        }

        /// <summary>
        /// Capacitance of the closed switches, in nF.
        /// </summary>
        public double Capacitance
        {
            get { return 0; }
        }

        /// <summary>
        /// Resistance of the closed switches, in Ω.
        /// </summary>
        public double Resistance
        {
            get { return 0; }
        }
    }
}
