using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.R14443.TypeB
{
	/// <summary>
	/// Implements the Type B command Exchange Command
	/// </summary>
    public class CR14443_B_ExchangeCommand : CR14443_ExchangeCommand
	{
		private readonly string[] _arborescence = new string[] { "ISO14443    ", "Type B", "Exchange Command" };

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
            get { return "ISO14443" + "    ".Trim() + " Type B" + ":Exchange Command"; }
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
			// ScriptCommandType is copied too, so a clone keeps the type of the source.
			var clone = new CR14443_B_ExchangeCommand
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode,
                HexFrame = HexFrame,
                Size = Size,
                OutHexFrame = OutHexFrame,
                OutSize = OutSize,
                CurrentCRC = CurrentCRC,
                ScriptCommandType = ScriptCommandType
			};
			return clone;
		}

		/// <summary>
		/// Produces the generic exchange without the Type B binding, keeping the commented state.
		/// </summary>
		public override IScriptCommand CloneWithoutType()
		{
			var clone = new CR14443_ExchangeCommand
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode,
                HexFrame = HexFrame,
                OutHexFrame = OutHexFrame,
                OutSize = OutSize,
                Size = Size,
                CurrentCRC = CurrentCRC, 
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
            // Unlike the ATTRIB command, base ExecuteNative is not called here.
            var RfidTypeB = (IR14443_TypeB)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RR14443TypeB);

            // The result holds two entries: the first is logged before the second, which is the
            // answer frame compared below.
            string[] val = RfidTypeB.ExchangeCommand(Size, HexFrame);
            Result.AppendLine(string.Format("{0} {1}", val[0], val[1]));
            // OutSize of zero disables the answer check; "x" or "X" in the expected frame matches
            // any character.
            if (OutSize != 0 && !OutHexFrame.EqualsWithChar(val[1], "xX"))
                throw new CMPException(MPModel.Enums.EErrorCode.Proto14443APiccAnsError);
        }
	}
}
