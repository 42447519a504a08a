using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R7816
{
    /// <summary>
    ///   This ScriptCommand sets R7816LlIWT 
    /// property
    /// </summary>
    public class CR7816LlIWT : CAbstractCommand
    {
        #region Property
        /// <summary>
        /// The default waiting time is 9600 etu.
        /// </summary>
        private const int DEFAULT_IWT = 9600; // 9 600 etu
        /// <summary>
        /// The editor allows values up to int.MaxValue, so values above this limit reach the
        /// hardware unchanged.
        /// </summary>
        private const int MAXI_IWT = 524287; // = 2^19 - 1

        int _IWT = DEFAULT_IWT;
         [XmlElement]
        public int IWT
        {
            get { return _IWT; }

            set
            {
                if (_IWT != value)
                {
                    _IWT = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
    
        #region implementation of IScriptCommand

        readonly string[] _arborescence = { "ISO7816", "Configure", "Initial Waiting Time" };

        /// <summary>
        ///   Gets the menu name for the script command.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        { get { return "ISO7816" + ":Initial Waiting Time"; } }

        /// <summary>
        ///   Gets the command's In parameter (short string that
        /// informs on configured parameters on the command).
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Shown in the invariant culture, so the default reads "9,600" followed by the etu
                // unit.
                return _IWT.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Etu;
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
        /// The editor accepts any value from 0 to int.MaxValue, so it does not keep the value
        /// within MAXI_IWT.
        /// </summary>
        public override IEnumerable<PropertyParameters.PropertyField> GetProperties()
        {
            return new List<PropertyField>()
                       {
                           
                           new NumericUpDownField(
                               "Initial Waiting Time",
                               "The Initial Waiting Time is the delay between the leading edges of two consecutive characters transmitted by the card during the answer to reset.",
                               PropertyHelper<CR7816LlIWT>.GetProperty(t => t.IWT),
                               FieldType.NumericUpDown, 0, int.MaxValue,
                               this){ Unit = CMeasureUnitValues.Etu }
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
        public override string ToolTipText { get { return "Set the Initial Waiting Time"; } }

        /// <summary>
        ///   Gets the help text that describes the command.
        /// </summary>
        public override string DescriptionText { get { return @"The Initial Waiting Time is the delay between the leading edges of two consecutive characters transmitted by the card during the answer to reset."; } }

        /// <summary>
        ///   Gets the arborescence.
        /// </summary>
        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        ///   Clones with same args.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CR7816LlIWT { Name = Name, ExpectedReturnCode = ExpectedReturnCode, IWT = _IWT };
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
            // The value is passed straight to the coupler as a count of etu.
            r7816.InitialWaitingTime = _IWT;
        }

    }
}
