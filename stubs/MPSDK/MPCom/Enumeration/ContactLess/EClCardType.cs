// Stand-in for the SDK's contactless card types (MPSDK.MPCom.Enumeration.ContactLess.EClCardType).
// The spellings of one type share its value: the commands compare a type spelled one way with the
// same type spelled another. Its name is that of its first spelling.
using System.Linq;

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
        TYPE_FELICA = FELICA,
        ClTypeB = TYPE_B,
        ISO15693_VICINITY = ISOPCDA,
        eDefault = 40,
        eCard = 41,
        eTag = 42,
        eNfcTag = 43,
        Ev1 = 44,
        Ev2 = 45,
        iClass = 46
    }

    public static class EClCardTypeExtensions
    {
        /// <summary>
        /// The name under which the type is remembered as the last selected one and printed: its
        /// first spelling, "TYPE_B" for every spelling of Type B.
        /// </summary>
        public static string Name(this EClCardType cardType)
        {
            return typeof(EClCardType).GetFields().First(f => f.IsLiteral && cardType.Equals(f.GetValue(null))).Name;
        }
    }
}
