/*
 * Script command that drives one contact to a chosen state through the coupler's PIN protocol
 * interface. The pins and states offered in the GUI come from the plugin's current coupler, read
 * once in the constructor as a map from each pin to its allowed states. Changing Pin rebuilds the
 * state choices and pushes them into the state combo box that GetProperties created. Cloning
 * copies the pin and state and rebuilds the state list, and execution sends that pair with
 * PinWrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Annotations;

using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.MPCom.Enumeration;

namespace LanraRa.ScriptCommand.RPinControl
{
    /// <summary>
    /// Set ON or OFF a state on a pin.
    /// </summary> 
    public class CRPinWrite : CAbstractCommand, IScriptCommand
    {
        private EPin _pin;
        private EPinState _pinState;
        /// <summary>
        /// Map from each pin to its allowed states. It stays null when no plugin coupler exists at
        /// construction, and then both choice lists stay null too.
        /// </summary>
        private readonly Dictionary<EPin, List<EPinState>> _pinStateAvailable;
        private readonly string[] _arborescence = new[] { "Pin Control", "Write" };

        /// <summary>
        /// Pins are listed before states, and the state list is built for the current Pin, which is
        /// the default EPin value until Pin is set.
        /// </summary>
        public CRPinWrite()
        {
            if (CScriptPlugin.Coupler != null)
            {
                _pinStateAvailable = CScriptPlugin.Coupler.PinStateAvailable;
            }
            InitializeAvailablePins();
            InitializeAvailablePinStates();
        }

        [XmlElement]
        public EPin Pin
        {
            get { return _pin; }
            set
            {
                // Setting the same pin again returns early, so the state list and GUI are not
                // refreshed needlessly.
                if (_pin == value) return;
                _pin = value;
                UpdateControls();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public EPinState PinState
        {
            get { return _pinState; }
            set
            {
                _pinState = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public ICoupler Coupler { get; set; }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Pin Control" + ":" + "Write";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return _pin + "-" + _pinState;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        #region pinStates

        /// <summary>
        /// Combo box choices that map each enum's text to the boxed enum value, so the GUI shows
        /// names and writes enum values back.
        /// </summary>
        private Dictionary<string, object> _pins;
        private Dictionary<string, object> _pinStates;
        private void InitializeAvailablePinStates()
        {
            // If the pin has no entry, the earlier state list is kept; ToDictionary would throw if
            // a pin listed the same state twice.
            if (_pinStateAvailable == null || !_pinStateAvailable.ContainsKey(Pin))
            {
                return;
            }
            _pinStates = _pinStateAvailable[Pin].ToDictionary(t => t.ToString(), t => (object)t);
        }

        private void InitializeAvailablePins()
        {
            if (_pinStateAvailable == null)
            {
                return;
            }

            _pins = _pinStateAvailable.Keys.ToDictionary(t => t.ToString(), t => (object)t);
        }

        #endregion pinStates

        /// <summary>
        /// Available only when the coupler exposes a PIN interface implementing IRAsynchronous, the
        /// same type that ExecuteNative casts to.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.PIN) as IRAsynchronous;
            return protocol != null;
        }

        [XmlIgnore]
        public override string ToolTipText
        {
            get { return "Set ON or OFF a state on a pin."; }
        }

        [XmlIgnore]
        public override string DescriptionText
        {
            get { return "This function allows switching on or switching off a state on one contact. "; }
        }
		
		[XmlIgnore]
		public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var pList = new List<PropertyField>();
            var ctPin = new ComboBoxPropertyField(
                "Pin",
                "This function allows switching on or switching off a state on one contact. ",
                PropertyHelper<CRPinWrite>.GetProperty(t => t.Pin),
                this) { PossibleValues = _pins, DefaultValue = Pin.ToString() };
            // Kept in a field so that a later Pin change can replace this combo box's choices
            // through UpdateControls.
            _pinStateField = new ComboBoxPropertyField(
                "Pin State",
                "The pin can be switched ON or OFF, pulled up to Vcc, set to Vcc or set to a High impedance state.",
                PropertyHelper<CRPinWrite>.GetProperty(t => t.PinState),
                this) { PossibleValues = _pinStates, DefaultValue = PinState.ToString() };

            pList.Add(ctPin);
            pList.Add(_pinStateField);

            return pList;
        }

        private ComboBoxPropertyField _pinStateField;

        private void UpdateControls()
        {
            InitializeAvailablePinStates();

            // Before GetProperties has run there is no field to update; the rebuilt list is used
            // once the field is created.
            if (_pinStateField == null) return;

            _pinStateField.PossibleValues = _pinStates;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Sets the fields directly, skipping the Pin setter and its events; the state list is
            // then rebuilt by hand for the copied pin from the map that the new instance read from
            // the plugin coupler.
            var scriptCommand = new CRPinWrite
                {
                    _pin = this._pin,
                    _pinState = this._pinState
                };
            scriptCommand.InitializeAvailablePinStates();
            return scriptCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var pinProtocol = (IRAsynchronous)coupler.GetProtocolInterface(EProtocolInterface.PIN);
            pinProtocol.PinWrite(_pin, _pinState);
        }
    }
}
