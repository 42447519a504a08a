/*
 * Script command that starts the Qi power receiver emulation charging loop on a coupler. Exists
 * reports whether the coupler exposes the RQiMobileDevice protocol interface as an
 * IRQiMobileDevice. ExecuteNative runs the base step, then fetches that interface and calls Start
 * on it. The command takes no inputs and writes no text output, so a clone carries only its name
 * and expected return code.
 */
using System;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;


namespace LanraRa.ScriptCommand.RQiMobileDevice
{
    public class CRQiStart : CAbstractCommand
    {
        /// <summary>
        /// Category path for the command. The Arborescence getter returns this same array on every
        /// read, so a caller that edits it changes it for all later reads.
        /// </summary>
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Start" };

        [System.Xml.Serialization.XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi Power Receiver Emulation:Start"; }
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
        /// A null coupler gives false. Otherwise the result is true only when the interface
        /// returned for RQiMobileDevice can be cast to IRQiMobileDevice.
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
                return "Start Qi communication"; ;
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Start Qi Power Receiver emulation charging loop";
            }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override int ImageIndex
        {
            get { return 1; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CRQiStart
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // The cast is direct, so execution relies on the coupler providing the same interface
            // that Exists tests for; the base step has already run by this point.
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);
            protocol.Start();
        }
    }
}
