/*
 * Script command that sets the SWP P2 resume timing, expressed as the number of bits in the slave
 * resume sequence. The value lives in an integer Param that defaults to 8. It is edited through a
 * numeric field bounded by the class constants and shown in InParameter as a count of idle bits.
 * ExecuteNative assigns it to the ResumeP2 property of the IRSwp interface, and a clone copies it
 * along with the name and expected return code.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RSWP.Configure
{
    public class CRSwpConfResumeP2 : CAbstractCommand
    {
        #region Constant

        /// <summary>
        /// Field limits run from 2 to 15 in steps of 1, with 8 as the starting value.
        /// </summary>
        [XmlIgnore]
        public const Int32 DEFAULT_VALUE = 8;

        [XmlIgnore]
        public const Int32 MAX_VALUE = 15;

        [XmlIgnore]
        public const Int32 MIN_VALUE = 2;

        [XmlIgnore]
        public const Int32 STEP_VALUE = 1;

        #endregion

        private readonly String[] _arborescence = { "LLC", 
                                                 "SWP (low level)",
                                                 "Configure", 
                                                 "Resume P2" };

        [XmlElement]
        private Int32 m_param = DEFAULT_VALUE;

        public Int32 Param
        {
            get
            {
                return m_param;
            }
            // Raises the description-changed event on every assignment, including repeats of the
            // same value.
            set
            {
                m_param = value;                
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "SWP:Resume P2"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // Plain concatenation, so the default shows "8 idle bits".
                return m_param + " idle bits";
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
            // The MIN_VALUE and MAX_VALUE bounds apply to the editor field only; the Param setter
            // itself accepts any Int32.
            var properties = new List<PropertyField>
            {
                new NumericUpDownField("Slave Resume Time",
                    "The new value of the P2 resume timing, defined as the bits number of the slave resume sequence.",
                    PropertyHelper<CRSwpConfResumeP2>.GetProperty(t => t.Param),
                    FieldType.NumericUpDown, MIN_VALUE, MAX_VALUE, this) {Step = STEP_VALUE}
            };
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
                return "Resume P2"; ;
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Set the new value of the P2 resume timing, defined as the bits number of the slave resume sequence.";
            }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            return new CRSwpConfResumeP2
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
            // The stored value goes straight to the interface property with no conversion.
            swpProtocol.ResumeP2 = m_param;
        }       	
    }
}
