/*
 * Script command that locks the SWP channel against another channel and then sends up to 30 bytes
 * of user-supplied hex data as an SWP frame. Its properties hold the hex string, the byte count
 * derived from it, the lock status, the locked channel, the delay and the delay unit.
 * GetProperties builds the edit fields and keeps the delay field, so that a unit change can retune
 * its bounds through UpdateControls. ExecuteNative first calls Lock with the channel, status,
 * delay and unit, then turns the hex string into a CFrame and sends it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MPModel.Conversions;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RSWP.SWPConcurrentIO
{
	/// <summary>
	/// Every setter except Unit raises the description-change event even when the value is
	/// unchanged; Unit reacts only when given a different instance.
	/// </summary>
	public class CRSwpSendReceive : CAbstractCommand , IScriptCommand
	{
		/// <summary>
		/// Store the name of the command space
		/// </summary>
		private readonly string[] _arborescence = {
			"LLC", "SWP (low level)", "Concurrent I/O", "Send Frame"
		};
		/// <summary>
		/// Provide the factory to instanciate a EUnit
		/// </summary>
		private readonly CContactEFactory _factory = new CContactEFactory();
		/// <summary>
		/// Frame limit in bytes; GetProperties doubles it to 60 hex characters for the text box.
		/// </summary>
		private readonly int _sendFrameMaxByte = 30;
		/// <summary>
		/// ProtocolLocked property 
		/// </summary>
		private EChannelIdentifier _channelIdentifier = EChannelIdentifier.Swp;
		/// <summary>
		/// Store the delay
		/// </summary>
		private int _delay = 120;
        /// <summary>
        /// Kept from the last GetProperties call so UpdateControls can change its bounds; it stays
        /// null until GetProperties has run.
        /// </summary>
        private PropertyParameters.NumericUpDownField _delayField;
		/// <summary>
		/// Store the lock status
		/// </summary>
		private ELockStatus _lockStatus = ELockStatus.LockIOWithDelay;
		private int _nbBytesExpected;
		private int _nbBytesSend;
		private string _stringToSend;
		/// <summary>
		/// Store the unit
		/// </summary>
		private CUnit _unit = new CUnit {Unit = EUnit.ETU};


		/// <summary>
		/// Get/Set the command Nb of bytes to be sent
		/// </summary>
		[System.Xml.Serialization.XmlElement]
		public int NbBytesSend
		{
			get
			{
				return _nbBytesSend;
			}
			set
			{
				// Sets the count directly; a later StringToSend assignment overwrites it.
				_nbBytesSend = value;
				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Get/Set the command Hexa byte frame to send
		/// </summary>
		[System.Xml.Serialization.XmlElement]
		public string StringToSend
		{
			get
			{
				return _stringToSend;
			}
			set
			{
				_stringToSend = value;
				// The byte count is half the hex length, rounded down: "A1B2C3" gives 3, an
				// odd-length "A1B" gives 1, and null gives 0.
				if (_stringToSend!=null) 
					_nbBytesSend = _stringToSend.Length/2;
				else
					_nbBytesSend = 0;

				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Get/Set the command Nb of bytes expected in return
		/// </summary>
		[System.Xml.Serialization.XmlElement]
		public int NbBytesExpected
		{
			get
			{
				return _nbBytesExpected;
			}
			set
			{
				_nbBytesExpected = value;
				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Get/Set the command ProtocolLocked
		/// </summary>	
		[System.Xml.Serialization.XmlElement]
		public EChannelIdentifier ProtocolLocked
		{
			get
			{
				return _channelIdentifier;
			}
			set
			{
				_channelIdentifier = value;
				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Get/Set the Lock status
		/// </summary>
		[System.Xml.Serialization.XmlElement]
		public ELockStatus LockStatus
		{
			get
			{
				return _lockStatus;
			}
			set
			{
				_lockStatus = value;
				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Get/Set the delay
		/// </summary>
		[System.Xml.Serialization.XmlElement]
		public int Delay
		{
			get
			{
				return _delay;
			}
			set
			{
				_delay = value;
				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// List the unit
		/// </summary>
		public CUnit[] ListUnit
		{
			get
			{
				// Units offered by the factory; its first entry is the fallback the Unit getter
				// uses.
				return _factory.ListEUnitusTons;
			}
		}
		/// <summary>
		/// Get/Set the unit
		/// </summary>
		[System.Xml.Serialization.XmlElement]
		public CUnit Unit
		{
			get
			{
				// Falls back to the factory's first unit, and stores it, when no unit is set or
				// its label is null.
				if (ReferenceEquals(_unit, null) || _unit.Label==null) 
					_unit = _factory.ListEUnitusTons[0];
				return _unit;
			}
			set
			{
				// The comparison is by reference, so an equal but distinct CUnit instance still
				// counts as a change.
				if (!ReferenceEquals(_unit, value))
				{
					_unit = value;
					// Bounds are refreshed before listeners are notified, so the delay field
					// already matches the new unit.
					UpdateControls();
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}
		[System.Xml.Serialization.XmlIgnore]
		public int MinDelay
		{
			get
			{
				// The lower bound depends on the unit: 1 for ETU and 120 for any other. It reads
				// the field, not the Unit getter, so no fallback happens here.
				if (_unit.Unit==EUnit.ETU)
					return 1;
				else
					return 120;
			}
		}
		[System.Xml.Serialization.XmlIgnore]
		public int MaxDelay
		{
			get
			{
				// The upper bound is 1310 for ETU and 1310700 otherwise. The default delay of 120
				// lies inside both ranges.
				if (_unit.Unit==EUnit.ETU)
					return 1310;
				else
					return 1310700;
			}
		}
		/// <summary>
		/// <see cref="ICommand.DefaultName"/>
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public override string DefaultName
		{
			get
			{
				// Produces "SWP:Concurrent I/O Send Frame".
				return "SWP".Trim() + ":Concurrent I/O Send Frame"; // no localization
			}
		}

		/// <summary>
		/// <see cref="ICommand.InParameter"/>
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public override string InParameter
		{
			get
			{
				StringBuilder paramBuilder = new StringBuilder();
				paramBuilder.Append("Data:" + StringToSend);
				paramBuilder.Append(" Status:" + LockStatus);
				// Delay and unit label are appended only when the status is LockIOWithDelay, for
				// example "Data:A1B2 Status:LockIOWithDelay Delay:120 " followed by the label.
				if (LockStatus==ELockStatus.LockIOWithDelay)
					paramBuilder.Append(" Delay:" + Delay + " " + Unit.Label);

				return paramBuilder.ToString();
			}
		}

		/// <summary>
		/// <see cref="ICommand.OutParameter"/>
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public override string OutParameter
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// <see cref="ICommand.GetProperties"/>
		/// </summary>
		public override IEnumerable<PropertyField> GetProperties()
		{
			// 30 bytes at two hex characters each gives a 60-character limit.
			int maxHexaChar = _sendFrameMaxByte * 2;
			StringTextBoxPropertyField ret1 = new StringTextBoxPropertyField("Frame : ", "Hexadecimal data to be sent", PropertyHelper<CRSwpSendReceive>.GetProperty(t => t.StringToSend), FieldType.HexaStringTextBoxWithByteCount, maxHexaChar, 0, this);
			// Bounds come from the current unit. Replacing _delayField here means UpdateControls
			// adjusts the newest field.
			_delayField = new NumericUpDownField("Delay", "Delay between the next C7 transition and the transmission of the data contains in the IO buffer.", PropertyHelper<CRSwpSendReceive>.GetProperty(t => t.Delay), FieldType.NumericUpDown, MinDelay, MaxDelay, this);
			// The combo box defaults to the label of the current unit, after the Unit getter has
			// applied its fallback.
			ComboBoxPropertyField ret3 = new ComboBoxPropertyField("Unit", "The unit chosen for the Delay time.", PropertyHelper<CRSwpSendReceive>.GetProperty(t => t.Unit), this) { PossibleValues = new Dictionary<string, object>(), DefaultValue = Unit.Label };
			// Labels become dictionary keys, so two units with the same label would make Add
			// throw.
			foreach (var item in ListUnit)
				ret3.PossibleValues.Add(item.Label, item);
			var ret = new List<PropertyField>
				{   
					ret1,
					_delayField,
					ret3
				};
			return ret;
		}

		private void UpdateControls()
		{
			// Before GetProperties has built the field there is nothing to update.
			if (_delayField==null)
				return;
			_delayField.MinValue = MinDelay;
			_delayField.MaxValue = MaxDelay;

		}

		public override bool Exists(MPSDK.ICoupler coupler)
		{
			// A null coupler, or an SWP interface that is missing or not IRSwp, makes the command
			// unavailable instead of throwing.
			if (coupler == null)
				return false;
			var protocol = coupler.GetProtocolInterface(EProtocolInterface.Swp) as IRSwp;
			return protocol != null;
		}

		/// <summary>
		/// <see cref="ICommand.ToolTipText"/>
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "Send Receive";
			}
		}

		/// <summary>
		/// <see cref="ICommand.DescriptionText"/>
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "With this command you can finely tune the synchronization of emitted characters between ISO and SWP " +
					   "channels. This frame will be sent after the transmission of the next ISO frame.";
			}
		}

		/// <summary>
		/// <see cref="ICommand.Arborescence"/>
		/// </summary>
		public override string[] Arborescence
		{
			get
			{
				return _arborescence;
			}
		}


		/// <summary>
		/// <see cref="ICommand.CloneWithSameArgs"/>
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
			// Initializer order matters: StringToSend is assigned after NbBytesSend, so the copy's
			// byte count is recomputed from the string. Unit shares the source's CUnit instance.
			return new CRSwpSendReceive
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode,
				NbBytesExpected = _nbBytesExpected,
				NbBytesSend = _nbBytesSend,
				StringToSend = _stringToSend,
				LockStatus = _lockStatus,
				ProtocolLocked = _channelIdentifier,
				Unit = _unit,
				Delay = _delay
			};
		}


		/// <summary>
		/// <see cref="ICommand.ExecuteNative"/>
		/// </summary>
		public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);
			IRSwp swpProtocol = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.Swp);
			// Lock is called before the frame is built and sent. It uses the Unit getter, so a
			// missing unit falls back to the factory's first entry.
			swpProtocol.Lock(ProtocolLocked, LockStatus, Delay, Unit.Unit);

			// The hex text becomes raw bytes, and NbBytesSend, derived from the same string, is
			// passed alongside them to WriteData.
			byte[] dataToSend = CHexTools.ConvertHexStringToBytes(StringToSend);

			CFrame frameToSend = new CFrame();
			frameToSend.WriteData(0, dataToSend, NbBytesSend);

			swpProtocol.SendFrame(frameToSend);
		}
	}
}
