// Stand-in for the SDK's HCI Host Controller Protocol packet (MPSDK.SmartCard.PHcp.CHcp), as
// ETSI TS 102 622 frames it: a packet header (chaining bit CB and pipe id), a message header (type
// in the two high bits, instruction in the six low bits), then the message.
using System.Linq;
using MPModel.Enums;
using MPModel.Exceptions;

namespace MPSDK.SmartCard.PHcp
{
    public class CHcp : CFrame
    {
        /// <summary>
        /// The message types. The send command spells them in capitals, the receive command as
        /// Command, Event, Resp and Unknown, and both match the name they are given; so each
        /// spelling has its own value, whose two low bits are the type on the line.
        /// </summary>
        public enum EType
        {
            COMMAND = 0,
            EVENT = 1,
            RESPONSE = 2,
            NONE = 3,
            Command = 4,
            Event = 5,
            Resp = 6,
            Unknown = 7
        }

        public CHcp()
        {
            Message = new byte[0];
        }

        public CHcp(byte cb, byte pipeId, EType type, byte ins, byte[] message)
        {
            CB = cb;
            PipeId = pipeId;
            Type = type;
            Ins = ins;
            Message = message ?? new byte[0];
        }

        /// <summary>
        /// The name the HCP library keeps the packet under.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The chaining bit: 1 on the last (or only) fragment of a message.
        /// </summary>
        public byte CB { get; set; }

        public byte PipeId { get; set; }

        public EType Type { get; set; }

        public byte Ins { get; set; }

        public byte[] Message { get; set; }

        /// <summary>
        /// The packet's bytes; set reads them back and throws a CMPException on a packet of fewer
        /// than two bytes.
        /// </summary>
        public byte[] Frame
        {
            get
            {
                var header = new[] { (byte)(((CB & 1) << 7) | (PipeId & 0x7F)), (byte)((((int)Type & 3) << 6) | (Ins & 0x3F)) };
                return header.Concat(Message ?? new byte[0]).ToArray();
            }
            set
            {
                if (value == null || value.Length < 2)
                    throw new CMPException(EErrorCode.WrongData, "CHcp", "Frame", null, "An HCP packet holds at least its packet and message headers");
                CB = (byte)(value[0] >> 7);
                PipeId = (byte)(value[0] & 0x7F);
                // The type read keeps the spelling of the type the packet had.
                Type = (EType)((value[1] >> 6) | ((int)Type & 4));
                Ins = (byte)(value[1] & 0x3F);
                Message = value.Skip(2).ToArray();
            }
        }

        public override byte[] Data
        {
            get { return Frame; }
        }

        /// <summary>
        /// True for a packet of the same name and bytes.
        /// </summary>
        public bool Equals(CHcp other)
        {
            return other != null && Name == other.Name && Frame.SequenceEqual(other.Frame);
        }
    }
}
