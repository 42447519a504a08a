/*
 * Builds a script step that reads, through the ISO7816 interface, the time between the end of the
 * terminal's last frame and the start of the card's reply. It writes that time to the step's
 * result text. Exists limits the step to TC3 couplers that expose the interface, and ExecuteNative
 * runs the base step before it queries the driver.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816IccResponseTime : CAbstractCommand
    {
        #region Command Private
        private readonly string[] _arborescence =
        {
            "ISO7816",
            "Icc Response Time"
        };
        #endregion

        #region Command Public Attributes of IScriptCommand


        /// <summary>
        /// Default name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Icc Response Time"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Make a copy of this command with the same arguments
        /// </summary>
        /// <returns>a copy of this command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var n =
                new CR7816IccResponseTime() { Name = Name, ExpectedReturnCode = ExpectedReturnCode };
            return n;
        }

       

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816) as IR7816;
            // The coupler passed in is checked by name, so the step is listed only for a TC3 that
            // also offers the ISO7816 interface.
            return p1 != null && coupler.Name == "TC3";
        }
        #endregion Command Public Attributes of IScriptCommand

        #region Command Public IScriptCommand

        public override string ToolTipText
        {
            get { return "ICC Response Time"; }
        }

        public override string DescriptionText
        {
            get { return "This function is used to get the time between the end of last frame sent by the IFD and the beginning of the\n" +
                         "ICC response."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        /// <summary>
        /// Execute command via the native driver.
        /// </summary>
        /// <param name="coupler">The link used to interact with the headcoupler.</param>
        /// <param name="parent">The command tree (Canvas)</param>
        /// <param name="args">The arguments used to run the script</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var p1 = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816);
            // The driver returns the duration as a count of clock cycles.
            int length = p1.IccResponseTime();
            // The custom format groups the digits in threes separated by spaces, so 1234567 shows
            // as 1 234 567 followed by clk; the line is appended to Result.
            Result.AppendLine(string.Format(" Duration of the last command: {0} clk", length.ToString("### ### ### ##0"))); 
            
        }
        #endregion 
    }
}
