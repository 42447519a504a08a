// Stand-in for the SDK's sequencer action that sets the width of the bits the instrument samples
// on the contact I/O line (MPSDK.Protocol.Sequencer.CParameterEtuWidth): one width for every bit,
// or a width for each of the ten bits of a character, in clock cycles.
using System.Globalization;
using System.Linq;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterEtuWidth : CSeqActionBase
    {
        private const int BitsPerCharacter = 10;
        private const int DefaultWidth = 31;

        private int _allBitEtuWidth = DefaultWidth;
        private bool _allBitsEnabled;
        private int[] _bitsEtuWidth = Enumerable.Repeat(DefaultWidth, BitsPerCharacter).ToArray();
        private int _protocol;

        public int BitsEtuWidthMin
        {
            get { return 1; }
        }

        public int BitsEtuWidthMax
        {
            get { return ushort.MaxValue; }
        }

        public int AllBitEtuWidth
        {
            get { return _allBitEtuWidth; }
            set { _allBitEtuWidth = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// True when each bit has its own width.
        /// </summary>
        public bool AllBitsEnabled
        {
            get { return _allBitsEnabled; }
            set { _allBitsEnabled = value; OnPropertyChanged(); }
        }

        public int[] BitsEtuWidth
        {
            get { return _bitsEtuWidth; }
            set { _bitsEtuWidth = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The transmission protocol, T=0 or T=1.
        /// </summary>
        public int Protocol
        {
            get { return _protocol; }
            set { _protocol = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get
            {
                return AllBitsEnabled
                    ? "ETU_WIDTH " + string.Join(" ", BitsEtuWidth.Select(w => w.ToString(CultureInfo.InvariantCulture)))
                    : string.Format(CultureInfo.InvariantCulture, "ETU_WIDTH {0} T={1}", AllBitEtuWidth, Protocol);
            }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterEtuWidth)action;
            AllBitEtuWidth = other.AllBitEtuWidth;
            AllBitsEnabled = other.AllBitsEnabled;
            BitsEtuWidth = (int[])other.BitsEtuWidth.Clone();
            Protocol = other.Protocol;
        }
    }
}
