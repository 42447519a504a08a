/*
 * Wraps a CClDataRate holding the PCD-to-PICC and PICC-to-PCD rates as a reader-sequencer script
 * command. Exists checks the ClDataRate action and, for a CouplerContactless, stores the coupler's
 * allowed transmit and receive rates in static lists shared by all instances. GetProperties turns
 * those lists into the choices of two combo fields. ExecuteNative sends the held object and flags
 * the result as failed when that send fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using MPModel.Tools.Enums;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
	public class CSeqCl_DataRate : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
	{
		/// <summary>
		/// Created in the constructor and never replaced. The DataRate setter copies into it, which
		/// keeps the PropertyChanged subscription.
		/// </summary>
		private readonly CClDataRate _dataRate;

		/// <summary>
		/// Static lists filled by Exists; until Exists has succeeded on some instance,
		/// GetProperties offers only the rates set.
		/// </summary>
		private static List<EClDataRateRx> _allowedValuesRx;
		/// <summary>
		/// Transmit counterpart of _allowedValuesRx, filled at the same moment by
		/// SetAllowedDataRates.
		/// </summary>
		private static List<EClDataRateTx> _allowedValuesTx;

		private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Common", "Select Data Rate" };

		public CSeqCl_DataRate()
		{
			// Uses the plugin's coupler when present, otherwise the parameterless constructor.
			_dataRate = CScriptPlugin.Coupler != null ? new CClDataRate(CScriptPlugin.Coupler) : new CClDataRate();
			_dataRate.PropertyChanged += parameter_PropertyChanged;
		}

		[System.Xml.Serialization.XmlElement]
		public CClDataRate DataRate
		{
			get { return _dataRate; }
			set
			{
				// Copies Pcd and Picc into the existing object rather than swapping it, and a null
				// value changes nothing.
				if (_dataRate != null && value != null)
				{
					_dataRate.Pcd = value.Pcd;
					_dataRate.Picc = value.Picc;
				}
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string DefaultName
		{
			get { return "        Select Data Rate"; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string InParameter
		{
			// Each direction's enum value is shown through its display name.
			get { return "PCD: " + EnumTypeConverter.GetDisplayName(DataRate.Pcd.DataRate) + " - PICC: " + EnumTypeConverter.GetDisplayName(DataRate.Picc.DataRate); }
		}

		public override System.Collections.Generic.IEnumerable<PropertyField> GetProperties()
		{
			var pcdField = new ComboBoxPropertyField("PCD to PICC", "Represents the value of the data rate to use from PCD to PICC (kbits/s)." + Environment.NewLine + "Note :" + Environment.NewLine + "If the embedded license is available, higher data rate for transmission are available : 1695, 3390 or 6780 kbits/s. These data rates require a higher bandwidth, therefore an antenna with a very low quality factor.", PropertyHelper<CSeqCl_DataRate>.GetProperty(t => t.DataRate.Pcd.DataRate), this, DataRate.Pcd)
			{
				PossibleValues = (_allowedValuesTx ?? new List<EClDataRateTx> { DataRate.Pcd.DataRate }).ToDictionary(t => EnumTypeConverter.GetDisplayName(t), t => (object)t),
				DefaultValue = DataRate.Pcd.DataRate
			};

			var piccField = new ComboBoxPropertyField("PICC to PCD", "Represents the value of the data rate to use from PICC to PCD (kbits/s).", PropertyHelper<CSeqCl_DataRate>.GetProperty(t => t.DataRate.Picc.DataRate), this, DataRate.Picc)
			{
				PossibleValues = (_allowedValuesRx ?? new List<EClDataRateRx> { DataRate.Picc.DataRate }).ToDictionary(t => EnumTypeConverter.GetDisplayName(t), t => (object)t),
				DefaultValue = DataRate.Picc
			};

			return new System.Collections.Generic.List<PropertyField>() { pcdField, piccField };
		}

		public override bool Exists(ICoupler coupler)
		{
			var result = Exists(coupler, ESeqAction.ClDataRate);
			if (result)
			{
				// Refreshes the static lists, so the most recent coupler seen by any instance
				// decides the choices.
				SetAllowedDataRates(coupler);
			}
			return result;
		}

		private void SetAllowedDataRates(ICoupler coupler)
		{
			var contactlessCoupler = coupler as CouplerContactless;
			// Couplers that are not CouplerContactless leave the previous lists in place.
			if (contactlessCoupler == null) return;
			_allowedValuesRx = contactlessCoupler.GetAllowedDataRateRx();
			_allowedValuesTx = contactlessCoupler.GetAllowedDataRateTx();
		}

		public override string ToolTipText
		{
			get
			{
				return "Select Data Rate";
			}
		}

		public override string DescriptionText
		{
			get
			{
				return "Usually the initial data rate is equal to 106 kbits in each direction. It is recommended to start the scenario with a call to this API giving parameter 106 for the PCD and the PICC.";
			}
		}

		public override string[] Arborescence
		{
			get { return _arborescence; }
		}

		public override IScriptCommand CloneWithSameArgs()
		{
			var clone = new CSeqCl_DataRate();
			if (DataRate != null)
			{
				// Passes a Clone() result rather than this instance's object, so the setter copies
				// Pcd and Picc from that copy.
				clone.DataRate = DataRate.Clone();
			}
			return clone;
		}

		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);

			// On failure the result is flagged as failed.
			if (!ExecuteNativeCommand(_dataRate, coupler, args, parent))
			{
				Result.Failed = true;
				return;
			}
		}
	}
}
