namespace LanraRa.ScriptCommand.R7816.OutStandard
{
	#region

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;
	using MPModel.Conversions;
	using LanraRa.BusinessObjects;
	using LanraRa.Resources;
	using LanraRa.ScriptCommand.Bases;
	using LanraRa.ScriptCommand.Interfaces;
	using LanraRa.ScriptCommand.PropertyParameters;
	using MPSDK;
	using MPSDK.Protocol;
	using MPSDK.SmartCard.P7816_3;

	#endregion

	/// <summary>
	/// The c r 7816_ current FD.
	/// </summary>
	public class CR7816_CurrentFD : CAbstractCommand, IScriptCommand
	{
		#region Fields

		/// <summary>
		///     Define Clock Count Field
		/// </summary>
		private StringTextBoxPropertyField _clockCountField;

		/// <summary>
		///     Chemin d'accès du répertoire correspondant à la commande
		/// </summary>
		private readonly string[] m_arborescence = new[] { "ISO7816", "Configure", "Current F/D" };

		/// <summary>
		/// The m_di.
		/// </summary>
		[XmlElement]
		private CDi m_di = CDiList.ListeDi[1];

		/// <summary>
		/// The m_fi.
		/// </summary>
		[XmlElement]
		private CFi m_fi = CFiList.ListeFi[0];
		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the fi.
		/// </summary>
		public CFi Fi
		{
			get
			{
				return m_fi;
			}

			set
			{
				m_fi = value;
				// The clock count field exists only after GetProperties runs, so the null check
				// lets Fi and Di be set earlier, for instance during cloning or loading.
				if (_clockCountField != null)
				{
					_clockCountField.OnRaisePropertyChanged();
				}

				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the di.
		/// </summary>
		public CDi Di
		{
			get
			{
				return m_di;
			}

			set
			{
				m_di = value;
				if (_clockCountField != null)
				{
					_clockCountField.OnRaisePropertyChanged();
				}

				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the clock count.
		/// </summary>
		[XmlIgnore]
		public string ClockCount
		{
			get
			{
				decimal fiFactor;
				try
				{
					// An unparsable clock rate falls back to a factor of 1, so the display still
					// shows a number.
					fiFactor = decimal.Parse(Fi.ClockRate);
				}
				catch (Exception)
				{
					fiFactor = 1;
				}

				decimal diFactor;
				try
				{
					// An unparsable baud rate shows "-" instead of a ratio.
					diFactor = decimal.Parse(Di.BaudRate);
				}
				catch (Exception)
				{
					return "-";
				}

				// With Fi 372 and Di 1 this gives "372 clock cycles"; Fi 512 and Di 8 gives 64.
				var res = Math.Round(fiFactor / diFactor, 1);

				return res + " clock cycles";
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
				return ("ISO7816").Trim() + ":" + "Current F/D";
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
				string szParam = "Fi: " + m_fi.ClockRate + " - Di: " + m_di.BaudRate;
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
			var ostPropertyField0 = new ComboBoxPropertyField(
				"Fi", 
				"Sets the indicating value of the clock rate conversion integer", 
				PropertyHelper<CR7816_CurrentFD>.GetProperty(t => t.Fi), 
				this) { PossibleValues = CFiList.ListeFi.ToList().ToDictionary(t => t.StringValue, t => (object)t) };
			var ostPropertyField1 = new ComboBoxPropertyField(
				"Di", 
				"Sets the indicating value of the baud rate adjustment integer", 
				PropertyHelper<CR7816_CurrentFD>.GetProperty(t => t.Di), 
				this) { PossibleValues = CDiList.ListeDi.ToList().ToDictionary(t => t.StringValue, t => (object)t) };

			// Kept in a field so the Fi and Di setters can refresh the read-only Fi/Di display
			// when either factor changes.
			_clockCountField = new StringTextBoxPropertyField(
				"Fi/Di :", 
				"Fi/Di is used to calculate the Guard Time and Waiting Time", 
				PropertyHelper<CR7816_CurrentFD>.GetProperty(t => t.ClockCount), 
				FieldType.UnmodifiableTextBlock, 
				this);

			var ostPropertyField = new List<PropertyField> { ostPropertyField0, ostPropertyField1, _clockCountField };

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
				return "Current F/D";
			}
		}

		/// <summary>
		///     Renvoi la description de la fonction
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "Apply the F and D factor and compute the necessary wait and guard times. Param is a byte, its high order bits represent F, the low order bits D.";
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
			// Fi and Di go through their setters, which skip the display refresh on the clone
			// because it has no fields built yet.
			var stmp = new CR7816_CurrentFD { Name = Name, ExpectedReturnCode = ExpectedReturnCode, Fi = m_fi, Di = m_di };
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
			r7816.ChangeProtocolParameters(
				(uint)MPSDK.Protocol.R7816.ERET_Parameters.ERET_PROTOCOL_T1_SET_FD, 
				((uint)Fi.Code << 4) + (uint)Di.Code);
		}
	}
}
