// Stand-in for the SDK's ISO/IEC 7816-3 PPS request (MPSDK.SmartCard.P7816_3.CPps): PPSS (FF), PPS0
// (presence of PPS1 to PPS3 in bits 5 to 7, the protocol T in bits 1 to 4), PPS1 to PPS3 when
// present, and PCK, which makes the exclusive-or of all the bytes null.
using System.Collections.Generic;
using System.Linq;
using MPModel.Conversions;
using MPSDK.SmartCard.P7816_3.AtrByte;

namespace MPSDK.SmartCard.P7816_3
{
    public class CPps
    {
        private const byte Ppss = 0xFF;
        private const byte Pps1Bit = 0x10;
        private const byte Pps2Bit = 0x20;
        private const byte Pps3Bit = 0x40;

        public CPps()
        {
        }

        /// <summary>
        /// Reads PPSS, PPS0 and the bytes PPS0 announces; PCK is computed again.
        /// </summary>
        public CPps(byte[] ppsBytes)
        {
            var bytes = new Queue<byte>((ppsBytes ?? new byte[0]).Skip(1));
            PPS0 = bytes.Count > 0 ? bytes.Dequeue() : (byte)0;
            if (PPS1Present && bytes.Count > 0)
            {
                byte ta1 = bytes.Dequeue();
                PPS1 = new CTA1((EFiValue)(ta1 >> 4), (EDiValue)(ta1 & 0x0F));
            }
            if (PPS2Present && bytes.Count > 0)
                PPS2 = bytes.Dequeue();
            if (PPS3Present && bytes.Count > 0)
                PPS3 = bytes.Dequeue();
        }

        public byte PPS0 { get; set; }

        /// <summary>
        /// The protocol proposed.
        /// </summary>
        public byte T
        {
            get { return (byte)(PPS0 & 0x0F); }
            set { PPS0 = (byte)((PPS0 & 0xF0) | (value & 0x0F)); }
        }

        public bool PPS1Present
        {
            get { return (PPS0 & Pps1Bit) != 0; }
            set { SetPresence(Pps1Bit, value); }
        }

        public bool PPS2Present
        {
            get { return (PPS0 & Pps2Bit) != 0; }
            set { SetPresence(Pps2Bit, value); }
        }

        public bool PPS3Present
        {
            get { return (PPS0 & Pps3Bit) != 0; }
            set { SetPresence(Pps3Bit, value); }
        }

        /// <summary>
        /// The Fi and Di proposed.
        /// </summary>
        public CTA1 PPS1 { get; set; }

        public byte PPS2 { get; set; }

        public byte PPS3 { get; set; }

        public byte PCK
        {
            get { return Bytes.Take(Bytes.Length - 1).Aggregate((byte)0, (pck, b) => (byte)(pck ^ b)); }
        }

        internal byte[] Bytes
        {
            get
            {
                var bytes = new List<byte> { Ppss, PPS0 };
                if (PPS1Present)
                    bytes.Add(PPS1 != null ? PPS1.GetAtrByte() : (byte)0);
                if (PPS2Present)
                    bytes.Add(PPS2);
                if (PPS3Present)
                    bytes.Add(PPS3);
                bytes.Add(bytes.Aggregate((byte)0, (pck, b) => (byte)(pck ^ b)));
                return bytes.ToArray();
            }
        }

        /// <summary>
        /// The bytes as hex, joined by the separator: "FF-10-96-79".
        /// </summary>
        public string ToString(string separator)
        {
            var bytes = Bytes;
            return CHexTools.ConvertBytesToHexString(bytes, 0, bytes.Length, separator);
        }

        public override string ToString()
        {
            return ToString(string.Empty);
        }

        private void SetPresence(byte bit, bool present)
        {
            PPS0 = (byte)(present ? PPS0 | bit : PPS0 & ~bit);
        }
    }
}
