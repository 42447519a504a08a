/*
 * Turns the coupler's rejection of inverted PICC modulation on or off according to
 * RejectNegativeLma, a flag saved to XML and edited through one checkbox. The command is offered
 * only on contactless couplers that report support for it. Its fixed ScriptContactLessCommand type
 * keeps the base class from selecting a card type before the flag is written.
 */
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443
{
    public class RejectInvertedModulation : CAbstractCommand, IScriptCommand
    {
        public RejectInvertedModulation()
        {
            RejectNegativeLma = false;
        }


        /// <summary>
        /// Does not chain to the base copy constructor, so Name, ExpectedReturnCode and Timeout
        /// start from defaults; Copy overwrites them after this returns.
        /// </summary>
        public RejectInvertedModulation(RejectInvertedModulation toClone)
        {
            if (toClone == null) return;
            RejectNegativeLma = toClone.RejectNegativeLma;
        }


        [XmlIgnore]
        public override string DefaultName
        {
            // Evaluates to "ISO14443:Reject inverted modulation".
            get { return "ISO14443    ".Trim() + ":Reject inverted modulation"; }
        }
        [XmlIgnore]
        public override string InParameter
        {
            // GenerateNativeCommand logs this text under the command name, e.g. "Reject inverted
            // modulation: enable" when the flag is set.
            get
            {
                string param = string.Empty;
                if (RejectNegativeLma)
                    param += "Reject inverted modulation: enable";
                else
                    param += "Reject inverted modulation: disable";

                return param;
            }
        }
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string param = string.Empty;
                return param;
            }
        }
        /// <summary>
        /// The getter ignores the base field, so assigning ScriptCommandType does not change what
        /// GenerateNativeCommand sees.
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        private bool _rejectNegativeLma;
        [XmlElement]
        public bool RejectNegativeLma
        {
            get
            {
                return _rejectNegativeLma;
            }
            set
            {
                // The event fires only on a real change; InParameter text depends on this value.
                if (_rejectNegativeLma == value) return;
                _rejectNegativeLma = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public override string ToolTipText
        {
            get { return "Reject a PICC generating an inverted modulation"; }
        }
        public override string DescriptionText
        {
            get
            {
                return
                   "Allows to reject a PICC generating an inverted modulation to simulate a reader that cannot communicate with such a PICC." +
                    "\r\nIn this mode, the APIs used to communicate with the PICC may return an error. In the spy the PICC modulation state will be display " +
                    " but data will be not decoded." +
                    "\r\nEight PICC modulations are necessary to detect an inverted modulation." +
                    "\r\nThis configuration is reset when the RF field is switched off.";
            }
        }
        readonly string[] _arborescence = { "Contactless Common", "Reject inverted modulation" };

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The single checkbox edits RejectNegativeLma, which is selected with a lambda rather
            // than a string name.
            var fields =
                new List<PropertyField>
                    {
                        new CheckBoxPropertyField(
                            "Reject inverted modulation", "Check the checkbox to reject PICC's frames generated with an inverted modulation."+
                            "\r\nUncheck the checkbox to allow negative modulation (default).",
                            PropertyHelper<RejectInvertedModulation>.GetProperty(t => t.RejectNegativeLma), this, this),
                    };
            return fields;
        }

        public override bool Exists(ICoupler coupler)
        {
            // Returns false for any coupler that is not a CouplerContactless, or whose
            // RfGenerationFeatureSupported does not report RejectionOfInvertedLmaSupported.
            if ((!(coupler is CouplerContactless)) || (!((CouplerContactless)coupler).RfGenerationFeatureSupported.RejectionOfInvertedLmaSupported))
                return false;
            return true;
        }
        public override IScriptCommand CloneWithSameArgs()
        {
            var c = new RejectInvertedModulation(this);
            return c;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base ExecuteNative does nothing. The flag is written through the TYPE_A protocol
            // interface cast to IR14443 on every run, whether or not it changed.
            base.ExecuteNative(coupler, args, parent);
            IR14443 _Protocol = (IR14443)coupler.GetProtocolInterface(EProtocolInterface.TYPE_A);
            _Protocol.RejectInvertedModulation = RejectNegativeLma;
        }

    }
}
