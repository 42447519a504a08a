// Stand-in for the SDK's generated modulation shape (MPSDK.SignalGeneration.WaveshapeReturnConfiguration):
// the pause time in seconds and the sample values of the falling and rising edges.
using System.Collections.Generic;

namespace MPSDK.SignalGeneration
{
    public class WaveshapeReturnConfiguration
    {
        public WaveshapeReturnConfiguration()
        {
            FallingEdge = new List<int>();
            RisingEdge = new List<int>();
        }

        public double PauseTime { get; set; }

        public List<int> FallingEdge { get; set; }

        public List<int> RisingEdge { get; set; }
    }
}
