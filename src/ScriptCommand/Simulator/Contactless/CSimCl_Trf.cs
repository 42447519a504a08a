/*
 * Presents the Type B fs-on to fs-off time as a script command around one CClTrf, with Time
 * measured in carrier periods. As in the other Type B timing commands, the action is bound to the
 * plugin's coupler when present, and its changes are forwarded to the base handler. The editor
 * field has a fixed range and step. ExecuteNative sends the action after the base step and marks
 * Result.Failed on a false return.
 */
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Simulator.Contactless.Action;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_Trf : CSimCl_CommandBase, IScriptSimulator
    {
        private readonly CClTrf m_delay;
        private readonly string[] m_arborescence = new[] { "Card Emulation Sequencer", "Add (Configure)", "Add Type B", "TRF" };

        public CSimCl_Trf()
        {
            if (CScriptPlugin.Coupler != null)
                m_delay = new CClTrf(CScriptPlugin.Coupler);
            else
                m_delay = new CClTrf();

            m_delay.PropertyChanged += parameter_PropertyChanged;
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public CClTrf Delay
        {
            get { return m_delay; }
            set
            {
                // Only Time is transferred into the owned action, which keeps the instance and its
                // event hookup intact when the XML is loaded. Null on either side changes nothing.
                if (m_delay != null && value != null) m_delay.Time = value.Time;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName => NAME_TAB + "TRF";

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter => $"Value: {m_delay.Time} clk";

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Unlike TR0 and TR1, the range 0 to 1920 and the step 16 are fixed here. Since 1920
            // is 120 × 16, stepping from 0 visits only multiples of 16 and ends exactly on the
            // maximum.
            NumericUpDownField delay = new NumericUpDownField("Value of TRf",
                "Defines the time TR1 expressed in periods of the carrier. It must be a multiple of 16 periods.",
                PropertyHelper<CSimCl_Trf>.GetProperty(t => t.Delay.Time), FieldType.NumericUpDown, 0, 1920, this, Delay)
                {
                    Step = 16,
                    Unit = "clock cycles"
                };

            return new List<PropertyField> { delay };
        }

        /// <summary>
        /// Availability is tied to the TypeB_Tfs simulator action, which matches the fs-on to
        /// fs-off time named in the tooltip.
        /// </summary>
        public override bool Exists(ICoupler coupler) => Exists(coupler, MPSDK.Protocol.Simulator.ESimAction.TypeB_Tfs);
        public override string ToolTipText => "Time fs to fs off";

        public override string DescriptionText =>
            "Type B only - Defines the time fs on to fs off expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public override string[] Arborescence => m_arborescence;

        public override IScriptCommand CloneWithSameArgs()
        {
            // Assigning Delay sends this command's action through the clone's setter, which copies
            // only Time into the clone's separate instance.
            return new CSimCl_Trf()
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
