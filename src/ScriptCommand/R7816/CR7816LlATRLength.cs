using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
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
    ///   This ScriptCommand sets R7816LlATRLength 
    /// property
    /// </summary>
    public class CR7816LlATRLength : CAbstractCommand
    {
        #region Property
        /// <summary>
        /// Two characters is the default expected ATR length.
        /// </summary>
        private const int DEFAULT_ATRLENGTH = 2;
        private const int MAXI_RESET_LOW = 32;

        int _ATRLength = DEFAULT_ATRLENGTH;
         [XmlElement]
        public int ATRLength
        {
            get { return _ATRLength; }

            set
            {
                if (_ATRLength != value)
                {
                    _ATRLength = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
    
        #region implementation of IScriptCommand

        readonly string[] _arborescence = { "ISO7816", "Configure", "ATR length" };

        /// <summary>
        ///   Gets the menu name for the script command.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        { get { return "ISO7816" + ":ATR length"; } }

        /// <summary>
        ///   Gets the command's In parameter (short string that
        /// informs on configured parameters on the command).
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return _ATRLength + " bytes";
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
        /// The editor accepts any value from 0 to int.MaxValue, so no range is enforced here.
        /// </summary>
        public override IEnumerable<PropertyParameters.PropertyField> GetProperties()
        {
            return new List<PropertyField>()
                       {
                           new NumericUpDownField(
                               "ATR Length : ",
                               "Specify the number of characters for the ATR (for out-of standard smart cards)",
                               PropertyHelper<CR7816LlATRLength>.GetProperty(t => t.ATRLength),
                               FieldType.NumericUpDown, 0, int.MaxValue,
                               this)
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
        public override string ToolTipText { get { return "Number of characters in ATR"; } }

        /// <summary>
        ///   Gets the help text that describes the command.
        /// </summary>
        public override string DescriptionText { get { return @"Specify the number of characters for the ATR (for out-of standard smart cards)"; } }

        /// <summary>
        ///   Gets the arborescence.
        /// </summary>
        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        ///   Clones with same args.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone copies the value through the property, so it starts with the same length
            // and raises the same notification.
            var cloned = new CR7816LlATRLength { Name = Name, ExpectedReturnCode = ExpectedReturnCode, ATRLength = _ATRLength};
            return cloned;
        }

        /// <summary>
        /// <p>Executes the command.</p>
        /// </summary>
        /// <param name="coupler">The Coupler.</param>
        /// <param name="parent"></param>
        /// <param name="args">Current repetition context (all elements).</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Converts the value to uint through CConvert.ToInfinity, with uint.MaxValue as the
            // second argument, before passing it to the hardware.
            uint atrLength = CConvert.ToInfinity(_ATRLength, uint.MaxValue);

            var r7816Ll = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816Ll);
            r7816Ll.AwaitedATRCharNumber = atrLength;
        }

    }
}
