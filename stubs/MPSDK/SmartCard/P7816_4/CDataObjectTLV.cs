// Stand-in for the SDK's BER-TLV data object (MPSDK.SmartCard.P7816_4.CDataObjectTLV): a tag of
// one or more bytes, a length in short or long form, and the value.
using System.Collections.Generic;
using System.Linq;

namespace MPSDK.SmartCard.P7816_4
{
    public class CDataObjectTLV
    {
        public byte[] Tag { get; private set; }

        /// <summary>
        /// The length the object announces.
        /// </summary>
        public int LengthValue { get; private set; }

        /// <summary>
        /// The value bytes present, at most LengthValue.
        /// </summary>
        public byte[] Value { get; private set; }

        /// <summary>
        /// True when the data held the whole value announced.
        /// </summary>
        public bool IsComplete { get; private set; }

        public bool TagEquals(byte[] tag)
        {
            return tag != null && Tag.SequenceEqual(tag);
        }

        /// <summary>
        /// Splits the data into its top-level objects; padding bytes 00 and FF between objects
        /// are skipped.
        /// </summary>
        public static List<CDataObjectTLV> GetDOList(byte[] data)
        {
            var list = new List<CDataObjectTLV>();
            int i = 0;
            while (data != null && i < data.Length)
            {
                if (data[i] == 0x00 || data[i] == 0xFF)
                {
                    i++;
                    continue;
                }
                int start = i++;
                if ((data[start] & 0x1F) == 0x1F)
                    while (i < data.Length && (data[i++] & 0x80) != 0)
                    {
                    }
                var dataObject = new CDataObjectTLV { Tag = data.Skip(start).Take(i - start).ToArray() };
                if (i >= data.Length)
                {
                    dataObject.Value = new byte[0];
                    list.Add(dataObject);
                    break;
                }
                int length = data[i++];
                if (length > 0x80)
                {
                    int count = length & 0x7F;
                    length = 0;
                    for (int n = 0; n < count && i < data.Length; n++)
                        length = (length << 8) | data[i++];
                }
                dataObject.LengthValue = length;
                dataObject.Value = data.Skip(i).Take(length).ToArray();
                dataObject.IsComplete = dataObject.Value.Length == length;
                list.Add(dataObject);
                i += length;
            }
            return list;
        }
    }
}
