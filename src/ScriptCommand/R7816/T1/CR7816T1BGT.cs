/*
 * Defines a script command that sets the block guard time on a coupler's ISO 7816 low-level
 * protocol interface. The value lives in one integer field. It is edited through a numeric field
 * bound to the BGT property and stored as an XML element, and each change raises the
 * user-interface description event. Exists reports whether a coupler offers the interface.
 * ExecuteNative runs the base step and then writes the stored value to the interface's
 * BlockGuardTime property. CloneWithSameArgs yields a separate command with the same name,
 * expected return code and value.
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

namespace LanraRa.ScriptCommand.R7816.T1
{
    public class CR7816T1BGT : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Starting value of each new instance, shown in etu by InParameter, so a command whose BGT
        /// is never set writes 22.
        /// </summary>
        private const int DEFAULT_BGT = 22;

        private int m_BGT = DEFAULT_BGT;

        [XmlElement]
        public int BGT
        {
            get { return m_BGT; }
            set
            {
                // Equal values return early, so the description event fires only on a real change,
                // and not when a clone or the XML deserializer assigns the default 22.
                if (m_BGT != value)
                {
                    m_BGT = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":Block Guard Time"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // N0 with the invariant culture gives comma group separators and no decimals: 22 shows
            // as 22 and 1500 as 1,500, each followed by the etu unit text.
            get { return m_BGT.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Etu; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field edits BGT through the expression-based property lookup, limited to 0
            // through Int32.MaxValue; the setter itself does no range check.
            return new List<PropertyField> {
                new NumericUpDownField("Block Guard Time : ",
                                        "BGT is the minimum delay between the leading edges of two consecutive characters transmitted in opposite directions.",
                                        PropertyHelper<CR7816T1BGT>.GetProperty(t => t.BGT),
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
            // A null coupler counts as unsupported; otherwise the coupler must return an IR7816Ll
            // for R7816LLInterface.
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface) as IR7816Ll;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get { return "Set Block Guard Time in clock cycles"; }
        }

        public override string DescriptionText
        {
            get { return "BGT is the minimum delay between the leading edges of two consecutive characters transmitted in opposite directions."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Arborescence returns this same array on each access, so a caller that changes an element
        /// changes it for this instance.
        /// </summary>
        private readonly string[] _arborescence = { "ISO7816", "Configure", "Block Guard Time" };

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only name, expected return code and BGT are carried into the new object.
            var command = new CR7816T1BGT
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                BGT = m_BGT
            };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base step runs before the interface lookup, so it happens even when the lookup
            // then fails.
            base.ExecuteNative(coupler, args, parent);

            // This is a direct cast rather than as, so an object of another type throws
            // InvalidCastException here, where Exists would have reported false.
            var card = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816LLInterface);

            card.BlockGuardTime = m_BGT;
        }
    }
}
