/*
 * Builds the ISO7816 clock-stop script step, which stops the card clock high or low, or resumes
 * it, through the low-level 7816 driver. Four serialized settings feed it: the clock state, the tg
 * and th cycle counts, and an auto-stop flag. Each setting raises the description-changed event
 * only when its value changes. GetProperties exposes all four as editor fields, InParameter
 * summarises them for the script view, and ExecuteNative passes them to the driver. The auto-stop
 * flag is sent only when AutoStopAvailable finds a TC3 or MP65 coupler whose daughter-board driver
 * is recent enough.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;
using LanraRa.ScriptCommand.Interfaces;
using System;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816ClockStop : CAbstractCommand
    {
        #region Constants

        /// <summary>
        /// These are the starting tg and th values, in clock cycles, for a new command.
        /// </summary>
        private const int DefaultTg = 1860;
        private const int DefaultTh = 700;
        /// <summary>
        /// The flag reaches the driver only when AutoStopAvailable holds; otherwise it is stored
        /// and serialized but not sent.
        /// </summary>
        private bool _autoStop;

        #endregion Constants

        #region Properties

        [XmlElement]
        public int tg
        {
            get { return _tg; }
            set
            {
                // Equal values return early, so no change event is raised; th, AutoStop and
                // ClockStop follow the same rule.
                if (_tg != value)
                {
                    _tg = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public bool AutoStopAvailable
        {
            get {
                // This reads the plugin's current coupler, not the coupler passed to
                // ExecuteNative. A coupler with no daughter board counts as capable.
                if (CScriptPlugin.Coupler != null && CScriptPlugin.Coupler.Name == "TC3")
                {
                    if (CScriptPlugin.Coupler.DaughterBoard == null)
                        return true;
                    // The versions are compared number by number, so "1.9" comes before "1.12".
                    return CVersionComparer.CompareCouplerDriverVersion(CScriptPlugin.Coupler.DaughterBoard.Version.DriverVersion, "1.12") >= 0;
                }
                // MP65 has its own driver threshold, 1.09; any other coupler name, or no coupler
                // at all, gives false.
                if (CScriptPlugin.Coupler != null && CScriptPlugin.Coupler.Name == "MP65")
                {
                    if (CScriptPlugin.Coupler.DaughterBoard == null)
                        return true;
                    return CVersionComparer.CompareCouplerDriverVersion(CScriptPlugin.Coupler.DaughterBoard.Version.DriverVersion, "1.09") >= 0;
                }
                return false;
            }
        }
        
        [XmlElement]
        public int th
        {
            
            get { return _th; }
            set
            {
                if (_th != value)
                {
                    _th = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool AutoStop
        {
            get { return _autoStop; }
            set
            {
                if (_autoStop!=value)
                {
                    _autoStop = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public EClockStop ClockStop
        {
            get { return _clockstop; }
            set
            {
                if (_clockstop != value)
                {
                    _clockstop = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion Properties

        #region Command Private
        /// <summary>
        /// A new command resumes the clock, so InParameter shows no timings until a stop state is
        /// chosen.
        /// </summary>
        private EClockStop _clockstop = EClockStop.Artery_ISO7816_Clock_Resume;
        private int _tg = DefaultTg;
        private int _th = DefaultTh;
        private readonly string[] _arborescence =
        {
            "ISO7816",
            "Clock stop"
        };
        #endregion

        #region Command Public Attributes of IScriptCommand


        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":Clock stop"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Any state other than the three cases below leaves the text empty.
                string inp = string.Empty;
                switch (_clockstop)
                {
                    case EClockStop.Artery_ISO7816_Clock_Resume:
                        inp = "Clock resume";
                        break;
                    case EClockStop.Artery_ISO7816_Clock_Stop_High:
                        // Stop states show both timings with invariant separators; with the
                        // defaults, tg reads 1,860 and th reads 700, each followed by the
                        // clock-cycle suffix.
                        inp = "Clock stop High" + " (tg: " + _tg.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.ClockCycles +
                              " - th: " + _th.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.ClockCycles + ")";
                        break;
                    case EClockStop.Artery_ISO7816_Clock_Stop_Low:
                        inp = "Clock stop Low" + " (tg: " + _tg.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.ClockCycles +
                              " - th: " + _th.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.ClockCycles + ")";
                        break;
                }
                return inp;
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
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816_LL) as IR7816Ll;
            return p1 != null;
        }

        #endregion Command Public Attributes of IScriptCommand

        #region Methods

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Both timing fields accept 0 to int.MaxValue; their texts and units are for display
            // only.
            NumericUpDownField tgField =
                new NumericUpDownField("tg", "Number of clock cycles while the clock must be kept running after the I/O line remains at Z state before stopping the clock (default is 1,860). Maximum value is 65,535 clock cycles.",
                                       PropertyHelper<CR7816ClockStop>.GetProperty(t => t.tg),
                                       FieldType.NumericUpDown,
                                       0, int.MaxValue,
                                       this) { Unit = "clock cycles" };
            NumericUpDownField thField =
               new NumericUpDownField("th", "Number of clock cycles before the exchange on the I/O line after a clock resume.",
                                      PropertyHelper<CR7816ClockStop>.GetProperty(t => t.th),
                                      FieldType.NumericUpDown,
                                      0, int.MaxValue,
                                      this) { Unit = "clock cycles" };
            // The combo is bound to the ClockStop property alone, and no explicit value list is
            // given here.
            ComboBoxPropertyField clkStateFail =
                new ComboBoxPropertyField("Clock State", "Set the desired state of the clock : CLOCK_STOP_HIGH (12),CLOCK_STOP_LOW (13),CLOCK_RESUME (14)",
                                      PropertyHelper<CR7816ClockStop>.GetProperty(t => t.ClockStop),
                                      this);
            // The checkbox is shown on every coupler, but its value reaches the driver only where
            // AutoStopAvailable holds.
            CheckBoxPropertyField AutoStopFail = new CheckBoxPropertyField("Stop CLK after each APDU", "If CLOCK_STOP_HIGH or CLOCK_CTOP_LOW is ored with CLOCK_AUTO_OFF (0x80000000), the clock will be automatically switched off after each APDU", PropertyHelper<CR7816ClockStop>.GetProperty(t => t.AutoStop), this);
            
            return new List<PropertyField>
            {
                tgField, 
                thField, 
                clkStateFail,
                AutoStopFail
            };
        }

        #endregion



        #region Command Public IScriptCommand

        public override string ToolTipText
        {
            get { return "Stop or resume the clock"; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Stop or resume the clock, set tg and th";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // All four settings are copied, so the clone sends the same clock state, timings and
            // flag.
            var n =
                new CR7816ClockStop
                {
                    Name = Name,
                    ExpectedReturnCode = ExpectedReturnCode,
                    tg = _tg,
                    th = _th,
                    AutoStop = _autoStop,
                    ClockStop = _clockstop
                };
            return n;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // This is a direct cast; Exists is the check that the coupler offers this low-level
            // interface.
            var p1 = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816_LL);
            // tg and th are passed for every state, including resume; only the extra auto-stop
            // argument depends on coupler support.
            if (AutoStopAvailable)
            {
                p1.ClockStop(_clockstop, _tg, _th,AutoStop);
            }
            else
            {
                p1.ClockStop(_clockstop, _tg, _th);
            }
        }
        #endregion 
    }
}
