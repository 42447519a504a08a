/*
 * Script command that sets whether a coupler drives the card contacts, except C4 and C8, to high
 * impedance on each card activation, as its description texts state. Param is an EState edited
 * through a combo box listing every EState name. Each assignment raises a description-changed
 * notification, since InParameter renders the state as ON or OFF. Exists accepts only a coupler
 * exposing an IRUsb. Relying on that, ExecuteNative writes 1 for EState.On and 0 for any other
 * state into IRUsb.HzStateOnActivation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RUsb.ISO7816
{

    /// <summary>
    /// Command to configure the Hz contact activation
    /// </summary>
    public class CRUsbConfigureHzOnActivation : CAbstractCommand, IScriptCommand
    {

        /// <summary>
        /// Tree path returned by Arborescence; the same array instance is handed out on each call.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "USB", "ISO7816-12", "Configure", "Contacts deactivation" };

        /// <summary>
        /// Defaults to EState.On, so a new command enables high impedance on activation.
        /// </summary>
        [XmlElement]
        private EState _param = EState.On;

        #region Public Properties


        public EState Param 
        {
            get
            {
                return _param;
            }
            set
            {
                _param = value;
                // Raised after the store so that InParameter shows the new ON or OFF text.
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
                return "ISO7816-12:Contacts deactivation";
            }
        }

        [XmlIgnore()]
        public override string InParameter
        {
            get 
            {
                // Any state other than EState.On is shown as OFF.
                return "Contacts state upon USB Activation: " + ((Param == EState.On)?"ON":"OFF");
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
                return "Defines the behavior all all contacts (except C4 &amp; C8) when a card activation.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "If set to ON, all other contacts will be set to High Impedance each time a card activation is performed.\nIf set to OFF, these contacts remain unchanged.";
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
            // One combo box entry per EState name.
            List<string> enumerations = Enum.GetNames(typeof(EState)).Select(enumeration => enumeration).ToList();

            // PossibleValues maps each display name to its parsed value, e.g. "On" to EState.On,
            // and DefaultValue preselects the name of the current Param; the expression binds
            // edits to Param's setter.
            var lValue = new ComboBoxPropertyField("Contact Automatic Deactivation",
                                                   "If set to ON, all other contacts will be set to High Impedance each time a card activation is performed.\nIf set to OFF, these contacts remain unchanged.",
                                                   PropertyHelper<CRUsbConfigureHzOnActivation>.GetProperty(t => t.Param), this)
                             {
                                 PossibleValues = enumerations.ToDictionary(t => t, t => Enum.Parse(typeof(EState), t)),
                                 DefaultValue = Param.ToString(),
                             };

            var lProperties = new List<PropertyField> { lValue };
            
            return lProperties;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Param is assigned through its setter, so the clone raises its own notification while
            // taking the state.
            CRUsbConfigureHzOnActivation lCommand = new CRUsbConfigureHzOnActivation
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

            // Maps On to 1 and any other EState to 0, the same split InParameter uses for ON and
            // OFF.
            lUsbProtocol.HzStateOnActivation = (uint)(_param == EState.On ? 1 : 0);
        }
    }
}
