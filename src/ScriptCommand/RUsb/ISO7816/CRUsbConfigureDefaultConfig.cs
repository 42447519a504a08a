/*
 * Script command that selects which USB configuration number a coupler activates during device
 * enumeration. Param holds the number and is edited through one numeric field limited to 0..255.
 * Each assignment raises a description-changed notification because InParameter is built from the
 * number. Exists accepts only a coupler whose USB protocol interface is an IRUsb, and
 * ExecuteNative relies on that when it writes Param into IRUsb.DefaultConfig.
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
    /// Command to configure the default USB Configuration.
    /// </summary>
    public class CRUsbConfigureDefaultConfig : CAbstractCommand, IScriptCommand
    {


        /// <summary>
        /// Tree path returned by Arborescence; the same array instance is handed out on each call.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "USB", "ISO7816-12", "Configure", "Configuration" };


        /// <summary>
        /// Configuration number, 1 by default, so a new command selects configuration 1.
        /// </summary>
        [XmlElement]
        private int _param = 1;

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
                // Raised after the store so that InParameter reflects the new number.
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
                return "ISO7816-12:Configuration";
            }
        }

        [XmlIgnore()]
        public override string InParameter
        {
            get 
            {
                return "USB Configuration: " + Param;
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
                return "USB Configuration";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Select the USB Configuration to be activated during device enumeration";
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
            // notification; 0 and 255 bound the values offered.
            var lValue = new NumericUpDownField("Configuration Number ",
                                                "Select the USB Configuration to be activated during device enumeration",
                                                PropertyHelper<CRUsbConfigureDefaultConfig>.GetProperty(t =>  t.Param), FieldType.NumericUpDown,
                                                0, 255, this);

            var lProperties = new List<PropertyField> { lValue };
            
            return lProperties;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Param is assigned through its setter, so the clone raises its own notification while
            // taking the number.
            CRUsbConfigureDefaultConfig lCommand = new CRUsbConfigureDefaultConfig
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
            IRUsb lUsbProtocol = (IRUsb) coupler.GetProtocolInterface(EProtocolInterface.Usb);

            // Values 0..255 from the editor convert to uint unchanged, e.g. the default 1 is
            // written as 1.
            lUsbProtocol.DefaultConfig = (uint)_param;
        }
    }
}
