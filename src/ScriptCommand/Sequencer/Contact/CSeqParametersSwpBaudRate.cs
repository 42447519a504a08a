/*
 * Sequencer command that sets the SWP baud rate. It wraps one CParametersSwpBaudRate, created
 * lazily on first read and bound to CScriptPlugin.Coupler when one exists. Assignments copy the
 * minimum, maximum and value into that same instance instead of replacing it, so its
 * property-changed subscription is kept. GetProperties exposes the value as a numeric field
 * bounded by the object's minimum and maximum, and ExecuteNative passes the object to the
 * inherited execution path.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    /// <summary>
    ///   Swp Baud Rate command
    /// </summary>
    [Serializable]
    public class CSeqParametersSwpBaudRate : CSeqCommandBase
    {
        #region Fields

        private readonly string[] _arborescence = new[]
                                                  {
                                                      "Sequencer",
                                                      "Add (Parameter)",
                                                      "SWP Baud Rate",
                                                  };

        #endregion

        public CSeqParametersSwpBaudRate()
        {
        }
        
        /// <summary>
        /// Normally reached through SwpbaudRate, which creates it on demand; direct reads may see
        /// null.
        /// </summary>
        private CParametersSwpBaudRate _parametersSwpBaudRate;

        [XmlElement]
        public CParametersSwpBaudRate SwpbaudRate
        {
            get
            {
                if (_parametersSwpBaudRate == null)
                {
                    // With a coupler, the parameter object is built from it; otherwise the
                    // parameterless constructor is used.
                    _parametersSwpBaudRate = ((CScriptPlugin.Coupler) != null)
                                                 ? new CParametersSwpBaudRate(((CScriptPlugin.Coupler)))
                                                 : new CParametersSwpBaudRate();
                    _parametersSwpBaudRate.PropertyChanged += parameter_PropertyChanged;
                }
                return _parametersSwpBaudRate;
            }
            set
            {
                if (_parametersSwpBaudRate == null)
                {
                    // The setter creates its instance without a coupler, unlike the getter.
                    _parametersSwpBaudRate = new CParametersSwpBaudRate();
                    _parametersSwpBaudRate.PropertyChanged += parameter_PropertyChanged;
                }

                // A null value is ignored, and the current settings stay in place.
                if (_parametersSwpBaudRate != null && value != null)
                {
                    _parametersSwpBaudRate.BaudRateMin = value.BaudRateMin;
                    _parametersSwpBaudRate.BauRateMax = value.BauRateMax;
                    _parametersSwpBaudRate.BaudRateValue = value.BaudRateValue;
                }  
            }
        }

        #region Overrides

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        SWP Baud Rate"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // The value is appended in its ToString form, for example "SWP Baud rate: " followed
            // by the current BaudRateValue.
            get { return "SWP Baud rate: "+SwpbaudRate.BaudRateValue; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field's bounds are read from the parameter object's BaudRateMin and BauRateMax
            // at the moment the field is built.
            var boudRateField = new NumericUpDownField("Baud Rate", "Select Swp baudrate in bits per second.",
                                          PropertyHelper<CSeqParametersSwpBaudRate>.GetProperty(
                                              t => t.SwpbaudRate.BaudRateValue), FieldType.NumericUpDown,
                                          SwpbaudRate.BaudRateMin, SwpbaudRate.BauRateMax, this, SwpbaudRate)
            {Unit = CMeasureUnitValues.Bauds};
            return new List<PropertyField>()
            {
                boudRateField
            };
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            CSeqParametersSwpBaudRate seqSwpParameters = new CSeqParametersSwpBaudRate();
            // The new command's getter creates its own parameter object first, then Copy fills it
            // from this one.
            seqSwpParameters.SwpbaudRate.Copy(SwpbaudRate);
            return seqSwpParameters;
        }

        /// <summary>
        ///   Checks if core supports the sequence
        /// </summary>
        /// <param name="coupler">Coupler interface</param>
        /// <returns>true if sequence is recognized</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.PARAMETER_SWP_BAUDRATE);
        }

        public override string ToolTipText
        {
            get { return "Set SWP baudrate"; }
        }

        /// <example>Select Swp baudrate in bits per second.</example>
        public override string DescriptionText
        {
            get { return "Select Swp baudrate in bits per second."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        #region Methods

        public override void ExecuteNative(
            ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Reading SwpbaudRate makes sure the object exists before execution; a false return
            // marks the result as failed.
            if (!ExecuteNativeCommand(SwpbaudRate, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
