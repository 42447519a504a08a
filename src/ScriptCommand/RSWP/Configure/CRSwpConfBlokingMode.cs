/*
 * Script command that switches the SWP blocking mode on or off; according to its field help, this
 * makes SWP receive wait for missing data until the SWP timeout. The state is held in an integer
 * Param, edited through a radio-button field mapped with the shared on/off values. InParameter
 * renders 0 as OFF and 1 as ON. ExecuteNative assigns Param to the BlockingMode property of the
 * IRSwp interface, and a clone copies Param along with the name and expected return code.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RSWP.Configure
{
    public class CRSwpConfBlokingMode : CAbstractCommand
    {
        private readonly String[] _arborescence = { "LLC", "SWP (low level)", "Configure", "Blocking mode" };

        [XmlElement]
        private Int32 m_param;

        public Int32 Param
        {
            get
            {
                return m_param;
            }
            // Raises the description-changed event on every write, without comparing against the
            // old value.
            set
            {
                m_param = value;               
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "SWP:Blocking mode"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // Any value other than 0 or 1 leaves the state text empty, which yields just
                // "State: ".
                var stateStr = String.Empty;

                if (Param == 0)
                {
                    stateStr = "OFF";
                }
                else if (Param == 1)
                {
                    stateStr = "ON";
                }

                return "State: " + stateStr;
            }
        }

        [XmlIgnore]
        public override String OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // A new field is built on every call and bound to this instance's Param. The value
            // mapping comes from CCommandValues.OnOffValues.
            var radioButtonPropertyField = new RadioButtonPropertyField("State",
                                                                        "The function SWP receive will wait for data if the amount requested is not yet present (until the SWP timeout is reached).",
                                                                        PropertyHelper<CRSwpConfBlokingMode>.GetProperty(t => t.Param),
                                                                        true, this) { ValueMapping = CCommandValues.OnOffValues };

            var properties = new List<PropertyField> { radioButtonPropertyField };
            return properties;
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.Swp) as IRSwp;
            return protocol != null;
        }

        public override String ToolTipText
        {
            get
            {
                return "Change the blocking mode parameter"; ;
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Control how \"SWP receive\" function  managed its received data.";
            }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            return new CRSwpConfBlokingMode
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Param = m_param
            };
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var swpProtocol = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.Swp);
            // Writes the raw integer, so whatever Param holds reaches the interface, not only 0 or
            // 1.
            swpProtocol.BlockingMode = m_param;
        }
    }
}
