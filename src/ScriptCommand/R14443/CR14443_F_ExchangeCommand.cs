/*
 * Defines the FeliCa exchange command, a hidden variant of CR14443_ExchangeCommand filed under
 * "FeliCa > Exchange Command". It is available only when the coupler supplies a FeliCa protocol
 * interface that is a CRFeliCa. Execution sends Size and HexFrame through IRFeliCa.ExchangeCommand
 * and writes both returned strings to Result. When OutSize is non-zero, it checks the answer
 * against OutHexFrame. Two clone methods either keep the FeliCa type or produce a plain
 * CR14443_ExchangeCommand.
 */
using MPModel.Conversions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol.RFeliCa;
using MPSDK.Protocol;
using System.Xml.Serialization;
using MPSDK.Tools;
using MPModel.Exceptions;

namespace LanraRa.ScriptCommand.R14443
{
    /// <summary>
	/// Implements the FeliCa command Exchange Command
	/// </summary>
	public class CR14443_F_ExchangeCommand : CR14443_ExchangeCommand, IScriptCommand
	{
        private readonly string[] _arborescence = new[] { "FeliCa", "Exchange Command" };

		/// <summary>
		/// New instances start with IsBitSize set and a one-byte frame of "00". Values assigned
		/// after construction, such as those in the clone initializers, replace HexFrame.
		/// </summary>
		public CR14443_F_ExchangeCommand()
		{
			IsBitSize = true;
			HexFrame = "00";
		}

		/// <summary>
		/// Type of command that the script command represents.
		/// </summary>
		[XmlIgnore]
		public override EScriptCommandType ScriptCommandType
		{
			get { return EScriptCommandType.ScriptContactLessTypeFelicaCommand; }
		}

		/// <summary>
		/// Default name of a script command.
		/// </summary>
		[XmlIgnore]
		public override string DefaultName
		{
			get { return "FeliCa".Trim()
                + ":Exchange Command"; }
		}

		[XmlIgnore]
		public override bool Visible { get { return false; } }


        /// <summary>
        /// Exists on a coupler.
        /// </summary>
        /// <param name="coupler"></param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler is rejected before GetProtocolInterface is called on it.
            if (coupler == null)
                return false;

            // The as-cast returns null for any interface that is not a CRFeliCa, so only that
            // class makes the command available.
            var rfideInterface = coupler.GetProtocolInterface(EProtocolInterface.RFeliCa) as CRFeliCa;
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
            var clone = new CR14443_F_ExchangeCommand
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
        /// Gives a generic CR14443_ExchangeCommand with the same frame fields and the Commented
        /// flag, leaving out the FeliCa command type.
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

            // This direct cast relies on the coupler passing Exists, which means a CRFeliCa is
            // behind the RFeliCa interface.
            var RfidFelicaType = (IRFeliCa)coupler.GetProtocolInterface(EProtocolInterface.RFeliCa);

            string[] val = RfidFelicaType.ExchangeCommand(Size, HexFrame);
            Result.AppendLine(string.Format("{0} {1}", val[0], val[1]));
            // With OutSize 0 the answer is only logged; otherwise a mismatch with OutHexFrame
            // under EqualsWithChar with "xX" raises Proto14443APiccAnsError.
            if (OutSize != 0 && !OutHexFrame.EqualsWithChar(val[1], "xX"))
                throw new CMPException(MPModel.Enums.EErrorCode.Proto14443APiccAnsError);
        }
    }
}
