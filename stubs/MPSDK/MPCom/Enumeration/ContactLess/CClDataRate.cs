// Stand-in for the SDK's data rates offered to the user
// (MPSDK.MPCom.Enumeration.ContactLess.CClDataRateTx, CClDataRateRx, CClDataRateTxList and
// CClDataRateRxList): one entry a rate, 106 kbit/s first.
using System.Linq;
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public class CClDataRateTx
    {
        public EClDataRateTx DataRate { get; set; }

        /// <summary>
        /// The rate in kbit/s, as a legacy script names it: "106".
        /// </summary>
        public string Label
        {
            get { return EnumTypeConverter.GetDisplayName(DataRate).Split(' ')[0]; }
        }

        /// <summary>
        /// The code of the rate in a PPS or ATTRIB: 0 for 106 kbit/s up to 3 for 848 kbit/s.
        /// </summary>
        public int DataCode
        {
            get { return (int)DataRate; }
        }

        public CClDataRateTx Clone()
        {
            return new CClDataRateTx { DataRate = DataRate };
        }
    }

    public class CClDataRateRx
    {
        public EClDataRateRx DataRate { get; set; }

        /// <summary>
        /// The rate in kbit/s, as a legacy script names it: "106".
        /// </summary>
        public string Label
        {
            get { return EnumTypeConverter.GetDisplayName(DataRate).Split(' ')[0]; }
        }

        /// <summary>
        /// The code of the rate in a PPS or ATTRIB: 0 for 106 kbit/s up to 3 for 848 kbit/s.
        /// </summary>
        public int DataCode
        {
            get { return (int)DataRate; }
        }

        public CClDataRateRx Clone()
        {
            return new CClDataRateRx { DataRate = DataRate };
        }
    }

    public static class CClDataRateTxList
    {
        public static readonly CClDataRateTx[] ListClDataRateTx = Enumerable.Range(0, 7)
            .Select(t => new CClDataRateTx { DataRate = (EClDataRateTx)t }).ToArray();

        /// <summary>
        /// The FeliCa rates, 212 kbit/s first.
        /// </summary>
        public static readonly CClDataRateTx[] ListClDataRateTxFeliCa = { ListClDataRateTx[1], ListClDataRateTx[2] };

        /// <summary>
        /// The rate of that label ("106"), or null.
        /// </summary>
        public static CClDataRateTx GetClDataRateTx(string label)
        {
            return ListClDataRateTx.FirstOrDefault(t => t.Label == label);
        }

        public static CClDataRateTx GetClDataRateTxFeliCa(EClDataRateTx dataRate)
        {
            return ListClDataRateTxFeliCa.FirstOrDefault(t => t.DataRate == dataRate);
        }
    }

    public static class CClDataRateRxList
    {
        public static readonly CClDataRateRx[] ListClDataRateRx = Enumerable.Range(0, 7)
            .Select(t => new CClDataRateRx { DataRate = (EClDataRateRx)t }).ToArray();

        /// <summary>
        /// The FeliCa rates, 212 kbit/s first.
        /// </summary>
        public static readonly CClDataRateRx[] ListClDataRateRxFeliCa = { ListClDataRateRx[1], ListClDataRateRx[2] };

        /// <summary>
        /// The rate of that label ("106"), or null.
        /// </summary>
        public static CClDataRateRx GetClDataRateRx(string label)
        {
            return ListClDataRateRx.FirstOrDefault(t => t.Label == label);
        }

        public static CClDataRateRx GetClDataRateRxFeliCa(EClDataRateRx dataRate)
        {
            return ListClDataRateRxFeliCa.FirstOrDefault(t => t.DataRate == dataRate);
        }
    }
}
