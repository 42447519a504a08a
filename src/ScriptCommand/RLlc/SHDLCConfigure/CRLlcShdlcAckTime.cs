/*
 * Script command that writes one integer into the SHDLC acknowledge time of the coupler's LLC
 * interface. The value is edited through a single numeric field labelled in milliseconds, and each
 * change raises OnUserInterfaceDescriptionChanged so the summary text is rebuilt. Cloning copies
 * the name, the expected return code and the value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RLlc.SHDLCConfigure
{
    public class CRLlcShdlcAckTime : CAbstractCommand
    {
        private readonly string[] _arborescence = { "LLC", "SHDLC Configure", "Ack Time" }; 
        [XmlElement]
        private int _param;

        #region CommonOperation

        /// <summary>
        /// Defaults to 0 because the backing field has no initializer.
        /// </summary>
        public int Param
        {
            get
            {
                return _param;
            }
            set
            {
                // Raising the event lets the displayed summary pick up the new value.
                _param = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "LLC".Trim() + ":" + "Ack Time";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // For a value of 50 this gives "SHDLC AckTime: 50 ms".
                var sb = "SHDLC AckTime: " + Param + " ms";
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
            // The command appears only when the coupler offers an LLC interface implementing
            // IRLlc.
            var protocol = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.Llc) as MPSDK.Protocol.IRLlc;
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return "Ack Time"; }
        }

        public override string DescriptionText
        {
            get { return "Set the Acknowledge Time (T1), defined as the time within an I-frame will be acknowledged."; }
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
            // Accepts 0 up to Int32.MaxValue, and the field shows a millisecond unit.
            var fieldTimeOut = new NumericUpDownField("Acknowledge Time", "Set the Acknowledge Time (T1), defined as the time within an I-frame will be acknowledged.", PropertyHelper<CRLlcShdlcAckTime>.GetProperty(t => t.Param), FieldType.NumericUpDown, 0, Int32.MaxValue, this) { Unit = EUnit.TimeMs.ToString() };
            var listCtrl = new List<PropertyField> { fieldTimeOut };
            return listCtrl;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override LanraRa.ScriptCommand.Interfaces.IScriptCommand CloneWithSameArgs()
        {
            // Param goes through its setter, so the clone raises its own change event.
            var command = new CRLlcShdlcAckTime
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
            // The base step runs first, and the stored value is then written straight to
            // ShdlcAckTimeout with no range check.
            base.ExecuteNative(coupler, args, parent);
            var irLlc = (MPSDK.Protocol.IRLlc)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.Llc);
            irLlc.ShdlcAckTimeout = _param;
        }
    }
}
