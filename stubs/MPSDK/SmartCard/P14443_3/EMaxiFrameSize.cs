// Stand-in for the SDK's ISO/IEC 14443 maximum frame sizes (MPSDK.SmartCard.P14443_3.EMaxiFrameSize,
// CMaxiFrameSize and CMaxiFrameSizeList). A value is the FSDI/FSCI code of the size.
using System.Linq;
using MPModel.Tools.Enums;

namespace MPSDK.SmartCard.P14443_3
{
    public enum EMaxiFrameSize
    {
        [EnumDisplayName("16")] size16 = 0,
        [EnumDisplayName("24")] size24 = 1,
        [EnumDisplayName("32")] size32 = 2,
        [EnumDisplayName("40")] size40 = 3,
        [EnumDisplayName("48")] size48 = 4,
        [EnumDisplayName("64")] size64 = 5,
        [EnumDisplayName("96")] size96 = 6,
        [EnumDisplayName("128")] size128 = 7,
        [EnumDisplayName("256")] size256 = 8,
        [EnumDisplayName("512")] size512 = 9,
        [EnumDisplayName("1024")] size1024 = 10,
        [EnumDisplayName("2048")] size2048 = 11,
        [EnumDisplayName("4096")] size4096 = 12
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
            return new CMaxiFrameSize { MaxiFrameSize = EMaxiFrameSize.size256 };
        }
    }
}
