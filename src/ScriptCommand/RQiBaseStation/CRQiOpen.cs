#region Using Directives

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;

#endregion

namespace LanraRa.ScriptCommand.RQiBaseStation
{
    /// <summary>
    /// Load a new firmware into the TPT.
    /// Initialize and allocate resources for the TPT.
    /// </summary>
    public class CRQiOpen : CAbstractCommand
    {
        /// <summary>
        /// Persisted through the ForceUpdate property; defaults to false, so opening skips the
        /// firmware download unless the script asks for it.
        /// </summary>
        private bool _forceUpdate;

        /// <summary>
        /// True if the firmware is forced to be downloaded into the TPT.
        /// </summary>
        [XmlElement]
        public bool ForceUpdate
        {
            get { return _forceUpdate; }
            set
            {
                // The UI description is refreshed only on a real change, so assigning the same
                // value raises no event.
                if (_forceUpdate != value)
                {
                    _forceUpdate = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRQiOpen"/> class.
        /// </summary>
        public CRQiOpen()
        {
        }

        /// <summary>
        /// Gets default Name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            // Prefix and suffix join into "Qi Power Transmitter Emulation:Open", the name shown
            // when the command is added to a script.
            get { return "Qi".Trim() + " Power Transmitter Emulation:Open"; }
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
        /// Gets all the settings of the CRQiOpen Class. 
        /// </summary>
        /// <returns>Settings of the CRQiOpen Class</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // One check box bound to ForceUpdate; its tooltip warns that a forced download takes
            // about 90 s.
            return
                new List<PropertyField>
                    {
                        new CheckBoxPropertyField("Force firmware update",
                                                  "Force firmware download into the TPT Connection Unit. This operation will take about 90s",
                                                  PropertyHelper<CRQiOpen>.GetProperty(t => t.ForceUpdate),
                                                  this, this),
                    };
        }

        /// <summary>
        /// Clone the command with same arguments.
        /// </summary>
        /// <returns>Return a clone of the command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // ForceUpdate goes through the property setter here, so the clone also raises the
            // description-changed event when the value is true.
            CRQiOpen command = new CRQiOpen
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                ForceUpdate = _forceUpdate,
            };
            return command;
        }

        /// <summary>
        /// true if device interface exists, otherwise false
        /// </summary>
        /// <returns>flag indicating whether object exists or not</returns>
#region IDevice
        public override bool Exists(ICoupler coupler)
        {
            // With no coupler, the command is reported as unavailable instead of throwing.
            if (coupler == null)
            {
                return false;
            }
            // The "as" cast yields null when the coupler offers no base station emulation
            // interface, which hides the command for other devices.
            IRQiBaseStation device = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation) as IRQiBaseStation;
            return device != null;
        }
#endregion IDevice

        /// <summary>
        /// Description of the ToolTip
        /// </summary>
        public override string ToolTipText
        {
            get { return "Open Qi interface"; }
        }

        /// <summary>
        /// Description of the Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Open Qi interface"; }
        }

        private readonly string[] _arborescence = new[] { "Qi", "Power Transmitter Emulation", "Open" };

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
            get { return 1; }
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
            // A direct cast is used here, so a coupler without the interface throws
            // InvalidCastException, and a null interface throws NullReferenceException on the call
            // below.
            IRQiBaseStation device = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation);
            // Open takes the force flag, so the same command covers both a plain open and an open
            // with a firmware download.
            device.Open(_forceUpdate);
        }
    }
}
