// Stand-in for the SDK's catalogue of contactless settings offered to the user
// (MPSDK.MPCom.Enumeration.ContactLess.CContactLessEFactory, CClCardType, CClTriggerConfig and
// CClTriggerOutId).
using System.Linq;
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public class CContactLessEFactory
    {
        public static readonly CClTriggerOutId TRIGGER_OUT_1 = new CClTriggerOutId { Label = "Trigger Out 1" };
        public static readonly CClTriggerOutId TRIGGER_OUT_2 = new CClTriggerOutId { Label = "Trigger Out 2" };
        public static readonly CClTriggerOutId TRIGGER_OUT_3 = new CClTriggerOutId { Label = "Trigger Out 3" };

        public static readonly CClCardType TYPE_A = new CClCardType { Label = "Type A", CardType = EClCardType.TYPE_A };
        public static readonly CClCardType TYPE_B = new CClCardType { Label = "Type B", CardType = EClCardType.TYPE_B };
        public static readonly CClCardType TYPE_Felica = new CClCardType { Label = "FeliCa", CardType = EClCardType.FELICA };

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
        /// The card type a reader sequence and a card emulation start with.
        /// </summary>
        public static readonly CClCardType TYPE_A_SEQUENCER = new CClCardType { Label = "Type A", CardType = EClCardType.TYPE_A, DataCode = 0 };

        /// <summary>
        /// The units of the reader sequencer's delays, µs first.
        /// </summary>
        public CClUnit[] ListEClSeqUnitusToms
        {
            get
            {
                return new[]
                {
                    new CClUnit { Label = "µs", Unit = EClUnit.Microsecond },
                    new CClUnit { Label = "ms", Unit = EClUnit.Millisecond }
                };
            }
        }

        /// <summary>
        /// The card type of a reader sequence with this code (its DataCode), or null.
        /// </summary>
        public CClCardType GetClCardTypeReaderSequencer(int code)
        {
            return ListClCardTypeReaderSequencer.FirstOrDefault(t => t.DataCode == code);
        }

        /// <summary>
        /// The card type of a reader sequence at that place of the list (0 for Type A), or null.
        /// </summary>
        public CClCardType GetClCardType(int index)
        {
            return ListClCardTypeReaderSequencer.ElementAtOrDefault(index);
        }

        /// <summary>
        /// The PICC response time action of that code, named by its display name.
        /// </summary>
        public CClPiccResponseTimeAction GetClPiccResponseTimeAction(int code)
        {
            var action = (EClPiccResponseTimeAction)code;
            return new CClPiccResponseTimeAction(EnumTypeConverter.GetDisplayName(action), action, code);
        }

        /// <summary>
        /// The current card type of the same kind as one saved by an older version.
        /// </summary>
        public CClCardType UpdateClCardTypeVersion(CClCardType cardType)
        {
            return ListClCardType.FirstOrDefault(t => t.CardType == cardType.CardType) ?? cardType;
        }

        private static CClCardType[] ListClCardTypeReaderSequencer
        {
            get
            {
                return new[]
                {
                    new CClCardType { Label = "Type A", CardType = EClCardType.TYPE_A, DataCode = 0 },
                    new CClCardType { Label = "Type B", CardType = EClCardType.TYPE_B, DataCode = 1 },
                    new CClCardType { Label = "FeliCa", CardType = EClCardType.FELICA1, DataCode = 2 }
                };
            }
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

        /// <summary>
        /// The code of the type for the instrument.
        /// </summary>
        public int DataCode { get; set; }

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
