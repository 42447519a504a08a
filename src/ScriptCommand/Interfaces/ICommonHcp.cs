/*
 * Serialisable fields shared by HCP commands, each mapped to a named XML element.
 */
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.Interfaces
{
    public interface ICommonHcp
    {
        [XmlElement(ElementName = "CB")]
        int CB { get; set; }
        [XmlElement(ElementName = "PID")]
        string PID { get; set; }
        [XmlElement(ElementName = "Type")]
        string Type { get; set; }
        [XmlElement(ElementName = "INS")]
        string Ins { get; set; }
        /// <summary>
        /// The size is an int held beside the hex string; nothing in this contract keeps them in
        /// step.
        /// </summary>
        [XmlElement(ElementName = "HexMsgSize")]
        int HexMsgSize { get; set; }
        [XmlElement(ElementName = "HexMsg")]
        string HexMsg { get; set; }
        [XmlElement(ElementName = "Frame")]
        string Frame { get; set; }
        /// <summary>
        /// Excluded from XML, so a deserialised object gets no value for it from the file.
        /// </summary>
        [XmlIgnore]
        string HcpLibrary { get; set; }
        [XmlElement(ElementName="Protocol")]
        string Protocol { get; set; }
        [XmlElement(ElementName = "FrameError")]
        string FrameError { get; set; }
    }
}
