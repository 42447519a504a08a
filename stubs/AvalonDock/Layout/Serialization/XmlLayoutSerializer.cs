// Stand-in for AvalonDock's layout file (Xceed.Wpf.AvalonDock.Layout.Serialization.XmlLayoutSerializer):
// it writes the panels' ids and titles as XML and reads such a file back, refusing any other; the
// layout itself stays as the view made it.
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    public class XmlLayoutSerializer
    {
        private readonly DockingManager _manager;

        public XmlLayoutSerializer(DockingManager manager)
        {
            _manager = manager;
        }

        public void Serialize(TextWriter writer)
        {
            var root = new XElement("LayoutRoot",
                _manager.Layout.Descendents().OfType<LayoutAnchorable>()
                        .Select(a => new XElement("LayoutAnchorable", new XAttribute("ContentId", a.ContentId ?? ""), new XAttribute("Title", a.Title ?? ""))));
            root.Save(writer);
        }

        public void Deserialize(TextReader reader)
        {
            if (XDocument.Load(reader).Root.Name != "LayoutRoot")
                throw new InvalidDataException("Not a layout file");
        }
    }
}
