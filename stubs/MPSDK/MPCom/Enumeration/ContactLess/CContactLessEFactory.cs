// Stand-in for the SDK's catalogue of contactless settings offered to the user
// (MPSDK.MPCom.Enumeration.ContactLess.CContactLessEFactory, CClCardType, CClTriggerConfig and
// CClTriggerOutId).
using System.Linq;

namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public class CContactLessEFactory
    {
        public static readonly CClTriggerOutId TRIGGER_OUT_1 = new CClTriggerOutId { Label = "Trigger Out 1" };
        public static readonly CClTriggerOutId TRIGGER_OUT_2 = new CClTriggerOutId { Label = "Trigger Out 2" };
        public static readonly CClTriggerOutId TRIGGER_OUT_3 = new CClTriggerOutId { Label = "Trigger Out 3" };

        public static readonly CClTriggerConfig TRIG_FORCE = new CClTriggerConfig
        {
            Label = "Force",
            DataCode = 0,
            TriggerConfig = CClTriggerConfig.EClTriggerConfig.FORCE
        };

        public static readonly CClTriggerConfig TRIG_DELAY_AFTER_TX = new CClTriggerConfig
        {
            Label = "Delay after Tx",
            DataCode = 1,
            TriggerConfig = CClTriggerConfig.EClTriggerConfig.DELAY_AFTER_TX
        };

        /// <summary>
        /// The NFC data rates: NFC-A at 106 kbit/s first, then NFC-F at 212 and 424 kbit/s.
        /// </summary>
        public CClDataRateTx[] ListEClNfcDataRateTx
        {
            get { return CClDataRateTxList.ListClDataRateTx.Take(3).ToArray(); }
        }

        /// <summary>
        /// The card types whose parameters can be forced, Type A first.
        /// </summary>
        public CClCardType[] ListClCardType
        {
            get
            {
                return new[]
                {
                    new CClCardType { Label = "Type A", CardType = EClCardType.EnumClTypeA },
                    new CClCardType { Label = "Type B", CardType = EClCardType.EnumClTypeB },
                    new CClCardType { Label = "Mifare Standard", CardType = EClCardType.EnumClTypeMifareStandard },
                    new CClCardType { Label = "Ultralight / Mifare / Type 2", CardType = EClCardType.EnumClTypeMifareUltraligthOrMifareOrOfType2 },
                    new CClCardType { Label = "ISO 15693", CardType = EClCardType.EnumClType15693 },
                    new CClCardType { Label = "Unknown", CardType = EClCardType.EnumClTypeUnknown }
                };
            }
        }
    }

    public class CClCardType
    {
        public string Label { get; set; }

        public EClCardType CardType { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }

    /// <summary>
    /// What drives a contactless trigger output.
    /// </summary>
    public class CClTriggerConfig
    {
        public enum EClTriggerConfig
        {
            FORCE,
            DELAY_AFTER_TX
        }

        public string Label { get; set; }

        /// <summary>
        /// The code of the setting for the instrument.
        /// </summary>
        public int DataCode { get; set; }

        public EClTriggerConfig TriggerConfig { get; set; }

        public string GetDescription()
        {
            return TriggerConfig == EClTriggerConfig.FORCE
                ? "The output is forced to the level chosen"
                : "The output rises the delay chosen after the end of the reader's frame";
        }

        public override bool Equals(object obj)
        {
            var other = obj as CClTriggerConfig;
            return other != null && other.TriggerConfig == TriggerConfig && other.DataCode == DataCode;
        }

        public override int GetHashCode()
        {
            return DataCode;
        }
    }

    public class CClTriggerOutId
    {
        public string Label { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as CClTriggerOutId;
            return other != null && other.Label == Label;
        }

        public override int GetHashCode()
        {
            return Label == null ? 0 : Label.GetHashCode();
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
