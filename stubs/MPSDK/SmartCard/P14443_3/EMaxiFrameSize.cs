// Stand-in for the SDK's ISO/IEC 14443 maximum frame sizes (MPSDK.SmartCard.P14443_3.EMaxiFrameSize,
// CMaxiFrameSize and CMaxiFrameSizeList). A value is the FSDI/FSCI code of the size.
using System.Linq;
using MPModel.Tools.Enums;

namespace MPSDK.SmartCard.P14443_3
{
    public enum EMaxiFrameSize
    {
        [EnumDisplayName("16")] Fsd16 = 0,
        [EnumDisplayName("24")] Fsd24 = 1,
        [EnumDisplayName("32")] Fsd32 = 2,
        [EnumDisplayName("40")] Fsd40 = 3,
        [EnumDisplayName("48")] Fsd48 = 4,
        [EnumDisplayName("64")] Fsd64 = 5,
        [EnumDisplayName("96")] Fsd96 = 6,
        [EnumDisplayName("128")] Fsd128 = 7,
        [EnumDisplayName("256")] Fsd256 = 8,
        [EnumDisplayName("512")] Fsd512 = 9,
        [EnumDisplayName("1024")] Fsd1024 = 10,
        [EnumDisplayName("2048")] Fsd2048 = 11,
        [EnumDisplayName("4096")] Fsd4096 = 12
    }

    public class CMaxiFrameSize
    {
        /// <summary>
        /// The size in bytes as text: "256".
        /// </summary>
        public string Label
        {
            get { return MaxiFrameSize.GetDisplayName(); }
        }

        public EMaxiFrameSize MaxiFrameSize { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }

    public static class CMaxiFrameSizeList
    {
        /// <summary>
        /// Every size, the smallest first.
        /// </summary>
        public static readonly CMaxiFrameSize[] ListCMaxiFrameSize = Enumerable.Range(0, 13)
            .Select(t => new CMaxiFrameSize { MaxiFrameSize = (EMaxiFrameSize)t }).ToArray();

        /// <summary>
        /// A new entry for the default size of 256 bytes.
        /// </summary>
        public static CMaxiFrameSize GetDefaultValue()
        {
            return new CMaxiFrameSize { MaxiFrameSize = EMaxiFrameSize.Fsd256 };
        }
    }
}
