/*
 * Holds three one-byte packet values, edited as two-digit hexadecimal text, and hands them to the
 * power transmitter protocol when the script command runs. The Ack, Nack and Nd properties convert
 * between the stored bytes and their "X2" strings. These properties are what XML serialization and
 * the property fields built in GetProperties read and write. Exists accepts the command only when
 * the coupler's PowerTransmitter interface is an IRQiBaseStation. ExecuteNative fetches that same
 * interface and passes the bytes in ACK, NAK, ND order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using MPModel.Tools.Enums;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using System.Globalization;

namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
    public class QiCustomType1Reply : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Menu path for the command; Arborescence returns this same array instance every time.
        /// </summary>
        private readonly String[] _arborescence =
        {
            "Qi","Power Transmitter Emulation","Initial Configuration", "Custom Type 1 Reply"
        };
        /// <summary>
        /// Defaults are ACK 0xFF, NAK 0x00 (the byte default) and ND 0x55, which read back as "FF",
        /// "00" and "55".
        /// </summary>
        private Byte _ack = 0xFF;
        private Byte _nak;
        private Byte _nd = 0x55;

        [XmlElement]
        public String Ack
        {
            get { return (((Byte)_ack).ToString("X2")); }
            set
            {
                // The setter acts only when the text differs from the current "X2" form, so
                // re-entering "FF" raises no event. The comparison is ordinal, so "ff" against a
                // stored 0xFF still counts as a change: it parses to the same byte 255 and raises
                // the event anyway.
                if ((((Byte)_ack).ToString("X2") != value) && Byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._ack))
                {
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public String Nack
        {
            get { return (((Byte)_nak).ToString("X2")); }
            set
            {
                // Same compare-then-parse rule as Ack, writing into the NAK byte.
                if ((((Byte)_nak).ToString("X2") != value) && Byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._nak))
                {
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public String Nd
        {
            get { return (((Byte)_nd).ToString("X2")); }
            set
            {
                if ((((Byte)_nd).ToString("X2") != value) && Byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._nd))
                {
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:" + "Custom Type 1 Reply"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // Summary text; with the defaults it reads "ACK=FF; NAK=00; ND=55".
                return String.Format("ACK={0}; NAK={1}; ND={2}", Ack, Nack, Nd);
            }
        }

        [XmlIgnore]
        public override String OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each field is a hex text box bound through PropertyHelper to one string property, so
            // edits go back through the parsing setters above.
            var lAck = new StringTextBoxPropertyField("ACK", "Custom Ack Packet value",
                                                       PropertyHelper<QiCustomType1Reply>.GetProperty(
                                                           t => t.Ack), FieldType.HexaStringTextBox, 2,
                                                           0, this);
            var lNAck = new StringTextBoxPropertyField("NAK", "Custom Nack Packet value",
                                                       PropertyHelper<QiCustomType1Reply>.GetProperty(
                                                           t => t.Nack), FieldType.HexaStringTextBox, 2,
                                                           0, this);
            var lND = new StringTextBoxPropertyField("ND", "Custom ND Packet value",
                                                       PropertyHelper<QiCustomType1Reply>.GetProperty(
                                                           t => t.Nd), FieldType.HexaStringTextBox, 2,
                                                           0, this);
            return new List<PropertyField>
                       {
                           lAck,
                           lNAck,
                           lND
                       };
        }

        public override Boolean Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // The 'as' cast turns a missing or differently typed interface into null, and so into
            // false, instead of an exception.
            IRQiBaseStation lProtocol = coupler.GetProtocolInterface(EProtocolInterface.PowerTransmitter) as IRQiBaseStation;
            return !ReferenceEquals(lProtocol, null);
        }

        public override string ToolTipText
        {
            get { return "Replace a Type 1 reply with a custom value"; }
        }

        public override string DescriptionText
        {
            get { return "Replace a Type 1 reply with a custom value.\n" +
                "This command should be called before starting the charging loop"; }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Values are copied through the string setters; formatting as "X2" and parsing back as
            // hex reproduces every byte from 0x00 to 0xFF exactly.
            var lCommand = new QiCustomType1Reply
                               {
                                   ExpectedReturnCode = this.ExpectedReturnCode,
                                   Name = this.Name,
                                   Ack = ((Byte)_ack).ToString("X2"),
                                   Nack = ((Byte)_nak).ToString("X2"),
                                   Nd = ((Byte)_nd).ToString("X2")
                               };
            return lCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // This is a direct cast, unlike the 'as' test in Exists: an interface that is not an
            // IRQiBaseStation throws InvalidCastException here.
            var lProtocol = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.PowerTransmitter);
            lProtocol.SetCustomReplyType1(_ack, _nak, _nd);
        }
    }
}
