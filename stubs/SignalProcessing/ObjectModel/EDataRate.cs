// Stand-in for the signal processing library's data rates (SignalProcessing.ObjectModel.EDataRate).
namespace SignalProcessing.ObjectModel
{
    public enum EDataRate
    {
        drNone,
        dr106kbps,
        dr212kbps,
        dr424kbps,
        dr848kbps,
        dr1695kbps,
        dr3390kbps,
        dr6780kbps
    }
}
