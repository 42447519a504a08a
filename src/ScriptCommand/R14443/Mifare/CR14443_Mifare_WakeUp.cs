using System;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.Mifare
{
	/// <summary>
	/// ScriptCommand class to generate Wake Up command for a given Mifare card.
	/// </summary>
	public class CR14443_Mifare_WakeUp : CAbstractCommand, IScriptCommand
	{
		#region Constants
		/// <summary>
		/// Menu path under which this command is listed.
		/// </summary>
		readonly string[] m_arborescence = { "MIFARE", "Classic", "Wake Up" };
		#endregion

		#region --- Attributes ---

		/// <summary>
		/// Selection mode : all or Idle card(s)
		/// </summary>
		private EMifareRequestMode m_mode = EMifareRequestMode.ALL;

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
		/// Gets or sets the mode.
		/// </summary>
		/// <value>The mode.</value>
		[XmlElement]
		public EMifareRequestMode Mode
		{
			get { return m_mode; }
			set
			{
				if (m_mode != value)
				{
					m_mode = value;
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
				return "MIFARE".Trim() + " Classic:Wake Up";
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
			CR14443_Mifare_WakeUp cloneCom = new CR14443_Mifare_WakeUp
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode,
				Mode = m_mode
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
		/// MIFARE Classic Wake Up
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "MIFARE Classic Wake Up";
			}
		}

		/// <summary>
		/// A card in HALT state will enter the READY state if it receives WAKE UP command.
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "A card in HALT state will enter the READY state if it receives WAKE UP command.";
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

		#region Execute method (returns string)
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

			// The mode's integer value is sent as two hex digits, for example 1 becomes "01".
			string[] requestResult = pro.MifareRequest(((int)m_mode).ToString("X02"));

			if (requestResult[0] != "00000001")
				throw(new Exception(pro.MifareGetLastErrorCode()));

			// Keeps only characters 4 to 7 of the response, so a response shorter than 8
			// characters makes Substring throw ArgumentOutOfRangeException.
			Result.AppendLine(requestResult[1].Substring(4, 4));
		}
		#endregion //Execute method (returns string)
	}
}
