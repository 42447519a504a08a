#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;

#endregion

namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    /// <summary>
    /// Select the current threshold used by the Qi analog ping.
    /// </summary>
    public class CRQiThreshold : CAbstractCommand
    {
        /// <summary>
        /// The default is 60000 µA. The field allows 0 up to int.MaxValue, so a negative value can
        /// come only from script XML.
        /// </summary>
        private int _threshold = 60000;

        /// <summary>
        /// Gets and Sets the detection current threshold in microampere
        /// </summary>
        [XmlElement]
        public int Threshold
        {
            get { return _threshold; }
            set
            {
                if (_threshold != value)
                {
                    _threshold = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets default Name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Detection Threshold"; }
        }

        /// <summary>
        /// Gets the in parameter of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // Shown in microamperes with invariant thousands separators, e.g. "60,000" followed by
            // the unit.
            get { return _threshold.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.MicroAmpere; }
        }

        /// <summary>
        /// Gets the out-parameter of the command.
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets all the settings of the CRQiThreshold Class. 
        /// <returns>Settings of the CRQiThreshold Class</returns>
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>
                {
                    new NumericUpDownField("Detection Threshold",
                        "Select the detection current threshold during an analog ping",
                        PropertyHelper<CRQiThreshold>.GetProperty(t => t.Threshold),
                        FieldType.NumericUpDown,
                        0, int.MaxValue,
                        this)
                        {
                            Unit = CMeasureUnitValues.MicroAmpere,
                        }
                };
        }

        /// <summary>
        /// true if device interface exists, otherwise false
        /// </summary>
        /// <returns>flag indicating whether object exists or not</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            IRQiBaseStation device = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation) as IRQiBaseStation;
            return device != null;
        }

        /// <summary>
        /// Description of the ToolTip
        /// </summary>
        public override string ToolTipText
        {
            get { return "Field detection threshold"; }
        }

        /// <summary>
        /// Description of the Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Select the detection current threshold during an analog ping.\nThis command should be called before starting the charging loop"; }
        }

        private readonly string[] _arborescence = new[] { "Qi", "Power Transmitter Emulation", "Initial Parameters", "Detection Threshold" };

        /// <summary>
        /// Set the structure in the command tree
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Clone the command with same arguments.
        /// </summary>
        /// <returns>Return a clone of the command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            CRQiThreshold command = new CRQiThreshold
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                Threshold = _threshold,
            };
            return command;
        }

        /// <summary>
        /// Executes the Native method built into MPGui 
        /// </summary>
        /// <param name="coupler">BencUSB Coupler(device)</param>
        /// <param name="args">ScriptCommandArgs arguments</param>
        /// <param name="parent">Parent command</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Call the base to fill ExecutedCommand property correctly for external commands
            base.ExecuteNative(coupler, args, parent);
            IRQiBaseStation device = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation);
            // The cast keeps the value in microamperes; a negative int would wrap to a large uint.
            device.DetectionThreshold = (uint)_threshold;
        }
    }
}
