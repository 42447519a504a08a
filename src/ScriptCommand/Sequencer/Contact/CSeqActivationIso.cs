/*
 * Adds an ISO I/O activation action to the open sequence, holding its timing in a CActivationIso
 * parameter object. The object is created on first access, using CScriptPlugin.Coupler when one is
 * set, and its PropertyChanged is wired to parameter_PropertyChanged. The flat Tb and
 * NbAdditionalClockCycle properties wrap its fields, so the numeric UI fields can bind to them and
 * raise the description event. Execution hands the parameter object to ExecuteNativeCommand and
 * marks the result failed if that returns false.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Interfaces;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqActivationIso : CSeqCommandBase, IScriptSequence
    {
        private readonly string[] _arborescence = { "Sequencer", "Add (Activation)", "ISO7816 IO Activation" };
        /// <summary>
        /// Created lazily by the ActivationIso getter. Code that reads this field directly can see
        /// null, whereas the property always returns an object.
        /// </summary>
        private CActivationIso _activationIso;

        #region Properties

        [XmlElement]
        public CActivationIso ActivationIso
        {
            get
            {
                if (_activationIso == null)
                {
                    // The coupler-aware constructor is used when CScriptPlugin.Coupler is set at
                    // the moment of first access; otherwise the parameterless one is used.
                    _activationIso = CScriptPlugin.Coupler != null ? new CActivationIso(CScriptPlugin.Coupler) : new CActivationIso();
                    _activationIso.PropertyChanged += parameter_PropertyChanged;
                }
                return _activationIso;
            }
            set
            {
                if (_activationIso == null || value == null)
                    return;
                // Copies the two values into the existing object instead of replacing it, so the
                // PropertyChanged subscription made at creation stays attached.
                _activationIso.Tb = value.Tb;
                _activationIso.NbAdditionalClockCycle = value.NbAdditionalClockCycle;
            }
        }

        public int Tb
        {
            get
            {
                return ActivationIso != null ? ActivationIso.Tb : 0;
            }
            set
            {
                if (ActivationIso == null)
                    return;

                ActivationIso.Tb = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        public int NbAdditionalClockCycle
        {
            get
            {
                return ActivationIso == null ? 0 : ActivationIso.NbAdditionalClockCycle;
            }
            set
            {
                if (ActivationIso == null)
                    return;

                ActivationIso.NbAdditionalClockCycle = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        ISO7816 IO Activation";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Example: Tb 500 with 10 additional cycles reads "Activation Iso: 500 Additional:
                // 10". Reading ActivationIso here creates the object if it does not exist yet.
                return "Activation Iso: " + ActivationIso.Tb + " Additional: " + ActivationIso.NbAdditionalClockCycle;
            }
        }

        #endregion
        #region IScriptCommandBase Members

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The minimum and maximum come from the parameter object itself, so the spin-box
            // limits follow whatever this CActivationIso instance reports.
            NumericUpDownField tb = new NumericUpDownField("tb", "Defines the time between clock activation and reset high (time tb in ISO 7816-3, §6.2.2).", PropertyHelper<CSeqActivationIso>.GetProperty(t => t.Tb), FieldType.NumericUpDown, ActivationIso.TbMin, ActivationIso.TbMax, this)
            {
                Unit = CMeasureUnitValues.ClockCycles
            };
            NumericUpDownField additionalNumericUpDown = new NumericUpDownField("Additional Time", "Additional Time", PropertyHelper<CSeqActivationIso>.GetProperty(t => t.NbAdditionalClockCycle), FieldType.NumericUpDown, ActivationIso.NbAdditionalClockCycleMin, ActivationIso.NbAdditionalClockCycleMax, this)
            {
                Unit = CMeasureUnitValues.ClockCycles
            };
            return new List<PropertyField> { tb, additionalNumericUpDown };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Supported only if the coupler offers the ActivationIso sequence action, as checked
            // by the base helper.
            return Exists(coupler, ESeqAction.ActivationIso);
        }

        public override string ToolTipText
        {
            get
            {
                return "ISO IO Activation";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Defines the Activation sequence without tampering with Vcc";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        #endregion

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSeqActivationIso();
            // The clone's getter builds its own parameter object and Copy fills it from this one,
            // so the two commands never share a single object.
            clone.ActivationIso.Copy(ActivationIso);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return marks the command failed rather than throwing.
            if (!ExecuteNativeCommand(ActivationIso, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
