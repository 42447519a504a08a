/*
 * Drives a single card contact from a sequencer script. A lazily created pin-state parameter holds
 * the pin, its desired state and the execution mode, and the Pin, State and Mode wrappers forward
 * to it while raising description changes. GetProperties builds three combo boxes and keeps the
 * state and mode fields, so that a later change of Pin can, through UpdateFields, refill the state
 * choices for that pin and enable or disable the mode field. GetStateLabel reuses the state list
 * cached by UpdateFields to render InParameter, and ExecuteNative sends the parameter through the
 * shared native-command path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol.Sequencer;
using MPSDK.MPCom.Enumeration;
using MPSDK.Coupler.CouplerType;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.Sequencer.Contact{
    public class CSeqContact : CSeqCommandBase, IScriptCommand {
        #region Attributes

        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Pin Control)", "Pin Control" };

        private CPinState _pinState;

        #endregion

        #region Properties

        [XmlElement]
        public CPinState PinState {
            get {
                if (_pinState == null) {
                    _pinState = CScriptPlugin.Coupler != null ? new CPinState(CScriptPlugin.Coupler) : new CPinState();
                    _pinState.PropertyChanged += parameter_PropertyChanged;
                    // _pinState is assigned before this line, so the Mode setter's read of
                    // PinState returns it instead of re-entering this branch. A new parameter
                    // therefore starts non-blocking and raises a description change.
                    Mode = EExecutionMode.NonBlocking;
                }
                return _pinState;
            }

            set {
                // Pin, State and Mode are copied into the existing instance so the subscription
                // made in the getter is kept. Nothing is copied while _pinState is null.
                if (_pinState != null && value != null) {
                    _pinState.Pin = value.Pin;
                    _pinState.State = value.State;
                    _pinState.Mode = value.Mode;
                }
            }
        }

        public EPin Pin {
            get {return PinState.Pin;}
            set {
                // Returning early on an unchanged pin skips refilling the state list and raising a
                // notification.
                if (PinState.Pin == value) return;
                PinState.Pin = value;
                UpdateFields();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public EPinState State {
            get { return PinState.State; }
            set {
                PinState.State = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        
        public EExecutionMode Mode
        {
            get { return PinState.Mode; }
            set
            {
                PinState.Mode = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName {
            get { return "        Pin Control"; }
        }

        [XmlIgnore]
        public override string InParameter {
            get { return "Pin: " + EnumTypeConverter.GetDisplayName(PinState.Pin) + " - State: " + GetStateLabel() + " - Mode: "+ EnumTypeConverter.GetDisplayName(PinState.Mode); }
        }
        #endregion

        #region Method

        /// <summary>
        /// Built once and shared by all instances, this maps every EExecutionMode value to its
        /// display name.
        /// </summary>
        private static readonly Dictionary<string, object> PinStateMode =
            Enum.GetValues(typeof(EExecutionMode)).Cast<EExecutionMode>().ToDictionary(t => EnumTypeConverter.GetDisplayName(t), t => (object) t);

        public override IEnumerable<PropertyField> GetProperties() {
            var contactsAvailable = new List<EPin>();
            var couplerWithContact = CScriptPlugin.Coupler as ICouplerContact;
            if (couplerWithContact != null) {
                // Couplers without contact support leave the list empty, so the Pin combo box
                // offers no choices.
                contactsAvailable = couplerWithContact.GetSequencerContactAvailable();
            }

            var pin = new ComboBoxPropertyField("Pin", "Defines the contact number", PropertyHelper<CSeqContact>.GetProperty(t => t.Pin), this)
                          {
                              PossibleValues = contactsAvailable.ToDictionary(t => EnumTypeConverter.GetDisplayName(t), t => (object) t),
                              DefaultValue =  EnumTypeConverter.GetDisplayName(Pin)
                          };

            // The state field gets its choices later in UpdateFields, since they depend on the
            // selected pin.
            _stateField = new ComboBoxPropertyField("State", "Defines the desired state", PropertyHelper<CSeqContact>.GetProperty(t => t.State), this);

            _modeField = new ComboBoxPropertyField("Mode", "Defines the execution mode.\r\nIf non-blocking mode is selected, the sequencer will process the next action immediately.\r\nIf blocking mode is selected (or omitted), the sequencer will wait for the selected contact to reach the desired level before processing the next action.", PropertyHelper<CSeqContact>.GetProperty(t => t.Mode), this)
                         {
                             PossibleValues = PinStateMode,
                             DefaultValue = EnumTypeConverter.GetDisplayName(EExecutionMode.NonBlocking)
                         };

            UpdateFields();

            return new List<PropertyField>
                       {
                           pin,
                           _stateField,
                           _modeField
                       };
        }

        private ComboBoxPropertyField _modeField;
        private ComboBoxPropertyField _stateField;

        private void UpdateFields()
        {
            // Does nothing until GetProperties has created both fields, so Pin changes made before
            // then only update the parameter.
            if (_modeField != null && _stateField != null) {
                _currentStates = CPinState.GetStateListFromPin(Pin);
                _stateField.PossibleValues = _currentStates;
                // When the current state is not in the pin's list, FirstOrDefault on the
                // dictionary yields a default pair, which gives a null default value.
                _stateField.DefaultValue = _currentStates.FirstOrDefault(t => (EPinState)t.Value == State).Key;
                // The mode combo box is enabled for every pin except AUX2.
                _modeField.Enable = (Pin != EPin.AUX2);
            }
        }

        public override bool Exists(MPSDK.ICoupler coupler) {
            return Exists(coupler, ESeqAction.PinControl);
        }

        #endregion

        #region IScriptCommand Members

        public override string ToolTipText
        {
            get { return "This function allows switching on or switching off a state on one contact. "; }
        }

        public override string DescriptionText {
            get { return "This function allows switching on or switching off a state on one contact. "; }
        }
        public override string[] Arborescence {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs() {
            var clone = new CSeqContact();

            // Reading clone.PinState creates the clone's own subscribed parameter, which also sets
            // its mode to non-blocking, before Copy fills it from this one.
            clone.PinState.Copy(PinState);
            return clone;
        }

        private Dictionary<string,object> _currentStates;

        /// <summary>
        /// Prefers the label from the pin-specific list built by UpdateFields. If that list was
        /// never built or has no entry for the state, it falls back to the enum's display name.
        /// </summary>
        private string GetStateLabel() {
            if (_currentStates != null) {
                foreach (var state in _currentStates.Where(state => (EPinState) state.Value == PinState.State)) {
                    return state.Key;
                }
            }
            return EnumTypeConverter.GetDisplayName(PinState.State);
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent) {
            if (!ExecuteNativeCommand(PinState, coupler, args, parent)) {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
