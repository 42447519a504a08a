using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.R14443
{
    public class CR14443_PowerLevelIndication : CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = new[] { "ISO14443    ", "Power Level Indication" };

        /// <summary>
        /// This field is kept so that toggling PliEnabled can enable or disable the percentage
        /// editor while it is shown.
        /// </summary>
        private NumericUpDownField _pliField;

        private int _pli;
        private bool _pliEnabled;

        #region Constructor
        public CR14443_PowerLevelIndication()
        {
            // The default of 1 is the lowest percentage the editor accepts, which is 1 to 40.
            _pli = 1;
            _pliEnabled = false;
        }

        /// <summary>
        /// This constructor chains to the defaults, so a null source still yields 1 percent with
        /// PLI disabled.
        /// </summary>
        public CR14443_PowerLevelIndication(CR14443_PowerLevelIndication toClone)
            : this()
        {
            if (toClone == null) return;
            Pli = toClone.Pli;
            PliEnabled = toClone.PliEnabled;
        }
        #endregion

        #region Properties
        //----------------------------------------------------

        /// <summary>
        /// Type of the Command : Smart Card or Contactless, ...
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;

            }
        }
        /// <summary>
        /// Returns the name of the command as displayed in command list
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // DefaultName groups this command as "Contactless Common", while Arborescence
                // places it under ISO14443.
                return  "Contactless Common".Trim() + ":Power Level Indication";
            }
        }

        /// <summary>
        /// Returns the input parameters of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get 
            {
                string param = "Management of PLI: ";

                // The percentage is shown only when PLI is enabled, for example "Management of
                // PLI: enabled (10 %)".
                if (PliEnabled != true)
                    param += "disabled";
                else
                    param += "enabled (" + Pli + " %)";

                return param;
            }
        }

        /// <summary>
        /// Returns the output parameters of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the command tooltiptext
        /// </summary>
        public override string ToolTipText
        {
            get { return "Enable or disable the management of the Power Level Indication (PLI) given by a PICC"; }
        }

        /// <summary>
        /// Gets the description of this command.
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Enable or disable the management of the Power Level Indication (PLI) given by a PICC according to he following documents:\r\n" +
                       " - ISO/IEC 14443-2:2016/Amd 3:2016\r\n" +
                       " - ISO/IEC 14443-3:2016/Amd 2:2016\r\n" +
                       " - ISO/IEC 14443-4:2016/Amd 3:2016\r\n" +
                       "When the management of the PLI is enabled the RF field will be increased or decreased by a percentage of the current field strength given by the parameter Percentage (min 1%, max 40%) when the PICC activates the bits corresponding to the PLI (this bits are located in the ATQA, ATQB, the CID or the WTXM information.\r\n" +
                       "In order to enable the PLI management, this command must be called after selection of the type of card as the command \"Force Card Type\" always disables the PLI management.";
            }
        }

        /// <summary>
        /// Specifies to which tab this command should be added to during recording.
        /// </summary>
        /// <returns>Array of tab names where items should be added to</returns>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Get or set the wished PLI
        /// </summary>
        [XmlElement]
        public int Pli
        {
            get { return _pli; }
            set
            {
                // No range check happens here. The 1 to 40 limit is enforced only by the editor,
                // so deserialized values pass through unchanged.
                if (_pli != value)
                {
                    _pli = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);

                }
            }
        }
        /// <summary>
        /// Get or set the boolean which indicate wether or not enable Power Level Indication
        /// </summary>
        [XmlElement]
        public bool PliEnabled
        {
            get { return _pliEnabled; }
            set
            {
                if (_pliEnabled != value)
                {
                    _pliEnabled = value;

                    // The editor is null until GetProperties has run.
                    if(_pliField != null)
                        _pliField.Enable = value;

                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }
        #endregion

        /// <summary>
        /// Displays the current property of this command.
        /// </summary>
        /// <returns>List of properties</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var plice = new CheckBoxPropertyField("enable/disable transmission PLI", "Enable or disable the management of the Power Level Indication.", PropertyHelper<CR14443_PowerLevelIndication>.GetProperty(t => t.PliEnabled),
                this, this);

            _pliField = new NumericUpDownField("Percentage", "Modify the percentage of the RF field strength wich will be increased or decreased when the card activates the PLI.", PropertyHelper<CR14443_PowerLevelIndication>.GetProperty(t => t.Pli),
                FieldType.NumericUpDown, 1, 40, this)
            {
                Enable = PliEnabled,
                Unit = "%",
                Step = 1
            };

            var properties = new List<PropertyField>
            {
                plice, _pliField
            };

            return properties;
        }

        /// <summary>
        /// This subclass need to define this method in a particular way
        /// 1.Don't forget to make a deepclone!
        /// 2.Don't forget to call the constructor with a clone !
        /// 
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CR14443_PowerLevelIndication(this);
            return clone;
        }

        /// <summary>
        /// Exists or not this command for the current coupler
        /// </summary>
        /// <param name="coupler"></param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null or non-contactless coupler hides the command, and so does a reader without
            // the PLI feature.
            var coup = coupler as CouplerContactless;
            return coup != null && coup.Protocol14443FeatureSupported.PowerLevelIndication;
        }

        /// <summary>
        ///  Executes command natively regarding to the given parameters.
        /// </summary>
        /// <param name="coupler">Opened coupler that should be used</param>
        /// <param name="args">Arguments for execution</param>
        /// <param name="parent">Parent command container that can be used for execution work</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            IR14443_TypeA radio = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.RF_14443_A);

            // Zero is sent to turn PLI management off. Any other value is passed to the reader as
            // the percentage.
            if (PliEnabled)
                radio.PowerLevelIndication = Pli;
            else
                radio.PowerLevelIndication = 0;
        }
    }
}
