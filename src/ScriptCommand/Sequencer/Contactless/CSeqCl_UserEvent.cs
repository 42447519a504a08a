/*
 * Sequencer command that adds a user event, chosen from the list the protocol object offers, to
 * the open sequence. A single CClUserEvent holds the chosen event: XML deserialization copies into
 * it, the one editor field edits it, and its PropertyChanged event refreshes the description.
 * ExecuteNative appends its command through the base class and marks the result failed when that
 * returns false.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Interfaces;
using LanraRa.BusinessObjects;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

#endregion

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class CSeqCl_UserEvent : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        /// <summary>
        /// Never replaced after construction, so the PropertyChanged handler subscribed in the
        /// constructor keeps working.
        /// </summary>
        private readonly CClUserEvent _userEvent;

        private readonly string[] _arborescence = { "Reader Sequencer", "Add (Action)", "Add Common", "User Event" };

        public CSeqCl_UserEvent()
        {
            _userEvent = CScriptPlugin.Coupler != null ? new CClUserEvent(CScriptPlugin.Coupler) : new CClUserEvent();
            _userEvent.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement()]
        public CClUserEvent UserEvent
        {
            // Copies only the event value into the existing object, so deserialization keeps the
            // subscription; a null on either side changes nothing.
            set
            {
                if (_userEvent != null && value != null)
                {
                    _userEvent.UserEvent = value.UserEvent;
                }
            }

            get
            {
                return _userEvent;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        User Event"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "User Event: " + _userEvent.UserEvent.GetDisplayName();
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Lists the events by display name, and PropertyObject points the field at the
            // protocol object so the chosen value is written there; ToDictionary throws if two
            // events share a display name.
            var cbpfModPar = new ComboBoxPropertyField("User Event", "One of eight user events available (0 to 7).", PropertyHelper<CSeqCl_UserEvent>.GetProperty(t => t.UserEvent.UserEvent), this)
                                 {
                                     PossibleValues = UserEvent.ListUserEvent.ToList().ToDictionary(t => t.GetDisplayName(), t => t as object),
                                     PropertyObject = UserEvent,
                                 };

            return new List<PropertyField> { cbpfModPar };
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // Available only when the coupler's sequencer lists the user-event action.
            return Exists(coupler, ESeqAction.SEQ_CMD_USER_EVENT);
        }

        public override string ToolTipText
        {
            get { return "User Event"; }
        }

        public override string DescriptionText
        {
            get { return "A user event may be set at any time. It will be added in the log file and will be visible in the viewer."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var scriptCommand = new CSeqCl_UserEvent();
            // Copy fills the clone's own protocol object, leaving its subscription intact.
            scriptCommand.UserEvent.Copy(UserEvent);

            return scriptCommand;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A false return marks the command as failed; the error text is already in Result.
            if (!ExecuteNativeCommand(_userEvent, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
