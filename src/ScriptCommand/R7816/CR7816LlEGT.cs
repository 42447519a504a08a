using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
    ///   This ScriptCommand sets R7816LlEGT 
    /// property
    /// </summary>
    public class CR7816LlEGT : CAbstractCommand
    {
        #region Property
        /// <summary>
        /// The default of 12 etu is the extra guard time used when the command is first added.
        /// </summary>
        private const int DEFAULT_EGT = 12;
        /// <summary>
        /// The editor allows values up to int.MaxValue, so values above this limit reach the
        /// hardware unchanged.
        /// </summary>
        private const int MAXI_EGT = 524287; // = 2^19 - 1
        
        int _egt = DEFAULT_EGT;
         [XmlElement]
        public int EGT
        {
            get { return _egt; }

            set
            {
                if (_egt != value)
                {
                    _egt = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
    
        #region implementation of IScriptCommand

        readonly string[] _arborescence = { "ISO7816", "Configure", "EGT" };

        /// <summary>
        ///   Gets the menu name for the script command.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        { get { return "ISO7816" + ":EGT"; } }

        /// <summary>
        ///   Gets the command's In parameter (short string that
        /// informs on configured parameters on the command).
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Uses the invariant culture with N0 so that the thousands separator is the same
                // on every machine; for example, 9600 is shown as "9,600".
                return _egt.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Etu;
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
        /// The field is shown in etu and has no upper limit other than int.MaxValue.
        /// </summary>
        public override IEnumerable<PropertyParameters.PropertyField> GetProperties()
        {
            return new List<PropertyField>()
                       {
                           
                           new NumericUpDownField(
                               "Extra Guard Time : ",
                               "The Extra Guard Time indicates that, before being ready to receive the next character, the card requires the following delay from the leading edge of the previous character transmitted either by the card or by the interface device.",
                               PropertyHelper<CR7816LlEGT>.GetProperty(t => t.EGT),
                               FieldType.NumericUpDown, 0, int.MaxValue,
                               this) { Unit = CMeasureUnitValues.Etu }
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
        public override string ToolTipText { get { return "Set the Extra Guard Time in etu"; } }

        /// <summary>
        ///   Gets the help text that describes the command.
        /// </summary>
        public override string DescriptionText { get { return @"The Extra Guard Time indicates that, before being ready to receive the next character, the card requires the following delay from the leading edge of the previous character transmitted either by the card or by the interface device."; } }

        /// <summary>
        ///   Gets the arborescence.
        /// </summary>
        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        ///   Clones with same args.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CR7816LlEGT { Name = Name, ExpectedReturnCode = ExpectedReturnCode, EGT = _egt};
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
            // The value is assigned directly to the hardware without any check on its range.
            r7816.ExtraGuardTime = _egt;

        }

    }
}
