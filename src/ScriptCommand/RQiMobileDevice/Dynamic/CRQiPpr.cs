/*
 * Script command with no user settings that reads the received power (Ppr) once from the Qi
 * receiver emulation and writes it to the command's result text. Apart from display and tree
 * metadata, it checks protocol support in Exists, copies Name and ExpectedReturnCode in
 * CloneWithSameArgs, and takes the reading in ExecuteNative.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.RQiMobileDevice.Dynamic;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Dynamic
{
	public class CRQiPpr : CAbstractCommand, IScriptCommand
	{
		#region Constructors

		#endregion

		#region Properties

		#region Optional property pattern

		#region Command

		[XmlIgnore]
		public override string DefaultName
		{
			get { return Qi.Trim() + " Power Receiver Emulation" + ":" + "Measure Ppr"; }
		}

		[XmlIgnore]
		public override string InParameter
		{
			get { return string.Empty; }
		}

		[XmlIgnore]
		public override string OutParameter
		{
			get { return string.Empty; }
		}

		#endregion

		#endregion

		#endregion

		#region Methods

		#region ICommand Members

		/// <summary>
		/// Determine if the command is supported by the coupler argument
		/// <returns>True if coupler is suppoperted</returns>
		/// </summary>
		public override bool Exists(ICoupler coupler)
		{
			if (coupler == null) return false;
			// A null coupler, or one without the RQi mobile device interface, makes the command
			// unsupported.
			var node = coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE) as IRQiMobileDevice;
			return node != null;
		}

		public override string ToolTipText
		{
			get { return "Perform a received power measurement"; }
		}

		public override string DescriptionText
		{
			get { return "Perform an immediate received power measurement"; }
		}

		#endregion

		private readonly string[] _arborescence = new[] { Qi, "Power Receiver Emulation", "Dynamic Parameters", "Measure Ppr" };
		/// <summary>
		/// Tree view arborescence
		/// </summary>
		public override string[] Arborescence
		{
			get
			{
				return _arborescence;
			}
		}

		/// <summary>
		/// Only the base settings are copied because the command holds no state of its own.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
			var msg = new CRQiPpr
			       {
						Name = Name,
						ExpectedReturnCode = ExpectedReturnCode
			       };
			return msg;
		}

		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);
			// The direct cast expects the interface that Exists checks for.
			var device = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE);
			var powerReceived = device.Ppr;
			// The '# ##0' custom format uses a literal space rather than the culture's group
			// separator, so a reading of 1234 is written as 'PPR measured: 1 234 mW'.
			Result.AppendLine(string.Format("PPR measured: {0} mW", powerReceived.ToString("# ##0")));
		}

		#endregion
	}
}
