using System;
using System.Collections.Generic;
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
    /// USB Enumerate command
    /// </summary>
    public class CRUsbLlEnumerate : CAbstractCommand, IScriptCommand
    {
        #region Attributes

        /// <summary>
        /// New address
        /// </summary>
        private string _address = "1";

        /// <summary>
        /// Address size
        /// </summary>
        private int _addressSize = 1;

        /// <summary>
        /// Peripheral handler index
        /// </summary>
        private string _index = "0";

        /// <summary>
        /// Index size
        /// </summary>
        private int _indexSize = 1;

        #endregion

        #region Properties

        /// <summary>
        /// New address for this peripheral. Should be different from 0 (see USB Specification)
        /// </summary>
        [XmlElement]
        public String Address
        {
            get
            {
                return (_address);
            }

            set
            {
                _address = value;

                // Compute address size in bytes
                if (_address != null)
                {
                    // Two hex digits per byte, so "0A" gives a size of 1; an odd-length string
                    // drops the last digit from the count, and "1" gives 0.
                    _addressSize = _address.Length / 2;
                }
                else
                {
                    // A null address counts as zero bytes rather than throwing here.
                    _addressSize = 0;
                }

                // Raised after the size is recomputed so the refreshed script row shows the new
                // value.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Address size
        /// </summary>
        [XmlElement]
        public int AddressSize
        {
            get
            {
                return (_addressSize);
            }

            set
            {
                // Set directly during XML deserialization; nothing checks that it matches the
                // length of Address.
                _addressSize = value;
            }
        }

        /// <summary>
        /// index for peripheral handler. Normally 0, otherwise an index returned by a previous USB command
        /// </summary>
        [XmlElement]
        public String Index
        {
            get
            {
                return (_index);
            }

            set
            {
                _index = value;

                // Compute index size in bytes
                if (_index != null)
                {
                    // Same rule as the address: "00" gives 1, while the default "0" gives 0
                    // because it has only one digit.
                    _indexSize = _index.Length / 2;
                }
                else
                {
                    _indexSize = 0;
                }

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Index size
        /// </summary>
        [XmlElement]
        public int IndexSize
        {
            get
            {
                return (_indexSize);
            }

            set
            {
                _indexSize = value;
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
                return ("USB:Enumerate");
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
                return (string.Empty);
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
            // Both fields are hex text boxes limited to 8 characters, so at most 4 bytes each.
            var addressProperty = new StringTextBoxPropertyField("New Address", "New address for this peripheral. Should be different from 0 (see USB Specification).", PropertyHelper<CRUsbLlEnumerate>.GetProperty(t => t.Address), FieldType.HexaStringTextBox, 8, 0, this);
            var indexProperty = new StringTextBoxPropertyField("Index", "Previous peripheral handler index, or 0 if not addressed.", PropertyHelper<CRUsbLlEnumerate>.GetProperty(t => t.Index), FieldType.HexaStringTextBox, 8, 0, this);
            var result = new List<PropertyField> { addressProperty, indexProperty };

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

            // The command is offered only when the coupler exposes the low-level USB interface
            // with the expected type.
            return !(coupler.GetProtocolInterface(EProtocolInterface.RUsbLl) as IRUsbLl == null);
        }

        /// <summary>
        /// Tool tip text
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return ("Enumerate USB device");
            }
        }

        /// <summary>
        /// Command description text
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return ("Enumerates an activated device. Retrieves the device descriptor, and all the configuration descriptors. It also set the USB address of the device.");
            }
        }

        private readonly string[] _arborescence = { "USB", "Enumerate" };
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
            // Only the strings are copied; the size fields keep the defaults of a new instance
            // instead of being recomputed from the copied strings.
            var result = new CRUsbLlEnumerate { _address = _address, _index = _index };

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

            // Get Usb L1 interface
            var usb = (IRUsbLl)coupler.GetProtocolInterface(EProtocolInterface.RUsbLl);
            string deviceDescriptor;
            string configurationDescriptor;

            // Process command
            int index = usb.Enumerate(Convert.ToInt32(_address, 16), Convert.ToInt32(_index, 16), out deviceDescriptor, out configurationDescriptor);

            // Save index value in a persistent context
            CPersistentContext.USB_INDEX_VAR_NATIVE = index;

            // Write the descriptors and the index
            Result.AppendLine(string.Format("Device Desc.: {0}", deviceDescriptor));
            // Index is also stored in the shared context so that later Send Packet commands
            // address this device.
            Result.AppendLine(string.Format("Config Desc.: {0}", configurationDescriptor));
            Result.AppendLine(string.Format("Index: {0}", index));
        }
        #endregion
    }
}
