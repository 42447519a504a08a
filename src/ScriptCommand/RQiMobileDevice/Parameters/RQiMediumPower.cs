/*
 * Script command that selects a power profile by writing one flag, MediumPower, to the coupler's
 * IRQiMobileDevice interface when executed: true means the Extended profile and false the Baseline
 * one. The flag is chosen in a combo box built by GetProperties, serialized as an XML element and
 * shown through InParameter. Its setter calls OnUserInterfaceDescriptionChanged only when the
 * value changes. Exists checks for the interface, CloneWithSameArgs copies the name, expected
 * return code and flag, and the command reports Visible as false.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
    public class RQiMediumPower : CAbstractCommand, IScriptCommand
    {
        private readonly String[] _arborescence = new string[]
        {
            "Qi", "Power Receiver Emulation", "Initial Parameters", "Power Profile"
        };
        
        /// <summary>
        /// False by default, which InParameter and the combo box both present as the baseline
        /// profile.
        /// </summary>
        private bool _mediumPower;

        [XmlElement]
        public bool MediumPower
        {
            get { return _mediumPower; }
            set
            {
                if (_mediumPower != value)
                {
                    _mediumPower = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates if the command should be shown in the command library
        /// </summary>
        [XmlIgnore]
        public override bool Visible
        {
            get { return false; }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get
            {
                return "Qi".Trim() + " Power Receiver Emulation:Power Profile";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // The bool picks the label: false gives "Baseline Power Profile" and true gives
            // "Extended Power Profile".
            get { return (_mediumPower ? "Extended" : "Baseline") + " Power Profile"; }

        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var comboBoxField =
                new ComboBoxPropertyField("Power Profile", "Power Profile",
                    PropertyHelper<RQiMediumPower>.GetProperty(t => t.MediumPower), this);
            // Each combo-box entry maps a label to the bool written into MediumPower, so choosing
            // Extended stores true.
            var possibleValue = new Dictionary<string, object>() 
            { 
                { "BaseLine", false }, 
                { "Extended", true }, 
            };
            comboBoxField.PossibleValues = possibleValue;
            // Boxed false, matching the field's default so that a fresh command and the combo
            // box's default agree.
            comboBoxField.DefaultValue = (object)false;

            return new List<PropertyField> { comboBoxField };
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            IRQiMobileDevice interf = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
            if (interf == null)
                return false;
            else
                return true;
        }

        public override string ToolTipText
        {
            get
            {
                return "Power Profile";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Select the Power Profile.\nThis command should be called before starting the charging loop";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only a true flag runs the setter's change path, since false equals the new
            // instance's default.
            var command = new RQiMediumPower
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                MediumPower = _mediumPower
            };
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Direct cast, so a coupler lacking the interface throws here, whereas Exists returns
            // false for it.
            IRQiMobileDevice interf = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            // The flag is written once per execution, and nothing here reads it back from the
            // device.
            interf.MediumPower = _mediumPower;
        }

        
    }
}
