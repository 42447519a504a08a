/*
 * Sets, in clock cycles, the delay between the end of transmission and switching the RF field off,
 * by assigning a property on the coupler's NFC protocol interface. The command is offered only on
 * contactless couplers that are Tcl2Based and expose IRNfc. The value is edited in a numeric field
 * bounded by zero and MaxiDelay and is displayed with thousands separators.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.RNFC
{
    public class CRNFC_DelayRfOff : CAbstractCommand
    {
        private readonly string[] _arborescence = new[] { "NFC", "Delay RF Off" };

        /// <summary>
        /// The maximum is 1000 times the default: 1356 × 1000 = 1356000 cycles.
        /// </summary>
        private const int DefaultDelay = 1356;
        private const int MaxiDelay = 1356000;

        private int _delay = DefaultDelay;

        public CRNFC_DelayRfOff()
        {
        }

        [XmlElement]
        public int Delay
        {
            get { return _delay; }
            // No range check here; the 0 to MaxiDelay bound exists only in the numeric field from
            // GetProperties.
            set
            {
                if (_delay != value)
                {
                    _delay = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "NFC".Trim() + ":Delay RF Off"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Uses invariant culture, so 1356000 displays as "1,356,000" followed by the unit text
            // on every locale.
            get { return _delay.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.ClockCycles; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #region Miscellaneous

        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>
                       {
                           new NumericUpDownField("RF Off Delay",
                          "Defined the time between the End of Transmission and the RFfield off.\nApplicable only to Active mode.",
                          PropertyHelper<CRNFC_DelayRfOff>.GetProperty(t => t.Delay),
                          FieldType.IntTextBox,
                          0, MaxiDelay, this)
                       };
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // A null coupler also fails this "as" cast, so no separate null check is needed.
            var coupler2 = coupler as CouplerContactless;
            if (coupler2 == null)
                return false;
            // Couplers that are not Tcl2Based are excluded even when they expose the NFC
            // interface.
            if (!coupler2.Tcl2Based)
                return false;
            var proto = coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol) as IRNfc;
            return proto != null;
        }

        #endregion

        #region Override CCommand

        public override string ToolTipText
        {
            get { return "Delay befor RF field switched off"; }
        }

        public override string DescriptionText
        {
            get { return "Defined the time between the End of Transmission and the RFfield off.\nApplicable only to Active mode."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CRNFC_DelayRfOff
                              {
                                  Name = Name,
                                  ExpectedReturnCode = ExpectedReturnCode,
                                  Delay = Delay
                              };
            return command;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var nfcProtocol = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol);

            // Only sets the property on the interface; nothing is written to Result.
            nfcProtocol.DelayRfSwitchedOff = _delay;
        }

        #endregion
    }
}
