using System;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.Mifare
{
	/// <summary>
	/// ScriptCommand class to select a Mifare card.
	/// </summary>
	public class CR14443_Mifare_Select : CAbstractCommand, IScriptCommand
	{
		#region Constants
		/// <summary>
		/// Menu path under which this command is listed.
		/// </summary>
		readonly string[] m_arborescence = { "MIFARE", "Classic", "Select" };
		#endregion

		#region --- Attributes ---
		/// <summary>
		/// Card number to select.
		/// </summary>
		private string m_SerialNumber;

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
		/// Gets or sets the serial number.
		/// </summary>
		/// <value>The serial number.</value>
		[XmlElement]
		public string SerialNumber
		{
			get { return m_SerialNumber; }
			set
			{
				// Raises the event only when the value really changes; Execute does not use this
				// serial number.
				if (m_SerialNumber != value)
				{
					m_SerialNumber = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}		///<summary>
		/// Gets the default name of this type.
		///</summary>
		///<value>The default name.</value>
		[XmlIgnore]
		public override string DefaultName
		{
			get
			{
				return "MIFARE".Trim() + " Classic:Select";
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
				// Always empty, because the selection uses the context UID rather than any
				// parameter of this command.
				string sInParameter = string.Empty;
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
		/// Creats a clone of this specific script command with the same arguments.
		///</summary>
		///<returns>A clone of this specific script command with the same arguments</returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			CR14443_Mifare_Select cloneCom = new CR14443_Mifare_Select
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode,
				SerialNumber = m_SerialNumber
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
		/// MIFARE Classic Select Cascade level 1
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "MIFARE Classic Select Cascade level 1";
			}
		}

		/// <summary>
		/// This function selects the card with the specified serial number. 
		/// It returns one byte information about the card selected 
		/// (for more information, see MIFARE documentation) (Cascade level 1).
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "This function selects the card with the specified serial number. It returns one byte information about the card selected " +
				"(for more information, see MIFARE documentation) (Cascade level 1).";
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

		#region Execute methode (returns datas)
		///<summary>
		/// Executes Native Interface command on a coupler.
		///</summary>
		///<param name="coupler">The whole device where we send the command to.</param>
		///<param name="args">The script command extended args.</param>
		///<param name="parent">The composite command parent.</param>
		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);

            // A hard cast that assumes Exists returned true for this coupler.
            IRMifare pro = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.CONTACTLESS_MIFARE);

			// Note : Selection of the card via the serial number is done using 
			//		the CPersistentContext class.
			string[] selectResult = pro.MifareSelect(CPersistentContext.NativeUIDMiFare);

			// Element 1 holds the SAK byte and is read only when the status is "00000001".
			if (selectResult[0] != "00000001")
				throw(new Exception(pro.MifareGetLastErrorCode()));

			Result.AppendLine(string.Format(" SAK: {0}", selectResult[1]));
		}
		#endregion //Execute methode (returns datas)
	}
}
