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
    /// Switches FeliCa transmit bit coding between reverse and normal on readers that support it.
    /// </summary>
    public class FeliCaBitCoding : CAbstractCommand, IScriptCommand
    {
        #region Variables
        private readonly string[] _arborescence = new[] { "FeliCa", "Configure", "FeliCa Bit Coding" };
        #endregion

        #region Members
        private bool _reverse;
        #endregion

        #region Initialization
        public FeliCaBitCoding()
        {
            // Goes through the setter, so the first assignment raises the UI change event because
            // the field starts false.
            Reverse = true;
        }

        public FeliCaBitCoding(FeliCaBitCoding toClone)
        {
            // A null source leaves Reverse false, unlike the parameterless constructor, which sets
            // it true.
            if (toClone != null)
            {
                Reverse = toClone.Reverse;
            }
        }
        #endregion


        #region Properties

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO14443    ".Trim() + ":FeliCa Bit Coding";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Reads the field directly; the text matches Reverse.
                return "Bit coding: " + (_reverse ? "reverse" : "normal");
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
        public bool Reverse
        {
            get
            {
                return _reverse;
            }
            set
            {
                if (_reverse != value)
                {
                    _reverse = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Methods.Public

        public override string ToolTipText
        {
            get
            {
                return "Programming the bit coding (reverse or normal) when transmitting FeliCa frame";
            }
        }

        public override string DescriptionText
        {
            get 
            {
                return "Programming the bit coding (reverse or normal) when transmitting FeliCa frame";
            }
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
                                 new CheckBoxPropertyField(
                                    "enable/disable reverse bit coding",
                                    "If checked, the bit coding will be a reverse bit coding.",
                                     PropertyHelper<FeliCaBitCoding>.GetProperty(t => t.Reverse),
                                     this,
                                     this)
                             };

            return result;
        }

        public override bool Exists(ICoupler coupler)
        {
            var coupler1 = coupler as CouplerContactless;
            // Shares the duty-cycle capability flag, so both FeliCa configure commands are shown
            // or hidden together.
            if (coupler1 == null || coupler1.ProtocolFeliCaFeatureSupported.FeliCaDutyCycleAndBitCodingProgrammable == false)
            {
                return false;
            }

            return true;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var result = new FeliCaBitCoding(this);

            return result;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base run happens before the bit-coding flag is set on the FeliCa common
            // interface.
            base.ExecuteNative(coupler, args, parent);
            ((IR14443)coupler.GetProtocolInterface(EProtocolInterface.kProtocol_ISO14443_A_FeliCa_Common)).ReverseFeliCaBitCoding = Reverse;
        }

        #endregion
    }
}
