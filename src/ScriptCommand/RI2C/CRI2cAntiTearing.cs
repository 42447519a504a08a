/*
 * Arms I²C anti-tearing on the coupler. The command stores a delay and a unit, which is either
 * clock cycles or nanoseconds. The unit sets the delay's minimum, maximum, step and help text.
 * GetProperties builds the two editor fields and keeps references to them. After that, changing
 * Unit calls UpdateControls, which moves the field bounds and clamps the stored delay into the new
 * range. Nanoseconds are offered only when NsAvailable is true. ExecuteNative sends the delay
 * through the nanosecond call only when that support exists and the nanosecond unit is chosen;
 * otherwise it uses the clock-cycle call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.RI2C
{
    public class CRI2cAntiTearing : Bases.CAbstractCommand, Interfaces.IScriptCommand
    {
        /// <summary>
        /// Holds the delay in whichever unit Unit currently names, so it is a nanosecond count
        /// despite its name when the unit is nanoseconds. The default 20 is valid in both units,
        /// since it is not below MinNs (20) or MinClockcount (1).
        /// </summary>
        private long _clockCount = 20;
        /// <summary>
        /// May have no label, and the Unit getter then replaces it with the factory's first unit.
        /// </summary>
        private CUnit _unit = new CUnit();
        private readonly CContactEFactory _factory = new CContactEFactory();
        private readonly string[] _arborescence = { "I²C", "Anti tearing" };
        private const uint MaxClockcountValue = 0x10000000;     // 268.4M clock cycles
        public const uint MinClockcount = 1;
        /// <summary>
        /// Larger than MaxClockcountValue, so switching from nanoseconds to clock cycles can push
        /// the stored value over the new maximum.
        /// </summary>
        public const uint MaxNsValue = 0xEFFFFFFF; // 4'026'531'839 ns maximum value
        public const uint MinNs = 20;


        /// <summary>
        /// These two fields stay null until GetProperties runs, and UpdateControls does nothing
        /// while _tearingDelay is null.
        /// </summary>
        private PropertyParameters.ComboBoxPropertyField _unitField;
        private PropertyParameters.LongNumericUpDownField _tearingDelay;
        [System.Xml.Serialization.XmlIgnore]
        public uint MaxClkCount
        {
            get { return MaxClockcountValue; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public CUnit[] ListUnit
        {
            get { return _factory.ListEUnitclkAndns; }
        }

        [System.Xml.Serialization.XmlElement]
        public long ClockCount
        {
            get { return _clockCount; }
            set
            {
                // Returning on an equal value avoids raising a change event when nothing changed.
                if (_clockCount == value) return;
                _clockCount = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [System.Xml.Serialization.XmlElement]
        public CUnit Unit
        {
            get
            {
                // Falls back to the first entry of ListEUnitclkAndns when no labelled unit has
                // been set.
                if (_unit == null || _unit.Label == null)
                {
                    _unit = _factory.ListEUnitclkAndns[0];
                }
                return _unit;
            }
            set
            {
                if (_unit == value) return;
                _unit = value;
                // UpdateControls runs before the event is raised. Any clamp it applies to
                // ClockCount raises its own change event first.
                UpdateControls();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool NsAvailable
        {
            get
            {
                // Nanosecond delays need a coupler named "TC3". Its daughter board driver version
                // must be "1.13" or later, compared part by part numerically, or there must be no
                // daughter board at all.
                if (CScriptPlugin.Coupler != null && CScriptPlugin.Coupler.Name == "TC3")
                {
                    // A null daughter board counts as supported. Otherwise the driver version must
                    // compare at or above "1.13".
                    return CScriptPlugin.Coupler.DaughterBoard != null ? CVersionComparer.CompareCouplerDriverVersion(CScriptPlugin.Coupler.DaughterBoard.Version.DriverVersion, "1.13") >= 0 : true;
                }
                return false;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public long Step
        {
            // The step equals the minimum: 20 for nanoseconds, 1 for clock cycles.
            get { return Unit.Unit == EUnit.Nanoseconds ? MinNs : MinClockcount; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public long MinDelay
        {
            get { return Unit.Unit == EUnit.Nanoseconds ? MinNs : MinClockcount; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public long MaxDelay
        {
            // The limit is 0xEFFFFFFF for nanoseconds and 0x10000000 for clock cycles.
            get { return Unit.Unit == EUnit.Nanoseconds ? MaxNsValue : MaxClkCount; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public string Description 
        {
            get { return Unit.Unit == EUnit.Nanoseconds ? "Time (in ns) left from the next command before shutting Vcc down. Maximum value is 0xEFFFFFFF nanoseconds."
                                                        : "Clock count left from the next command before shutting Vcc down. Maximum value is 0x1000 0000 clock cycles."; }
        }
        #region Overrides

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "I²C" + ":Anti tearing"; }
        }
        
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            // Reads _unit directly, without the Unit getter's fallback. For example, a delay of 20
            // in clock cycles shows as "20 clk".
            get { return _clockCount + (_unit.Unit == EUnit.Nanoseconds ? " ns" : " clk"); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Reads bounds, step and description from the current unit and stores the field so
            // UpdateControls can change it later. The fixed clock-cycle unit label appears only
            // when the nanosecond choice is unavailable.
            _tearingDelay = new LongNumericUpDownField(
                "Tearing Delay",
                Description,
                PropertyHelper<CRI2cAntiTearing>.GetProperty(t => t.ClockCount),
                FieldType.LongNumericUpDown,
                MinDelay,
                MaxDelay,
                this)
                    {
                        Unit = !NsAvailable ? LanraRa.Resources.Collections.CMeasureUnitValues.ClockCycles : null,
                        Step = Step
                    };
            
            // The combo maps each unit's label to the unit itself. It is disabled when nanoseconds
            // are unavailable, which leaves the unit as it stands.
            _unitField = new ComboBoxPropertyField(
                "Unit",
                "Unit of the delay (clk or nanoseconds)",
                PropertyHelper<CRI2cAntiTearing>.GetProperty(t => t.Unit),
                this)
                    {
                        PossibleValues = ListUnit.ToList().ToDictionary(t => t.Label, t => (object) t),
                        Enable = NsAvailable,
                        DefaultValue = Unit.Label
                    };
            
            var list = new List<PropertyField>{ _tearingDelay, _unitField};
            return list;
        }

        /// <summary>
        /// Keeps the editor and the stored value inside the current unit's range. For example,
        /// switching to nanoseconds with a delay of 5 raises it to 20. Switching to clock cycles
        /// with 300,000,000 lowers it to 268,435,456.
        /// </summary>
        private void UpdateControls()
        {
            if (_tearingDelay != null)
            {
                _tearingDelay.MinValue = MinDelay;
                _tearingDelay.MaxValue = MaxDelay;
                _tearingDelay.Description = Description;
                _tearingDelay.Step = Step;
                if (ClockCount < MinDelay)
                {
                    ClockCount = MinDelay;
                }
                else if (ClockCount > MaxDelay)
                {
                    ClockCount = MaxDelay;
                }
            }
        }

        public override Interfaces.IScriptCommand CloneWithSameArgs()
        {
            // ClockCount is assigned before Unit. The clone has no fields built yet, so the Unit
            // setter's UpdateControls does not clamp anything.
            var cloned = new CRI2cAntiTearing
                             {
                                 Name = this.Name,
                                 ExpectedReturnCode = this.ExpectedReturnCode,
                                 ClockCount = this._clockCount,
                                 Unit = this._unit
                             };
            return cloned;
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // The command is available whenever the coupler returns an IRI2c for the I²C protocol
            // interface.
            IRI2c iri2c = coupler.GetProtocolInterface(EProtocolInterface.cCRi2c) as IRI2c;

            return !(iri2c == null);
        }

        public override string ToolTipText
        {
            get { return "Anti tearing"; }
        }
        public override string DescriptionText
        {
            get { return "This function is used to simulate the card tearing by switching all contacts to high impedance state in the middle of the next command. The stopping time is defined in clock cycles or ns from the start condition of the next frame sent by the terminal.\n" +
                         "This function must be called before the I²C command to test."; }
        }
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Uses a direct cast, unlike the "as" check in Exists.
            var mi = (IRI2c)coupler.GetProtocolInterface(EProtocolInterface.cCRi2c);
           
            // When nanoseconds are unsupported, the value goes through the clock-cycle call even
            // if Unit says nanoseconds.
            if (NsAvailable)
            {
                if (Unit.Unit == EUnit.Nanoseconds)
                {
                    // The editor bounds keep the value within uint range. MaxNsValue and
                    // MaxClockcountValue both fit.
                    mi.AntiTearing_ns((uint)_clockCount);
                }
                else
                {
                    mi.AntiTearing((uint)_clockCount);
                }
            }
            else
            {
                mi.AntiTearing((uint)_clockCount);
            }
        }

        #endregion
    }
}
