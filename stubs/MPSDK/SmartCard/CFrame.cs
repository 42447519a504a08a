// Stand-in for the SDK's frame of bytes (MPSDK.SmartCard.CFrame).
using System;
using MPModel.Conversions;

namespace MPSDK.SmartCard
{
    public class CFrame
    {
        private byte[] _data = new byte[0];

        /// <summary>
        /// The bytes of the frame.
        /// </summary>
        public virtual byte[] Data
        {
            get { return _data; }
        }

        /// <summary>
        /// The number of bytes of the frame.
        /// </summary>
        public int NBBytes
        {
            get { return _data.Length; }
        }

        /// <summary>
        /// Copies length bytes of data at offset, growing the frame when needed.
        /// </summary>
        public void WriteData(int offset, byte[] data, int length)
        {
            if (offset + length > _data.Length)
                Array.Resize(ref _data, offset + length);
            Array.Copy(data, 0, _data, offset, length);
        }

        /// <summary>
        /// The bytes as hex, joined by the separator: "3B-00".
        /// </summary>
        public string ToString(string separator)
        {
            return CHexTools.ConvertBytesToHexString(Data, 0, Data.Length, separator);
        }

        public override string ToString()
        {
            return ToString(string.Empty);
        }
    }
}
