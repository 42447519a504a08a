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
    /// Stop the Qi Communication loop
    /// </summary>
    public class CRQiStop : CAbstractCommand
    {
        /// <summary>
        /// Tree path Qi / Power Transmitter Emulation / Stop.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Qi", "Power Transmitter Emulation", "Stop" };

        /// <summary>
        /// Gets default Name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            // Gives "Qi Power Transmitter Emulation:Stop".
            get { return "Qi".Trim() + " Power Transmitter Emulation:Stop"; }
        }

        /// <summary>
        /// Gets the in parameter of the command.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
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

        /// <summary>
        /// true if device interface exists, otherwise false
        /// </summary>
        /// <returns>flag indicating whether object exists or not</returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler makes the command unavailable instead of throwing.
            if (coupler == null)
            {
                return false;
            }
            // Null when the coupler lacks the base station emulation interface.
            IRQiBaseStation device = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation) as IRQiBaseStation;
            return device != null;
        }

        /// <summary>
        /// Description of the ToolTip
        /// </summary>
        public override string ToolTipText
        {
            get { return "Stop Qi emulation"; }
        }

        /// <summary>
        /// Description of the Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Stop Qi Power Transmitter emulation"; }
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
            // Stop is the only one of these commands that uses image 2.
            get { return 2; }
        }

        /// <summary>
        /// Clone the command with same arguments.
        /// </summary>
        /// <returns>Return a clone of the command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Stop has no settings, so only the name and the expected return code are cloned.
            CRQiStop command = new CRQiStop
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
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
            // The direct cast throws when the coupler offers no base station emulation interface.
            IRQiBaseStation device = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation);
            // Ends the charging loop begun by Start.
            device.Stop();
        }
    }
}
