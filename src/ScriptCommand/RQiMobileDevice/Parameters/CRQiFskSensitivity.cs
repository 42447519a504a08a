/*
 * Defines a script command that stores an FSK sensitivity percentage and writes it to the
 * coupler's RQi mobile device protocol interface when run. The Sensitivity value is the command's
 * only state. It is serialized as XML, edited through the numeric field from GetProperties, shown
 * in InParameter, copied by CloneWithSameArgs and sent by ExecuteNative. Exists lets the host
 * check whether a coupler offers the protocol before the command runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
    public class CRQiFskSensitivity : CAbstractCommand, IScriptCommand
    {
        #region Private members

        /// <summary>
        /// Menu path under which the command is grouped. Arborescence hands out this same array
        /// instance, so every caller shares it.
        /// </summary>
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Parameters", "FSK Sensitivity" };
        /// <summary>
        /// New commands start at 15, and XML that has no Sensitivity element also leaves it at 15.
        /// </summary>
        private int _sensitivity = 15;

        #endregion

        #region Public properties

        [XmlElement]
        public int Sensitivity
        {
            get { return _sensitivity; }
            set
            {
                // The change event is raised only when the value really changes, so setting the
                // same value causes no refresh of the displayed description.
                if (_sensitivity == value)
                    return;

                _sensitivity = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName { get { return "Qi" + " Power Receiver Emulation:FSK Sensitivity"; } }

        /// <summary>
        /// Formats with no decimals and the invariant culture, then adds the percentage unit, so a
        /// Sensitivity of 15 gives "15" followed by that unit.
        /// </summary>
        [XmlIgnore]
        public override string InParameter { get { return _sensitivity.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Percentage; } }

        [XmlIgnore]
        public override string OutParameter { get { return string.Empty; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Generates script command properties
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field limits editing to 0 through 100 and binds to Sensitivity, so edits in the
            // UI go through its setter and its change notification.
            return new List<PropertyField>
                    {
                        new NumericUpDownField("FSK Sensitivity",
                                                "Configure the FSK sensitivity. A low value will increase sensitivity, while a high value will increase jitter immunity",
                                                PropertyHelper<CRQiFskSensitivity>.GetProperty(t => t.Sensitivity),
                                                FieldType.NumericUpDown, 0, 100,
                                                this) { Unit = CMeasureUnitValues.Percentage }
                    };
        }

        /// <summary>
        /// Indicates if the protocol is supported
        /// </summary>
        /// <param name="coupler">The coupler</param>
        /// <returns>True, if the protocol is not null</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            // The as-cast turns a missing or differently typed protocol into null, so Exists
            // returns false instead of throwing.
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
            return protocol != null;
        }

        /// <summary>
        /// Get the description of the command usable as a tool tip.
        /// </summary>
        public override string ToolTipText { get { return "Configure the FSK sensitivity. A low value will increase sensitivity, while a high value will increase jitter immunity"; } }

        /// <summary>
        /// Get the description of the command usable as a help.
        /// </summary>
        public override string DescriptionText { get { return "Configure the FSK sensitivity. A low value will increase sensitivity, while a high value will increase jitter immunity.\nThis command should be called before starting the charging loop"; } }

        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        /// Clones the command
        /// </summary>
        /// <returns>The clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the return code, name and sensitivity into a new command built through the
            // public setters.
            var cmd = new CRQiFskSensitivity { ExpectedReturnCode = ExpectedReturnCode, Name = Name, Sensitivity = _sensitivity };
            return cmd;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="coupler">The coupler</param>
        /// <param name="args">The script command arguments</param>
        /// <param name="parent">The command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Base execution runs first. The direct cast below assumes the coupler exposes the
            // interface, which Exists checks but this method does not.
            base.ExecuteNative(coupler, args, parent);

            // Get the protocol interface
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            // The value is cast to uint. Within the field's 0 to 100 range the number is
            // unchanged.
            protocol.FskSensitivity = (uint)_sensitivity;
        }
        #endregion
    }
}
