// Stand-in for the SDK's Type B ATTRIB command (MPSDK.SmartCard.P14443_3.TypeB.CAttribCommand,
// CParam1 and CParam2): "1D", the PUPI, Param 1 to 4 and the higher layer INF, without CRC_B.
using System;
using System.Linq;
using MPModel.Tools.Enums;

namespace MPSDK.SmartCard.P14443_3.TypeB
{
    public class CAttribCommand
    {
        private byte[] _pupi = new byte[4];
        private byte[] _higherLayer = new byte[0];

        public CParam1 Param1 { get; set; }

        public CParam2 Param2 { get; set; }

        /// <summary>
        /// Param 3: the protocol type.
        /// </summary>
        public byte Param3 { get; set; }

        /// <summary>
        /// Param 4, low nibble: the card identifier.
        /// </summary>
        public ECid CID { get; set; }

        public byte[] GetPUPI()
        {
            return _pupi;
        }

        public void SetPUPI(byte[] pupi)
        {
            _pupi = pupi;
        }

        public byte[] GetHigherLayer()
        {
            return _higherLayer;
        }

        public void SetHigherLayer(byte[] higherLayer)
        {
            _higherLayer = higherLayer ?? new byte[0];
        }

        public byte[] GetBytesWithoutCrc()
        {
            return new byte[] { 0x1D }.Concat(_pupi ?? new byte[4])
                .Concat(new[] { Param1 == null ? (byte)0 : Param1.Value, Param2 == null ? (byte)0 : Param2.Value, Param3, (byte)CID })
                .Concat(_higherLayer).ToArray();
        }

        /// <summary>
        /// Reads the command from its bytes; missing bytes count as 00.
        /// </summary>
        public void SetBytesWithoutCRC(byte[] bytes)
        {
            var full = bytes.Concat(new byte[Math.Max(0, 9 - bytes.Length)]).ToArray();
            _pupi = full.Skip(1).Take(4).ToArray();
            Param1 = new CParam1(full[5]);
            Param2 = new CParam2(full[6]);
            Param3 = full[7];
            CID = (ECid)(full[8] & 0x0F);
            _higherLayer = full.Skip(9).ToArray();
        }

        /// <summary>
        /// Reads the bytes given and keeps the rest of the command.
        /// </summary>
        public void SetPartialBytesWithoutCrc(byte[] bytes)
        {
            var current = GetBytesWithoutCrc();
            SetBytesWithoutCRC(bytes.Concat(current.Skip(bytes.Length)).ToArray());
        }
    }

    /// <summary>
    /// Param 1: minimum TR0 (b8-b7), minimum TR1 (b6-b5), EOF (b4) and SOF (b3) suppression.
    /// </summary>
    public class CParam1
    {
        public enum ETR0Code
        {
            [EnumDisplayName("Default")] Default = 0,
            [EnumDisplayName("48/fs")] Code1 = 1,
            [EnumDisplayName("16/fs")] Code2 = 2,
            [EnumDisplayName("RFU")] Rfu = 3
        }

        public enum ETR1Code
        {
            [EnumDisplayName("Default")] Default = 0,
            [EnumDisplayName("64/fs")] Code1 = 1,
            [EnumDisplayName("16/fs")] Code2 = 2,
            [EnumDisplayName("RFU")] Rfu = 3
        }

        public CParam1()
        {
        }

        public CParam1(byte value)
        {
            MiniTr0Code = (ETR0Code)(value >> 6);
            MiniTr1Code = (ETR1Code)((value >> 4) & 3);
            EOFRequired = (value & 0x08) == 0;
            SOFRequired = (value & 0x04) == 0;
        }

        public ETR0Code MiniTr0Code { get; set; }

        public ETR1Code MiniTr1Code { get; set; }

        public bool EOFRequired { get; set; }

        public bool SOFRequired { get; set; }

        public byte Value
        {
            get { return (byte)(((int)MiniTr0Code << 6) | ((int)MiniTr1Code << 4) | (EOFRequired ? 0 : 0x08) | (SOFRequired ? 0 : 0x04)); }
        }
    }

    /// <summary>
    /// Param 2: PICC to PCD rate (b8-b7), PCD to PICC rate (b6-b5), maximum frame size (b4-b1).
    /// </summary>
    public class CParam2
    {
        public enum EBitRate
        {
            [EnumDisplayName("106 kbit/s")] Rate106 = 0,
            [EnumDisplayName("212 kbit/s")] Rate212 = 1,
            [EnumDisplayName("424 kbit/s")] Rate424 = 2,
            [EnumDisplayName("848 kbit/s")] Rate848 = 3
        }

        public CParam2()
        {
        }

        public CParam2(byte value)
        {
            BitRatePiccToPcd = (EBitRate)(value >> 6);
            BitRatePcdToPicc = (EBitRate)((value >> 4) & 3);
            MaxFrameSize = (EMaxiFrameSize)(value & 0x0F);
        }

        public EBitRate BitRatePcdToPicc { get; set; }

        public EBitRate BitRatePiccToPcd { get; set; }

        public EMaxiFrameSize MaxFrameSize { get; set; }

        public byte Value
        {
            get { return (byte)(((int)BitRatePiccToPcd << 6) | ((int)BitRatePcdToPicc << 4) | (int)MaxFrameSize); }
        }
    }
}
