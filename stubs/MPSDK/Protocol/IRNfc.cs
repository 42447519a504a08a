// Stand-in for the SDK's NFC (ISO 18092) protocol layer (MPSDK.Protocol.IRNfc).
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public interface IRNfc
    {
        void NfcConfigure(EClNfcComMode mode, EClNfcComType type, EClDataRateTx dataRate);

        /// <summary>
        /// Switches the field on after checking no other field is present, at a strength in a unit
        /// (see RfFieldPowerMode).
        /// </summary>
        void PerformRfCollisionAvoidance(int powerMode, int value);

        /// <summary>
        /// The delay before the field is switched off, in carrier cycles.
        /// </summary>
        int DelayRfSwitchedOff { set; }

        /// <summary>
        /// The SENS_RES, null when no target answered.
        /// </summary>
        string SensReq();

        string AllReq();

        /// <summary>
        /// [0] the length of the NFCID1, [1] the NFCID1, [2] the SEL_RES.
        /// </summary>
        string[] SddReq();

        /// <summary>
        /// The SEL_RES of the target of that NFCID1.
        /// </summary>
        int SelReq(string nfcid1, int nbBytes);

        void SlpReq();

        /// <summary>
        /// [0] the NFCID2, [1] the PAD, [2] the request data when asked.
        /// </summary>
        string[] PollReq(int systemCode, int requestCode, int timeSlotNumber);

        /// <summary>
        /// [0] the number of bytes of the ATR_RES, [1] the ATR_RES.
        /// </summary>
        string[] AtrReq(int nbBytes, string frame);

        void PslReq(string brs, string fsl);

        /// <summary>
        /// [0] the number of bytes of the answer, [1] the answer.
        /// </summary>
        string[] DepReq(string frame, int nbBytes);

        string[] ExchangeNfcData(string frame, int nbBytes);

        void DslReq();

        void RslReq();

        void WakeUpReq(string nfcid3);

        void SendFrameAsTarget(int nbBytes, string frame);

        CFrame WaitAndGetFrameAsTarget(int waitingTime);
    }
}
