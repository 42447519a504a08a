using MPModel.Exceptions;
using MPModel.Conversions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using MPSDK;
using MPSDK.Protocol;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.R14443.TypeB
{
	/// <summary>
	/// Implements the command Deselect
	/// </summary>
    public class CR14443_B_Deselect : CR14443_Deselect, IScriptCommand
	{
		/// <summary>
		/// Trailing spaces in the first entry are kept as stated; DefaultName uses the trimmed
		/// form.
		/// </summary>
		private readonly string[] _arborescence = new[] {"ISO14443    ", "Type B", "Deselect"};

		/// <summary>
		/// Type of command that the script command represents.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public override EScriptCommandType ScriptCommandType
		{
			get { return EScriptCommandType.ScriptContactLessTypeBCommand; }
		}

		/// <summary>
		/// Default name of a script command.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public override string DefaultName
		{
			get { return "ISO14443" + "    ".Trim() + " Type B" + ":Deselect"; }
		}

		/// <summary>
		/// Hidden from the command explorer.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public override bool Visible { get { return false; } }

		/// <summary>
		/// Exists on a coupler.
		/// </summary>
		/// <param name="coupler"></param>
		/// <returns></returns>
		public override bool Exists(ICoupler coupler)
		{
			// Available only when the coupler exposes a Type B interface.
			if (coupler == null)
				return false;

			var rfideInterface = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RR14443TypeB) as IR14443_TypeB;
			return rfideInterface != null;
		}

		/// <summary>
		/// Arborescence of the command in the explorer.
		/// </summary>
		public override string[] Arborescence
		{
			get { return _arborescence; }
		}

		public override IScriptCommand CloneWithSameArgs()
		{
			var clone = new CR14443_B_Deselect
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode
			};
			return clone;
		}

		/// <summary>
		/// Produces the generic deselect without the Type B binding, keeping the commented state.
		/// </summary>
		public override IScriptCommand CloneWithoutType()
		{
			var clone = new CR14443_Deselect
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode,
                Commented = Commented
			};
			return clone;
		}

        /// <summary>
        /// Executes the native methods.
        /// </summary>
        /// <param name="coupler">Coupler to use.</param>
        /// <param name="args">Arguments passed during execution.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            var RfidTypeB = (IR14443_TypeB)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RR14443TypeB);

            RfidTypeB.DeselectSequence();
        }
	}
}
