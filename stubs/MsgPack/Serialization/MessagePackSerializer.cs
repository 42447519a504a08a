// Stand-in for MsgPack.Cli's serializers (MsgPack.Serialization.MessagePackSerializer and
// MessagePackSerializer<T>): each value is packed and unpacked by the MessagePack package, one
// record after another in the same stream.
using System.IO;
using MessagePack;

namespace MsgPack.Serialization
{
    public static class MessagePackSerializer
    {
        public static MessagePackSerializer<T> Get<T>()
        {
            return new MessagePackSerializer<T>();
        }
    }

    public class MessagePackSerializer<T>
    {
        public void Pack(Stream stream, T objectTree)
        {
            MessagePack.MessagePackSerializer.Serialize(stream, objectTree);
        }

        /// <summary>
        /// Reads the record at the stream's position and leaves the stream just after it.
        /// </summary>
        public T Unpack(Stream stream)
        {
            long start = stream.Position;
            var bytes = new byte[stream.Length - start];
            int read = 0;
            while (read < bytes.Length)
            {
                int count = stream.Read(bytes, read, bytes.Length - read);
                if (count == 0)
                {
                    break;
                }
                read += count;
            }

            var reader = new MessagePackReader(new System.ReadOnlyMemory<byte>(bytes, 0, read));
            T value = MessagePack.MessagePackSerializer.Deserialize<T>(ref reader);
            stream.Position = start + reader.Consumed;
            return value;
        }
    }
}
