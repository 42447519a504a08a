/*
 * Script command that reads the Vr voltage from the emulated Qi power receiver and reports it in
 * the command's result text. ExecuteNative runs the base step, fetches the IRQiMobileDevice
 * interface, reads Vr once into a local and appends a single line to Result. Exists makes the
 * command available only for couplers that expose that interface. A clone copies just the name and
 * expected return code.
 */
using System;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;


namespace LanraRa.ScriptCommand.RQiMobileDevice.Dynamic
{
    public class CRQiVr : CAbstractCommand
    {
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Dynamic Parameters", "Measure Vr" };

        [System.Xml.Serialization.XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi Power Receiver Emulation:Measure Vr"; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override String InParameter
        {
            get
            {
                return String.Empty;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override String OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// False for a null coupler; true when the RQiMobileDevice lookup casts to
        /// IRQiMobileDevice.
        /// </summary>
        public override Boolean Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
            return protocol != null;
        }

        public override String ToolTipText
        {
            get
            {
                return "Perform a Vr voltage measurement"; ;
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Perform a Vr voltage measurement";
            }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CRQiVr
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Cast directly, so the coupler must supply the interface that Exists checks for.
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);
            var temp = protocol.Vr;        
            // The pattern "# ##0" separates thousands with a space, so a Vr of 7000 prints as "Vr
            // measured: 7 000 mV".
            Result.AppendLine(string.Format("Vr measured: {0} mV", temp.ToString("# ##0")));
        }
    }
}
