/*
 * Defines a script command that sets the IFSC byte on a coupler's ISO 7816 low-level protocol
 * interface. A single byte field holds the value. A byte numeric field bound to IFSC edits it, it
 * is stored as an XML element, and changes raise the user-interface description event. The value
 * is shown in hexadecimal. ExecuteNative runs the base step and assigns the byte to the
 * interface's IFSC property. Exists and CloneWithSameArgs follow the same pattern as the other
 * configuration commands: an interface check, and a copy of name, expected return code and value.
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
    public class CR7816T1Ifsc : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Default of every new instance; shown as 0x20 by InParameter.
        /// </summary>
        private const byte DEFAULT_IFSC = 32;

        private byte _Ifsc = DEFAULT_IFSC;

        [XmlElement]
        public byte IFSC
        {
            get { return _Ifsc; }
            set
            {
                // Only a real change raises the description event; assigning 32 to a fresh
                // instance does not.
                if (_Ifsc != value)
                {
                    _Ifsc = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":IFSC"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // X2 always gives two uppercase hex digits with leading zero: 32 gives 0x20, 5 gives
            // 0x05 and 254 gives 0xFE.
            get { return "0x" + _Ifsc.ToString("X2"); }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor range stops at 254, so it cannot pick 255 although the byte type and the
            // setter accept it.
            return new List<PropertyField> {
                new ByteNumericUpDownField("IFSC : ",
                                            "The IFSC is the maximum size of information field of blocks that can be received by the card.",
                                            PropertyHelper<CR7816T1Ifsc>.GetProperty(t => t.IFSC),
                                            FieldType.ByteNumericUpDown,
                                            0,
                                            254,
                                            this)
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Null coupler returns false; otherwise the R7816LLInterface lookup must produce an
            // IR7816Ll.
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface) as IR7816Ll;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get { return "Change Information Field Size for the card."; }
        }

        public override string DescriptionText
        {
            get { return "The IFSC is the maximum size of information field of blocks that can be received by the card."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Shared by every Arborescence call on this instance; it places the command under ISO7816,
        /// Configure.
        /// </summary>
        private readonly string[] _arborescence = { "ISO7816", "Configure", "IFSC" };

        public override IScriptCommand CloneWithSameArgs()
        {
            // The copy is made through the IFSC setter on a fresh object, so the three listed
            // values are all that transfer.
            var command = new CR7816T1Ifsc
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                IFSC = _Ifsc
            };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A direct cast, so a lookup result that is not IR7816Ll throws InvalidCastException
            // before IFSC is set.
            var card = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface);
            card.IFSC = _Ifsc;
        }
    }
}
