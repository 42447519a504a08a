using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;

using MPSDK;
using MPSDK.Protocol.RQiBaseStation;

using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Globalization;

namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    /// <summary>
    /// Script command that sets the full-bridge phase ratio and switches the transmitter to the
    /// full bridge. It is hidden from the command list through Visible.
    /// </summary>
    public class CRQiPhaseRatio : CAbstractCommand, IScriptCommand
    {
        #region members

        /// <summary>
        /// Minimum Phase Ratio value
        /// </summary>
        private const double MinPhaseRatio = 0;

        /// <summary>
        /// Maximum Phase Ratio value
        /// </summary>
        private const double MaxPhaseRatio = 180.0;

        /// <summary>
        /// Command arborescence
        /// </summary>
        private readonly string[] _arborescence = new string[]
        {
            "Qi", "Power Transmitter Emulation", "Initial Parameters", "Phase Ratio"
        };

        /// <summary>
        /// The default of 135 degrees lies inside the 0 to 180 range offered by the editor.
        /// </summary>
        private double _phaseRatio = 135;

        #endregion

        #region Script command members

        /// <summary>
        /// Selected phase ratio
        /// </summary>
        [XmlElement]
        public double PhaseRatio
        {
            get { return _phaseRatio; }
            set
            {
                // The change event fires only for a new value.
                if (_phaseRatio != value)
                {
                    _phaseRatio = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        ///     Gets the visibility
        /// </summary>
        [XmlIgnore]
        public override bool Visible
        {
            // Always false, so this command reports itself as not visible.
            get { return false; }
        }

        /// <summary>
        ///     Gets the default name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Phase Ratio"; }
        }

        /// <summary>
        ///     Gets the input parameter
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // N2 with InvariantCulture gives two decimals and a dot, e.g. 135 becomes "135.00"
            // followed by the degree unit.
            get { return _phaseRatio.ToString("N2", CultureInfo.InvariantCulture) + CMeasureUnitValues.Degree;
            }
        }

        /// <summary>
        ///     Gets the output parameter
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        ///     Gets dynamic parameters
        /// </summary>
        /// <returns>Related properties</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The 0 to 180 bounds and two decimals apply only in the editor. The setter does not
            // clamp, so values read from XML reach the device unchecked by this class.
            var retList = new List<PropertyField>
            {
                new DoubleNumericUpDownField(
                    "Phase Ratio"
                    , "Select the full bridge and set phase ratio (may be modified by regulation)"
                    , PropertyHelper<CRQiPhaseRatio>.GetProperty(t => t.PhaseRatio)
                    , FieldType.DoubleNumericUpDown
                    , MinPhaseRatio
                    , MaxPhaseRatio
                    , 2
                    , this)
                {
                    Unit = CMeasureUnitValues.Degree
                }
            };
            return retList;
        }

        /// <summary>
        /// Indicates whether the specified coupler is suitable for the current command
        /// </summary>
        /// <param name="coupler">Coupler to evaluate</param>
        /// <returns>True if coupler is suitable; otherwise false</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var test = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as IRQiBaseStation;
            return test != null;
        }

        /// <summary>
        ///     Gets the tooltip text
        /// </summary>
        public override string ToolTipText
        {
            get { return "Phase Ratio"; }
        }

        /// <summary>
        ///     Gets the description of this script command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Select the full bridge and set phase ratio (may be modified by regulation).\nThis command should be called before starting the charging loop.\nChanging the TPT will reset this parameter";
            }
        }

        /// <summary>
        ///     Gets the arborescence
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        /// <summary>
        ///     deferred cloning
        /// </summary>
        /// <returns>Command Clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // PhaseRatio goes through the property, so the clone raises a change event only when
            // the value differs from 135.
            var retCmd = new CRQiPhaseRatio()
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = this.Name,
                PhaseRatio = this._phaseRatio,
            };
            return retCmd;
        }

        /// <summary>
        ///     Implements the command processing
        /// </summary>
        /// <param name="coupler">Coupler that will be used for the command processing</param>
        /// <param name="args">Argument(s) that will be used for the command processing</param>
        /// <param name="parent">Native command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var ifc = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as IRQiBaseStation;
            // The device takes hundredths of a degree: 135.00 becomes 13500. The cast truncates,
            // so 12.345 becomes 1234. The ratio is written before the full bridge is selected.
            ifc.PhaseRatio = (uint)(_phaseRatio*100);
            ifc.FullBridge = true;
        }
    }
}
