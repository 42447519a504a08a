/*
 * Builds the ISO7816 anti-tearing script step, which tells the low-level 7816 driver how long
 * after the start of the next command to cut the card contacts. The delay is kept in ClockCount
 * and read as clock cycles or as nanoseconds, according to Unit. Nanoseconds and the larger clock
 * range are offered only when NsAvailable finds a TC3 coupler with a recent enough daughter-board
 * driver. GetProperties builds the editor fields and keeps references to them, so a later Unit
 * change can reset their range, step and text and clamp ClockCount into the new range.
 * ExecuteNative picks the driver call from the same unit and capability checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816AntiTearing : CAbstractCommand
    {
        #region Parameters

        [XmlIgnore]
        public long MaxClkCount
        {
            // The larger clock-count ceiling applies on a coupler that reports ns support, and the
            // smaller one otherwise; MaxDelay uses this value whenever the unit is clock cycles.
            get { return NsAvailable ? MAX_CLOCKCOUNT_VALUE_TC3 : MAX_CLOCKCOUNT_VALUE; }
        }

        [XmlIgnore]
        public long MaxDelay
        {   
            // This is the upper bound of the delay field in the current unit, so it changes
            // meaning when Unit switches between nanoseconds and clock cycles.
            get { return Unit.Unit == EUnit.Eunit_ns ? MAX_NS_VALUE : MaxClkCount; }
        }

        [XmlIgnore]
        public long MinDelay
        {
            // The lower bound is 20 in nanoseconds and 1 in clock cycles; UpdateControls raises
            // ClockCount to this value when a unit change leaves it below.
            get { return Unit.Unit == EUnit.Eunit_ns ? MIN_NS : MIN_CLOCKCOUNT; }
        }

        [XmlIgnore]
        public string Description
        {
            get
            {
                return Unit.Unit == EUnit.Eunit_ns
                    ? "Time (in ns) left from the next command before shutting Vcc down. " +
                      "Maximum value is 0xEFFFFFFF nanoseconds."
                    : "Clock count left from the next command before shutting Vcc down. " +
                      "Maximum value is 0x1000 0000 clock cycles.";
            }
        }

        [XmlIgnore]
        public long Step
        {
            // Nanosecond values move in steps of 20, matching MIN_NS, so from the minimum the
            // field offers 20, 40, 60 and so on.
            get { return Unit.Unit == EUnit.Eunit_ns ? 20 : 1; }
        }

        [XmlIgnore]
        public CUnit[] ListUnit
        {
            // This is the same list that the Unit getter falls back to and that fills the unit
            // combo box.
            get { return _factory.ListEUnitclkAndns; }
        }

        #endregion Parameters 
        #region Properties
        [XmlElement]
        public long ClockCount
        {
            get { return _clockCount; }
            set
            {
                // Equal values return early, so the description-changed event is raised only for a
                // real change.
                if (_clockCount == value) return;
                _clockCount = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public CUnit Unit
        {
            get
            {
                // A missing unit, or one without a label, is replaced by the first unit of the
                // factory list, and that choice is stored for later reads.
                if (_unit == null || _unit.Label == null)
                {
                    _unit = _factory.ListEUnitclkAndns[0];
                }
                return _unit;
            }
            set
            {
                if (_unit == value) return;
                // The field is stored before UpdateControls runs because MinDelay, MaxDelay and
                // Step read Unit; for example, switching to nanoseconds with ClockCount 1 raises
                // the count to 20.
                _unit = value;
                UpdateControls();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public bool NsAvailable
        {
            get
            {
                // This reads the plugin's current coupler, not a coupler passed to a command. Only
                // a TC3 qualifies, and a TC3 with no daughter board is taken as capable.
                if (CScriptPlugin.Coupler != null && CScriptPlugin.Coupler.Name == "TC3")
                {
                    if (CScriptPlugin.Coupler.DaughterBoard == null)
                        return true;
                    // The versions are compared number by number, so "1.9" comes before "1.13".
                    if (CVersionComparer.CompareCouplerDriverVersion(CScriptPlugin.Coupler.DaughterBoard.Version.DriverVersion, "1.13") >= 0)
                        return true;
                    return false;
                }
                return false;
            }
        }
        #endregion Properties

        #region Command Private

        private readonly string[] _arborescence =
        {
            "ISO7816",
            "Anti tearing"
        };
        private readonly CContactEFactory _factory = new CContactEFactory();
        /// <summary>
        /// Starting at 20 keeps a new command inside the range of both units.
        /// </summary>
        private long _clockCount = 20;
        /// <summary>
        /// The Unit getter replaces this placeholder while it has no label.
        /// </summary>
        private CUnit _unit = new CUnit();
        #endregion

        #region Command Public Attributes of IScriptCommand


        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":Anti tearing"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // The count is formatted with invariant group separators, so 5000 becomes 5,000,
                // and the ns or clock-cycle suffix is appended.
                return _clockCount.ToString("N0", CultureInfo.InvariantCulture) +
                       (_unit.Unit == EUnit.Eunit_ns
                           ? CMeasureUnitValues.Nanosecond
                           : CMeasureUnitValues.ClockCycles);
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            // The command is offered only on couplers that expose the low-level ISO7816 interface
            // that ExecuteNative casts to.
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816_LL) as IR7816Ll;
            return p1 != null;
        }

        #endregion Command Public Attributes of IScriptCommand

        #region Methods
        /// <summary>
        /// These references let UpdateControls retarget the fields after a unit change; they stay
        /// null until GetProperties runs.
        /// </summary>
        private LongNumericUpDownField _tearingDelay;
        private ComboBoxPropertyField _unitField;

        public override IEnumerable<PropertyField> GetProperties()
        {
            // When ns is available the field shows no fixed unit, because the unit combo supplies
            // it; otherwise it is labelled in clock cycles.
            _tearingDelay =
              new LongNumericUpDownField("Tearing Delay", Description,
                                     PropertyHelper<CR7816AntiTearing>.GetProperty(t => t.ClockCount),
                                     FieldType.LongNumericUpDown,
                                     MinDelay, MaxDelay,
                                     this) {Unit = NsAvailable ? null : CMeasureUnitValues.ClockCycles,Step = Step};
            // Combo entries are keyed by label, so two units with the same label would make
            // ToDictionary throw; the combo is enabled only where ns is available.
            _unitField =
                 new ComboBoxPropertyField("Unit","Unit of the delay (clk or nanoseconds)",
                                       PropertyHelper<CR7816AntiTearing>.GetProperty(t => t.Unit),
                                       this)
                     {
                         PossibleValues = ListUnit.ToList().ToDictionary(t => t.Label, t => (object) t),
                         Enable = NsAvailable,
                         DefaultValue = Unit.Label
                     };
            return new List<PropertyField>
            {
                _tearingDelay,
                _unitField
            };
        }

        private void UpdateControls()
        {
            // There is nothing to update before GetProperties has built the fields.
            if (_tearingDelay == null) return;
            _tearingDelay.MinValue = MinDelay;
            _tearingDelay.MaxValue = MaxDelay;
            _tearingDelay.Description = Description;
            _tearingDelay.Step = Step;
            // Clamping goes through the ClockCount setter, so the description-changed event also
            // fires for the clamped value.
            if (ClockCount < MinDelay)
                ClockCount = MinDelay;
            else if (ClockCount > MaxDelay)
                ClockCount = MaxDelay;
        }

        #endregion



        #region Command Public IScriptCommand

        public override string ToolTipText
        {
            get { return "Anti tearing"; }
        }

        public override string DescriptionText
        {
            get
            {
                return
                    "This function is used to simulate the card tearing by switching all contacts to high impedance state in the middle of the next command. " +
                    "The stopping time is defined in clock cycles from the start bit of the next character sent by the terminal (or RST rising edge).\n" +
                    "This function must be called before the ISO command to test.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // ClockCount is set before Unit. The clone has no fields built yet, so UpdateControls
            // in the Unit setter returns early and the count is copied without clamping.
            var n = new CR7816AntiTearing
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                ClockCount = _clockCount,
                Unit = _unit
            };
            return n;
        }

        /// <summary>
        /// These are the clock-count ceilings without and with ns support; MaxClkCount chooses
        /// between them.
        /// </summary>
        const uint MAX_CLOCKCOUNT_VALUE    = 0x3FFFFFF;
        const uint MAX_CLOCKCOUNT_VALUE_TC3 = 0x10000000;
        public const uint MIN_CLOCKCOUNT = 1;
        public const uint MAX_NS_VALUE = 0xEFFFFFFF;
        public const uint MIN_NS = 20;
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // This is a direct cast; Exists is the check that the coupler offers this interface.
            var p1 = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816_LL);
            if (NsAvailable)
            {
                // A nanosecond delay goes to the ns call as an unsigned value, and a clock-cycle
                // delay goes to the plain call.
                if (Unit.Unit == EUnit.Eunit_ns) p1.AntiTearing_ns((uint)_clockCount);
                else p1.AntiTearing((int)_clockCount);
            }
            else
            {
                // A delay stored in ns but run on a coupler without ns support is sent here as
                // that many clock cycles, capped at MaxClkCount.
                p1.AntiTearing((int)Math.Min(_clockCount, MaxClkCount));
            }
        }
        #endregion 
    }
}
