// Stand-in for the SDK's ISO 14443 Type B protocol layer (MPSDK.Protocol.IR14443_TypeB).
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public interface IR14443_TypeB : IR14443
    {
        /// <summary>
        /// The ATQB, null when no card answers.
        /// </summary>
        CFrame RequestB(int slotNumberCode, byte afi, bool extendedAtqb);

        CFrame WakeUpB(int slotNumberCode, byte afi, bool extendedAtqb);

        /// <summary>
        /// The ATQB received in the slot, as hex.
        /// </summary>
        string SlotMarker(int slot);

        /// <summary>
        /// Sends the ATTRIB (without CRC_B) and returns the answer as hex.
        /// </summary>
        string Attrib(int nbBytes, string hexFrame);

        void HaltB(string pupi);

        /// <summary>
        /// SOF low, SOF high, EGT, EOF, start bit, b0 to b7 and stop bit, in carrier cycles.
        /// </summary>
        int[] FrameTypeBTiming { set; }

        int EgtBeforeEof { set; }

        /// <summary>
        /// True when the card sends its frames without EOF.
        /// </summary>
        bool ModeNoEof { set; }
    }
}
