/*
 * Defines a script command that holds a reference Q factor and a percentage offset and writes both
 * to the coupler's RQi mobile device protocol when executed. Both values are XML elements. They
 * are edited through the two fields built by GetProperties, summarized together in InParameter,
 * copied by CloneWithSameArgs and assigned in ExecuteNative, Q factor first. Exists gives the host
 * a check for the protocol that does not throw, for use before the command runs.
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
    public class CRQiQReport : CAbstractCommand, IScriptCommand
    {
        #region Private members

        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Parameters", "Reference Q Factor" };
        /// <summary>
        /// The Q factor defaults to 20. The UI field accepts 1 to 255, which fits the byte type.
        /// </summary>
        private byte _qReport = 20;
        /// <summary>
        /// Offset in percent, zero by default. At zero, InParameter shows only the Q factor.
        /// </summary>
        private int _qReportOffset;

        #endregion

        #region Public properties

        [XmlElement]
        public byte QReport
        {
            get { return _qReport; }
            set
            {
                if (_qReport == value)
                    return;

                _qReport = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int QReportOffset
        {
            get { return _qReportOffset; }
            set
            {
                if (_qReportOffset == value)
                    return;

                _qReportOffset = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName { get { return "Qi" + " Power Receiver Emulation:Reference Q Factor"; } }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Builds the summary from the Q factor and adds the offset only when it is
                // non-zero. A Q factor of 20 with offset 10 gives "20 +10" plus the percentage
                // unit, offset -5 gives "20 -5" plus the unit, and offset 0 gives just "20".
                var value = _qReport.ToString("N0", CultureInfo.InvariantCulture);
                if (_qReportOffset > 0)
                {
                    value += " +" + _qReportOffset.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Percentage;
                }
                else if (_qReportOffset < 0)
                {
                    // N0 already prints the minus sign for negative offsets, so only a space is
                    // inserted here.
                    value += " " + _qReportOffset.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Percentage;
                }
                return value;
            }
        }

        [XmlIgnore]
        public override string OutParameter { get { return string.Empty; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Generates script command properties
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The Q factor uses a byte field limited to 1..255 and the offset a numeric field
            // limited to -100..100. Both bind to the properties, so edits pass through their
            // setters and raise the change event.
            return new List<PropertyField>
                    {
                        new ByteNumericUpDownField("Reference Q Factor",
                                                    "Set the Reference Q Factor value to be reported in FOD Status packets", 
                                                    PropertyHelper<CRQiQReport>.GetProperty(t => t.QReport),
                                                    FieldType.ByteNumericUpDown, 1, 255,
                                                    this),
                        new NumericUpDownField("Reference Q Factor Offset", 
                                               "Set the offset to be added to the Reference Q Factor in percent. New Reference Q Factor value will be Q + <percent>Q", 
                                               PropertyHelper<CRQiQReport>.GetProperty(t => t.QReportOffset),
                                               FieldType.NumericUpDown, -100, 100,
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

            // Returns false rather than throwing when the coupler lacks the protocol or exposes it
            // as a different type.
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
            return protocol != null;
        }

        /// <summary>
        /// Get the description of the command usable as a tool tip.
        /// </summary>
        public override string ToolTipText { get { return "Set the Reference Q Factor"; } }

        /// <summary>
        /// Get the description of the command usable as a help.
        /// </summary>
        public override string DescriptionText { get { return "Set the Reference Q Factor value to be reported in FOD Status packets.\nThis command should be called before starting the charging loop"; } }

        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        /// Clones the command
        /// </summary>
        /// <returns>The clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Both values are copied, along with the return code and the name.
            var cmd = new CRQiQReport { ExpectedReturnCode = ExpectedReturnCode, Name = Name, QReport = _qReport, QReportOffset = _qReportOffset };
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
            // Runs the base behaviour before touching the protocol. The direct cast relies on the
            // coupler exposing IRQiMobileDevice, which only Exists checks.
            base.ExecuteNative(coupler, args, parent);

            // Get the protocol interface
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            // The Q factor and its offset are written as two separate assignments, Q factor first.
            protocol.QReport = _qReport;
            protocol.QReportOffsetPercent = _qReportOffset;
        }
        #endregion
    }
}
