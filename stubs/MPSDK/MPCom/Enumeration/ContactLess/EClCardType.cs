// Stand-in for the SDK's contactless card types (MPSDK.MPCom.Enumeration.ContactLess.EClCardType).
// The spellings of one type share its value.
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EClCardType
    {
        EnumClTypeUnknown = 0,
        TYPE_A = 1,
        TypeA = TYPE_A,
        EnumClTypeA = TYPE_A,
        TYPE_B = 2,
        EnumClTypeB = TYPE_B,
        MIFARE = 3,
        EnumClTypeMifareStandard = MIFARE,
        EnumClTypeMifareUltraligthOrMifareOrOfType2 = 4,
        NFC = 5,
        ISOPCDA = 6,
        EnumClType15693 = ISOPCDA,
        ISOPCDF = 7,
        FELICA = 8,
        PICOPASS = 9,
        TYPE_B1 = 10,
        TYPE_SRIX4K = 11,
        FELICA1 = 12,
        FELICA2 = 13,
        FELICA3 = 14,
        TYPE_A_ISO14443_3A = TYPE_A,
        TYPE_B_ISO14443_3B = TYPE_B,
        TYPE_FELICA = FELICA
    }

    public static class EClCardTypeExtensions
    {
        /// <summary>
        /// The name under which the type is remembered as the last selected one.
        /// </summary>
        public static string Name(this EClCardType cardType)
        {
            return cardType.ToString();
        }
    }
}
