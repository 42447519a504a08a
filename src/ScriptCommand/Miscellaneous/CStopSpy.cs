using GalaSoft.MvvmLight.Messaging;
using MPModel.Messages.Scope;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Scope;

namespace LanraRa.ScriptCommand.Miscellaneous
{
	/// <summary>
    /// CStopSpy command is part of Miscellaneous list.
	/// </summary>
	public class CStopSpy : CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = new string[] { "Miscellaneous", "Stop Spy" };

        public override string DefaultName
        {
            get { return "Stop Spy"; }
        }

        public override string InParameter
        {
            get { return string.Empty; }
        }

        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override string ToolTipText
        {
            get { return "Stop the spy"; }
        }

        /// <summary>
        /// Gets the description for this script command.
        /// </summary>
        /// <value>
        /// The tool tip.
        /// </value>
        public override string DescriptionText
        {
            get { return "Stop the spy"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Clone this instance into a new script command with the same properties.
        /// </summary>
        /// <returns>
        /// The cloned script command.
        /// </returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            return new CStopSpy();
        }
        /// <summary>
        /// StopSpy command is only available on couplers providing a spy interface
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            // Assumes a non-null coupler; a null coupler throws here instead of returning false.
            return coupler.GetScopeInterface(EScopeInterface.Spy) != null;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Stopping is requested by a messenger broadcast rather than a call on the coupler;
            // the coupler argument is used only by the base call.
            Messenger.Default.Send(new StartStopSpyMessage(false, true));
        }
    }
}
