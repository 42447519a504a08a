/*
 * Exposes a vicinity communication-mode step of the reader sequencer as a script command. It holds
 * the coding mode, receive data rate and subcarrier in one CClChangeVicinityCommunication object
 * that it never replaces. GetProperties builds three combo fields. Changing the subcarrier
 * rebuilds the data-rate choices through ChangeDataRate, which does nothing until GetProperties
 * has created the data-rate field. Exists also records in a static flag whether the coupler
 * reports Iso15693_2016Supported, and that flag decides whether the two faster rates are offered.
 * ExecuteNative sends the held object to the coupler and marks the result failed when that send
 * fails.
 */
using System;
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
	public class CSeqCl_ChangeVicinityCommunication : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
	{
		/// <summary>
		/// Created once in the constructor and kept for the command's lifetime. Setters copy values
		/// into it, so the PropertyChanged subscription stays attached.
		/// </summary>
		private readonly CClChangeVicinityCommunication _clChangeVicinityCommunication;
		private ComboBoxPropertyField _dataRateField;
		/// <summary>
		/// Static, so the last coupler passed to Exists on any instance decides the rate list for
		/// every instance.
		/// </summary>
		private static bool _iso15693_2016Supported;
		/// <summary>
		/// Allowed receive rates, rebuilt by CreateDataRateList; ChangeDataRate turns them into the
		/// combo entries keyed by display name.
		/// </summary>
		private System.Collections.Generic.List<EClVccDataRateRx> _dataRates;

		private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Type Vicinity", "Vicinity Communication Mode" };

		public CSeqCl_ChangeVicinityCommunication()
		{
			// Uses the plugin's current coupler when one exists, otherwise the parameterless
			// constructor.
			_clChangeVicinityCommunication = CScriptPlugin.Coupler != null ? new CClChangeVicinityCommunication(CScriptPlugin.Coupler) : new CClChangeVicinityCommunication();
			// Edits to the held object are routed to the base class's parameter_PropertyChanged.
			_clChangeVicinityCommunication.PropertyChanged += parameter_PropertyChanged;
		}

		[System.Xml.Serialization.XmlElement]
		public CClChangeVicinityCommunication ChangeVicinityCommunication
		{
			get { return _clChangeVicinityCommunication; }
			set
			{
				// Copies the three values instead of replacing the reference, and a null value is
				// ignored. CloneWithSameArgs relies on this, so a clone keeps its own object with
				// equal values.
				if (_clChangeVicinityCommunication != null && value != null)
				{
					_clChangeVicinityCommunication.CodingMode = value.CodingMode;
					_clChangeVicinityCommunication.DataRateRx = value.DataRateRx;
					_clChangeVicinityCommunication.SubCarrier = value.SubCarrier;
				}
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public EClVccSubCarrier SubCarrier
		{
			get { return _clChangeVicinityCommunication.SubCarrier; }
			set
			{
				// Only a real change rebuilds the rate list, because the subcarrier decides which
				// rates are allowed.
				if (_clChangeVicinityCommunication.SubCarrier != value)
				{
					_clChangeVicinityCommunication.SubCarrier = value;
					ChangeDataRate();
				}
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public EClVccDataRateRx DataRate
		{
			get { return _clChangeVicinityCommunication.DataRateRx; }
			set
			{
				if (_clChangeVicinityCommunication.DataRateRx != value)
				{
					_clChangeVicinityCommunication.DataRateRx = value;
					// Refreshes the displayed description, which shows the rate through
					// InParameter.
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public EClVccCodingMode CodingMode
		{
			get { return _clChangeVicinityCommunication.CodingMode; }
			set
			{
				if (_clChangeVicinityCommunication.CodingMode != value)
				{
					_clChangeVicinityCommunication.CodingMode = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string DefaultName
		{
			get { return "        Vicinity Communication Mode"; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string InParameter
		{
			get
			{
				// VicinityRx.Name takes the subcarrier as well, so the shown rate text is derived
				// from both values.
				return "Coding Mode: " + VcdCodingMode.Name(_clChangeVicinityCommunication.CodingMode) + " - Data Rate Rx: " + VicinityRx.Name(_clChangeVicinityCommunication.DataRateRx, _clChangeVicinityCommunication.SubCarrier) + " - Sub Carrier: " + _clChangeVicinityCommunication.SubCarrier;
			}
		}

		private void SetAllowedDataRates(ICoupler coupler)
		{
			var contactlessCoupler = coupler as CouplerContactless;
			// Couplers that are not CouplerContactless leave the static flag and the current list
			// unchanged.
			if (contactlessCoupler == null) return;
			_iso15693_2016Supported = contactlessCoupler.Iso15693_2016Supported();
			CreateDataRateList();
		}

		private void CreateDataRateList()
		{
			// These two base rates are offered in every case.
			_dataRates = new[] { EClVccDataRateRx.ClVicAt6_62Kb, EClVccDataRateRx.ClVicAt26_48Kb }.ToList();
			// Example: with the flag set and FourOverOne, the list holds 6.62, 26.48, 53.0 and
			// 106.0 Kb. Any other subcarrier, or no flag, gives only the first two.
			if (_iso15693_2016Supported && ChangeVicinityCommunication.SubCarrier == EClVccSubCarrier.ClVicFourOverOne)
			{
				_dataRates.Add(EClVccDataRateRx.ClVicAt53_0Kb);
				_dataRates.Add(EClVccDataRateRx.ClVicAt106_0Kb);
			}
		}

		private void ChangeDataRate()
		{
			// Before GetProperties creates the field there is nothing to refresh, so a subcarrier
			// change then only updates the stored value.
			if (_dataRateField == null) return;
			CreateDataRateList();
			// Saved before PossibleValues is replaced, then written back, so replacing the list
			// does not lose the selected rate, except a fast rate that the subcarrier change left
			// out of the list, which gives way to the first allowed rate.
			var dataRate = ChangeVicinityCommunication.DataRateRx;
			_dataRateField.PossibleValues = _dataRates.ToDictionary(t => VicinityRx.Name(t, ChangeVicinityCommunication.SubCarrier), t => (object)t);
			// Example: moving from FourOverOne with 106.0 Kb to another subcarrier gives a
			// two-entry list without 106.0 Kb. The rate therefore falls back to 6.62 Kb, the
			// list's first entry.
			ChangeVicinityCommunication.DataRateRx = _dataRates.Contains(dataRate) || ChangeVicinityCommunication.SubCarrier == EClVccSubCarrier.ClVicFourOverOne ? dataRate : _dataRates[0];
			_dataRateField.DefaultValue = VicinityRx.Name(ChangeVicinityCommunication.DataRateRx, ChangeVicinityCommunication.SubCarrier);
			// Makes the combo show the value just written back.
			_dataRateField.UpdateValue();
		}

		public override System.Collections.Generic.IEnumerable<PropertyField> GetProperties()
		{
			var codingModeField = new ComboBoxPropertyField("Coding Mode", "Defines the data coding mode from the simulator to the card." + Environment.NewLine + "ONE_OUTOF_4 selects the data coding mode 1 out of 4 (default value)." + Environment.NewLine + "ONE_OUTOF_256 selects the data coding mode 1 out of 256.", PropertyHelper<CSeqCl_ChangeVicinityCommunication>.GetProperty(t => t.CodingMode), this)
			{
				PossibleValues = Enum.GetValues(typeof(EClVccCodingMode)).Cast<EClVccCodingMode>().ToDictionary(t => VcdCodingMode.Name(t), t => (object)t),
				DefaultValue = VcdCodingMode.Name(EClVccCodingMode.ClVccModeOneOutOfFour)
			};

			// The field is assigned before ChangeDataRate, which returns early while it is null,
			// so that call fills the choices.
			_dataRateField = new ComboBoxPropertyField("Data Rate Rx", "Selects the high data rate or the low data rate from the card to the simulator." + Environment.NewLine + "HIGH_DATA_RATE selects the high data rate (default value)." + Environment.NewLine + "DATA_RATE selects the low data rate.", PropertyHelper<CSeqCl_ChangeVicinityCommunication>.GetProperty(t => t.DataRate), this);
			ChangeDataRate();
			// Overrides the default that ChangeDataRate just set, so the field's default is the
			// 6.62 Kb rate named for the current subcarrier.
			_dataRateField.DefaultValue = VicinityRx.Name(EClVccDataRateRx.ClVicAt6_62Kb, ChangeVicinityCommunication.SubCarrier);

			var subCarrierField = new ComboBoxPropertyField("Sub Carrier", "Defines the number of subcarriers within the card response. It must be set to ONE_SUBCARRIER or TWO_SUBCARRIER. (FSK modulation).", PropertyHelper<CSeqCl_ChangeVicinityCommunication>.GetProperty(t => t.SubCarrier), this);

			return new System.Collections.Generic.List<PropertyField>() { codingModeField, _dataRateField, subCarrierField };
		}

		public override bool Exists(ICoupler coupler)
		{
			// Requires both the sequencer action and an ISO 15693 protocol interface of type
			// IR15693.
			var exist = Exists(coupler, ESeqAction.ClVicComMode);
			if (exist)
			{
				var connectlessInterface = coupler.GetProtocolInterface(EProtocolInterface._ContactlessProtocol_ISO15693) as IR15693;
				if (connectlessInterface != null)
				{
					// Side effect: refreshes the static flag and the rate list from this coupler.
					SetAllowedDataRates(coupler);
					return true;
				}
			}
			return false;
		}


		public override string ToolTipText
		{
			get
			{
				return "Changing the Vicinity Communication Mode";
			}
		}

		public override string DescriptionText
		{
			get
			{
				return "This command selects the communication parameters for vicinity cards.";
			}
		}

		public override string[] Arborescence
		{
			get { return _arborescence; }
		}

		public override IScriptCommand CloneWithSameArgs()
		{
			// The object initializer goes through the copying setter, so the clone keeps its own
			// object and event wiring.
			var clone = new CSeqCl_ChangeVicinityCommunication { ChangeVicinityCommunication = ChangeVicinityCommunication };
			return clone;
		}

		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);

			// On failure the result is flagged as failed.
			if (!ExecuteNativeCommand(_clChangeVicinityCommunication, coupler, args, parent))
			{
				Result.Failed = true;
				return;
			}
		}
	}
}
