/*
 * Shared shape of an APDU command for XML: ISO 7816-4 header fields as strings, lengths as ints,
 * hex data in and out, status word and frame, plus flags to leave out Lc or Le.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using LanraRa.Enums;
using MPSDK.SmartCard.P7816_4;

namespace LanraRa.ScriptCommand.Interfaces
{
    public interface ICommonApdu
    {
        [XmlElement(ElementName = "CLA")]
        string Cla { get; set; }
        [XmlElement(ElementName = "INS")]
        string Ins { get; set; }
        [XmlElement(ElementName = "P1")]
        string P1 { get; set; }
        [XmlElement(ElementName = "P2")]
        string P2 { get; set; }
        [XmlElement(ElementName = "LC")]
        int Lc { get; set; }
        [XmlElement(ElementName = "HexDataIn")]
        string HexDataIn { get; set; }
        [XmlElement(ElementName = "LE")]
        int Le { get; set; }
        [XmlElement(ElementName = "SizeDataOut")]
        int SizeDataOut { get; set; }
        [XmlElement(ElementName = "HexDataOut")]
        string HexDataOut { get; set; }
        [XmlElement(ElementName = "SW")]
        string SW { get; set; }
        [XmlElement(ElementName = "Frame")]
        string Frame { get; set; }
        /// <summary>
        /// XmlIgnore keeps the library name out of the XML, so deserialising does not restore it.
        /// </summary>
        [XmlIgnore]
        string ApduLibrary { get; set; }
        [XmlElement(ElementName = "NoLE")]
        bool NoLe { get; set; }
        [XmlElement(ElementName = "NoLC")]
        bool NoLc { get; set; }

        /// <summary>
        /// Left out of XML and hidden from property grids; with no setter, the implementer must
        /// fill it.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        Dictionary<ELanguage, string> Command { get; }

        /// <summary>
        /// With no element name given, the property name itself becomes the XML element name.
        /// </summary>
        [XmlElement]
        CCApdu Apdu { get; set; }
        [XmlElement]
        string ProtocolName { get; set; }
    }
}
