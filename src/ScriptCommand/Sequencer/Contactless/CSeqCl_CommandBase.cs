/*
 * Shared base for script commands that add actions to the reader's contactless sequencer. Derived
 * commands expose their action through Action, which Exists uses to check coupler support. They
 * pass an action to ExecuteNativeCommand, which appends it to the sequence whose id
 * CPersistentContext holds. These commands report no output value and are typed as contactless
 * script commands.
 */
using System;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public abstract class CSeqCl_CommandBase:CAbstractCommand
    {
        protected const string ActionTokenName = "ACTION";

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Handler for a derived command's action: any change in the action refreshes the command's
        /// displayed description.
        /// </summary>
        protected void parameter_PropertyChanged(object sender,EventArgs e)
        {
            OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }


        /// <summary>
        /// Eight spaces that derived commands put in front of their default names.
        /// </summary>
        protected const string NAME_TAB = "        ";

        protected virtual string GetAction(string indentation, string variableName, ISequenceAction action)
        {
            // Builds one assignment line: indentation "  ", variable "ACTION" and command text abc
            // give   ACTION = "abc".
            return indentation + variableName + " = \"" + action.Command + "\"";
        }


        /// <summary>
        /// A command is available only when the coupler exposes a contactless sequencer whose
        /// command list is non-null and contains commandType. After that, a command without an
        /// action is accepted, and one with an action defers to the action's own compatibility
        /// check.
        /// </summary>
        protected bool Exists(ICoupler coupler, ESeqAction commandType)
        {
            if (coupler == null)
                return false;
            var contactlessSequencer = coupler.GetProtocolInterface(EProtocolInterface.ContactlessSequencer) as IContactlessSequencer;
            if (contactlessSequencer != null && contactlessSequencer.AvailableCommands != null)
            {

                if(!contactlessSequencer.AvailableCommands.Contains(commandType))
                    return false;
                if(Action == null)
                    return true;
                return Action.IsCompatible(coupler).IsCompatible;
            }    

            return false;

        }

        /// <summary>
        /// Null here; derived commands override it so Exists can check their action.
        /// </summary>
        protected virtual CSeqActionBase Action
        {
            get { return null; }
        }

        /// <summary>
        /// Executes the native command.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        /// <param name="coupler"> </param>
        /// <param name="args"></param>
        /// <param name="parent"></param>
        /// <returns>True is lastmodify = true otherwise false. </returns>
        protected bool ExecuteNativeCommand(ISequenceAction action,ICoupler coupler ,ScriptCommandArgs args, INativeCommandParent parent)
        {
            var lastmodif = true;
            try
            {
                // With no sequence open, the error is logged but lastmodif stays true, so callers
                // do not treat it as a failure.
                if (CPersistentContext.NativeSequenceId != null)
                {
                    var seqInterface =
                        (IContactlessSequencer)
                        coupler.GetProtocolInterface(EProtocolInterface.ContactlessSequencer);
                    seqInterface.AddToSequence((int)CPersistentContext.NativeSequenceId, action);

                }
                else
                    Result.AppendLineError("Sequence not open");
            }
            catch (Exception ex)
            {
                // Any exception is logged and turns the result to false. This includes the case of
                // a coupler without a contactless sequencer, where the cast yields null and the
                // call on it throws.
                Result.AppendLineError(ex.Message);
                lastmodif = false;
            }
            return lastmodif;
        }
    }
}
