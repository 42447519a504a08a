/*
 * Hidden script command that configures how the Qi receiver emulation monitors received power. It
 * sets the largest acceptable difference between consecutive measurements, how many such errors in
 * a row are tolerated, the measurement period, and the action taken once that count is reached.
 * GetProperties builds the fields for the four values, and InitializeRange fills the error-action
 * combo box from the enum descriptions. ExecuteNative writes the values to the device's
 * ReceivedPower properties, and InParameter turns them into a multi-line summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
	public class CRQiReceivedPowerDelta : CAbstractCommand, IScriptCommand
	{
		#region Constructors
		#endregion

		#region Properties

		#region User properties
		[XmlElement]
		public int MaxPowerDelta
		{
			get { return _maxDelta; }
			set
			{
				if (_maxDelta != value)
				{
					_maxDelta = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		[XmlElement]
		public int MeasurementDelay
		{
			get { return _measurementDelay; }
			set
			{
				if (_measurementDelay != value)
				{
					_measurementDelay = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		[XmlElement]
		public byte MaxErrors
		{
			get { return _maxErrors; }
			set
			{
				if (_maxErrors != value)
				{
					_maxErrors = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		[XmlElement]
		public EQiErrorAction ErrorAction
		{
			get { return _errorAction; }
			set
			{
				if (_errorAction != value)
				{
					_errorAction = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Builds the leading count for InParameter. 1 gives 'Once ', 2 gives 'Twice ', and
		/// anything else gives the plain number, so 5 gives '5 times ' and 0 gives '0 times '. Each
		/// result ends with a space to separate it from the delta.
		/// </summary>
		private static string TimesString(byte errorNumber)
		{
			switch (errorNumber)
			{
				case 1: return "Once ";
				case 2: return "Twice ";
				default:
					return errorNumber + " times ";
			}
		}

		#endregion

		#region Optional property pattern

		#region User Interface

		[XmlIgnore]
		public override bool Visible { get { return false; } }

		#endregion

		#region Command

		[XmlIgnore]
		public override string DefaultName
		{
			get { return Qi.Trim() + " Power Receiver Emulation" + ":" + "Max Received Power Delta"; }
		}

		[XmlIgnore]
		public override string InParameter
		{
			get
			{
				// With the defaults (2 errors, delta 750, 50 ms, default action) the text is
				// 'Twice 750' plus the milliwatt unit text, then a line 'Period of 50 ms'. N0 with
				// the invariant culture adds comma grouping, so 1500 shows as '1,500'.
				var inString = TimesString(_maxErrors) +
					_maxDelta.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.MilliWatt;
				
				inString += "\nPeriod of " + MeasurementDelay.ToString("N0", CultureInfo.InvariantCulture) + " ms";
				// The enum's default value adds no 'Then' line; any other action is shown by its
				// converter description.
				if (ErrorAction != default(EQiErrorAction))
					inString += "\nThen " + _enumTypeConverter.ConvertToString(ErrorAction);
				return
					inString;
			}
		}

		[XmlIgnore]
		public override string OutParameter { get { return string.Empty; } } 

		#endregion

		#endregion

		#endregion

		#region Methods

		#region ICommand Members

		private ComboBoxPropertyField _errorActionProperty;

		private readonly EnumTypeConverter _enumTypeConverter = new EnumTypeConverter(typeof(EQiErrorAction));

		/// <summary>
		/// Fills the combo box choices. It does nothing until GetProperties has created the field,
		/// and it sets an empty list when the plugin's coupler is null or lacks the RQi interface.
		/// </summary>
		private void InitializeRange()
		{
			if (_errorActionProperty == null)
				return;
			var values = new Dictionary<string, object>();

			if (CScriptPlugin.Coupler != null)
			{
				var device = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE) as IRQiMobileDevice;
				if (device != null)
				{
					// Enum values whose description is null or empty are left out. Descriptions
					// are dictionary keys, so two values with the same description would make Add
					// throw.
					foreach (EQiErrorAction value in Enum.GetValues(typeof(EQiErrorAction)))
					{
						var description = _enumTypeConverter.ConvertToString(value);
						if (!String.IsNullOrEmpty(description))
							values.Add(description, value);
					}
				}
			}
			_errorActionProperty.PossibleValues = values;
		}

		/// <summary>
		/// Build the property list
		/// </summary>
		public override IEnumerable<PropertyField> GetProperties()
		{
			// The combo box must exist before InitializeRange runs, because InitializeRange
			// returns early while the field is null.
			_errorActionProperty = new ComboBoxPropertyField(
				"Error action", "Action to perform in case of error",
				PropertyHelper<CRQiReceivedPowerDelta>.GetProperty(t => t.ErrorAction),
				this);
			
			InitializeRange();
			
			return new List<PropertyField> 
			{
				new NumericUpDownField(
					"Maximum ΔPReceived", "Maximum acceptable power difference between consective power measurements",
					PropertyHelper<CRQiReceivedPowerDelta>.GetProperty(t => t.MaxPowerDelta),
					FieldType.NumericUpDown,
					0,
					Int32.MaxValue,
					this) { Unit = CMeasureUnitValues.MilliWatt },
				new ByteNumericUpDownField(
					"Maximum error number", "Maximum acceptable number of consecutive power measurements with a too big difference",
					PropertyHelper<CRQiReceivedPowerDelta>.GetProperty(t => t.MaxErrors),
					FieldType.ByteNumericUpDown,
					1,
					255,
					this),
				new NumericUpDownField(
					"Measurement period", "Period between 2 consecutive power measurements",
					PropertyHelper<CRQiReceivedPowerDelta>.GetProperty(t => t.MeasurementDelay),
					FieldType.NumericUpDown,
					1,
					Int32.MaxValue,
					this) { Unit = CMeasureUnitValues.Millisecond },
				_errorActionProperty
			};
		}
		/// <summary>
		/// Determine if the command is supported by the coupler argument
		/// <returns>True if coupler is suppoperted</returns>
		/// </summary>
		public override bool Exists(ICoupler coupler)
		{
			if (coupler == null) return false;
			var node = coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE) as IRQiMobileDevice;
			return node != null;
		}

		public override string ToolTipText
		{
			get { return "Power Received monitoring"; }
		}

		public override string DescriptionText
		{
			get { return "Received Power monitoring characteristics.\nThis command should be called before starting the charging loop"; }
		}

		#endregion

		private readonly string[] _arborescence = new[] { Qi, "Power Receiver Emulation", "Initial Parameters", "Max Received Power Delta" };
		/// <summary>
		/// Tree view arborescence
		/// </summary>
		public override string[] Arborescence
		{
			get
			{
				return _arborescence;
			}
		}

		private int _maxDelta = 750;

		private int _measurementDelay = 50;
		/// <summary>
		/// Defaults are a 750 mW delta, a 50 ms period and 2 errors. _errorAction starts at the
		/// enum's default value, for which InParameter shows no action line.
		/// </summary>
		private byte _maxErrors = 2;
		private EQiErrorAction _errorAction;

		public override IScriptCommand CloneWithSameArgs()
		{
			var msg = new CRQiReceivedPowerDelta
			          {
							ExpectedReturnCode = ExpectedReturnCode,
							Name = Name,
							MaxPowerDelta = _maxDelta,
							MaxErrors = _maxErrors,
							MeasurementDelay = _measurementDelay,
							ErrorAction = _errorAction
			          };
			return msg;
		}

		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);
			var device = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE);
			// When the values are edited through the fields, the lower bounds of 0 and 1 keep them
			// non-negative before the uint casts.
			device.ReceivedPowerMaxDelta = (uint)_maxDelta;
			device.ReceivedPowerMaxErrors = _maxErrors;
			// The period is scaled by 1000 before it is sent, so the default 50 ms setting goes to
			// the device as 50000.
			device.ReceivedPowerMeasurementDelay = (uint)(_measurementDelay * 1000);
			device.ReceivedPowerErrorAction = _errorAction;
		}

		#endregion
	}
}
