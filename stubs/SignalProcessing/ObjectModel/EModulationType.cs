// Stand-in for the signal processing library's modulation kinds (SignalProcessing.ObjectModel):
// the card types (A, B, V for ISO/IEC 15693, Type0 for Type A at high data rates) and the keyings.
namespace SignalProcessing.ObjectModel
{
    public enum EModulationType
    {
        Unknown,
        A,
        B,
        V,
        Type0,
        Ask,
        Psk,
        Fsk
    }
}
