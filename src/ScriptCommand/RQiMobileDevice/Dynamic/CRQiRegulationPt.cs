/*
 * Script command that sets the regulation point of the emulated Qi power receiver: a target Vr
 * voltage in millivolts and a target Ir current in milliamperes. Both targets are edited through
 * two numeric fields built by GetProperties, persisted as XML elements and shown in InParameter.
 * ExecuteNative writes them to the IRQiMobileDevice interface, Vr before Ir. A clone copies both
 * targets along with the name and expected return code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;
using LanraRa.Resources.Collections;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Dynamic
{
    public class CRQiRegulationPt : CAbstractCommand
    {
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Dynamic Parameters", "Regulation point" };
        /// <summary>
        /// Default voltage target of 7000 mV; the editor field accepts values from 0 to
        /// Int32.MaxValue.
        /// </summary>
        private Int32 _vrTarget = 7000;
        /// <summary>
        /// Default current target of 800 mA, with the same 0 to Int32.MaxValue field range as the
        /// voltage target.
        /// </summary>
        private Int32 _irTarget = 800;

        [XmlElement]
        public Int32 VrTarget
        {
            get
            {
                return _vrTarget;
            }
            // The description-changed event is raised only when the value actually differs, so
            // assigning the same target again is silent.
            set
            {
                if (_vrTarget != value)
                {
                    _vrTarget = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Int32 IrTarget
        {
            get
            {
                return _irTarget;
            }
            // Uses the same change check as VrTarget: only a new value raises the
            // description-changed event.
            set
            {
                if (_irTarget != value)
                {
                    _irTarget = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi Power Receiver Emulation:Regulation point"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            // Produces two lines using invariant N0 grouping. With the defaults this is "Vr:
            // 7,000" plus the millivolt unit, a newline, then "Ir: 800" plus the milliampere unit.
            get { return "Vr: " + _vrTarget.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Millivolt +
                    "\nIr: " + _irTarget.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.MilliAmpere; }
        }

        [XmlIgnore]
        public override String OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Builds new field objects on each call. Both are bound to this instance through the
        /// VrTarget and IrTarget property expressions, with 0 as the lower bound and Int32.MaxValue
        /// as the upper bound.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var properties = new List<PropertyField>
            {
                new NumericUpDownField("Targeted Vr",
                    "Configure the PRX to reach the selected Vr voltage",
                    PropertyHelper<CRQiRegulationPt>.GetProperty(t => t.VrTarget),
                    FieldType.NumericUpDown,0, Int32.MaxValue, this)
            {Unit = CMeasureUnitValues.Millivolt},
                new NumericUpDownField("Targeted Ir",
                    "Configure the PRX to reach the selected Ir current by adjusting its Connected Load.\nApply to Extended Power Profile only.",
                    PropertyHelper<CRQiRegulationPt>.GetProperty(t => t.IrTarget),
                    FieldType.NumericUpDown,0, Int32.MaxValue, this)
            { Unit = CMeasureUnitValues.MilliAmpere }
            };
            return properties;
        }

        public override Boolean Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
            return protocol != null;
        }

        public override String ToolTipText
        {
            get
            {
                return "Set the TPR regulation point"; ;
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Set the TPR regulation point";
            }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Copies both targets through the public setters. On a fresh instance this raises the
        /// description-changed event only if a value differs from the 7000 and 800 defaults.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CRQiRegulationPt
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                VrTarget = _vrTarget,
                IrTarget = _irTarget
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);
            // Pushes the stored targets to the device interface, Vr first and then Ir. Nothing is
            // read back and nothing is written to Result.
            protocol.VrTarget = _vrTarget;
            protocol.IrTarget = _irTarget;
        }
    }
}
