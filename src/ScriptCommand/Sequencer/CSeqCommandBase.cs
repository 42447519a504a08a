/*
 * Base for sequencer script commands. It checks whether a coupler's sequencer protocol interface
 * offers an action, and it appends a derived command's action to the sequence whose id is held in
 * CPersistentContext.NativeSequenceId. Every command shares that id, so a sequence opened by one
 * command is filled by later ones. Derived commands call ExecuteNativeCommand from their
 * ExecuteNative.
 */
#region Using Directives

using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Enums;
using LanraRa.ScriptCommand.Bases;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;

using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;
using System;

#endregion

namespace LanraRa.ScriptCommand.Sequencer
{
    public abstract class CSeqCommandBase : CAbstractCommand
    {
        private const string ActionTokenName = "ACTION";
        /// <summary>
        /// Eight spaces, the same indent that the contactless commands' DefaultName values begin
        /// with.
        /// </summary>
        protected const string NAME_TAB = "        ";

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Relays a change on a command's protocol object as a change of its user-interface
        /// description, so the displayed parameter text is refreshed.
        /// </summary>
        protected void parameter_PropertyChanged(object sender, EventArgs e)
        {
            OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Returns false for a null coupler, when there is no sequencer interface, or when the
        /// interface's AvailableCommands list is null or lacks commandType.
        /// </summary>
        protected bool Exists(ICoupler coupler, ESeqAction commandType)
        {
            if (coupler == null)
            {
                return false;
            }

            var protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.CSHARP_RCP_SEQUENCER_INTERFACE) as IContactSequencer;
            return protocolInterface != null && protocolInterface.AvailableCommands != null && protocolInterface.AvailableCommands.Contains(commandType);
        }

        protected bool ExecuteNativeCommand(ISequenceAction action, ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            var success = true;

            // Any exception from looking up or casting the interface, or from AddToSequence, is
            // reported as a closed sequence and makes the method return false.
            try
            {
                if (CPersistentContext.NativeSequenceId != null)
                {
                    var sequencerInterface = (IContactSequencer)coupler.GetProtocolInterface(EProtocolInterface.CSHARP_RCP_SEQUENCER_INTERFACE);

                    sequencerInterface.AddToSequence((int)CPersistentContext.NativeSequenceId, action.Command);
                }
                else
                {
                    Result.AppendLineError("Sequence not open");
                }
            }
            catch (Exception)
            {
                Result.AppendLineError("Sequence not open");
                success = false;
            }

            return success;
        }
    }
}
