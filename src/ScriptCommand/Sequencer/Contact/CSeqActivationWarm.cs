/*
 * Sequencer command for an ISO 7816 warm activation, holding two integer parameters, Te and
 * NbAdditionalClockCycle, in a lazily built CActivationWarm. The editor reads and writes them
 * through the Te and NbAdditionalClockCycle properties, which forward to the action object and
 * raise a user-interface change notification. GetProperties binds two numeric fields to those
 * properties, with limits taken from the action. Cloning copies the whole action object, and
 * execution runs the base step before sending the action through ExecuteNativeCommand.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqActivationWarm : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Activation)", "ISO7816 Warm Activation" };
        #region "Properties"

        private CActivationWarm _activationWarm;

        /// <summary>
        /// Created on first read with the plugin's coupler when one is set, and subscribed so its
        /// property changes reach the base handler. The setter copies Te and NbAdditionalClockCycle
        /// into the existing object instead of replacing it, and ignores the value if that object
        /// does not exist yet.
        /// </summary>
        [XmlElement] public CActivationWarm ActivationWarm
        {
            get
            {
                if (_activationWarm == null)
                {
                    _activationWarm = CScriptPlugin.Coupler != null ? new CActivationWarm(CScriptPlugin.Coupler) : new CActivationWarm();
                    _activationWarm.PropertyChanged += parameter_PropertyChanged;
                }
                return _activationWarm;
            }
            set
            {
                if (_activationWarm != null && value != null)
                {
                    _activationWarm.Te = value.Te;
                    _activationWarm.NbAdditionalClockCycle = value.NbAdditionalClockCycle;
                }
            }
        }

        /// <summary>
        /// Bound to the te field in GetProperties; each edit is stored in the action and refreshes
        /// the displayed description.
        /// </summary>
        public int Te
        {
            get { return ActivationWarm != null ? ActivationWarm.Te : 0; }
            set
            {
                if (ActivationWarm != null)
                {
                    ActivationWarm.Te = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        public int NbAdditionalClockCycle
        {
            get { return ActivationWarm != null ? ActivationWarm.NbAdditionalClockCycle : 0; }
            set
            {
                if (ActivationWarm != null)
                {
                    // The ActivationWarm check above has already created the backing object, so
                    // the field can be written directly.
                    _activationWarm.NbAdditionalClockCycle = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        #endregion
        #region "Overrides"


        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        ISO7816 Warm Activation"; }
        }
        [XmlIgnore]
        public override string InParameter
        {
            // Te 400 with 10 additional cycles, for example, gives "Activation Warm: 400
            // Additional: 10".
            get { return "Activation Warm: " + ActivationWarm.Te + " Additional: " + ActivationWarm.NbAdditionalClockCycle; }
        }
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Both fields take their ranges from the action's TeMin/TeMax and
            // NbAdditionalClockCycleMin/Max and show values in clock cycles.
            var property1 =
                    new NumericUpDownField("te",
                                           "defines the time between reset low and reset high (time te in ISO 7816-3, §6.3.3).",
                                           PropertyHelper<CSeqActivationWarm>.GetProperty(t => t.Te),
                                           FieldType.NumericUpDown,
                                           ActivationWarm.TeMin,
                                           ActivationWarm.TeMax,
                                           this)
                    {
                        Unit = CMeasureUnitValues.ClockCycles
                    };

            var property2 =
                  new NumericUpDownField("Additional Time",
                                         "Additional Time",
                                         PropertyHelper<CSeqActivationWarm>.GetProperty(t => t.NbAdditionalClockCycle),
                                         FieldType.NumericUpDown,
                                         ActivationWarm.NbAdditionalClockCycleMin,
                                         ActivationWarm.NbAdditionalClockCycleMax,
                                         this)
                  {
                      Unit = CMeasureUnitValues.ClockCycles
                  };

            return new List<PropertyField>
                   {
                       property1,
                       property2
                   };
        }
        public override bool Exists(ICoupler coupler)
        {
            // Passes the General action kind to the base Exists overload.
            return Exists(coupler, ESeqAction.General);
        }

        public override string ToolTipText
        {
            get { return "Warm ISO Activation"; }
        }

        public override string DescriptionText { get { return "Defines the Activation sequence (Warm reset)"; } }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSeqActivationWarm();
            // Copy fills the clone's freshly built action with this command's values.
            clone.ActivationWarm.Copy(ActivationWarm);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Reading ActivationWarm here guarantees an action object exists even if no parameter
            // was ever set.
            if (!ExecuteNativeCommand(ActivationWarm, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
        #endregion
    }
}
