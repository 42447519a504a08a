using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.SmartCard.P14443_3;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443
{
    /// <summary>
    /// PICCMax command
    /// </summary>
    /// 
    public class CR14443_PICCMax : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// The padded first entry must stay identical across ISO14443 commands so they group under
        /// one tab.
        /// </summary>
        private readonly string[] _arborescence = new[] { "ISO14443    ", "PICC max frame size" };

        private EMaxiFrameSize _picc;
        private Dictionary<string, object> _piccDictionary;
        /// <summary>
        /// representing the class CMaxiFrameSize
        /// </summary>
        private CMaxiFrameSize _cMaxiFrameSize = new CMaxiFrameSize();

        #region Constructor
        public CR14443_PICCMax()
        {
        }

        public CR14443_PICCMax(CR14443_PICCMax toClone)
        {
            if (toClone == null) return;
            // The clone shares the same CMaxiFrameSize instance with the source. Picc is copied
            // separately because it is a distinct field.
            MaxiFrameSize = toClone.MaxiFrameSize;
            Picc = toClone.Picc;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the name of the command as displayed in command list
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // This name has a space before the colon, unlike the other ISO14443 commands.
                return  "ISO14443    ".Trim() + " :PICC max frame size";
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
                var param = string.Empty;
                param += "PICC max frame size " + MaxiFrameSize.Label;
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
                var param = string.Empty;
                return param;
            }
        }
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
        /// The PICC maxi frame size
        /// </summary>
        [XmlElement]
        public EMaxiFrameSize Picc
        {
            get { return _picc; }
            set
            {
                if (_picc != value)
                {
                    _picc = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);

                }
            }
        }
        /// <summary>
        /// Labels and values of the selectable frame sizes up to 4096
        /// </summary>
        private Dictionary<string, object> PiccDictionary
        {
            get
            {
                // The map is built once per instance and then reused for every later GetProperties
                // call.
                if (_piccDictionary == null)
                {
                    _piccDictionary = new Dictionary<string, object>();
                    int d;
                    foreach (CMaxiFrameSize e in CMaxiFrameSizeList.ListCMaxiFrameSize)
                    {
                        // Only labels that parse as invariant-culture integers no greater than
                        // 4096 are offered. Non-numeric labels are skipped.
                        if (int.TryParse(e.Label, NumberStyles.Integer, CultureInfo.InvariantCulture, out d) && d <= 4096)
                        {
                            // Add throws if two entries in the list share a label.
                            _piccDictionary.Add(e.Label, e.MaxiFrameSize);
                        }
                    }
                }
                return _piccDictionary;
            }
        }
        /// <summary>
        /// returning an array from CMaxiFrameSizeList
        /// </summary>
        [XmlIgnore]
        public CMaxiFrameSize[] ListMaxiFrameSizes
        {
            get { return CMaxiFrameSizeList.ListCMaxiFrameSize; }
        }
        /// <summary>
        /// The selected maxi frame size
        /// </summary>
        [XmlElement]
        public CMaxiFrameSize MaxiFrameSize
        {
            get
            {
                // When deserialization or a caller sets null, the value falls back to the first
                // list entry and raises the change event from inside the getter.
                if (_cMaxiFrameSize == null)
                {
                    _cMaxiFrameSize = CMaxiFrameSizeList.ListCMaxiFrameSize[0];
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
                return _cMaxiFrameSize;

            }
            set
            {
                // The comparison is by reference unless CMaxiFrameSize overrides the operator, so
                // an equal but distinct instance still counts as a change.
                if (_cMaxiFrameSize != value
                    )
                {
                    _cMaxiFrameSize = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The combo box binds to this enum view, and the selected object is resolved back from the
        /// list.
        /// </summary>
        public EMaxiFrameSize MaxiFrameValue
        {
            get { return MaxiFrameSize.MaxiFrameSize; }
            set
            {
                // First throws InvalidOperationException when no list entry carries the given enum
                // value.
                MaxiFrameSize = ListMaxiFrameSizes.First(t => t.MaxiFrameSize == value);
            }
        }

        /// <summary>
        /// Get the command tooltiptext
        /// </summary>
        public override string ToolTipText {
            get { return "PICC max frame size"; }
            }
        /// <summary>
        /// Gets the description of this command.
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return
                    "This parameter allows changing the maximum frame size value of the PICC. "+
                    "The max frame size is given by the PICC in the ATS or ATQB. "+
                    "It is then possible to overwrite this value for test purpose.The call to this API must be done after having receiving an ATQB or ATS.";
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
        /// Displays the current property of this command.
        /// </summary>
        /// <returns>List of properties</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var properties = new List<PropertyField>
            {
                new ComboBoxPropertyField("PICC max frame size", "The maximum frame size value of the PICC.", PropertyHelper<CR14443_PICCMax>.GetProperty(t => t.MaxiFrameValue), this)
                {
                    // The selectable values are capped at 4096, while ListMaxiFrameSizes exposes
                    // the full list.
                    PossibleValues = PiccDictionary
                }
                
            }; 

            return properties;
        }

        /// <summary>
        /// Exists or not this command for the current coupler
        /// </summary>
        /// <param name="coupler"></param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            IR14443_TypeA radioA = coupler.GetProtocolInterface(EProtocolInterface.RF_14443_A) as IR14443_TypeA;
            return !(radioA == null);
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
            var clone = new CR14443_PICCMax(this);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            IR14443_TypeA radio = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.RF_14443_A);
            // The label string, not the enum, is what the reader receives.
            radio.ChangePiccMaxSize = MaxiFrameSize.Label;
        }

        #endregion
    }
}
