// Stand-in for the SDK's Type B slot numbers (MPSDK.SmartCard.P14443_3.TypeB.ESlotNumber,
// CClSlotNumber and CTypeBFactory): the number of slots N of REQB/WUPB and its code in PARAM.
using System.Linq;

namespace MPSDK.SmartCard.P14443_3.TypeB
{
    public enum ESlotNumber
    {
        N_1 = 0,
        N_2 = 1,
        N_4 = 2,
        N_8 = 3,
        N_16 = 4
    }

    public class CClSlotNumber
    {
        public string Label { get; set; }

        public ESlotNumber SlotNumber { get; set; }

        /// <summary>
        /// The code of N sent in PARAM: 0 for 1 slot up to 4 for 16 slots.
        /// </summary>
        public int DataCode
        {
            get { return (int)SlotNumber; }
        }

        public override string ToString()
        {
            return Label;
        }
    }

    public class CTypeBFactory
    {
        /// <summary>
        /// 1, 2, 4, 8 and 16 slots.
        /// </summary>
        public CClSlotNumber[] ListEClSlotNumber
        {
            get
            {
                return Enumerable.Range(0, 5)
                    .Select(t => new CClSlotNumber { Label = (1 << t) + " slot" + (t == 0 ? "" : "s"), SlotNumber = (ESlotNumber)t })
                    .ToArray();
            }
        }
    }
}
