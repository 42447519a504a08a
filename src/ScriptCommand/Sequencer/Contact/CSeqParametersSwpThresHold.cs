/*
 * Builds a sequencer script command that sets the SWP current threshold. Its
 * CParametersSwpThreshold object is created lazily on first access, so members reach it through
 * the SwpThreshold property rather than the field. The property grid binds one numeric field to
 * its ThresholdValue, and execution sends the same object to the inherited ExecuteNativeCommand.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.Resources.Culture;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using LanraRa.Interfaces;


namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqParametersSwpThresHold : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        #region Fields

        readonly string[] _arborescence = { NameSpaceResources.Sequencer,
                                            NameSpaceResources.AddParameter,
                                            NameSpaceResources.SwpThreshold };

        /// <summary>
        /// Null until SwpThreshold is first read or set; whichever path creates it also subscribes
        /// the inherited PropertyChanged handler.
        /// </summary>
        private CParametersSwpThreshold _swpThreshold;

        #endregion
        #region SubCommand
        [XmlElement]
        public CParametersSwpThreshold SwpThreshold
        {
            get
            {
                if (_swpThreshold == null)
                {
                    // Creation in the getter uses the coupler-aware constructor when a plugin
                    // coupler exists; creation in the setter below always uses the parameterless
                    // one.
                    _swpThreshold = (CScriptPlugin.Coupler != null) ? new CParametersSwpThreshold(CScriptPlugin.Coupler) : new CParametersSwpThreshold();
                    _swpThreshold.PropertyChanged += parameter_PropertyChanged;
                }
                return _swpThreshold;

            }
            // Assignment copies the max, min and value into the owned instance instead of
            // replacing it, keeping the subscription; a null value only forces creation.
            set
            {
                if (_swpThreshold == null)
                {
                    _swpThreshold = new CParametersSwpThreshold();
                    _swpThreshold.PropertyChanged += parameter_PropertyChanged;
                }
                if (_swpThreshold != null && value != null)
                {
                    _swpThreshold.ThresholdMax = value.ThresholdMax;
                    _swpThreshold.ThresholdMin = value.ThresholdMin;
                    _swpThreshold.ThresholdValue = value.ThresholdValue;
                }
            }
        }

        #endregion
        #region BaseCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        " + NameSpaceResources.SwpThreshold;
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {

                return "SWP threshold " + SwpThreshold.ThresholdValue;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Limits are ThresholdMin and ThresholdMax as they stand at this call, and the value
            // is shown in nanoamperes.
            var swp = new NumericUpDownField("Current Threshold",
                                                     "SWP current threshold for the S2 line in nA.",
                                                     PropertyHelper<CSeqParametersSwpThresHold>.GetProperty(t => t.SwpThreshold.ThresholdValue),
                                                     FieldType.NumericUpDown,
                                                     SwpThreshold.ThresholdMin,
                                                     SwpThreshold.ThresholdMax, 
                                                     this, 
                                                     SwpThreshold)
                                                {Unit = CMeasureUnitValues.NanoAmpere};
            
            return new List<PropertyField> { swp };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.C7816_SWP_THRESHOLD);
        }

        public override string ToolTipText
        {
            get
            {
                return "SWP threshold";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Defines SWPthreshold";
            }
        }


        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }


        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CSeqParametersSwpThresHold();
            // Reading command.SwpThreshold makes the new command create its own parameter object
            // before Copy fills it from this one.
            command.SwpThreshold.Copy(SwpThreshold);
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Runs the base execution, then sends the threshold object; a false return marks the
            // result as failed.
            if (!ExecuteNativeCommand(SwpThreshold, coupler, args, parent))
            { Result.Failed = true; }
        }
        #endregion
    }
}
