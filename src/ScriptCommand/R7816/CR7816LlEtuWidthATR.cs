using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R7816
{
    /// <summary>
    ///   This ScriptCommand sets R7816LlEtuWidthATR 
    /// property
    /// </summary>
    public class CR7816LlEtuWidthATR : CAbstractCommand
    {
        #region Property
        /// <summary>
        /// The default of 372 clock cycles per etu is the width used while receiving the ATR.
        /// </summary>
        private const int DEFAULT_ETU_WIDTH = 372; // 1 etu = 372 clock cycles
        private const int MAXI_ETU = 2047; // 2047 clock cycles

        int _etuWidth = DEFAULT_ETU_WIDTH;
        [XmlElement]
        public int EtuWidth
        {
            get { return _etuWidth; }

            set
            {
                if (_etuWidth != value)
                {
                    _etuWidth = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
    
        #region implementation of IScriptCommand

        readonly string[] _arborescence = { "ISO7816", "Configure", "Etu Width ATR" };

        /// <summary>
        ///   Gets the menu name for the script command.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        { get { return "ISO7816" + ":Etu Width ATR"; } }

        /// <summary>
        ///   Gets the command's In parameter (short string that
        /// informs on configured parameters on the command).
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return _etuWidth.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.ClockCycles;
            }
        }

        /// <summary>
        ///   Gets the out parameter (returns a string that contains 
        /// out parameter information).
        /// </summary>
        [XmlIgnore]
        public override string OutParameter { get { return string.Empty; } }
        #endregion

        #endregion Property

        /// <summary>
        /// The editor accepts any value from 0 to int.MaxValue. The label says etu, but the value
        /// is a count of clock cycles.
        /// </summary>
        public override IEnumerable<PropertyParameters.PropertyField> GetProperties()
        {
            return new List<PropertyField>()
                       {
                           new NumericUpDownField("Initial Etu Width ", "Set the initial etu when getting ATR", PropertyHelper<CR7816LlEtuWidthATR>.GetProperty(t => t.EtuWidth), FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.Etu }
                       };
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816Ll) as IR7816Ll;
            return p1 != null;
        }

        /// <summary>
        ///   Gets the tool tip text that describes the menu name.
        /// </summary>
        public override string ToolTipText { get { return "Set Etu width in clock cycles when getting ATR"; } }

        /// <summary>
        ///   Gets the help text that describes the command.
        /// </summary>
        public override string DescriptionText { get { return @"Set Etu width in clock cycles when getting ATR"; } }

        /// <summary>
        ///   Gets the arborescence.
        /// </summary>
        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        ///   Clones with same args.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CR7816LlEtuWidthATR { Name = Name, ExpectedReturnCode = ExpectedReturnCode, EtuWidth = _etuWidth };
            return cloned;
        }

        /// <summary>
        /// <p>Executes the command.</p>
        /// </summary>
        /// <param name="coupler">The Coupler.</param>
        /// <param name="args">Current repetition context (all elements).</param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var r7816 = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816Ll);
            // This writes InitialETU, which is separate from the EtuWidth set by CR7816LlEtuWidth.
            r7816.InitialETU = _etuWidth;
        }

    }
}
