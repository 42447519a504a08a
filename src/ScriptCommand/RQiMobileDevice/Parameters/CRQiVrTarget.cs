/*
 * Hidden script command that sets the Vr target voltage, in millivolts, for the Qi receiver
 * emulation. The single VrTarget value is edited through the numeric field built by GetProperties.
 * CloneWithSameArgs copies it, InParameter shows it, and ExecuteNative writes it to the device's
 * VrTarget property. Although the class sits in the Parameters namespace, its tree path places it
 * under Dynamic Parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
    public class CRQiVrTarget : CAbstractCommand, IScriptCommand
    {
        #region Constructors

        #endregion

        #region Properties

        #region User properties

        [XmlElement]
        public int VrTarget
        {
            get { return _vrTarget; }
            set
            {
                // The change event fires only on a real change, so assigning the same value, as
                // the clone does with the default 5000, raises nothing.
                if (_vrTarget != value)
                {
                    _vrTarget = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Optional property pattern

        #region User Interface

        [XmlIgnore]
        public override bool Visible { get { return false; } }

        #endregion

        #region Command

        [XmlIgnore]
        public override string DefaultName
        {
            get { return Qi.Trim() + " Power Receiver Emulation" + ":" + Const.Parameters.VrTarget; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // The default 5000 displays as '5,000' followed by the millivolt unit text; N0 with
            // the invariant culture gives comma grouping and no decimals.
            get { return _vrTarget.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Millivolt; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion

        #endregion

        #endregion

        #region Methods

        #region ICommand Members

        /// <summary>
        /// Build the property list
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field enforces a lower bound of 0 and an upper bound of Int32.MaxValue, so any
            // non-negative int can be entered.
            var properties = new List<PropertyField>
			{
				new NumericUpDownField(
					Const.Parameters.VrTarget, "Configure the PRX to reach the selected Vr voltage",
					PropertyHelper<CRQiVrTarget>.GetProperty(t => t.VrTarget),
					FieldType.NumericUpDown,
					0,
					Int32.MaxValue,
					this) { Unit = CMeasureUnitValues.Millivolt }
			};

            return properties;
        }

        /// <summary>
        /// Determine if the command is supported by the coupler argument
        /// <returns>True if coupler is suppoperted</returns>
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            // Support depends only on the coupler exposing the RQi mobile device interface; a null
            // coupler counts as unsupported.
            if (coupler == null) return false;
            var node = coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE) as IRQiMobileDevice;
            return node != null;
        }

        public override string ToolTipText
        {
            get { return "Set the Vr Target voltage"; }
        }

        public override string DescriptionText
        {
            get { return "Configure the PRX to reach the selected Vr voltage"; }
        }

        #endregion

        private readonly string[] _arborescence = new[] { Qi, "Power Receiver Emulation", "Dynamic Parameters", Const.Parameters.VrTarget };
        /// <summary>
        /// Tree view arborescence
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>
        /// Default target of 5000 mV, used until the value is edited or deserialized.
        /// </summary>
        private int _vrTarget = 5000;

        public override IScriptCommand CloneWithSameArgs()
        {
            var msg = new CRQiVrTarget
                      {
				ExpectedReturnCode = ExpectedReturnCode,
				Name = Name,
				VrTarget = _vrTarget
                      };
            return msg;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // The direct cast relies on the coupler offering the interface that Exists checks. The
            // int is passed to the device unscaled, unlike the period in the received power
            // command.
            var device = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL_RQI_MOBILE_DEVICE);
            device.VrTarget = _vrTarget;
        }

        #endregion
    }
}
