/*
 * Script command that either switches on the Qi receiver emulation's current generator at a chosen
 * current in mA, or switches it off. Current and Activate are edited through the fields that
 * GetProperties builds. The numeric field is kept in _currentField so that toggling Activate can
 * enable or grey it out while the form is open. ExecuteNative chooses between activating with
 * _current and deactivating according to _active, and InParameter summarises the same choice for
 * display.
 */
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
	public class CRQiCurrentGenerator : CAbstractCommand, IScriptCommand
	{
		#region Constructors

		#endregion

		#region Properties

		#region User properties

		[XmlElement]
		public int Current
		{
			get { return _current; }
			set
			{
				if (_current != value)
				{
					_current = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Without [XmlIgnore], XmlSerializer still writes this public read/write property, so the
		/// on/off state is saved along with Current.
		/// </summary>
		public bool Activate
		{
			get { return _active; }
			set
			{
				if (_active != value)
				{
					_active = value;
					// _currentField is null until GetProperties has run, so before that only the
					// flag changes.
					if (_currentField != null)
						_currentField.Enable = value;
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
			get { return Qi.Trim() + " Power Receiver Emulation" + ":" + Const.Dynamic.CurrentGenerator; }
		}

		[XmlIgnore]
		public override string InParameter
		{
			// With the defaults this shows '1000 mA'. When deactivated, the current value is
			// hidden but is still kept in _current.
			get { return !_active ?
				"Deactivated" :
				_current.ToString(CultureInfo.InvariantCulture) + " mA"; }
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
		/// Holds the field built by the latest GetProperties call; each call replaces it, and
		/// Activate updates only that latest field.
		/// </summary>
		private NumericUpDownField _currentField = null;
		
		/// <summary>
		/// Build the property list
		/// </summary>
		public override IEnumerable<PropertyField> GetProperties()
		{
			// Enable starts from _active, so the numeric field opens greyed out when the generator
			// is switched off.
			_currentField = new NumericUpDownField(
				Const.Dynamic.CurrentGenerator, "Select the current generator value to be applied on the load",
				PropertyHelper<CRQiCurrentGenerator>.GetProperty(t => t.Current),
				FieldType.NumericUpDown,
				MinCurrent,
				MaxCurrent,
				this)
				{
					Unit = CMeasureUnitValues.MilliAmpere,
					Enable = _active
				};

			var properties = new List<PropertyField>
			{
				_currentField,
				new CheckBoxPropertyField(
					Const.Dynamic.Enabled, "Enable the current generator",
					PropertyHelper<CRQiCurrentGenerator>.GetProperty(t => t.Activate),
					this,
					this)
			};

			return properties;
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
			get { return "Select the current generator value"; }
		}

		public override string DescriptionText
		{
			get { return "Select the current generator value to be applied on the load"; }
		}

		#endregion

		private readonly string[] _arborescence = new[] { Qi, "Power Receiver Emulation", "Dynamic Parameters", Const.Dynamic.CurrentGenerator };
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
		/// Default size of current generator value
		/// </summary>
		private int _current = 1000;
		/// <summary>
		/// Current generator value activation
		/// </summary>
		private bool _active = true;

		/// <summary>
		/// These bounds apply only to the numeric field; the Current setter accepts any int.
		/// </summary>
		private const int MinCurrent = 0;
		private const int MaxCurrent = 2000;

		/// <summary>
		/// Create a new command based on the actual instance.
		/// Copy the current instance's attributes to the new one
		/// Do not clone UI handlers if they exist (stay in sync with the current instance)
		/// </summary>
		/// <returns>New instance of command</returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			// On a fresh instance _currentField is null, so setting Activate here touches no UI
			// field, and the order of the two assignments makes no difference.
			var msg = new CRQiCurrentGenerator
			          {
							ExpectedReturnCode = ExpectedReturnCode,
							Name = Name,
							Activate = _active,
							Current = _current
			          };
			return msg;
		}

		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);
			var device = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE);
			// When deactivated, _current is not sent to the device, but it stays stored and
			// serialized.
			if (_active)
				device.ActivateCurrentGenerator(_current);
			else
				device.DeactivateCurrentGenerator();
			
		}

		#endregion
	}
}
