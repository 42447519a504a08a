using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Dynamic
{
	public class CRQiLoad : CAbstractCommand, IScriptCommand
	{
		#region Constructors

		#endregion

		#region Properties

		#region User properties

		[XmlElement]
		public double Load
		{
			get { return _load; }
			set
			{
				// Exact double comparison; any change, even a tiny one, raises the description
				// change event.
				if (_load != value)
				{
					_load = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Optional property pattern

		#region Command

		[XmlIgnore]
		public override string DefaultName
		{
			get { return Qi.Trim() + " Power Receiver Emulation" + ":" + Const.Dynamic.Load; }
		}

		[XmlIgnore]
		public override string InParameter
		{
			get { return _load.ToString(CultureInfo.InvariantCulture) + " Ω"; }
		}

		[XmlIgnore]
		public override string OutParameter
		{
			get { return string.Empty; }
		}

		#endregion

		#endregion

		#endregion

		#region Methods

		#region ICommand Members

		/// <summary>
		/// Build the property list
		/// </summary>
		public override IEnumerable<PropertyField> GetProperties()
		{
			// One decimal place in the field; the range 3.5 to 1000 Ω is enforced by the UI only,
			// not by the Load setter.
			return new List<PropertyField> 
				{
					new DoubleNumericUpDownField(
						Const.Dynamic.Load, "Select the load value",
						PropertyHelper<CRQiLoad>.GetProperty(t => t.Load),
						FieldType.DoubleNumericUpDown,
						MinLoad,
						MaxLoad,
						1,
						this) { Unit = CMeasureUnitValues.Ohms }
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
			get { return "Select the load"; }
		}

		public override string DescriptionText
		{
			get { return "Select the load value"; }
		}

		#endregion

		private readonly string[] _arborescence = new[] { Qi, "Power Receiver Emulation", "Dynamic Parameters", Const.Dynamic.Load };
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

		/// <summary>
		/// Default value of the load in Ohms
		/// </summary>
		private double _load = 32;

		/// <summary>
		/// The lower bound keeps the emulated load above a near short; 32 Ω is the default.
		/// </summary>
		private const double MinLoad = 3.5;
		private const double MaxLoad = 1000;

		/// <summary>
		/// Create a new command based on the actual instance.
		/// Copy the current instance's attributes to the new one
		/// Do not clone UI handlers if they exist (stay in sync with the current instance)
		/// </summary>
		/// <returns>New instance of command</returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			var msg = new CRQiLoad
			          {
							ExpectedReturnCode = ExpectedReturnCode,
							Name = Name,
							Load = _load
			          };
			return msg;
		}

		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);
			var device = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE);
			// The device takes a float, so the double is narrowed here; at one decimal within 3.5
			// to 1000 the loss is negligible.
			device.Load = (float)_load;
		}

		#endregion
	}
}
