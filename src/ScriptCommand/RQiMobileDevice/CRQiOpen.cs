/*
 * Script command that opens the Qi power receiver emulation interface on a coupler, optionally
 * forcing a firmware download first. The ForceUpdate flag is edited through the single checkbox
 * that GetProperties builds. CloneWithSameArgs carries the flag into copies, and ExecuteNative
 * passes it to the device's Open call. Turning the flag on also raises the command's Timeout, so a
 * forced update gets more time than an ordinary open.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice
{
	public class CRQiOpen : CAbstractCommand, IScriptCommand
	{
		#region Constructors

		#endregion

		#region Properties

		#region User properties

		[XmlElement]
		public bool ForceUpdate
		{
			get { return _forceUpdate; }
			set
			{
				if (_forceUpdate != value)
				{
					_forceUpdate = value;
					// Timeout is only raised here, never lowered. With Timeout at 10000, setting
					// true makes it 95000, and setting false afterwards leaves 95000 in place; a
					// Timeout already at 120000 is left untouched.
					if (value && Timeout < 95000) Timeout = 95000;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Protocol properties

		#endregion

		#region Helper properties

		#endregion

		#region Optional property pattern
		#region Command

		[XmlIgnore]
		public override string DefaultName
		{
			get { return Qi.Trim() + " Power Receiver Emulation" + ":" + Const.Open; }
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
		/// Build the property list
		/// </summary>
		public override IEnumerable<PropertyField> GetProperties()
		{
			return new List<PropertyField> {
					new CheckBoxPropertyField(
						"Force firmware update", "Force firmware download into the TPR Connection Unit. This operation will take about 90s",
						PropertyHelper<CRQiOpen>.GetProperty(t => t.ForceUpdate),
						this,
						this
					)
			};
		}

		public override IScriptCommand CloneWithSameArgs()
		{
			// Timeout is not copied, but assigning ForceUpdate through its setter re-runs the
			// Timeout raise on the new instance whenever the flag is true.
			var command = new CRQiOpen
			       {
						ExpectedReturnCode = ExpectedReturnCode,
						Name = Name,
						ForceUpdate = _forceUpdate
			       };
			return command;
		}

		/// <summary>
		/// Determine if the command is supported by the coupler argument
		/// <returns>True if coupler is suppoperted</returns>
		/// </summary>
		public override bool Exists(ICoupler coupler)
		{
			// Support depends only on whether the coupler exposes the RQi mobile device protocol
			// interface; a null coupler counts as unsupported.
			if (coupler == null) return false;
			var node = coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE) as IRQiMobileDevice;
			return node != null;
		}

		public override string ToolTipText
		{
			get { return "Open Qi interface"; }
		}

		public override string DescriptionText
		{
			get { return "Open Qi interface"; } 
		}

		#endregion

		private readonly string[] _arborescence = new[] { Qi, "Power Receiver Emulation", Const.Open };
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

		[XmlIgnore]
		public override int ImageIndex
		{
			get { return 1; }
		}

		private bool _forceUpdate;

		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);
			// The direct cast expects the coupler to expose the same interface that Exists tests
			// with a non-throwing 'as'.
			var device = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE);
			device.Open(_forceUpdate);
		}

		#endregion
	}
}
