// Stand-in for the host's saved plug-in state (MPModel.Interfaces.Plugins.PluginState): the part
// of a project file that a plug-in writes and reads back.
using System.Xml;
using System.Xml.Serialization;

namespace MPModel.Interfaces.Plugins
{
    public abstract class PluginState
    {
        public abstract string Name { get; }

        public abstract void Set(object model, string opt = "");

        public abstract void SetSerializedState(XmlReader reader);

        protected abstract XmlSerializer GetSerializer();

        public bool GetSerializedObject(XmlWriter writer, string opt = "")
        {
            GetSerializer().Serialize(writer, this);
            return true;
        }
    }
}
