/*
 * Defines a configuration script command that switches the reader sequencer's automatic S(WTX)
 * response handling off, on, or on with automatic CID management, by wrapping one
 * ClAutomaticSwtxResponse action. The mode is edited through a combo box built in GetProperties.
 * The SwtxMode property writes into the action, refreshes that combo box's description and raises
 * a UI description change, while the serialized SwtxResponse property copies the mode without
 * either side effect. Cloning and XML loading both go through that copying setter, so each
 * instance keeps its own action object and change subscription. Execution passes the action to the
 * base class and marks the result failed on a false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class CSeqCl_AutomaticSwtxResponse : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        private readonly ClAutomaticSwtxResponse _swtxResponse;
        private ComboBoxPropertyField _modePropertyField;
        /// <summary>
        /// Every ESwtxMode value, computed once per instance and reused each time GetProperties
        /// builds the combo box.
        /// </summary>
        private readonly List<ClAutomaticSwtxResponse.ESwtxMode> _swtxModesValues = Enum.GetValues(typeof(ClAutomaticSwtxResponse.ESwtxMode)).Cast<ClAutomaticSwtxResponse.ESwtxMode>().Select(value => value).ToList();

        private readonly string[] _arborescence = new[]
        {
            "Reader Sequencer", "Add (Configure)", "Add Common", "Automatic S(WTX)Request"
        };

        public CSeqCl_AutomaticSwtxResponse()
        {
            _swtxResponse = new ClAutomaticSwtxResponse();
            _swtxResponse.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public ClAutomaticSwtxResponse SwtxResponse
        {
            get { return _swtxResponse; }
            // Copies only SwtxMode into the existing action and skips the description refresh and
            // UI event that the SwtxMode property performs; a null value is ignored.
            set
            {
                if (_swtxResponse is not null && value is not null)
                {
                    _swtxResponse.SwtxMode = value.SwtxMode;
                }
            }
        }

        /// <summary>
        /// Excluded from XML because the mode is already persisted inside the SwtxResponse element;
        /// this is the property the combo box binds to.
        /// </summary>
        [XmlIgnore]
        public ClAutomaticSwtxResponse.ESwtxMode SwtxMode
        {
            get
            {
                if (_swtxResponse is not null)
                {
                    return _swtxResponse.SwtxMode;
                }
                return ClAutomaticSwtxResponse.ESwtxMode.ENABLE_WITH_AUTO_CID;
            }
            set
            {
                // Acts only on a real change: setting ENABLE while the mode is already ENABLE
                // writes nothing, leaves the description as it is and raises no
                // OnUserInterfaceDescriptionChanged.
                if (_swtxResponse is not null && value != _swtxResponse.SwtxMode)
                {
                    _swtxResponse.SwtxMode = value;
                    ChangeDescriptionMode();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Automatic S(WTX)Request"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "Action = " + SwtxResponse.SwtxMode.Name(); }
        }

        /// <summary>
        /// Does nothing until GetProperties has created the combo box; after that, each mode change
        /// replaces its description with the text for the new mode.
        /// </summary>
        private void ChangeDescriptionMode()
        {
            if (_modePropertyField is null)
            {
                return;
            }
            _modePropertyField.Description = GetModeDescription();
        }

        /// <summary>
        /// Maps each of the three modes to its description text; a value outside them, such as a
        /// cast integer, throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetModeDescription()
        {
            switch (SwtxMode)
            {
                case ClAutomaticSwtxResponse.ESwtxMode.DISABLE:
                    return "Stop the automatic handling of the S(WTX) Request/Response pairs.";
                case ClAutomaticSwtxResponse.ESwtxMode.ENABLE:
                    return "Start the automatic handling of the S(WTX) Request/Response pairs.\r\n" +
                            "The CID will not be managed: this mode should be used when no CID is exchanged between"
                            + " the reader and the card.";
                case ClAutomaticSwtxResponse.ESwtxMode.ENABLE_WITH_AUTO_CID:
                    return "Start the automatic handling of the S(WTX) Request/Response pairs.\r\n" +
                           "The CID will be automatically managed: this mode should be used when a CID is exchanged between"
                           + " the reader and the card.";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Starts with a generic description rather than GetModeDescription, so the
            // mode-specific text appears only after the first mode change. PossibleValues are
            // keyed by Name(), but DefaultValue here is the enum value itself rather than its
            // name.
            _modePropertyField = new ComboBoxPropertyField("Action", "Select the activation/deactivation mode of the automatic S(WTX) Response management",
                PropertyHelper<CSeqCl_AutomaticSwtxResponse>.GetProperty(t => t.SwtxMode), this)
            {
                PossibleValues = _swtxModesValues.ToDictionary(t => t.Name(), t => (object)t),
                DefaultValue = SwtxResponse.SwtxMode
            };

            return new List<PropertyField> { _modePropertyField }; ;
        }

        public override bool Exists(ICoupler coupler)
        {
            // Availability is checked against the PARAM_CL_SUPER_FRAME_RESPONSE action.
            return Exists(coupler, ESeqAction.PARAM_CL_SUPER_FRAME_RESPONSE);
        }

        public override string ToolTipText
        {
            get { return "Activate or deactivate the automatic handling of S(WTX) Response"; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Activate or deactivate the automatic handling of S(WTX) Response\r\n" +
                        "Using this function, the reader sequencer will automatically manage the handling of S(WTX) Request/Response pairs. In this mode," +
                        " the sequencer generates a correct S(WTX) response according to the S(WTX) Request received.\r\n" +
                        "This function must be activated using the Start command, and deactivating with the Stop command (e.g. at the end of the script).\r\n" +
                        "Note: The script must not contain S(WTX) Request if this mode is activated.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Passing this instance's SwtxResponse goes through the copying setter, so the clone
            // receives the mode in its own action object and the two commands do not share an
            // action.
            var result = new CSeqCl_AutomaticSwtxResponse
            {
                SwtxResponse = SwtxResponse
            };
            return result;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // base.ExecuteNative runs first; only a false return from ExecuteNativeCommand marks
            // the result failed.
            if (!ExecuteNativeCommand(_swtxResponse, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        protected override CSeqActionBase Action
        {
            get { return _swtxResponse; }
        }
    }
}
