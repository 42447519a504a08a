using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    /// <summary>
    /// Ergonomic class for the action Power Off for ContactLess sequencer
    /// (Add (Action) -> Add Common-> Power Off)
    /// </summary>
    public class CSeqCl_PowerOff : CSeqCl_CommandBase, IScriptSequence
    {
        readonly CClRfField _rfField;
        readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Action)", "Add Common", "Power Off" };

        /// <summary>Initializes a new instance of the <see cref="CSeqCl_PowerOff" /> class.</summary>
        public CSeqCl_PowerOff()
        {
            // The value is set to the parameter's minimum in both branches, which makes this
            // command a power off.
            if (CScriptPlugin.Coupler != null)
            {
                _rfField = new CClRfField(CScriptPlugin.Coupler);
                _rfField.ParameterValue = _rfField.Mini;
            }
            else
            {
                _rfField = new CClRfField();
                _rfField.ParameterValue = _rfField.Mini;
            }

            _rfField.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>Gets or sets the RF field.</summary>
        /// <value>The field of the radio frequency.</value>
        [XmlElement]
        public CClRfField RfField
        {
            get
            {
                return _rfField;
            }

            set
            {
                // Only the value is copied; a null value is ignored.
                if (_rfField != null && value != null)
                {
                    _rfField.ParameterValue = value.ParameterValue;
                }
            }
        }

        /// <summary>Gets the default name.</summary>
        /// <value>The name of the default.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Power Off"; }
        }

        /// <summary>Gets the in parameter.</summary>
        /// <value>The in parameter.</value>
        [XmlIgnore]
        public override string InParameter
        {
            get { return "Power Off"; }
        }

        /// <summary>Determines whether specified property for the contactless sequencer exists.</summary>
        /// <param name="coupler">The coupler.</param>
        /// <returns>True if sequencer action can be added, false otherwise</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.RfField);
        }

        /// <summary>Gets the tool tip for the specified command.</summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get { return "Power Off"; }
        }

        /// <summary>Gets the description for the specified command.</summary>
        /// <value>The description.</value>
        public override string DescriptionText
        {
            get { return "Set field strength to 0"; }
        }

        /// <summary>Gets the arborescence.</summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>Gets the index of the image.</summary>
        /// <value>The index of the image.</value>
        [XmlIgnore]
        public override int ImageIndex
        {
            get { return (int)EScriptTreeImageIndex.PowerOff; }
        }

        /// <summary>Clones with same args.</summary>
        /// <returns>The same command with same parameters.</returns>
        /// <overloadsummary>Clones with same arguments</overloadsummary>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The constructor sets the minimum first, then Copy overwrites it with this command's
            // parameter.
            var rf = new CSeqCl_PowerOff();
            rf.RfField.Copy(RfField);
            return rf;
        }

        /// <summary>Executes native command.</summary>
        /// <param name="coupler">The current coupler to perform the command with.</param>
        /// <param name="args">The scenario arguments.</param>
        /// <param name="parent">The scenario engine.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A rejected native command marks the result as failed instead of throwing.
            if (!ExecuteNativeCommand(_rfField, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
