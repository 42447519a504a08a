// Stand-in for the SDK's auxiliary outputs of the instrument
// (MPSDK.MPCom.Enumeration.CAuxiliarySignalState).
using System.Collections.Generic;

namespace MPSDK.MPCom.Enumeration
{
    public class CAuxiliarySignalState
    {
        public CAuxiliarySignalState()
        {
        }

        private CAuxiliarySignalState(string label, int value)
        {
            Label = label;
            Value = value;
        }

        /// <summary>
        /// The auxiliary outputs, the first being the default.
        /// </summary>
        public static IList<CAuxiliarySignalState> GetOutputStatesList
        {
            get { return new List<CAuxiliarySignalState> { new CAuxiliarySignalState("AUX1", 1), new CAuxiliarySignalState("AUX2", 2) }; }
        }

        public string Label { get; set; }

        /// <summary>
        /// The number of the output for the instrument.
        /// </summary>
        public int Value { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }
}
