// Part of the instrument stand-in: its ISO 14443 Type B layer (MPSDK.Protocol.CR14443_TypeB),
// with a card of the ATQB its creator gives it, that answers each ATTRIB with the frame it was
// sent.
using MPSDK.Coupler;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public class CR14443_TypeB : CR14443, IR14443_TypeB
    {
        public CR14443_TypeB(CCoupler coupler)
            : base(coupler)
        {
        }

        /// <summary>
        /// The card's ATQB as hex; null when no card answers.
        /// </summary>
        public string Atqb { get; set; }

        public CFrame RequestB(int slotNumberCode, byte afi, bool extendedAtqb)
        {
            _coupler.Record("RequestB", slotNumberCode, afi, extendedAtqb);
            return Atqb == null ? null : Echo(Atqb);
        }

        public CFrame WakeUpB(int slotNumberCode, byte afi, bool extendedAtqb)
        {
            _coupler.Record("WakeUpB", slotNumberCode, afi, extendedAtqb);
            return Atqb == null ? null : Echo(Atqb);
        }

        public string SlotMarker(int slot)
        {
            _coupler.Record("SlotMarker", slot);
            return Atqb;
        }

        public string Attrib(int nbBytes, string hexFrame)
        {
            _coupler.Record("Attrib", nbBytes, hexFrame);
            return hexFrame;
        }

        public void HaltB(string pupi)
        {
            _coupler.Record("HaltB", pupi);
        }

        public int[] FrameTypeBTiming
        {
            set { _coupler.Record("FrameTypeBTiming", string.Join(" ", value)); }
        }

        public int EgtBeforeEof
        {
            set { _coupler.Record("EgtBeforeEof", value); }
        }

        public bool ModeNoEof
        {
            set { _coupler.Record("ModeNoEof", value); }
        }
    }
}
