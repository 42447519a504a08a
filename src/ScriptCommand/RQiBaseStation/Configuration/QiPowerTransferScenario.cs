/*
 * Models a script command that configures how the emulated Qi transmitter treats incoming packets
 * during power transfer. It holds five boolean options and an end-power-transfer behaviour, and
 * each setter notifies the user interface only on a real change. GetProperties exposes these as
 * check boxes and a combo box, and fills the combo box choices through InitializeRange only after
 * that field has been created. ExecuteNative folds every option into one 64-bit word: the flags go
 * in bits 0–4 and the behaviour value is shifted to bit 24. That word is then sent to the
 * coupler's base-station protocol interface.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;

namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
    /// <summary>
    /// QiPowerTransferScenario Command
    /// </summary>
    public class QiPowerTransferScenario : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Four-level category path returned by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "Qi", "Power Transmitter Emulation", "Initial Configuration", "Power Transfer Scenario" };

        #region Outputs parameters

        private bool _acceptAllRpPck;
        [XmlElement]
        public bool AcceptAllRpPck
        {
            get { return _acceptAllRpPck; }
            set { if (_acceptAllRpPck != value) { _acceptAllRpPck = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }

        private bool _acceptAllPck;
        [XmlElement]
        public bool AcceptAllPck
        {
            get { return _acceptAllPck; }
            set { if (_acceptAllPck != value) { _acceptAllPck = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }

        /// <summary>
        /// This is the only option that defaults to true, so a fresh command with behaviour value 0
        /// sends the word 4 (bit 2 set).
        /// </summary>
        private bool _acceptConfigPckReservedBits = true;
        [XmlElement]
        public bool AcceptConfigPckReservedBits
        {
            get { return _acceptConfigPckReservedBits; }
            set { if (_acceptConfigPckReservedBits != value) { _acceptConfigPckReservedBits = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }

        private bool _sendNdOnReservedPck;
        [XmlElement]
        public bool SendNdOnReservedPck
        {
            get { return _sendNdOnReservedPck; }
            set { if (_sendNdOnReservedPck != value) { _sendNdOnReservedPck = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }

        private bool _endLess;
        [XmlElement]
        public bool EndLess
        {
            get { return _endLess; }
            set { if (_endLess != value) { _endLess = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }

        private EQiEndPowerTransferBehavior _eptBehavior;
        /// <summary>
        /// Converts each behaviour value to the display text used as a key for the combo box
        /// choices.
        /// </summary>
        private readonly EnumTypeConverter _enumTypeConverter = new EnumTypeConverter(typeof(EQiEndPowerTransferBehavior));
        /// <summary>
        /// Kept as a field, unlike the other property fields, because InitializeRange reads it. It
        /// stays null until GetProperties has run.
        /// </summary>
        private ComboBoxPropertyField _eptBehaviorProperty;

        [XmlElement]
        public EQiEndPowerTransferBehavior EptBehavior
        {
            get
            {
                return _eptBehavior;
            }
            set { if (_eptBehavior != value) { _eptBehavior = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }
        #endregion

        #region Base Overrides

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Qi Power Transmitter Emulation:Power Transfer Scenario";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Command Out parameters
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// EPT behavior Range Initialization
        /// </summary>
        private void InitializeRange()
        {
            // Before GetProperties creates the combo box there is nothing to fill, so the method
            // returns without effect.
            if (null == _eptBehaviorProperty)
                return;

            var range = new Dictionary<string, object>();
            // Reads the static plugin coupler rather than a passed-in one. If no coupler exists,
            // or it lacks the base-station interface, the choices end up empty.
            if (CScriptPlugin.Coupler != null)
            {
                // get protocol interface
                var qiRBaseStationInterface = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
                if (qiRBaseStationInterface != null)
                {
                    // Lists every behaviour value. Each display string must be unique, because
                    // Dictionary.Add throws on a duplicate key.
                    foreach (EQiEndPowerTransferBehavior enumElement in Enum.GetValues(typeof(EQiEndPowerTransferBehavior)))
                    {
                        var strVal = _enumTypeConverter.ConvertToString(enumElement);
                        // Values whose converted text is null or empty are left out of the
                        // choices.
                        if (!string.IsNullOrEmpty(strVal))
                            range.Add(strVal, enumElement);
                    }
                }
            }
            // Always assigned, so an empty dictionary replaces any earlier choices when the
            // interface is unavailable.
            _eptBehaviorProperty.PossibleValues = range;
        }

        /// <summary>
        /// Description Field Get/Set
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var noErrorField = new CheckBoxPropertyField("Accept all RP packets", "Clear all errors on Received Power packets", PropertyHelper<QiPowerTransferScenario>.GetProperty(t => t.AcceptAllRpPck), this, this);
            var acceptAllField = new CheckBoxPropertyField("Accept all packets", "Accept all packets at any phase", PropertyHelper<QiPowerTransferScenario>.GetProperty(t => t.AcceptAllPck), this, this);
            var acceptReservedField = new CheckBoxPropertyField("Accept Config with Reserved bits", "Accept Configuration packets even if reserved bits are set", PropertyHelper<QiPowerTransferScenario>.GetProperty(t => t.AcceptConfigPckReservedBits), this, this);
            var sendNdOnReservedPckField = new CheckBoxPropertyField("Send ND on reserved packet", "Reply a NotDefined upon receiving a reserved packet during Negotiation phase", PropertyHelper<QiPowerTransferScenario>.GetProperty(t => t.SendNdOnReservedPck), this, this);
            var endLessField = new CheckBoxPropertyField("Restart upon error", "Restart the charging loop when an error occurs", PropertyHelper<QiPowerTransferScenario>.GetProperty(t => t.EndLess), this, this);
            // Must be created before InitializeRange is called on the next line, otherwise that
            // call returns early and the combo box gets no choices.
            _eptBehaviorProperty = new ComboBoxPropertyField("EPT Rx Behavior", "Set behavior upon receiving an End Power Transfer packet", PropertyHelper<QiPowerTransferScenario>.GetProperty(t => t.EptBehavior), this);

            InitializeRange();

            return new List<PropertyField> { noErrorField, acceptAllField, acceptReservedField, sendNdOnReservedPckField, endLessField, _eptBehaviorProperty };
        }

        public override bool Exists(ICoupler coupler)
        {
            // A null coupler counts as unavailable.
            if (coupler == null) return false;

            // The command is offered only when the coupler exposes the base-station interface.
            var qiRProtocolInterface = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
            return qiRProtocolInterface != null;
        }

        public override string ToolTipText
        {
            get { return "Set Power Charging scenario during Power Charging Phase"; }
        }

        public override string DescriptionText
        {
            get { return "Set Power Charging scenario during Power Charging Phase.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies every option through the public setters. Assignments equal to the new
            // instance's defaults, such as the reserved-bits flag being true, raise no change
            // event.
            var clone = new QiPowerTransferScenario {ExpectedReturnCode = this.ExpectedReturnCode, Name = this.Name, AcceptAllRpPck = _acceptAllRpPck, AcceptAllPck = _acceptAllPck, AcceptConfigPckReservedBits = _acceptConfigPckReservedBits, SendNdOnReservedPck = _sendNdOnReservedPck, EptBehavior = _eptBehavior, EndLess = _endLess};
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Each enabled flag adds its own bit: 1 for RP packets, 2 for all packets, 4 for
            // reserved bits, 8 for replying NotDefined, and 0x10 for restart on error.
            ulong fppMax = 0;
            if (_acceptAllRpPck)
                fppMax++;
            if (_acceptAllPck)
                fppMax += 2;
            if (_acceptConfigPckReservedBits)
                fppMax += 4;
            if (_sendNdOnReservedPck)
                fppMax += 8;
            if (_endLess)
                fppMax += 0x10;
            // The behaviour's numeric value lands at bit 24 and above. For example, EndLess with
            // the reserved-bits default and a behaviour value of 2 gives 0x10 + 4 + 0x02000000 =
            // 0x02000014.
            fppMax += (ulong)((int) _eptBehavior << 24);
            // The direct cast assumes the interface is present, as Exists checks. If it is absent,
            // the cast yields null and the call below throws.
            var qiBsProtocol = (IRQiBaseStation)(coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation));
            qiBsProtocol.SetScenarioGeneralParameters(fppMax);
        }
        #endregion
    }
}
