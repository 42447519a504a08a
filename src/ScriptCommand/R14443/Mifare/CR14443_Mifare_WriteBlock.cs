using System;
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.Mifare
{
	/// <summary>
	/// ScriptCommand class to write block Mifare.
	/// </summary>
	public class CR14443_Mifare_WriteBlock : CAbstractCommand, IScriptCommand
	{
		#region Constants
		/// <summary>
		/// Menu path under which this command is listed.
		/// </summary>
		readonly string[] _arborescence = { "MIFARE", "Classic", "Write Block" };
		#endregion

		#region --- Attributes ---

		/// <summary>
		/// Block number to write (0 to 63).
		/// </summary>
		private int _blockNumber;

		/// <summary>
		/// ASCII-hex string of 32 characters representing the 16 bytes to write.
		/// </summary>
		private string _data;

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
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		[XmlElement]
		public string Data
		{
			get { return _data; }
			set
			{
				if (_data != value)
				{
					_data = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}
		#endregion //--- Attributes ---		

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
				return "MIFARE".Trim() + " Classic:Write Block";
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

				sInParameter += "Block Number: " + _blockNumber + " - Data: " + _data;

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

		///<summary>
		/// Gets all the user interface properties structures.
		///</summary>
		///<returns>A list of property structures as IEnumerable interface</returns>
		public override IEnumerable<PropertyField> GetProperties()
		{
			List<PropertyField> properties = new List<PropertyField>();

			// Same 0..63 limit as the read command, which keeps the block number at two hex
			// digits.
			properties.Add(
				new NumericUpDownField("Block Number", "Block number to write (0 to 63).", PropertyHelper<CR14443_Mifare_WriteBlock>.GetProperty(t => t.BlockNumber), FieldType.NumericUpDown, 0, 63, this));
			// The field expects 32 hex characters, which is 16 bytes, one full block.
			properties.Add(
				new StringTextBoxPropertyField("Data to Write", "ASCII-hex string of 32 characters representing the 16 bytes to write.", PropertyHelper<CR14443_Mifare_WriteBlock>.GetProperty(t => t.Data),
				 FieldType.HexaStringTextBoxWithByteCount, 32, 0, this));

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
		/// MIFARE Classic Write Block
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "MIFARE Classic Write Block";
			}
		}

		/// <summary>
		/// This function writes one block of 16 bytes to a selected and authenticated card.
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "This function writes one block of 16 bytes to a selected and authenticated card.";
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

			IRMifare pro = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.CONTACTLESS_MIFARE);

			// The data is sent as typed; its length and content are not checked here.
			string strReturn = pro.MifareWriteBlock(_blockNumber.ToString("X2"), _data);

			// On any status other than "00000001" this throws, so Result records only successful
			// writes.
			if (strReturn != "00000001")
				throw(new Exception(pro.MifareGetLastErrorCode()));

			Result.AppendLine(strReturn);
		}
		#endregion //Execute methode (returns string)

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			// Properties are set through the setters, so the clone raises the same change events
			// as a manual edit.
			CR14443_Mifare_WriteBlock cloneCom = new CR14443_Mifare_WriteBlock
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode,
				BlockNumber = _blockNumber,
				Data = _data
			};
			return (cloneCom);
		}
	}
}
