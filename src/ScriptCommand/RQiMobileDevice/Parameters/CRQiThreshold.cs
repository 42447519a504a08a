/*
 * Stores a field-detection threshold and a maximum analog ping duration as a script command,
 * offers them as editor fields, and writes both to the coupler's RQiMobileDevice interface when
 * run. The setters raise OnUserInterfaceDescriptionChanged only on a real change, so the summary
 * from InParameter is refreshed. ExecuteNative multiplies the millisecond duration by 1000 and
 * sends the result as an unsigned 16-bit value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using System;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
    public class CRQiThreshold : CAbstractCommand
    {
        #region Private Constants

		#endregion

		#region Private enums

		#endregion

        #region Private Properties

        /// <summary>
        /// Category path returned by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "Qi", "Power Receiver Emulation", "Initial Parameters", "Field Threshold" };

        /// <summary>
        /// This value is in millivolts, as labelled in the editor and the summary.
        /// </summary>
        private int _threshold = 2500;
        /// <summary>
        /// The default limit of 1.0 ms reaches the device as 1000.
        /// </summary>
        private double _maxAnalogPing = 1.0;

	    #endregion
	
		#region Public Properties
        [XmlElement]
        public int Threshold
        {
            get { return _threshold; }
            set
              {
                  if (_threshold != value)
                  {
                      _threshold = value;
                      OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                  }
              }
        }

        [XmlElement]
        public double MaxAnalogPing
        {
            get { return _maxAnalogPing; }
            set
            {
                if (_maxAnalogPing != value)
                {
                    _maxAnalogPing = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi Power Receiver Emulation:Field Threshold"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // The threshold uses N0, which adds thousands separators and drops decimals, so 2500
            // becomes 2,500. The ping duration uses G, so 1.0 prints as 1 and 0.25 as 0.25.
            get { return _threshold.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Millivolt + " (" + _maxAnalogPing.ToString("G", CultureInfo.InvariantCulture) + CMeasureUnitValues.Millisecond + ")"; }
        }
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }
	    #endregion

		#region Constructors

        #endregion

        #region Private Methods

        #endregion

		#region Public Methods

        public override IEnumerable<LanraRa.ScriptCommand.PropertyParameters.PropertyField> GetProperties()
        {
            // The editor accepts any non-negative int for the threshold but limits the ping
            // duration to 0.1..10 ms. That keeps the value ExecuteNative sends between 100 and
            // 10000.
            var list = new List<PropertyField>()
            {
                new NumericUpDownField("Field Threshold", 
                                        "Select the field detection threshold on secondary Vcoil (usually set to Vr/4)", 
                                        PropertyHelper<CRQiThreshold>.GetProperty(t => t.Threshold), 
                                        FieldType.NumericUpDown, 
                                        0, int.MaxValue, this) { Unit = CMeasureUnitValues.Millivolt },

                new DoubleNumericUpDownField("Max Analog Ping Duration", 
                                             "Maximum duration of an analog ping. If a ping is longer than this threshold, it will be detected as a digital ping", 
                                             PropertyHelper<CRQiThreshold>.GetProperty(t => t.MaxAnalogPing), 
                                             FieldType.DoubleNumericUpDown, 
                                             0.1, 10, 3, this) { Unit = CMeasureUnitValues.Millisecond }
             };

            return list;

        }

        /// <summary>
        /// Check if the command is able to run on the desired device
        /// </summary>
        /// <param name="coupler">Coupler (CPU Board + DTS) on which the command will apply</param>
        /// <returns>False if the command should not run on given board</returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler, or one without an IRQiMobileDevice interface, means the command
            // cannot run.
            if (coupler == null)
                return false;

            var rqiGenericDriver = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQiMobileDevice) as MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice;

            return rqiGenericDriver != null;
        }


        public override string ToolTipText
        {
            get { return "Field detection threshold"; }
        }

        public override string DescriptionText
        {
            get { return "Select the field detection threshold on secondary Vcoil (usually set to Vr/4).\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Values are set through the public setters, so the clone raises its change event for
            // any value that differs from the defaults.
            var clone = new CRQiThreshold
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                Threshold = _threshold,
                MaxAnalogPing = _maxAnalogPing
            };


            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The direct cast assumes the interface exists; Exists checks the same condition.
            var ssn = (MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQiMobileDevice);
            ssn.FieldThreshold = _threshold;
            // Convert.ToUInt16 rounds to the nearest integer and throws OverflowException for
            // results outside 0..65535. For example, 1.0 ms sends 1000 and 2.5 ms sends 2500, but
            // a duration above about 65.5 ms loaded from XML would throw here.
            ssn.MaxAnalogPingDuration = Convert.ToUInt16(_maxAnalogPing * 1000);

        }

        #endregion

    }
}
