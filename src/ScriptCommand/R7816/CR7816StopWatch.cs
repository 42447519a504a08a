namespace LanraRa.ScriptCommand.R7816
{
	#region

	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using R7816Ll = MPSDK.Protocol.R7816Ll;
	using LanraRa.BusinessObjects;
	using LanraRa.Resources;
	using LanraRa.ScriptCommand.Bases;
	using LanraRa.ScriptCommand.Interfaces;
	using LanraRa.ScriptCommand.PropertyParameters;
	using MPSDK;
	using MPSDK.Protocol;

	#endregion

	/// <summary>
	/// The c r 7816 stop watch.
	/// </summary>
	public class CR7816StopWatch : CAbstractCommand, IScriptCommand
	{
		#region Fields
		/// <summary>
		///     Chemin d'accès du répertoire correspondant à la commande
		/// </summary>
		private readonly string[] _arborescence = new[] { "ISO7816", "Stop watch" };

		private R7816Ll.EStopWatch _stopWatch;

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the stop watch.
		/// </summary>
		[XmlElement]
		public R7816Ll.EStopWatch StopWatch
		{
			get
			{
				return _stopWatch;
			}

			set
			{
				// Reassigning the same action raises no description change.
				if (_stopWatch == value) return;
				_stopWatch = value;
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
				return ("ISO7816").Trim() + ":" + "Stop watch";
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
				// The enum value's name is shown in the summary, for example "Action: SW_TIME".
				return string.Format("Action: " + _stopWatch);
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
			var sret = new List<PropertyField>
						   {
							   new ComboBoxPropertyField(
								   "Action", 
								   "Sets the action to perform on the counter:\r\nSW_TIME: get the duration of the last command sent to the card\r\nSW_ENABLE: activate the timer for the next commands\r\nSW_DISABLE: stop using the timer", 
								   PropertyHelper<CR7816StopWatch>.GetProperty(t => t.StopWatch), 
								   this)
						   };
			return sret;
		}

		public override bool Exists(ICoupler coupler)
		{
			if (coupler == null) return false;
			var p1 = coupler.GetProtocolInterface(EProtocolInterface.Interface_ISO7816Ll) as IR7816Ll;
			return p1 != null;
		}

		/// <summary>
		///     Renvoi la description de la fonction
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "Stop watch";
			}
		}

		/// <summary>
		///     Renvoi la description de la fonction
		/// </summary>
		public override string DescriptionText
		{
			get
			{
				return "This function is used to retrieve the execution time in clock cycles of the last command sent to the card. The execution time is defined as the time between the start bit of the first character sent by the terminal, and the end of the last character sent by the card.";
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
			var stmp = new CR7816StopWatch
						   {
							   Name = Name, 
							   ExpectedReturnCode = ExpectedReturnCode, 
							   StopWatch = _stopWatch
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

			var r7816Ll = coupler.GetProtocolInterface(EProtocolInterface.Interface_ISO7816Ll) as IR7816Ll;

			// The call is made for every action, but only SW_TIME yields a duration worth logging;
			// enable and disable write nothing.
			var sresult = r7816Ll.StopWatch(_stopWatch);
			if (_stopWatch == R7816Ll.EStopWatch.SW_TIME)
			{
				// The custom format groups digits from the right, so 12345678 prints as "1 2345
				// 678 clk".
				Result.AppendLine(String.Format("{0:# #### ### ##0} clk", sresult));
			}
		}
	}
}
