namespace LanraRa.ScriptCommand.R7816
{
	#region

	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Xml.Serialization;
	using MPModel.Conversions;
	using LanraRa.BusinessObjects;
	using LanraRa.Resources;
	using LanraRa.Resources.Collections;
	using LanraRa.ScriptCommand.Bases;
	using LanraRa.ScriptCommand.Interfaces;
	using LanraRa.ScriptCommand.PropertyParameters;
	using MPSDK;
	using MPSDK.Protocol;
	using MPSDK.SmartCard;

	#endregion

	/// <summary>
	/// The c r 7816 send receive b.
	/// </summary>
	public class CR7816SendReceiveB : CAbstractCommand, IScriptCommand
	{
		#region Constants
		/// <summary>
		/// Upper bound for both the data length in bytes and the expected reply length in the
		/// editor.
		/// </summary>
		private const int MaxBytes = 65535;
		#endregion
		#region Fields
		/// <summary>
		///     Chemin d'accès du répertoire correspondant à la commande
		/// </summary>
		private readonly string[] _arborescence = new[] { "ISO7816", "Send", "Send Receive" };

		/// <summary>
		/// The number of bytes expected.
		/// </summary>
		private int _nbBytesExpected;

		/// <summary>
		/// The _nb b send.
		/// </summary>
		private int _nbBytesSend = 1;

		/// <summary>
		/// The _string to send.
		/// </summary>
		private string _stringToSend = "00";

		/// <summary>
		/// The _timeo.
		/// </summary>
		private int _timeo;
		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the nb bytes send.
		/// </summary>
		[XmlElement]
		public int NbBytesSend
		{
			get
			{
				return _nbBytesSend;
			}

			set
			{
				_nbBytesSend = value;
				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the string to send.
		/// </summary>
		[XmlElement]
		public string StringToSend
		{
			get
			{
				return _stringToSend;
			}

			// Setting the data string also recomputes the byte count as half its length, so
			// "A0B1C2" gives 3; an odd trailing digit is dropped and null gives 0.
			set
			{
				_stringToSend = value;
				if (_stringToSend != null)
				{
					_nbBytesSend = _stringToSend.Length / 2;
				}
				else
				{
					_nbBytesSend = 0;
				}

				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the nb bytes expected.
		/// </summary>
		[XmlElement]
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
		/// Gets or sets the sr time out.
		/// </summary>
		[XmlElement]
		public int SRTimeOut
		{
			get
			{
				return _timeo;
			}

			set
			{
				_timeo = value;
				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}
		#endregion
		#region Public methods

		/// <summary>
		/// Gets the default name.
		/// </summary>
		[XmlIgnore]
		public override string DefaultName
		{
			get
			{
				return ("ISO7816").Trim() + ":" + "Send Receive";
			}
		}

		/// <summary>
		/// Gets the in parameter.
		/// </summary>
		[XmlIgnore]
		public override string InParameter
		{
			get
			{
				var oSb = new StringBuilder();
				oSb.Append("Data: " + StringToSend);
				return oSb.ToString();
			}
		}

		/// <summary>
		/// Gets the out parameter.
		/// </summary>
		[XmlIgnore]
		public override string OutParameter
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// The get properties.
		/// </summary>
		/// <returns>
		/// The System.Collections.Generic.IEnumerable`1[T -> LanraRa.ScriptCommand.PropertyParameters.PropertyField].
		/// </returns>
		public override IEnumerable<PropertyField> GetProperties()
		{
			var ostPropertyField = new List<PropertyField>
									   {
										   new StringTextBoxPropertyField(
											   "Data to Send", 
											   "Defines the number of characters to be received from the smart card", 
											   PropertyHelper<CR7816SendReceiveB>.GetProperty(t => t.StringToSend), 
											   FieldType.HexaStringTextBoxWithByteCount, 
											   MaxBytes, 
											   0, 
											   this), 
										   new NumericUpDownField(
											   "Expected Bytes Number", 
											   "Number of bytes expected in response to the command.", 
											   PropertyHelper<CR7816SendReceiveB>.GetProperty(t => t.NbBytesExpected), 
											   FieldType.NumericUpDown, 
											   0, 
											   MaxBytes, 
											   this), 
										   new NumericUpDownField(
											   COMMAND_TIMEOUT, 
											   "Timeout in etu", 
											   PropertyHelper<CR7816SendReceiveB>.GetProperty(t => t.SRTimeOut), 
											   FieldType.NumericUpDown, 
											   0, 
											   Int32.MaxValue, 
											   this) { Unit = CMeasureUnitValues.Etu }
									   };
			return ostPropertyField;
		}

		public override bool Exists(ICoupler coupler)
		{
			if (coupler == null) return false;
			var p1 = coupler.GetProtocolInterface(EProtocolInterface.Interface_ISO7816) as IR7816;
			return p1 != null;
		}

		/// <summary>
		///     Renvoi la description de la fonction
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "Send Receive";
			}
		}

		/// <summary>
		///     Renvoi la description de la fonction
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "This function may be used to implement proprietary protocols. A data buffer is transmitted to the card, then the\nreader waits for data coming from the card until all the desired data is received or the timeout expires\nIf the expected number of bytes is 0, the function returns when all characters are sent.\nThere is no protocol support.\nWhen characters are transmitted, the character guard-time used is the EGT.\nBetween the leading edge of the start bit of the last character sent by the MP300 and the start bit of the first\ncharacter sent by the card, BWT is used as time-out.\nAt least, the time-out between two consecutive characters sent by the card is CWT.\nIf BWT or CWT is set to 0, it is forced to 1 etu.";
			}
		}

		/// <summary>
		///     Return clone of this instance
		/// </summary>
		/// <returns>
		///     Return clone of this instance
		/// </returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			// StringToSend is assigned after NbBytesSend and overwrites it with half the string
			// length, so the clone's byte count always follows its data string.
			var stmp = new CR7816SendReceiveB
						   {
							   Name = Name, 
							   ExpectedReturnCode = ExpectedReturnCode, 
							   NbBytesExpected = _nbBytesExpected, 
							   NbBytesSend = _nbBytesSend, 
							   StringToSend = _stringToSend, 
							   SRTimeOut = _timeo
						   };
			return stmp;
		}

		/// <summary>
		///     Return Tree View
		/// </summary>
		/// <returns> Table of string </returns>
		public override string[] Arborescence
		{
			get
			{
				return _arborescence;
			}
		}

		/// <summary>
		///     Fonction ExecuteNative instanciée
		/// </summary>
		/// <param name="coupler"> </param>
		/// <param name="args"> </param>
		/// <param name="parent"> </param>
		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);

			var r7816 = coupler.GetProtocolInterface(EProtocolInterface.Interface_ISO7816) as IR7816;
			var t = CHexTools.ConvertHexStringToBytes(StringToSend);
			var frame = new CFrame();
			// Only NbBytesSend bytes of the converted data are written to the frame, starting at
			// offset 0.
			frame.WriteData(0, t, NbBytesSend);
			// An expected count of 0 makes the call return once all bytes are sent; the timeout is
			// given in etu.
			var rframe = r7816.SendFrameB(frame, NbBytesExpected, SRTimeOut);
			// A null reply is logged as text instead of failing, so a silent card still produces a
			// result line.
			if (rframe != null)
			{
				Result.AppendLine(rframe.ToString("-"));
			}
			else
			{
				Result.AppendLine("No frame received");
			}
		}
		#endregion
	}
}
