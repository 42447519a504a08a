/*
 * Script command that reads the Ir current from the emulated Qi power receiver and writes it to
 * the command's result text. ExecuteNative runs the base step, fetches the IRQiMobileDevice
 * interface and reads its Ir value once, appending one formatted line to Result. Exists makes the
 * command available only when that interface is present. A clone copies only the name and expected
 * return code.
 */
using System;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Dynamic
{
    public class CRQiIr : CAbstractCommand
    {
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Dynamic Parameters", "Measure Ir" };

        [System.Xml.Serialization.XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi Power Receiver Emulation:Measure Ir"; }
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
        /// Returns false for a null coupler; otherwise returns whether the RQiMobileDevice
        /// interface casts to IRQiMobileDevice.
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
                return "Perform an Ir current measurement"; ;
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Perform an Ir current measurement";
            }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CRQiIr
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);
            
            // The custom pattern puts spaces between digit groups, so an Ir of 1234567 prints as
            // "Ir measured:1 234 567 µA". One line is appended to Result for each run.
            Result.AppendLine(string.Format("Ir measured:{0} µA", protocol.Ir.ToString("# ### ##0")));
        }
    }
}
