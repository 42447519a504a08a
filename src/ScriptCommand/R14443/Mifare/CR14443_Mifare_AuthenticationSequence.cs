using System;
using System.Collections.Generic;
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess.Mifare;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.Mifare
{
	/// <summary>
	/// ScriptCommand class to generate Authentication sequence for a given Mifare card.
	/// </summary>
	public class CR14443_Mifare_AuthenticationSequence : CAbstractCommand, IScriptCommand
	{
		#region Constants
		/// <summary>
		/// Menu path under which this command is listed; the same three-level layout is shared by
		/// the other Classic commands.
		/// </summary>
		readonly string[] _arborescence = { "MIFARE", "Classic", "Authentication" };
		#endregion

		#region --- Attributes ---

		/// <summary>
		/// Key Mode for Mifare authentication.
		/// </summary>
		private CClMifareKey _mode = CClMifareKey.KeysList[0];

		/// <summary>
		/// Address Number.
		/// </summary>
		private string _address;

		/// <summary>
		/// Key number.
		/// </summary>
		private int _key;

		/// <summary>
		/// Gets or sets the mode.
		/// </summary>
		/// <value>The mode.</value>
		[XmlElement]
		public CClMifareKey Mode
		{
			get { return _mode; }
			set
			{
				// Only a real change raises the description event, so setting the same mode again
				// does not refresh the UI.
				if (_mode != value)
				{
					_mode = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		public int Key
		{
			get { return _key; }
			set
			{
				if (_key != value)
				{
					_key = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <value>The address.</value>
		public string Address
		{
			get { return _address; }
			set
			{
				if (_address != value)
				{
					_address = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}
		#endregion //--- Attributes ---		

		#region Command Overrides

		///<summary>
		/// Gets the type of this script command.
		///</summary>
		///<value>The type of the script command.</value>
		[XmlIgnore]
		public override EScriptCommandType ScriptCommandType
		{
			get
			{
				return EScriptCommandType.ScriptContactLessTypeMifareCommand;
			}
		}

		///<summary>
		/// Gets the default name of this type.
		///</summary>
		///<value>The default name.</value>
		[XmlIgnore]
		public override string DefaultName
		{
			get
			{
				return "MIFARE".Trim() + " Classic:Authentication";
			}
		}

		///<summary>
		/// Gets the in parameter string.
		///</summary>
		///<value>The in parameter.</value>
		[XmlIgnore]
		public override string InParameter
		{
			get
			{
				// Built fresh on each read, so it always reflects the current mode, key slot and
				// address.
				string sInParameter = string.Empty;
				sInParameter += "Mode: " + _mode + " - Key: " + _key + " - Address: " + _address;

				return (sInParameter);
			}
		}

		///<summary>
		/// Gets the out parameter string.
		///</summary>
		///<value>The out parameter.</value>
		[XmlIgnore]
		public override string OutParameter
		{
			get
			{
				return (string.Empty);
			}
		}

		#endregion

		///<summary>
		/// Gets all the user interface properties structures.
		///</summary>
		///<returns>A list of property structures as IEnumerable interface</returns>
		public override IEnumerable<PropertyField> GetProperties()
		{
			List<PropertyField> properties = new List<PropertyField>();

			// Choices come from CClMifareKey.KeysList keyed by Label; two entries with the same
			// Label would make ToDictionary throw.
			ComboBoxPropertyField comboBoxPropertyField = new ComboBoxPropertyField("Key Mode", "Key of the card.", PropertyHelper<CR14443_Mifare_AuthenticationSequence>.GetProperty(t => t.Mode), this)
			{
				PossibleValues = CClMifareKey.KeysList.ToList().ToDictionary(t => t.Label, t => (object)t)
			};
			properties.Add(comboBoxPropertyField);

			// The reader slot is limited to 0..15 in the UI, which keeps _key.ToString("X02") at
			// exactly two hex digits.
			properties.Add(
				new NumericUpDownField("Key Address", "Address of the key loaded with the Load Key command (0 to 15).", PropertyHelper<CR14443_Mifare_AuthenticationSequence>.GetProperty(t => t.Key), FieldType.NumericUpDown, 0, 15, this));

			// The address is passed to the reader as typed hex text and is not checked or
			// converted here.
			properties.Add(
				new StringTextBoxPropertyField("Sector Trailer Address", "Address of the key in the card's memory (address of the sector trailer in hexa)", PropertyHelper<CR14443_Mifare_AuthenticationSequence>.GetProperty(t => t.Address), FieldType.HexaStringTextBox, this));

			return properties;
		}

		public override bool Exists(ICoupler coupler)
		{
			if (coupler == null)
				return false;

			// don't check the protocol, just that it exists
			IRMifare pro = coupler.GetProtocolInterface(EProtocolInterface.CONTACTLESS_MIFARE) as IRMifare;
			return !(pro == null);
		}

		/// <summary>
		/// MIFARE Classic Authentication Sequence
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "MIFARE Classic Authentication Sequence";
			}
		}

		/// <summary>
		/// Authentication must be performed before any read/write operation with the card. 
		/// This function starts the authentication sequence. If the selected key (store with Load Key) and the key of the card match, 
		/// the authentication is effected and the data will be encrypted in the future exchanges.
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "Authentication must be performed before any read/write operation with the card. This function starts the authentication sequence. " +
				"If the selected key (store with Load Key) and the key of the card match, the authentication is effected and the data will be encrypted in the future exchanges.";
			}
		}

		/// <summary>
		/// Gets the arborescence.
		/// </summary>
		/// <value>The arborescence.</value>
		public override string[] Arborescence
		{
			get { return (_arborescence); }
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			// Mode, key and address go through the property setters, so the clone raises the same
			// description events as a manual edit.
			CR14443_Mifare_AuthenticationSequence cloneCom = new CR14443_Mifare_AuthenticationSequence()
			                                                 	{
			                                                 		Name = Name,
			                                                 		ExpectedReturnCode = ExpectedReturnCode,
			                                                 		Address = _address,
			                                                 		Key = _key,
			                                                 		Mode = _mode
			                                                 	};
			return (cloneCom);
		}

		#region Execute methode (returns string)
		///<summary>
		/// Executes Native Interface command on a coupler.
		///</summary>
		///<param name="coupler">The whole device where we send the command to.</param>
		///<param name="args">The script command extended args.</param>
		///<param name="parent">The composite command parent.</param>
		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);

			// The reader encodes key A as "00" and key B as "04"; any mode other than KEY_B falls
			// back to key A.
			string strMifareKeyAB = "00";

			// Convert properties (Mode) into string used by lower tester.
			if (_mode == CClMifareKey.KEY_B)
			{
				strMifareKeyAB = "04";
			}

			// This is a hard cast, unlike the soft cast in Exists, so a coupler without the
			// interface throws InvalidCastException or, if it returns null, a
			// NullReferenceException on the next call.
			IRMifare pro = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.CONTACTLESS_MIFARE);

			// _key is formatted as two uppercase hex digits, so slot 10 is sent as "0A".
			string strReturn = pro.MifareAuthenticationSequence(strMifareKeyAB, _key.ToString("X02"), _address);
			// "00000001" is the only success status; anything else throws with the reader's last
			// error text, and Result is left unchanged.
			if (strReturn != "00000001")
				throw(new Exception(pro.MifareGetLastErrorCode()));

			Result.AppendLine(strReturn);
		}
		#endregion //Execute methode (returns string)

	}
}
