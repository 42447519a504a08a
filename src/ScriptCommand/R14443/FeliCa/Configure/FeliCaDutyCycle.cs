using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443.FeliCa.Configure
{
    /// <summary>
    /// Sets the number of carrier cycles in each half of a transmitted FeliCa bit on readers that
    /// support it.
    /// </summary>
    public class FeliCaDutyCycle : CAbstractCommand, IScriptCommand
    {
        #region Variables
        private readonly string[] _arborescence = new[] { "FeliCa", "Configure", "FeliCa Duty Cycle" };
        #endregion

        #region Constants
        /// <summary>
        /// The editor limits each part to 2-62 cycles; the two parts must sum to 64 at 212 kbit/s
        /// or 32 at 424 kbit/s, which is not checked here.
        /// </summary>
        private const int MinCycles = 2;
        private const int MaxCycles = 62;
        private const int Step = 1;
        #endregion

        #region Members
        private int _firstPart;
        private int _secondPart;
        #endregion

        #region Initialization
        public FeliCaDutyCycle()
        {
            // 32 + 32 = 64 cycles, the default symmetric bit at 212 kbit/s.
            _firstPart = 32;
            _secondPart = 32;
        }

        public FeliCaDutyCycle(FeliCaDutyCycle toClone)
        {
            // A null source leaves both parts at int default zero, below MinCycles, because this
            // constructor skips the 32/32 defaults.
            if (toClone != null)
            {
                FirstPart = toClone.FirstPart;
                SecondPart = toClone.SecondPart;
            }
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO14443    ".Trim() + ":FeliCa Duty Cycle";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "FeliCa duty cyle - " +
                    "First part = " + FirstPart + " cycles" +
                    " - Second part = " + SecondPart + " cycles";
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string result = string.Empty;
                return result;
            }
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeFelicaCommand; }
        }

        [XmlElement]
        public int FirstPart
        {
            get
            {
                return _firstPart;
            }
            set
            {
                // Only a real change raises the UI description event, so repeated sets stay quiet.
                if (_firstPart != value)
                {
                    _firstPart = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int SecondPart
        {
            get
            {
                return _secondPart;
            }
            set
            {
                if (_secondPart != value)
                {
                    _secondPart = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Methods.Public

        public override string ToolTipText
        {
            get { return "Changes the duty cycle of the transmitted FeliCa frame."; }
        }

        public override string DescriptionText
        {
            get { return "Use to change the duty cycle when transmitting FeliCa frame. By default, a bit is coded with a modulation set to a logical state during the first part (32/fc at 212 kbits/s or 16/fc at 424 kbits/s)  and set to another state set during the second part (32/fc or 16/fc).\r\nImportante note: The number of carrier cycles for the first part + the number of carrier cycles for the second part must be equal to 64 (for 212 kbits/s) or 32 (for 424 kbits/s).\r\nWARNING: there is a limitation in the spy when using this feature: the frames sent may not be correctly decoded (the characters may not be displayed correctly)"; }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var result = new List<PropertyField>
                             {
                                 new NumericUpDownField(
                                     "First part of duty cycles",
                                     "This programs the number of cycles in the first part of the bit (before the logical state changes).",
                                     PropertyHelper<FeliCaDutyCycle>.GetProperty(t => t.FirstPart),
                                     FieldType.NumericUpDown,
                                     MinCycles,
                                     MaxCycles,
                                     this,
                                     this)
                                     {
                                         Step = 1
                                     },
                                 new NumericUpDownField(
                                     "Second part of duty cycles",
                                     "This programs the number of cycles in the second part of the bit (after the logical state changes).",
                                     PropertyHelper<FeliCaDutyCycle>.GetProperty(t => t.SecondPart),
                                     FieldType.NumericUpDown,
                                     MinCycles,
                                     MaxCycles,
                                     this,
                                     this)
                                     {
                                         Step = 1
                                     },
                             };

            return result;
        }

        public override bool Exists(ICoupler coupler)
        {
            var coupler1 = coupler as CouplerContactless;
            // Needs a contactless coupler that reports programmable FeliCa duty cycle and bit
            // coding; any other coupler hides the command.
            if (coupler1 == null || coupler1.ProtocolFeliCaFeatureSupported.FeliCaDutyCycleAndBitCodingProgrammable == false)
            {
                return false;
            }

            return true;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var result = new FeliCaDutyCycle(this);

            return result;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base run happens before the duty cycle is written to the FeliCa common
            // interface.
            base.ExecuteNative(coupler, args, parent);
            ((IR14443)coupler.GetProtocolInterface(EProtocolInterface.kProtocol_ISO14443_A_FeliCa_Common)).SetFeliCaDutyCycle(FirstPart, SecondPart);
        }

        #endregion
    }
}
