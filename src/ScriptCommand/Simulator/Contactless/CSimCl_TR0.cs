/*
 * Exposes the Type B TR0 timing of the contactless simulator as a script command holding one
 * CClTR0, whose Time is counted in carrier clock periods. The constructor binds the action to the
 * plugin's coupler when one is present and relays its change notifications. The editor shows one
 * numeric field whose minimum, maximum and step are read from the action. ExecuteNative sends the
 * action after the base step and sets Result.Failed when sending returns false.
 */
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Simulator.Contactless.Action;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_TR0 : CSimCl_CommandBase, IScriptSimulator
    {
        private readonly CClTR0 m_delay;
        private readonly string[] m_arborescence = new[] { "Card Emulation Sequencer", "Add (Configure)", "Add Type B", "TR0" };

        public CSimCl_TR0()
        {
            if (CScriptPlugin.Coupler != null)
                m_delay = new CClTR0(CScriptPlugin.Coupler);
            else
                m_delay = new CClTR0();

            m_delay.PropertyChanged += parameter_PropertyChanged;
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public CClTR0 Delay
        {
            get { return m_delay; }
            set
            {
                // Only Time is copied into the existing action, so the instance and its event
                // subscription survive XML deserialization. A null on either side is ignored.
                if (m_delay != null && value != null) m_delay.Time = value.Time;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName => NAME_TAB + "TR0";

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter => $"Value: {m_delay.Time} clk";

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Minimum, maximum and step all come from m_delay, so the field's limits follow what
            // the action reports for the current coupler.
            NumericUpDownField delay = new NumericUpDownField("Value of TR0",
                "Defines the time TR0 expressed in periods of the carrier.",
                PropertyHelper<CSimCl_TR0>.GetProperty(t => t.Delay.Time), FieldType.NumericUpDown,
                m_delay.MinValue, m_delay.MaxValue, this, Delay)
                {
                    Step = m_delay.Step,
                    Unit = "clock cycles"
                };

            return new List<PropertyField> { delay };
        }

        public override bool Exists(ICoupler coupler) => Exists(coupler, MPSDK.Protocol.Simulator.ESimAction.TypeB_TR0);

        public override string ToolTipText => "TR0";

        public override string DescriptionText =>
            "Type B only - Defines the time TR0 between the rising edge of the modulation coming from the PCD and the first modulation of the type B PICC answer.";

        public override string[] Arborescence => m_arborescence;

        public override IScriptCommand CloneWithSameArgs()
        {
            // Delay = Delay passes this command's action to the new command's setter, which copies
            // Time into the clone's own action. The two commands stay independent afterwards.
            return new CSimCl_TR0()
            {
                Delay = Delay,
            };
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNative(m_delay, coupler, args, parent))
                Result.Failed = true;
        }
    }
}
