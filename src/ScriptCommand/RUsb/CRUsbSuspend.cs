using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
namespace LanraRa.ScriptCommand.RUsb
{
    /// <summary>
    /// USB Suspend command
    /// </summary>
    public class CRUsbSuspend : CAbstractCommand, IScriptCommand
    {
        #region Attributes
        /// <summary>
        /// Display text only; the bus is driven by the EState value.
        /// </summary>
        private const string ParamSuspend = "Suspend";
        private const string ParamResume = "Resume";

        private EState _state;
        #endregion

        #region Properties

        /// <summary>
        /// Suspends the USB bus if ON, resumes it if OFF
        /// </summary>
        [XmlElement]
        public EState State
        {
            get
            {
                return (_state);
            }

            set
            {
                _state = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Default Command Name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("USB:Suspend");
            }
        }

        /// <summary>
        /// Script parameter column
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string inParameter;
                if (_state == EState.ON)
                {
                    inParameter = ParamSuspend;
                }
                else if (_state == EState.OFF)
                {
                    inParameter = ParamResume;
                }
                else
                {
                    // Shown for any EState value other than ON or OFF; Execute still passes that
                    // value on.
                    inParameter = "???";
                }

                return (inParameter);
            }
        }

        /// <summary>
        /// Script result column
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return (string.Empty);
            }
        }

        /// <summary>
        /// Check hardware
        /// </summary>
        /// <param name="coupler">Coupler</param>
        /// <returns>true if hardware interface exists otherwise false</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // This uses the level-2 USB interface, unlike Reset, Enumerate and Send Packet.
            var usb = coupler.GetProtocolInterface(EProtocolInterface.RUsbL2) as IRUsb;

            return !(usb == null);
        }

        /// <summary>
        /// Tool tip text
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return ("Suspend USB bus if state is ON, resume if OFF.");
            }
        }

        /// <summary>
        /// Command description text
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return ("Suspend USB bus if state is ON, resume if OFF.");
            }
        }

        private readonly string[] _arborescence = { "USB", "Suspend" };
        /// <summary>
        /// Command arborescence in the treeview control
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return (_arborescence);
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The combo box lists every EState name, not just ON and OFF.
            var possibleEnumeration = Enum.GetNames(typeof(EState)).Select(enumeration => enumeration).ToList();

            var acqMode = new ComboBoxPropertyField("State", "Suspend USB bus if state is ON, resume if OFF.", PropertyHelper<CRUsbSuspend>.GetProperty(t => t.State), this)
            {
                PossibleValues = possibleEnumeration.ToDictionary(t => t, t => Enum.Parse(typeof(EState), t)),
                DefaultValue = State.ToString()
            };

            var result = new List<PropertyField> { acqMode };

            return (result);
        }

        /// <summary>
        /// New instance with same parameters as this one
        /// </summary>
        /// <returns>new instance</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var result = new CRUsbSuspend { State = State };

            return (result);
        }

        /// <summary>
        /// Execute method
        /// </summary>
        /// <param name="coupler">Coupler on which command will be executed</param>
        /// <param name="args">Contextual data</param>
        /// <param name="parent">Native command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Get USB interface
            var usb = (IRUsb)coupler.GetProtocolInterface(EProtocolInterface.RUsbL2);

            // Process command
            usb.UsbSuspend(_state);
        }
        #endregion
    }
}
