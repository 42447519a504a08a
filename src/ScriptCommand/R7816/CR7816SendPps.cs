namespace LanraRa.ScriptCommand.R7816
{
	#region

	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using MPModel.Conversions;
	using LanraRa.BusinessObjects;
	using LanraRa.Resources;
	using LanraRa.ScriptCommand.Bases;
	using LanraRa.ScriptCommand.Interfaces;
	using LanraRa.ScriptCommand.PropertyParameters;
	using LanraRa.ViewModels;
	using LanraRa.ViewModels.Interfaces;
	using MPSDK;
	using MPSDK.MPCom;
	using MPSDK.Protocol;
	using MPSDK.SmartCard;
	using MPSDK.SmartCard.P7816_3;

	#endregion

	/// <summary>
	/// The c r 7816 send pps.
	/// </summary>
	public class CR7816SendPps : CAbstractCommand, IScriptCommand
	{
		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CR7816SendPps"/> class.
		/// </summary>
		public CR7816SendPps()
		{
		}
		#endregion
		#region Fields
		/// <summary>
		///     Chemin d'accès du répertoire correspondant à la commande
		/// </summary>
		private readonly string[] _arborescence = new[] { "ISO7816", "Send", "PPS request" };

		private string _ppsRequest = string.Empty;

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the pps request.
		/// </summary>
		public string PpsRequest
		{
			get
			{
				return _ppsRequest;
			}

			set
			{
				// Setting the same request again raises no description change, so the command list
				// is not refreshed needlessly.
				if (_ppsRequest == value) return;
				_ppsRequest = value;
				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}

		#endregion

		/// <summary>
		/// Gets the default name.
		/// </summary>
		[XmlIgnore]
		public override string DefaultName
		{
			get
			{
				return ("ISO7816").Trim() + ":" + "PPS request";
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
				return _ppsRequest;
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
			return new List<PropertyField> { new CustomPropertyField(BuildInterface(), this) };
		}

		/// <summary>
		/// The build interface.
		/// </summary>
		/// <returns>
		/// The LanraRa.ViewModels.Interfaces.IParameterViewModel.
		/// </returns>
		private IParameterViewModel BuildInterface()
		{
			// The PPS request is edited in a dedicated view model rather than a generic field, so
			// the command exposes a single custom property.
			var parameterViewModel = new SendPPSViewModel(this);

			return parameterViewModel;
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
				return "Send a PPS (Protocol and Parameters Selection) request";
			}
		}

		/// <summary>
		///     Renvoi la description de la fonction
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "Send a Protocol and Parameters Selection request. A PPS request is used to  change the transmission protocol and the baudrate after any Answer To Reset indicating negotiable mode.";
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
			// PpsRequest goes through its setter here, so the clone raises its own description
			// change.
			var stmp = new CR7816SendPps
						   {
							   Name = Name, 
							   ExpectedReturnCode = ExpectedReturnCode, 
							   PpsRequest = _ppsRequest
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

			// Dashes are stripped before hex conversion, so "FF-10-95" and "FF1095" yield the same
			// PPS bytes.
			var ppss = CHexTools.ConvertHexStringToBytes(_ppsRequest.Replace("-", string.Empty));
			var ppsi = new CPps(ppss);

			// The card's echoed answer is compared with the request with its dashes removed, so a
			// request typed with dashes still matches an identical reply; any other difference is
			// logged as a refusal.
			var sresult = r7816.SendPPS(ppsi);

			// Check values
			if (sresult.ToString() == _ppsRequest.Replace("-", string.Empty))
			{
				Result.AppendLine(string.Format("PPS: {0}", sresult));
				return;
			}
			Result.AppendLine(string.Format("ERR: PPS Refused({0})", sresult));
		}
	}
}
