/*
 * Script command that sets the USB activation delay on a coupler, the time between USB bus reset
 * and the start of communication with the device. Param holds the delay and is edited through one
 * numeric field bounded 0 to MaxDelay in milliseconds. Each assignment raises a
 * description-changed notification because InParameter is built from the value. Exists accepts
 * only a coupler exposing an IRUsb. ExecuteNative relies on that check and writes the value into
 * IRUsb.ActivationDelay, and CloneWithSameArgs copies name, expected return code and delay.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using MPSDK;
using MPSDK.Protocol;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RUsb.ISO7816
{

    /// <summary>
    /// Command to configure the USB activation delay.
    /// </summary>
    public class CRUsbConfigureActivationDelay : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Upper bound of the numeric editor built in GetProperties; the lower bound is 0.
        /// </summary>
        private const int MaxDelay = 65535;

        /// <summary>
        /// Tree path returned by Arborescence; the same array instance is handed out on each call.
        /// </summary>
        private readonly string[] _arborescence = new string[]  { "USB", "ISO7816-12", "Configure", "Activation Delay" };

        /// <summary>
        /// Delay value, 100 by default; GetProperties shows it in milliseconds, so a new command
        /// uses 100 ms.
        /// </summary>
        [XmlElement]
        private int _param = 100;

        #region Public Properties


        public int Param 
        {
            get
            {
                return _param;
            }
            set
            {
                _param = value;
                // Raised after the store so that InParameter reflects the new delay.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region IConcreteCommand Members

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO7816-12:Activation Delay";
            }
        }

        [XmlIgnore()]
        public override string InParameter
        {
            get 
            {
                return "USB Activation Delay: " + Param;
            }
        }

        [XmlIgnore()]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// False for a null coupler; otherwise true only when the USB protocol interface is an
        /// IRUsb, since the as cast gives null for any other type.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IRUsb usb = coupler.GetProtocolInterface(EProtocolInterface.Usb) as IRUsb;
            return !(usb == null);
        }

        #region IDescribable Members

        public override string ToolTipText
        {
            get
            {
                return "Select the delay before enumeration";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Select the time between the USB bus reset and the beginning of the USB communication with the device.";
            }
        }

        #endregion

        #region IObservableItem Members

        public override string[] Arborescence 
        {
            get
            {
                return _arborescence;
            }
            
        }

        #endregion

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The expression binds the field to Param, so edits pass through its setter and
            // notification; 0 and MaxDelay bound the values offered, and Unit labels them as
            // milliseconds.
            var lValue = new NumericUpDownField("Activation Delay",
                                                "Select the time between the USB bus reset and the beginning of the USB communication with the device.",
                                                PropertyHelper<CRUsbConfigureActivationDelay>.GetProperty(t => t.Param), FieldType.NumericUpDown,
                                                0, MaxDelay, this)
                       {
                           Unit = EUnit.Millisecond.ToString(),
                         };

            var lProperties = new List<PropertyField> { lValue };
            
            return lProperties;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            CRUsbConfigureActivationDelay lCommand = new CRUsbConfigureActivationDelay
                {
                    Name = Name,
                    ExpectedReturnCode = ExpectedReturnCode,
                    Param = _param
                };
            return lCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Direct cast that assumes Exists succeeded; an interface that is not an IRUsb throws
            // InvalidCastException here.
            IRUsb lUsbProtocol = (IRUsb)coupler.GetProtocolInterface(EProtocolInterface.Usb);

            // Values 0..65535 from the editor convert to uint unchanged, e.g. the default 100 is
            // written as 100.
            lUsbProtocol.ActivationDelay = (uint)_param;
        }
    }
}
