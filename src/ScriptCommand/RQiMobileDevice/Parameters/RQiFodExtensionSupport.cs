using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
    /// <summary>
    /// Script command that turns FOD extension support on or off on the emulated power receiver.
    /// </summary>
    public class RQiFodExtensionSupport : CAbstractCommand, IScriptCommand
    {
        #region Private members

        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Parameters", "FOD Extension" };
        /// <summary>
        /// Defaults to false, so the summary reads "not supported" until the user enables it.
        /// </summary>
        private bool _fodSupported;

        #endregion

        #region Public properties

        [XmlElement]
        public bool FodSupport
        {
            get { return _fodSupported; }
            set
            {
                if (_fodSupported == value)
                    return;

                _fodSupported = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName { get { return "Qi" + " Power Receiver Emulation:FOD Extension"; } }

        [XmlIgnore]
        public override string InParameter { get { return "FOD Extension " + (_fodSupported ? "supported" : "not supported"); } }

        [XmlIgnore]
        public override string OutParameter { get { return string.Empty; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Generates script command properties
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>
                    {
                        new CheckBoxPropertyField("FOD Extension",
                                                  "Support of FOD Extension",
                                                  PropertyHelper<RQiFodExtensionSupport>.GetProperty(t => t.FodSupport),
                                                  this)
                    };
        }

        /// <summary>
        /// Indicates if the protocol is supported
        /// </summary>
        /// <param name="coupler">The coupler</param>
        /// <returns>True, if the protocol is not null</returns>
        public override bool Exists(ICoupler coupler)
        {
            // Without a coupler the command is reported as unsupported instead of throwing.
            if (coupler == null)
                return false;

            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
            return protocol != null;
        }

        /// <summary>
        /// Get the description of the command usable as a tool tip.
        /// </summary>
        public override string ToolTipText { get { return "FOD Extension support"; } }

        /// <summary>
        /// Get the description of the command usable as a help.
        /// </summary>
        public override string DescriptionText { get { return "FOD Extension support.\nThis command should be called before starting the charging loop"; } }

        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        /// Clones the command
        /// </summary>
        /// <returns>The clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var cmd = new RQiFodExtensionSupport { ExpectedReturnCode = ExpectedReturnCode, Name = Name, FodSupport = _fodSupported };
            return cmd;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="coupler">The coupler</param>
        /// <param name="args">The script command arguments</param>
        /// <param name="parent">The command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Get the protocol interface
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            // The FOD extension flag is written to the MediumPower property of the protocol
            // interface.
            protocol.MediumPower = _fodSupported;
        }
        #endregion
    }
}
