/*
 * Defines script commands for a contactless card-emulation sequencer, each exposing an editable
 * parameter, a menu path, a support check and a native execution step. Four of them (extra guard
 * time, frame delay time, FeliCa duty cycle, FeliCa bit coding) each wrap one parameter object.
 * That object is built against the plugin's current coupler when one is set and watched through
 * PropertyChanged. Each of the four hands the object to the base class's ExecuteNative helper,
 * marking Result.Failed when it returns false. The load modulation amplitude and load selection
 * commands hold plain values instead, check the coupler's contactless capabilities themselves, and
 * call the contactless simulator interface directly. GetProperties builds editor fields bound by
 * property expression to the values these commands serialize and clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.Annotations;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless;
using MPSDK.Protocol.Simulator.Contactless.Action;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    /// <summary>
    /// Type B extra guard time command; its only editable value is the Time of the wrapped
    /// CClExtraGuardTime object.
    /// </summary>
    public class CSimCl_ExtraGuardTime : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so the PropertyChanged subscription
        /// made there stays attached for the command's whole life.
        /// </summary>
        readonly CClExtraGuardTime _delay;
        /// <summary>
        /// Menu path under which the command is offered: sequencer, configure, Type B, then the
        /// command's own entry.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Card Emulation Sequencer", "Add (Configure)", "Add Type B", "Extra Guard Time" };

        public CSimCl_ExtraGuardTime()
        {
            // Binds the parameter to the plugin's current coupler when one is set; otherwise the
            // parameterless constructor is used, for example when no coupler is connected.
            if (CScriptPlugin.Coupler != null)
                _delay = new CClExtraGuardTime(CScriptPlugin.Coupler);
            else
                _delay = new CClExtraGuardTime();

            // Forwards every edit of the parameter object to the base class handler.
            _delay.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CClExtraGuardTime Delay
        {
            get { return _delay;}
            set
            {
                // Copies only Time instead of replacing the object, so XML deserialization and
                // CloneWithSameArgs keep the constructor's instance and its event wiring; a null
                // value is ignored.
                if (_delay != null && value != null)
                    _delay.Time = value.Time;
            }
        }

        /// <summary>Command Name without parameter information. Used for default naming.</summary>
        /// <value>Initial name.</value>
        [XmlIgnore]
        public override string DefaultName { get { return NAME_TAB + "Extra Guard Time"; } }
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Shows the value in carrier clock cycles, e.g. a Time of 32 gives "Duration: 32
                // clk".
                return "Duration: " + _delay.Time  +" clk";
            }
        }

        public override IEnumerable<LanraRa.ScriptCommand.PropertyParameters.PropertyField> GetProperties()
        {
            // Editor field bound to Delay.Time with range 0 to 16000 and step 16, matching the
            // multiple-of-16 rule in its help text; Delay is passed as the object that holds the
            // value.
            var fieldEgtCmbx = new NumericUpDownField("Value of EGT", "Defines the duration of the EGT expressed in periods of the carrier. It must be a multiple of 16 periods.", PropertyHelper<CSimCl_ExtraGuardTime>.GetProperty(t => t.Delay.Time), FieldType.NumericUpDown, 0, 16000, this, Delay) { Unit = "clock cycles", Step=16 };
            return new List<PropertyField> { fieldEgtCmbx };
        }

        /// <summary>Determines whether the current driver contains the SIM_ExtraGuardTime action</summary>
        /// <param name="coupler">The coupler.</param>
        public override bool Exists(ICoupler coupler)
        {
            // Delegates to the base check for the extra guard time simulator action.
            return Exists(coupler, ESimAction.SimActionExtraGuardTime);
        }

        public override string ToolTipText { get { return "Extra Guard Time"; } }

        public override string DescriptionText { get { return "Type B only - Defines the time between the end of the stop bit of the preceding character and the start bit of the next character."; } }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone receives the value through the Delay setter, so it copies Time into its
            // own parameter object instead of sharing this one.
            return new CSimCl_ExtraGuardTime { Delay = Delay };
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Runs the base step first, then sends the parameter; a false return from the base
            // helper marks this command's result as failed.
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNative(_delay, coupler, args, parent))
                Result.Failed = true;
        }
    }

    /// <summary>
    /// Frame delay time command with the same structure as the extra guard time one, but it wraps
    /// CClFrameDelayTime and its value is ParameterValue.
    /// </summary>
    public class CSimCl_FrameDelayTime : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        /// <summary>
        /// Built once in the constructor; the Delay setter only copies ParameterValue into it, so
        /// the event subscription is never lost.
        /// </summary>
        readonly CClFrameDelayTime m_delay;
        private readonly string[] m_arborescence = new[] { "Card Emulation Sequencer", "Add (Configure)", "Add Common", "Frame Delay Time" };

        public CSimCl_FrameDelayTime()
        {
            // Uses the current coupler when available, otherwise the parameterless constructor.
            if (CScriptPlugin.Coupler != null)
                m_delay = new CClFrameDelayTime(CScriptPlugin.Coupler);
            else
                m_delay = new CClFrameDelayTime();

            m_delay.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CClFrameDelayTime Delay
        {
            get { return m_delay; }
            set
            {
                // Copy-in rather than replace, so deserialization and cloning keep this instance;
                // null input is ignored.
                if (m_delay != null && value != null)
                    m_delay.ParameterValue = value.ParameterValue;
            }
        }

        /// <summary>Command Name without parameter information. Used for default naming.</summary>
        /// <value>Initial name.</value>
        [XmlIgnore]
        public override string DefaultName { get { return NAME_TAB + "Frame Delay Time"; } }
        /// <summary>Gets the in parameter.</summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // E.g. a ParameterValue of 1172 is shown as "Delay: 1172 clk".
                return "Delay: " + m_delay.ParameterValue + " clk";
            }
        }
        public IEnumerable<PropertyField> GetProperties()
        {
            // Field bound to Delay.ParameterValue from 0 up to int.MaxValue with no step set, so
            // any non-negative cycle count can be entered.
            var fdtFace = new NumericUpDownField("Value of FDT", "It is the time between the last rising edge of the modulation coming from the PCD and the first modulation of the simulated frame type A, type FeliCa or type Vicinity.", PropertyHelper<CSimCl_FrameDelayTime>.GetProperty(t => t.Delay.ParameterValue), FieldType.NumericUpDown, 0, int.MaxValue, this, Delay) { Unit = "clock cycles" };
            return new List<PropertyField> { fdtFace };
        }

        /// <summary>Determines whether the current driver contains the SIM_FrameDelayTime action</summary>
        /// <param name="coupler">The coupler.</param>
        public override bool Exists(ICoupler coupler)
        {
            // Delegates to the base check for the frame delay time simulator action.
            return Exists(coupler, ESimAction.SimActionFrameDelayTime);
        }

        public override string ToolTipText { get { return "Frame Delay Time"; } }

        public override string DescriptionText { get { return "It is the time between the last rising edge of the modulation coming from the PCD and the first modulation of the simulated frame type A, type FeliCa or type Vicinity."; } }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Cloning copies ParameterValue through the setter into the new command's own
            // parameter.
            return new CSimCl_FrameDelayTime { Delay = Delay };
        }

        /// <summary>
        /// Execute a sequence command native.
        /// </summary>
        /// <param name="coupler">The coupler implementation to be used for the command.</param>
        /// <param name="args">The args.</param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Base step first; a false return from sending the parameter marks the result as
            // failed.
            if (!ExecuteNative(m_delay, coupler, args, parent))
                Result.Failed = true;
        }
    }

    /// <summary>
    /// FeliCa duty cycle command; the bit is split into a first and second part, each counted in
    /// carrier cycles.
    /// </summary>
    public class SimClFeliCaDutyCycle : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        readonly FeliCaDutyCycle _dutyCycle;
        private readonly string[] _arborescence = new[] { "Card Emulation Sequencer", "Add (Configure)", "Add Type FeliCa", "FeliCa Duty Cycle" };

        public SimClFeliCaDutyCycle()
        {
            // Same coupler-or-default construction as the other wrapped parameters.
            _dutyCycle = CScriptPlugin.Coupler != null ? new FeliCaDutyCycle(CScriptPlugin.Coupler) : new FeliCaDutyCycle();

            _dutyCycle.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public FeliCaDutyCycle DutyCycle
        {
            get { return _dutyCycle; }
            set
            {
                // Both parts are copied together into the existing object; a null value changes
                // nothing.
                if (_dutyCycle != null && value != null)
                {
                    _dutyCycle.FirstPart = value.FirstPart;
                    _dutyCycle.SecondPart = value.SecondPart;
                }
            }
        }

        /// <summary>Command Name without parameter information. Used for default naming.</summary>
        /// <value>Initial name.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "FeliCa Duty Cycle"; }
        }
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // E.g. parts 32 and 32 read "First part = 32 cycles - Second part = 32 cycles".
                return "FeliCa duty cyle - First part = "+ _dutyCycle.FirstPart + " cycles - Second part = " + _dutyCycle.SecondPart + " cycles";
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Minimum, maximum and step come from the DutyCycle object's MinCycles, MaxCycles and
            // Step instead of constants in this class; each field limits only its own part.
            var fieldFirst = new NumericUpDownField("First part of duty cycles", "This programs the number of cycles in the first part of the bit (before the logical state changes).", PropertyHelper<SimClFeliCaDutyCycle>.GetProperty(t => t.DutyCycle.FirstPart), FieldType.NumericUpDown, DutyCycle.MinCycles, DutyCycle.MaxCycles, this, DutyCycle){Step = DutyCycle.Step};
            var fieldSecond = new NumericUpDownField("Second part of duty cycles", "This programs the number of cycles in the second part of the bit (after the logical state changes).", PropertyHelper<SimClFeliCaDutyCycle>.GetProperty(t => t.DutyCycle.SecondPart), FieldType.NumericUpDown, DutyCycle.MinCycles, DutyCycle.MaxCycles, this, DutyCycle){Step = DutyCycle.Step};
            return new List<PropertyField> { fieldFirst,fieldSecond };
        }

        /// <summary>Determines whether the current driver contains the SIM_FeliCaDutyCycle action</summary>
        /// <param name="coupler">The coupler.</param>
        public override bool Exists(ICoupler coupler)
        {
            // Delegates to the base check for the FeliCa duty cycle simulator action.
            return Exists(coupler, ESimAction.SimActionFeliCaDutyCycle);
        }

        public override string ToolTipText { get { return "Changes the duty cycle of the transmitted FeliCa frame."; } }

        public override string DescriptionText
        {
            get
            {
                return "Use to change the duty cycle when transmitting FeliCa frame. By default, a bit is coded with a modulation set to a logical state during the first part (32/fc at 212 kbits/s or 16/fc at 424 kbits/s)  and set to another state set during the second part (32/fc or 16/fc).\r\nImportante note: The number of carrier cycles for the first part + the number of carrier cycles for the second part must be equal to 64 (for 212 kbits/s) or 32 (for 424 kbits/s).";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone is built with its own default parameter object, then Copy brings both
            // parts across from this one.
            var cmd = new SimClFeliCaDutyCycle();
            cmd.DutyCycle.Copy(DutyCycle);
            return cmd;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Base step first; failure to send the duty cycle marks the result as failed.
            if (!ExecuteNative(_dutyCycle, coupler, args, parent))
                Result.Failed = true;
        }
    }

    /// <summary>
    /// FeliCa bit coding command; the single value is whether polarity is reversed.
    /// </summary>
    public class SimClFeliCaBitCoding : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        readonly FeliCaBitCoding _bitCoding;
        private readonly string[] _arborescence = new[] { "Card Emulation Sequencer", "Add (Configure)", "Add Type FeliCa", "FeliCa Bit Coding" };

        public SimClFeliCaBitCoding()
        {
            // Same coupler-or-default construction as the other wrapped parameters.
            _bitCoding = CScriptPlugin.Coupler != null ? new FeliCaBitCoding(CScriptPlugin.Coupler) : new FeliCaBitCoding();

            _bitCoding.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public FeliCaBitCoding BitCoding
        {
            get { return _bitCoding; }
            set
            {
                // Only ReversePolarity is copied into the existing object; null input is ignored.
                if (_bitCoding != null && value != null)
                    _bitCoding.ReversePolarity = value.ReversePolarity;
            }
        }

        /// <summary>Command Name without parameter information. Used for default naming.</summary>
        /// <value>Initial name.</value>
        [XmlIgnore]
        public override string DefaultName { get { return NAME_TAB + "FeliCa Bit Coding"; } }
        /// <summary>Gets the in parameter.</summary>
        [XmlIgnore]
        public override string InParameter { get { return "FeliCa bit coding: " + (_bitCoding.ReversePolarity ? " Reverse" : " Normal"); } }
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Although built as a NumericUpDownField, FieldType.CheckBox makes it a check box
            // bound to BitCoding.ReversePolarity; the 0 to 0 range is passed as given.
            var fieldReverse = new NumericUpDownField("Reverse bit coding", "If checked, the bit coding will be a reverse bit coding.", PropertyHelper<SimClFeliCaBitCoding>.GetProperty(t => t.BitCoding.ReversePolarity), FieldType.CheckBox, 0, 0, this, BitCoding);
            return new List<PropertyField> { fieldReverse };
        }

        /// <summary>Determines whether the current driver contains the SIM_FeliCaBitCoding action</summary>
        /// <param name="coupler">The coupler.</param>
        public override bool Exists(ICoupler coupler)
        {
            // Delegates to the base check for the FeliCa bit coding simulator action.
            return Exists(coupler, ESimAction.SimActionFeliCaBitCoding);
        }

        public override string ToolTipText { get { return "Programming the bit coding (reverse or normal) when transmitting FeliCa frame"; } }

        public override string DescriptionText
        {
            get
            {
                return "Programming the bit coding (reverse or normal) when transmitting FeliCa frame";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var cmd = new SimClFeliCaBitCoding();
            // Copy brings the polarity flag into the new command's own parameter object.
            cmd.BitCoding.Copy(BitCoding);
            return cmd;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Base step first; failure to send the bit coding marks the result as failed.
            if (!ExecuteNative(_bitCoding, coupler, args, parent))
                Result.Failed = true;
        }
    }

    /// <summary>
    /// Sets the low and high levels in mV of the load modulation amplitude signal; unlike the
    /// commands above it derives from CAbstractCommand and keeps its own two integers, with Low
    /// kept no greater than High.
    /// </summary>
    public class CSimCl_SetLmaForCardEmulation : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Editor limits in mV: Low may go down to -2000, High up to 9000, both in steps of 100.
        /// </summary>
        private const int LowMin = -2000;
        private const int HighMax = 9000;
        private const int Step = 100;
        private int _lowValue;
        private int _highValue;
        /// <summary>
        /// Fields from the last GetProperties call, kept so each setter can move the other field's
        /// limit.
        /// </summary>
        private NumericUpDownField _lowValueField;
        private NumericUpDownField _highValueField;
        /// <summary>
        /// Set while the other field is refreshed; any property write arriving during that refresh
        /// is ignored by the setters, which stops the two values from feeding back into each other.
        /// </summary>
        private bool _updating;
        private readonly string[] _arborescence = new[] { "Card Emulation Sequencer", "Set Load Modulation Amplitude" };


        public CSimCl_SetLmaForCardEmulation()
        {
            // Defaults are 0 mV low and 2500 mV high, matching the field help texts.
            _lowValue = 0;
            _highValue = 2500;
            _updating = false;
        }

        /// <summary>Command Name without parameter information. Used for default naming.</summary>
        /// <value>Initial name.</value>
        [XmlIgnore]
        public override string DefaultName { get { return "Card Emulation Sequencer".Trim() + ":Set Load Modulation Amplitude"; } }
        /// <summary>Gets the in parameter.</summary>
        /// <value>The in parameter.</value>
        public override string InParameter
        {
            get {
                var inParameter = string.Empty;
                // E.g. the defaults read "Low state modulation = 0 mV, High state modulation =
                // 2500 mV".
                inParameter += string.Format("Low state modulation = {0} mV, High state modulation = {1} mV", LowValue, HighValue);
                return inParameter;
            }
        }
        /// <summary>Gets the out parameter.</summary>
        /// <value>The out parameter.</value>
        public override string OutParameter
        {
            get {
                var outParameter = string.Empty;
                // The command produces no output value, so this stays empty.
                return outParameter;
            }
        }
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }
        public int LowValue
        {
            get { return _lowValue; }
            set
            {
                // Ignored while the High field is being refreshed from here or from the High
                // setter.
                if (_updating)
                    return;
                _lowValue = value;
                // Raising Low above High pulls High up with it: with High 2500, setting Low to
                // 3000 leaves both at 3000.
                if (HighValue < value)
                {
                    _highValue = value;
                }
                if (_highValueField != null)
                {
                    // The High field's minimum follows Low, so High cannot be edited below it;
                    // UpdateValue runs under the guard flag.
                    _highValueField.MinValue = value;
                    _updating = true;
                    _highValueField.UpdateValue();
                    _updating = false;
                }
                // Notifies the user interface that the displayed parameter text changed.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        public int HighValue
        {
            get { return _highValue; }
            set
            {
                // Ignored while the Low field is being refreshed.
                if (_updating)
                    return;
                _highValue = value;
                // Lowering High below Low pulls Low down: with Low 0, setting High to -500 leaves
                // both at -500.
                if (LowValue > value)
                {
                    _lowValue = value;
                }
                if (_lowValueField != null)
                {
                    // The Low field's maximum follows High, mirroring the LowValue setter.
                    _lowValueField.MaxValue = value;
                    _updating = true;
                    _lowValueField.UpdateValue();
                    _updating = false;
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public override string ToolTipText { get { return "Select the voltage values for the load modulation amplitude signal base signal."; } }

        public override string DescriptionText
        {
            get
            {
                return "Select the voltage values for the load modulation amplitude signal base signal.\r\n" +
                       "This signal is generated on the AUX1 connector, which should be connected to the Reference PICC Antenna (PN 907-2271), " +
                       "the NFC Antenna (PN 907-2489), or the Splitter (PN 907-2471).";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The Low field's maximum starts at the current HighValue and the High field's minimum
            // at the current LowValue, so the fields start consistent; later setter calls move
            // these limits.
            _lowValueField = new NumericUpDownField("Low", "Voltage (in mV) of the low state modulation signal from -2 V to High.\r\nDefault value is 0 V", PropertyHelper<CSimCl_SetLmaForCardEmulation>.GetProperty(t => t.LowValue), FieldType.NumericUpDown, LowMin, HighValue, this, this) { Step = Step, Unit = "mV" };
            _highValueField = new NumericUpDownField("High", "Voltage (in mV) of the high state modulation signal from Low to 9 V.\r\nDefault value is 2.5 V", PropertyHelper<CSimCl_SetLmaForCardEmulation>.GetProperty(t => t.HighValue), FieldType.NumericUpDown, LowValue, HighMax, this, this) { Step = Step, Unit = "mV" };
            var fieldList = new List<PropertyField> { _lowValueField, _highValueField };
            return fieldList;
        }

        /// <summary>Determines whether the current driver contains the SIM_SetLmaForCardEmulation action</summary>
        /// <param name="coupler">The coupler.</param>
        public override bool Exists(ICoupler coupler)
        {
            // Requires a contactless coupler that reports both card emulation and an NFC antenna,
            // and that provides the contactless simulator interface.
            if (coupler == null)
                return false;
            var contactLess = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            if (contactLess == null || !contactLess.CardEmulationAvailable || !contactLess.NfcAntennaAvailable)
                return false;
            var simCl = coupler.GetProtocolInterface(EProtocolInterface.ProtocolContactLessSimulator) as IContactlessSimulator;
            return simCl != null;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The new instance has no editor fields yet, so these setters only store and clamp
            // values; assigning Low then High from a pair already satisfying Low <= High
            // reproduces it exactly.
            var cloneCmd = new CSimCl_SetLmaForCardEmulation
                {
                    Name = Name,
                    ExpectedReturnCode = ExpectedReturnCode,
                    LowValue = LowValue,
                    HighValue = HighValue
                };
            return cloneCmd;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Direct cast, so a coupler without the simulator interface ends in an exception here;
            // Exists performs the matching check.
            var simCl = (IContactlessSimulator) coupler.GetProtocolInterface(EProtocolInterface.ProtocolContactLessSimulator);
            // Sends both levels in mV as stored.
            simCl.SetLmaForCardEmulation(LowValue, HighValue);
        }
    }

    /// <summary>
    /// Selects the electromagnetic load applied to the NFC antenna during card emulation.
    /// </summary>
    [UsedImplicitly]
    public class CSimCl_SelectLoadAntennaNfc : CSimCl_CommandBase, IScriptCommand
    {
        private ELoadAntennaNfc _load;
        /// <summary>
        /// Combo field from the last GetProperties call; its description is rewritten whenever Load
        /// changes.
        /// </summary>
        private ComboBoxPropertyField _loadField;
        private readonly string[] _arborescence = new[] { "Card Emulation Sequencer", "Select Electromagnetic Load" };

        /// <summary>
        /// Initializes a new instance of the <see cref="CSimCl_SelectLoadAntennaNfc"></see> class.
        /// </summary>
        public CSimCl_SelectLoadAntennaNfc()
        {
            // Default load is 330 Ω, as the description text states; assigned through the property
            // so the change handling runs.
            Load = ELoadAntennaNfc.Load330Ohm;
        }

        [XmlIgnore]
        public ELoadAntennaNfc[] LmaLoads
        {
            get
            {
                // A new array on each call; these four loads are the combo box choices.
                return new[]
                    {
                        ELoadAntennaNfc.NonLinearLoad,
                        ELoadAntennaNfc.Load82Ohm,
                        ELoadAntennaNfc.Load330Ohm,
                        ELoadAntennaNfc.Load820Ohm
                    };
            }
        }

        /// <summary>Command Name without parameter information. Used for default naming.</summary>
        /// <value>Initial name.</value>
        [XmlIgnore]
        public override string DefaultName { get { return "Card Emulation Sequencer".Trim() + ":Select Electromagnetic Load"; } }
        /// <summary>Gets the in parameter.</summary>
        /// <value>The in parameter.</value>
        public override string InParameter
        {
            get {
                var inParameter = string.Empty;
                // Prints the enum's numeric value followed by "Ohm".
                inParameter += string.Format("Load = {0} Ohm", (int)Load);
                return inParameter;
            }
        }
        /// <summary>Gets the out parameter.</summary>
        /// <value>The out parameter.</value>
        public override string OutParameter
        {
            get {
                var outParameter = string.Empty;
                return outParameter;
            }
        }
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        /// <summary>
        /// Gets or sets the electromagnetic load.
        /// </summary>
        /// <value>
        /// The load.
        /// </value>
        public ELoadAntennaNfc Load
        {
            get { return _load; }
            set
            {
                // Assigning the same load is a no-op, so no description update or UI event is
                // raised.
                if (value == _load)
                    return;
                _load = value;
                ChangeLoadDescription();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        private void ChangeLoadDescription()
        {
            // The field exists only after GetProperties has run; before that there is no
            // description to update.
            if (_loadField == null)
                return;
            // Description combines the load's Name and Avaibility extension results on two lines.
            _loadField.Description = string.Format("Program the load {0}.\r\n{1}", Load.Name(),Load.Avaibility());
        }

        public override string ToolTipText { get { return "Select the electromagnetic load applied to Mimevia NFC Antenna."; } }
        public override string DescriptionText { get { return "Select the electromagnetic load applied to the antenna connected and driven by the Mimevia product.\r\n" +
                                                                "Possible load values are:\r\n" +
                                                                "-Nonlinear load\r\n" +
                                                                "- 82 Ω\r\n" +
                                                                "- 330 Ω (default)\r\n" +
                                                                "- 820 Ω\r\n" +
                                                                "The load values available depend on the antenna connected."; } }
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Choices map each load's Name() text to the boxed enum value; ToDictionary would
            // throw if two loads shared a name.
            _loadField = new ComboBoxPropertyField("Load", "", PropertyHelper<CSimCl_SelectLoadAntennaNfc>.GetProperty(t => t.Load), this)
                {
                    PossibleValues = LmaLoads.Select(t => t).ToDictionary(t => t.Name(), t => (object) t),
                    DefaultValue = Load
                };
            // Fills the description now, since earlier Load changes happened while the field did
            // not exist.
            ChangeLoadDescription();
            var fieldList = new List<PropertyField> { _loadField };
            return fieldList;
        }

        /// <summary>Determines whether the current driver contains the SIM_SelectLoadAntennaNfc action</summary>
        /// <param name="coupler">The coupler.</param>
        public override bool Exists(ICoupler coupler)
        {
            // Same capability check as the load modulation amplitude command: contactless coupler
            // with card emulation, NFC antenna and the simulator interface.
            if (coupler == null)
                return false;
            var contactLess = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            if (contactLess == null || !contactLess.CardEmulationAvailable || !contactLess.NfcAntennaAvailable)
                return false;
            var simCl = coupler.GetProtocolInterface(EProtocolInterface.ProtocolContactLessSimulator) as IContactlessSimulator;
            return simCl != null;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies name, expected return code and load; the new instance has no field yet, so
            // only the value is stored.
            var cloneCmd = new CSimCl_SelectLoadAntennaNfc
                {
                    Name = Name,
                    ExpectedReturnCode = ExpectedReturnCode,
                    Load = Load
                };
            return cloneCmd;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Direct cast as in the load modulation amplitude command; the selected load is then
            // sent as stored.
            var simCl = (IContactlessSimulator) coupler.GetProtocolInterface(EProtocolInterface.ProtocolContactLessSimulator);
            simCl.SelectLoadAntennaNfc(Load);
        }
    }
}
