using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.RQiMobileDevice
{
    /// <summary>
    /// This classe wrap CRQiClose command.
    /// </summary>
    public class CRQiClose : CAbstractCommand
    {
        #region Fields

        /// <summary>
        /// Has no "Initial Configuration" level, so the step appears directly under Power Receiver
        /// Emulation.
        /// </summary>
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Close" };

        #endregion

        #region Properties


        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Receiver Emulation:Close"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Empty;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CRQiClose();
            command.Name = Name;
            command.ExpectedReturnCode = ExpectedReturnCode;
            return command;
        }

        /// <summary>
        /// Test if command match with the ConnectionString.
        /// Overiden from <see cref="IScriptCommand"/>.
        /// </summary>
        /// <param name="coupler">The tester's coupler</param>
        /// <returns>Returns true if command match with the connectionString given in parameter.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            // The step is offered only when the coupler exposes a receiver-emulation interface.
            return (coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice != null);
        }

        /// <summary>
        /// Gets the tooltip text. This information is display on step block.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText { get { return "Close Qi interface"; } }

        /// <summary>
        /// Gets the description text. This information is display on a tooltip in the toolbar.
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            get { return "Close Qi interface"; }
        }

        /// <summary>
        /// Gets the arborescence of the command in the tree view.
        /// </summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        /// Gets the index of the image on the <see cref="CImageResources.Instance.ScriptEngineLogos"/>
        /// </summary>
        /// <value>The index of the image.</value>
        [XmlIgnore]
        public override int ImageIndex { get { return 2; } }

        public override void ExecuteNative(ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Direct cast. This assumes Exists accepted this coupler, and it throws otherwise.
            var mobileDevice = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);
            mobileDevice.Close();
        }

        #endregion
    } // End classe CRQiClose
}
