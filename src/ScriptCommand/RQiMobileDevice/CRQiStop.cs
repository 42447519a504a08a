/*
 * Script command that stops the Qi power receiver emulation; it is the counterpart of the start
 * command in the same category. Exists checks that the coupler offers an IRQiMobileDevice protocol
 * interface. ExecuteNative runs the base step and then calls Stop on that interface. No inputs or
 * outputs are configured, so a clone copies only the name and expected return code.
 */
using System;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice
{
    public class CRQiStop : CAbstractCommand
    {
        /// <summary>
        /// Category path shared by all reads: the same array instance is returned each time
        /// Arborescence is read.
        /// </summary>
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Stop" };

        [System.Xml.Serialization.XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi Power Receiver Emulation:Stop"; }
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
        /// False for a null coupler; true only when the RQiMobileDevice interface lookup yields
        /// something castable to IRQiMobileDevice.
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
                return "Stop Qi emulation"; ;
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Stop Qi Power Receiver emulation";
            }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override int ImageIndex
        {
            get { return 2; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CRQiStop
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Cast directly, so execution relies on the coupler providing the interface that
            // Exists looks for.
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);
            protocol.Stop();
        }
    }
}
