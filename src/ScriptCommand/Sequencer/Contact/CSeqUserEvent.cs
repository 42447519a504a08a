/*
 * Defines the sequencer command that emits a user event chosen from EUserEvent, stored in a
 * CUserEvent. GetProperties offers every enum value in a combo box keyed by its display name. The
 * serialized UserEvent element only copies the selected value into the existing object.
 * ExecuteNative sends that object through the coupler and marks the result failed when the call
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPModel.Tools.Enums;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqUserEvent : CSeqCommandBase
    {
        private readonly CUserEvent _userEvent;
        private readonly string[] _arborescence = { "Sequencer", "Add (User Event)", "User Event" };
        
        public CSeqUserEvent()
        {
            _userEvent = CScriptPlugin.Coupler != null ? new CUserEvent(CScriptPlugin.Coupler) : new CUserEvent();
            _userEvent.PropertyChanged += parameter_PropertyChanged;
        }
        
        [XmlElement]
        public CUserEvent UserEvent
        {
            get
            {
                return _userEvent;
            }
            // The setter assigns the enum value into the instance made in the constructor. This
            // keeps the PropertyChanged subscription, and a null value is ignored.
            set
            {
                if (_userEvent != null && value != null)
                {
                    _userEvent.UserEvent = value.UserEvent;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("        User Event");
            }
        }      

        /// <summary>
        /// The enum is appended through its default string conversion with no space after the
        /// colon, so it shows the member name rather than the display name.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return ("User Event:" + _userEvent.UserEvent);
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Maps each display name to the boxed enum value. ToDictionary throws
            // ArgumentException if two members share a display name.
            var possibleValues = Enum.GetValues(typeof(EUserEvent)).Cast<EUserEvent>().ToDictionary(t => t.GetDisplayName(), t => (object)t);
            // DefaultValue uses the display name of the current selection, which matches the keys
            // of possibleValues. UserEvent is the target object, so edits land on the payload.
            var eventField = new ComboBoxPropertyField("User Event", "Defines witch event will be sent.", PropertyHelper<CSeqUserEvent>.GetProperty(t => t.UserEvent.UserEvent), this, UserEvent) { PossibleValues = possibleValues, DefaultValue = UserEvent.UserEvent.GetDisplayName() };
 
            return (new List<PropertyField> { eventField });
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.USER_EVENT);
        }

        public override string ToolTipText
        {
            get
            {
                return ("User Event");
            }
        }

        public override string DescriptionText
        {
            get
            {
                return ("A user event may be set at any time. It will be added in the log file and will be visible in the viewer.");
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var copy = new CSeqUserEvent();
            copy.UserEvent.Copy(UserEvent);
            return (copy);
        }

        /// <summary>
        /// Base.ExecuteNative runs before the event is sent, and a false return from the coupler
        /// call sets Result.Failed.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Execute the command via the coupler
            if (!ExecuteNativeCommand(_userEvent, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
