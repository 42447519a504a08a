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
    /// <summary>Ergonomic class for the action Pause Type A for ContactLess sequencer (Add (Configure) -> Add Type A -> Pause Type A)</summary>
    public class CSeqCl_PauseA : CSeqCl_CommandBase, IScriptSequence
    {
        readonly CClPauseA _pauseA;
        readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Type A", "Pause Type A" };

        /// <summary>Initializes a new instance of the <see cref="CSeqCl_PauseA" /> class.</summary>
        public CSeqCl_PauseA()
        {
            // Binds to the connected coupler when one exists, otherwise an unbound parameter is
            // used.
            if (CScriptPlugin.Coupler != null)
            {
                _pauseA = new CClPauseA(CScriptPlugin.Coupler);
            }
            else
            {
                _pauseA = new CClPauseA();
            }

            _pauseA.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>Gets or sets the pause A duration.</summary>
        /// <value>
        /// The pause Duration.
        /// </value>
        [XmlElement]
        public CClPauseA PauseA
        {
            get
            {
                return _pauseA;
            }

            set
            {
                // Only the value is copied into the readonly instance; a null value is ignored.
                if (_pauseA != null && value != null)
                {
                    _pauseA.ParameterValue = value.ParameterValue;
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
            get { return "        Pause Type A"; }
        }

        /// <summary>Gets the in parameter.</summary>
        /// <value>
        /// The in parameter.
        /// </value>
        [XmlIgnore]
        public override string InParameter
        {
            get { return "Pause: " + _pauseA.ParameterValue + " ns"; }
        }

        /// <summary>Gets the properties.</summary>
        /// <returns>
        /// List of PropertyField items containing
        /// the properties of the CLPause command.
        /// </returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor limits the pause to 100 to 4500 ns.
            var pauseDuration = new NumericUpDownField("Pause Duration", "Pause duration in ns.", PropertyHelper<CSeqCl_PauseA>.GetProperty<int>(t => t.PauseA.ParameterValue), FieldType.NumericUpDown, 100, 4500, this, PauseA)
            {
                Unit = "ns"
            };

            return new List<PropertyField>
            {
                pauseDuration
            };
        }

        /// <summary>Determines whether pause A action exists within the specified coupler.</summary>
        /// <param name="coupler">The coupler.</param>
        /// <returns>True if can add pause A action, false otherwise</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.PauseA);
        }

        /// <summary>Gets the tool tip.</summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get { return "Pause Type A"; }
        }

        /// <summary>Gets the description for the specified command.</summary>
        /// <value>The description.</value>
        public override string DescriptionText
        {
            get { return "Use this command to modify the pause duration (type A) ."; }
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
            var pauseA = new CSeqCl_PauseA
            {
                PauseA = PauseA
            };

            return pauseA;
        }

        /// <summary>Executes native command.</summary>
        /// <param name="coupler">The current coupler to perform the command with.</param>
        /// <param name="args">The scenario arguments.</param>
        /// <param name="parent">The scenario engine.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(_pauseA, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
