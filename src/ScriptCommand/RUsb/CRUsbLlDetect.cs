/*
 * Defines a script command that reads the card status from the low-level USB protocol interface
 * and checks it against an expected ECardStatus. The expected status is serialized as an XML
 * element, defaults to Present, and is chosen from a combo box built from every ECardStatus value.
 * ExecuteNative writes a line for Absent or Present to Result, then throws INVALID_CARD_STATUS
 * when the status it read differs from the expected one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Serialization;
using MPModel.Commun;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol;
using MPSDK;
using MPModel.Exceptions;
using MPModel.Enums;

namespace LanraRa.ScriptCommand.RUsb
{
    public class CRUsbLlDetect : CAbstractCommand
    {
        readonly string[] _arborescence = new[] { CLoadCommandList.USB_STR, "USB Card Detect" };

        #region XmlParameter

        /// <summary>
        /// Expected status: ExecuteNative compares the read status against it, and OutParameter
        /// shows its name.
        /// </summary>
        private ECardStatus _cardStatus = ECardStatus.Present;

        [XmlElement]
        public ECardStatus CardStatus
        {
            get { return _cardStatus; }
            set
            {
                _cardStatus = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion XmlParameter

        [XmlIgnore]
        public override string DefaultName
        {
            get { return CLoadCommandList.USB_STR.Trim() + ":USB Card Detect"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return _cardStatus.ToString(); }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            List<string> possibleValuesStr;
            // Builds the choices from the enum members themselves, so every ECardStatus value is
            // offered without listing them by hand.
            possibleValuesStr = Enum.GetValues(typeof(ECardStatus)).Cast<object>().Select(value => value.ToString()).ToList();

            // Each name maps to its parsed enum value, so picking an entry writes an ECardStatus
            // into CardStatus; DefaultValue preselects the current setting.
            ComboBoxPropertyField cardStatus = new ComboBoxPropertyField("Expected Status",
                                                                                  "Expected card status.",
                                                                                    PropertyHelper<CRUsbLlDetect>.GetProperty(t => t.CardStatus),
                                                                                    this)
            {
                PossibleValues = possibleValuesStr.ToDictionary(t => t, t => Enum.Parse(typeof(ECardStatus), t)),
                DefaultValue = CardStatus.ToString()
            };

            List<PropertyField> p = new List<PropertyField>
            {
                cardStatus
            };

            return p;
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // The as-cast yields null when the low-level USB interface is missing or is not
            // IRUsbLl, and the command is then unavailable.
            IRUsbLl UsbInterface = coupler.GetProtocolInterface(EProtocolInterface.RUSB_LL_PROTOCOL) as IRUsbLl;

            if (UsbInterface == null)
            {
                return false;
            }

            return true;
        }

        public override string ToolTipText
        {
            get
            {
                return "Get the status of the card.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Check the status of the card (absent or present)";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The field is assigned directly, so the copy raises no description-changed event.
            CRUsbLlDetect cmd = new CRUsbLlDetect()
            {
                _cardStatus = _cardStatus
            };

            return cmd;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // An as-cast, so without an IRUsbLl interface UsbInterface is null and reading Status
            // throws NullReferenceException; Exists reports that case as false.
            IRUsbLl UsbInterface = coupler.GetProtocolInterface(EProtocolInterface.RUSB_LL_PROTOCOL) as IRUsbLl;

            ECardStatus status = UsbInterface.Status;

            // Statuses other than Absent and Present add no line to Result, but they are still
            // compared below.
            switch (status)
            {
                case ECardStatus.Absent:
                    {
                        Result.AppendLine("Card absent");
                    }
                    break;

                case ECardStatus.Present:
                    {
                        Result.AppendLine("Card present");
                    }
                    break;
            }

            // The check runs after the line is written, so on a mismatch Result still shows the
            // status that was actually read.
            if (status != _cardStatus)
            {
                throw new CMPException(EErrorCode.INVALID_CARD_STATUS);
            }
        }
    }
}
