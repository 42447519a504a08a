/*
 * Adds a Type B configuration step that sets the extra guard time before the End of Frame,
 * measured in carrier clock periods. The value is held in a wrapped CClExtraGuardTimeEof action
 * and edited through a numeric field from 0 to 16000 in steps of 16. ExecuteNative sends the
 * action to the coupler and marks the result failed when the send reports failure.
 */
using System.Collections.Generic;

using MPSDK.Protocol.Simulator.Contactless.Action;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_ExtraGuardTimeEof : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        private readonly string[] _arborescence = new string[] { "Card Emulation Sequencer", "Add (Configure)", "Add Type B", "Extra Guard Time (EOF)" };

        /// <summary>
        /// Readonly, so the Delay setter copies Time into this instance, which keeps the
        /// PropertyChanged subscription made in the constructor.
        /// </summary>
        private readonly CClExtraGuardTimeEof _delay;

        public CSimCl_ExtraGuardTimeEof()
        {
            // Binds the action to the plugin's coupler when one is set, otherwise builds it
            // unbound.
            if (CScriptPlugin.Coupler != null)
            {
                _delay = new CClExtraGuardTimeEof(CScriptPlugin.Coupler);
            }
            else
            {
                _delay = new CClExtraGuardTimeEof();
            }
            
            _delay.PropertyChanged += parameter_PropertyChanged;
        }

        [System.Xml.Serialization.XmlElement]
        public CClExtraGuardTimeEof Delay
        {
            get { return _delay; }
            // Only Time is copied, and a null value is ignored.
            set
            {
                if (_delay != null && value != null)
                {
                    _delay.Time = value.Time;
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Extra Guard Time (EOF)"; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            // For example, a Time of 32 gives "Duration: 32 clk".
            get { return "Duration: " + _delay.Time + " clk"; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The step of 16 keeps the spinner on multiples of 16 periods, as the description
            // requires. The field writes Time on the Delay object.
            var property = new NumericUpDownField("Value of EGT", "Defines the duration of the EGT expressed in periods of the carrier. It must be a multiple of 16 periods.",
                                                  PropertyHelper<CSimCl_ExtraGuardTimeEof>.GetProperty(t => t.Delay.Time),
                                                  FieldType.NumericUpDown, 0, 16000, this, Delay)
            {
                Unit = "clock cycles",
                Step = 16
            };

            var properties = new List<PropertyField> { property };

            return properties;
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            return Exists(coupler, MPSDK.Protocol.Simulator.ESimAction.Nat_Sim_ExtraGuardTimeEof);
        }

        public override string ToolTipText
        {
            get { return "Extra Guard Time (EOF)"; }
        }

        public override string DescriptionText
        {
            get { return "Type B only - Defines the time between the end of the stop bit of the last character and the End of Frame."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The Delay setter copies Time into the clone's own action, so the two commands do not
            // share one action object.
            var command = new CSimCl_ExtraGuardTimeEof { Delay = Delay };

            return command;
        }

        /// <summary>
        /// Runs the base step, then sends the delay action, and marks the result failed when the
        /// send reports failure.
        /// </summary>
        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            if (!ExecuteNative(_delay, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
