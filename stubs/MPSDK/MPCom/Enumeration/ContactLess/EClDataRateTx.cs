// Stand-in for the SDK's contactless data rates from reader to card
// (MPSDK.MPCom.Enumeration.ContactLess.EClDataRateTx).
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EClDataRateTx
    {
        EClTx106kbps = 0,
        kbps106 = EClTx106kbps,
        EClTx212kbps = 1,
        EClTx424kbps = 2,
        EClTx848kbps = 3
    }
}
