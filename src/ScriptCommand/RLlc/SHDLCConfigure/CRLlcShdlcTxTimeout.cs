/*
 * Script command that sets the SHDLC transmit (guarding) timeout in milliseconds on the coupler's
 * LLC interface, defaulting to 10. One numeric field edits the value, each change raises
 * OnUserInterfaceDescriptionChanged to rebuild the summary, and execution assigns the stored value
 * to ShdlcTXTimeout.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol;


namespace LanraRa.ScriptCommand.RLlc.SHDLCConfigure
{
    public class CRLlcShdlcTxTimeout : CAbstractCommand
    {
        #region Fields
        private readonly string[] _arborescence = { "LLC", "SHDLC Configure", "Tx Timeout" }; 
        [XmlElement]
        private int _param = 10;
        #endregion

        /// <summary>
        /// Holds the timeout in milliseconds, as both the summary and the field unit label it.
        /// </summary>
        public int Param
        {
            get
            {
                return _param;
            }
            set
            {
                // The event makes the "SHDLC Tx Timeout" summary follow the new value.
                _param = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #region CommonOperation

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "LLC".Trim() + ":" + "Tx Timeout";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // With the default this reads "SHDLC Tx Timeout: 10 ms".
                var sb = "SHDLC Tx Timeout: " + Param + " ms";
                return sb;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            // Exists returns false when the coupler is null or has no LLC interface implementing
            // IRLlc.
            var protocol = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.Llc) as MPSDK.Protocol.IRLlc;
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return "I-frames Tx Timeout"; }
        }

        public override string DescriptionText
        {
            get { return "Set the Guarding/Transmit Timeout (T2), defined as the acknowledge timeout for transmitted I-frames.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        #endregion

        /// <summary>
        /// Define the properties
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Range 0 to Int32.MaxValue, with the millisecond unit shown next to the number.
            var fieldTimeOut = new NumericUpDownField("Tx Timeout", "Set the Guarding/Transmit Timeout (T2), defined as the acknowledge timeout for transmitted I-frames.", PropertyHelper<CRLlcShdlcTxTimeout>.GetProperty(t => t.Param), FieldType.NumericUpDown, 0, Int32.MaxValue, this) { Unit = EUnit.TimeMs.ToString() };
            var listCtrl = new List<PropertyField> { fieldTimeOut };
            return listCtrl;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override LanraRa.ScriptCommand.Interfaces.IScriptCommand CloneWithSameArgs()
        {
            // Copies the timeout along with the name and expected return code; Param's setter
            // raises the change event on the clone.
            var command = new CRLlcShdlcTxTimeout
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Param = _param,
            };

            return command;
        }

        /// <summary>
        /// Executes command
        /// </summary>
        public override void ExecuteNative(MPSDK.ICoupler coupler, BusinessObjects.ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            // After the base step, the value is written to ShdlcTXTimeout without any conversion
            // or bounds check.
            base.ExecuteNative(coupler, args, parent);
            var irLlc = (MPSDK.Protocol.IRLlc)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.Llc);
            irLlc.ShdlcTXTimeout = _param;
        }

    }
}
