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
	/// ScriptCommand class to read block Mifare.
	/// </summary>
	public class CR14443_Mifare_ReadBlock : CAbstractCommand, IScriptCommand
	{
		#region Constants
		/// <summary>
		/// Menu path under which this command is listed.
		/// </summary>
		readonly string[] m_arborescence = { "MIFARE", "Classic", "Read Block" };
		#endregion

		#region --- Attributes ---

		/// <summary>
		/// Block number to read.
		/// </summary>
		private int m_BlockNumber;

		#region Properties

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

		/// <summary>
		/// Gets or sets the Sector Number.
		/// </summary>
		/// <value>The block number.</value>
		[XmlElement]
		public int BlockNumber
		{
			get { return m_BlockNumber; }
			set
			{
				// Writing the same value again does not refresh the UI.
				if (m_BlockNumber != value)
				{
					m_BlockNumber = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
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
				return "MIFARE".Trim() + " Classic:Read Block";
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

				sInParameter += "Block Number: " + m_BlockNumber;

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

		#endregion

		///<summary>
		/// Gets all the user interface properties structures.
		///</summary>
		///<returns>A list of property structures as IEnumerable interface</returns>
		public override IEnumerable<PropertyField> GetProperties()
		{
			List<PropertyField> properties = new List<PropertyField>();

			// Block numbers are limited to 0..63, which keeps ToString("X2") at two digits; for
			// example, 63 is sent as "3F".
			properties.Add(
				new NumericUpDownField("Block Number", "Block number to read (0 to 63).", PropertyHelper<CR14443_Mifare_ReadBlock>.GetProperty(t => t.BlockNumber), FieldType.NumericUpDown, 0, 63, this));

			return properties;
		}

		///<summary>
		/// Creats a clone of this specific script command with the same arguments.
		///</summary>
		///<returns>A clone of this specific script command with the same arguments</returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			CR14443_Mifare_ReadBlock cloneCom = new CR14443_Mifare_ReadBlock
			                                    	{
			                                    		Name = Name,
			                                    		ExpectedReturnCode = ExpectedReturnCode,
			                                    		BlockNumber = m_BlockNumber
			                                    	};
			return (cloneCom);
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
		/// MIFARE Classic Read Block
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "MIFARE Classic Read Block";
			}
		}

		/// <summary>
		/// This function reads one block of 16 bytes from a selected and authenticated card.
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "This function reads one block of 16 bytes from a selected and authenticated card.";
			}
		}

		/// <summary>
		/// Gets the arborescence.
		/// </summary>
		/// <value>The arborescence.</value>
		public override string[] Arborescence
		{
			get { return (m_arborescence); }
		}

		#region Execute method (returns datas)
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

			// Element 0 holds the status and element 1 holds the data; element 1 is read only
			// after the status check.
			string[] readResult = pro.MifareReadBlock(m_BlockNumber.ToString("X2"));

			// The block is read only after the status check, so a failed read never reaches
			// readResult[1].
			if (readResult[0] != "00000001")
				throw(new Exception(pro.MifareGetLastErrorCode()));

			Result.AppendLine(string.Format(" Data read: {0}", readResult[1]));
		}
		#endregion //Execute method (returns datas)
	}
}
