using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard.P14443_3.TypeVicinity;
using MPModel.Exceptions;

namespace LanraRa.ScriptCommand.R15693
{
    /// <summary>
    /// Base for ISO 15693 commands: request flags and an optional expected VICC error code used
    /// when the card reports an error.
    /// </summary>
    public abstract class AbstractVicinityCommand : CAbstractCommand
    {
        private string _expectedViccErrorCode;

        private bool _expectedViccErrorCodeVisible;

        private bool _selectFlag;

        private bool _addressFlag;

        private bool _optionFlag;

        public AbstractVicinityCommand()
        {
            // Empty expected code means no VICC error code is accepted as a match.
            ExpectedViccErrorCode = "";
            ExpectedViccErrorCodeVisible = true;
        }

        protected AbstractVicinityCommand(AbstractVicinityCommand toClone)
        {
            if (toClone == null)
            {
                return;
            }

            Name = toClone.Name;
            ExpectedViccErrorCode = toClone.ExpectedViccErrorCode;
            ExpectedViccErrorCodeVisible = toClone.ExpectedViccErrorCodeVisible;
            ExpectedReturnCode = toClone.ExpectedReturnCode;
        }

        public string ExpectedViccErrorCode
        {
            get => _expectedViccErrorCode;
            set
            {
                if (_expectedViccErrorCode != value)
                {
                    _expectedViccErrorCode = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        public bool ExpectedViccErrorCodeVisible
        {
            get => _expectedViccErrorCodeVisible;
            set
            {
                if (_expectedViccErrorCodeVisible != value)
                {
                    _expectedViccErrorCodeVisible = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool SelectFlag
        {
            get => _selectFlag;
            set
            {
                if (_selectFlag != value)
                {
                    _selectFlag = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool OptionFlag
        {
            get => _optionFlag;
            set
            {
                if (_optionFlag != value)
                {
                    _optionFlag = value;
                    // Lets subclasses react to the flag before the UI description refreshes.
                    OptionFlagChanged();
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool AddressFlag
        {
            get => _addressFlag;
            set
            {
                if (_addressFlag != value)
                {
                    _addressFlag = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override int ImageIndex => 1;

        [XmlIgnore]
        /// <summary>
        ///     Description for the InParameters zone
        /// </summary>
        public override string InParameter => "Select_flag = " + (SelectFlag ? "1" : "0")
                                              + ", Address_flag = " + (AddressFlag ? "1" : "0")
                                              + ", Option_flag = " + (OptionFlag ? "1" : "0");
        [XmlIgnore]
        /// <summary>
        ///     Description for the option_flag transmitted by the command. Usually text describing behavior of VICC with the
        ///     bit set.
        /// </summary>
        public abstract string OptionFlagDescription { get; }

        protected void AddResultLines(VicinityResponse response)
        {
            if (response is null)
            {
                return;
            }
            AddResultMultipleLines(response.ToString());
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var listProp = new List<PropertyField>();

            var selectFlag = new CheckBoxPropertyField("Select_flag",
                "The Select_flag is the bit b5 of the Request Flag.\r\nIf checked, the request will be executed only " +
                "by VICC in selected state (A Select command shall have been sent before)\r\nIf not checked, " +
                "the request will be executed according to the setting of Address_flag.\r\nEven if it is not allowed in " +
                "the ISO 15693-3 standard, the Mimevia device allows to send a Flag with both Address_flag and " +
                "Select_flag set.\r\nFlag name NFC Forum Type 5 Tag specification: SMS.",
                PropertyHelper<AbstractVicinityCommand>.GetProperty(t => t.SelectFlag), this, this);
            listProp.Add(selectFlag);

            var addressFlag = new CheckBoxPropertyField("Address_flag",
                "The Address_flag is the bit b6 of the Request Flag.\r\nIf checked, the request will be executed only " +
                "by VICC whose UID matches the UID specified in the request.\r\nThe UID will be added automatically by the " +
                "product connected.\r\nIf not checked, and Select_flag not checked, the request will be executed by " +
                "any VICC.\r\nEven if it is not allowed in the ISO 15693-3 standard, the Mimevia device allows to send a " +
                "Flag with both Address_flag and Select_flag set.\r\n" +
                "Flag name NFC Forum Type 5 Tag specification: AMS.",
                PropertyHelper<AbstractVicinityCommand>.GetProperty(t => t.AddressFlag), this, this);
            listProp.Add(addressFlag);

            // The description comes from the abstract OptionFlagDescription, so subclasses must
            // set it up before GetProperties is called.
            var optionFlag = new CheckBoxPropertyField("Option_flag",
                $"The Option_flag is the bit b7 of the Request Flag.\r\n{OptionFlagDescription}\r\nFlag name NFC Forum Type 5 Tag specification: OF.",
                PropertyHelper<AbstractVicinityCommand>.GetProperty(t => t.OptionFlag), this, this);
            listProp.Add(optionFlag);

            // Subclass fields are placed between the flags and the error code field.
            listProp.AddRange(GetSpecificProperties());

            var viccErrorCodeProp = new StringTextBoxPropertyField("Expected VICC Error Code",
                "If Expected error code is set to 434 (ERR_VICINITY_ERROR_FLAG_SET), the Expected VICC Error Code is used " +
                "to check the validity of the Error Code returned by the VICC.",
                PropertyHelper<AbstractVicinityCommand>.GetProperty(t => t.ExpectedViccErrorCode),
                FieldType.HexaStringTextBox, 2, 0, this)
            {
                Visible = ExpectedViccErrorCodeVisible
            };
            listProp.Add(viccErrorCodeProp);

            return listProp;
        }

        protected abstract IEnumerable<PropertyField> GetSpecificProperties();

        protected virtual void OptionFlagChanged()
        {
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            try
            {
                Execute(coupler, args, parent);
            } catch (CMP300Exception ex)
            {
                // Add result if It is the specific error, otherwise It is thrown to scriptmanager as usual
                if (ex.ErrorCode == 434)
                {
                    IR15693 prot = (IR15693)coupler.GetProtocolInterface(EProtocolInterface.R15693);
                    byte viccErrCode = prot.GetLastErrorCode();
                    string errorResult = "VICC error code = " + viccErrCode.ToString("X2") + " (" + VicinityErrorParser.GetErrorDescription(viccErrCode) + ")";
                    // Compares the two-digit uppercase hex of the card code with the typed string,
                    // so "0f" never matches 0F and a one-character entry never matches.
                    if (ExpectedViccErrorCodeVisible && viccErrCode.ToString("X2") == ExpectedViccErrorCode)
                    {
                        // An expected VICC error counts as success, and the line is added to the
                        // result.
                        Result.AppendLine(errorResult);
                    }
                    else
                    {
                        // An unexpected VICC code fails as a plain Exception that carries the code
                        // and its description.
                        throw new Exception(errorResult);
                    }
                }
                else
                {
                    // Other errors are rethrown unchanged, keeping their stack trace.
                    throw;
                }
            }
        }

        protected abstract void Execute(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent);
    }
}
