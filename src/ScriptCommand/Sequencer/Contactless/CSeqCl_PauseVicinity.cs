using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    /// <summary>
    ///  Ergonomic class for the action Pause Type Vicinity for ContactLess sequencer
    /// (Add (Configure) -> Add Type Vicinity -> Pause Type Vicinity)
    /// </summary>
    public class CSeqCl_PauseVicinity : CSeqCl_CommandBase, IScriptSequence
    {
        readonly CClPauseVicinity _PauseVicinity;
        readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Type Vicinity", "Pause Type Vicinity" };

        /// <summary>Initializes a new instance of the <see cref="CSeqCl_PauseVicinity" /> class.</summary>
        public CSeqCl_PauseVicinity()
        {
            // Binds to the connected coupler when one exists, otherwise an unbound parameter is
            // used.
            if (CScriptPlugin.Coupler != null)
            {
                _PauseVicinity = new CClPauseVicinity(CScriptPlugin.Coupler);
            }
            else
            {
                _PauseVicinity = new CClPauseVicinity();
            }

            _PauseVicinity.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>Gets or sets the PauseVicinity value.</summary>
        /// <value>
        /// The pause PauseVicinity duration.
        /// </value>
        [XmlElement]
        public CClPauseVicinity PauseVicinity
        {
            get
            {
                return _PauseVicinity;
            }

            set
            {
                // Only the value is copied into the readonly instance; a null value is ignored.
                if (_PauseVicinity != null && value != null)
                {
                    _PauseVicinity.ParameterValue = value.ParameterValue;
                }
            }
        }

        /// <summary>Gets the default name.</summary>
        /// <value>
        /// The name of the default.
        /// </value>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Pause Type Vicinity"; }
        }

        /// <summary> Gets the in parameter.</summary>
        /// <value>
        /// The in parameter.
        /// </value>        
        [XmlIgnore]
        public override string InParameter
        {
            get { return "Pause: " + _PauseVicinity.ParameterValue + " ns"; }
        }

        /// <summary>Gets the properties.</summary>
        /// <returns>
        /// List of PropertyField items containing
        /// the properties of the CLPauseVicinity command.
        /// </returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor limits the pause to 100 to 9440 ns, a wider range than type A.
            var pauseDuration = new NumericUpDownField("Pause Duration", "Pause duration in ns.", PropertyHelper<CSeqCl_PauseVicinity>.GetProperty<int>(t => t.PauseVicinity.ParameterValue), FieldType.NumericUpDown, 100, 9440, this, PauseVicinity)
            {
                Unit = "ns"
            };

            return new List<PropertyField>
            {
                pauseDuration
            };
        }

        /// <summary>Determines whether the pause vicinity action exists within the specified coupler.</summary>
        /// <param name="coupler">The coupler.</param>
        /// <returns>True if can add pause vicinity action, false otherwise</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.PauseVic);
        }

        /// <summary>Gets the tool tip for the command.</summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get { return "Pause Type Vicinity"; }
        }

        /// <summary>Gets the description for the specified command.</summary>
        /// <value>The description.</value>
        public override string DescriptionText
        {
            get { return "Use this command to modify the pause duration (type vicinity) ."; }
        }

        /// <summary>Gets the arborescence.</summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>Clones with same args.</summary>
        /// <returns>The same command with same parameters.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The setter copies the value, so the clone does not share the parameter object.
            var pause = new CSeqCl_PauseVicinity
            {
                PauseVicinity = PauseVicinity
            };

            return pause;
        }

        /// <summary>Executes native command.</summary>
        /// <param name="coupler">The current coupler to perform the command with.</param>
        /// <param name="args">The scenario arguments.</param>
        /// <param name="parent">The scenario engine.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(_PauseVicinity, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
