/*
 * Script command that sets the ISO 7816 guard time on a low-level contact interface, as a count of
 * etu plus an extra count of clock cycles. The two integers are edited as numeric fields, stored
 * as XML elements, shown together by InParameter and copied by CloneWithSameArgs. ExecuteNative
 * passes both values, guard time first, to IR7816Ll.SetGuardTime. Exists reports the command as
 * available only when the coupler returns that interface.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816LlSetGuardTime : CAbstractCommand
    {
        #region Attributes

        /// <summary>
        /// Guard time starts at 1 etu and the additional time at 0 clock cycles, so an unedited
        /// command sends (1, 0).
        /// </summary>
        private Int32 _guardTime = 1;
        private Int32 _additionalTime;
        private readonly String[] _arborescence = { "ISO7816", "Configure", "Set Guard Time" };

        #endregion

        #region Properties

        #region Public properties

        [XmlElement()]
        public Int32 GuardTime
        {
            set
            {
                // The change event fires only when the value changes. The same rule applies to
                // AdditionalTime below.
                if (_guardTime != value)
                {
                    _guardTime = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
            get
            {
                return _guardTime;
            }
        }

        [XmlElement()]
        public Int32 AdditionalTime
        {
            set
            {
                if (_additionalTime != value)
                {
                    _additionalTime = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
            get
            {
                return _additionalTime;
            }
        }
        
        #endregion

        #region Overrides abstracts properties

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":" + "Set Guard Time"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Example: a guard time of 2 and an additional time of 1500 give "Guard Time: 2",
                // then the etu unit, then " + 1,500" and the clock-cycle unit. The invariant N0
                // format supplies the grouping.
                return "Guard Time: " + _guardTime.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Etu + " + " + _additionalTime.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.ClockCycles;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion

        #endregion

        #region Constructor

        #endregion

        #region Overrides CAbstractCommand

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Both fields limit entry to 0 through 32767. The setters themselves accept any Int32.
            var field = new List<PropertyField> { new NumericUpDownField("Guard Time",
                "Desired guard time, in etu.",
                                                                          PropertyHelper<CR7816LlSetGuardTime>.GetProperty(t => t.GuardTime),
                                                                          FieldType.NumericUpDown, 0, 32767, this)
                {
                    Unit = CMeasureUnitValues.Etu
                },
                                                      new NumericUpDownField("Additional Time",
                "Additional time, in clock cycles.",
                                                                             PropertyHelper<CR7816LlSetGuardTime>.GetProperty(t => t.AdditionalTime),
                                                                             FieldType.NumericUpDown, 0, 32767, this)
                {
                    Unit = CMeasureUnitValues.ClockCycles
                }
            };
            return field;
        }

        public override bool Exists(ICoupler coupler)
        {
            // A null coupler counts as unavailable instead of throwing.
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816Ll) as IR7816Ll;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get { return "Set GuardTime"; }
        }

        public override string DescriptionText
        {
            get { return "Specify the value of the guard time in etu, and an additional value express in clock cycles"; }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Both values pass through the public setters, so the clone raises a change for each
            // value that differs from its defaults.
            var cloneCommand = new CR7816LlSetGuardTime
                                   {
                                       Name = Name,
                                       ExpectedReturnCode = ExpectedReturnCode,
                                       GuardTime = _guardTime,
                                       AdditionalTime = _additionalTime,
                                   };

            return cloneCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // SetGuardTime takes the etu count first and the clock-cycle count second. Swapping
            // the arguments would apply each value in the wrong unit.
            base.ExecuteNative(coupler, args, parent);
            var ll = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816Ll);
            ll.SetGuardTime(_guardTime, _additionalTime);

        }
        #endregion
    }
}
