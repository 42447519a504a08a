using System;
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using MPModel.Exceptions;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R15693
{
    /// <summary>
    /// Gets the last answer of the VICC and verifies the equality between received data and expected data
    /// </summary>
    public class CR15693_GetLastAnswer : AbstractVicinityCommand 
    {
        #region Fields 
        string _expectedData;

        bool _crcIncluded;

        /// <summary>
        /// Inits the arborescence.
        /// </summary>
        private readonly string[] _arborescence =
            new[] { "ISO15693", "Get VICC Last Answer" };
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public CR15693_GetLastAnswer()
        {


            ExpectedData = "";
            // The field is set directly, so no description change is raised during construction.
            _crcIncluded = false;
           
        }

        /// <summary>
        /// Constructor for A CloneWithSameArgs
        /// </summary>
        /// <param name="toClone">the object to clone</param>
        private CR15693_GetLastAnswer(CR15693_GetLastAnswer toClone)
            : base(toClone)
        {
            if (toClone == null) return;
           
            ExpectedData = toClone.ExpectedData;
            // Assigning the field directly skips the change notification, so no UI update is
            // raised for the clone.
            _crcIncluded = toClone.CrcIncluded;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The expected data in the last answer of the VICC
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public string ExpectedData
        {
            get
            {
                return _expectedData;
            }
            set
            {
                if (_expectedData != value)
                {
                    _expectedData = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates whether the CRC is included in the expected data
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public bool CrcIncluded
        {
            get
            {
                return _crcIncluded;
            }
            set
            {
                if (_crcIncluded != value)
                {
                    _crcIncluded = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Inherited Properties
        /// <summary>
        /// Displayable string for Option Flag property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OptionFlagDescription
        {
            get { return ""; }
        }
        /// <summary>
        /// The type of the command
        /// </summary>
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        /// <summary>
        /// The default name of the command
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO15693" + ":" + "Get VICC Last Answer";
            }
        }
        /// <summary>
        /// In Paramter as a displyable string
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                string str = "";
                return str;
            }
        }

        /// <summary>
        /// Out Paramter as a displyable string
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string str = string.Empty;
      
                if (!string.IsNullOrEmpty(_expectedData))
                {
                    str += "Expected Data = " + _expectedData;
                }
                return str;
            }
        }

        /// <summary>
        /// Check whether ICoupler is able to execute the command or not.
        /// </summary>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            var couplerContactless = coupler as CouplerContactless;
            return couplerContactless != null && couplerContactless.ProtocolVicinityFeatureSupported.HighLevelCommands;
        }



        /// <summary>
        /// The tool tip text of the command
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Get the complete last answer received from the VICC";
            }
        }

        /// <summary>
        /// The description text of the command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Get the complete last answer received from the VICC with the CRC included.";
            }
        }

        /// <summary>
        /// Returns the path of the command in the explorer view
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }
        #endregion

        #region Property Field Handling

        /// <summary>
        /// The default properties of the command
        /// </summary>
        /// <returns>List of property field contained all default properties</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            List<PropertyField> toReturn = new List<PropertyField>();
            var stringTextBoxExpectedDFData = new StringTextBoxPropertyField("Expected Data", "Define the expected data in response to the command (including or not the CRC, according to CRC included value)", PropertyHelper<CR15693_GetLastAnswer>.GetProperty(t => t.ExpectedData), FieldType.HexaStringTextBox, 128, 0, this);
            toReturn.Add(stringTextBoxExpectedDFData);
            // When CRC checking is on, the expected value must include the CRC characters because
            // the whole answer is compared.
            var checkBoxCrcIncluded = new CheckBoxPropertyField("CRC included", "If checked, the CRC shall also be checked. The expected CRC must be present in the Expected Data field. \r\nIf not cheched, the CRC will not be verified. The CRC shall not be present in the Expected Data field.", PropertyHelper<CR15693_GetLastAnswer>.GetProperty(t => t.CrcIncluded), this, this);
            toReturn.Add(checkBoxCrcIncluded);
            return toReturn;
        }

        /// <summary>
        /// Return the specific properties of the command
        /// </summary>
        /// <returns>List of property field contained all specific properties</returns>
        protected override IEnumerable<PropertyField> GetSpecificProperties()
        {
            return new List<PropertyField>();
        }
        #endregion

        #region External Methods  
        /// <summary>
        /// Clone the command
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
           var cmd = new CR15693_GetLastAnswer(this);
           return cmd;
        }

        /// <summary>
        /// The main method of the command
        /// </summary>
        /// <param name="coupler"></param>
        /// <param name="args"></param>
        /// <param name="parent"></param>
        protected override void Execute(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            var rf = (IR15693)coupler.GetProtocolInterface(EProtocolInterface.RF_P15693_3);

            var lastAnswer = rf.GetLastAnswer();
            Result.AppendLine(lastAnswer);

            // An empty or whitespace expected value skips any check, and the answer is only
            // logged.
            if (!string.IsNullOrWhiteSpace(_expectedData))
            {
                // The answer is handled as a hex string, so the 2-byte CRC takes 4 characters.
                int count = lastAnswer.Length;
                // Without CRC checking, the trailing CRC is cut off; for example, "00AABB1234"
                // becomes "00AABB" when compared.
                if (!CrcIncluded)  count -= 4;
                // When the answer is no longer than the CRC, count is zero or negative and the
                // answer cannot match the expected data, so the command fails.
                if (count <= 0 || !CStringTools.EqualsWithChar(_expectedData, lastAnswer.Substring(0, count), "xX", true)) throw new CMPException(MPModel.Enums.EErrorCode.ResponseIsNotConform, "", "", null); 
            }
        }

        #endregion
    }
}
