/*
 * Round-trips objects through protobuf-net using an in-memory stream.
 */
using System.CodeDom;
using System.IO;
using System.Linq;
using ProtoBuf;

namespace Services
{
    public static class ProtobufSerialization
    {
        /// <summary>
        /// The object's type must be protobuf-net serialisable. ToArray copies the buffer, so the
        /// bytes outlive the disposed stream.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            using (MemoryStream protoStream = new MemoryStream())
            {
                Serializer.Serialize(protoStream, obj);
                return protoStream.ToArray();
            }
        }

        public static T Deserialize<T>(byte[] data)
        {
            using (MemoryStream protoStream = new MemoryStream(data))
            {
                return Serializer.Deserialize<T>(protoStream);
            }
        }
    }
}
