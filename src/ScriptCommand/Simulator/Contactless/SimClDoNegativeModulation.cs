/*
 * Defines a card-emulation script command that switches the simulator's load modulation to
 * negative, or back to positive, a given number of carrier periods after the PCD command. It wraps
 * one DoNegativeModulation action created per instance. The Activated check box drives
 * IsActivated, which enables or disables the time field, while the time field edits the action's
 * Time directly. Cloning and reloading copy values into the existing action, and ExecuteNative
 * queues it into the open emulation sequence through the base class.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

using MPSDK;
using MPSDK.Protocol.Simulator;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class SimClDoNegativeModulation : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Members
        /// <summary>
        /// Created once and never replaced, so the PropertyChanged subscription and the field
        /// bindings stay valid.
        /// </summary>
        private readonly MPSDK.Protocol.Simulator.Contactless.Action.DoNegativeModulation _negativeModulation;

        /// <summary>
        /// Kept so that activation changes can enable or disable the field. It is null until
        /// GetProperties runs.
        /// </summary>
        private NumericUpDownField _timeField;
        #endregion

        #region Constructors
        public SimClDoNegativeModulation()
        {
            _negativeModulation = CScriptPlugin.Coupler != null
                                      ? new MPSDK.Protocol.Simulator.Contactless.Action.DoNegativeModulation(CScriptPlugin.Coupler)
                                      : new MPSDK.Protocol.Simulator.Contactless.Action.DoNegativeModulation();
            _negativeModulation.PropertyChanged += parameter_PropertyChanged;
        }
        #endregion

        #region Properties

        [XmlElement]
        public MPSDK.Protocol.Simulator.Contactless.Action.DoNegativeModulation NegativeModulation
        {
            get { return _negativeModulation; }
            // Time and the activation state are copied into this command's own action, so a
            // clone or reload keeps the source activation state.
            set
            {
                if (_negativeModulation != null && value != null)
                {
                    _negativeModulation.Time = value.Time;
                    IsActivated = value.IsActivated;
                }
            }
        }

        #region Parameters

        /// <summary>
        /// Not serialized itself; a reloaded state comes back through the NegativeModulation
        /// setter.
        /// </summary>
        [XmlIgnore]
        public bool IsActivated
        {
            get { return _negativeModulation.IsActivated; }
            set
            {
                // Only a real change writes the action and refreshes the enabled state of the time
                // field.
                if (value != _negativeModulation.IsActivated)
                {
                    _negativeModulation.IsActivated = value;
                    EnableTimeField();
                }
            }
        }
        #endregion

        #region Script Command

        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Do Negative Load Modulation"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (!IsActivated)
                {
                    return "Negative load modulation deactivated";
                }
                // For example, Time 200 while activated reads "Time before Tload: 200 /fc".
                return "Time before Tload: " + _negativeModulation.Time + " /fc";
            }
        }

        /// <summary>
        /// The time field takes its range and step from the action's MinValue, MaxValue and Step,
        /// and the same numbers appear in its description.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {

            //TIME BEFORE TLOAD
            _timeField = new NumericUpDownField(
              "Time before TLoad",
              string.Format(
                 "Defines the time after the last modulation of the PCD command and before TLoad.\r\nTLoad is defined in " +
                 "EMVCo as the time between the load modulation changed from positive to negative and the first modulation of the PICC response.\r\n" +
                     "Minimum = {0}/fc, Maximum = {1}/fc", _negativeModulation.MinValue, _negativeModulation.MaxValue),
              PropertyHelper<SimClDoNegativeModulation>.GetProperty(t => t.NegativeModulation.Time),
              FieldType.NumericUpDown,
              _negativeModulation.MinValue,
              _negativeModulation.MaxValue,
              this,
              _negativeModulation)
            {
                Step = _negativeModulation.Step,
                Unit = "/fc",
            };

            //ACTIVATED OR NOT
            var activatedField = new CheckBoxPropertyField(
                      "Activated",
                      "If activated, the load modulation will be switched from positive to negative.\r\nIf deactivated, the load modulation will be switched from negative to positive.",
                        PropertyHelper<SimClDoNegativeModulation>.GetProperty(t => t.IsActivated),
                        this,
                        this);

            // Called once both fields exist, so the time field starts enabled only when the
            // modulation is activated.
            EnableTimeField();
            

            return new List<PropertyField> { _timeField, activatedField };
        }

        private void EnableTimeField()
        {
            // Does nothing before GetProperties has created the field.
            if (_timeField == null)
                return;
            _timeField.Enable = IsActivated;
        }

        public override bool Exists(ICoupler coupler)
        {
            // Goes through the base check, which on a DCLB coupler also adds the DCLB suffix to
            // this instance's first Arborescence entry.
            return Exists(coupler, ESimAction.DoNegativeModulation);
        }

        public override string ToolTipText
        {
            get { return "Configure the simulator to generate or deactivate a negative load modulation."; }
        }

        public override string DescriptionText
        {
            get { return "Configure the simulator to generate or deactivate a negative load modulation.\r\nThe load modulation will be changed from positive to negative when a specified time (expressed in periods of carrier) after the PCD command is up."; }
        }

        private readonly string[] _arborescence = new[] { "Card Emulation Sequencer", "Add (Configure)", "Add Common", "Do Negative Load Modulation" };

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        #endregion

        #endregion

        #region Interface Implementation

        #region IScriptCommand

        public override IScriptCommand CloneWithSameArgs()
        {
            // The same action object is passed in, but the setter copies Time and IsActivated into
            // the clone's own action, so the clone shares no state with this command.
            var clone = new SimClDoNegativeModulation { NegativeModulation = NegativeModulation };

            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A false return means no emulation sequence is open, and it marks the result failed.
            if(!ExecuteNative(_negativeModulation, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
        #endregion
        #endregion
    }
}
