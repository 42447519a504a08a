/*
 * Script command that sets the number of SHDLC I-frame transmission retries on the coupler's LLC
 * interface, defaulting to 3. The count is edited through one numeric field, each change refreshes
 * the summary through OnUserInterfaceDescriptionChanged, and execution copies the stored value
 * into ShdlcNbTXRetry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RLlc.SHDLCConfigure
{
    public class CRLlcShdlcTxRetry : CAbstractCommand
    {
        [XmlElement] 
        private int _param = 3;
        private readonly string[] _arborescence = { "LLC", "SHDLC Configure", "Tx Retry" }; 

        /// <summary>
        /// Holds the retry count shown in the summary and sent to the coupler.
        /// </summary>
        public int Param
        {
            get
            {
                return _param;
            }
            set
            {
                // Raising the event keeps the displayed "SHDLC Tx Retry" text in step with the
                // value.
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
                return "LLC".Trim() + ":" + "Tx Retry";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Has no unit suffix, unlike the timing commands: the default gives "SHDLC Tx
                // Retry: 3".
                var sb = "SHDLC Tx Retry: " + Param;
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
            // The command is hidden unless the coupler's LLC interface implements IRLlc.
            var protocol = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.Llc) as MPSDK.Protocol.IRLlc;
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return "I-frames Tx Retry"; }
        }

        public override string DescriptionText
        {
            get { return "Number of I-frames transmission retry."; }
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
            // Allows 0 up to Int32.MaxValue and sets no unit label, since the value is a count.
            var fieldTimeOut = new NumericUpDownField("Tx Retry", "Number of I-frames transmission retry.", PropertyHelper<CRLlcShdlcTxRetry>.GetProperty(t => t.Param), FieldType.NumericUpDown, 0, Int32.MaxValue, this);
            var listCtrl = new List<PropertyField> { fieldTimeOut };
            return listCtrl;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override LanraRa.ScriptCommand.Interfaces.IScriptCommand CloneWithSameArgs()
        {
            // The clone carries the same retry count together with the name and expected return
            // code.
            var command = new CRLlcShdlcTxRetry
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
            // The base step runs first, then the retry count is assigned directly on the cast LLC
            // interface.
            base.ExecuteNative(coupler, args, parent);
            var irLlc = (MPSDK.Protocol.IRLlc)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.Llc);
            irLlc.ShdlcNbTXRetry = _param;
        }
    }
}
