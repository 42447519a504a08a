namespace LanraRa.ScriptCommand.R7816.OutStandard
{
	#region

	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Xml.Serialization;
	using LanraRa.BusinessObjects;
	using LanraRa.Resources;
	using LanraRa.Resources.Collections;
	using LanraRa.ScriptCommand.Bases;
	using LanraRa.ScriptCommand.Interfaces;
	using LanraRa.ScriptCommand.PropertyParameters;
	using MPSDK;
	using MPSDK.Protocol;

	#endregion

	/// <summary>
	/// The c r 7816_ initial etu.
	/// </summary>
	public class CR7816_InitialEtu : CAbstractCommand, IScriptCommand
	{
		#region Fields
		/// <summary>
		///     Chemin d'accès du répertoire correspondant à la commande
		/// </summary>
		private readonly string[] m_arborescence = new[] { "ISO7816", "Configure", "Initial etu" };

		/// <summary>
		/// The m_param.
		/// </summary>
		[XmlElement]
		private int m_param = 372;

		#endregion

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

		/// <summary>
		/// Gets the default name.
		/// </summary>
		[XmlIgnore]
		public override string DefaultName
		{
			get
			{
				return ("ISO7816").Trim() + ":" + "Initial etu";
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
				// The invariant culture fixes the thousands separator, so 2048 always shows as
				// "2,048".
				string szParam = "Initial etu: " + Param.ToString("N0", CultureInfo.InvariantCulture)
								 + CMeasureUnitValues.ClockCycles;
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
			// The editor limits the width to 0 to 2048 clock cycles, with 0 meaning automatic
			// detection.
			var ostPropertyField = new NumericUpDownField(
				"Initial Etu Width", 
				"Sets the initial etu width, in clock cycle.\r\nIf set to 0, the initial ETU width will be detected on the first byte of ATR (TS).\r\nIf set to a value different from 0, the automatic detection of ETU width is disabled and the specified value is used instead.", 
				PropertyHelper<CR7816_InitialEtu>.GetProperty(t => t.Param), 
				FieldType.NumericUpDown, 
				0, 
				2048, 
				this) { Unit = "clock cycles" };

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
				return "Initial etu";
			}
		}

		/// <summary>
		///     Renvoi la description de la fonction
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "Used to force the initial etu when getting ATR.";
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
				return m_arborescence;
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
			// The default of 372 clock cycles is what a new command holds until edited; the clone
			// copies the current value.
			var stmp = new CR7816_InitialEtu { Name = Name, ExpectedReturnCode = ExpectedReturnCode, Param = Param };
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
			// The etu width in clock cycles goes to the device unchanged; 0 makes the device
			// detect it from the TS byte of the ATR.
			r7816.ChangeProtocolParameters((uint)MPSDK.Protocol.R7816.ERET_Parameters.ERET_PROTOCOL_T1_INITIAL_ETU, (uint)m_param);
		}
	}
}
