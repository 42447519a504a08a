/*
 * Appends MessagePack-encoded objects of type T to one file and reads them back from the byte
 * offsets returned when writing. The file is deleted on construction, so each instance starts
 * empty. Separate write and read streams stay open on the file until Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MsgPack.Serialization;

namespace LanraRa.Utils.Serializers
{
    public class MpSerializer<T> : IDisposable
    {
        private MessagePackSerializer<T> _serializer;
        private MessagePackSerializer<T> _deserializer;
        private FileStream _readStream;
        private FileStream _writeStream;

        private bool _alreadyDisposed;

        public MpSerializer(string filePath)
        {
            if(File.Exists(filePath))
            {
                File.Delete(filePath);
            }
                
            _serializer = MsgPack.Serialization.MessagePackSerializer.Get<T>();
            _deserializer = MsgPack.Serialization.MessagePackSerializer.Get<T>();

            // The writer allows others to read and the reader allows others to read and write,
            // which lets the second handle open while the first is held for writing.
            _writeStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.Read);
            _readStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        // position of the object in the stream
        public long Pack(T obj)
        {
            // Returns the offset where obj starts: if the file holds 40 bytes, obj is written from
            // 40 and 40 is returned. Flushing makes the bytes visible to the read stream.
            var writeStreamPosition = _writeStream.Length;
            _writeStream.Position = writeStreamPosition;
            _serializer.Pack(_writeStream, obj);
            _writeStream.Flush();

            return writeStreamPosition;
        }

        public IEnumerable<T> Unpack(long streamPosition, long nbToRetrieve)
        {
            // Runs lazily, reading nothing until enumeration starts. An offset at or past the end
            // yields one default value; otherwise nbToRetrieve objects are read in sequence from
            // the offset, and all enumerations share the read stream's position.
            if (streamPosition >= _readStream.Length)
            {
                yield return default(T);
                yield break;
            }                

            _readStream.Position = streamPosition;
            for (long count = 0; count < nbToRetrieve; count++)
            {
                yield return _deserializer.Unpack(_readStream);
            }
        }

        public void Dispose()
        {
            // Calls after the first do nothing.
            if (_alreadyDisposed)
            {
                return;
            }

            if (_writeStream != null)
            {
                _writeStream.Dispose();
            }

            if (_readStream != null)
            {
                _readStream.Dispose();
            }


            _readStream = null;
            _writeStream = null;

            _deserializer = null;
            _serializer = null;

            _alreadyDisposed = true;
        }
    }
}
