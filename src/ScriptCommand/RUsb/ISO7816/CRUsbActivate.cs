using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;
using System.Xml.Serialization;
using MPModel.Enums;
using MPModel.Exceptions;

namespace LanraRa.ScriptCommand.RUsb.ISO7816
{
    /// <summary>
    /// Usb Activate for ISO command
    /// </summary>
    public class CRUsbActivate : CAbstractCommand, IScriptCommand
    {
        private string _expectedAtr;

        /// <summary>
        /// ExpectedATR property
        /// </summary>
        [XmlElement]
        public string ExpectedAtr
        {
            get { return (_expectedAtr); }
            set 
            {
                // Only a real change raises the notification, so setting the same value causes no
                // UI refresh.
                if (_expectedAtr != value)
                {
                    _expectedAtr = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Default Command Name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("USB:Activate");
            }
        }

        /// <summary>
        /// Script parameter column
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return (string.Empty);
            }
        }

        /// <summary>
        /// Script result column
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string result = string.Empty;
                // Empty or null shows nothing; an expectation of only whitespace is still shown
                // here but is not checked in Execute.
                if (!string.IsNullOrEmpty(_expectedAtr))
                {
                    result += "ATR: " + _expectedAtr;
                }
                return (result);
            }
        }

        /// <summary>
        /// Dialog result
        /// </summary>
        protected int WizardDialogResult { get; set; }

        /// <summary>
        /// Check hardware
        /// </summary>
        /// <param name="coupler">Coupler</param>
        /// <returns>true if hardware interface exists otherwise false</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IRUsb usb = coupler.GetProtocolInterface(EProtocolInterface.RUsbL2) as IRUsb;
            return !(usb == null);
        }

        /// <summary>
        /// Tool tip text
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return ("Activate ISO7816-3 interface and get ATR");
            }
        }

        /// <summary>
        /// Command description text
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return ("Activate ISO7816-3 and get Answer To Reset. In order to initiate an interaction with a mechanically connected card, the interface device shall activate the electrical circuits according to a class of operating conditions (A, B or C) in the following order: RST shall be put to state L, VCC shall be powered, I/O in the interface device shall be put in reception mode, the interface device shall ignore the state on I/O while RST is at state L, CLK shall be provided with a clock signal.");
            }
        }

        private readonly string[] _arborescence = { "USB", "ISO7816-12", "Activate" };
        /// <summary>
        /// Command arborescence in the treeview control
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return (_arborescence);
            }
        }

        /// <summary>
        /// New instance with same parameters as this one
        /// </summary>
        /// <returns>new instance</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var result = new CRUsbActivate {Name = Name, ExpectedReturnCode = ExpectedReturnCode, ExpectedAtr = _expectedAtr};
            return (result);
        }

        #region IScriptCommand Members

        [XmlIgnore]
        public override int ImageIndex
        {
            // Icon index 1 in the command tree; Deactivate uses 2.
            get { return (1); }
        }
        #endregion

        /// <summary>
        /// Execute method
        /// </summary>
        /// <param name="coupler">Coupler on which command will be executed</param>
        /// <param name="args">Contextual data</param>
        /// <param name="parent">Native command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Get usb L2 interface
            IRUsb usb = (IRUsb)coupler.GetProtocolInterface(EProtocolInterface.RUsbL2);

            // Process command
            usb.Activate();

            // Process result
            string result = usb.Atr.ToString();
            Result.AppendLine("ATR: " + result);

            // Check ATR
            if (!string.IsNullOrWhiteSpace(_expectedAtr))
            {
                // Dashes and spaces are stripped from both sides, so "3B-8F" matches "3B 8F".
                result = result.Replace("-", "").Replace(" ", "");
                string expected = _expectedAtr.Replace("-", "").Replace(" ", "");

                // 'x' or 'X' in the expected ATR matches any digit. A mismatch throws after the
                // ATR has already been logged.
                if (!CStringTools.EqualsWithChar(expected, result, "xX", true))
                {
                    throw new CMPException(EErrorCode.ActivateFailure);
                }
            }
        }
    }
}
