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
	/// The c r 7816_ error signal.
	/// </summary>
	public class CR7816_ErrorSignal : CAbstractCommand, IScriptCommand
	{
		#region Fields
		/// <summary>
		///     Chemin d'accès du répertoire correspondant à la commande
		/// </summary>
		private readonly string[] _arborescence = new[] { "ISO7816", "Configure", "Parity Error Signal" };

		/// <summary>
		/// The m_param.
		/// </summary>
		[XmlElement]
		private int m_param;
		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the param.
		/// </summary>
		public int Param
		{
			get
			{
				return m_param;
			}

			set
			{
				m_param = value;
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
				return ("ISO7816").Trim() + ":" + "Parity Error Signal";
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
				// Any nonzero Param is reported as Enabled.
				string szParam = "Error Signal: " + (Param == 0 ? "Disabled" : "Enabled");
				return szParam;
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
			// Interface building...
			var ostPropertyField = new RadioButtonPropertyField(
				"Error Signal Handling", 
				"Enables or disable the error signal handling", 
				PropertyHelper<CR7816_ErrorSignal>.GetProperty(t => t.Param), 
				true, 
				this)
										   {
											   ValueMapping =
												   new Dictionary<string, object>
												   {
													   {
														   "Enable", 
														   1
													   }, 
													   {
														   "Disable", 
														   0
													   }
												   }
										   };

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
				return "Signal Error";
			}
		}

		/// <summary>
		///     Renvoi la description de la fonction
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "Used to disable or enable the error signal handling.";
			}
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
		///     Return clone of this instance
		/// </summary>
		/// <returns>
		///     Return clone of this instance
		/// </returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			// The clone copies only Param besides name and expected return code.
			var stmp = new CR7816_ErrorSignal { Name = Name, ExpectedReturnCode = ExpectedReturnCode, Param = m_param };
			return stmp;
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
			// Param is passed unchanged: 0 disables error signal handling, 1 enables it.
			r7816.ChangeProtocolParameters((uint)MPSDK.Protocol.R7816.ERET_Parameters.ERET_PROTOCOL_T1_ERROR_SIGNAL, (uint)m_param);
		}
	}
}
