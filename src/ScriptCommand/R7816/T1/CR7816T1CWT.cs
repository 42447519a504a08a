/*
 * Defines a script command that sets the character waiting time on a coupler's ISO 7816 low-level
 * protocol interface. One integer field holds the value. A numeric field bound to CWT edits it,
 * and it is stored as an XML element; changes raise the user-interface description event. Exists
 * checks for the interface. ExecuteNative runs the base step, converts the value with
 * CConvert.ToInfinity and assigns it to CharacterWaitingTime. CloneWithSameArgs builds a new
 * command with the same name, expected return code and value.
 */
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R7816.T1
{
    public class CR7816T1CWT : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Value written by a command whose CWT is never changed, in the etu unit InParameter
        /// shows.
        /// </summary>
        private const int DEFAULT_CWT = 8203;

        private int _cwt = DEFAULT_CWT;

        [XmlElement]
        public int CWT
        {
            get { return _cwt; }
            set
            {
                // An early return on equal values limits the description event to real changes;
                // the default 8203 assigned by a clone raises nothing.
                if (_cwt != value)
                {
                    _cwt = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":Character Waiting Time"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // N0 with the invariant culture shows the default 8203 as 8,203, followed by the etu
            // unit text; there are never decimals because the field is an int.
            get { return _cwt.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Etu; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor bound to CWT accepts 0 through Int32.MaxValue; only the editor enforces
            // this, not the setter.
            return new List<PropertyField> {
                new NumericUpDownField("Character Waiting Time : ",
                                        "CWT is the maximum delay between the leading edges of two consecutive characters in the block",
                                        PropertyHelper<CR7816T1CWT>.GetProperty(t => t.CWT),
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
            // Null coupler returns false; otherwise support depends on the R7816LLInterface lookup
            // returning an IR7816Ll.
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface) as IR7816Ll;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get { return "Set the Character Waiting Time in clock cycles"; }
        }

        public override string DescriptionText
        {
            get { return "CWT is the maximum delay between the leading edges of two consecutive characters in the block"; }
        }

        public override string[] Arborescence
        {
            get { return arborescence; }
        }

        /// <summary>
        /// Returned as the same instance by Arborescence each time; its three entries place the
        /// command under ISO7816, Configure.
        /// </summary>
        private readonly string[] arborescence = { "ISO7816", "Configure", "Character Waiting Time" };

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only name, expected return code and CWT carry over to the new command.
            var command = new CR7816T1CWT
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                CWT = _cwt
            };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // CharacterWaitingTime receives the result of CConvert.ToInfinity over the field and
            // uint.MaxValue, not the raw int.
            var cwt = CConvert.ToInfinity(_cwt, uint.MaxValue);

            // A direct cast: a lookup result of another type throws InvalidCastException here,
            // while Exists reports false for it.
            var card = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface);

            card.CharacterWaitingTime = cwt;
        }
    }
}
