/*
 * Translates a contactless receive data rate from the MPCom enumeration into the signal-processing
 * EDataRate with the same nominal rate, from 106 up to 6780, plus a None-to-drNone case, using a
 * single switch.
 */
using MPSDK.MPCom.Enumeration.ContactLess;
using SignalProcessing.ObjectModel;
namespace LanraRa.Converter
{
    public static class ConverterHelper
    {
        public static EDataRate ConvertEClDataRateRxToDataRate(EClDataRateRx dataRate)
        {
            switch (dataRate)
            {
                case EClDataRateRx.Rate106kbd:
                    return EDataRate.dr106kbps;
                case EClDataRateRx.Rate212kbd:
                    return EDataRate.dr212kbps;
                case EClDataRateRx.Rate424kbd:
                    return EDataRate.dr424kbps;
                case EClDataRateRx.Rate848kbd:
                    return EDataRate.dr848kbps;
                case EClDataRateRx.Rate1695kbd:
                    return EDataRate.dr1695kbps;
                case EClDataRateRx.Rate3390kbd:
                    return EDataRate.dr3390kbps;
                case EClDataRateRx.Rate6780kbd:
                    return EDataRate.dr6780kbps;
                case EClDataRateRx.None:
                    return EDataRate.drNone;
                // Any value not listed falls back to 106 kbps, not drNone; only EClDataRateRx.None
                // produces drNone.
                default:
                    return EDataRate.dr106kbps;
            }
        }
    }
}
