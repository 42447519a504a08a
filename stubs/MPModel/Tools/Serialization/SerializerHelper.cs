// Stand-in for the host's file serializer (MPModel.Tools.Serialization.SerializerHelper): reads an
// object back from the XML form of its type.
using System.IO;
using System.Xml.Serialization;

namespace MPModel.Tools.Serialization
{
    public static class SerializerHelper
    {
        public static T Deserialize<T>(Stream stream)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}
