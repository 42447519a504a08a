namespace LanraRa.ScriptCommand.R7816.OutStandard
{
	#region

	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using LanraRa.BusinessObjects;
	using LanraRa.Resources;
	using LanraRa.ScriptCommand.Bases;
	using LanraRa.ScriptCommand.Interfaces;
	using LanraRa.ScriptCommand.PropertyParameters;
	using MPSDK;
	using MPSDK.Protocol;

	#endregion

	/// <summary>
	/// The c r 7816_ check atr.
	/// </summary>
	public class CR7816_CheckAtr : CAbstractCommand, IScriptCommand
	{
		#region Fields
		/// <summary>
		///     Chemin d'accès du répertoire correspondant à la commande
		/// </summary>
		private readonly string[] _arborescence = new[] { "ISO7816", "Configure", "Check ATR" };

		/// <summary>
		/// The _sources.
		/// </summary>
		private readonly Dictionary<string, object> _sources = new Dictionary<string, object> { { "OFF", 0 }, { "ON", 1 } };

		/// <summary>
		/// The _param.
		/// </summary>
		private int _param;
		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the param.
		/// </summary>
		[XmlElement]
		public int Param
		{
			get
			{
				return _param;
			}

			set
			{
				_param = value;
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
				return ("ISO7816").Trim() + ":" + "Check ATR";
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
				// Any nonzero Param is shown as ON, matching the way the value is passed straight
				// to the device.
				return "Check ATR: " + (Param == 0 ? "OFF" : "ON");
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
			// Param starts at 0 although the help text calls ON the default; the value passed to
			// the device is the field itself.
			var ostPropertyField = new RadioButtonPropertyField(
				"ATR Analysis", 
				"If value passed is OFF(0), no ATR analysis is performed and device active parameters will be applied. If value passed is ON (1 - default) the ATR is analysed and subsequent computed timings will be applied.... etc", 
				PropertyHelper<CR7816_CheckAtr>.GetProperty(t => t.Param), 
				true, 
				this) { ValueMapping = _sources };

			// Interface building...
			var sret = new List<PropertyField> { ostPropertyField };

			return sret;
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
				return "Check ATR";
			}
		}

		/// <summary>
		///     Renvoi la description de la fonction
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "Allow to perform ATR analysis.";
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
			var stmp = new CR7816_CheckAtr { Name = Name, ExpectedReturnCode = ExpectedReturnCode, Param = _param };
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
			// Param goes to the coupler unchanged as the ATR check flag; 0 turns analysis off.
			r7816.ChangeProtocolParameters((uint)MPSDK.Protocol.R7816.ERET_Parameters.ERET_PROTOCOL_T1_CHK_ATR, (uint)_param);
		}
	}
}
