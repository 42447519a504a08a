using System;
using System.Collections.Generic;
using System.Linq;
using MPModel.Conversions;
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
	/// ScriptCommand class to load key Mifare.
	/// </summary>
	public class CR14443_Mifare_LoadKey : CAbstractCommand, IScriptCommand
	{
		#region Constants
		/// <summary>
		/// Menu path under which this command is listed.
		/// </summary>
		readonly string[] _arborescence = { "MIFARE", "Classic", "Load Key" };
		#endregion

		#region --- Attributes ---

		/// <summary>
		/// Key Mode for Mifare authentication.
		/// </summary>
		private CClMifareKey _mode = CClMifareKey.KeysList[0];

		/// <summary>
		/// Block Number
		/// </summary>
		private int _blockNumber;

		/// <summary>
		/// Key value.
		/// </summary> 
		private string _key;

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
				if (_mode != value)
				{
					_mode = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Gets or sets the block number.
		/// </summary>
		/// <value>The block number.</value>
		[XmlElement]
		public int BlockNumber
		{
			get { return _blockNumber; }
			set
			{
				if (_blockNumber != value)
				{
					_blockNumber = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		[XmlElement]
		public string Key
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
				return "MIFARE".Trim() + " Classic:Load Key";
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
				string sInParameter = string.Empty;
				sInParameter += "Mode: " + _mode + " - Sector Nb: " + _blockNumber + " - Key: " + _key;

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

			// Uses the same key list and Label mapping as the authentication command, so the same
			// A/B choices appear in both.
			ComboBoxPropertyField comboBoxPropertyField = new ComboBoxPropertyField("Key Mode", "Key to set.", PropertyHelper<CR14443_Mifare_LoadKey>.GetProperty(t => t.Mode), this)
			{
				PossibleValues = CClMifareKey.KeysList.ToList().ToDictionary(t => t.Label, t => (object)t)
			};
			properties.Add(comboBoxPropertyField);

			// Although the property is named BlockNumber, the field is labelled as a key slot and
			// limited to 0..15; an authentication command refers to that slot through its own Key
			// value.
			properties.Add(
				new NumericUpDownField("Key Address", "The sector number (0 to 15) where the key is load.", PropertyHelper<CR14443_Mifare_LoadKey>.GetProperty(t => t.BlockNumber), FieldType.NumericUpDown, 0, 15, this));

			// The field expects 12 hex characters, which is 6 bytes; _key is still passed to the
			// reader as typed.
			properties.Add(
				new StringTextBoxPropertyField("Key Value", "ASCII HEX string (12 characters) representing 6 bytes of the key.", PropertyHelper<CR14443_Mifare_LoadKey>.GetProperty(t => t.Key), FieldType.HexaStringTextBoxWithByteCount, 12, 0, this));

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
		/// MIFARE Classic Load Key
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "MIFARE Classic Load Key";
			}
		}

		/// <summary>
		/// This function loads a key into the RAM of the lower tester. Loading a key is mandatory to perform authentication operation. 
		/// No communication with the card is done.
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "This function loads a key into the RAM of the lower tester. Loading a key is mandatory to perform authentication operation. " +
				"No communication with the card is done.";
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
			CR14443_Mifare_LoadKey cloneCom = new CR14443_Mifare_LoadKey()
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode,
				Mode = _mode,
				BlockNumber = _blockNumber,
				Key = _key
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

			// Same encoding as the authentication command: "00" for key A and "04" for key B.
			string strMifareKeyAB = "00";

			// Convert properties (Mode) into string used by lower tester.
			if (_mode == CClMifareKey.KEY_B)
			{
				strMifareKeyAB = "04";
			}

            var pro = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.CONTACTLESS_MIFARE);

			// IntTo4Hex sends the slot as four hex digits, whereas the authentication command
			// sends its slot as two; keep each format as it is.
			string strReturn = pro.MifareLoadKey(strMifareKeyAB, CHexTools.IntTo4Hex(_blockNumber), _key);

			// Any status other than "00000001" throws with the reader's error and skips the Result
			// line.
			if (strReturn != "00000001")
				throw(new Exception(pro.MifareGetLastErrorCode()));

			Result.AppendLine(strReturn);
		}
		#endregion //Execute methode (returns string)

	}
}
