/*
 * Turns the Type B TR1 timing, the time the subcarrier runs before the first phase change, into a
 * script command backed by one CClTR1. The action is built against the plugin's coupler when
 * available, and its PropertyChanged feeds the base change handler. The single numeric editor
 * field takes its bounds and step from the action. Execution runs the base step first, then sends
 * the action and records a false return as a failed result.
 */
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Simulator.Contactless.Action;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_TR1 : CSimCl_CommandBase, IScriptSimulator
    {
        private readonly CClTR1 _delay;
        private readonly string[] _arborescence = new[] {"Card Emulation Sequencer", "Add (Configure)", "Add Type B", "TR1"};

        public CSimCl_TR1()
        {
            if (CScriptPlugin.Coupler != null)
                _delay = new CClTR1(CScriptPlugin.Coupler);
            else
                _delay = new CClTR1();

            _delay.PropertyChanged += parameter_PropertyChanged;
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public CClTR1 Delay
        {
            get { return _delay; }
            set
            {
                // The setter copies Time into the instance this command already owns rather than
                // replacing it, so the constructor's subscription stays attached. A null value is
                // skipped.
                if (_delay != null && value != null) _delay.Time = value.Time;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName => NAME_TAB + "TR1";

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter => $"Value: {_delay.Time} clk";

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The bounds and increment of the up-down control are all read from _delay rather than
            // written here, so they match what the action reports.
            var delay = new NumericUpDownField("Value of TR1",
                "Defines the time TR1 expressed in periods of the carrier. It must be a multiple of 16 periods.",
                PropertyHelper<CSimCl_TR1>.GetProperty(t => t.Delay.Time), FieldType.NumericUpDown,
                _delay.MinValue, _delay.MaxValue, this, Delay)
                {
                    Step = _delay.Step,
                    Unit = "clock cycles"
                };

            return new List<PropertyField> {delay};
        }

        public override bool Exists(ICoupler coupler) => Exists(coupler, MPSDK.Protocol.Simulator.ESimAction.TypeB_TR1);
        public override string ToolTipText => "TR1";

        public override string DescriptionText =>
            "Type B only - Defines the time TR1 during which the simulator will applied the subcarrier (Fs) before the generation of the first phase change.";

        public override string[] Arborescence => _arborescence;

        public override IScriptCommand CloneWithSameArgs()
        {
            // The object initializer routes this command's Delay through the clone's setter, so
            // only Time is copied and each command keeps its own action.
            return new CSimCl_TR1()
            {
                Delay = Delay,
            };
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNative(_delay, coupler, args, parent))
                Result.Failed = true;
        }
    }
}
