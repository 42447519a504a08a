using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless.Action;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    /// <summary>
    /// Regarding type B, defines the duration of the EOF expressed in periods of the carrier. It must be a multiple of 16 periods.
    /// </summary>
    
    public class CSimCl_EOFDuration : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        /// <summary>
        /// Holds the EOF time in carrier periods, shown in the command as "clk".
        /// </summary>
        readonly CClEOFDuration m_delay;
        private readonly string[] m_arborescence = { "Card Emulation Sequencer", "Add (Configure)", "Add Type B", "EOF Duration" };

        public CSimCl_EOFDuration()
        {
            m_delay = (CScriptPlugin.Coupler != null)
                    ? new CClEOFDuration(CScriptPlugin.Coupler)
                    : new CClEOFDuration();

            m_delay.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>
        /// Gets or sets the delay
        /// </summary>
        [XmlElement]
        public CClEOFDuration Delay 
        {
            get { return m_delay; }
            
            set 
            {
                if ((m_delay != null) && (value != null))
                {
                    m_delay.Time = value.Time;
                }
            }
        }

        #region Interface implementation IScriptCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "EOF Duration"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "Value: " + m_delay.Time + " clk"; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The range is 0–16000 clock cycles. Nothing here enforces the multiple of 16 stated
            // in the help text, so 20 is accepted as it is.
            NumericUpDownField delay = new NumericUpDownField(
                "Value of EOF",
                "Defines the duration of the EOF expressed in periods of the carrier. It must be a multiple of 16 periods.",
                PropertyHelper<CSimCl_EOFDuration>.GetProperty(t => t.Delay.Time),
                FieldType.NumericUpDown,
                0,
                16000,
                this, 
                Delay);

            delay.Unit = "clock cycles";

            return new List<PropertyField>() { delay};
        }

        /// <summary>
        /// Return if this script command is available for this coupler
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            // Availability depends only on the protocol-action capability. No check on coupler
            // type is made here.
            return Exists(coupler, ESimAction.AddProtocolAction);
        }

        /// <summary>
        /// Return the tool tip text
        /// </summary>
        [XmlIgnore]
        public override string ToolTipText
        {
            get { return "EOF Duration"; }
        }

        /// <summary>
        /// Return the description text of the IScriptCommand
        /// </summary>
        [XmlIgnore]
        public override string DescriptionText
        {
            get { return "Regarding type B, defines the duration of the EOF expressed in periods of the carrier. It must be a multiple of 16 periods."; }
        }

        /// <summary>
        /// Return the TreeView hierarchy of the IScriptCommand
        /// ex : {"ParentName", "MyName"}
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [XmlIgnore]
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Return a clone of this script command, this clone must have the same parameters
        /// but it must be declared into the Sequencer
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            CSimCl_EOFDuration val = new CSimCl_EOFDuration();
            // Copies only Time into the clone's own object; the reference is not shared.
            val.Delay = this.Delay;
            return val;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="coupler">The coupler (never null)</param>
        /// <param name="args">The arguments (can be null)</param>
        /// <param name="parent">The script executor</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            if (!ExecuteNative(m_delay, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
