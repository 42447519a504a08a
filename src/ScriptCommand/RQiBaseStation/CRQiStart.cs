#region Using Directives

using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;

#endregion

namespace LanraRa.ScriptCommand.RQiBaseStation
{
    /// <summary>
    /// Start the Qi Communication loop.
    /// 
    /// Qi communication involves analog ping, initial loading, housekeeping and regulation phases.
    /// </summary>
    public class CRQiStart : CAbstractCommand
    {
        /// <summary>
        /// Tree path Qi / Power Transmitter Emulation / Start; it is a sibling of Open and Stop.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Qi", "Power Transmitter Emulation", "Start" };

        /// <summary>
        /// Gets default Name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            // Gives "Qi Power Transmitter Emulation:Start".
            get { return "Qi".Trim() + " Power Transmitter Emulation:Start"; }
        }

        /// <summary>
        /// Gets the in parameter of the command.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // Start takes no arguments, so there is no in parameter to display.
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the out parameter of the command.
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

#region IDevice

        /// <summary>
        /// true if device interface exists, otherwise false
        /// </summary>
        /// <returns>flag indicating whether object exists or not</returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler makes the command unavailable instead of failing.
            if (coupler == null)
            {
                return false;
            }
            // Null when the coupler has no base station emulation interface, so the command is
            // then reported as missing.
            IRQiBaseStation device = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation) as IRQiBaseStation;
            return device != null;
        }
#endregion IDevice

        /// <summary>
        /// Description of the ToolTip
        /// </summary>
        public override string ToolTipText
        {
            get { return "Start Qi communication"; }
        }

        /// <summary>
        /// Description of the Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Start Qi Power Transmitter emulation charging loop"; }
        }

        /// <summary>
        /// Set the structure in the command tree
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Return the image index in the command tree
        /// </summary>
        [XmlIgnore]
        public override int ImageIndex
        {
            // Start shares image 1 with Open, while Stop uses 2.
            get { return 1; }
        }

        /// <summary>
        /// Clone the command with same arguments.
        /// </summary>
        /// <returns>Return a clone of the command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Only the common fields are copied, because Start has no settings of its own.
            CRQiStart command = new CRQiStart
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
            };
            return command;
        }

        /// <summary>
        /// Executes the Native method built into MPGui 
        /// </summary>
        /// <param name="coupler">BencUSB Coupler(device)</param>
        /// <param name="args">ScriptCommandArgs arguments</param>
        /// <param name="parent">Parent command</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Call the base to fill ExecutedCommand property correctly for external commands
            base.ExecuteNative(coupler, args, parent);
            // The direct cast throws if the interface is absent; Exists is the check that guards
            // against that.
            IRQiBaseStation device = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation);
            // The duty cycle, frequency, threshold and test point commands describe themselves as
            // meant to be run before this call.
            device.Start();
        }
    }
}
