/*
 * Holds the power-monitoring limits of a Qi transmitter emulation on a base station and sends them
 * to the device when the command runs. The settings are stored as XML elements and edited through
 * property fields. Each setter raises a UI-description change only when the value really changes.
 * GetProperties keeps a reference to the connected-load loss field so that the automatic-selection
 * checkbox can turn it on or off. ExecuteNative casts each setting to uint and writes it to the
 * RQiBaseStation protocol interface, sending 0 for the connected-load value while automatic
 * selection is on.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;


namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
	public class QiPowerMonitoring : CAbstractCommand
	{
		/// <summary>
		/// Menu path for this command. Arborescence returns this same array instance, so callers
		/// share it rather than getting a copy.
		/// </summary>
		readonly string[] _arborescence = { "Qi", "Power Transmitter Emulation", "Initial Configuration", "Power Monitoring" };

		/// <summary>
		/// The default of 20000 is shown by its field in milliwatts, which is 20 W.
		/// </summary>
		private int _maxTransmittedPower = 20000;
		[XmlElement]
		public int MaxTransmittedPower
		{
			get { return _maxTransmittedPower; }
			set
			{
				// The equality guard keeps a no-op assignment from raising a UI change, for
				// example when a clone sets a value equal to the default.
				if( _maxTransmittedPower != value )
				{
					_maxTransmittedPower = value;
					OnUserInterfaceDescriptionChanged( EventArgs.Empty );
				}
			}
		}

		private int _overMaxTransmittedPower = 10000;
		[XmlElement]
		public int OverMaxTransmittedPower
		{
			get { return _overMaxTransmittedPower; }
			set
			{
				if( _overMaxTransmittedPower != value )
				{
					_overMaxTransmittedPower = value;
					OnUserInterfaceDescriptionChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Percentage form of the transmitted-power offset. Its field has the same label as the
		/// milliwatt offset field and differs only in its unit.
		/// </summary>
		private int _overMaxTransmittedPowerPercent = 100;
		[XmlElement]
		public int OverMaxTransmittedPowerPercent
		{
			get { return _overMaxTransmittedPowerPercent; }
			set
			{
				if( _overMaxTransmittedPowerPercent != value )
				{
					_overMaxTransmittedPowerPercent = value;
					OnUserInterfaceDescriptionChanged( EventArgs.Empty );
				}
			}
		}

		private int _fodLightCalibrationMaxPowerReported = 6000;
		[XmlElement]
		public int FodLightCalibrationMaxPowerReported
		{
			get { return _fodLightCalibrationMaxPowerReported; }
			set
			{
				if( _fodLightCalibrationMaxPowerReported != value )
				{
					_fodLightCalibrationMaxPowerReported = value;
					OnUserInterfaceDescriptionChanged( EventArgs.Empty );
				}
			}
		}

		private int _maxPowerLoss = 6000;
		[XmlElement]
		public int MaxPowerLoss
		{
			get { return _maxPowerLoss; }
			set
			{
				if( _maxPowerLoss != value )
				{
					_maxPowerLoss = value;
					OnUserInterfaceDescriptionChanged( EventArgs.Empty );
				}
			}
		}

		private int _fodLightCalibrationMaxPowerLoss = 2000;
		[XmlElement]
		public int FodLightCalibrationMaxPowerLoss
		{
			get { return _fodLightCalibrationMaxPowerLoss; }
			set
			{
				if( _fodLightCalibrationMaxPowerLoss != value )
				{
					_fodLightCalibrationMaxPowerLoss = value;
					OnUserInterfaceDescriptionChanged( EventArgs.Empty );
				}
			}
		}

        /// <summary>
        /// When this is set to true, the setter disables the manual connected-load loss field, and
        /// setting it to false enables the field again.
        /// </summary>
        private bool _autoFodLoadCalibrationMaxPowerLoss = false;
        [XmlElement]
        public bool AutoFodLoadCalibrationMaxPowerLoss
        {
            get { return _autoFodLoadCalibrationMaxPowerLoss; }
            set
            {
                if (_autoFodLoadCalibrationMaxPowerLoss != value)
                {
                    _autoFodLoadCalibrationMaxPowerLoss = value;
                    // The field exists only after GetProperties has run, so before that the setter
                    // only stores the flag.
                    if (_fodLoadCalibrationMaxPowerLossProperty != null)
                    {
                        _fodLoadCalibrationMaxPowerLossProperty.Enable = !value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Set again on each GetProperties call, so only the most recently built field follows the
        /// checkbox.
        /// </summary>
        private NumericUpDownField _fodLoadCalibrationMaxPowerLossProperty;

        /// <summary>
        /// This value is still kept and serialized while automatic selection is on, but
        /// ExecuteNative sends 0 in its place.
        /// </summary>
        private int _fodLoadCalibrationMaxPowerLoss = 6000;
        [XmlElement]
        public int FodLoadCalibrationMaxPowerLoss
        {
            get { return _fodLoadCalibrationMaxPowerLoss; }
            set
            {
                if (_fodLoadCalibrationMaxPowerLoss != value)
                {
                    _fodLoadCalibrationMaxPowerLoss = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

		private int _maxOverContractPower = 100;
		[XmlElement]
		public int MaxOverContractPower
		{
			get { return _maxOverContractPower; }
			set
			{
				if( _maxOverContractPower != value )
				{
					_maxOverContractPower = value;
					OnUserInterfaceDescriptionChanged( EventArgs.Empty );
				}
			}
		}

		[XmlIgnore]
		public override string DefaultName { get { return "Qi".Trim() + " Power Transmitter Emulation" + ":" + "Power Monitoring"; } }

		[XmlIgnore]
		public override string InParameter
		{
			get
			{
				// The command takes no input parameter and gives no output parameter.
				return string.Empty;
			}
		}

		[XmlIgnore]
		public override string OutParameter
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Every numeric field allows 0 to int.MaxValue, so the UI cannot enter negative values.
		/// The list order decides the order in which the fields are shown.
		/// </summary>
		public override IEnumerable<PropertyField> GetProperties()
		{
			var maxTransmittedPowerProperty = new NumericUpDownField("Max. Transmitted Power", "Maximum power that the PTX should deliver", PropertyHelper<QiPowerMonitoring>.GetProperty(t => t.MaxTransmittedPower), FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.MilliWatt };
			var overMaxTransmittedPowerProperty = new NumericUpDownField("Max. Transmitted Power Offset", "Maximum power offset to the contract that the PTX should deliver", PropertyHelper<QiPowerMonitoring>.GetProperty(t => t.OverMaxTransmittedPower), FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.MilliWatt };
			var overMaxTransmittedPowerPercentProperty = new NumericUpDownField("Max. Transmitted Power Offset", "Maximum power offset to the contract that the PTX should deliver", PropertyHelper<QiPowerMonitoring>.GetProperty(t => t.OverMaxTransmittedPowerPercent), FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.Percentage };
			var fodLightCalibrationMaxPowerReportedProperty = new NumericUpDownField("Max. Reported Power (FOD light load)", "Maximum power reported by RX during FOD calibration with light load", PropertyHelper<QiPowerMonitoring>.GetProperty(t => t.FodLightCalibrationMaxPowerReported), FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.MilliWatt };
			var maxPowerLossProperty = new NumericUpDownField("Max. Power Loss", "Maximum power loss between Transmitted Power and Received Power", PropertyHelper<QiPowerMonitoring>.GetProperty(t => t.MaxPowerLoss), FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.MilliWatt };
			var fodLightCalibrationMaxPowerLossProperty = new NumericUpDownField("Max. Power Loss (FOD light load)", "Maximum power loss between Transmitted Power and Received Power, during FOD calibration with light load", PropertyHelper<QiPowerMonitoring>.GetProperty(t => t.FodLightCalibrationMaxPowerLoss), FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.MilliWatt };
			// The tooltip lists the automatic thresholds, but this command only signals automatic
			// mode by sending 0 in ExecuteNative.
			var aautoFodLoadCalibrationMaxPowerLossProperty = new CheckBoxPropertyField("Automatic Max. Power Loss\n(FOD connected load) selection", "Automatic Maximum reporter power selection:\n\t350 mW if Pmax < 5 W\n\t500 mW if Pmax < 10 W\n\telse 750mW", PropertyHelper<QiPowerMonitoring>.GetProperty(t => t.AutoFodLoadCalibrationMaxPowerLoss), this);
            // Enable starts from the current flag, so a command loaded with automatic selection on
            // shows this field greyed out.
            _fodLoadCalibrationMaxPowerLossProperty = new NumericUpDownField("Max. Power Loss (FOD connected load)", "Maximum power loss between Transmitted Power and Received Power, during FOD calibration with connected load", PropertyHelper<QiPowerMonitoring>.GetProperty(t => t.FodLoadCalibrationMaxPowerLoss), FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.MilliWatt, Enable = !_autoFodLoadCalibrationMaxPowerLoss };
            var maxOverContractPowerProperty = new NumericUpDownField("Max. Reported Power Offset", "Maximum power offset to the contract (%) that the RX should report", PropertyHelper<QiPowerMonitoring>.GetProperty(t => t.MaxOverContractPower), FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.Percentage };

			return new List<PropertyField>
			{
				maxTransmittedPowerProperty,
				overMaxTransmittedPowerProperty,
				overMaxTransmittedPowerPercentProperty,
				fodLightCalibrationMaxPowerReportedProperty,
				maxPowerLossProperty,
			    fodLightCalibrationMaxPowerLossProperty,
                aautoFodLoadCalibrationMaxPowerLossProperty,
                _fodLoadCalibrationMaxPowerLossProperty,
				maxOverContractPowerProperty
			};
		}

		/// <summary>
		/// Returns false for a null coupler, and also when the coupler gives no interface or one
		/// that is not IRQiBaseStation.
		/// </summary>
		public override bool Exists( ICoupler coupler )
		{
			if( coupler == null )
			{
				return false;
			}
			IRQiBaseStation protocol = coupler.GetProtocolInterface( EProtocolInterface.RQiBaseStation ) as IRQiBaseStation;
			return protocol != null;
		}

		public override string ToolTipText
		{
			get { return "Power Monitoring"; }
		}

		public override string DescriptionText
		{
			get { return "Power Transmitter power monitoring characteristics.\nThis command should be called before starting the charging loop"; }
		}

		public override string[] Arborescence
		{
			get { return _arborescence; }
		}

		/// <summary>
		/// Copies the settings through the public setters, so the new instance raises change events
		/// only for values that differ from its defaults. The field reference is not copied, so the
		/// clone's checkbox setter skips the enable toggle until its own GetProperties runs.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
			var cloneCommand = new QiPowerMonitoring
			{
				ExpectedReturnCode = ExpectedReturnCode,
				Name = Name,
				MaxTransmittedPower = _maxTransmittedPower,
				OverMaxTransmittedPower = _overMaxTransmittedPower,
				OverMaxTransmittedPowerPercent = _overMaxTransmittedPowerPercent,
				FodLightCalibrationMaxPowerReported = _fodLightCalibrationMaxPowerReported,
				MaxPowerLoss = _maxPowerLoss,
				FodLightCalibrationMaxPowerLoss = _fodLightCalibrationMaxPowerLoss,
                AutoFodLoadCalibrationMaxPowerLoss = _autoFodLoadCalibrationMaxPowerLoss,
                FodLoadCalibrationMaxPowerLoss = _fodLoadCalibrationMaxPowerLoss,
				MaxOverContractPower = _maxOverContractPower
			};

			return cloneCommand;
		}

		public override void ExecuteNative( ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent )
		{
			// The base execution runs first, before any setting is written to the device.
			base.ExecuteNative( coupler, args, parent );
			// Exists uses "as" for this lookup, but here a direct cast is used, so the code relies
			// on the coupler offering IRQiBaseStation.
			var protocol = (IRQiBaseStation)coupler.GetProtocolInterface( EProtocolInterface.RQiBaseStation );
			// An unchecked cast keeps the bit pattern, so a value of 20000 becomes 20000u, while a
			// negative int would wrap around, for example -1 becomes 4294967295.
			protocol.MaxTransmittedPower = (uint)_maxTransmittedPower;
			protocol.OverMaxTransmittedPower = (uint)_overMaxTransmittedPower;
			protocol.OverMaxTransmittedPowerPercent = (uint)_overMaxTransmittedPowerPercent;
			protocol.FodLightCalibrationMaxPowerReported = (uint)_fodLightCalibrationMaxPowerReported;
			protocol.MaxPowerLoss = (uint)_maxPowerLoss;
			protocol.FodLightCalibrationMaxPowerLoss = (uint)_fodLightCalibrationMaxPowerLoss;
            // With automatic selection on, 0 is sent. With it off, the manual value is sent, for
            // example the default 6000.
            protocol.FodLoadCalibrationMaxPowerReported = (uint)(_autoFodLoadCalibrationMaxPowerLoss ? 0 : _fodLoadCalibrationMaxPowerLoss);
			// This percentage is sent as a plain number with no scaling, so the default of 100
			// goes out as 100.
			protocol.MaxOverContractPower = (uint)_maxOverContractPower;
		}
	}
}
