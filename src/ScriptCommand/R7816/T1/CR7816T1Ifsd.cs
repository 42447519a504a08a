/*
 * Defines a script command that sets the IFSD byte on a coupler's ISO 7816 low-level protocol
 * interface. One byte field holds the value, edited through a byte numeric field bound to IFSD.
 * Each change raises the user-interface description event. InParameter shows the byte as
 * hexadecimal. ExecuteNative runs the base step and writes the byte to the interface's IFSD
 * property. Exists tests that the interface is present, and CloneWithSameArgs copies name,
 * expected return code and value into a new command.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R7816.T1
{
    public class CR7816T1Ifsd : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Value a new command writes until IFSD is changed; shown as 0x20.
        /// </summary>
        private const byte DEFAULT_IFSD = 32;

        private byte _Ifsd = DEFAULT_IFSD;

        public byte IFSD
        {
            get { return _Ifsd; }
            set
            {
                // The description event is raised only when the value differs, so a clone carrying
                // 32 raises nothing.
                if (_Ifsd != value)
                {
                    _Ifsd = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":IFSD"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Two uppercase hex digits after 0x: 32 becomes 0x20, 10 becomes 0x0A.
            get { return "0x" + _Ifsd.ToString("X2"); }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor allows 0 through 254 only; 255 can still reach the field through the
            // setter.
            return new List<PropertyField> {
                new ByteNumericUpDownField("IFSD : ",
                                            "The IFSD is the maximum size of information field of blocks that can be received by the interface device.",
                                            PropertyHelper<CR7816T1Ifsd>.GetProperty(t => t.IFSD),
                                            FieldType.ByteNumericUpDown,
                                            0,
                                            254,
                                            this)
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Null coupler is treated as unsupported; otherwise the R7816LLInterface lookup must
            // return an IR7816Ll.
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface) as IR7816Ll;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get { return "Change the Information Field Size for the interface Device. "; }
        }

        public override string DescriptionText
        {
            get { return "The IFSD is the maximum size of information field of blocks that can be received by the interface device."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Returned by Arborescence as the same instance each call; it files the command under
        /// ISO7816, Configure.
        /// </summary>
        private readonly string[] _arborescence = { "ISO7816", "Configure", "IFSD" };

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only name, expected return code and IFSD move to the new object.
            var command = new CR7816T1Ifsd()
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                IFSD = _Ifsd
            };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A direct cast: an object that is not IR7816Ll throws InvalidCastException here
            // before IFSD is written.
            var card = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface);
            card.IFSD = _Ifsd;
        }
    }
}
