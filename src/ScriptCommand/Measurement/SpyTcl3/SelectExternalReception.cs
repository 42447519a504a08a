/*
 * Switches the contactless coupler's reception channel between the default Tx/Rx path and the
 * external analog input. It can then re-adjust the external signal level. Two GUI fields built in
 * GetProperties edit the channel and the Adrx flag. Changing the channel updates whether the Adrx
 * checkbox is enabled through ChangeAdrxEnable, which has no effect until GetProperties has
 * created that field. At run time the command takes the Type A protocol interface, activates the
 * chosen channel, and adjusts the level only for the analog input with Adrx set.
 */
using System;
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.Measurement.SpyTcl3
{
	public class SelectExternalReception : CAbstractCommand
	{
		/// <summary>
		/// Combo box bound to SeparatedRx; null until GetProperties runs.
		/// </summary>
		private ComboBoxPropertyField	_separatedField ;
		private ESeparatedRx			_separatedRx	;
		private bool _adrx;
		/// <summary>
		/// Checkbox bound to Adrx; null until GetProperties runs, so ChangeAdrxEnable skips it
		/// before then.
		/// </summary>
		private CheckBoxPropertyField	_adrxField		;

		public SelectExternalReception()
		{
			// Goes through the setter, which returns early without notifying when the value
			// already equals the backing field's initial value.
			SeparatedRx = ESeparatedRx.EnumESeparatedRxDefault;
			Adrx = false;
		}

		#region Overrides of IScriptCommand

		/// <summary>
		/// Returns the default name
		/// </summary>
		public override string DefaultName
		{ get { return ("Measurement".Trim() + ":Select Rx Channel"); } }

		/// <summary>
		/// IN Parameters.
		/// </summary>
		public override string InParameter
		{
			get
			{
				// Only the channel appears in the summary text; the Adrx flag is not shown.
				return ("Select Rx Channel  = " + SeparatedRxHelper.GetName(SeparatedRx));
			}
		}

		/// <summary>
		/// OUT parameters.
		/// </summary>
		public override string OutParameter
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Returns the ToolTip text
		/// </summary>
		public override string ToolTipText
		{
			get { return ("Select Rx Channel ."); }
		}

		/// <summary>
		/// Returns the Description
		/// </summary>
		public override string DescriptionText
		{
			get { return ("Analog IN must be selected if you want to get Analog measurements"); }
		}

		/// <summary>
		/// Represent the category this command belongs to in the treeview in the GUI.
		/// </summary>
		public override string[] Arborescence
		{
			get
			{
				return _arborescence;
			}
        }

        readonly string[] _arborescence =
            {
                "Miscellaneous", "Select Rx Channel"
            };


		/// <summary>
		/// Returns a new instance of SelectExternalReception.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
			// Copies the channel and the Adrx setting.
			return new SelectExternalReception
			{
				SeparatedRx = SeparatedRx,
				Adrx = Adrx
			};
		}

		public ESeparatedRx SeparatedRx
		{
			get { return _separatedRx; }
			set
				{
				// The equality guard avoids needless enable updates and UI refresh events.
				if (_separatedRx == value)
					return;
				_separatedRx = value;
				// Updates the checkbox's enabled state before listeners are notified, so a
				// refreshed view sees the new state.
				ChangeAdrxEnable();
				OnUserInterfaceDescriptionChanged(new System.EventArgs()); 
				}
		}
		public bool Adrx
		{
			get { return _adrx; }
			set
			{
				// There is no equality guard here, so every assignment raises the
				// description-changed event.
				_adrx = value;
				OnUserInterfaceDescriptionChanged(new System.EventArgs());
			}
		}
		/// <summary>
		/// Specifies all the different elements that will be displayed in the Graphical Interface (GUI)
		/// and how they will be mapped to their corresponding field.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<PropertyField> GetProperties()
		{
			// Only these two channels are offered, so the combo box cannot pick any other
			// ESeparatedRx value.
			var channelRx = new System.Collections.Generic.List<ESeparatedRx> { ESeparatedRx.EnumESeparatedRxDefault, ESeparatedRx.EnumESeparatedRxAnalogInRxOut };

			// Entries are keyed by display name and map back to the boxed enum value, which is
			// then written to SeparatedRx.
			_separatedField = new ComboBoxPropertyField("Rx channel:", "Select the reception channel." +
													   " \r\nBy default, when the device is configured in Reader emulation, the reception channel is on the Tx/Rx connector. \r\n" +
													 "Use Analog IN when the reception channel must be switched to an external channel.\r\n" +
													"All analog measurements with the MP500 TCL3/PT1NFC shall be done with the Analog IN channel selected.", PropertyHelper<SelectExternalReception>.GetProperty(t => t.SeparatedRx), this)
			{
				PossibleValues = channelRx.ToDictionary(t => SeparatedRxHelper.GetName(t), t => ((object)t)),
				DefaultValue = SeparatedRx,
			};


			_adrxField = new CheckBoxPropertyField("Adjust Rx", "Adjust the level of the external Rx channel (Analog IN) signal after the selection of the channel.", PropertyHelper<SelectExternalReception>.GetProperty(t => t.Adrx), this, this);
			// Needed here because SeparatedRx changes made before this point found _adrxField null
			// and could not set its enabled state.
			ChangeAdrxEnable();

			return new System.Collections.Generic.List<PropertyField>{_separatedField, _adrxField};
		}


		public override bool Exists(ICoupler coupler)
		{
			var mpCoupler = coupler as CouplerContactless;
			// Offered only on a contactless coupler whose RF features report external Rx support.
			if (mpCoupler == null || !mpCoupler.RfGenerationFeatureSupported.RxExternSupported)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			if ( coupler == null )
				return;

			// The separated-Rx operations are reached through the Type A interface; a coupler
			// without it raises an exception instead of silently skipping.
			var protInterface = (coupler.GetProtocolInterface(EProtocolInterface.EnumInterfaceProtocol_R14443_TypeA) as IR14443);
			if ( protInterface == null )
				throw new Exception("This coupler is not able to select the separated Rx");

			// The channel is passed to the device as its integer enum value.
			protInterface.ActivateSeparatedRx((int)SeparatedRx);
			// Adrx is ignored for the default channel. For example, Adrx true with the default
			// channel only activates the channel and does no adjustment.
			if ((Adrx)&&(SeparatedRx==ESeparatedRx.EnumESeparatedRxAnalogInRxOut))
				protInterface.AdjustRxChannel();
		}

		#endregion

		private void ChangeAdrxEnable()
		{
			if (_adrxField != null)
				_adrxField.Enable = SeparatedRx == ESeparatedRx.EnumESeparatedRxAnalogInRxOut;
		}

	}
}
