/*
 * Configures how an emulated Qi power receiver behaves in the ping phase, as a script command. The
 * options live in XML-serialized properties whose setters raise a description-changed event on
 * real changes. After GetProperties has built the editor fields, the setters also toggle the
 * fields that depend on the End Power Transfer option. ExecuteNative packs the options into a
 * scenario word and passes it to SelectScenario for the Ping phase, on the same interface Exists
 * checks for.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    /// <summary>
    /// Set Ping scenario
    /// </summary>
    public class RQiScenarioPing:CAbstractCommand,IScriptCommand
    {
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Configuration", "Ping Scenario" };
        /// <summary>
        /// A new command sends Signal Strength and restarts upon error; EPT and the power transfer
        /// restart start off.
        /// </summary>
        private bool _signalStrength=true;
        private bool _endPowerTransfer;
        private byte _error;
        private bool _endLess=true;
        private bool _powerTransferRestart;
        private EQiEndPowerTransferValue _errorName;
        /// <summary>
        /// Editor fields from the latest GetProperties call; they are null until then, so setters
        /// check them before changing Enable.
        /// </summary>
        private ByteNumericUpDownField _errorField;
        private CheckBoxPropertyField _powerTransferRestartField;
        private ComboBoxPropertyField _errorNameField;

        /// <summary>
        /// Sent Signal Strength Packet
        /// </summary>
        [XmlElement]
        public bool SignalStrength
        {
            get
            {
                return _signalStrength;
            }
            set
            {
                if (_signalStrength == value)
                    return;
                _signalStrength = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sent End Power Transfer packet
        /// </summary>
        [XmlElement]
        public bool EndPowerTransfer
        {
            get
            {
                return _endPowerTransfer;
            }
            set
            {
                if (_endPowerTransfer == value)
                    return;
                _endPowerTransfer = value;
                if (_errorNameField != null)
                    _errorNameField.Enable = value;
                // The raw code field needs EPT on and ErrorName Other. This line reads the name
                // field's Enable, so it must come after the line above that sets it.
                if ((_errorField != null) & (_errorNameField != null))
                    _errorField.Enable = _errorNameField.Enable &
                                         (_errorName == EQiEndPowerTransferValue.Other);
                // Restarting after EPT is only offered while EPT is sent, matching ExecuteNative,
                // which sets bit 2 only inside the EPT branch.
                if (_powerTransferRestartField!=null)
                    _powerTransferRestartField.Enable = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Restart Upon Error
        /// </summary>
        [XmlElement]
        public bool EndLess
        {
            get
            {
                return _endLess;
            }
            set
            {
                if (_endLess == value)
                    return;
                _endLess = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// End Power transfer Code
        /// </summary>
        [XmlElement]
        public byte Error
        {
            get
            {
                return _error;
            }
            set
            {
                if (_error == value)
                    return;
                _error = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// End Power transfer Code Name
        /// </summary>
        [XmlElement]
        public EQiEndPowerTransferValue ErrorName
        {
            get
            {
                return _errorName;
            }
            set
            {
                if (_errorName == value)
                    return;
                _errorName = value;
                // Choosing a name other than Other overwrites the raw code with that enum's byte
                // value; Other keeps the code given by hand, also on copy and reload. The write
                // bypasses the Error setter, so only the event at the end of this setter is
                // raised.
                if (value != EQiEndPowerTransferValue.Other)
                    _error = (byte) value;
                if (_errorField != null)
                {
                    // Refreshes the numeric field because _error may just have been written above
                    // without going through Error.
                    _errorField.UpdateValue();
                    if (_errorNameField != null)
                        _errorField.Enable = _errorNameField.Enable &
                                             (_errorName == EQiEndPowerTransferValue.Other);
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Charging Power Transfer Restart
        /// </summary>
        [XmlElement]
        public bool PowerTransferRestart
        {
            get
            {
                return _powerTransferRestart;
            }
            set
            {
                if (_powerTransferRestart == value)
                    return;
                _powerTransferRestart = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #region Abstract Class Properties

        [XmlIgnore]
        public override string DefaultName
        {
            // Resolves to "Qi Power Receiver Emulation:Ping Scenario".
            get { return string.Concat("Qi".Trim(), " Power Receiver Emulation:Ping Scenario"); }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion
        #region Abstract class methods

        /// <summary>
        /// Builds one editor field per option; three are kept in members for the setters, and each
        /// call replaces them. Starting Enable states apply the same rules as the EndPowerTransfer
        /// and ErrorName setters.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            CheckBoxPropertyField strField = new CheckBoxPropertyField("Send Signal Strength pck","Send Signal Strength packet"
                , PropertyHelper<RQiScenarioPing>.GetProperty(t=>t.SignalStrength), this, this);
            CheckBoxPropertyField sendEptField = new CheckBoxPropertyField("Send EPT pck",
                "Send End Power Transfer packet after Signal Strength packet", PropertyHelper<RQiScenarioPing>.GetProperty(t => t.EndPowerTransfer), this, this) ;
            _errorNameField = new ComboBoxPropertyField("EPT Code", "Set End Power Transfer Code field",PropertyHelper<RQiScenarioPing>.GetProperty(t=>t.ErrorName), this) { Enable = _endPowerTransfer };
            // The raw code covers 0x00 to 0xFF and is editable only with EPT on and ErrorName
            // Other.
            _errorField = new ByteNumericUpDownField("End Power Transfer Code", "Set End Power Transfer Code field",PropertyHelper<RQiScenarioPing>.GetProperty(t=>t.Error), FieldType.ByteNumericUpDown, 0, 0xFF, this) { Enable = _endPowerTransfer & (_errorName == EQiEndPowerTransferValue.Other) };
            _powerTransferRestartField = new CheckBoxPropertyField("Restart charging loop", "Restart power transfer from Ping phase after EPT packet is sent",PropertyHelper<RQiScenarioPing>.GetProperty(t=>t.PowerTransferRestart), this,this) {Enable = _endPowerTransfer};
            CheckBoxPropertyField endlessField = new CheckBoxPropertyField("Restart upon error", "Restart the scenario when an error occurs",PropertyHelper<RQiScenarioPing>.GetProperty(t=>t.EndLess), this, this);
            return new List<PropertyField> { strField, sendEptField, _errorNameField, _errorField, _powerTransferRestartField, endlessField };
        }

        /// <summary>
        /// True only for a non-null coupler whose QiRqi interface is an IRQiMobileDevice.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            if (!(coupler.GetProtocolInterface(EProtocolInterface.QiRqi) is MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice))
                return false;
            return true;
        }

        public override string ToolTipText
        {
            get { return "Set Power Charging scenario during Ping Phase"; }
        }

        public override string DescriptionText
        {
            get { return "Set Power Charging scenario during Ping Phase.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The new instance has no editor fields, so these setters only store values. Error is
            // assigned before ErrorName. So when the copied name is not Other and differs from the
            // new instance's starting name, its setter replaces the copied code with the name's
            // byte value.
            RQiScenarioPing result = new RQiScenarioPing
                                         {
                                             ExpectedReturnCode = ExpectedReturnCode,
                                             Name = Name,
                                             SignalStrength = _signalStrength,
                                             EndPowerTransfer = _endPowerTransfer,
                                             Error = _error,
                                             ErrorName = _errorName,
                                             PowerTransferRestart = _powerTransferRestart,
                                             EndLess = _endLess
                                         };
            return result;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Base execution runs before the word is built.
            base.ExecuteNative(coupler, args, parent);
            // Bit 0 is Signal Strength, bit 1 is EPT, bit 2 is restart after EPT, bit 5 is restart
            // upon error, and the EPT code sits in bits 8 to 15; the parts never overlap, so +=
            // works as OR. Defaults give 0x1 + 0x20 = 0x21. Adding EPT with code 0x05 and restart
            // gives 0x21 + 0x2 + 0x500 + 0x4 = 0x527.
            ulong scenario = 0;
            if (_signalStrength)
                scenario += 1;
            if (_endPowerTransfer)
            {
                scenario += 1 << 1;
                // The code is only encoded while EPT is on; with EPT off, any stored code is left
                // out of the word.
                scenario += ((ulong)_error) << 8;
                if (_powerTransferRestart)
                    scenario += 1 << 2;
            }
            if (_endLess)
                scenario += 1 << 5;

            // The cast relies on the interface Exists checks for, and the phase argument selects
            // the ping scenario rather than the negotiation one.
            MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice rqi = (MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.QiRqi);
            rqi.SelectScenario(MPSDK.Protocol.RQiMobileDevice.EQiPowerTransferPhase.Ping, scenario);
        }

        #endregion
    }
}
