// Stand-in for the SDK's Answer To Reset (MPSDK.SmartCard.P7816_3.AtrByte.CAtr): reads TS, T0, the
// interface bytes level by level as each TDi announces them, the K historical bytes and TCK
// (ISO/IEC 7816-3, 8.2). An ATR shorter than its format bytes announce throws a CMPException.
using System;
using MPModel.Enums;
using MPModel.Exceptions;

namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public class CAtr
    {
        private readonly byte[] _historical;

        public CAtr(byte[] atr)
        {
            if (atr == null || atr.Length < 2)
                throw new CMPException(EErrorCode.WrongData, "CAtr", "CAtr", null, "An ATR holds at least TS and T0");
            int index = 0;
            TS = (EConvention)atr[index++];
            T0 = new CT0(atr[index++]);
            bool onlyT0 = true;
            CIndicatorByte indicator = T0;
            for (int level = 1; indicator != null; level++)
            {
                if (indicator.TAPresent)
                {
                    byte ta = Next(atr, ref index);
                    indicator.TA = level == 1 ? new CTA1((EFiValue)(ta >> 4), (EDiValue)(ta & 0x0F))
                                 : level == 2 ? new CTA2(ta) : (IAtrByte)new CAtrByte(ta);
                }
                if (indicator.TBPresent)
                    indicator.TB = new CAtrByte(Next(atr, ref index));
                if (indicator.TCPresent)
                {
                    byte tc = Next(atr, ref index);
                    indicator.TC = level == 1 ? new STC1(tc)
                                 : level == 2 && ((CTD)indicator).T == 0 ? new STC2(tc) : (IAtrByte)new CAtrByte(tc);
                }
                CTD td = null;
                if (indicator.TDPresent)
                {
                    td = new CTD(Next(atr, ref index));
                    indicator.TD = td;
                    onlyT0 &= td.T == 0;
                }
                indicator = td;
            }
            if (index + T0.K > atr.Length)
                throw new CMPException(EErrorCode.WrongData, "CAtr", "CAtr", null, "The ATR holds fewer historical bytes than T0 announces");
            _historical = new byte[T0.K];
            Array.Copy(atr, index, _historical, 0, T0.K);
            index += T0.K;
            // TCK is there unless T=0 is the only protocol indicated.
            TCKPresent = !onlyT0;
            if (TCKPresent)
                TCK = Next(atr, ref index);
        }

        public EConvention TS { get; private set; }

        public CT0 T0 { get; private set; }

        public bool TCKPresent { get; private set; }

        public byte TCK { get; private set; }

        public byte[] GetHistoricalCharacters()
        {
            return _historical;
        }

        private static byte Next(byte[] atr, ref int index)
        {
            if (index >= atr.Length)
                throw new CMPException(EErrorCode.WrongData, "CAtr", "CAtr", null, "The ATR ends before the bytes its format bytes announce");
            return atr[index++];
        }
    }
}
