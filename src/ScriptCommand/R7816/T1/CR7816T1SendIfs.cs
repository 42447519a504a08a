/*
 * Defines a script command that sends an IFS request carrying one byte through a coupler's ISO
 * 7816 low-level protocol interface. Unlike the configuration commands, ExecuteNative calls
 * SendIFSRequest instead of setting a property, and the command is filed under Send. The byte is
 * edited through a byte numeric field bound to IFS, shown in hexadecimal, and each change raises
 * the user-interface description event. Exists checks for the interface, and CloneWithSameArgs
 * copies name, expected return code and byte.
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
    public class CR7816T1SendIfs : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Byte sent by a command whose IFS is never changed; shown as 0x20.
        /// </summary>
        private const byte DEFAULT_IFS = 32;

        private byte _Ifs = DEFAULT_IFS;

        public byte IFS
        {
            get { return _Ifs; }
            set
            {
                // An early return on equal values means the description event fires only on a real
                // change.
                if (_Ifs != value)
                {
                    _Ifs = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":IFS request"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // X2 pads to two uppercase hex digits, so 32 gives 0x20 and 254 gives 0xFE.
            get { return "0x" + _Ifs.ToString("X2"); }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor range is 0 through 254; the setter does not enforce it.
            return new List<PropertyField> {
                new ByteNumericUpDownField("IFS : ",
                                            "Send an Information Field Size  request. An IFS request is used to indicate the new maximum IFS value.",
                                            PropertyHelper<CR7816T1SendIfs>.GetProperty(t => t.IFS),
                                            FieldType.ByteNumericUpDown,
                                            0,
                                            254,
                                            this)
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Null coupler yields false; otherwise the R7816LLInterface lookup must give an
            // IR7816Ll.
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface) as IR7816Ll;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get { return "Send an IFS request"; }
        }

        public override string DescriptionText
        {
            get { return "Send an Information Field Size  request. An IFS request is used to indicate the new maximum IFS value."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// The middle entry is Send, not Configure, so this command sits apart from the size
        /// settings in the same path scheme.
        /// </summary>
        private readonly string[] _arborescence = { "ISO7816", "Send", "IFS request" };

        public override IScriptCommand CloneWithSameArgs()
        {
            // The new command gets the same name, expected return code and IFS byte, and nothing
            // else.
            var command = new CR7816T1SendIfs
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                IFS = _Ifs
            };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A direct cast, so a result of another type throws InvalidCastException and no
            // request is sent.
            var card = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface);

            card.SendIFSRequest(_Ifs);
        }
    }
}
