using System;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.Properties;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.Miscellaneous
{
	/// <summary>
	/// Triggers the level adjustment of the external Rx channel; it has no parameters, so the clone
	/// is a plain new instance.
	/// </summary>
	public class AdjustExternalRxChannel : CAbstractCommand
	{
		public AdjustExternalRxChannel()
		{
		}

		#region Overrides of IScriptCommand

		/// <summary>
		/// Returns the default name
		/// </summary>
		public override string DefaultName
		{
			get
			{
				return "Adjust Rx Channel";
			}
		}

		/// <summary>
		/// IN Parameters.
		/// </summary>
		public override string InParameter
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// OUT parameters.
		/// </summary>
		public override string OutParameter
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the ToolTip text
		/// </summary>
		public override string ToolTipText
		{
			get
			{
				return "Adjust the external Rx channel (Analog IN) channel signal";
			}
		}

		/// <summary>
		/// Returns the Description
		/// </summary>
		public override string DescriptionText
		{
			get { return "Adjust the Rx channel level.\r\n" + "When the external Rx channel (Analog IN) channel is selected, the level of the external Rx signal must be changed at each time the RF field changes."; }
		}

		/// <summary>
		/// Represent the category this command belongs to in the treeview in the GUI.
		/// </summary>
		public override string[] Arborescence
		
		{
			get { return _arborescence;}
		}
		readonly string[] _arborescence =
		    {
		        "Miscellaneous","Adjust Rx Channel"
		    };

		/// <summary>
		/// Returns a new instance of AdjustExternalRxChannel.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
			return new AdjustExternalRxChannel();
		}

		public override bool Exists(ICoupler coupler)
		{
			var mpCoupler = coupler as CouplerContactless;
			// Only contactless couplers that report external Rx support offer this command.
			if (mpCoupler == null || !mpCoupler.RfGenerationFeatureSupported.RxExternSupported)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			// With no coupler the command silently does nothing rather than failing.
			if (coupler == null)
			{
				return;
			}

			var protInterface = (coupler.GetProtocolInterface(EProtocolInterface.EnumInterfaceProtocol_R14443_TypeA) as IR14443);
			if (protInterface == null)
			{
				// A coupler without the Type A interface is reported as an error instead of being
				// skipped.
				throw new Exception("This coupler is not able to adjust the separated Rx");
			}

			protInterface.AdjustRxChannel();
		}

		#endregion
	}
}
