// Stand-in for the SDK's ISO/IEC 7816-4 command APDU (MPSDK.SmartCard.P7816_4.CCApdu):
// CLA INS P1 P2 [Lc] [data] [Le], in the short form, or the extended form when the data or the
// expected length need it or when it is forced.
using System;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Conversions;
using MPModel.Enums;
using MPModel.Exceptions;

namespace MPSDK.SmartCard.P7816_4
{
    public class CCApdu
    {
        private const int ShortMaxNc = 255;
        private const int ShortMaxNe = 256;

        #region Constructors

        public CCApdu()
        {
            Command = new byte[0];
        }

        /// <summary>
        /// Reads the header, data and expected length from a whole frame.
        /// </summary>
        public CCApdu(byte[] frame)
            : this()
        {
            Frame = frame;
        }

        public CCApdu(byte cla, byte ins, byte p1, byte p2, byte[] data, int ne)
            : this(cla, ins, p1, p2, data, ne, false, false)
        {
        }

        public CCApdu(byte cla, byte ins, byte p1, byte p2, byte[] data, int ne, bool noLe, bool noLc)
        {
            Cla = cla;
            Ins = ins;
            P1 = p1;
            P2 = p2;
            Command = data ?? new byte[0];
            Ne = ne;
            NoLe = noLe;
            NoLc = noLc;
        }

        #endregion Constructors

        #region Properties

        public string Name { get; set; }

        public byte Cla { get; set; }

        public byte Ins { get; set; }

        public byte P1 { get; set; }

        public byte P2 { get; set; }

        /// <summary>
        /// The data field.
        /// </summary>
        public byte[] Command { get; set; }

        /// <summary>
        /// Number of data bytes (Nc).
        /// </summary>
        [XmlIgnore]
        public int Lc
        {
            get { return Command == null ? 0 : Command.Length; }
        }

        /// <summary>
        /// Expected length of the response (Ne).
        /// </summary>
        public int Ne { get; set; }

        /// <summary>
        /// The Lc field is left out of the frame; the data stays.
        /// </summary>
        public bool NoLc { get; set; }

        /// <summary>
        /// The Le field is left out of the frame.
        /// </summary>
        public bool NoLe { get; set; }

        public bool ForceExtended { get; set; }

        [XmlIgnore]
        public string LcString
        {
            get { return CHexTools.ConvertBytesToHexString(LcBytes()); }
        }

        [XmlIgnore]
        public string LeString
        {
            get { return CHexTools.ConvertBytesToHexString(LeBytes()); }
        }

        [XmlIgnore]
        public byte[] Frame
        {
            get
            {
                var frame = new[] { Cla, Ins, P1, P2 }.AsEnumerable();
                if (Lc > 0)
                {
                    if (!NoLc)
                        frame = frame.Concat(LcBytes());
                    frame = frame.Concat(Command);
                }
                if (!NoLe)
                    frame = frame.Concat(LeBytes());
                return frame.ToArray();
            }
            set { Parse(value); }
        }

        private bool IsExtended
        {
            get { return ForceExtended || Lc > ShortMaxNc || Ne > ShortMaxNe; }
        }

        #endregion Properties

        #region Methods

        public override bool Equals(object obj)
        {
            var other = obj as CCApdu;
            return other != null && other.Cla == Cla && other.Ins == Ins && other.P1 == P1 && other.P2 == P2
                   && (other.Command ?? new byte[0]).SequenceEqual(Command ?? new byte[0]) && other.Ne == Ne
                   && other.NoLc == NoLc && other.NoLe == NoLe && other.ForceExtended == ForceExtended;
        }

        public override int GetHashCode()
        {
            return (Cla << 24) ^ (Ins << 16) ^ (P1 << 8) ^ P2 ^ Ne;
        }

        private byte[] LcBytes()
        {
            return IsExtended ? new byte[] { 0, (byte)(Lc >> 8), (byte)Lc } : new[] { (byte)Lc };
        }

        /// <summary>
        /// Short Le: one byte, 00 standing for 256. Extended Le: two bytes after an Lc field, else
        /// 00 and two bytes; 0000 stands for 65536.
        /// </summary>
        private byte[] LeBytes()
        {
            if (!IsExtended)
                return new[] { (byte)Ne };
            var le = new[] { (byte)(Ne >> 8), (byte)Ne };
            return Lc > 0 && !NoLc ? le : new byte[] { 0 }.Concat(le).ToArray();
        }

        /// <summary>
        /// Reads the ISO/IEC 7816-4 cases 1, 2, 3 and 4, short or extended.
        /// </summary>
        private void Parse(byte[] frame)
        {
            if (frame == null || frame.Length < 4)
                throw new CMPException(EErrorCode.WrongApduResponse, "CCApdu", "Frame", null, "An APDU has at least 4 bytes");

            byte[] body = frame.Skip(4).ToArray();
            byte[] data = new byte[0];
            int ne = 0;
            int nc;
            if (body.Length == 0)
            {
            }
            else if (body.Length == 1)
            {
                ne = ShortLength(body[0]);
            }
            else if (body[0] != 0)
            {
                nc = body[0];
                if (body.Length == 1 + nc)
                    data = body.Skip(1).ToArray();
                else if (body.Length == 2 + nc)
                {
                    data = body.Skip(1).Take(nc).ToArray();
                    ne = ShortLength(body[body.Length - 1]);
                }
                else
                    throw Inconsistent();
            }
            else if (body.Length == 3)
            {
                ne = ExtendedLength(body[1], body[2]);
            }
            else if (body.Length > 3 && (nc = (body[1] << 8) | body[2]) != 0)
            {
                if (body.Length == 3 + nc)
                    data = body.Skip(3).ToArray();
                else if (body.Length == 5 + nc)
                {
                    data = body.Skip(3).Take(nc).ToArray();
                    ne = ExtendedLength(body[body.Length - 2], body[body.Length - 1]);
                }
                else
                    throw Inconsistent();
            }
            else
                throw Inconsistent();

            Cla = frame[0];
            Ins = frame[1];
            P1 = frame[2];
            P2 = frame[3];
            Command = data;
            Ne = ne;
        }

        private static int ShortLength(byte le)
        {
            return le == 0 ? ShortMaxNe : le;
        }

        private static int ExtendedLength(byte high, byte low)
        {
            int length = (high << 8) | low;
            return length == 0 ? 65536 : length;
        }

        private static CMPException Inconsistent()
        {
            return new CMPException(EErrorCode.WrongApduResponse, "CCApdu", "Frame", null, "The length fields do not match the APDU");
        }

        #endregion Methods
    }
}
