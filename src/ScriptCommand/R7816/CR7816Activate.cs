/*
 * Activates the ISO7816-3 contact interface through the coupler's IR7816 interface, logs the
 * card's ATR and can compare it with an expected ATR. ExpectedAtr is the only setting; it is
 * edited through one hex text field and serialized. It also drives OutParameter, which
 * ExecuteNative uses to decide whether to check. Dashes and spaces are removed from both ATRs
 * before the comparison, and a mismatch throws a CMPException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPModel.Enums;
using MPModel.Exceptions;
using MPSDK.Tools;
using MPSDK;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816Activate:CAbstractCommand, IScriptCommand
    {
        public CR7816Activate()
        { 
        }

        //COMMENT: Expected Atr is a string member. It's set to private to avoid outconsistency
        //       : It's set as an XmlElement for scenario serializing
        private string _expectedAtr;

        /// <summary>
        /// Gets or sets ExpectedAtr
        /// </summary>
        [XmlElement]
        public string ExpectedAtr
        {
            get { return _expectedAtr; }
            set
            {
                // Raises the change notification only when the value differs, so reassigning the
                // same ATR does not refresh the UI.
                if (_expectedAtr != value)
                {
                    _expectedAtr = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }


        #region CAbstractCommand Members

        /// <summary>
        /// Get DefaultName
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816" + ":" + "Activate"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get 
            {
                return string.Empty;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {

            get
            {
                var results = string.Empty;

                // A null or empty expected ATR yields an empty summary, which also switches off
                // the ATR check in ExecuteNative.
                if (!string.IsNullOrEmpty(_expectedAtr))
                    results += "ATR: " + _expectedAtr;

                return results;
            }
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // A null coupler, or one without an IR7816 protocol interface, reports the command as
            // unavailable.
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL7816) as IR7816;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Activate ISO7816-3 interface and get ATR";  
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Activate ISO7816-3 and get Answer To Reset. In order to initiate an interaction with a mechanically connected card, the interface device shall activate the electrical circuits according to a class of operating conditions (A, B or C) in the following order: RST shall be put to state L, VCC shall be powered, I/O in the interface device shall be put in reception mode, the interface device shall ignore the state on I/O while RST is at state L, CLK shall be provided with a clock signal.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get
            {
                return 1;
            }
        }
            
        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the name, expected return code and expected ATR into a new instance; no other
            // state is carried over.
            var clone = new CR7816Activate
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                ExpectedAtr = _expectedAtr
            };

            return clone;
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>
                       {
                           new StringTextBoxPropertyField("Expected ATR", 
                                                           "Expected ATR.",
                                                           PropertyHelper<CR7816Activate>.GetProperty(t=> t.ExpectedAtr),
                                                           FieldType.HexaStringTextBox, this)        
                       };
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            // This is a direct cast, so a coupler whose 7816 interface is not IR7816 throws
            // InvalidCastException here.
            var protocol7816 = (IR7816) coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL7816);

            protocol7816.Activate();

            // The ATR is read after Activate and converted with ToString for both logging and
            // comparison.
            var atr = (protocol7816.Atr).ToString();
            
            Result.AppendLine("ATR: " + atr);

            // OutParameter is non-blank whenever _expectedAtr is non-empty, because it then starts
            // with "ATR:". The check therefore runs for any non-empty expected ATR.
            if (!string.IsNullOrWhiteSpace(OutParameter))
            {
                // Dashes and spaces are stripped from both strings so that formatting does not
                // affect the match; for example, an expected 3B-8F 80 becomes 3B8F80. Here
                // revieved holds the cleaned expected ATR and expected holds the cleaned received
                // one.
                string revieved = _expectedAtr.Replace("-", "").Replace(" ",""); 
                string expected = atr.Replace("-", "").Replace(" ", "");

                // Compared through CStringTools.EqualsWithChar with the characters xX and true. A
                // mismatch throws MPM_7816_WRONG_ATR_NUMBER after the ATR has already been logged.
                if (!CStringTools.EqualsWithChar(revieved, expected, "xX", true))
                    throw new CMPException(EErrorCode.MPM_7816_WRONG_ATR_NUMBER);
            }
        }

        #endregion

        /// <summary>
        /// Menu path for Arborescence. As a field initializer it is set before the constructor
        /// runs, even though it is declared last.
        /// </summary>
        private readonly string[] _arborescence = { "ISO7816", "Activate" };
    }
}
