/*
 * Wraps the contactless simulator's user-event action as a script command. The constructor builds
 * one CClUserEvent, bound to the plugin's coupler when one is set, and routes its PropertyChanged
 * to the base handler. The editor shows a single combo box over the action's user events, and XML
 * loading copies values through the UserEvent property. ExecuteNative runs the base step, then
 * sends the wrapped action and marks the result failed when sending returns false.
 */
using System.Collections.Generic;
using System.Linq;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Simulator.Contactless.Action;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_UserEvent : CSimCl_CommandBase, IScriptSimulator
    {
        private readonly CClUserEvent _userEvent;
        private readonly string[] _arborescence = new[] {"Card Emulation Sequencer", "Add (Action)", "Add Common", "User Event"};

        public CSimCl_UserEvent()
        {
            // Falls back to the parameterless action when the plugin has no coupler, so building
            // the command never depends on one being set.
            if (CScriptPlugin.Coupler != null)
                _userEvent = new CClUserEvent(CScriptPlugin.Coupler);
            else
                _userEvent = new CClUserEvent();

            _userEvent.PropertyChanged += parameter_PropertyChanged;
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public CClUserEvent UserEvent
        {
            get { return _userEvent; }
            set
            {
                // The setter never replaces the instance, so the PropertyChanged subscription made
                // in the constructor survives. It copies only the event value, and a null on
                // either side leaves the current value as it is.
                if (_userEvent != null && value != null) _userEvent.UserEvent = value.UserEvent;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName => NAME_TAB + "User Event";

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter => $"User Event: {_userEvent.UserEvent}";

        public override IEnumerable<PropertyField> GetProperties()
        {
            ComboBoxPropertyField userEvent = new ComboBoxPropertyField("User Event", "One of eight user events available (0 to 7).",
                PropertyHelper<CSimCl_UserEvent>.GetProperty(t => t.UserEvent.UserEvent), this, UserEvent)
                {
                    PossibleValues = UserEvent.ListUserEvent.ToList().ToDictionary(t => t.GetDisplayName(), t => (object) t),
                    DefaultValue = UserEvent.UserEvent
                };

            return new List<PropertyField> { userEvent };
        }

        public override bool Exists(ICoupler coupler) => Exists(coupler, MPSDK.Protocol.Simulator.ESimAction.User_Event);
        public override string ToolTipText => "User Event";
        public override string DescriptionText =>
            "A user event may be set at any time. It will be added in the log file and will be visible in the viewer.";

        public override string[] Arborescence => _arborescence;

        public override IScriptCommand CloneWithSameArgs()
        {
            CSimCl_UserEvent clone = new CSimCl_UserEvent();
            // Copy fills the clone's own action, which its constructor already created and
            // subscribed, so the two commands do not share an instance.
            clone.UserEvent.Copy(_userEvent);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // The base step always runs first. A false return from sending the action only sets
            // Result.Failed; it does not throw.
            if (!ExecuteNative(_userEvent, coupler, args, parent))
                Result.Failed = true;
        }
    }
}
