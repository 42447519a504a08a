/*
 * Script command that sets the minimum number of clock cycles the card reset line is held low on a
 * low-level ISO 7816 interface. ResetLow is edited through one numeric field, stored as an XML
 * element, formatted with a clock-cycle unit by InParameter and copied by CloneWithSameArgs.
 * ExecuteNative writes the value to IR7816Ll.ResetLowTime. Exists makes the command available only
 * when that interface is present.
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
    public class CR7816LlResetLow : CAbstractCommand
    {
        #region Constants

        /// <summary>
        /// Initial reset-low value. It matches the 1 488 default stated in the field help and in
        /// DescriptionText.
        /// </summary>
        private const Int32 DEFAULT_RESET_LOW = 1488;
        private const Int32 MAXI_RESET_LOW = 524287;

        #endregion

        #region Attributes

        private Int32 _resetLow = DEFAULT_RESET_LOW;
        private readonly String[] _arborescence = { "ISO7816", "Configure", "Reset low time (Warm ATR)" };

        #endregion

        #region Properties

        #region Public properties

        [XmlElement()]
        public Int32 ResetLow
        {
            set
            {
                // The change event fires only on a real change, and that event is what refreshes
                // the InParameter text shown to the user.
                if (_resetLow != value)
                {
                    _resetLow = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
            get
            {
                return _resetLow;
            }
        }
        #endregion

        #region Overrides abstracts properties

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":" + "Reset low time (Warm ATR)"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // N0 with the invariant culture groups thousands with commas, so 1488 shows as "1,488"
            // followed by the clock-cycle unit text.
            get { return _resetLow.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.ClockCycles;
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
            // The field limits entry to the range 0 through Int32.MaxValue. The ResetLow setter
            // itself accepts any Int32, so a deserialized value is not limited by this field.
            var field = new List<PropertyField> { new NumericUpDownField("Reset Low Duration",
                "Defines the minimum number of clock cycles during the reset pin is forced low. The default value is 1 488 (4 etu).",
                                                                          PropertyHelper<CR7816LlResetLow>.GetProperty(t => t.ResetLow),
                                                                          FieldType.NumericUpDown, 0,
                                                                          Int32.MaxValue, this)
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
            get { return "Reset low time (Warm ATR)"; }
        }

        public override string DescriptionText
        {
            get { return "Defines the minimum number of clock cycles during the reset pin is forced low. The default value is 1 488 (4 etu)."; }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the name, the expected return code and the reset-low value. The setter raises
            // a change on the clone when the value differs from DEFAULT_RESET_LOW.
            var cloneCommand = new CR7816LlResetLow
                                   {
                                       Name = Name,
                                       ExpectedReturnCode = ExpectedReturnCode,
                                       ResetLow = _resetLow,
                                   };

            return cloneCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Needs the IR7816Ll interface that Exists checks for. The value is applied by
            // assigning the ResetLowTime property, not by a method call.
            base.ExecuteNative(coupler, args, parent);
            var ll = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816Ll);
            ll.ResetLowTime = _resetLow;

        }
        #endregion
    }
}
