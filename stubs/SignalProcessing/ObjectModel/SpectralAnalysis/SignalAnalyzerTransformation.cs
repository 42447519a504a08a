// Stand-in for the signal processing library's analysis settings
// (SignalProcessing.ObjectModel.SpectralAnalysis.SignalAnalyzerTransformation): the sampling rate
// of the record, the card type and the data rate it was recorded at.
using SignalProcessing.ObjectModel;

namespace SignalProcessing.ObjectModel.SpectralAnalysis
{
    public class SignalAnalyzerTransformation
    {
        public int SamplingRate { get; set; }

        public EModulationType CardType { get; set; }

        public EDataRate DataRate { get; set; }
    }
}
