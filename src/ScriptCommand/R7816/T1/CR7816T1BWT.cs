/*
 * Defines a script command that sets the block waiting time on a coupler's ISO 7816 low-level
 * protocol interface. The integer value is edited through a numeric field bound to BWT and stored
 * as an XML element. Each change raises the user-interface description event. Exists checks that
 * the coupler offers the interface. ExecuteNative runs the base step, passes the value through
 * CConvert.ToInfinity and writes the result to BlockWaitingTime. CloneWithSameArgs copies the
 * name, expected return code and value into a new command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R7816.T1
{
    public class CR7816T1BWT : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Starting value in etu for every new instance; a command that is never edited writes this
        /// value.
        /// </summary>
        private const int DEFAULT_BWT = 15371;

        private int _BWT = DEFAULT_BWT;

        [XmlElement]
        public int BWT
        {
            get { return _BWT; }
            set
            {
                // The event is raised only when the value actually differs, so assigning the
                // default 15371 to a fresh instance stays silent.
                if (_BWT != value)
                {
                    _BWT = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":Block Waiting Time"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // N0 with the invariant culture groups thousands with commas and drops decimals, so
            // the default 15371 displays as 15,371 followed by the etu unit text.
            get { return _BWT.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Etu; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor limits BWT to 0 through Int32.MaxValue, which keeps it non-negative
            // there; a direct assignment to the property is not checked.
            return new List<PropertyField> {
                new NumericUpDownField("Block Waiting Time : ",
                                        "BWT is the maximum delay between the leading edge of the last character of the block received by the card and the leading edge of the first character of the next block transmitted by the card.",
                                        PropertyHelper<CR7816T1BWT>.GetProperty(t => t.BWT),
                                        FieldType.NumericUpDown,
                                        0,
                                        Int32.MaxValue,
                                        this) {
                                            Unit = CMeasureUnitValues.Etu
                                        }
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Null coupler means not supported; otherwise the R7816LLInterface lookup must yield
            // an IR7816Ll.
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface) as IR7816Ll;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get { return "Set the Block Waiting Time in clock cycles"; }
        }

        public override string DescriptionText
        {
            get { return "BWT is the maximum delay between the leading edge of the last character of the block received by the card and the leading edge of the first character of the next block transmitted by the card."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// The same array instance is handed out by Arborescence on every call; it places the
        /// command under ISO7816, Configure.
        /// </summary>
        private readonly string[] _arborescence = { "ISO7816", "Configure", "Block Waiting Time" };

        public override IScriptCommand CloneWithSameArgs()
        {
            // The new command shares no state with this one beyond the three copied values.
            var command = new CR7816T1BWT
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                BWT = _BWT
            };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The int field is not written as is: it goes with uint.MaxValue to
            // CConvert.ToInfinity, and that result is what BlockWaitingTime receives.
            var bwt = CConvert.ToInfinity(_BWT, uint.MaxValue);

            // A direct cast, so an object that is not IR7816Ll throws InvalidCastException here
            // instead of being reported as unsupported.
            var card = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface);

            card.BlockWaitingTime = bwt;
        }
    }
}
