// Stand-in for the host's characteristics of a recorded signal
// (MPModel.Tools.MpatFormat.Signal.Characteristics): its sampling rate in samples per second.
namespace MPModel.Tools.MpatFormat
{
    public class SignalCharacteristics
    {
        public double SamplingRate { get; set; }
    }
}
