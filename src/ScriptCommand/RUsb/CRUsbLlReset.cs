using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RUsb
{
    /// <summary>
    /// USB Reset class for ICC Command
    /// </summary>
    public class CRUsbLlReset : CAbstractCommand, IScriptCommand
    {
        #region Attributes

        // USB L1 interface mandatory for accessing to specific timeout
        private IRUsbLl _usbL1Interface;

        // Reset timeout in ms
        private int _usbResetTimeOut = 10;

        #endregion

        #region Properties
        /// <summary>
        /// Timeout value for NACK packets
        /// </summary>
        [XmlElement]
        public int UsbResetTimeOut
        {
            get
            {
                // In milliseconds; the base setter raises the description change so the "ms"
                // parameter column refreshes.
                return (_usbResetTimeOut);
            }

            set
            {
                _usbResetTimeOut = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Get USB L1 protocol interface 
        /// </summary>
        [XmlIgnore]
        public IRUsbLl UsbL1Interface
        {
            get
            {
                return (_usbL1Interface);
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
                return ("USB:Reset");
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
                // Invariant culture keeps the parameter column the same on every regional setting.
                return (_usbResetTimeOut.ToString(CultureInfo.InvariantCulture) + " ms");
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
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The range 0 to int.MaxValue is replaced below by the hardware limits when the
            // interface allows it.
            var resultProperty = new NumericUpDownField(COMMAND_TIMEOUT, "Set the maximum duration for NACK packets reception.", PropertyHelper<CRUsbLlReset>.GetProperty(t => t.UsbResetTimeOut), FieldType.NumericUpDown, 0, int.MaxValue, this)
            {
                Unit = EUnit.ms.ToString()
            };

            // Reads the plugin's current coupler, not the one passed to Exists, because the editor
            // may build properties before any execution.
            IRUsbLl usb = null;
            if (CScriptPlugin.Coupler != null)
            {
                usb = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RUsbLl) as IRUsbLl;
            }

            if (usb != null)
            {
                // When the reset duration is fixed by the hardware, the field is shown but
                // disabled, and the stored value is still what gets sent.
                if (usb.IsResetDurationProgrammable)
                {
                    resultProperty.Enable = true;
                    resultProperty.MaxValue = usb.GetResetDurationMax;
                    resultProperty.MinValue = usb.GetResetDurationMin;
                }
                else
                {
                    resultProperty.Enable = false;
                }
            }
            else
            {
                // With no coupler connected, the timeout cannot be edited at all.
                resultProperty.Enable = false;
            }

            var result = new List<PropertyField> { resultProperty };

            return (result);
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
            
            var usb = coupler.GetProtocolInterface(EProtocolInterface.RUsbLl) as IRUsbLl;
            // Cached as a side effect of the hardware check; UsbL1Interface stays null until
            // Exists has been called.
            _usbL1Interface = usb;

            return !(usb == null);
        }

        /// <summary>
        /// Tool tip text
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return ("Reset USB bus");
            }
        }

        /// <summary>
        /// Command description text
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return ("Reset USB bus. The bus reset duration is set to 10 ms.");
            }
        }

        private readonly string[] _arborescence = { "USB", "Reset" };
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
        /// New instance with same parameters as this one
        /// </summary>
        /// <returns>new instance</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The copy goes through the public setter, so it also raises the description change on
            // the new instance.
            var result = new CRUsbLlReset { UsbResetTimeOut = UsbResetTimeOut };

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

            // Start usb reset initialization so reset default index 
            CPersistentContext.USB_INDEX_VAR_NATIVE = 0;
            // The index is cleared before the reset so that Send Packet targets the default device
            // until a new Enumerate runs.
            Result.AppendLineResDecod(String.Format("index : {0}", CPersistentContext.USB_INDEX_VAR_NATIVE));

            // Get Usb L1 interface
            var usb = (IRUsbLl)coupler.GetProtocolInterface(EProtocolInterface.RUsbLl);

            // Process command
            usb.Reset(_usbResetTimeOut);
        }
        #endregion
    }
}
