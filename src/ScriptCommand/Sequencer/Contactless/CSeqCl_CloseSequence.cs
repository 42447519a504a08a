/*
 * Closes the native reader sequence whose id is kept in the shared
 * CPersistentContext.NativeSequenceId. The command is offered only when the coupler exposes an
 * IContactlessSequencer interface.
 */
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer.Contactless;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
	public class CSeqCl_CloseSequence : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
	{
		[System.Xml.Serialization.XmlIgnore]
		public override string DefaultName
		{
			get { return "Close Reader Sequence"; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string InParameter
		{
			get { return string.Empty; }
		}

		public override bool Exists(ICoupler coupler)
		{
			// A null coupler means the command is not available.
			if (coupler == null) return false;
			var contactlessInterface = coupler.GetProtocolInterface(EProtocolInterface._ContactlessSequencer) as IContactlessSequencer;
			return contactlessInterface != null;
		}

		public override string ToolTipText
		{
			get
			{
				return "Close a sequence.";
			}
		}

		public override string DescriptionText
		{
			get
			{
				return "Close a sequence.";
			}
		}

		public override string[] Arborescence
		{
			get { return _arborescence; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override int ImageIndex
		{
			get
			{
				return 4;
			}
		}

		private readonly string[] _arborescence = new[] { "Reader Sequencer", "Close Reader Sequence" };

		/// <summary>
		/// The command holds no arguments, so a fresh instance is a full clone.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
			var clone = new CSeqCl_CloseSequence();
			return clone;
		}

		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);

			var protocol = (IContactlessSequencer)coupler.GetProtocolInterface(EProtocolInterface._ContactlessSequencer);
			// With no stored id there is nothing to close, so an error line is added instead of a
			// call.
			if (CPersistentContext.NativeSequenceId != null)
				protocol.CloseSequence(CPersistentContext.NativeSequenceId.Value);
			else
				Result.AppendLineError("Sequence not open");
			// Cleared in both branches, so after this command the shared context holds no sequence
			// id.
			CPersistentContext.NativeSequenceId = null;
		}
	}
}
