// Stand-in for the SDK's ISO/IEC 7816-4 response APDU (MPSDK.SmartCard.P7816_4.CRApdu): the
// response data and the status word SW1 SW2.
using System;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Conversions;

namespace MPSDK.SmartCard.P7816_4
{
    public class CRApdu
    {
        public CRApdu()
        {
            Data = new byte[0];
        }

        public CRApdu(byte[] data, int nbBytes, byte sw1, byte sw2)
        {
            Data = data ?? new byte[0];
            NBBytes = nbBytes;
            Sw1 = sw1;
            Sw2 = sw2;
        }

        public byte[] Data { get; set; }

        /// <summary>
        /// Number of response data bytes.
        /// </summary>
        public int NBBytes { get; set; }

        public byte Sw1 { get; set; }

        public byte Sw2 { get; set; }

        /// <summary>
        /// The response data, without the status word.
        /// </summary>
        [XmlIgnore]
        public byte[] DataOut
        {
            get { return Data.Take(Math.Min(NBBytes, Data.Length)).ToArray(); }
        }

        /// <summary>
        /// The status word as four hex digits: "9000".
        /// </summary>
        [XmlIgnore]
        public string SW
        {
            get { return CHexTools.ByteToHex(Sw1) + CHexTools.ByteToHex(Sw2); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as CRApdu;
            return other != null && other.Sw1 == Sw1 && other.Sw2 == Sw2 && other.DataOut.SequenceEqual(DataOut);
        }

        public override int GetHashCode()
        {
            return (Sw1 << 8) | Sw2;
        }
    }
}
